/*
 * Builds a report result whose fields are the public properties of a custom data set's data type,
 * read by reflection. The constructor records each property's name and type as a field.
 * ProcessCommand loads the items for the logged-in user's id unless only the schema is wanted.
 * Each GetRecordData call copies one item's property values into FieldData in the recorded order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DataResults
{
	public class CustomResult : LormeNixDataResult
	{
		private readonly IReportingCustomDataSet _customDataSet;
		/// <summary>
		/// Property names in field definition order; GetRecordData reads values in this order so
		/// each value lines up with its field.
		/// </summary>
		private readonly List<string> _propertyNames;
		private List<IReportingCustomDataDescriptor> _customDataItems;

		public CustomResult(IOutputDataProvider dataProvider, IReportingCustomDataSet customDataSet)
			: base(dataProvider)
		{
			_customDataSet = customDataSet;

			//setup fields
		    _propertyNames = new List<string>();
		    foreach (var propertyInfo in _customDataSet.GetDataType().GetProperties())
		    {
		        _propertyNames.Add(propertyInfo.Name);
		        // The property name serves as both the field name and the display name.
		        DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, propertyInfo.PropertyType, propertyInfo.Name, propertyInfo.Name);
		    }
		}

		public override bool GetRecordData()
		{
			bool foundData = false;
			CurrentRecord++;
			if (_customDataItems != null && CurrentRecord < _customDataItems.Count)
			{
				// Cleared for each record so values from the previous item do not stay in
				// FieldData.
				FieldData.Clear();
				var item = _customDataItems[CurrentRecord];
				foreach (var propertyName in _propertyNames)
				{
				    // Looked up on each item's runtime type, not on the type returned by
				    // GetDataType.
				    var pi = item.GetType().GetProperty(propertyName);
					FieldData.Add(pi.GetValue(item));
				}
                foundData = true;
			}
			return foundData;
		}

		/// <summary>
		/// Load data into this results field/value pairs
		/// </summary>
		protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
		{
			CreateEmptyData();
			if (!schemaOnly)
			{
				// Item1 of the returned user details is the Guid that GetData receives.
				var userId = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<Tuple<Guid, string>, DataProviderBC>(DataProviderBC.CustomFunction.GetUserDetails, LogonAPI.Instance.CurrentlyLoggedInUserId).Item1;
				_customDataItems = _customDataSet.GetData(userId);
			}
		}

		internal static LormeNixDataResult Create(ManagementOutputDataProvider dataProvider,
			LormeNixOutputCommand command, bool schemaOnly,
			ReadOnlyCollection<DataContextPart> currentDataSelection,
			IReportingCustomDataSet customDataSet)
		{
			var customResult = new CustomResult(dataProvider, customDataSet);
			customResult.ProcessCommand(command, schemaOnly, currentDataSelection);
			return customResult;
		}
	}
}
