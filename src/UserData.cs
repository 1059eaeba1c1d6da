public class UserData
{
	public void BinarySerialize<T>(T data) {}
	public T BinaryDeserialize<T>() { return default(T); }
}
