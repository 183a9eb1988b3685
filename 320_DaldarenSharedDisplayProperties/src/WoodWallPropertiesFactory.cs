/*
 * Supplies the wood-wall version of the wall-properties factory, building plain and display
 * property objects and reporting their display types, a localized label, an icon name and a fixed
 * identifier. Overloads that take a source copy it only when it is a WoodWallProperties; null or
 * any other wall type gives defaults. CreateFromOCM turns one template into a load-bearing and a
 * non-load-bearing pair. It then writes stud height, spacings and materials from an OCM record
 * into each. Sub-properties are replaced by reassignment from New/NewInstance calls that take the
 * previous value, so each step builds on the one before it.
 */
namespace Daldaren.Shared.DisplayProperties;

using System;
using Daldaren.LocalizedStrings;
using Daldaren.DisplayProperties;
using Daldaren.EntityWoodWallUtilities;
using Daldaren.Shared.DisplayProperties.CommonStud;
using Daldaren.Shared.DisplayProperties.Wall.Blocking;

[Serializable]
public class WoodWallPropertiesFactory : IWallPropertiesFactory
{
	#region IWallPropertiesFactory implementations

	public CommonWallProperties NewInstanceProperties()
	{
		return new WoodWallProperties();
	}

	/// <summary>
	/// A null or non-wood source does not throw; it falls back to a default WoodWallProperties, and
	/// the copy constructor runs only for a real wood wall.
	/// </summary>
	public CommonWallProperties NewInstanceProperties(CommonWallProperties source)
	{
		var source_woodwall = source as WoodWallProperties;

		if (source_woodwall == null)
		{
			return new WoodWallProperties();
		}

		return new WoodWallProperties(source_woodwall);
	}

	public DisplayCommonWallProperties NewInstanceDisplayProperties()
	{
		return new DisplayWoodWallProperties(new WoodWallProperties(), true, true);
	}

	/// <summary>
	/// Null or non-wood input is swapped for a fresh default, so the display object always wraps a
	/// WoodWallProperties, with the same true, true flags as the parameterless overload.
	/// </summary>
	public DisplayCommonWallProperties NewInstanceDisplayProperties(CommonWallProperties source)
	{
		var source_woodWall = source as WoodWallProperties;
		if (source_woodWall == null)
		{
			source_woodWall = new WoodWallProperties();
		}
		return new DisplayWoodWallProperties(source_woodWall, true, true);
	}

	public string WallPropertiesTypeString()
	{
		return Strings.Text(Strings.ID.IDS_WOOD_WALL);
	}

	/// <summary>
	/// Must stay the type that NewInstanceDisplayProperties actually constructs.
	/// </summary>
	public Type GetDisplayPropertiesType()
	{
		return typeof(DisplayWoodWallProperties);
	}

	/// <summary>
	/// Must stay the type that NewInstancePropertiesCollection actually constructs.
	/// </summary>
	public Type GetDisplayPropertiesCollectionType()
	{
		return typeof(DisplayWoodWallPropertiesCollection);
	}

