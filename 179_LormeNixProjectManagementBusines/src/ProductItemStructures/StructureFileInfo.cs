/*
 * An observable record of one file linked to a structure. It holds the structure's database id,
 * the file path, a selection flag, an order value and a facility-file flag. Each property writes
 * through the base Set helper.
 */
using LormeNix.Foundation.Utilities;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public class StructureFileInfo : ObservableObject
    {
        private long _structureDbId;
        private string _filePath;
        private bool _isSelected;
        private int _order;
        private bool _isFacilityFile;

        /// <summary>
        /// Fields are assigned directly here, bypassing Set. IsFacilityFile is not a parameter and
        /// starts false.
        /// </summary>
        public StructureFileInfo( long structureDbId, string filePath, bool isSelected, int order )
        {
            _structureDbId = structureDbId;
            _filePath = filePath;
            _isSelected = isSelected;
            _order = order;
        }

        public bool IsFacilityFile
        {
            get { return _isFacilityFile; }
            set { Set( ref _isFacilityFile, value ); }
        }

        public long StructureDbId
        {
            get { return _structureDbId; }
            set { Set( ref _structureDbId, value ); }
        }

        public string FilePath
        {
            get { return _filePath; }
            set { Set( ref _filePath, value ); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set( ref _isSelected, value ); }
        }

        public int Order
        {
            get { return _order; }
            set { Set( ref _order, value ); }
        }
    }
}
