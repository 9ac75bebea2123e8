namespace ZalmeNia.Core {
/// <summary>
/// Factory that creates an eval_q from a source.
/// </summary>
public interface ICreator
{

	eval_q Create(al source);
}
}
