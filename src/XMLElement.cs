using System.Collections.Generic;

[System.Serializable]
public class XMLElement : IXMLNode
{
	public XMLElement() {}
	public XMLElement(string name, IXMLNode parent) {}
	public string value { get { return null; } set {} }
	public XMLNodeType type { get { return XMLNodeType.ELEMENT; } }
	public IXMLNode Parent { get { return null; } }
	public List<IXMLNode> Children { get { return null; } set {} }
	public List<XMLAttribute> Attributes { get { return null; } set {} }
}
