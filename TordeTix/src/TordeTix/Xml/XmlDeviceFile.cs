/*
 * Loads a device description XML into one DOM and checks its root. It reads revisions, the serial
 * setting id, controller firmware URIs and the variant, then wraps the parameter, signal, doc and
 * function groups in node trees and starts a V8 engine through which the file's script and onload
 * handler reach this object. The trees, Export and both Import paths read and write that same
 * XmlDoc, so values changed through nodes or imports are what Export writes. Constructor order
 * matters: the trees exist before any script runs, because the script globals List, Scalar and the
 * rest delegate to ParameterTree.
 */
using System;
using garnolia.Interfaces;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using garnolia.Events;
using garnolia.Utils;
using Microsoft.ClearScript;
using Microsoft.ClearScript.V8;
using System.Linq;
using System.Windows;
using TordeTix.IO;
namespace TordeTix.Xml
{
	public class XmlDeviceFile : PropertyChangedComponent, IDeviceFile
	{
		public List<Uri> FirmwareUri { get; private set; } = [];

        public XmlDeviceFile(string file, string variantId)
        {
			// Load throws on a missing file or malformed XML, so nothing below runs for such
			// input.
			XmlDoc.Load(file);

            // Xml DOM-Document einlesen und pruefen
            Root = XmlDoc.DocumentElement;
            // The null-conditional also rejects a document without a root element, so Root is
            // non-null for the rest of the constructor.
            if (Root?.Name != "device")
                throw new Exception("'" + file + "': Root-Element hat nicht den Namen 'device'");

            // Revision aus der XML-Datei einlesen
			Revisions.Clear();
            XmlNodeList? revs = Root.SelectNodes("revisions/revision");
            if (revs != null)
            {
                foreach (XmlNode rev in revs)
                {
					Revisions.Add(new XmlRevision((XmlElement)rev));
                }
            }
            // Attribute aus der XML-Datei einlesen
			SyntaxVersion		= XmlUtils.GetS32(Root, "version", 2);

            XmlNode? connectionNode = Root.SelectSingleNode("connection");
			// connectionNode is null when the file has no connection element; it is passed on as
			// is together with the default id.
			SerialSettingId 	= XmlUtils.GetAttribute(connectionNode, "serialsettingid", "modbussettings_default");
			FirmwareUri.Clear();
			XmlNodeList? controllers = Root.SelectNodes("controller");
			if (controllers != null)
			{
				foreach (XmlNode controller in controllers)
				{
					string fwUri = XmlUtils.GetAttribute(controller, "firmware-uri", "");
					// Controllers without a firmware-uri attribute add nothing, while a value that
					// is not an absolute URI makes the Uri constructor throw and aborts loading.
					if (fwUri != "")
					{
						FirmwareUri.Add(new Uri(fwUri));
					}
				}
			}
			// An empty variantId keeps the variant stored in the file; any other value overrides
			// it and is also written into the DOM, so XmlDoc and VariantId agree.
			if (variantId == "")
			{
				VariantId			= XmlUtils.GetAttributeFromSubnode(Root, "variant", "id");
			}
			else
			{
				VariantId			= variantId;
				XmlUtils.SetAttributeToSubnode(Root, "variant", "id", VariantId);
			}

			VariantInfo			= XmlHeaderFile.Instance.GetDeviceById(VariantId);
			// Derived from the variant label, falling back to the loaded path when VariantInfo is
			// null.
			FileName			= GetDefaultFilenameFromVariant(file);
			// The engine can be built before the trees because its host functions read
			// ParameterTree only when a script calls them.
			V8					= CreateScriptEngine();

			// The null-forgiving operator only silences the compiler; a file lacking one of the
			// four groups hands null to XmlGroupNode.
			ParameterTree		= new XmlGroupNode(Root.SelectSingleNode("group[@cat='parameter']")!, this);
			SignalTree			= new XmlGroupNode(Root.SelectSingleNode("group[@cat='signal']")!, this);
			DocTree				= new XmlGroupNode(Root.SelectSingleNode("group[@cat='doc']")!, this);
			FunctionTree		= new XmlGroupNode(Root.SelectSingleNode("group[@cat='function']")!, this);
			// The script runs only after all trees exist, so its top-level code can already look
			// up parameters; an empty script is not executed.
			Script				= GetScript();
            if (Script != "")
            {
                V8.Execute(Script);
            }
            OnLoad = XmlUtils.GetAttribute(Root, "onload", "");
            // Runs the onload handler after the script, so functions the script defined are
            // available to it.
            UpdateDependencies();
            FileName			= fileName;
            // Both flags are reset last, so value changes made by the script or onload handler
            // during loading do not count as unsaved edits.
            Changed				= false;
            Synchronized		= false;
        }

