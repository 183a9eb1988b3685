using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A user-defined material built from composite members in configurations; its consumer may be
    /// allowed to change it.
    /// </summary>
    public class CompositeMaterial : UserDefinedMaterial
    {
        private readonly bool _isConsumerModifiable;

        public bool IsConsumerModifiable => _isConsumerModifiable;

        public override MaterialType MaterialType => MaterialType.CompositeUDM;

        public CompositeMaterial(MaterialKey key, string name, string description, ApplicationGroup applicationGroup, bool isObsolete, bool isConsumerModifiable)
            : base(key, name, description, applicationGroup, isObsolete)
        {
            _isConsumerModifiable = isConsumerModifiable;
        }

        protected override bool SameShapeProperties(UserDefinedMaterial item) => _isConsumerModifiable == ((CompositeMaterial)item)._isConsumerModifiable;
    }
}
