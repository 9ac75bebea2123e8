/*
 * Exposes an eval_a8 plus node and edge layouts looked up by key.
 */
using System.Windows;

namespace ZalmeNia.Core
{
	public interface INetElement
	{
		eval_a8 eval_bb();

		INodeLayout eval_bc(object key);

		IEdgeLayout eval_bd(object key);
	}
}
