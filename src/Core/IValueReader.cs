namespace ZalmeNia.Core
{
	/// <summary>
	/// Converts an untyped value into a bool, double, int or object.
	/// </summary>
	public interface IValueReader
	{
		bool ReadBool(object value);

		double ReadDouble(object value);

		int ReadInt(object value);

		object ReadObject(object value);
	}
}
