/*
 * Declares a pair of methods that install and uninstall listeners.
 */
namespace ZalmeNia.Network.Interaction
{
	public interface InteractionHandler
	{
		void InstallListeners();

		void UninstallListeners();
	}
}
