namespace LormeNix.Reporting.DesignerModel.Attributes
{
    /// <summary>
    /// Interface for Expandable attribute
    /// </summary>
    public interface IExpandableAttribute
    {
        /// <summary>
        /// The current mode 
        /// </summary>
        ExpansionMode Mode { get; set; }

        /// <summary>
        /// Can this property be expanded
        /// </summary>
        bool IsExpandable { get; }
        
        /// <summary>
        /// Is this property visible
        /// </summary>
        bool IsVisible { get; }
    }
}
