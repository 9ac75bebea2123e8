/*
 * Reads an object as a bool, double, int or object value.
 */
namespace ZalmeNia.Core
{
	public interface IValueReader
	{
		bool eval_v(object value);

		double eval_u(object value);

		int eval_t(object value);

		object eval_s(object value);
	}
}
