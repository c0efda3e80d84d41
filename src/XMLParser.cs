using System;
using System.Collections;
using System.IO;
using System.Xml;

// Parses an XML text into nested tables: each element name maps to the list of those elements,
// each element a table of its child elements plus "_text", its text.
[System.Serializable]
public class XMLParser
{
	public Hashtable Parse(string xml)
	{
		Hashtable root = new Hashtable();
		Stack open = new Stack();
		open.Push(root);
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.DtdProcessing = DtdProcessing.Ignore;
		using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
		{
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					Hashtable parent = (Hashtable)open.Peek();
					Hashtable node = new Hashtable();
					node["_text"] = string.Empty;
					if (parent[reader.Name] == null) parent[reader.Name] = new NodeList();
					((NodeList)parent[reader.Name]).Add(node);
					if (!reader.IsEmptyElement) open.Push(node);
				}
				else if (reader.NodeType == XmlNodeType.EndElement)
				{
					open.Pop();
				}
				else if (reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.CDATA)
				{
					Hashtable node = (Hashtable)open.Peek();
					node["_text"] = (string)node["_text"] + reader.Value;
				}
			}
		}
		return root;
	}

	// The list of the elements of one name; it answers length as well.
	public class NodeList : ArrayList
	{
		public int length
		{
			get { return Count; }
		}
	}
}
