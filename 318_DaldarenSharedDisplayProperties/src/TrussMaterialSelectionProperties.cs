/*
 * Holds the lumber material settings for each truss type as a collection keyed by
 * MaterialPropertiesID. It is filled from a materials scheme or copied from another collection.
 * Lookups fall back first to the default roof-truss entry and then to the first entry.
 * Serialization goes through SerializeHelper, and undo/redo saves and restores the item list.
 */
using System.Collections;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using LormeNix.DisplayProperties;
using LormeNix.Persistence.Utilities;

using Daldaren.Interfaces;
using Daldaren.Persistence;
using Daldaren.Serialization;
using Daldaren.SuiteHelpers;
namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public sealed class TrussMaterialSelectionProperties : PropertiesBase, IPersist, ISerializable, ISpecializedUndoRedoMemento
	{
		internal TrussMaterialSelectionProperties()
		{
		}

		/// <summary>
		/// Each item is passed through NewInstance rather than being added by reference.
		/// </summary>
		public TrussMaterialSelectionProperties(TrussMaterialSelectionProperties trussMaterialSelectionProps)
		{
			foreach (TrussTypeMaterialProperties props in trussMaterialSelectionProps)
				Add(TrussTypeMaterialProperties.NewInstance(props));
		}
		public static TrussMaterialSelectionProperties LoadMaterialsFromScheme(TrussMaterialsScheme externalScheme)
		{
			TrussMaterialSelectionProperties props = new TrussMaterialSelectionProperties();

			// Adds one entry per lumber defaults definition, each built with the scheme's
			// FacilityAccessor.
			foreach (SuiteTrussLumberDefaultsDefinition lumDef in externalScheme.TrussLumberDefaultsDefs)
				props.Add(TrussTypeMaterialProperties.NewInstance(lumDef, externalScheme.FacilityAccessor));

            return props;
		}

		public TrussTypeMaterialProperties GetSimilarMaterialProperties(ShapeClass shape, bool isGirder = false, bool isGable = false)
		{
			// Girder takes priority over gable: with both flags set the type is Girder. The shape
			// switch below can still override it, e.g. Rafter with isGirder true gives Rafter.
			var type = isGirder ? TrussMaterialTypes.Girder : isGable ? TrussMaterialTypes.Gable : TrussMaterialTypes.RoofTruss;

			switch (shape)
			{
				case ShapeClass.Standard:
				case ShapeClass.Detail:
				default:
					break;
				case ShapeClass.Rafter:
				case ShapeClass.ValleyRafter:
					type = TrussMaterialTypes.Rafter;
					break;
				case ShapeClass.CeilingJoist:
					type = TrussMaterialTypes.CeilingJoist;
					break;
				case ShapeClass.HangingBeam:
					type = TrussMaterialTypes.HangingBeam;
					break;
				case ShapeClass.PosiRoof:
					type = TrussMaterialTypes.PosiStrutRoof;
					break;
			}

			return GetSimilarMaterialProperties(type);
		}

		public TrussTypeMaterialProperties GetSimilarMaterialProperties(TrussMaterialTypes legacyTrussType)
		{
			var typeID = legacyTrussType.GetSimilarEntityTypeID();

			return GetMaterialProperties(typeID);
		}

		public TrussTypeMaterialProperties GetMaterialProperties(Guid typeID)
		{
			return GetMaterialProperties_Internal(typeID, true);
		}

		/// <summary>
		/// Searches in order and takes the first matching ID. If nothing matches and
		/// getDefaultIfNull is set, it tries the default roof-truss type, passing false so this
		/// recursion stops after one step, and then takes the first entry. An empty collection
		/// returns null.
		/// </summary>
		internal TrussTypeMaterialProperties GetMaterialProperties_Internal(Guid typeID, bool getDefaultIfNull)
		{
			TrussTypeMaterialProperties foundProps = null;

			foreach (TrussTypeMaterialProperties lumProps in this)
			{
				if (lumProps.MaterialPropertiesID == typeID)
				{
					foundProps = lumProps;
					break;
				}
			}

			if ((foundProps == null) && getDefaultIfNull)
			{
				foundProps = GetMaterialProperties_Internal(EntityTypingUtility.GetDefaultETIforRoofTrusses().EntityTypeID, false);
				if (foundProps == null)
				{
					foreach (TrussTypeMaterialProperties lumProps in this)
					{
						foundProps = lumProps;
						break;
					}
				}
			}

			return foundProps;
		}

		public override void InitializeDefaultValues()
		{

		}

		/// <summary>
		/// Deserialization constructor used by the ISerializable pattern; it pairs with
		/// GetObjectData so both sides use SerializeHelper.
		/// </summary>
		private TrussMaterialSelectionProperties(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
		{
			// The snapshot is a new array holding the same item objects, so later Add or Clear
			// calls do not change it.
			ArrayList mementoData = new ArrayList(InnerList);
			return new UndoRedoMemento(new object[] { mementoData.ToArray() });
		}

		void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
		{
			// Replaces the whole contents with the saved array, which is element zero of the
			// memento's state data, matching the layout written by GetData.
			InnerList.Clear();
			InnerList.AddRange((object[])(((object[])(memento.StateData))[0]));
		}
	}
}
