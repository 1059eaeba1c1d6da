using System.Text;

/// <summary>
/// Small XML reader for the .gs animation files. Parse returns a document element with no name
/// and no attributes; the file's top-level elements are its children. Elements, quoted attribute
/// values, text and self-closing tags are read; the declaration and comments are skipped, and text
/// that is only white space is dropped.
/// </summary>
public class XMLParser
{
	private string	xml;
	private int		pos;
	
	public XMLParser( string xml )
	{
		this.xml = xml;
	}
	
	public XMLElement Parse()
	{
		pos = 0;
		XMLElement document = new XMLElement( string.Empty, null );
		IXMLNode current = document;
		
		while( pos < xml.Length )
		{
			if( xml[ pos ] != '<' )
			{
				int end = xml.IndexOf( '<', pos );
				if( end < 0 ) end = xml.Length;
				string text = xml.Substring( pos, end - pos );
				if( text.Trim().Length > 0 )
				{
					new XMLText( Decode( text ), current );
				}
				pos = end;
			}
			else if( string.CompareOrdinal( xml, pos, "<!--", 0, 4 ) == 0 )
			{
				pos = SkipPast( "-->" );
			}
			else if( string.CompareOrdinal( xml, pos, "<?", 0, 2 ) == 0 )
			{
				pos = SkipPast( "?>" );
			}
			else if( string.CompareOrdinal( xml, pos, "</", 0, 2 ) == 0 )
			{
				// A closing tag ends the open element; its name is not compared.
				pos = SkipPast( ">" );
				if( current.Parent != null )
				{
					current = current.Parent;
				}
			}
			else
			{
				pos++;
				XMLElement element = new XMLElement( ReadName(), current );
				
				while( true )
				{
					SkipSpace();
					if( xml[ pos ] == '/' )
					{
						// Self-closing: the element stays closed.
						pos = SkipPast( ">" );
						break;
					}
					else if( xml[ pos ] == '>' )
					{
						pos++;
						current = element;
						break;
					}
					
					// name="value" or name='value'
					string name = ReadName();
					SkipSpace();
					pos++;
					SkipSpace();
					char quote = xml[ pos ];
					int end = xml.IndexOf( quote, pos + 1 );
					element.Attributes.Add( new XMLAttribute( name, Decode( xml.Substring( pos + 1, end - pos - 1 ) ) ) );
					pos = end + 1;
				}
			}
		}
		
		return document;
	}
	
	private int SkipPast( string mark )
	{
		int end = xml.IndexOf( mark, pos );
		return end < 0 ? xml.Length : end + mark.Length;
	}
	
	private void SkipSpace()
	{
		while( pos < xml.Length && char.IsWhiteSpace( xml[ pos ] ) ) pos++;
	}
	
	private string ReadName()
	{
		int start = pos;
		while( pos < xml.Length && !char.IsWhiteSpace( xml[ pos ] ) && xml[ pos ] != '>' && xml[ pos ] != '/' && xml[ pos ] != '=' ) pos++;
		return xml.Substring( start, pos - start );
	}
	
	/// <summary>
	/// The five predefined entities.
	/// </summary>
	private static string Decode( string text )
	{
		if( text.IndexOf( '&' ) < 0 ) return text;
		StringBuilder sb = new StringBuilder( text );
		sb.Replace( "&lt;", "<" ).Replace( "&gt;", ">" ).Replace( "&quot;", "\"" ).Replace( "&apos;", "'" ).Replace( "&amp;", "&" );
		return sb.ToString();
	}
}
