// Part of the DevExpress.XtraEditors stand-in: the settings of a spin edit (DevExpress's SpinEdit.Properties), applied when their initialization ends.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class SpinEditProperties : RepositoryItemSpinEdit
    {
        private readonly SpinEdit _owner;

        internal SpinEditProperties(SpinEdit owner)
        {
            _owner = owner;
        }

        public override void EndInit() => _owner.ApplyProperties();
    }
}
