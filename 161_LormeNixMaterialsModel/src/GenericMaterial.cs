using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A user-defined material of a category with no defined shape: it has no shape properties.
    /// </summary>
    public class GenericMaterial : UserDefinedMaterial
    {
        public override MaterialType MaterialType => MaterialType.UserDefinedMaterial;

        public GenericMaterial(MaterialKey key, string name, string description, ApplicationGroup applicationGroup, bool isObsolete)
            : base(key, name, description, applicationGroup, isObsolete)
        {
        }

        protected override bool SameShapeProperties(UserDefinedMaterial item) => true;
    }
}