        /// <summary>
        /// Re-executes the onload text in the same engine, so functions and state from earlier
        /// script runs stay visible; an empty OnLoad does nothing.
        /// </summary>
        public void UpdateDependencies()
        {
			if (OnLoad != "")
			{
				// Script errors are rethrown with only the engine's error details as the message
				// and no inner exception; any other failure is wrapped together with the onload
				// text.
				try
				{
					V8.Execute(OnLoad);
				}
				catch (ScriptEngineException e)
				{
					throw new Exception(e.ErrorDetails);
				}
				catch (Exception e)
				{
					throw new Exception($"JavaScript Ereignis 'onload' fehlgeschlagen. onload = '{OnLoad}'", e);
				}
			}
		}

		/// <summary>
		/// Example: label "AD-Foo 12" loses its spaces to "AD-Foo12", the prefix to "Foo12",
		/// becomes "foo12" and finally "foo12.xml"; without VariantInfo the argument comes back
		/// unchanged.
		/// </summary>
		public string GetDefaultFilenameFromVariant(string defaultFileName)
		{
			string filename = defaultFileName;
			if (VariantInfo is not null)
			{
				filename		= VariantInfo.Label.Replace(" ", "");
				filename		= filename.Replace("AD-", "");
				filename		= filename.ToLower();
				filename		= Path.ChangeExtension(filename, "xml");
			}
			return filename;
		}

		/// <summary>
		/// Replaces the four trees with new wrappers over the groups now in the DOM; with a null
		/// Root each wrapper receives null.
		/// </summary>
		public void LoadTrees()
        {
			ParameterTree = new XmlGroupNode(Root?.SelectSingleNode("group[@cat='parameter']")!, this);
			SignalTree = new XmlGroupNode(Root?.SelectSingleNode("group[@cat='signal']")!, this);
			DocTree = new XmlGroupNode(Root?.SelectSingleNode("group[@cat='doc']")!, this);
			FunctionTree = new XmlGroupNode(Root?.SelectSingleNode("group[@cat='function']")!, this);
		}

		public V8ScriptEngine V8 {
			get;
			set;
		}

        public List<IRevision> Revisions
		{
			get
			{
				return revisions;
			}
			set
			{
				if (revisions != value)
				{
					revisions = value;
					OnPropertyChanged("Revisions");
				}
			}
		}

		/// <summary>
		/// Writes a reduced version-3 file holding only the variant id, parameter values and doc
		/// values; signal and function groups, script, revisions and connection data are left out.
		/// A null or empty path returns without writing or touching any state.
		/// </summary>
		public void Export(string file)
		{
			if (string.IsNullOrEmpty(file))
				return;

			string xml = $"<?xml version='1.0' encoding='UTF-8'?>\r\n<device version='3'>\r\n    <variant id='{VariantId}'/>\r\n    <group cat='parameter'>\r\n{GetParameterList()}\r\n    </group>\r\n    <group cat='doc'>\r\n{GetDocList()}\r\n    </group>\r\n</device>\r\n";
			File.WriteAllText(file, xml);
			// After a successful write the file counts as saved under the new path; Synchronized
			// keeps its value.
			FileName = file;
			Changed = false;
        }

