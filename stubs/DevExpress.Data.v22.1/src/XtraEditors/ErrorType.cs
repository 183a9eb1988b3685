// Stand-in for DevExpress.XtraEditors.DXErrorProvider.ErrorType (DevExpress.Data.v22.1): the kind of
// error an editor's validation reports (its icon).
namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType
    {
        None,
        Default,
        Information,
        Warning,
        Critical,
        User1,
        User2,
        User3,
        User4,
        User5,
        User6,
        User7,
        User8,
        User9
    }
}
