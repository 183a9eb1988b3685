/*
 * Holds a library of material loading presets as named MaterialLoadingPropsCollection groups, for
 * building elements such as roof, ceiling, floor, wall, soffit, attic wall and gable, each filled
 * with MaterialLoadingProperties entries. Add accepts MaterialLoadingPropsCollection items and
 * rejects anything else, which lets Find, SetFactoryDefault and the copy constructor treat every
 * item as a collection with a name. Contents arrive by three routes: the copy constructor merging
 * another library, Update rebuilding from a display library, or builder methods that create
 * factory presets. Under the APCloud configuration the builders create detailed metric presets
 * through AddDefaultLoadingMaterialPropsInMetric; otherwise they create single "Default" entries.
 * Serialization is delegated in both directions to SerializationHelper.
 */
using System;
using System.Runtime.Serialization;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Settings;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Engineering.BuildingCode.Display;
using Strings = LormeNix.Infrastructure.Resources.Strings.Strings;

namespace LormeNix.Engineering.Loading
{
	/// <summary>
	/// Aggregation of material loading properties
	/// </summary>
	[Serializable]
	public class BattenMaterialsLoadingLibrary : PropertiesBase, ISerializable, ISystemSettings
	{
		#region Construction and Finalization
		/// <summary>
		/// Construction of an instance of BattenMaterialsLoadingLibrary
		/// </summary>
		public BattenMaterialsLoadingLibrary()
		{
		}

		/// <summary>
		/// Create a deep copy of an instance of BattenMaterialsLoadingLibrary
		/// </summary>
		/// <param name="battenMaterialsLoadingLib">instance to copy</param>
		public BattenMaterialsLoadingLibrary(BattenMaterialsLoadingLibrary battenMaterialsLoadingLib)
		{
			// Items in the source that are not MaterialLoadingPropsCollection are skipped by the
			// cast below, so they never reach this library.
			foreach (PropertiesBase pb in battenMaterialsLoadingLib)
			{
				MaterialLoadingPropsCollection matProps = pb as MaterialLoadingPropsCollection;
				if (matProps != null)
				{
					// Source groups are merged by name: if the source holds two collections with
					// the same Name, their entries end up in one collection here rather than in
					// two.
					MaterialLoadingPropsCollection myMatProps = Find(matProps.Name);
					if (myMatProps == null)
					{
						myMatProps = new MaterialLoadingPropsCollection();
						myMatProps.Name = matProps.Name;
						Add(myMatProps);
					}

					// Each entry is handed to myMatProps.Add as is; whether it is duplicated or
					// shared with the source depends on that collection's Add.
					foreach (MaterialLoadingProperties mlp in matProps)
					{
						myMatProps.Add(mlp);
					}
				}
			}
		}

		/// <summary>
		/// Instance reconstitution from serialization
		/// </summary>
		/// <param name="info">serialization storage</param>
		/// <param name="context">source of the serialization stream</param>
		private BattenMaterialsLoadingLibrary(SerializationInfo info, StreamingContext context)
		{
			// Field restoration must mirror GetFieldData in GetObjectData, since both go through
			// the same helper; adding a field that one side handles and the other does not would
			// break round-tripping.
			SerializationHelper.SetFields(this, info, context);
		}

		#endregion

		#region ISerializable Members

		/// <summary>
		/// Implementation of ISerializable
		/// </summary>
		/// <param name="info">serialization storage</param>
		/// <param name="context">destination of the serialization stream</param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Writes the fields through the same helper that the private serialization constructor
			// reads back from, so the two stay paired.
			SerializationHelper.GetFieldData(this, info, context);
		}

		#endregion

		#region Method Definitions

		/// <summary>
		/// Intentionally does nothing, so a new library starts empty; factory presets come only
		/// from the builder methods below, such as AddFloorMaterials or the private
		/// CreateSystemDefaultLibrary.
		/// </summary>
		public override void InitializeDefaultValues()
		{
		}

		/// <summary>
		/// Update these properties from matching properties.
		/// </summary>
		/// <param name="idp">Fully formed instance to use as a way of updating this one.</param>
		public override void Update(IDisplayPropertiesBase idp)
		{
			// Any other kind of display object, including null, makes the method return before
			// Clear, leaving the current contents untouched.
			Display.DisplayBattenMaterialsLoadingLibrary bmLib = idp as Display.DisplayBattenMaterialsLoadingLibrary;
			if (bmLib == null)
				return;

			// Clearing first means the result reflects only the display library; an empty display
			// library leaves this one empty, and collections present here but absent there are
			// dropped.
			base.Clear();

			// Only DisplayMaterialLoadingPropsCollection items are converted; each becomes a fresh
			// MaterialLoadingPropsCollection that pulls its own values through its Update.
			foreach (IDisplayProperties pb in bmLib)
			{
				Display.DisplayMaterialLoadingPropsCollection dmp = pb as Display.DisplayMaterialLoadingPropsCollection;
				if (dmp != null)
				{
					MaterialLoadingPropsCollection matProps = new MaterialLoadingPropsCollection();
					matProps.Update(dmp);
					Add(matProps);
				}
			}
		}

