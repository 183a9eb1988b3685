using Daldaren.Materials;

namespace Daldaren.Entity
{
    // What the panel reports (part 186) read of a loose wall member through ILooseMemberReporting
    // (part 323): its length, its material and the name its loose member rows show (the kind of
    // member it is).


    public partial class StripBraceMember
    {
        /// <summary>The strip's length.</summary>
        public float GetLongestLength()
        {
            return GetStripLength();
        }

        /// <summary>The strip's material selection (its bracing settings').</summary>
        public MaterialSelectionBase GetMaterialSelection()
        {
            return properties.MetalBraceMaterialSelector;
        }

        public string LooseReportingEntityName => EntityTypeName;
    }

    public partial class StudTieMember
    {
        /// <summary>The tie's material selection (its settings').</summary>
        public MaterialSelectionBase GetMaterialSelection()
        {
            return properties.StudTieMaterialSelector;
        }

        public string LooseReportingEntityName => EntityTypeName;
    }

    public partial class BottomPlatePackerMember
    {
        /// <summary>The packer's length, as its cut list line gives it.</summary>
        public float GetLongestLength()
        {
            MaterialListItem entry = MaterialListEntry;
            return entry == null ? 0f : entry.length;
        }

        /// <summary>The packer's material selection.</summary>
        public MaterialSelectionBase GetMaterialSelection()
        {
            return materialSelector;
        }

        public string LooseReportingEntityName => EntityTypeName;
    }

    public partial class MetalTiePlateMember
    {
        /// <summary>The plate's length, as its cut list line gives it (its size).</summary>
        public float GetLongestLength()
        {
            MaterialListItem entry = MaterialListEntry;
            return entry == null ? 0f : entry.length;
        }

        /// <summary>A metal tie plate keeps no material selection of its own (its material is not
        /// picked from a stock list), so there is none to give.</summary>
        public MaterialSelectionBase GetMaterialSelection()
        {
            return null;
        }

        public string LooseReportingEntityName => EntityTypeName;
    }
}

namespace Daldaren.Entity.SheetZones
{
    public partial class SheetMember
    {
        /// <summary>The name the loose member rows show: the member's kind.</summary>
        public string LooseReportingEntityName => EntityTypeName;
    }
}
