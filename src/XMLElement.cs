using System.Collections.Generic;

/// <summary>
/// An element: value is its tag name, with its attributes in document order and its child
/// elements and texts.
/// </summary>
[System.Serializable]
public class XMLElement : IXMLNode
{
	protected string				valueString;
	protected IXMLNode				parentNode;
	protected List<IXMLNode>		childNodes		=	new List<IXMLNode>();
	protected List<XMLAttribute>	attributes		=	new List<XMLAttribute>();
	
	/// <summary>
	/// Like XMLText, a new element adds itself to its parent's Children.
	/// </summary>
	public XMLElement( string name , IXMLNode parent )
	{
		this.valueString =	name;
		this.parentNode	=	parent;
		
		if( parent != null )
		{
			parent.Children.Add( this );
		}
	}
	
	public	string					value		{	get{ return valueString;} set{ valueString = value;}}
	public	XMLNodeType				type		{	get{ return XMLNodeType.ELEMENT;}}
	public	IXMLNode				Parent		{	get{ return this.parentNode;}}
	public	List<IXMLNode>			Children	{	get{ return childNodes;} set{ childNodes = value;}}
	public	List<XMLAttribute>		Attributes	{	get{ return attributes;} set{ attributes = value;}}
}
