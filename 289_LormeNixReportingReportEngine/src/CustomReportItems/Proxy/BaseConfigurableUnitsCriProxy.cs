using System.Windows;

namespace LormeNix.Reporting.ReportEngine.CustomReportItems.Proxy
{

	/// <summary>
	/// An abstract  base proxy class to implement the configurable CRI interface. 
	/// This class provides translations of input and output data between the humanized, and
	/// machine readable form. It is expected that the underlying CRI class will arrive to the
	/// proxy fully initialized, for implementation of humanized properties. It is expected that
	/// the derived CRI need implement only the RowsToProperties() and PropertiesToRows() methods to
	/// provide needed unit conversion and instance data collation. 
	/// </summary>
	public abstract class BaseConfigurableUnitsCriProxy : BaseUnitsCriProxy, IConfigurableCri
	{
		const string _invalidTypeMessage = @"Attempting to create configurable proxy for non configurable CRI.";

		/// <summary>
		/// Create a new instance of a configurable proxy object. 
		/// </summary>
		/// <param name="criClassName">Type name for CRI derived class.</param>
		/// <param name="objectFactory">Object factory to create wrapped CRIs instance from its class name.</param>
		public BaseConfigurableUnitsCriProxy(string criClassName, ICriObjectFactory objectFactory)
			: base(criClassName, objectFactory)
		{
			if (ConfigurableCri == null)
			{
				throw new System.ArgumentException(_invalidTypeMessage);
			}
		}

		private IConfigurableCri ConfigurableCri
		{
			get { return _realCri as IConfigurableCri; }
		}

		/// <summary>
		/// Show a system dialog box that will allow the CRI to configure itself in a UI friendly way.
		/// </summary>
		/// <param name="owner">Reference to the window to own this dialog.</param>
		public void ShowConfiguration(Window owner)
		{
			ConfigurableCri.ShowConfiguration(owner);
		}
	}
}
