namespace ZalmeNia.Core {
/// <summary>
/// Factory that creates an INodeCursor from a source.
/// </summary>
public interface ICreator
{

	INodeCursor imethod_0(al source);
}
}
