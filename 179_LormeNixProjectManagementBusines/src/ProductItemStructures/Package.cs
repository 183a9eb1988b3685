/*
 * A subclass of Set that adds no members; its constructors only hand values to Set's, so a Package
 * carries exactly the state of a Set.
 */
using System;
using System.Data.SqlTypes;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public class Package : Set
    {
        #region Construction

        public Package()
        {
        }

        /// <summary>
        /// Sets only the id field; every other field keeps what Set's parameterless constructor
        /// gives it.
        /// </summary>
        public Package(Guid id)
        {
            _id = id;
        }

        public Package(string description, string note, long? parentSetDbId, string setName, Guid setId, Guid structureId, Guid setTypeId, SqlBinary timeStamp, Guid orderTransactionId, double? datumHeight, long createdTime, long setDbId, long structureDbId, long orderTransactionDbId)
            :base(description, note, parentSetDbId, setName, setId, structureId, setTypeId, timeStamp, orderTransactionId, datumHeight, createdTime, setDbId, structureDbId, orderTransactionDbId)
        {
        }              
        #endregion
    }
}
