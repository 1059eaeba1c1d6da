public class XMLParser
{
	public XMLParser(string xml) {}
	public XMLElement Parse() { return null; }
}
