/*
 * Disposable, lifetime-sponsored proxy offering save and cancel with their checks, and
 * registration of save and cancel command proxies.
 */
namespace LormeNix.TransferCenter.SharedTypes
{
	public interface ISavableProxy : ILifetimeSponsor, System.IDisposable
	{
		void OnSave();
		bool CanSave();
		void OnCancel();
		bool CanCancel();

		void RegisterSaveCommandProxy(ICommandProxy command);
		void UnRegisterSaveCommandProxy(ICommandProxy command);

		void RegisterCancelCommandProxy(ICommandProxy command);
		void UnRegisterCancelCommandProxy(ICommandProxy command);
	}
}
