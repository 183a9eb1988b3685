/*
 * Holds the options of a data trigger, and setting them raises change notification; the
 * parameterless constructor leaves them null until set.
 */
#region
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
#endregion

namespace LormeNix.Admin.UI.FacilityConfig
{
	public class DisplayDataTrigger : DisplayTrigger
	{
		private DataTriggerOptions _dataOptions;

		public DisplayDataTrigger()
		{
		}

		public DisplayDataTrigger(DataTriggerOptions dataOptions)
		{
			_dataOptions = dataOptions;
		}

		public DataTriggerOptions DataOptions
		{
			get => _dataOptions;
			set => Set(ref _dataOptions, value);
		}
	}
}
