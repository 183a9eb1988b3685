/*
 * Holds a copy-operation wrapper for structures that is tagged with the Structure owner type when
 * it is constructed. It carries eleven string properties named for structure operations such as
 * model import, recost, aggregation and check-in/check-out. Each property is a plain field
 * accessor with no validation or change notification.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public partial class StructureWrapper : LormeNix.ProjectManagement.BusinessEntities.Shared.CopyOperationWrapper
    {
        private string _importModel;
        private string _removeModel;
        private string _syncModel;
        private string _importComponents;
        private string _recost;
        private string _aggregate;
        private string _addMaterials;
        private string _addServices;
        private string _checkIn;
        private string _checkOut;
        private string _forceCheckIn;

        public StructureWrapper()
        {
            // OwnerType is inherited and stored as a byte, hence the cast of
            // GenericOwnerType.Structure.
            OwnerType = (byte)GenericOwnerType.Structure;
        }

        #region Serialized Properties
        /// <summary>
        /// All eleven strings start as null until they are set.
        /// </summary>
        public string ImportModel
        {
            get { return _importModel; }
            set { _importModel = value; }
        }

        public string RemoveModel
        {
            get { return _removeModel; }
            set { _removeModel = value; }
        }

        public string SyncModel
        {
            get { return _syncModel; }
            set { _syncModel = value; }
        }

        public string ImportComponents
        {
            get { return _importComponents; }
            set { _importComponents = value; }
        }

        public string Recost
        {
            get { return _recost; }
            set { _recost = value; }
        }

        public string Aggregate
        {
            get { return _aggregate; }
            set { _aggregate = value; }
        }

        public string AddMaterials
        {
            get { return _addMaterials; }
            set { _addMaterials = value; }
        }

        public string AddServices
        {
            get { return _addServices; }
            set { _addServices = value; }
        }

        public string CheckIn
        {
            get { return _checkIn; }
            set { _checkIn = value; }
        }

        public string CheckOut
        {
            get { return _checkOut; }
            set { _checkOut = value; }
        }

        public string ForceCheckIn
        {
            get { return _forceCheckIn; }
            set { _forceCheckIn = value; }
        }
        #endregion Serialized Properties
    }
}
