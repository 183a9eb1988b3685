/*
 * Carries the material changes for one named option: consolidated added and removed lists, raw
 * member-level added and removed lists, and flags telling which kinds were filled. The constructor
 * stores all six values as given, keeping the list references; nothing here checks that the lists
 * agree with the flags.
 */
using System.Collections.Generic;
using Daldaren.ModeledTruss.Interfaces;
using Daldaren.Shared.DisplayProperties.Options;
using Daldaren.Shared.DisplayProperties.Options.ElevationPricing;
using Daldaren.Utilities;

namespace Daldaren.ServiceInterfaces.Options
{
	public partial class OptionMaterialDifferential
	{
		private string optionName;

		private OptionMaterialDifferentialFlags differentialFlags;

		private List<IMaterialData> materialsAdded;
		private List<IMaterialData> materialsRemoved;

		private List<MemberMaterialData> rawMaterialsAdded;
		private List<MemberMaterialData> rawMaterialsRemoved;

		public string OptionName
		{
			get { return optionName; }
		}

		public OptionMaterialDifferentialFlags DifferentialFlags
		{
			get { return differentialFlags; }
		}

		public bool HasConsolidatedMaterials
		{
			// Bit test on the flags: true when the ConsolidatedMaterialData bit is set, whatever
			// other bits are present.
			get { return (differentialFlags & OptionMaterialDifferentialFlags.ConsolidatedMaterialData) > 0; }
		}

		public bool HasRawMaterials
		{
			// Same test for the RawMemberMaterials bit; both properties can be true at once since
			// each checks one bit.
			get { return (differentialFlags & OptionMaterialDifferentialFlags.RawMemberMaterials) > 0; }
		}

		public List<IMaterialData> MaterialsAdded
		{
			get { return materialsAdded; }
		}

		public List<IMaterialData> MaterialsRemoved
		{
			get { return materialsRemoved; }
		}

		public List<MemberMaterialData> RawMaterialsAdded
		{
			get { return rawMaterialsAdded; }
		}

		public List<MemberMaterialData> RawMaterialsRemoved
		{
			get { return rawMaterialsRemoved; }
		}

		public OptionMaterialDifferential(string optionName,
			OptionMaterialDifferentialFlags flags,
			List<IMaterialData> materialsAdded,
			List<IMaterialData> materialsRemoved,
			List<MemberMaterialData> rawMaterialsAdded,
			List<MemberMaterialData> rawMaterialsRemoved)
		{
			this.optionName = optionName;
			this.differentialFlags = flags;
			this.materialsAdded = materialsAdded;
			this.materialsRemoved = materialsRemoved;
			this.rawMaterialsAdded = rawMaterialsAdded;
			this.rawMaterialsRemoved = rawMaterialsRemoved;
		}
	}
}
