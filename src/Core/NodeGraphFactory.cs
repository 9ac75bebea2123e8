namespace ZalmeNia.Core
{
	/// <summary>
	/// Hands DensityLayoutImpl the node groups it places around its circle.
	/// </summary>
	public interface NodeGraphFactory
	{
		INodeCursor CreateNodeGraphs(eval_b0 network);
	}

	/// <summary>
	/// Every node of the network is a group of its own.
	/// </summary>
	public class DefaultNodeGraphFactory : NodeGraphFactory
	{
		public virtual INodeCursor CreateNodeGraphs(eval_b0 network)
		{
			return network.vmethod_4();
		}
	}
}
