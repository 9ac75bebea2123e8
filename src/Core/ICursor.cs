/*
 * Cursor contract of seven parameterless members that return bool, object, int or nothing.
 */
namespace ZalmeNia.Core {
public interface ICursor
{
	bool imethod_0();
	void imethod_1();
	void imethod_2();
	void eval_d();
	void eval_e();
	object eval_as();
	int imethod_3();
}
}
