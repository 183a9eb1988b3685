/*
 * Holds the reporting data for one component item, mixing read-only values fixed at construction
 * with settable dimensions, workstation, image and piece details. The long constructor sets the
 * read-only values and creates empty labor and wood wall dictionaries. The single-id constructor
 * sets only the id and a fresh common-data object, leaving those dictionaries null and the
 * read-only values at their defaults. Both constructors build an
 * ItemComponentAndAncillaryCommonData with the same id as the component.
 */
using System;
using System.Collections.Generic;

using LormeNix.Management.Reporting.Entities.DataItems;
using LormeNix.Management.Reporting.Entities.Interfaces;
using LormeNix.Management.Reporting.Entities.ManagementGeometry;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Management.Reporting.Entities
{
    public class ComponentItemData : IntData, ILaborWorkTypes, IWoodWallComponentTypes
    {
        #region Properties

        public double ShippingHeight
        {
           get { return _shippingHeight; }
           set { _shippingHeight = value; }
        }

        public double ShippingLength
        {
           get { return _shippingLength; }
           set { _shippingLength = value; }
        }

        public double AlternateHeight
        {
            get { return _alternateHeight; }
            set { _alternateHeight = value; }
        }

        public double AlternateLength
        {
            get { return _alternateLength; }
            set { _alternateLength = value; }
        }

        public double RotationAngle
        {
            get { return _rotationAngle; }
            set { _rotationAngle = value; }
        }

        /// <summary>
        /// Read-only here, and only the long constructor gives it a value; otherwise it stays null.
        /// ComponentItemsId, IsSealed, SetupQuantity, ProductionMethod and ComponentFilesId follow
        /// the same rule.
        /// </summary>
        public long? LinkedStructureDbId
        {
            get { return _linkedStructureDbId; }
        }

        /// <summary>
        /// Neither constructor sets this, so it is null until assigned.
        /// </summary>
        public String TrussFileLocation
        {
            get { return _trussFileLocation; }
            set { _trussFileLocation = value; }
        }

        public Component Component
        {
            get { return _component; }
            set { _component = value; }
        }

        public String RegionalAttributes
        {
            get { return _regionalAttributes; }
            set { _regionalAttributes = value; }
        }

        public long ComponentItemsId
        {
            get { return _componentItemsId; }
        }

        public Boolean IsSealed
        {
            get { return _isSealed; }
        }

        public double SetupQuantity
        {
            get { return _setupQuantity; }
        }

        public PieceDetailsData PieceDetailsData
        {
            get { return _pieceDetailsData; }
            set { _pieceDetailsData = value; }
        }

        public ManagementGeometryFrameImageAdapter Image
        {
            get { return _image; }
            set { _image = value; }
        }

        /// <summary>
        /// Non-null after the long constructor, but null after the single-id one until a caller
        /// assigns a dictionary. The same holds for WoodWallComponentTypes.
        /// </summary>
        public Dictionary<String, Object> LaborWorkTypes
        {
            get { return _laborWorkTypes; }
            set { _laborWorkTypes = value; }
        }

        public Dictionary<String, Object> WoodWallComponentTypes
        {
            get { return _woodWallComponentTypes; }
            set { _woodWallComponentTypes = value; }
        }

        public String ProductionMethod
        {
            get { return _productionMethod; }
        }

        public Guid? ComponentFilesId
        {
            get { return _componentFilesId; }
        }

        public string AssemblyWorkstation
        {
            get { return _assemblyWorkstation; }
            set { _assemblyWorkstation = value; }
        }

        public Guid? WorkStationsId
        {
            get { return _workStationsId; }
            set { _workStationsId = value; }
        }

        /// <summary>
        /// Replacing this object through the setter drops the one built with the component's id,
        /// and the new object may carry a different id.
        /// </summary>
        public ItemComponentAndAncillaryCommonData ItemCommonData
        {
           get { return _itemCommonData; }
           set { _itemCommonData = value; }
        }

        public Guid ItemGroupsId
        {
            get
            {
                return _itemGroupsId;
            }
            set
            {
                _itemGroupsId = value;
            }
        }

        public Guid ItemSettingsId
        {
            get
            {
                return _itemSettingsId;
            }
            set
            {
                _itemSettingsId = value;
            }
        }

        #endregion   

        #region Constructors
        
        /// <summary>
        /// The componentItemsId value is kept apart from itemId: the base class gets itemId, while
        /// ComponentItemsId keeps the other id unchanged. Shipping, alternate and rotation values
        /// are not parameters and start at zero.
        /// </summary>
        public ComponentItemData(long itemId, long? linkedStructureDbId, Boolean isSealed, double setupQuantity, long componentItemsId, String regionalAttributes,
           String productionMethod, Guid? componentFilesId) : base(itemId)
        {
           _linkedStructureDbId = linkedStructureDbId;        
           _regionalAttributes = regionalAttributes;
           _componentItemsId = componentItemsId;
           _isSealed = isSealed;
           _setupQuantity = setupQuantity;
           _laborWorkTypes = new Dictionary<string, object>();
           _woodWallComponentTypes = new Dictionary<string, object>();
           _productionMethod = productionMethod;
           _componentFilesId = componentFilesId;
           _itemCommonData = new ItemComponentAndAncillaryCommonData(itemId);
        }

        /// <summary>
        /// Every other field keeps its default: zero for numbers, Guid.Empty for Guids, false for
        /// IsSealed, and null for strings, dictionaries and nullable ids.
        /// </summary>
        public ComponentItemData(long itemId) : base(itemId) 
        {
            _itemCommonData = new ItemComponentAndAncillaryCommonData(itemId);
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Fields without a modifier are private. Those backing get-only properties are written
        /// only by the long constructor.
        /// </summary>
        long? _linkedStructureDbId;    
        String _trussFileLocation;
        Component _component;
        String _regionalAttributes;
        long _componentItemsId;
        Boolean _isSealed;
        double _setupQuantity;
        ManagementGeometryFrameImageAdapter _image;
        Dictionary<string, object> _laborWorkTypes;
        Dictionary<string, object> _woodWallComponentTypes;
        String _productionMethod;   
        Guid? _componentFilesId;
        string _assemblyWorkstation;
        Guid? _workStationsId;
        ItemComponentAndAncillaryCommonData _itemCommonData;
        private Guid _itemSettingsId;
        private Guid _itemGroupsId;
        private PieceDetailsData _pieceDetailsData;
        private double _shippingHeight;
        private double _shippingLength, _alternateHeight, _alternateLength, _rotationAngle;

        #endregion

    }
}