		/// <summary>
		/// The XPath union returns scalar, scalarrange, list, check and table elements under any
		/// parameter group in document order, each turned into one self-closing line with id, value
		/// and address.
		/// </summary>
		private string GetParameterList()
		{
			List<string> lines = [];
			const string parameterXpath = "//group[@cat='parameter']";
			string xpath = $"{parameterXpath}//scalar | {parameterXpath}//scalarrange | {parameterXpath}//list | {parameterXpath}//check | {parameterXpath}//table";
			XmlNodeList? parameters = Root?.SelectNodes(xpath);
			foreach (XmlElement parameter in parameters!)
			{
				// Missing attributes become empty strings, and SecurityElement.Escape turns
				// quotes, ampersands and angle brackets into entities so values stay inside the
				// single-quoted attributes.
				string id = SecurityElement.Escape(parameter.Attributes?["id"]?.Value??"");
				string val = SecurityElement.Escape(parameter.Attributes?["value"]?.Value??"");
                string address = SecurityElement.Escape(parameter.Attributes?["address"]?.Value??"");
				lines.Add($"\t\t<{parameter.Name} id='{id}' value='{val}' address='{address}'/>");
			}
			return string.Join("\n", lines);
		}

        private string GetDocList()
        {
			List<string> lines = [];
			// The inner path starts with //, so it selects every doc element in the whole
			// document; the doc-group lookup only decides whether any are read.
			XmlNodeList? docs = Root?.SelectSingleNode("//group[@cat='doc']")?.SelectNodes("//doc");
			if (docs != null)
			{
				foreach (XmlElement doc in docs)
				{
					string id = SecurityElement.Escape(doc.Attributes?["id"]?.Value??"");
					string val = SecurityElement.Escape(doc.Attributes?["value"]?.Value??"");
					lines.Add($"\t\t<{doc.Name} id='{id}' value='{val}'/>");
				}
			}
			return string.Join("\n", lines);
		}

        /// <summary>
        /// A null path is ignored; otherwise the version attribute on the import file's root
        /// chooses the converter, and an unknown version throws before anything is copied.
        /// </summary>
        public void Import(string fileName)
        {
			if (fileName != null)
			{
				XmlDocument importDoc = new XmlDocument();
				importDoc.Load(fileName);
				int syntaxVersion = XmlUtils.GetS32((XmlElement?)importDoc.DocumentElement!, "version", 2);
				switch (syntaxVersion)
				{
                    case 2:
                        ImportFromVersion2(importDoc);
                        // After a version-2 import the stored name becomes a sibling file, e.g.
                        // C:\dev\a.xml turns into C:\dev\a(jalteza3).xml.
                        string? dir = Path.GetDirectoryName(fileName);
                        string basename = Path.GetFileNameWithoutExtension(fileName) + "(jalteza3).xml";
                        fileName = Path.Combine(dir!, basename);
                        break;
					case 3:
						ImportFromVersion3(importDoc);
						break;
					default:
						throw new ArgumentException("Falsche Syntaxversion in " + fileName);
				}
				FileName = fileName;
                Changed = false;
                Synchronized = false;
            }
        }

        /// <summary>
        /// Maps version-2 element names onto the current ones (list to list, data to scalar,
        /// datarange to scalarrange, table to table), searching both documents as a whole. SetCount
        /// gives the list four slots so the span can be indexed 0 to 3.
        /// </summary>
        private void ImportFromVersion2(XmlDocument from2)
        {
			List<string> report = new List<string>(4);
			CollectionsMarshal.SetCount(report, 4);
			Span<string> summary = CollectionsMarshal.AsSpan(report);
            summary[0] = CopyListFromVersion2(from2.SelectNodes("//list"), XmlDoc.SelectNodes("//list"));
			summary[1] = CopyDataFromVersion2(from2.SelectNodes("//data"), XmlDoc.SelectNodes("//scalar"));
			summary[2] = CopyDataRangeFromVersion2(from2.SelectNodes("//datarange"), XmlDoc.SelectNodes("//scalarrange"));
			summary[3] = CopyTableFromVersion2(from2.SelectNodes("//table"), XmlDoc.SelectNodes("//table"));
		}

