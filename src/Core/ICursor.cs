namespace ZalmeNia.Core {
/// <summary>
/// Bidirectional cursor over a collection. Check IsValid before reading Current.
/// </summary>
public interface ICursor
{
	bool IsValid();
	void Next();
	void Previous();
	void MoveFirst();
	void MoveLast();
	object Current();
	int Count();
}
}
