using System;
using System.Data.SqlTypes;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.WorkStations
{

    /// <summary>
    /// Defines a workstation.
    /// </summary>
    [PersistentlySerializable]
    [Serializable]
    public class WorkStation : CacheableEntity, IOrderable
    {
        /// <summary>
        /// Ordered work station definition; all setters go through Set with an explicit property
        /// name, so renaming a property means changing that string too.
        /// </summary>
        private bool _isActive;
        private bool _isAssembly;
        private bool _isSystemDefined;

        private int _itemOrder;
        /// <summary>
        /// Name and description start as empty strings rather than null; the constructors can still
        /// store null when it is passed in.
        /// </summary>
        private string _name = string.Empty;
        private string _description = string.Empty;
        /// <summary>
        /// Default color in ARGB hex form, opaque white (alpha FF).
        /// </summary>
        private string _displayColor = "#FFFFFFFF";
        
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkStation"/> class.
        /// </summary>
        public WorkStation() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkStation"/> class.
        /// </summary>
        /// <param name="id">The workstation identifier.</param>
        /// <param name="name">The workstation name.</param>
        public WorkStation(Guid id, string name)
            : base(id)
        {
            _name = name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkStation"/> class.
        /// </summary>
        /// <param name="id">The workstation identifier.</param>
        /// <param name="name">The workstation name.</param>
        /// <param name="description">The workstation description.</param>
        /// <param name="displayColor">The color assigned to this workstation.</param>
        /// <param name="isSystemDefined">if set to <c>true</c> this is a system defined workstation.</param>
        /// <param name="isActive">if set to <c>true</c> this is an active workstation.</param>
        /// <param name="isAssembly">if set to <c>true</c> this represents an assembly workstation.</param>
        /// <param name="timeStamp">The workstation timestamp.</param>
        public WorkStation(Guid id, string name, string description, string displayColor, bool isSystemDefined, bool isActive, bool isAssembly, SqlBinary timeStamp)
            : base(id)
        {
            // Fields are set directly so loading an instance raises no change events; ItemOrder is
            // left at 0.
            _name = name;
            _description = description;
            _displayColor = displayColor;
            _isSystemDefined = isSystemDefined;
            _isActive = isActive;
            _isAssembly = isAssembly;
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// Gets or sets the name of the workstation.
        /// </summary>
        /// <value>The name of the workstation.</value>
        public string Name { get { return _name; } set { Set(ref _name, value, "Name"); } }
        
        /// <summary>
        /// Gets or sets the description of the workstation.
        /// </summary>
        /// <value>The description of the workstation.</value>
        public string Description { get { return _description; } set { Set(ref _description, value, "Description"); } }
        
        /// <summary>
        /// Gets or sets a value indicating whether this workstation is active.
        /// </summary>
        /// <value>The workstation activity state.</value>
        public bool IsActive { get { return _isActive; } set { Set(ref _isActive, value, "IsActive"); } }
        
        /// <summary>
        /// Gets or sets a value indicating whether this workstation is an assembly workstation.
        /// </summary>
        /// <value>The flag setting on whether this workstation is an assembly workstation.</value>
        public bool IsAssembly { get { return _isAssembly; } set { Set(ref _isAssembly, value, "IsAssembly"); } }

        /// <summary>
        /// Gets or sets a value indicating whether to this workstation is system defined.
        /// </summary>
        /// <value>The flag setting on whether the workstation is system defined.</value>
        public bool IsSystemDefined { get { return _isSystemDefined; } set { Set(ref _isSystemDefined, value, "IsSystemDefined"); } }

        /// <summary>
        /// Gets or sets the display color assigned to this workstation.
        /// </summary>
        /// <value>The workstation display color.</value>
        public string DisplayColor { get { return _displayColor; } set { Set(ref _displayColor, value, "DisplayColor"); } }
        /// <summary>
        /// Position used for IOrderable sorting; defaults to 0, and no constructor sets it.
        /// </summary>
        public int ItemOrder { get { return _itemOrder; } set { Set(ref _itemOrder, value, "ItemOrder"); } }
    }
}
