[System.Serializable]
public class CostumeData
{
	public int[] basic;
	public int[] addOn1;
	public int[] addOn2;
	public int lv;
}