		/// <summary>
		/// Compares every source node with every destination node by id, so the work grows with the
		/// product of both counts; a match copies the source's value child text into the
		/// destination's existing value attribute. An exception ends the loop, keeps values already
		/// copied and returns the exception message instead of the summary.
		/// </summary>
		private string CopyListFromVersion2(XmlNodeList? srclist, XmlNodeList? destlist)
		{
			string report = "";
			int count = 0;
			if ((srclist == null) || (destlist == null))
				return report;
			try
			{
				foreach (XmlNode lst in srclist)
				{
					foreach (XmlNode dest in destlist)
					{
						if (lst.Attributes?["id"]?.Value != "" && dest.Attributes?["id"]?.Value != "")
						{
							if (lst.Attributes?["id"]?.Value == dest.Attributes?["id"]?.Value && dest.Attributes?["value"] != null && lst.SelectSingleNode("value") != null)
							{
								dest.Attributes!["value"]!.Value = lst.SelectSingleNode("value")!.InnerText;
								count++;
							}
						}
					}
				}
				// The summary gives node counts, e.g. 12 destination and 10 source lists give
				// "List: 12/10".
				report = $"List: {destlist?.Count}/{srclist.Count}";
			}
            catch (Exception e)
            {
				report = e.Message;
            }
			return report;
		}

		/// <summary>
		/// Pairs nodes as for lists but without the empty-id check, so a source and a destination
		/// that both lack an id attribute compare equal, null to null, and are paired.
		/// </summary>
		private string CopyDataFromVersion2(XmlNodeList? srclist, XmlNodeList? destlist)
		{
			string report = "";
			int count = 0;
			if ((srclist == null) || (destlist == null))
				return report;
			try
			{
				foreach (XmlNode lst in srclist)
				{
					foreach (XmlNode dest in destlist)
					{
						if (lst?.Attributes?["id"]?.Value == dest?.Attributes?["id"]?.Value && dest?.Attributes?["value"] != null && lst?.SelectSingleNode("value") != null)
						{
							dest!.Attributes!["value"]!.Value = lst?.SelectSingleNode("value")?.InnerText;
							count++;
						}
					}
				}
				report = $"Data: {destlist.Count}/{srclist.Count}";
			}
			catch (Exception e)
			{
				report = e.Message;
			}
			return report;
		}

		private string CopyDataRangeFromVersion2(XmlNodeList? srclist, XmlNodeList? destlist)
		{
			string report = "";
			int count = 0;
			if ((srclist == null) || (destlist == null))
				return report;
            try
            {
                foreach (XmlNode lst in srclist)
                {
                    foreach (XmlNode dest in destlist)
                    {
                        // Needs at least two value children; the first two are stored joined by a
                        // bar, e.g. 10 and 20 become "10|20", and further values are ignored.
                        if (lst?.Attributes?["id"]?.Value == dest?.Attributes?["id"]?.Value && dest?.Attributes?["value"] != null && lst?.SelectNodes("value")?.Count > 1)
						{
							XmlNodeList? values = lst?.SelectNodes("value");
							dest!.Attributes!["value"]!.Value = $"{values?[0]?.InnerText}|{values?[1]?.InnerText}";
							count++;
						}
                    }
                }
                report = $"Datarange: {destlist.Count}/{srclist.Count}";
            }
            catch (Exception e)
			{
				report = e.Message;
			}
			return report;
		}

