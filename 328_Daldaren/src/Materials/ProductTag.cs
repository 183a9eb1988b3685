using System;
using Daldaren.Serialization;

namespace Daldaren.Materials
{
    /// <summary>
    /// Product tag is the class used to store information about the tag/key that references an entry in the product table that's equivalent to a product in the generalized MaterialTable
    /// </summary>
    [Serializable()]
    [GuaranteedImmutable]
    public class ProductTag
    {

        #region Properties
        public Guid ID { get; set; }
        public string Name { get; set; }
        #endregion //Properties

        #region Constructors
        public ProductTag(Guid id, string name)
        {
            ID = id;
            Name = name;
        }

        public ProductTag(PrimitiveTypeReader reader)
        {
            // Fields are read in the order Write emits them: the Guid, then the name.
            ID = reader.ReadGuid();
            Name = reader.ReadString();
        }
        #endregion //Constructors

        #region Methods
        public void Write(PrimitiveTypeWriter writer)
        {
            // The order here must match the reader constructor, or existing data will load with
            // shifted fields.
            writer.Write(ID);
            writer.Write(Name);
        }

        internal bool IsSame(ProductTag tag)
        {
            // Both the id and the name must match. The name comparison is ordinal and
            // case-sensitive.
            return ID == tag.ID && Name == tag.Name;
        }
        #endregion //Methods

    }
}
