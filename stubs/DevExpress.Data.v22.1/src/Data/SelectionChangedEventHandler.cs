// Stand-in for DevExpress.Data.SelectionChangedEventHandler (DevExpress.Data.v22.1): the handler of a selection change.
namespace DevExpress.Data
{
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
