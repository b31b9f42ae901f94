// Stand-in for the PList plug-in: reads an XML property list file; the root dict is the PList itself,
// dict -> Dictionary<object,object>, array -> List<object>, integer -> int, real -> float,
// true/false -> bool, string -> string.
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

public class PList : Dictionary<object, object> {
	public PList(string file) {
		XmlDocument doc = new XmlDocument();
		// The DOCTYPE names a DTD on the web: it is not fetched.
		XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
		using (XmlReader reader = XmlReader.Create(file, settings))
			doc.Load(reader);
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
			if (node is XmlElement && node.Name == "dict")
				Fill(this, node);
	}

	static void Fill(Dictionary<object, object> dict, XmlNode node) {
		string key = null;
		foreach (XmlNode child in node.ChildNodes) {
			if (!(child is XmlElement))
				continue;
			if (child.Name == "key")
				key = child.InnerText;
			else
				dict[key] = Value(child);
		}
	}

	static object Value(XmlNode node) {
		switch (node.Name) {
		case "dict":
			Dictionary<object, object> dict = new Dictionary<object, object>();
			Fill(dict, node);
			return dict;
		case "array":
			List<object> list = new List<object>();
			foreach (XmlNode child in node.ChildNodes)
				if (child is XmlElement)
					list.Add(Value(child));
			return list;
		case "integer": return int.Parse(node.InnerText, CultureInfo.InvariantCulture);
		case "real": return float.Parse(node.InnerText, CultureInfo.InvariantCulture);
		case "true": return true;
		case "false": return false;
		default: return node.InnerText;
		}
	}
}
