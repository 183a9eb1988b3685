using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities.SystemConfiguration;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// <For internal use only>
    /// Represents a temporary holder for producing a consolidated bill of material from different orders. 
    /// Not saved. Only is used as a transient object for internal use. Can be treated as a valid business
    /// <see cref="Set"/> with the exception of never being saved or cloned
    /// </summary>
    public class BOMShoppingCart : Set
    {
        public BOMShoppingCart()
        {

        }

        /// <summary>
        /// The id is written straight to the field after the parameterless constructor runs, so no
        /// change notification is raised for it.
        /// </summary>
        public BOMShoppingCart(Guid id): this()
        {
            _id = id;
        }


        /// <summary>
        /// Arguments are passed to the base in a different order than they are received: setTypeId
        /// moves from last to seventh place, after structureId.
        /// </summary>
        public BOMShoppingCart(string description, string note, long? parentSetDbId, string setName, Guid setId, Guid structureId,
            SqlBinary timeStamp, Guid orderTransactionId, double? datumHeight, long createdTime, long setDbId, long structureDbId,
            long orderTransactionDbId, Guid setTypeId): base(description, note, parentSetDbId, setName, setId, structureId,
            setTypeId, timeStamp, orderTransactionId, datumHeight, createdTime, setDbId, structureDbId, orderTransactionDbId)
        {
        }

        /// <summary>
        /// The override adds only a getter, so the property can be read here but has no setter
        /// declared at this level; the attribute marks it read-only for property grids.
        /// </summary>
        [ReadOnly(true)]
        ///<summary>
        ///<see cref="BOMShoppingCart"/> does not utilize a type
        ///</summary>
        public override ApplicationSelectionListItem SetType
        {
            get { return base.SetType; }
        }
    }
}