		private string CopyTableFromVersion2(XmlNodeList? srclist, XmlNodeList? destlist)
		{
			string report = "";
			int count = 0;
			if ((srclist == null) || (destlist == null))
				return report;
			try
			{
				foreach (XmlNode lst in srclist)
				{
					foreach (XmlNode dest in destlist)
					{
						// The count check keeps every y index in range for the x loop. A node
						// without an id attribute throws here, which ends the copy and returns the
						// exception message.
						if (lst.Attributes!["id"]!.Value == dest.Attributes!["id"]!.Value && dest.Attributes?["value"] != null && lst.SelectNodes("y")?.Count >= lst.SelectNodes("x")?.Count)
						{
							XmlNodeList? x = lst.SelectNodes("x");
							XmlNodeList? y = lst.SelectNodes("y");
							List<string> xys = [];
							for (int i = 0; i < x!.Count; i++)
							{
								// Pairs each x with the y at the same index, e.g. x 0,5 with y 1,2
								// give "0;1|5;2".
								xys.Add($"{x[i]!.InnerText};{y![i]!.InnerText}");
							}
							dest.Attributes!["value"]!.Value = string.Join("|", xys);
							count++;
						}
					}
				}
				report = $"Table: {destlist.Count}/{srclist.Count}";
			}
			catch (Exception e)
			{
				report = e.Message;
			}
			return report;
		}

		/// <summary>
		/// Copies values by id for list, check, scalar, scalarrange and table elements in parameter
		/// groups and doc elements in doc groups; other element kinds keep the values they were
		/// loaded with.
		/// </summary>
		private void ImportFromVersion3(XmlDocument from3)
		{
			// Copy List-Values from the from-file to the new file-structure
			string xpath = "//group[@cat='parameter']//list";
			XmlNodeList? srclist = from3.SelectNodes(xpath);
			XmlNodeList? destlist = XmlDoc.SelectNodes(xpath);
			CopyNodes(srclist, destlist);

			// Copy Check-Values from the from-file to the new file-structure
			xpath = "//group[@cat='parameter']//check";
			srclist = from3.SelectNodes(xpath);
			destlist = XmlDoc.SelectNodes(xpath);
			CopyNodes(srclist, destlist);

			// Copy Scalar-Values from the from-file to the new file-structure
			xpath = "//group[@cat='parameter']//scalar";
			srclist = from3.SelectNodes(xpath);
			destlist = XmlDoc.SelectNodes(xpath);
			CopyNodes(srclist, destlist);

			// Copy ScalarRange-Values from the from-file to the new file-structure
			xpath = "//group[@cat='parameter']//scalarrange";
			srclist = from3.SelectNodes(xpath);
			destlist = XmlDoc.SelectNodes(xpath);
			CopyNodes(srclist, destlist);

			// Copy Table-Values from the from-file to the new file-structure
			xpath = "//group[@cat='parameter']//table";
			srclist = from3.SelectNodes(xpath);
			destlist = XmlDoc.SelectNodes(xpath);
			CopyNodes(srclist, destlist);

			// Copy Doc-Values from the from-file to the new file-structure
			xpath = "//group[@cat='doc']//doc";
			srclist = from3.SelectNodes(xpath);
			destlist = XmlDoc.SelectNodes(xpath);
			CopyNodes(srclist, destlist);
		}

