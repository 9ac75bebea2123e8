/*
 * Declares eval_ar, which returns an array of YValuesLinkedList from a graph, a node map and a
 * count.
 */
namespace ZalmeNia.Core {
public interface IGraphPartitioner
{
	YValuesLinkedList[] eval_ar(eval_b0 graph, INodeMap nodeMap, int count);
}
}
