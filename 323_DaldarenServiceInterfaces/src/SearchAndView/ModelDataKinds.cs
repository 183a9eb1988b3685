namespace Daldaren.ServiceInterfaces.SearchAndView
{
    /// <summary>
    /// The kinds an item of the search-and-view model data shows a connector by (part 197's
    /// holdowns fill its assembly and connector rows): the state the item is shown in, the
    /// flange a product or connector has, and whether it ships attached to its member or loose.
    /// </summary>
    public partial class ModelData
    {
        /// <summary>The state an item is shown in: none for an item shown as it is.</summary>
        public enum ModelState
        {
            None
        }

        /// <summary>The flange of a connector product: none for a product without one (a holdown).</summary>
        public enum FlangeType
        {
            None
        }

        /// <summary>Whether a connector ships fixed to its member (Attached) or loose (Detached).</summary>
        public enum Attachment
        {
            Attached,
            Detached
        }
    }
}
