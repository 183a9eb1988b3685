/*
 * Links a setting Id to a MaterialID, with a fixity token, a Fix flag and a ConsiderListID, all
 * stored as given.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class MaterialSetting
    {
        public MaterialSetting()
        {
        }

        public MaterialSetting(System.Guid? id, FixityToken fixityToken, System.Guid? materialID, bool? fix, System.Guid? considerListID)
        {
            Id = id;
            // The fixityToken argument goes into Fixity, the only property whose name differs from
            // its parameter.
            Fixity = fixityToken;
            MaterialID = materialID;
            Fix = fix;
            ConsiderListID = considerListID;
        }

        public System.Guid? Id { get; set; }
        public FixityToken Fixity { get; set; }
        public System.Guid? MaterialID { get; set; }
        public bool? Fix { get; set; }
        public System.Guid? ConsiderListID { get; set; }
    }
}
