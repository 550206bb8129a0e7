/*
 * Static helpers shared by the device XML code: message boxes titled with the executable's name, a
 * cached UI language code, node classification by element name, and conversions between type
 * keywords, byte sizes and byte arrays. Most XML lookups catch any exception and return a fallback
 * (0, null or u16) instead of throwing, so callers see these values where data is missing. The
 * language code is computed once and kept in a static field for the life of the process.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Xml;
using System.Windows.Forms;

namespace Evrerix.Classes
{
  public class AdUtils
  {
    /// <summary>
    /// Empty until ShortLanguage first runs; after that it is never recomputed, so a later change
    /// to the selected language setting does not reach it.
    /// </summary>
    private static string shortLanguage = "";
    public static string AppName
    {
      get { return Path.GetFileNameWithoutExtension(Application.ExecutablePath); }
    }

    public static void ShowInfo(string text)
    {
      MessageBox.Show(text, AppName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
    }

    public static void ShowError(string text)
    {
      MessageBox.Show(text, AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    public static void ShowWarning(string text)
    {
      MessageBox.Show(text, AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    public static DialogResult ShowQuery(string text)
    {
      // Button2 makes No the default, so pressing Enter declines.
      return MessageBox.Show(text, AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
    }

    public static string ShortLanguage
    {
      get
      {
        if (shortLanguage == "")
        {
          try
          {
            // Takes the SelectedLanguage-th entry of the semicolon-separated list, e.g. "de;en;fr"
            // with index 1 gives "en"; an out-of-range index or any other error gives "de".
            shortLanguage = Properties.JalteZa.Default.LanguageShortNames.Split(';')[Properties.JalteZa.Default.SelectedLanguage];
          }
          catch
          {
            shortLanguage = "de";
          }
        }
        return shortLanguage;
      }
    }

    public static int GetTableValueCount(XmlNode xn)
    {
      try
      {
        // A null node throws here and the catch reports 0 entries.
        return xn.SelectNodes(AdElements.XValue).Count;
      }
      catch
      {
        return 0;
      }
    }

    public static bool IsDocElement(XmlNode xn)
    {
      return xn.Name.Equals(AdElements.Doc);
    }

    public static bool IsTreeViewElement(XmlNode xn)
    {
      return IsDataElement(xn) || (xn.Name.Equals(AdElements.DataGroup));
    }

    public static bool IsUserElement(XmlNode xn)
    {
      return (xn.SelectSingleNode(AdElements.User) != null);
    }

    public static bool IsDataElement(XmlNode xn)
    {
      return (xn.Name.Equals(AdElements.Data) || xn.Name.Equals(AdElements.List) || xn.Name.Equals(AdElements.DataRange) || xn.Name.Equals(AdElements.Table) || xn.Name.Equals(AdElements.Doc) || xn.Name.Equals(AdElements.IP) || xn.Name.Equals(AdElements.TimeStamp));
    }

    public static ushort GetAdressFromAttribute(XmlNode xn)
    {
      try
      {
        // A missing attribute, non-numeric text or a value above 65535 all give 0, the same result
        // as a real address 0.
        return Convert.ToUInt16(xn.Attributes[AdAttributes.Adress].Value);
      }
      catch
      {
        return 0;
      }
    }

    public static string[] GetTypes(XmlNode xn)
    {
      try
      {
        XmlNodeList xnl = xn.SelectNodes(AdElements.Type);
        string[] sa = new string[xnl.Count];
        for (int i = 0; i < xnl.Count; i++)
        {
          sa[i] = xnl[i].InnerText;
        }
        return sa;
      }
      catch
      {
        // On failure, such as a null node, the result is null rather than an empty array.
        return null;
      }
    }

    public static string GetType(XmlNode xn)
    {
      string s = "";
      try
      {
        s = xn.SelectSingleNode(AdElements.Type).InnerText;
      }
      catch
      {
        // A node without a type child is treated as u16.
        s = AdElements.U16;
      }
      return s;
    }

    public static int GetTypeSize(XmlNode xn, int idx = -1)
    {
      // An idx of -1 reads the first type child, and any other idx reads the idx-th type child.
      // This lookup sits outside the try, so a missing type child throws to the caller.
      string s = idx == -1 ? xn.SelectSingleNode(AdElements.Type).InnerText : xn.SelectNodes(AdElements.Type)[idx].InnerText;
      try
      {
        switch (s)
        {
          case AdElements.U08:
          case AdElements.S08: return 1;
          case AdElements.U16:
          case AdElements.S16: return 2;
          case AdElements.U32:
          case AdElements.S32:
          case AdElements.Single:
          case AdElements.IP:
          case AdElements.TimeStamp: return 4;
          case AdElements.Double: return 8;
          // For strings, the size is taken from the matching maxvalue child, e.g. maxvalue 16
          // gives 16 bytes.
          case AdElements.String: return Convert.ToInt32((idx == -1 ? xn.SelectSingleNode(AdElements.MaxValue) : xn.SelectNodes(AdElements.MaxValue)[idx]).InnerText);
          case AdElements.DateTime: return 12;
          default: throw new System.FormatException("Unbekannte Datengröße von '" + s + "'.");
        }
      }
      catch (System.Exception e)
      {
        // Unknown types and non-numeric maxvalue text show the stack trace and the node's XML,
        // then report size 0.
        MessageBox.Show(e.StackTrace + "\r\n" + xn.InnerXml);
        return 0;
      }
    }

    public static byte[] StringToByteArray(string str)
    {
      // ASCIIEncoding turns characters outside ASCII into '?'.
      ASCIIEncoding asc = new ASCIIEncoding();
      return asc.GetBytes(str);
    }

    public static byte[] StringToByteArray(string s, int minlen)
    {
      // Copies each char as one byte into a zero-filled buffer of exactly minlen bytes, so "AB"
      // with minlen 4 gives 0x41 0x42 0x00 0x00 and longer text is cut off; Convert.ToByte throws
      // for a char above 255.
      char[] cs = s.ToCharArray();
      byte[] bs = new byte[minlen];

      for (int i = 0; i < s.Length; i++)
      {
        if (i < minlen)
        {
          bs[i] = Convert.ToByte(cs[i]);
        }
      }
      return bs;
    }

    public static string ByteArrayToString(byte[] ba)
    {
      StringBuilder sb = new StringBuilder();
      // Reading stops at the first zero byte, so a padded buffer from StringToByteArray(s, minlen)
      // gives back s; each byte maps straight to the char with the same code.
      for (int i = 0; i < ba.Length; i++)
      {
        if (ba[i] != 0)
        {
          sb.Append(Convert.ToChar(ba[i]));
        }
        else return sb.ToString();
      }
      return sb.ToString();
    }
  }
}
