/*
 * Load kind for an edit group: None is 0, Live 1, Total 2, Dead 3.
 */
namespace LormeNix.Serialization.Truss
{
    public enum EditGroupLoadType
    {
        None,
        Live,
        Total,
        Dead,
    }
}
