using System.Collections.Generic;

using LormeNix.Aegis.TransferCenterPlugin.Schema;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;

namespace LormeNix.Aegis.TransferCenterPlugin.PropertyManagers
{
	/// <summary>
	/// The property manager for the "Repair" request type.
	/// </summary>
	internal sealed class RepairPropertyManager : PropertyManager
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
			/// This numbering starts again at 0 and overlaps the ids in OtherPropertyManager. The
			/// two sets are only unique within their own form.
			/// </summary>
			OriginalNumbers = 0,

			RepairTrussProvided = 1,
			/// <summary>
			/// Ids 2 and 3 are the choices of the RepairTrussProvided group (1). Only id 2 is read
			/// back by GetRepairTrussProvided.
			/// </summary>
			RepairTrussProvided_YES = 2,
			RepairTrussProvided_NO = 3,

			AvailableRepairMaterial = 4,
			/// <summary>
			/// Ids 5 to 7 belong to the AvailableRepairMaterial group. Choosing 7 should reveal
			/// OtherRepairMaterial (8) through DependencyIds and UpdateProperties.
			/// </summary>
			AvailableRepairMaterial_UltraSpan = 5,
			AvailableRepairMaterial_CStud = 6,
			AvailableRepairMaterial_Other = 7,
			
			OtherRepairMaterial = 8,

			ConditionDescription = 9,