        /// <summary>
        /// For each source element, the first destination with the same id gets its value attribute
        /// overwritten. Destinations without a value attribute are left alone, and with duplicate
        /// ids only the first destination changes.
        /// </summary>
        private void CopyNodes(XmlNodeList? fromNodes, XmlNodeList? toNodes)
		{
			if (fromNodes == null)
				return;
			if (toNodes == null)
				return;
			foreach (XmlElement e in fromNodes)
			{
				// Each node has its own try, so one failing copy is skipped silently and the rest
				// continue.
				try
				{
					var id = e.Attributes?["id"]?.Value;
					// A source without an id matches the first destination that also lacks one.
					var node = toNodes.Cast<XmlNode>().FirstOrDefault(n => n.Attributes?["id"]?.Value == id);
					if (node != null)
					{
						var attr = node.Attributes?.GetNamedItem("value") as XmlAttribute;
						if (attr != null)
						{
							attr.Value = e?.Attributes?["value"]?.Value;
						}
					}
				}
				catch (Exception)
				{
				}
			}
		}
		/// <summary>
		/// Node setters set this on edits; Export and both loading paths clear it.
		/// </summary>
		public bool Changed
		{
			get
			{
				return changed;
			}
			set
			{
				if (changed != value)
				{
					changed = value;
					OnPropertyChanged("Changed");
				}
			}
		}

		public bool IsOpen
		{
			get
			{
				return isOpen;
			}
			set
			{
				if (isOpen != value)
				{
					isOpen = value;
					OnPropertyChanged("IsOpen");
				}
			}
		}

		/// <summary>
		/// Both spellings return this object and are registered under both names in the script
		/// engine.
		/// </summary>
		public XmlDeviceFile doc
		{
			get
			{
				return this;
			}
		}
		public XmlDeviceFile Doc
		{
			get
			{
				return this;
			}
		}

		public bool Synchronized
		{
			get
			{
				return synchronized;
			}
			set
			{
				if (synchronized != value)
				{
					synchronized = value;
					OnPropertyChanged("Synchronized");
				}
			}
		}

		public string FileName
		{
			get
			{
				return fileName;
			}
			set
			{
				if (fileName != value)
				{
					fileName = value;
					OnPropertyChanged("FileName");
				}
			}
		}

		public int SyntaxVersion { get; private set; }

		public string? Label
		{
			get { return VariantInfo?.Label;  }
		}

		public string? Text
		{
			get { return VariantInfo?.Text; }
		}

		public string VariantId
		{
			get
			{
				return variantId;
			}
			set
			{
				if (variantId != value)
				{
					variantId = value;
					OnPropertyChanged("VariantId");
				}
			}
		}

		public IVariantInfo? VariantInfo
		{
			get { return variantInfo; }
			set
			{
				if (!variantId.Equals(value))
				{
					variantInfo = value;
				}
			}
		}

		private bool changed;
		private bool synchronized;
		/// <summary>
		/// The trees keep nodes of this document, so assigning a new XmlDocument would leave them,
		/// Root and the imports pointing at different documents.
		/// </summary>
		public XmlDocument XmlDoc = new XmlDocument();
		public XmlElement? Root;
		private string fileName = "unbenannt.xml";
		private string variantId = "";
		private IVariantInfo? variantInfo = new XmlVariantInfo();
		public string SerialSettingId { get; private set; }
		public bool isOpen;
		private List<IRevision> revisions = [];

        public IGroupNode ParameterTree
		{
			get;
			private set;
		}

		public IGroupNode SignalTree
		{
			get;
			private set;
		}

		public IGroupNode DocTree
		{
			get;
			private set;
		}

		public IGroupNode FunctionTree
		{
			get;
			private set;
		}

		public override string ToString()
		{ 
			return Label ?? ""; 
		}

        /// <summary>
        /// These lookups search only ParameterTree, so signal, doc and function nodes cannot be
        /// reached by id through them.
        /// </summary>
        public IListParNode List(string id)
        {
			return ParameterTree.List(id);
        }
        public ICheckParNode Check(string id)
        {
			return ParameterTree.Check(id);
        }
        public IScalarParNode Scalar(string id)
        {
			return ParameterTree.Scalar(id);
        }
        public IScalarRangeParNode ScalarRange(string id)
        {
			return ParameterTree.ScalarRange(id);
        }
        public ITableParNode Table(string id)
        {
			return ParameterTree.Table(id);
        }
        public IStringParNode String(string id)
        {
			return ParameterTree.String(id);
        }
        public IIp4ParNode Ip4(string id)
        {
			return ParameterTree.Ip4(id);
        }
        public ITimestampParNode Timestamp(string id)
        {
			return ParameterTree.Timestamp(id);
        }
        public IGroupNode Group(string id)
        {
			return ParameterTree.Group(id);
        }

