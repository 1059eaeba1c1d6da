/*
 * Defines a name/value attribute whose ToString yields only the value. Also defines a text node
 * that adds itself to its parent's Children when constructed and never holds children or
 * attributes of its own.
 */
using System.Collections.Generic;

[System.Serializable]
public struct XMLAttribute
{
	public string name;
	public string value;
	
	public XMLAttribute( string name , string value )
	{
		this.name = name;
		this.value = value;
	}

	public XMLAttribute( string name )
	{
		this.name = name;
		this.value = string.Empty;
	}
	
	public override string ToString ()
	{
		return value;
	}
}

[System.Serializable]
public class XMLText : IXMLNode
{
	protected string		valueString;
	protected IXMLNode		parentNode;
	
	public XMLText( string text , IXMLNode parent )
	{
		this.valueString =	text;
		this.parentNode	=	parent;
		
		if( parent != null )
		{
			parent.Children.Add( this );
		}
	}
	
	public	string					value	{	get{ return valueString;} set{ valueString = value;}}
	public	XMLNodeType				type	{	get{ return XMLNodeType.TEXT;}}
	public	IXMLNode				Parent	{	get{ return this.parentNode;}}
	/// <summary>
	/// Each get returns a new empty list and sets are ignored, so anything added through these
	/// properties is discarded.
	/// </summary>
	public	List<IXMLNode>			Children
	{
		get{ return new List<IXMLNode>();}
		set{}
	}
	public	List<XMLAttribute>		Attributes
	{
		get{ return new List<XMLAttribute>();}
		set{}
	}
	
	public override string ToString ()
	{
		return valueString;
	}
}
