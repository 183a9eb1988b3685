using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessLogic.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.Helper.Output;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.UI.SelectionAPI; 

/// <summary>
/// Summary data for one report or output scheme, built only through TryGetSelectionRuntimeData. All
/// fields are set once in a private constructor and never change after that.
/// </summary>
public class SelectionRuntimeData {

	/// <summary>
	/// Resource key pattern for a context's display name. The enum member name goes into the
	/// braces, formatted with the invariant culture so the key does not vary by locale.
	/// </summary>
	private static readonly string _contextNameKeyFormat = "DesignerModel_DataContextType_{0}";
	
	private Guid _id;
	private bool _isScheme;
	private string _name;
	private string _description;
	private BitmapImage _image;
	private DataContextType[] _allowedContextTypes;
	private DataContextType _defaultPrimaryContextType;
	private DataContextType _requiredSecondaryContextType;

	/// <summary>
	/// This is a local utility that is used by the SelectionAPI batch API to load up the data that it wants
	/// about reports or schemes wrapped by the selection command.  There is not a direct correlation 
	/// between selection commands and report/scheme data so the API should not make assumptions about 
	/// what is wrapped over the lifetime of a smarter that has a selection command.
	/// </summary>
	/// <param name="selectionId">The id of the report or scheme to load data for.</param>
	/// <param name="runtimeData">On success, this will be the object with the loaded data.</param>
	/// <param name="error">
	/// On success, this will be an informational message.  On failure, it will be an error message.
	/// </param>
	/// <returns>True for succes, false for failure.</returns>
	public static bool TryGetSelectionRuntimeData(Guid selectionId, out SelectionRuntimeData runtimeData, out string error) {
		if (selectionId == Guid.Empty) {
			runtimeData = null;
			error = ReportingResourceHelper.GetResourceString("SelectionRuntimeData_Error_MustHaveId");
			return false;
		}
		// Schemes are looked up before reports. If a scheme and a report ever share an id, the
		// scheme wins and the report is never reached.
		OutputSchemeManagerBC outputSchemeManager = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>();
		OutputScheme outputScheme = outputSchemeManager.Get(selectionId);
		if (outputScheme != null) {
			// Templates are realised before the constructor reads the entity, so the context types
			// are worked out from the realised templates.
			ReportDefinitionManagerBC.RealiseTemplatesForEntity(null, outputScheme);
			runtimeData = new SelectionRuntimeData(outputScheme);
			error = ReportingResourceHelper.GetResourceString("SelectionRuntimeData_SchemeLoaded");
			return true;
		}
		ReportDefinitionManagerBC reportDefinitionManager = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>();
		ReportDefinition reportDefinition = reportDefinitionManager.Get(selectionId);
		if (reportDefinition != null) {
			ReportDefinitionManagerBC.RealiseTemplatesForEntity(null, reportDefinition);
			runtimeData = new SelectionRuntimeData(reportDefinition);
			error = ReportingResourceHelper.GetResourceString("SelectionRuntimeData_ReportLoaded");
			return true;
		}
		runtimeData = null;
		// Reached only when neither a scheme nor a report has this id. An empty id is rejected
		// earlier with its own message.
		error = ReportingResourceHelper.GetResourceString("SelectionRuntimeData_Error_MissingId");
		return false;
	}

	private SelectionRuntimeData(ReportDefinition reportDefinition) {
		_id = reportDefinition.Id;
		_name = reportDefinition.Name;
		_description = reportDefinition.Description;
		_isScheme = false;
		// Without a shared image, Image stays null, so bindings must allow for no thumbnail.
		if (reportDefinition.SharedImage != null) {
			_image = reportDefinition.SharedImage.ThumbnailBitmapImage;
		}
		_allowedContextTypes = ReportDefinitionBC.DefineAllowedContextTypes(reportDefinition).ToArray();
		// If the report does not name a primary or secondary context, the perimeter context is
		// used in its place. So these two properties always hold a value for reports.
		_defaultPrimaryContextType = reportDefinition.PrimaryRequiredDataContextType ?? DataContextType.PerimeterDataContextType;
		_requiredSecondaryContextType = reportDefinition.SecondaryRequiredDataContextType ?? DataContextType.PerimeterDataContextType;
	}
	
	private SelectionRuntimeData(OutputScheme outputScheme) {
		_id = outputScheme.Id;
		_name = outputScheme.Name;
		_description = outputScheme.Description;
		_isScheme = true;
		if (outputScheme.SharedImage != null) {
			_image = outputScheme.SharedImage.ThumbnailBitmapImage;
		}
		// For schemes, the requirements are inferred by OutputSchemeRuntimeRequirements rather
		// than read straight from the entity.
		OutputSchemeRuntimeRequirements runtimeRequirements = new OutputSchemeRuntimeRequirements(outputScheme);
		_allowedContextTypes = runtimeRequirements.AllowedContextTypes.ToArray();
		_defaultPrimaryContextType = runtimeRequirements.InferredPrimaryContextType;
		_requiredSecondaryContextType = runtimeRequirements.InferredSecondaryContextType;
	}

	public bool IsScheme => _isScheme;

	/// <summary>
	/// A localised label, "scheme" or "report", chosen by IsScheme.
	/// </summary>
	public string WrappedType => _isScheme ? ReportingResourceHelper.GetResourceString("SelectionRuntimeData_Type_Scheme") : ReportingResourceHelper.GetResourceString("SelectionRuntimeData_Type_Report");

	public Guid Id => _id;

	public string Name => _name;

	public string Description => _description;

	public BitmapImage Image => _image;

	public DataContextType[] AllowedContextTypes => _allowedContextTypes;

	/// <summary>
	/// Context names joined with ", ". For example, two types give "A, B", using each type's
	/// resource text. A null or empty array gives the perimeter context name instead of an empty
	/// string.
	/// </summary>
	public string AllowedContextNames {
		get { 
			if (_allowedContextTypes == null || _allowedContextTypes.Length < 1) {
				return LookupContextName(DataContextType.PerimeterDataContextType);
			}
			StringBuilder results = new StringBuilder();
			foreach (DataContextType contextType in _allowedContextTypes) {
				if (results.Length > 0) {
					results.Append(", ");
				}
				results.Append(LookupContextName(contextType));
			}
			return results.ToString();
		}
	}

	public DataContextType DefaultPrimaryContextType => _defaultPrimaryContextType;

	public string DefaultPrimaryContextName => LookupContextName(_defaultPrimaryContextType);

	public DataContextType RequiredSecondaryContextType => _requiredSecondaryContextType;

	public string RequiredSecondaryContextName => LookupContextName(_requiredSecondaryContextType);
	
	/// <summary>
	/// Builds a key such as "DesignerModel_DataContextType_PerimeterDataContextType" and returns
	/// the resource text for it.
	/// </summary>
	private static string LookupContextName(DataContextType contextType) {
		return ReportingResourceHelper.GetResourceString(string.Format(CultureInfo.InvariantCulture, _contextNameKeyFormat, contextType.ToString()));
	}

}