		/// <summary>
		/// Only calls into MaterialLoadingPropsCollection
		/// </summary>
		public override int Add(PropertiesBase a)
		{
			// The as-cast turns both null and foreign types into null, so those return -1 without
			// being stored; accepted items return whatever index base.Add reports.
			MaterialLoadingPropsCollection aPropCollection = a as MaterialLoadingPropsCollection;
			return (aPropCollection == null) ? -1 : base.Add(a);
		}

		private MaterialLoadingPropsCollection Find(string name)
		{
			// The foreach casts each item to MaterialLoadingPropsCollection, which holds because
			// Add rejects every other type.
			foreach (MaterialLoadingPropsCollection mat in this)
			{
				// Exact string comparison, so it is case-sensitive; with duplicate names the first
				// one added wins, and the live instance is returned, so changes made by a caller
				// alter this library.
				if (mat.Name == name)
					return mat;
			}

			// No match, including an empty library, yields null rather than an exception.
			return null;
		}

		public MaterialLoadingPropsCollection FindCopy(string name)
		{
			// Returns null when the name is absent; otherwise wraps the found group in
			// MaterialLoadingPropsCollection's copy constructor so the caller gets a separate
			// collection object rather than the one stored here.
			MaterialLoadingPropsCollection found = Find(name);
			if (found == null)
				return null;
			return new MaterialLoadingPropsCollection(found);
		}