			AsBuiltInfo = 10
		}

		#region Public Methods
		/// <summary>
		/// Gets the original numbers for the first property collection (group of controls, "repair" group for short) that is selected.
		/// </summary>
		/// <param name="collection">The <see cref="PropertyCollection"/> to process.</param>
		/// <returns>
		/// Will be empty or null if the first (if any) <see cref="PropertyCollection"/> in the <see cref="PropertyCollectionList"/> is null or
		/// does not have the original numbers property populated.
		/// </returns>
		public static string GetOriginalNumbers(PropertyCollection collection)
		{
			return (collection.Find(( int ) PropertyIds.OriginalNumbers) as TextProperty<string>)?.Value;
		}

		/// <summary>
		/// Gets the repair truss provided flag for the first property collection (group of controls, "repair" group for short) that is selected.
		/// </summary>
		/// <param name="collection">The <see cref="PropertyCollection"/> to process.</param>
		/// <returns>
		/// Will be false if the first (if any) <see cref="PropertyCollection"/> in the <see cref="PropertyCollectionList"/> is null or
		/// does not have the truss provided property populated.
		/// </returns>
		/// <remarks>
		/// The defualt return value is false. One of the properties (<see cref="PropertyIds.RepairTrussProvided"/>) is the driver item,
		/// but we are only interested iwith <see cref="PropertyIds.RepairTrussProvided_YES"/>.
		/// </remarks>
		public static bool GetRepairTrussProvided(PropertyCollection collection)
		{
			// Returns false when the Yes choice is missing, is not a BooleanProperty, or is not
			// checked.
			return ( ( collection.Find(( int ) PropertyIds.RepairTrussProvided_YES) as BooleanProperty )?.Value ?? false );
		}

		/// <summary>
		/// Gets the available repair materials for the first property collection (group of controls, "repair" group for short) that is selected.
		/// </summary>
		/// <param name="collection">The <see cref="PropertyCollection"/> to process.</param>
		/// <returns>
		/// If neither UltraSpan nor CStud is selected, the value of <see cref="AvailableRepairMaterial.Other"/> is returned.
		/// </returns>
		public static AvailableRepairMaterial GetAvailableRepairMaterial(PropertyCollection collection)
		{
			// UltraSpan is tested before CStud, so it wins if both are true. The Other choice
			// itself is never read: anything that is neither UltraSpan nor CStud counts as Other,
			// even when nothing is selected or the collection is empty.
			if (( ( collection.Find(( int ) PropertyIds.AvailableRepairMaterial_UltraSpan) as BooleanProperty )?.Value ?? false ))
				return AvailableRepairMaterial.UltraSpan;

			if (( ( collection.Find(( int ) PropertyIds.AvailableRepairMaterial_CStud) as BooleanProperty )?.Value ?? false ))
				return AvailableRepairMaterial.CStud;

			return AvailableRepairMaterial.Other;
		}

		/// <summary>
		/// Gets the condition description for the first property collection (group of controls, "repair" group for short) that is selected.
		/// </summary>
		/// <param name="collection">The <see cref="PropertyCollection"/> to process.</param>
		/// <returns>
		/// Will be empty or null if the first (if any) <see cref="PropertyCollection"/> in the <see cref="PropertyCollectionList"/> is null or
		/// does not have the condition description property populated.
		/// </returns>
		public static string GetConditionDescription(PropertyCollection collection)
		{
			return (collection.Find(( int ) PropertyIds.ConditionDescription) as TextProperty<string>)?.Value;
		}

		/// <summary>
		/// Gets the other repair material for the first property collection (group of controls, "repair" group for short) that is selected.
		/// </summary>
		/// <param name="collection">The <see cref="PropertyCollection"/> to process.</param>
		/// <returns>
		/// Will be empty or null if the first (if any) <see cref="PropertyCollection"/> in the <see cref="PropertyCollectionList"/> is null or
		/// does not have the other repair material property populated.
		/// </returns>
		public static string GetOtherRepairMaterial(PropertyCollection collection)
		{
			return (collection.Find(( int ) PropertyIds.OtherRepairMaterial) as TextProperty<string>)?.Value;
		}

		/// <summary>
		/// Gets the as built info for the first property collection (group of controls, "repair" group for short) that is selected.
		/// </summary>
		/// <param name="collection">The <see cref="PropertyCollection"/> to process.</param>
		/// <returns>
		/// Will be empty or null if the first (if any) <see cref="PropertyCollection"/> in the <see cref="PropertyCollectionList"/> is null or
		/// does not have the as built into property populated.
		/// </returns>
		public static string GetAsBuiltInfo(PropertyCollection collection)
		{
			return (collection.Find(( int ) PropertyIds.AsBuiltInfo) as TextProperty<string>)?.Value;
		}
		#endregion

		#region Implementation
		/// <summary>
		/// Unlike the "Other" form, these text fields get no starting Value. They begin as whatever
		/// TextProperty&lt;string&gt; defaults to, which the required checks in UpdateProperties
		/// treat as empty if it is null.
		/// </summary>
		public override List<IProperty> CreateProperties(Scheme scheme, SchemeFactors schemeFactors)
		{
			List<IProperty> propertyList = new List<IProperty>();

			//
			// Original Numbers
			//
			propertyList.Add(new TextProperty<string>((int) PropertyIds.OriginalNumbers)
			{
				Name = Properties.Resources.Repair_OriginalNumbers,
				Orientation = System.Windows.Controls.Orientation.Vertical
			});

			//
			// Repair Truss
			//
			propertyList.Add(new RadioButtonGroup((int) PropertyIds.RepairTrussProvided)
			{ 
				Name = Properties.Resources.Repair_TrussProvided,
				Orientation = System.Windows.Controls.Orientation.Vertical,
				Properties = new System.Collections.ObjectModel.ObservableCollection<BooleanProperty>() 
				{
					new BooleanProperty((int) PropertyIds.RepairTrussProvided_YES) { Name = Properties.Resources.Yes, Value = true },
					new BooleanProperty((int) PropertyIds.RepairTrussProvided_NO) { Name = Properties.Resources.No }
				}
			});

			//
			// Available Repair Material
			//
			propertyList.Add(new PropertyGroup(null)
			{
				Orientation = System.Windows.Controls.Orientation.Horizontal,
				Properties = new System.Collections.ObjectModel.ObservableCollection<IProperty>()
				{
					new RadioButtonGroup((int) PropertyIds.AvailableRepairMaterial)
					{
						// The material choices and the free text box for the "other" material
						// share a horizontal group, so the text box sits next to the radio
						// buttons. Both are still found by id, because UpdateProperties looks them
						// up directly by id.
						Name = Properties.Resources.Repair_AvailableMaterial,
						Orientation = System.Windows.Controls.Orientation.Vertical,
						Properties = new System.Collections.ObjectModel.ObservableCollection<BooleanProperty>()
						{
							new BooleanProperty((int) PropertyIds.AvailableRepairMaterial_UltraSpan) { Name = Properties.Resources.UltraSpan, Value = true },
							new BooleanProperty((int) PropertyIds.AvailableRepairMaterial_CStud) { Name = Properties.Resources.CStud },
							new BooleanProperty((int) PropertyIds.AvailableRepairMaterial_Other) { Name = Properties.Resources.Other, DependencyIds = new System.Collections.ObjectModel.ObservableCollection<int>() { ( int ) PropertyIds.OtherRepairMaterial } }
						}
					},
					new TextProperty<string>((int) PropertyIds.OtherRepairMaterial)
					{
						Name = Properties.Resources.Repair_OtherRepairMaterial,
						Orientation = System.Windows.Controls.Orientation.Vertical,
						MaxLines = 1
					}
				}
			});

			//
			// Condition Description
			//
			propertyList.Add(new TextProperty<string>((int) PropertyIds.ConditionDescription)
			{
				Name = Properties.Resources.Repair_DescribeCondition,
				Orientation = System.Windows.Controls.Orientation.Vertical,
				MaxLines = 2
			});

			//
			// As Built Info
			//
			propertyList.Add(new TextProperty<string>((int) PropertyIds.AsBuiltInfo)
			{
				Name = Properties.Resources.Repair_AsBuiltInfo,
				Orientation = System.Windows.Controls.Orientation.Vertical,
				MaxLines = 2
			});

			return propertyList;
		}

		/// <summary>
		/// As in the "Other" manager, every Find result is cast directly, so a missing id or a
		/// wrong type throws. Errors are only ever set here and never cleared.
		/// </summary>
		public override void UpdateProperties(JobInfo jobInfo, Scheme scheme, SchemeFactors schemeFactors, bool refresh)
		{
			TextProperty<string>  originalNumbers = ( TextProperty<string> ) jobInfo.Properties.Find(( int )PropertyIds.OriginalNumbers);
			// Original numbers and the condition description are required. As-built info and the
			// other material text are never checked, even when Other is chosen.
			if (string.IsNullOrEmpty(originalNumbers.Value))
				originalNumbers.ValidationError = Properties.Resources.ValidationError_Required;

			TextProperty<string>  conditionDescription = ( TextProperty<string> ) jobInfo.Properties.Find(( int ) PropertyIds.ConditionDescription);
			if (string.IsNullOrEmpty(conditionDescription.Value))
				conditionDescription.ValidationError = Properties.Resources.ValidationError_Required;

			// The text box for another material is created without setting IsVisible. Its
			// visibility only follows the Other choice after this method runs.
			BooleanProperty otherMaterial = (BooleanProperty) jobInfo.Properties.Find(( int ) PropertyIds.AvailableRepairMaterial_Other);
			TextProperty<string> otherMaterialProperty = ( TextProperty<string> ) jobInfo.Properties.Find(( int ) PropertyIds.OtherRepairMaterial);

			//
			// Is the other material property checked?
			//
			if (!otherMaterial.Value)
				otherMaterialProperty.IsVisible = false;
			else
				otherMaterialProperty.IsVisible = true;
		}
		#endregion

	}
}
