/*
 * Groups the multi-wall output options into one mutable object, which SchemeDef holds through its
 * MultiWallProperties property. Each property reads and writes its own backing field directly,
 * with no checks, events or links between fields.
 */
using System;


namespace LormeNix.PlugIn.Settings
{
    public class MultiWallProperties
    {
        bool _createSeparateBundleFiles;
        bool _createMaterialReports;
        /// <summary>
        /// MultiWall and SingleWall are independent flags, so nothing here stops both being true or
        /// both being false.
        /// </summary>
        bool _multiWall;
        bool _singleWall;
        bool _AppendWallIDsToMulti_wallFilename;
        float _spacing;
        /// <summary>
        /// Stays Guid.Empty until a category is assigned.
        /// </summary>
        Guid _costCategoryID;
        /// <summary>
        /// Defaults to SelectionType.Minimum, the enum's first member, until set.
        /// </summary>
        SelectionType _selectionType;

        public bool CreateSeparateBundleFiles
        {
            get
            {
                return _createSeparateBundleFiles;
            }
            set
            {
                _createSeparateBundleFiles = value;
            }
        }
        public bool CreateMaterialReports
        {
            get
            {
                return _createMaterialReports;
            }
            set
            {
                _createMaterialReports = value;
            }
        }
        public bool MultiWall
        {
            get { return _multiWall; }
            set { _multiWall = value; }
        }

        public bool AppendWallIDsToMulti_wallFilename
        {
            get { return _AppendWallIDsToMulti_wallFilename; }
            set { _AppendWallIDsToMulti_wallFilename = value; }
        }

        public bool SingleWall
        {
            get { return _singleWall; }
            set { _singleWall = value; }
        }
        public float Spacing
        {
            get { return _spacing; }
            set { _spacing = value; }
        }
        public Guid CostCategoryID
        {
            get { return _costCategoryID; }
            set { _costCategoryID = value; }
        }
        public SelectionType SelectionType
        {
            get { return _selectionType; }
            set { _selectionType = value; }
        }
    }
}
