using System;
using System.Data.SqlTypes;

namespace LormeNix.Libraries.BusinessEntities
{
    /// <summary>
    /// The value of one truss library field for one truss (its component file) in one library
    /// block, as text with its hash, and the row version it was read with.
    /// </summary>
    public class TrussLibraryValue
    {
        public TrussLibraryValue(Guid trussLibraryFieldsID, Guid componentFilesID, Guid blocksId, string stringValue, int hashValue, SqlBinary timeStamp)
        {
            TrussLibraryFieldsID = trussLibraryFieldsID;
            ComponentFilesID = componentFilesID;
            BlocksId = blocksId;
            StringValue = stringValue;
            HashValue = hashValue;
            TimeStamp = timeStamp;
        }

        public Guid TrussLibraryFieldsID { get; }

        public Guid ComponentFilesID { get; }

        public Guid BlocksId { get; }

        public string StringValue { get; set; }

        public int HashValue { get; set; }

        public SqlBinary TimeStamp { get; }
    }
}
