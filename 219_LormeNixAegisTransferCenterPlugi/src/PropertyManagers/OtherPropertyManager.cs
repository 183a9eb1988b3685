using System.Collections.Generic;

using LormeNix.Aegis.TransferCenterPlugin.Schema;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;

namespace LormeNix.Aegis.TransferCenterPlugin.PropertyManagers
{
	/// <summary>
	/// The property manager for the "Other" request type.
	/// </summary>
	internal sealed class OtherPropertyManager : PropertyManager
	{
		/// <summary>
		/// The ids for the various UI controls or elements.
		/// </summary>
		/// <remarks>
		/// NOTE: *** DO NOT CHANGE THESE VALUES unless you also update the translation dictionary (map) for the
		/// UI_PROPERTY_ID_TO_ENUM_MAP. These values *MUST* match what is northin that static translation dictionary ***
		/// </remarks>
		public enum PropertyIds
		{
			/// <summary>
			/// RequestType is never used as an id when the form is built: its radio group is
			/// created with a null id, so Find on this value cannot reach that group through this
			/// code.
			/// </summary>
			RequestType = 0,

			/// <summary>
			/// Ids 1 to 5 are the request type choices. GetRequestType tests them in this order, so
			/// if more than one is true the earliest one listed wins.
			/// </summary>
			RequestType_PlacementPlan = 1,
			RequestType_StructuralFascia = 2,
			RequestType_ShearTransferBlockingBracing = 3,
			RequestType_ModificationToStandardDetail = 4,
			RequestType_Other = 5,

			/// <summary>
			/// This is the reminder label shown only while RequestType_Other is checked; it is
			/// listed as a dependency of that choice in CreateProperties.
			/// </summary>
			RequestType_OtherLabel = 6,

			DetailLabel = 7,

			TrussANumbers = 8,

			LayoutProvided = 9,
			LayoutProvided_Yes = 10,
			LayoutProvided_No = 11,

			BearingMaterial = 12
		}

		#region Public Methods
		/// <summary>
		/// Gets the request type for the first property collection (group of controls, "other" group for short) that is selected.
		/// </summary>
		/// <param name="properties">The <see cref="PropertyCollection"/> to process.</param>
		/// <returns>
		/// If no request type can be ascertained, the value of <see cref="OtherRequestType.Invalid"/> is returned.
		/// </returns>
		public static OtherRequestType GetRequestType(PropertyCollection properties)
		{
			// Each lookup tolerates a missing id or a property of another type: the "as" cast and
			// "?? false" turn either case into "not selected".
			if ((properties.Find(( int ) PropertyIds.RequestType_PlacementPlan) as BooleanProperty)?.Value ?? false)
				return OtherRequestType.PlacementPlan;
			if ((properties.Find(( int ) PropertyIds.RequestType_StructuralFascia) as BooleanProperty)?.Value ?? false)
				return OtherRequestType.StructuralFascia;
			if ((properties.Find(( int ) PropertyIds.RequestType_ShearTransferBlockingBracing) as BooleanProperty)?.Value ?? false)
				return OtherRequestType.ShearTransferBlockingBracing;
			if ((properties.Find(( int ) PropertyIds.RequestType_ModificationToStandardDetail) as BooleanProperty)?.Value ?? false)
				return OtherRequestType.ModificationToStandardDetail;
			if ((properties.Find(( int ) PropertyIds.RequestType_Other) as BooleanProperty)?.Value ?? false)
				return OtherRequestType.Other;

			// Reached when none of the five choices is true, including when the collection holds
			// none of them.
			return OtherRequestType.Invalid;
		}

		/// <summary>
		/// Gets the detail label for the first property collection (group of controls, "other" group for short) that is selected.
		/// </summary>
		/// <param name="properties">The <see cref="PropertyCollection"/> to process.</param>
		/// <returns>
		/// Will be empty or null if the first (if any) <see cref="PropertyCollection"/> in the <see cref="PropertyCollectionList"/> is null or
		/// does not have the detail label property populated.
		/// </returns>
		public static string GetDetailLabel(PropertyCollection properties)
		{
			// The value comes back as stored, so it may be null or empty; callers have to handle
			// both.
			return (properties.Find(( int ) PropertyIds.DetailLabel) as TextProperty<string>)?.Value;
		}

		/// <summary>
		/// Gets the truss a numbers for the first property collection (group of controls, "other" group for short) that is selected.
		/// </summary>
		/// <param name="properties">The <see cref="PropertyCollection"/> to process.</param>
		/// <returns>
		/// Will be empty or null if the first (if any) <see cref="PropertyCollection"/> in the <see cref="PropertyCollectionList"/> is null or
		/// does not have the truss a numbers property populated.
		/// </returns>
		public static string GetTrussANumbers(PropertyCollection properties)
		{
			return (properties.Find(( int ) PropertyIds.TrussANumbers) as TextProperty<string>)?.Value;
		}

		/// <summary>
		/// Gets the layout provided flag for the first property collection (group of controls, "other" group for short) that is selected.
		/// </summary>
		/// <param name="properties">The <see cref="PropertyCollection"/> to process.</param>
		/// <returns>
		/// Returns true or false based on if the property has something populate or not.
		/// </returns>
		public static bool GetLayoutProvided(PropertyCollection properties)
		{
			// Only the Yes choice is read. If neither Yes nor No is present or checked, the result
			// is false, the same as No.
			if (( ( properties.Find(( int ) PropertyIds.LayoutProvided_Yes) as BooleanProperty )?.Value ?? false ))
				return true;

			return false;
		}

