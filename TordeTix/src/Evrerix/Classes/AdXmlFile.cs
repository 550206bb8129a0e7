/*
 * An XmlDocument, loaded from a file when constructed, that adds lookups with defaults and reads
 * text by language. The indexers take an XPath plus a default whose type chooses the conversion,
 * and return the default when the node is missing or its text does not convert. Numbers are parsed
 * and printed with the German culture, so the comma is the decimal separator. Text lookups prefer
 * the child whose lang attribute matches AdUtils.ShortLanguage and otherwise fall back to a child
 * without one.
 */
using System;
using System.Xml;
using System.Globalization;
namespace Evrerix.Classes
{

	public class AdXmlFile : XmlDocument
	{
    /// <summary>
    /// One instance is shared by all documents; useUserOverride false stops the user's Windows
    /// regional settings from changing the number format.
    /// </summary>
    protected static CultureInfo deCultureInfo = new CultureInfo("de", false);
    protected Version _version;

    /// <summary>
    /// The text lookups below read AdUtils.ShortLanguage, not this property.
    /// </summary>
    protected int SelectedLanguage { get; set; }

    protected string Error { get; set; }

		public AdXmlFile(string fileName, int language)
		{
			// Load runs before SelectedLanguage is set, and a load error propagates out of the
			// constructor.
			Load(fileName);
      SelectedLanguage = language;
		}

    public static double ToDouble(string d)
    {
      // "3,5" parses to 3.5, while "3.5" reads the dot as a group separator and gives 35.
      return Double.Parse(d, deCultureInfo);
    }

    public static float ToSingle(string s)
    {
      return Single.Parse(s, deCultureInfo);
    }

    public static string ToString(double d)
    {
      return d.ToString(deCultureInfo);
    }

    public static string ToString(float s)
    {
      return s.ToString(deCultureInfo);
    }

    public XmlNode this[string xpath]
    {
      get
      {
        try
        {
          return SelectSingleNode(xpath);
        }
        catch
        {
          return null;
        }
      }
    }

    public string this[string xpath, string def]
    {
      get
      {
        try
        {
          // A missing node makes InnerText throw on null, and the catch returns def instead.
          return SelectSingleNode(xpath).InnerText;
        }
        catch
        {
          return def;
        }
      }
    }

    public bool this[string xpath, bool def]
    {
      get
      {
        try
        {
          // Convert.ToBoolean accepts only "true" or "false" in any case, so text such as "1"
          // returns def.
          return Convert.ToBoolean(SelectSingleNode(xpath).InnerText);
        }
        catch
        {
          return def;
        }
      }
    }

    public int this[string xpath, int def]
    {
      get
      {
        try
        {
          return Convert.ToInt32(SelectSingleNode(xpath).InnerText);
        }
        catch
        {
          return def;
        }
      }
    }

    public byte this[string xpath, byte def]
    {
      get
      {
        try
        {
          // Values outside 0 to 255 overflow and return def.
          return Convert.ToByte(SelectSingleNode(xpath).InnerText);
        }
        catch
        {
          return def;
        }
      }
    }

    public string GetTextFromChild(XmlNode xn, string childname)
    {
      string xpath;
      XmlNode xnn;

      // get lang sensitive textvalue
      xpath = string.Format("{0}[@lang=\"{1}\"]", childname, AdUtils.ShortLanguage);
      xnn = xn.SelectSingleNode(xpath);
      // With ShortLanguage "en", for example, <label lang="en"> is chosen over an untagged
      // <label>.
      if (xnn != null) return xnn.InnerText;

      // no lang sensitive textvalue found, try to find a textvalue without lang attribute
      xnn = xn.SelectSingleNode(childname);
      // Only the first child of that name is checked, so if it carries another language's lang
      // attribute the result is empty even when an untagged child follows.
      if ((xnn != null) && (xnn.Attributes.GetNamedItem("lang") == null)) return xnn.InnerText;

      return "";
   }

    public string[] GetTextArrayFromChild(XmlNode xn, string childname)
    {
      var retList = new System.Collections.Generic.List<string>();
      string xpath;
      XmlNodeList xnl;

      // get lang sensitive textvalue
      xpath = string.Format("{0}[@lang=\"{1}\"]", childname, AdUtils.ShortLanguage);
      xnl = xn.SelectNodes(xpath);
      // Unlike GetTextFromChild, the fallback takes every child of that name, including those
      // tagged with other languages.
      if (xnl.Count == 0)
      {
        // no lang sensitive textvalue found, try to find a textvalue without lang attribute
        xnl = xn.SelectNodes(childname);
      }

      if (xnl.Count > 0)
      {
        foreach (XmlNode xnn in xnl)
        {
          retList.Add(xnn.InnerText);
        }
      }

      return retList.ToArray();
  }

    public string GetLabel(XmlNode xn)
    {
      return GetTextFromChild(xn, AdElements.Label);
    }

    public string[] GetListLabel(XmlNode xn)
    {
      return GetTextArrayFromChild(xn, AdElements.ListLabel);
    }

    public string[] GetListText(XmlNode xn)
    {
      return GetTextArrayFromChild(xn, AdElements.ListText);
    }

    public string GetText(XmlNode xn)
    {
      return GetTextFromChild(xn, AdElements.Text);
    }

    public string RevisionControl
    {
      get
      {
        try
        {
          // The // path finds the first rcs element at any depth, and a document without one gives
          // an empty string.
          return this.DocumentElement.SelectSingleNode("//" + AdElements.RevisionControl).InnerText;
        }
        catch
        {
          return "";
        }
      }
    }
  }
}