	/// <summary>
	/// Returns two elements, load-bearing first and non-load-bearing second, each started from its
	/// own copy of wallProps or from defaults. The edits go to the copies, not to wallProps itself.
	/// For example, a template named "Ext" yields "Ext - Load Bearing" and "Ext - Non Load
	/// Bearing".
	/// </summary>
	public CommonWallProperties[] CreateFromOCM(CommonWallProperties wallProps, PropertiesWall ocmProps)
	{
		WoodWallProperties woodWallPropsLoadBearing;
		WoodWallProperties woodWallPropsNonLoadBearing;
		if (wallProps is not WoodWallProperties originalWoodWallProps)
		{
			woodWallPropsLoadBearing = new WoodWallProperties();
			woodWallPropsNonLoadBearing = new WoodWallProperties();
		}
		else
		{
			woodWallPropsLoadBearing = new WoodWallProperties(originalWoodWallProps);
			woodWallPropsNonLoadBearing = new WoodWallProperties(originalWoodWallProps);
		}
		woodWallPropsLoadBearing.Name += " - Load Bearing";
		woodWallPropsNonLoadBearing.Name += " - Non Load Bearing";

		woodWallPropsLoadBearing.LoadBearingType = LoadBearingWall.TypeLoadBearing;
		woodWallPropsNonLoadBearing.LoadBearingType = LoadBearingWall.TypeNonLoadBearing;

		// Both walls get the same top height, taken from the OCM stud height.
		woodWallPropsLoadBearing.TopHeight = ocmProps.StudHeight;
		woodWallPropsNonLoadBearing.TopHeight = ocmProps.StudHeight;

		// The second New call is given the result of the first, so spacing and tall-stud material
		// are both kept; passing the old CommonStudProps again would lose the spacing.
		woodWallPropsLoadBearing.CommonStudProps = CommonStudProperties.New(woodWallPropsLoadBearing.CommonStudProps, CommonStudProperties.Property.StudSpacing, ocmProps.LoadBearingSpacing);
		woodWallPropsLoadBearing.CommonStudProps = CommonStudProperties.New(woodWallPropsLoadBearing.CommonStudProps, CommonStudProperties.Property.MatTallStuds, ocmProps.StudMaterial);
		// Within the stud settings the pair differs only in spacing: LoadBearingSpacing versus
		// NonLoadBearingSpacing.
		woodWallPropsNonLoadBearing.CommonStudProps = CommonStudProperties.New(woodWallPropsNonLoadBearing.CommonStudProps, CommonStudProperties.Property.StudSpacing, ocmProps.NonLoadBearingSpacing);
		woodWallPropsNonLoadBearing.CommonStudProps = CommonStudProperties.New(woodWallPropsNonLoadBearing.CommonStudProps, CommonStudProperties.Property.MatTallStuds, ocmProps.StudMaterial);

		// The first call builds material settings from the stud material alone, replacing whatever
		// was copied from wallProps. The next four chain the header material into the backer, cap,
		// cripple and sill pickers.
		woodWallPropsLoadBearing.MaterialProperties = WoodWallMaterialProperties.NewInstance(ocmProps.StudMaterial);
		woodWallPropsLoadBearing.MaterialProperties = WoodWallMaterialProperties.NewInstance(woodWallPropsLoadBearing.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.TypeHeaderBackerMaterialPicker, ocmProps.HeaderMaterial);
		woodWallPropsLoadBearing.MaterialProperties = WoodWallMaterialProperties.NewInstance(woodWallPropsLoadBearing.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.TypeHeaderCapMaterialPicker, ocmProps.HeaderMaterial);
		woodWallPropsLoadBearing.MaterialProperties = WoodWallMaterialProperties.NewInstance(woodWallPropsLoadBearing.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.TypeHeaderCrippleMaterialPicker, ocmProps.HeaderMaterial);
		woodWallPropsLoadBearing.MaterialProperties = WoodWallMaterialProperties.NewInstance(woodWallPropsLoadBearing.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.TypeHeaderSillMaterialPicker, ocmProps.HeaderMaterial);
		woodWallPropsNonLoadBearing.MaterialProperties = WoodWallMaterialProperties.NewInstance(ocmProps.StudMaterial);
		woodWallPropsNonLoadBearing.MaterialProperties = WoodWallMaterialProperties.NewInstance(woodWallPropsNonLoadBearing.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.TypeHeaderBackerMaterialPicker, ocmProps.HeaderMaterial);
		woodWallPropsNonLoadBearing.MaterialProperties = WoodWallMaterialProperties.NewInstance(woodWallPropsNonLoadBearing.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.TypeHeaderCapMaterialPicker, ocmProps.HeaderMaterial);
		woodWallPropsNonLoadBearing.MaterialProperties = WoodWallMaterialProperties.NewInstance(woodWallPropsNonLoadBearing.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.TypeHeaderCrippleMaterialPicker, ocmProps.HeaderMaterial);
		woodWallPropsNonLoadBearing.MaterialProperties = WoodWallMaterialProperties.NewInstance(woodWallPropsNonLoadBearing.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.TypeHeaderSillMaterialPicker, ocmProps.HeaderMaterial);

		// Auto-stud settings keep their other values but have every material reset to the OCM stud
		// material.
		woodWallPropsLoadBearing.AutoStudProps = AutoStudProperties.New_ResetAllMaterials(woodWallPropsLoadBearing.AutoStudProps, ocmProps.StudMaterial);
		woodWallPropsNonLoadBearing.AutoStudProps = AutoStudProperties.New_ResetAllMaterials(woodWallPropsNonLoadBearing.AutoStudProps, ocmProps.StudMaterial);

		// End studs and ripped studs both take the stud material on each wall.
		woodWallPropsLoadBearing.OuterStudProps = OuterStudProperties.New(woodWallPropsLoadBearing.OuterStudProps, OuterStudProperties.Property.EndStudMaterial, ocmProps.StudMaterial);
		woodWallPropsLoadBearing.OuterStudProps = OuterStudProperties.New(woodWallPropsLoadBearing.OuterStudProps, OuterStudProperties.Property.RippedStudMaterial, ocmProps.StudMaterial);
		woodWallPropsNonLoadBearing.OuterStudProps = OuterStudProperties.New(woodWallPropsNonLoadBearing.OuterStudProps, OuterStudProperties.Property.RippedStudMaterial, ocmProps.StudMaterial);
		woodWallPropsNonLoadBearing.OuterStudProps = OuterStudProperties.New(woodWallPropsNonLoadBearing.OuterStudProps, OuterStudProperties.Property.EndStudMaterial, ocmProps.StudMaterial);

		// Seam blocking is rebuilt from the stud material, carrying over only the
		// SelectedPlyIsZero flag from the existing settings.
		woodWallPropsLoadBearing.SeamBlockingProps = SeamBlockingProperties.NewInstance(ocmProps.StudMaterial, woodWallPropsLoadBearing.SeamBlockingProps.SelectedPlyIsZero);
		woodWallPropsNonLoadBearing.SeamBlockingProps = SeamBlockingProperties.NewInstance(ocmProps.StudMaterial, woodWallPropsNonLoadBearing.SeamBlockingProps.SelectedPlyIsZero);

		// Automatic blocking keeps its placement, initial offset, row spacing and extra rows. Only
		// the row properties are rebuilt, through AccessoryBlockingProperties, with the stud
		// material.
		woodWallPropsLoadBearing.BlockingProps = AutomaticBlockingProperties.NewInstance(woodWallPropsLoadBearing.BlockingProps.AutomaticRowPlacement, woodWallPropsLoadBearing.BlockingProps.InitialOffset, woodWallPropsLoadBearing.BlockingProps.RowSpacing, new AccessoryBlockingProperties(woodWallPropsLoadBearing.BlockingProps.RowProps, ocmProps.StudMaterial), woodWallPropsLoadBearing.BlockingProps.ExtraRowProps);
		woodWallPropsNonLoadBearing.BlockingProps = AutomaticBlockingProperties.NewInstance(woodWallPropsNonLoadBearing.BlockingProps.AutomaticRowPlacement, woodWallPropsNonLoadBearing.BlockingProps.InitialOffset, woodWallPropsNonLoadBearing.BlockingProps.RowSpacing, new AccessoryBlockingProperties(woodWallPropsNonLoadBearing.BlockingProps.RowProps, ocmProps.StudMaterial), woodWallPropsNonLoadBearing.BlockingProps.ExtraRowProps);

		// The order of this array defines which result is load-bearing, so callers can rely on
		// index 0 being load-bearing.
		return [woodWallPropsLoadBearing, woodWallPropsNonLoadBearing];
	}

	public DisplayWallPropertiesCollection NewInstancePropertiesCollection(WallPropertiesCollection collection)
	{
		// Wraps the given collection in the wood-wall display collection.
		return new DisplayWoodWallPropertiesCollection(collection);
	}

	public string DefaultIcon
	{
		get
		{
			// Resource name of the icon shown for this wall type.
			return "wall.woodWall.ico";
		}
	}

	public Guid FactoryID
	{
		get
		{
			// A new Guid is parsed on every get, always with the same value, so equality checks on
			// FactoryID stay stable.
			return new Guid("1E9482DA-EBC4-45FF-B537-C38C6098306B");
		}
	}
	#endregion
}
