/// <summary>
/// Kind of XML node: a text node or an element.
/// </summary>
public enum XMLNodeType
{
	TEXT = 0,
	ELEMENT,
}
