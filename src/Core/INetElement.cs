using System.Windows;

namespace ZalmeNia.Core
{
	public interface INetElement
	{
		eval_a8 Element { get; }

		/// <summary>
		/// Both lookups accept any key object and return different result types.
		/// </summary>
		eval_az FindItem(object key);

		eval_bu FindEntry(object key);
	}
}
