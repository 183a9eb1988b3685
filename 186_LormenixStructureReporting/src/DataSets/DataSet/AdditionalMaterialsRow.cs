/*
 * Defines one report row for the additional-materials data set. Every column lives as a named
 * entry in the inherited containedFields collection rather than in a private field. The
 * parameterless constructor registers twelve entries, each with a resource label and description,
 * a declared type and an initial value. The typed properties then read and write those entries by
 * key, casting on every read. The copy constructor chains to the parameterless one so that every
 * key exists before values are copied across, and AdditionalMaterialsTable creates these rows
 * through NewRow and GetNewCopiedRow.
 */
using System;
using LormeNix.Structure.Reporting.ReportFacility.Controls.Grids.Grid;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.ReportFacility;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Common;
using LormeNix.Structure.Reporting.ReportFacility.Controls;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren.EntityIntf;
using Daldaren.ModelObject;
using Daldaren.Calculations;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
	public class AdditionalMaterialsRow : BaseReportingRow
	{
		#region Constructors

		/// <summary>
		/// Registers every column the row exposes. The key strings here must match the literals
		/// used by the property accessors below, because each accessor looks up its entry by that
		/// exact string.
		/// </summary>
		public AdditionalMaterialsRow()
		{
			// Portal is the only column declared as object, so it starts as null and can later
			// hold a value of any type.
			containedFields.Add("Portal", new DataSetInternalField("Portal", ReportStrings.ID.AdditionalMat_PortalLabel, ReportStrings.ID.AdditionalMat_PortalDesc, typeof(object), null));
			// ThisRow's initial value is the row under construction, which makes the row reachable
			// as one of its own fields.
			containedFields.Add("ThisRow", new DataSetInternalField("ThisRow", ReportStrings.ID.AdditionalMat_ThisRowLabel, ReportStrings.ID.AdditionalMat_ThisRowDesc, typeof(IDataRow), this, false));
			// String columns start as string.Empty, so their getters return an empty string rather
			// than null on a row nobody has filled in.
			containedFields.Add("AssociatedEntityLabel", new DataSetInternalField("AssociatedEntityLabel", ReportStrings.ID.AdditionalMat_AssociatedEntityLabel, ReportStrings.ID.AdditionalMat_AssociatedEntityDesc, typeof(string), string.Empty));
			// Guid columns start as Guid.Empty, which keeps the (Guid) unboxing in their getters
			// from failing on a fresh row.
			containedFields.Add("AssociatedEntityID", new DataSetInternalField("AssociatedEntityID", ReportStrings.ID.AdditionalMat_AssociatedEntityIDLabel, ReportStrings.ID.AdditionalMat_AssociatedEntityIDDesc, typeof(Guid), Guid.Empty));
			containedFields.Add("FloorContainerLabel", new DataSetInternalField("FloorContainerLabel", ReportStrings.ID.AdditionalMat_FloorContainerLabelLabel, ReportStrings.ID.AdditionalMat_FloorContainerLabelDesc, typeof(string), string.Empty));
			containedFields.Add("FloorContainerID", new DataSetInternalField("FloorContainerID", ReportStrings.ID.AdditionalMat_FloorContainerIDLabel, ReportStrings.ID.AdditionalMat_FloorContainerIDDesc, typeof(Guid), Guid.Empty));
			containedFields.Add("Level", new DataSetInternalField("Level", ReportStrings.ID.AdditionalMat_LevelLabel, ReportStrings.ID.AdditionalMat_LevelDesc, typeof(string), string.Empty));
			containedFields.Add("LevelID", new DataSetInternalField("LevelID", ReportStrings.ID.AdditionalMat_LevelIDLabel, ReportStrings.ID.AdditionalMat_LevelIDDesc, typeof(Guid), Guid.Empty));
			containedFields.Add("MaterialLabel", new DataSetInternalField("MaterialLabel", ReportStrings.ID.AdditionalMat_MaterialLabelLabel, ReportStrings.ID.AdditionalMat_MaterialLabelDesc, typeof(string), string.Empty));
			containedFields.Add("MaterialID", new DataSetInternalField("MaterialID", ReportStrings.ID.AdditionalMat_MaterialIDLabel, ReportStrings.ID.AdditionalMat_MaterialIDDesc, typeof(Guid), Guid.Empty));
			// The default is the boxed float 0f, so the float cast in the MaterialQuantity
			// getter succeeds on a fresh row.
			containedFields.Add("MaterialQuantity", new DataSetInternalField("MaterialQuantity", ReportStrings.ID.AdditionalMat_MaterialQuantityLabel, ReportStrings.ID.AdditionalMat_MaterialQuantityDesc, typeof(float), 0f));
			containedFields.Add("MaterialUnits", new DataSetInternalField("MaterialUnits", ReportStrings.ID.AdditionalMat_MaterialUnitsLabel, ReportStrings.ID.AdditionalMat_MaterialUnitsDesc, typeof(string), string.Empty));
		}

		// Copy constructor
		public AdditionalMaterialsRow( AdditionalMaterialsRow rowToCopy)
			: this()
		{
			// Chaining to this() has already registered all twelve entries, so each assignment
			// below writes into an entry that exists. A null rowToCopy throws here on the first
			// property read.
			Portal = rowToCopy.Portal;
			// ThisRow is not taken from the source; the copy refers to itself, so it never points
			// back at the row it was made from.
			ThisRow = this;
			AssociatedEntityLabel = rowToCopy.AssociatedEntityLabel;
			AssociatedEntityID = rowToCopy.AssociatedEntityID;
			FloorContainerLabel = rowToCopy.FloorContainerLabel;
			FloorContainerID = rowToCopy.FloorContainerID;
			Level = rowToCopy.Level;
			LevelID = rowToCopy.LevelID;
			MaterialLabel = rowToCopy.MaterialLabel;
			MaterialID = rowToCopy.MaterialID;
			MaterialQuantity = rowToCopy.MaterialQuantity;
			MaterialUnits = rowToCopy.MaterialUnits;
		}

		#endregion

		#region Internal Fields

		/// <summary>
		/// The getter returns the stored value uncast, so Portal accepts and returns whatever
		/// object was set.
		/// </summary>
		public object Portal
		{
			get
			{
				return containedFields[ "Portal"].Value;
			}

			set
			{
				containedFields[ "Portal"].Value = value;
			}
		}

		public IDataRow ThisRow
		{
			get
			{
				// A stored value that is not an IDataRow makes this cast throw
				// InvalidCastException, while null passes through.
				return ( IDataRow)containedFields[ "ThisRow"].Value;
			}

			set
			{
				containedFields[ "ThisRow"].Value = value;
			}
		}

		public string AssociatedEntityLabel
		{
			get
			{
				return ( string)containedFields[ "AssociatedEntityLabel"].Value;
			}

			set
			{
				containedFields[ "AssociatedEntityLabel"].Value = value;
			}
		}

		public Guid AssociatedEntityID
		{
			get
			{
				// Unboxing requires the stored value to be a boxed Guid; null or any other type
				// throws. Writing only through the typed setter keeps the type right.
				return ( Guid)containedFields[ "AssociatedEntityID"].Value;
			}

			set
			{
				containedFields[ "AssociatedEntityID"].Value = value;
			}
		}

		public string FloorContainerLabel
		{
			get
			{
				return ( string)containedFields[ "FloorContainerLabel"].Value;
			}

			set
			{
				containedFields[ "FloorContainerLabel"].Value = value;
			}
		}

		public Guid FloorContainerID
		{
			get
			{
				return ( Guid)containedFields[ "FloorContainerID"].Value;
			}

			set
			{
				containedFields[ "FloorContainerID"].Value = value;
			}
		}

		public string Level
		{
			get
			{
				return ( string)containedFields[ "Level"].Value;
			}

			set
			{
				containedFields[ "Level"].Value = value;
			}
		}

		public Guid LevelID
		{
			get
			{
				return ( Guid)containedFields[ "LevelID"].Value;
			}

			set
			{
				containedFields[ "LevelID"].Value = value;
			}
		}

		public string MaterialLabel
		{
			get
			{
				return ( string)containedFields[ "MaterialLabel"].Value;
			}

			set
			{
				containedFields[ "MaterialLabel"].Value = value;
			}
		}

		public Guid MaterialID
		{
			get
			{
				return ( Guid)containedFields[ "MaterialID"].Value;
			}

			set
			{
				containedFields[ "MaterialID"].Value = value;
			}
		}

		public float MaterialQuantity
		{
			get
			{
				// The stored value must be exactly a boxed float; a boxed double or int placed
				// straight into the entry would make this unboxing throw.
				return ( float)containedFields[ "MaterialQuantity"].Value;
			}

			set
			{
				containedFields[ "MaterialQuantity"].Value = value;
			}
		}

		public string MaterialUnits
		{
			get
			{
				return ( string)containedFields[ "MaterialUnits"].Value;
			}

			set
			{
				containedFields[ "MaterialUnits"].Value = value;
			}
		}


		#endregion

	}//End AdditionalMaterialsRow Class

}//End LormeNix.Structure.Reporting.DataSets.DataSet namespace
