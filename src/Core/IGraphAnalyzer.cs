/*
 * Declares one Analyze call that takes an eval_b0 graph, an INodeMap and eval_o options, and
 * returns an int.
 */
namespace ZalmeNia.Core {
public interface IGraphAnalyzer
{
	int Analyze(eval_b0 graph, INodeMap nodeMap, eval_o options);
}
}
