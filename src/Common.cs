public class Common
{
	public static string[] sndEffFileName;
}
