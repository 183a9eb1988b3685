using System;

using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Management.Reporting.Entities;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
	/// <summary>
	/// a class that represents the entity types list setting as well as a lookup function
	/// </summary>
	public class EntityTypeListSetting : IDataProviderReportSetting
	{
		/// <summary>
		/// This id ties saved reports to the setting, so it must not change.
		/// </summary>
		static private readonly Guid _id = new Guid("34497ACF-BD5F-43F1-9CCC-8CEBD3ED5B08");

		/// <summary>
		/// Standard ctor
		/// </summary>
		public EntityTypeListSetting()
		{
		}

		#region IDataProviderReportSetting Members

		/// <summary>
		/// the unique identifier of the setting. This should not change if the action of the setting is changed.
		/// </summary>
		public Guid Id
		{
			get { return _id; }
		}

		/// <summary>
		/// the display name of the setting. This should be displayed
		/// to the user to represent the action of the setting
		/// </summary>
		public String DisplayName
		{
			get { return ResourceHelper.GetResourceString("DynamicSettings_EntityTypeListSetting"); }
		}

		/// <summary>
		/// called to edit the value of the setting
		/// </summary>
		/// <param name="ownerWindow">The parent window, dialog should be modal to the parent window</param>
		/// <param name="value">The current value of the setting</param>
		/// <returns>The new value of the setting, return the parameter value to not change the old value</returns>
		public String EditSetting(System.Windows.Window ownerWindow, String value)
		{
			// The list loads with the saved value; the dialog edits it in place.
			EntityTypeList entityTypeList = new EntityTypeList(value);
			EntityTypeListViewModel viewModel = new EntityTypeListViewModel(entityTypeList);
			EntityTypeListWindow ettWindow = new EntityTypeListWindow();
			ettWindow.Owner = ownerWindow;
			ettWindow.DataContext = viewModel;

			bool? dlgrslt = ettWindow.ShowDialog();
			// Anything but OK, including closing the window, returns the old value unchanged.
			return (dlgrslt == true) ? entityTypeList.GetSettings() : value;
		}

		/// <summary>
		/// Gets the value to display for this setting. For display, the names of the selected entity types are shown.
		/// </summary>
		/// <param name="value">The current value of the setting to be converted to a display representation. The value is stored as a semi-colon delimited list of entity type ids.</param>
		/// <returns>The value to display. This value will not be saved.</returns>
		public String GetDisplayRepresentation(String value)
		{
			// Each call rebuilds the full list from the entity type manager, so ids no longer
			// found are left out of the display.
			EntityTypeList entityTypeList = new EntityTypeList(value);
			return entityTypeList.GetSettingsDisplayRepresentation();
		}

		/// <summary>
		/// Returns the value for a look up function.
		/// </summary>
		/// <returns>The output value, return null if the input value is not valid.</returns>
		public object LookUp(String value, object key)
		{
			// A new list per call, so lookups read only the stored value, never dialog state.
			EntityTypeList entityTypeList = new EntityTypeList(value);
			return entityTypeList.GetValue(key);
		}

		#endregion
	}
}
