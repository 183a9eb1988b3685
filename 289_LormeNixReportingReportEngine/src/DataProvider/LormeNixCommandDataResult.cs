namespace LormeNix.Reporting.ReportEngine.DataProvider
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using LormeNix.Reporting.ReportEngine.DataContext;
	using LormeNix.Reporting.ReportEngine.Resources;

	/// <summary>
	/// Provides a LormeNixDataResult subclass that supports built-in Commands.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This class provides column/field definitions of the List&lt;DataCommandDescriptor&gt; 
	/// parameter.  This information is used when loading the schema and by getting all data
	/// from the result.
	/// In the ProcessCommand method, the standard CreateEmptyData method for LormeNixDataResult
	/// sets all column/fields to null.
	/// </para>
	/// </remarks>
	public class LormeNixCommandDataResult : LormeNixDataResult
	{
		/// <summary>
		/// Name of the CommandName field.
		/// </summary>
		public const string FieldNameCommandName = "CommandName";

		/// <summary>
		/// Name of the DisplayName field.
		/// </summary>
		public const string FieldNameDisplayName = "DisplayName";

		/// <summary>
		/// Name of the Category field.
		/// </summary>
		public const string FieldNameCategory = "Category";

		/// <summary>
		/// Name of the Description field.
		/// </summary>
		public const string FieldNameDescription = "Description";

		/// <summary>
		/// Name of the QueryParameters field.
		/// </summary>
		public const string FieldNameQueryParameters = "QueryParameters";

		/// <summary>
		/// Name of the SupportsExternalFilter field.
		/// </summary>
		public const string FieldNameSupportsExternalFilter = "SupportsExternalFiltering";

		/// <summary>
		/// Name of the SupportedContextTypes field.
		/// </summary>
		public const string FieldNameSupportedContextTypes = "SupportedContextTypes";

		/// <summary>
		/// Processes the schema only command.
		/// </summary>
		/// <param name="dataProvider">The data provider.</param>
		/// <param name="definedCommands">The defined commands.</param>
		/// <returns>Empty command data.</returns>
		public static LormeNixCommandDataResult Create(IOutputDataProvider dataProvider, IList<DataCommandDescriptor> definedCommands)
		{
			LormeNixCommandDataResult result = new LormeNixCommandDataResult(dataProvider, definedCommands);
			result.ProcessCommand(null, false, null);

			return result;
		}

		/// <summary>
		/// Processes the command.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="schemaOnly">if set to <c>true</c> [schema only].</param>
		/// <param name="currentDataSelection">The current data selection contexts being used by the report.</param>
		protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
		{
			CreateEmptyData();
		}

		/// <summary>
		/// Gets the record data.
		/// </summary>
		/// <returns><c>True</c> if another command was loaded, <c>false</c> if there are no more commands.</returns>
		public override bool GetRecordData()
		{
			CurrentRecord++;
			if (CurrentRecord < _definedCommands.Count)
			{
				FieldData.Clear();
				DataCommandDescriptor descriptor = _definedCommands[CurrentRecord];

				FieldData.Add(descriptor.Name ?? string.Empty);
				FieldData.Add(descriptor.DisplayName ?? string.Empty);
				FieldData.Add(descriptor.Description ?? string.Empty);
				FieldData.Add(descriptor.Category ?? string.Empty);
				FieldData.Add(descriptor.Parameters);
				FieldData.Add(descriptor.SupportsExternalFiltering);
				FieldData.Add(descriptor.SupportedContextTypes);

				return true;
			}

			return false;
		}

		/// <summary>
		/// Sets the fields that are part of the query and their data types.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The four fields used for selection are all strings, the query parameters are 
		/// a generic list of parameter descriptors.
		/// </para>
		/// </remarks>
		void SetFields()
		{
			FieldNames.Add(FieldNameCommandName);
			FieldTypes.Add(typeof(string));
			FieldDisplayNames.Add(EngineResourceHelper.GetResourceString("LormeNixCommandDataResult_FieldDisplayName_CommandName"));
			FieldDescriptions.Add(EngineResourceHelper.GetResourceString("LormeNixCommandDataResult_FieldDescription_CommandName"));

			FieldNames.Add(FieldNameDisplayName);
			FieldTypes.Add(typeof(string));
			FieldDisplayNames.Add(EngineResourceHelper.GetResourceString("LormeNixCommandDataResult_FieldDisplayName_DisplayName"));
			FieldDescriptions.Add(EngineResourceHelper.GetResourceString("LormeNixCommandDataResult_FieldDescription_DisplayName"));

			FieldNames.Add(FieldNameDescription);
			FieldTypes.Add(typeof(string));
			FieldDisplayNames.Add(EngineResourceHelper.GetResourceString("LormeNixCommandDataResult_FieldDisplayName_Description"));
			FieldDescriptions.Add(EngineResourceHelper.GetResourceString("LormeNixCommandDataResult_FieldDescription_Description"));

			FieldNames.Add(FieldNameCategory);
			FieldTypes.Add(typeof(string));
			FieldDisplayNames.Add(EngineResourceHelper.GetResourceString("LormeNixCommandDataResult_FieldDisplayName_Category"));
			FieldDescriptions.Add(EngineResourceHelper.GetResourceString("LormeNixCommandDataResult_FieldDescription_Category"));

			FieldNames.Add(FieldNameQueryParameters);
			FieldTypes.Add(typeof(List<QueryParameterDescriptor>));
			FieldDisplayNames.Add(EngineResourceHelper.GetResourceString("LormeNixCommandDataResult_FieldDisplayName_QueryParameters"));
			FieldDescriptions.Add(EngineResourceHelper.GetResourceString("LormeNixCommandDataResult_FieldDescription_QueryParameters"));

			FieldNames.Add(FieldNameSupportsExternalFilter);
			FieldTypes.Add(typeof(bool));
			FieldDisplayNames.Add(EngineResourceHelper.GetResourceString("LormeNixCommandDataResult_FieldDisplayName_SupportsExternalFiltering"));
			FieldDescriptions.Add(EngineResourceHelper.GetResourceString("LormeNixCommandDataResult_FieldDescription_SupportsExternalFiltering"));

			FieldNames.Add(FieldNameSupportedContextTypes);
			FieldTypes.Add(typeof(List<DataContextType>));
			FieldDisplayNames.Add(EngineResourceHelper.GetResourceString("LormeNixCommandDataResult_FieldDisplayName_SupportedContextTypes"));
			FieldDescriptions.Add(EngineResourceHelper.GetResourceString("LormeNixCommandDataResult_FieldDescription_SupportedContextTypes"));
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="dataProvider">The data provider associated with this data result.</param>
		/// <param name="definedCommands">The defined commands.</param>
		public LormeNixCommandDataResult(IOutputDataProvider dataProvider, IList<DataCommandDescriptor> definedCommands)
			: base(dataProvider)
		{
			SetFields();
			_definedCommands = new List<DataCommandDescriptor>();
			if (definedCommands != null)
			{
				_definedCommands.AddRange(definedCommands);
			}
		}

		/// <summary>
		/// Holds a copy of the built-in commands collection in the provider.
		/// </summary>
		private List<DataCommandDescriptor> _definedCommands;
	}
}