		/// <summary>
		/// Gets the bearing material for the first property collection (group of controls, "other" group for short) that is selected.
		/// </summary>
		/// <param name="properties">The <see cref="PropertyCollection"/> to process.</param>
		/// <returns>
		/// Will be empty or null if the first (if any) <see cref="PropertyCollection"/> in the <see cref="PropertyCollectionList"/> is null or
		/// does not have the bearing material property populated.
		/// </returns>
		public static string GetBearingMaterial(PropertyCollection properties)
		{
			return (properties.Find(( int ) PropertyIds.BearingMaterial) as TextProperty<string>)?.Value;
		}
		#endregion

		#region PropertyManager Implementation
		/// <summary>
		/// The order added here is the order the controls are listed. PlacementPlan and
		/// LayoutProvided_Yes start as true, so a fresh form already has a request type and a
		/// layout answer.
		/// </summary>
		public override List<IProperty> CreateProperties(Scheme scheme, SchemeFactors schemeFactors)
		{
			List<IProperty> propertyList = new List<IProperty>();

			//
			// Request Type
			//
			propertyList.Add(new RadioButtonGroup(null)
			{
				Name = Properties.Resources.RequestType,
				Orientation = System.Windows.Controls.Orientation.Vertical,
				Properties = new System.Collections.ObjectModel.ObservableCollection<BooleanProperty>()
				{
					new BooleanProperty((int)PropertyIds.RequestType_PlacementPlan) { Name = Properties.Resources.PlacementPlan, Value = true },
					new BooleanProperty((int)PropertyIds.RequestType_StructuralFascia) { Name = Properties.Resources.StructuralFascia },
					new BooleanProperty((int)PropertyIds.RequestType_ShearTransferBlockingBracing) { Name = Properties.Resources.ShearTransferBlockingBracing },
					new BooleanProperty((int)PropertyIds.RequestType_ModificationToStandardDetail) { Name = Properties.Resources.ModificationToStandardDetail },
					new BooleanProperty((int)PropertyIds.RequestType_Other) { Name = Properties.Resources.Other, DependencyIds = new System.Collections.ObjectModel.ObservableCollection<int>(){ (int)PropertyIds.RequestType_OtherLabel } }
				}
			});

			//
			// "Other" dependency.
			//
			propertyList.Add(new LabelProperty((int)PropertyIds.RequestType_OtherLabel)
			{
				Name = Properties.Resources.RequestType_OtherLabel_Reminder,
				IsVisible = true
			});

			//
			// Detail Label
			//
			propertyList.Add(new TextProperty<string>((int)PropertyIds.DetailLabel)
			{
				Name = Properties.Resources.DetailLabel,
				Value = string.Empty,
				Orientation = System.Windows.Controls.Orientation.Vertical
			});

			//
			// Truss A Numbers
			//
			propertyList.Add(new TextProperty<string>((int)PropertyIds.TrussANumbers)
			{
				Name = Properties.Resources.TrussANumbers,
				Value = string.Empty,
				Orientation = System.Windows.Controls.Orientation.Vertical
			});

			//
			// Layout Provided
			//
			propertyList.Add(new RadioButtonGroup((int)PropertyIds.LayoutProvided)
			{
				Name = Properties.Resources.LayoutProvided,
				Orientation = System.Windows.Controls.Orientation.Vertical,
				Properties = new System.Collections.ObjectModel.ObservableCollection<BooleanProperty>()
				{
					new BooleanProperty((int)PropertyIds.LayoutProvided_Yes) { Name = Properties.Resources.Yes, Value = true },
					new BooleanProperty((int)PropertyIds.LayoutProvided_No) { Name = Properties.Resources.No }
				}
			});

			//
			// Bearing Material
			//
			propertyList.Add(new TextProperty<string>((int)PropertyIds.BearingMaterial)
			{
				Name = Properties.Resources.BearingMaterial,
				Value = string.Empty,
				Orientation = System.Windows.Controls.Orientation.Vertical
			});

			return propertyList;
		}

		/// <summary>
		/// This method assumes every id it looks up exists with the exact type it casts to. A
		/// missing id gives a null reference, and a different property type makes the cast throw.
		/// It only ever sets errors and never clears them, so clearing must happen somewhere else.
		/// </summary>
		public override void UpdateProperties(JobInfo jobInfo, Scheme scheme, SchemeFactors schemeFactors, bool refresh)
		{
			// Detail label and truss A numbers are required. Any null or empty value is flagged,
			// but text made only of spaces passes.
			TextProperty<string> detailProperty = (TextProperty<string>)jobInfo.Properties.Find(( int ) PropertyIds.DetailLabel);
			if (string.IsNullOrEmpty(detailProperty.Value))
				detailProperty.ValidationError = Properties.Resources.ValidationError_Required;

			TextProperty<string> trussANumbers = (TextProperty<string>)jobInfo.Properties.Find(( int ) PropertyIds.TrussANumbers);
			if (string.IsNullOrEmpty(trussANumbers.Value))
				trussANumbers.ValidationError = Properties.Resources.ValidationError_Required;

			BooleanProperty otherIsChecked = (BooleanProperty)jobInfo.Properties.Find(( int ) PropertyIds.RequestType_Other);
			// CreateProperties starts this label as visible. It is hidden here once the form has
			// been updated and Other is not checked.
			LabelProperty otherLabel = (LabelProperty)jobInfo.Properties.Find(( int ) PropertyIds.RequestType_OtherLabel);

			//
			// Is others selected, and should we show the little reminder label?
			//
			otherLabel.IsVisible = otherIsChecked.Value;
		}
		#endregion
	}
}
