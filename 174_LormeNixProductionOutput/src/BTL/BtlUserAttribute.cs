/*
 * Holds one user attribute as a name and value pair, both compared as strings by BTLProcessing
 * equality.
 */
namespace LormeNix.Production.Output.BTL
{
    public class BtlUserAttribute
    {
        #region Public Properties

        public string Name { get; set; }
        public string Value { get; set; }

        #endregion Public Properties
    }
}
