using System;
using System.Data;
using System.Globalization;
using LormeNix.EngineeringInterfaces;
using LormeNix.EngineeringProperties.Builder.Interfaces;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
	/// <summary>
	///	The plugin builder used to build the <see cref="MomentFrameProperties"/> 
	/// from the MomentFramesNA spreadsheet.
	/// </summary>
	/// <remarks>
	///	<para>
	///		This builder doesn't rely on the <see cref="IDesignable"/> materials.
	///	</para>
	/// </remarks>
	[SupportsMaterialClassTypes(MaterialClassType.Zion)]
	public sealed class MomentFramePropertiesBuilder
		: SimpleEngineeringPropertiesBuilderFromSpreadsheet, IBlobBuilderFromMultiReferencePlugin<IEngineeringPropertiesData>
	{
		#region Properties

		/// <inheritdoc/>
		public override string SourceString => "MomentFramesNA.xlsx";

		/// <inheritdoc/>
		public override MaterialClassType? PropertyType => MaterialClassType.Zion;

		/// <inheritdoc/>
		public override string Description => "NA Moment Frames";

		/// <inheritdoc/>
		public override string MaterialsTabName => "Materials";

		#endregion // Properties

		/// <summary>
		///	Creates a new instance of <see cref="MomentFramePropertiesBuilder"/>.
		/// </summary>
		public MomentFramePropertiesBuilder()
		{

		}

		/// <inheritdoc/>
		protected override IEngineeringPropertiesData CreateItem(DataSet dataset, DataRow dr)
		{
			// GetString(dr, "MaterialName") is a unique material DESC.
			// The material should exist in Materials table (filtering NA) but don't really care.
			string materialName = this.GetString(dr, "MaterialName");
			// A blank or missing material name skips the row: a null result here means no record
			// is produced for it.
			if (string.IsNullOrWhiteSpace(materialName))
			{
				return null;
			}

			// Each row yields one record keyed by its own property id and design code, so one
			// material can appear under several design standards.
			int designCode = this.GetInt(dr, "DesignCode");
			Guid propertyId = this.GetGuid(dr, "EngPropId");

			// All four load sets are filled from the same row; only the column prefix differs, so
			// the spreadsheet must carry every prefixed column for each of the four sets.
			var mfp = new MomentFrameProperties();
			this.PopulateLateralLoads(dr, mfp.WoodLateral, "WoodLat");
			this.PopulateGravityLoads(dr, mfp.WoodGravity, "WoodGrav");
			this.PopulateLateralLoads(dr, mfp.SteelLateral, "SteelLat");
			this.PopulateGravityLoads(dr, mfp.SteelGravity, "SteelGrav");

			System.Guid materialId;
			var tabMaterials = dataset.Tables[MaterialsTabName];    // there is assumed to be a table with all materials
			// Single quotes are doubled so a name such as O'Brien stays one literal in the
			// DataTable filter expression instead of ending the string early.
			var drs = tabMaterials.Select("[MaterialName] = '" + materialName.Replace("'", "''") + "'");
			// The first match is taken; a name absent from the Materials tab leaves the array
			// empty and this index throws, while duplicate names silently resolve to the first
			// row.
			var drMat = drs[0];
			materialId = this.GetGuid(drMat, "MaterialsId");

			string ts;
			// The XML blob and the type name written alongside it are stored together so the
			// design values can later be rebuilt as the same type.
			var blob = mfp.ToXml(out ts);

			var result = new EngineeringPropertiesData
			{
				EngineeringPropertyId = propertyId,
				DesignCode = (DesignStandard)designCode,
				MaterialId = materialId,

				DesignValuesXml = blob,
				DesignValuesTypeName = ts,
				DesignableTypes = mfp.DesignableTypes,
			};
			return result;
		}

		private void PopulateLateralLoads(DataRow dr, MomentFrameLoads loads, string colPrefix)
		{
			this.PopulateCommonLoads(dr, loads, colPrefix);
			// Column axial is copied after the common loads are read, because it depends on
			// BeamShear being populated first.
			loads.ColumnAxial = loads.BeamShear;    //  For Lateral, Column Axial same as Beam Shear.
		}

		private void PopulateGravityLoads(DataRow dr, MomentFrameGravityLoads loads, string colPrefix)
		{
			this.PopulateCommonLoads(dr, loads, colPrefix);
			// Gravity loads read three extra columns beyond the common set; ColumnShear is not
			// read from the sheet at all.
			loads.BeamAxial = this.GetFloat(dr, (colPrefix + "BeamAxial"));
			loads.BeamMomentMid = this.GetFloat(dr, (colPrefix + "BeamMomentMid"));
			loads.ColumnAxial = this.GetFloat(dr, (colPrefix + "ColumnAxial"));

			// Must follow the BeamAxial read above, otherwise ColumnShear would take the default
			// of zero.
			loads.ColumnShear = loads.BeamAxial;    //  For Gravity, Column Shear = Beam Axial.
		}

		private void PopulateCommonLoads(DataRow dr, MomentFrameLoads loads, string colPrefix)
		{
			loads.BeamShear = this.GetFloat(dr, colPrefix + "BeamShear");
			loads.BeamMomentEnd = this.GetFloat(dr, colPrefix + "BeamMomentEnd");
			loads.ColumnMomentTop = this.GetFloat(dr, colPrefix + "ColumnMomentTop");
			loads.ColumnMomentBot = this.GetFloat(dr, colPrefix + "ColumnMomentBot");
			loads.PanelZoneMomentTop = this.GetFloat(dr, colPrefix + "PanelZoneMomentTop");
			loads.PanelZoneMomentBot = this.GetFloat(dr, colPrefix + "PanelZoneMomentBot");
			loads.Drift20k = this.GetFloat(dr, colPrefix + "Drift20k");
		}

		private Guid GetGuid(DataRow dr, string colName)
		{
			// Throws if the cell is empty or not a GUID string, so every row needs a well-formed
			// id.
			return new Guid(this.GetString(dr, colName));
		}

		private int GetInt(DataRow dr, string colName)
		{
			// Invariant culture keeps parsing independent of the machine locale, so "1.5" and
			// "1,5" are not read differently on different systems.
			return Convert.ToInt32(dr[colName], CultureInfo.InvariantCulture);
		}

		private string GetString(DataRow dr, string colName)
		{
			return Convert.ToString(dr[colName], CultureInfo.InvariantCulture);
		}

		private float GetFloat(DataRow dr, string colName)
		{
			// An empty or DBNull cell converts to zero rather than throwing, so a missing load
			// value reads as 0.
			return Convert.ToSingle(dr[colName], CultureInfo.InvariantCulture);
		}
	}
}
