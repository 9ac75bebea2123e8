namespace ZalmeNia.Core {
/// <summary>
/// Splits a graph into the given number of partitions.
/// </summary>
public interface IGraphPartitioner
{
	eval_l[] Partition(eval_b0 graph, INodeMap nodeMap, int count);
}
}