		private void CreateSystemDefaultLibrary()
		{
			// The configuration check decides the whole preset set: the APCloud branch builds
			// seven detailed metric groups, the other branch builds six groups with at most one
			// entry each and no gable group.
			if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.APCloud))
			{
				// Build order is roof, ceiling, floor, attic wall, soffit, wall, gable, which is
				// the order the groups appear when the library is enumerated.
				CreateSystemDefaultAPRoofLoadMaterialsLibrary();
				CreateSystemDefaultAPCeilingLoadMaterialsLibrary();
				CreateSystemDefaultAPFloorLoadMaterialsLibrary();
				CreateSystemDefaultAPAtticWallLoadMaterialsLibrary();
				CreateSystemDefaultAPSoffitLoadMaterialsLibrary();
				CreateSystemDefaultAPWallLoadMaterialsLibrary();
				CreateSystemDefaultAPGableLoadMaterialsLibrary();

			}
			else
			{
				// Computed once and shared by the three "Default" entries below; it is 0.028
				// pounds per square foot converted into internal pressure units.
				float matLoad = UnitsAPI.ConvertToInternal(0.028f, PressureMeasurementUnit.PoundsPerSquareFeet);

				// The positional arguments after the name are fixing method, restraint edge, load,
				// stiffness, spacing method, restraint spacing, minimum spacing, maximum spacing,
				// a flag, property type and a second flag; these "Default" entries pass false for
				// the first flag where the metric helper passes true.
				MaterialLoadingPropsCollection roofProps = new MaterialLoadingPropsCollection(Strings.Text(BuildingCodeStrings.LoadingMaterialPropsCollProps_RoofLoadingMaterialsLibName));
				roofProps.Add(new MaterialLoadingProperties("Default",
															MaterialLoadingProperties.FixingMethod.None,
															MaterialLoadingProperties.RestraintEdge.None,
															matLoad,
															0f,
															MaterialLoadingProperties.SpacingMethod.None,
															0,
															0,
															0,
															false,
															MaterialLoadingProperties.PropertyType.RoofLoading,
															false));
				Add(roofProps);

				MaterialLoadingPropsCollection ceilingProps = new MaterialLoadingPropsCollection(Strings.Text(BuildingCodeStrings.LoadingMaterialPropsCollProps_CeilingLoadingMaterialsLibName));
				ceilingProps.Add(new MaterialLoadingProperties("Default",
															   MaterialLoadingProperties.FixingMethod.None,
															   MaterialLoadingProperties.RestraintEdge.None,
															   matLoad,
															   0f,
															   MaterialLoadingProperties.SpacingMethod.None,
															   0,
															   0,
															   0,
															   false,
															   MaterialLoadingProperties.PropertyType.CeilingLoading,
															   false));
				Add(ceilingProps);

				MaterialLoadingPropsCollection floorProps = new MaterialLoadingPropsCollection(Strings.Text(BuildingCodeStrings.LoadingMaterialPropsCollProps_FloorLoadingMaterialsLibName));
				floorProps.Add(new MaterialLoadingProperties("Default",
															 MaterialLoadingProperties.FixingMethod.None,
															 MaterialLoadingProperties.RestraintEdge.None,
															 matLoad,
															 0f,
															 MaterialLoadingProperties.SpacingMethod.None,
															 0,
															 0,
															 0,
															 false,
															 MaterialLoadingProperties.PropertyType.FloorLoading,
															 false));
				Add(floorProps);

				// Soffit, wall and attic wall groups are added empty in this branch, so Find by
				// those names succeeds but the collections hold no entries.
				MaterialLoadingPropsCollection soffitProps = new MaterialLoadingPropsCollection(Strings.Text(BuildingCodeStrings.LoadingMaterialPropsCollProps_SoffitLoadingMaterialsLibName));
				Add(soffitProps);

				MaterialLoadingPropsCollection wallProps = new MaterialLoadingPropsCollection(Strings.Text(BuildingCodeStrings.LoadingMaterialPropsCollProps_WallLoadingMaterialsLibName));
				Add(wallProps);

				MaterialLoadingPropsCollection atticWall = new MaterialLoadingPropsCollection(Strings.Text(BuildingCodeStrings.LoadingMaterialPropsCollProps_AtticWallLoadingMaterialsLibName));
				Add(atticWall);
			}
		}

		/// <summary>
		/// Appends a floor group without checking Find first; if a floor group with the same name
		/// already exists, a second one is added and Find keeps returning the earlier one.
		/// </summary>
		public void AddFloorMaterials()
		{
			if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.APCloud))
			{
				CreateSystemDefaultAPFloorLoadMaterialsLibrary();

			}
			else
			{
				MaterialLoadingPropsCollection floorProps = new MaterialLoadingPropsCollection(Strings.Text(BuildingCodeStrings.LoadingMaterialPropsCollProps_FloorLoadingMaterialsLibName));
				// Unlike the floor "Default" in CreateSystemDefaultLibrary, which uses None
				// throughout, this entry uses Direct fixing, a clad restraint edge and Continuous
				// spacing, with the same 0.028 psf load.
				floorProps.Add(new MaterialLoadingProperties("Default",
															 MaterialLoadingProperties.FixingMethod.Direct,
															 MaterialLoadingProperties.RestraintEdge.Clad,
															 UnitsAPI.ConvertToInternal(0.028f, PressureMeasurementUnit.PoundsPerSquareFeet),
															 0f,
															 MaterialLoadingProperties.SpacingMethod.Continuous,
															 0,
															 0,
															 0,
															 false,
															 MaterialLoadingProperties.PropertyType.FloorLoading,
															 false));
				Add(floorProps);
			}
		}

		/// <summary>
		/// Every floor preset except "No floor" uses Direct fixing, a clad edge, Continuous spacing
		/// and the same stiffness, so they differ only in load; the zero spacings are ignored by
		/// the helper's meaning only as far as MaterialLoadingProperties treats Continuous.
		/// </summary>
		private void CreateSystemDefaultAPFloorLoadMaterialsLibrary()
		{
			MaterialLoadingPropsCollection floorProps = new MaterialLoadingPropsCollection(Strings.Text(BuildingCodeStrings.LoadingMaterialPropsCollProps_FloorLoadingMaterialsLibName));
			MaterialLoadingProperties.PropertyType propertyType = MaterialLoadingProperties.PropertyType.FloorLoading;
			// The kPa load in each preset is the name's kg/m2 figure times standard gravity, to
			// rounding: 30 × 9.81 / 1000 ≈ 0.294.
			AddDefaultLoadingMaterialPropsInMetric("15mm FC Sheet & light floor coverings - 30kg/m2",
												   MaterialLoadingProperties.FixingMethod.Direct,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.294f,
												   1714800f,
												   MaterialLoadingProperties.SpacingMethod.Continuous,
												   0,
												   0,
												   0,
												   propertyType,
												   floorProps);
			AddDefaultLoadingMaterialPropsInMetric("15mm FC Sheet & 13mm tile & 30mm mortar - 105kg/m2",
												   MaterialLoadingProperties.FixingMethod.Direct,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   1.03f,
												   1714800f,
												   MaterialLoadingProperties.SpacingMethod.Continuous,
												   0,
												   0,
												   0,
												   propertyType,
												   floorProps);
			AddDefaultLoadingMaterialPropsInMetric("15mm FC Sheet & 13mm tile & 40mm mortar - 120kg/m2",
												   MaterialLoadingProperties.FixingMethod.Direct,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   1.177f,
												   1714800f,
												   MaterialLoadingProperties.SpacingMethod.Continuous,
												   0,
												   0,
												   0,
												   propertyType,
												   floorProps);
			AddDefaultLoadingMaterialPropsInMetric("22mm Softwood board & light floor coverings - 30kg/m2",
												   MaterialLoadingProperties.FixingMethod.Direct,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.294f,
												   1714800f,
												   MaterialLoadingProperties.SpacingMethod.Continuous,
												   0,
												   0,
												   0,
												   propertyType,
												   floorProps);
			AddDefaultLoadingMaterialPropsInMetric("75mm Hebel PowerFloor - 57kg/m2",
												   MaterialLoadingProperties.FixingMethod.Direct,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.559f,
												   1714800f,
												   MaterialLoadingProperties.SpacingMethod.Continuous,
												   0,
												   0,
												   0,
												   propertyType,
												   floorProps);
			AddDefaultLoadingMaterialPropsInMetric("75mm Hebel SoundFloor - 50kg/m2",
												   MaterialLoadingProperties.FixingMethod.Direct,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.491f,
												   1714800f,
												   MaterialLoadingProperties.SpacingMethod.Continuous,
												   0,
												   0,
												   0,
												   propertyType,
												   floorProps);
			// A zero-load entry with None for fixing, edge and spacing gives users an explicit way
			// to choose no floor load.
			AddDefaultLoadingMaterialPropsInMetric("No floor",
												   MaterialLoadingProperties.FixingMethod.None,
												   MaterialLoadingProperties.RestraintEdge.None,
												   0d,
												   0f,
												   MaterialLoadingProperties.SpacingMethod.None,
												   0,
												   0,
												   0,
												   propertyType,
												   floorProps);
			Add(floorProps);
		}

		/// <summary>
		/// Tile presets share stiffness 379510000 with spacings 330/330/450 mm, and sheet,
		/// metal-tile and polycarbonate presets share 2701100000 with 900/600/1200 mm; only the
		/// load changes within each family.
		/// </summary>
		private void CreateSystemDefaultAPRoofLoadMaterialsLibrary()
		{
			MaterialLoadingPropsCollection roofProps = new MaterialLoadingPropsCollection(Strings.Text(BuildingCodeStrings.LoadingMaterialPropsCollProps_RoofLoadingMaterialsLibName));
			MaterialLoadingProperties.PropertyType propertyType = MaterialLoadingProperties.PropertyType.RoofLoading;
			// Traced through the helper: 0.431 kPa becomes the internal pressure, restraint
			// spacing 330 mm, minimum 330 mm and maximum 450 mm become internal lengths, and
			// 379510000 N·mm² becomes internal flexural rigidity.
			AddDefaultLoadingMaterialPropsInMetric("Roof tiles & battens - 44kg/m2",
												   MaterialLoadingProperties.FixingMethod.Battens,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.431f,
												   379510000f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   330,
												   330,
												   450,
												   propertyType,
												   roofProps);
			AddDefaultLoadingMaterialPropsInMetric("Roof tiles & battens - 48kg/m2",
												   MaterialLoadingProperties.FixingMethod.Battens,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.47f,
												   379510000f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   330,
												   330,
												   450,
												   propertyType,
												   roofProps);
			AddDefaultLoadingMaterialPropsInMetric("Roof tiles & battens - 52kg/m2",
												   MaterialLoadingProperties.FixingMethod.Battens,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.51f,
												   379510000f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   330,
												   330,
												   450,
												   propertyType,
												   roofProps);
			AddDefaultLoadingMaterialPropsInMetric("Roof tiles & battens - 56kg/m2",
												   MaterialLoadingProperties.FixingMethod.Battens,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.549f,
												   379510000f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   330,
												   330,
												   450,
												   propertyType,
												   roofProps);
			AddDefaultLoadingMaterialPropsInMetric("Roof tiles & battens - 60kg/m2",
												   MaterialLoadingProperties.FixingMethod.Battens,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.588f,
												   379510000f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   330,
												   330,
												   450,
												   propertyType,
												   roofProps);
			// The spacing arguments are restraint, minimum, maximum in that order, so this preset
			// restrains at 900 mm within a 600 to 1200 mm range.
			AddDefaultLoadingMaterialPropsInMetric("Sheet roof & battens - 12kg/m2",
												   MaterialLoadingProperties.FixingMethod.Battens,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.118f,
												   2701100000f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   900,
												   600,
												   1200,
												   propertyType,
												   roofProps);
			AddDefaultLoadingMaterialPropsInMetric("Sheet roof & battens - 16kg/m2",
												   MaterialLoadingProperties.FixingMethod.Battens,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.157f,
												   2701100000f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   900,
												   600,
												   1200,
												   propertyType,
												   roofProps);
			AddDefaultLoadingMaterialPropsInMetric("Metal roof tiles & battens - 12kg/m2",
												   MaterialLoadingProperties.FixingMethod.Battens,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.118f,
												   2701100000f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   900,
												   600,
												   1200,
												   propertyType,
												   roofProps);
			AddDefaultLoadingMaterialPropsInMetric("Polycarbonate roof & battens - 8kg/m2",
												   MaterialLoadingProperties.FixingMethod.Battens,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.078f,
												   2701100000f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   900,
												   600,
												   1200,
												   propertyType,
												   roofProps);
			AddDefaultLoadingMaterialPropsInMetric("Roof tiles & battens & services - 60kg/m2",
												   MaterialLoadingProperties.FixingMethod.Battens,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.589f,
												   379510000f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   330,
												   330,
												   450,
												   propertyType,
												   roofProps);
			AddDefaultLoadingMaterialPropsInMetric("Sheet roof & battens & services - 20kg/m2",
												   MaterialLoadingProperties.FixingMethod.Battens,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.196f,
												   2701100000f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   900,
												   600,
												   1200,
												   propertyType,
												   roofProps);
			// The only roof preset with Direct fixing; it has its own stiffness and a 300 mm
			// restraint spacing within 150 to 900 mm.
			AddDefaultLoadingMaterialPropsInMetric("Asphalt shingles & plywood direct - 30kg/m2",
												   MaterialLoadingProperties.FixingMethod.Direct,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.294f,
												   1512000f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   300,
												   150,
												   900,
												   propertyType,
												   roofProps);
			AddDefaultLoadingMaterialPropsInMetric("Roof tiles & ceiling lining - 68kg/m2",
												   MaterialLoadingProperties.FixingMethod.Battens,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.667f,
												   379510000f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   330,
												   330,
												   450,
												   propertyType,
												   roofProps);
			AddDefaultLoadingMaterialPropsInMetric("Sheet roof & ceiling lining - 28kg/m2",
												   MaterialLoadingProperties.FixingMethod.Battens,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.275f,
												   2701100000f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   900,
												   600,
												   1200,
												   propertyType,
												   roofProps);
			Add(roofProps);
		}

		/// <summary>
		/// Ceiling presets fall into three fixing families: battens with spacing, direct fixing
		/// with stiffness 2574900 and a 150 to 2400 mm range, and suspended or overbattened with an
		/// unclad edge and stiffness 1725700000.
		/// </summary>
		private void CreateSystemDefaultAPCeilingLoadMaterialsLibrary()
		{
			MaterialLoadingPropsCollection ceilingProps = new MaterialLoadingPropsCollection(Strings.Text(BuildingCodeStrings.LoadingMaterialPropsCollProps_CeilingLoadingMaterialsLibName));
			MaterialLoadingProperties.PropertyType propertyType = MaterialLoadingProperties.PropertyType.CeilingLoading;
			// The 10 mm board restrains at 450 mm while the heavier battened boards below restrain
			// at 600 mm, all within 300 to 900 mm.
			AddDefaultLoadingMaterialPropsInMetric("10mm Plasterboard & battens - 11kg/m2",
												   MaterialLoadingProperties.FixingMethod.Battens,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.108f,
												   1158700000f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   450,
												   300,
												   900,
												   propertyType,
												   ceilingProps);
			AddDefaultLoadingMaterialPropsInMetric("13mm Plasterboard & battens - 16kg/m2",
												   MaterialLoadingProperties.FixingMethod.Battens,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.157f,
												   1158700000f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   600,
												   300,
												   900,
												   propertyType,
												   ceilingProps);
			AddDefaultLoadingMaterialPropsInMetric("Double 13mm Plasterboard & battens - 28kg/m2",
												   MaterialLoadingProperties.FixingMethod.Battens,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.275f,
												   1158700000f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   600,
												   300,
												   900,
												   propertyType,
												   ceilingProps);
			AddDefaultLoadingMaterialPropsInMetric("Double 16mm Plasterboard & battens - 33kg/m2",
												   MaterialLoadingProperties.FixingMethod.Battens,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.324f,
												   1158700000f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   600,
												   300,
												   900,
												   propertyType,
												   ceilingProps);
			// These two direct-fixed values reappear unchanged as the attic wall plasterboard
			// preset.
			AddDefaultLoadingMaterialPropsInMetric("10mm Plasterboard direct - 9kg/m2",
												   MaterialLoadingProperties.FixingMethod.Direct,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.088f,
												   2574900f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   600,
												   150,
												   2400,
												   propertyType,
												   ceilingProps);
			AddDefaultLoadingMaterialPropsInMetric("13mm Plasterboard direct - 12kg/m2",
												   MaterialLoadingProperties.FixingMethod.Direct,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.118f,
												   2574900f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   600,
												   150,
												   2400,
												   propertyType,
												   ceilingProps);
			// The overbattened variants use MidPanels spacing, while the suspended/clipped
			// variants below use Spacing with a 1800 mm restraint spacing; both keep the 450 to
			// 2400 mm range.
			AddDefaultLoadingMaterialPropsInMetric("10mm Plasterboard direct with overbattens - 11kg/m2",
												   MaterialLoadingProperties.FixingMethod.SuspendedOrOverbattens,
												   MaterialLoadingProperties.RestraintEdge.UnClad,
												   0.108f,
												   1725700000f,
												   MaterialLoadingProperties.SpacingMethod.MidPanels,
												   450,
												   450,
												   2400,
												   propertyType,
												   ceilingProps);
			AddDefaultLoadingMaterialPropsInMetric("13mm Plasterboard direct with overbattens - 14kg/m2",
												   MaterialLoadingProperties.FixingMethod.SuspendedOrOverbattens,
												   MaterialLoadingProperties.RestraintEdge.UnClad,
												   0.137f,
												   1725700000f,
												   MaterialLoadingProperties.SpacingMethod.MidPanels,
												   450,
												   450,
												   2400,
												   propertyType,
												   ceilingProps);
			AddDefaultLoadingMaterialPropsInMetric("10mm Plasterboard suspended/clipped - 11kg/m2",
												   MaterialLoadingProperties.FixingMethod.SuspendedOrOverbattens,
												   MaterialLoadingProperties.RestraintEdge.UnClad,
												   0.108f,
												   1725700000f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   1800,
												   450,
												   2400,
												   propertyType,
												   ceilingProps);
			AddDefaultLoadingMaterialPropsInMetric("13mm Plasterboard suspended/clipped - 14kg/m2",
												   MaterialLoadingProperties.FixingMethod.SuspendedOrOverbattens,
												   MaterialLoadingProperties.RestraintEdge.UnClad,
												   0.137f,
												   1725700000f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   1800,
												   450,
												   2400,
												   propertyType,
												   ceilingProps);
			AddDefaultLoadingMaterialPropsInMetric("Plasterboard suspended & services - 30kg/m2",
												   MaterialLoadingProperties.FixingMethod.SuspendedOrOverbattens,
												   MaterialLoadingProperties.RestraintEdge.UnClad,
												   0.294f,
												   1725700000f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   1800,
												   450,
												   2400,
												   propertyType,
												   ceilingProps);
			// Caps the maximum spacing at 1800 mm instead of the 2400 mm used by the other
			// suspended presets.
			AddDefaultLoadingMaterialPropsInMetric("No ceiling & overbattens - 3kg/m2",
												   MaterialLoadingProperties.FixingMethod.SuspendedOrOverbattens,
												   MaterialLoadingProperties.RestraintEdge.UnClad,
												   0.029f,
												   1725700000f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   1800,
												   450,
												   1800,
												   propertyType,
												   ceilingProps);
			// Zero load and no fixing, giving a selectable empty ceiling alongside the weighted
			// presets.
			AddDefaultLoadingMaterialPropsInMetric("No ceiling",
												   MaterialLoadingProperties.FixingMethod.None,
												   MaterialLoadingProperties.RestraintEdge.None,
												   0d,
												   0f,
												   MaterialLoadingProperties.SpacingMethod.None,
												   0,
												   0,
												   0,
												   propertyType,
												   ceilingProps);
			Add(ceilingProps);
		}

		/// <summary>
		/// Takes human-readable metric figures and builds a single entry from them; the target
		/// collection is passed in and mutated, and the caller is responsible for adding that
		/// collection to the library.
		/// </summary>
		private static void AddDefaultLoadingMaterialPropsInMetric(string name,
																   MaterialLoadingProperties.FixingMethod fixingMethod,
																   MaterialLoadingProperties.RestraintEdge restraintEdge,
																   double loadValueKPa,
																   float stiffnessNmm2,
																   MaterialLoadingProperties.SpacingMethod spacingMethod,
																   float restraintSpacingMM,
																   float minSpacingMM,
																   float maxSpacingMM,
																   MaterialLoadingProperties.PropertyType propertyType,
																   MaterialLoadingPropsCollection matLoadPropsCollection)
		{
			// All three spacings are converted from millimetres; a zero stays zero, which is how
			// the None-spacing presets carry no spacing.
			float maxSpacing = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(maxSpacingMM, LengthMeasurementUnit.Millimeter);
			float minSpacing = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(minSpacingMM, LengthMeasurementUnit.Millimeter);
			float restraintSpace = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(restraintSpacingMM, LengthMeasurementUnit.Millimeter);
			// Load is converted as a double and narrowed to float afterwards, since the
			// constructor takes a float pressure.
			float loadValuePa = (float)UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(loadValueKPa, PressureMeasurementUnit.KiloPascal);
			// Stiffness goes through the flexural rigidity unit; presets that pass 0 stay at 0
			// after conversion.
			float stiffness = UnitsAPI.ConvertToInternal<FlexuralRigidityMeasurementUnit, float>(stiffnessNmm2, FlexuralRigidityMeasurementUnit.NewtonMillimeterSquare);
			// Conversion order above differs from argument order here; the constructor receives
			// restraint, minimum, maximum spacing in that order, and every metric preset passes
			// true for the first flag and false for the last.
			MaterialLoadingProperties mlp = new MaterialLoadingProperties(name,
																		  fixingMethod,
																		  restraintEdge,
																		  loadValuePa,
																		  stiffness,
																		  spacingMethod,
																		  restraintSpace,
																		  minSpacing,
																		  maxSpacing,
																		  true,
																		  propertyType,
																		  false);
			// Appends to the supplied collection, which is not yet part of the library at this
			// point.
			matLoadPropsCollection.Add(mlp);
		}

		/// <summary>
		/// Like AddFloorMaterials, appends without checking for an existing attic wall group; the
		/// APCloud branch reuses the private preset builder.
		/// </summary>
		public void AddAtticWallMaterials()
		{
			if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.APCloud))
			{
				CreateSystemDefaultAPAtticWallLoadMaterialsLibrary();
			}
			else
			{
				MaterialLoadingPropsCollection atticWall = new MaterialLoadingPropsCollection(Strings.Text(BuildingCodeStrings.LoadingMaterialPropsCollProps_AtticWallLoadingMaterialsLibName));
				// Unlike the empty attic wall group created by CreateSystemDefaultLibrary, this
				// one gets a "Default" entry with a clad edge, no fixing, zero stiffness and the
				// 0.028 psf load.
				atticWall.Add(new MaterialLoadingProperties("Default", MaterialLoadingProperties.FixingMethod.None, MaterialLoadingProperties.RestraintEdge.Clad, UnitsAPI.ConvertToInternal(0.028f, PressureMeasurementUnit.PoundsPerSquareFeet), 0, MaterialLoadingProperties.SpacingMethod.None, 0, 0, 0, false, MaterialLoadingProperties.PropertyType.AtticWallLoading, false));
				Add(atticWall);
			}
		}

		/// <summary>
		/// Holds one direct-fixed plasterboard preset, identical in values to the ceiling's 10 mm
		/// direct preset, plus a zero-load "No wall" entry.
		/// </summary>
		private void CreateSystemDefaultAPAtticWallLoadMaterialsLibrary()
		{
			MaterialLoadingPropsCollection atticWall = new MaterialLoadingPropsCollection(Strings.Text(BuildingCodeStrings.LoadingMaterialPropsCollProps_AtticWallLoadingMaterialsLibName));
			MaterialLoadingProperties.PropertyType propertyType = MaterialLoadingProperties.PropertyType.AtticWallLoading;
			AddDefaultLoadingMaterialPropsInMetric("10mm Plasterboard direct - 9kg/m2",
												   MaterialLoadingProperties.FixingMethod.Direct,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.088f,
												   2574900f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   600,
												   150,
												   2400,
												   propertyType,
												   atticWall);
			AddDefaultLoadingMaterialPropsInMetric("No wall",
												   MaterialLoadingProperties.FixingMethod.None,
												   MaterialLoadingProperties.RestraintEdge.None,
												   0d,
												   0f,
												   MaterialLoadingProperties.SpacingMethod.None,
												   0,
												   0,
												   0,
												   propertyType,
												   atticWall);
			Add(atticWall);
		}

		/// <summary>
		/// Every wall preset uses Direct fixing, zero stiffness and 600 mm restraint and minimum
		/// spacing with a 9999 mm maximum; only the load differs, from 0.128 to 0.51 kPa.
		/// </summary>
		private void CreateSystemDefaultAPWallLoadMaterialsLibrary()
		{
			MaterialLoadingPropsCollection wallProps = new MaterialLoadingPropsCollection(Strings.Text(BuildingCodeStrings.LoadingMaterialPropsCollProps_WallLoadingMaterialsLibName));
			MaterialLoadingProperties.PropertyType propertyType = MaterialLoadingProperties.PropertyType.WallLoading;
			AddDefaultLoadingMaterialPropsInMetric("Plasterboard direct – one side – 13kg/m2",
												   MaterialLoadingProperties.FixingMethod.Direct,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.128f,
												   0f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   600,
												   600,
												   9999,
												   propertyType,
												   wallProps);
			AddDefaultLoadingMaterialPropsInMetric("Dbl Plasterboard direct – one side – 26kg/m2",
												   MaterialLoadingProperties.FixingMethod.Direct,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.255f,
												   0f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   600,
												   600,
												   9999,
												   propertyType,
												   wallProps);
			AddDefaultLoadingMaterialPropsInMetric("Rendered Sheet Cladding & Plasterboard direct – 26kg/m2",
												   MaterialLoadingProperties.FixingMethod.Direct,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.255f,
												   0f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   600,
												   600,
												   9999,
												   propertyType,
												   wallProps);
			AddDefaultLoadingMaterialPropsInMetric("Plasterboard direct – both sides – 26kg/m2",
												   MaterialLoadingProperties.FixingMethod.Direct,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.255f,
												   0f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   600,
												   600,
												   9999,
												   propertyType,
												   wallProps);
			AddDefaultLoadingMaterialPropsInMetric("Dbl Plasterboard direct – both sides – 52kg/m2",
												   MaterialLoadingProperties.FixingMethod.Direct,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.51f,
												   0f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   600,
												   600,
												   9999,
												   propertyType,
												   wallProps);
			Add(wallProps);
		}

		/// <summary>
		/// Same pattern as AddAtticWallMaterials: APCloud gets the metric soffit presets, otherwise
		/// a single "Default" entry, appended without a duplicate check.
		/// </summary>
		public void AddSoffitMaterials()
		{
			if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.APCloud))
			{
				CreateSystemDefaultAPSoffitLoadMaterialsLibrary();
			}
			else
			{
				MaterialLoadingPropsCollection soffitProps = new MaterialLoadingPropsCollection(Strings.Text(BuildingCodeStrings.LoadingMaterialPropsCollProps_SoffitLoadingMaterialsLibName));
				// Clad edge, no fixing, zero stiffness and no spacing; the load is the same 0.028
				// psf used by the other non-AP defaults.
				soffitProps.Add(new MaterialLoadingProperties("Default", MaterialLoadingProperties.FixingMethod.None, MaterialLoadingProperties.RestraintEdge.Clad, UnitsAPI.ConvertToInternal(0.028f, PressureMeasurementUnit.PoundsPerSquareFeet), 0, MaterialLoadingProperties.SpacingMethod.None, 0, 0, 0, false, MaterialLoadingProperties.PropertyType.SoffitLoading, false));
				Add(soffitProps);
			}
		}

		/// <summary>
		/// Soffit presets carry only a load: fixing, edge and spacing are None and stiffness and
		/// spacings are zero, so the helper's conversions all yield zero except the pressure.
		/// </summary>
		private void CreateSystemDefaultAPSoffitLoadMaterialsLibrary()
		{
			MaterialLoadingPropsCollection soffitProps = new MaterialLoadingPropsCollection(Strings.Text(BuildingCodeStrings.LoadingMaterialPropsCollProps_SoffitLoadingMaterialsLibName));
			MaterialLoadingProperties.PropertyType propertyType = MaterialLoadingProperties.PropertyType.SoffitLoading;
			AddDefaultLoadingMaterialPropsInMetric("4.5mm fibre cement sheet - 7kg/m2",
												   MaterialLoadingProperties.FixingMethod.None,
												   MaterialLoadingProperties.RestraintEdge.None,
												   0.069f,
												   0f,
												   MaterialLoadingProperties.SpacingMethod.None,
												   0,
												   0,
												   0,
												   propertyType,
												   soffitProps);
			AddDefaultLoadingMaterialPropsInMetric("6.0mm fibre cement sheet - 9kg/m2",
												   MaterialLoadingProperties.FixingMethod.None,
												   MaterialLoadingProperties.RestraintEdge.None,
												   0.088f,
												   0f,
												   MaterialLoadingProperties.SpacingMethod.None,
												   0,
												   0,
												   0,
												   propertyType,
												   soffitProps);
			AddDefaultLoadingMaterialPropsInMetric("No soffit",
												   MaterialLoadingProperties.FixingMethod.None,
												   MaterialLoadingProperties.RestraintEdge.None,
												   0d,
												   0f,
												   MaterialLoadingProperties.SpacingMethod.None,
												   0,
												   0,
												   0,
												   propertyType,
												   soffitProps);
			Add(soffitProps);
		}

		/// <summary>
		/// Built only on the APCloud path; the non-AP branch of CreateSystemDefaultLibrary creates
		/// no gable group, so Find by that name returns null there.
		/// </summary>
		private void CreateSystemDefaultAPGableLoadMaterialsLibrary()
		{
			MaterialLoadingPropsCollection gableProps = new MaterialLoadingPropsCollection(Strings.Text(BuildingCodeStrings.LoadingMaterialPropsCollProps_GableLoadingMaterialsLibName));
			MaterialLoadingProperties.PropertyType propertyType = MaterialLoadingProperties.PropertyType.GableLoading;
			AddDefaultLoadingMaterialPropsInMetric("Rendered Sheet Cladding - 17kg/m2",
												   MaterialLoadingProperties.FixingMethod.Direct,
												   MaterialLoadingProperties.RestraintEdge.Clad,
												   0.167f,
												   0f,
												   MaterialLoadingProperties.SpacingMethod.Spacing,
												   600,
												   600,
												   9999,
												   propertyType,
												   gableProps);
			Add(gableProps);
		}

		/// <summary>
		/// Pushes the same flag to every group in the library; groups added later are not affected
		/// until this is called again.
		/// </summary>
		public void SetFactoryDefault(bool markFactorySetting)
		{
			foreach(MaterialLoadingPropsCollection bml in this)
			{
				// The foreach cast to MaterialLoadingPropsCollection relies on Add having rejected
				// other types, so every item supports this call.
				bml.FactorySettingsLocked(markFactorySetting);
			}
		}

		#endregion

	}
}
