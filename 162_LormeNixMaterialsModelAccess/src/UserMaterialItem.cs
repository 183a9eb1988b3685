using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// The Material Item is a class that can be used with the MaterialList object to create a material list.
    /// This object represents the material as it appears in the spreadsheet.  
    /// </summary>
    /// <remarks>
    /// You should write a SpreadSheetConverter for each UserMaterialItem you create.  
    /// </remarks>
    public abstract class UserMaterialItem
    {
        private int _order;
        private readonly UserMaterialHandle _userMaterial;

        #region Propertes

        /// <summary>
        /// The Order field of object. This is important
        /// in determining where the material list row actually
        /// goes.  This can be changed within the app catalog but 
        /// the Snapped Material Item saves a unique copy.
        /// </summary>
        public int Order
        {
            get { return _order; }
            set { _order = value; }
        }

        /// <summary>
        /// The shared user material that generates this material item. 
        /// </summary>
        public UserMaterialHandle UserMaterial
        {
            get { return _userMaterial; }
        }

        public string OriginalName
        {
            get { return _userMaterial.OriginalName; }
        }

        /// <summary>
        /// Gets the description attribute from the underlying material object.
        /// </summary>        
        public string Description
        {
            get { return _userMaterial.Description; }
        }
        #endregion

        #region Public

        /// <summary>
        /// The base class returns null for every cell and an empty string for every text field. A
        /// subclass overrides only the columns that apply to its material, and the others stay
        /// blank in the spreadsheet row.
        /// </summary>
        public virtual RealCell Area { get { return null; } }
        public virtual BooleanCell CanBeRotated { get { return null; } }
        public virtual string Condition { get { return string.Empty; } }
        public virtual string ConnectorGroup { get { return string.Empty; } }
        public virtual RealCell Coverage { get { return null; } }
        public virtual RealCell Depth { get { return null; } }
        public virtual RealCell DesignDepth { get { return null; } }
        public virtual string DesignUsage { get { return string.Empty; } }
        public virtual RealCell DesignWidth { get { return null; } }
        public virtual RealCell Diameter { get { return null; } }
        public virtual string FastenerType { get { return string.Empty; } }
        public virtual RealCell FlangeDepth { get { return null; } }
        public virtual GradeCell Grade { get { return null; } }
        public virtual string HangerGroup { get { return string.Empty; } }
        public virtual RealCell Height { get { return null; } }
        public virtual RealCell InsideDiameter { get { return null; } }
        public virtual string Kind { get { return string.Empty; } }
        public virtual RealCell Length { get { return null; } }
        public virtual string Manufacturer { get { return string.Empty; } }
        public virtual RealCell MassPerArea { get { return null; } }
        public virtual RealCell MassPerLength { get { return null; } }
        public virtual RealCell MaxLength { get { return null; } }
        public virtual RealCell NominalDepth { get { return null; } }
        public virtual RealCell NominalWallHeight { get { return null; } }
        public virtual RealCell NominalWidth { get { return null; } }
        public virtual RealCell OutsideDiameter { get { return null; } }
        public virtual SizeCell ParentSize { get { return null; } }
        public virtual string ProductType { get { return string.Empty; } }
        public virtual string Series { get { return string.Empty; } }
        public virtual SizeCell Size { get { return null; } }
        public virtual string Shape { get { return string.Empty; } }
        public virtual string Species { get { return string.Empty; } }
        public virtual string SteelShape { get { return string.Empty; } }
        public virtual RealCell SteelThickness { get { return null; } }
        public virtual RealCell Thickness { get { return null; } }
        public virtual string Treatment { get { return string.Empty; } }
        public virtual string Type { get { return string.Empty; } }
        public virtual string UseType { get { return string.Empty; } }
        public virtual RealCell WebThickness { get { return null; } }
        public virtual RealCell Weight { get { return null; } }
        public virtual RealCell Width { get { return null; } }

        /// <summary>
        /// Locate the property matching the given name.  Returns an empty string if there is no match.
        /// </summary>
        /// <returns>the value as a string.</returns>
        public virtual string this[string fieldName]
        {
            // The base item exposes no named fields, so every lookup gives an empty string.
            get { return string.Empty; }
        }

        #endregion

        #region Life Cycle

        public UserMaterialItem(UserMaterialHandle userMaterial)
        {
            _userMaterial = userMaterial;
        }
        #endregion
    }

    public abstract class UserDefinedMaterialItem : UserMaterialItem
    {
        #region Properties

        /// <summary>
        /// Locate the property matching the given name.  Returns an empty string if there is no match.
        /// </summary>
        /// <returns>the value associated with the named property</returns>
        public override string this[string fieldName]
        {
            get
            {
                // Looks the name up in the material's property values. A missing property gives an
                // empty string instead of null, so spreadsheet cells are never null.
                PropertyValueHandle value = UserDefinedMaterial.Properties.Find(fieldName);
                if (value != null)
                    return value.Value;
                return string.Empty;
            }
        }

        private UserDefinedMaterialHandle UserDefinedMaterial
        {
            // The constructor takes only a UserDefinedMaterialHandle, so this cast holds for every
            // item made through it.
            get { return (UserDefinedMaterialHandle)UserMaterial; }
        }

        #endregion

        public UserDefinedMaterialItem(UserDefinedMaterialHandle userDefinedMaterial)
            : base(userDefinedMaterial)
        {
        }
    }
}
