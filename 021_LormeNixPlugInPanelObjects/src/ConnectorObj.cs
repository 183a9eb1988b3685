/*
 * Describes a connector by product name and type, with one point for each side; the constructor
 * leaves none of them null.
 */
namespace LormeNix.PlugIn.PanelObjects
{

    public class ConnectorObj
    {
        public string ProductName { get; set; } 
        public string ConnectorType { get; set; }
        public PointObj LeftSide { get; set; }
        public PointObj RightSide { get; set; }
        public ConnectorObj()
        {
            ProductName = ConnectorType = "";
            LeftSide = new PointObj();
            RightSide = new PointObj();
        }
        
    }
}
