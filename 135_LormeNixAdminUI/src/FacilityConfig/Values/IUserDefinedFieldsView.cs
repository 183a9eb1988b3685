/*
 * View contract for user-defined fields, focusing the name field and refreshing after reordering.
 */
namespace LormeNix.Admin.UI.FacilityConfig.Values
{
    public interface IUserDefinedFieldsView
    {
        void SetFocusOnNameField();

        void RefreshDataAfterMoveUpDown();

    }
}
