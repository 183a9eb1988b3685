/*
 * Wraps a single string array, and the constructor stores that array reference rather than a copy.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class TreUserFields
    {
        public TreUserFields() { }

        public TreUserFields(string[] treUserFieldsArray)
        {
            TreUserFieldsArray = treUserFieldsArray;
        }

        public string[] TreUserFieldsArray { get; set; }
    }
}
