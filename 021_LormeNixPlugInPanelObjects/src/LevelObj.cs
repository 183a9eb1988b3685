/*
 * Plain record of a level's ID, number and description.
 */
namespace LormeNix.PlugIn.PanelObjects
{
    public class LevelObj
    {
        public string LevelID { get; set; }
        public int LevelNo { get; set; }
        public string Description { get; set; }
    }
}