		public string Script { get; private set; }
		public string OnLoad { get; private set; }

		/// <summary>
		/// Shows a modal box captioned with the executable name, blocking the caller, including a
		/// running script, until it is dismissed.
		/// </summary>
		public void ShowInfo(string message)
        {
			System.Windows.MessageBox.Show(message, PathSettings.ExeNameWithoutExtension, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public void ShowWarning(string message)
        {
			System.Windows.MessageBox.Show(message, PathSettings.ExeNameWithoutExtension, MessageBoxButton.OK, MessageBoxImage.Warning);
		}

        public void ShowError(string message)
        {
			System.Windows.MessageBox.Show(message, PathSettings.ExeNameWithoutExtension, MessageBoxButton.OK, MessageBoxImage.Error);
		}

        /// <summary>
        /// Exposes the two interface types, this object as doc and Doc, nine lookup functions and
        /// three message functions as script globals; a script call such as Scalar("x") invokes
        /// this object's Scalar method.
        /// </summary>
        private V8ScriptEngine CreateScriptEngine()
        {
			V8ScriptEngine V8 = new V8ScriptEngine();
			V8.AddHostType(typeof(IDeviceFile));
			V8.AddHostType(typeof(IBaseParNode));
			V8.AddHostObject("doc", doc);
			V8.AddHostObject("Doc", Doc);

			V8.AddHostObject("List", new Func<string, IListParNode>(List));
			V8.AddHostObject("Check", new Func<string, ICheckParNode>(Check));
			V8.AddHostObject("Scalar", new Func<string, IScalarParNode>(Scalar));
			V8.AddHostObject("ScalarRange", new Func<string, IScalarRangeParNode>(ScalarRange));
			V8.AddHostObject("Table", new Func<string, ITableParNode>(Table));
			V8.AddHostObject("String", new Func<string, IStringParNode>(String));
			V8.AddHostObject("Ip4", new Func<string, IIp4ParNode>(Ip4));
			V8.AddHostObject("Timestamp", new Func<string, ITimestampParNode>(Timestamp));
			V8.AddHostObject("Group", new Func<string, IGroupNode>(Group));
			V8.AddHostObject("ShowInfo", new Action<string>(ShowInfo));
			V8.AddHostObject("ShowWarning", new Action<string>(ShowWarning));
			V8.AddHostObject("ShowError", new Action<string>(ShowError));
			return V8;
        }

        /// <summary>
        /// Depth-first search: returns the node itself when its id matches, otherwise the first
        /// match among its children in order, or null.
        /// </summary>
        private IBaseParNode? FindInTree(IBaseParNode? node, string id)
        {
            if (node != null)
            {
				if (node.Id == id)
					return node;
				if (node is IGroupNode group)
				{
					foreach(IBaseParNode child in group.Childs)
                    {
						IBaseParNode? childFound = FindInTree(child, id);
						if (childFound != null)
							return childFound;
                    }
				}
            }
			return null;
        }

        /// <summary>
        /// A src attribute on the script element takes precedence and is read as a path under
        /// PathSettings.ProgramDataPath; otherwise the element's own text is used. A missing file
        /// throws and aborts loading.
        /// </summary>
        private string GetScript()
        {
			string script = "";
			string src = XmlUtils.GetAttributeFromSubnode(Root, "script", "src");
			if (src != "")
			{
				// Copy src-file into script
				script = File.ReadAllText(Path.Combine(PathSettings.ProgramDataPath, src));
			}
			else
			{
				// No src but script given
				script = XmlUtils.GetInnerTextFromSubnode(Root, "script", "");
			}
			return script;
        }
    }
}
