[System.Serializable]
public class PetData
{
	public bool isGain;
	public int[] effKind;
	public int[] effValue;
}
