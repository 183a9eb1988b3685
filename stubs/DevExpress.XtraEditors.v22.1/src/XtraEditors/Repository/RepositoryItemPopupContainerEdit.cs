// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit (DevExpress.XtraEditors.v22.1): the settings of an editor that drops down a container of controls.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase
    {
        public PopupContainerControl PopupControl { get; set; }

        public BorderStyles BorderStyle { get; set; }
    }
}
