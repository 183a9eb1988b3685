using System;
using System.Data.SqlTypes;
using LormeNix.Common;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.UI.Converters;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessEntities.Materials;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	/// <summary>
	/// Base class for all Fasteners.  Provides the basic interface for all fasteners.
	/// </summary>
	[Serializable()]
	[IncludeInOutputGroup("material")]
    public class Fastener : ProprietaryMaterial, IFastener
    {
        #region private variables

        /// <summary>
        /// The only field that derived types can assign after construction. The others are readonly
        /// and fixed once a constructor has run.
        /// </summary>
        protected float _diameter;
        private readonly float _length;
        private readonly FastenerTypesEnum _type;
        private readonly float _weight;
    
        #endregion

        #region constructors

        /// <summary>
        /// Default, no parameter constructor used by the custom materials tool.
        /// </summary>
        public Fastener()
            : base(Guid.Empty)
        {
        }

        /// <summary>
        /// This constructor is called by the custom materials tool.
        /// </summary>
        /// <param name="type"></param>
        protected Fastener(FastenerTypesEnum type)
        {
            // Diameter, length and weight stay 0 here. The parameterless constructor also leaves
            // _type at the enum's zero value.
            _type = type;
        }

        /// <summary>
        /// This constructor supports all possible properties defined on this entity.
        /// </summary>
        /// <param name="materialsId">Unique identifier of a material.</param>
        /// <param name="materialCategoriesId">Unique identifier of the Material's category.</param>
        /// <param name="name">Name of the material.</param>
        /// <param name="description">Description of the material</param>
        /// <param name="alias">Alias of this material</param>
        /// <param name="imagesID">Unique identifier of the image for this material</param>
        /// <param name="image">Image for this material</param>
        /// <param name="type">The type of this fastener (Bolt, Nail... ect)</param>
        /// <param name="diameter">The diameter of this fastener.</param>
        /// <param name="length">The length of this fastener.</param>
        /// <param name="extension">The extension of this fastener.</param>
        /// <param name="manufacturersId">Material's manufacturer's ID.</param>
        /// <param name="weight">The weight of this fastener.</param>
        /// <param name="isObsolete">A Boolean flag that indicates whether this fastener is still in use or not.</param>
        /// <param name="timeStamp">Used to determine if an existing backup is still valid or not</param>
        internal Fastener(Guid materialsId, Guid materialCategoriesId, string name,
            string description, string alias, Guid? imagesID, object image, FastenerTypesEnum type, float diameter,
            float length, string extension, Guid manufacturersId, float weight, Boolean isObsolete, SqlBinary timeStamp)
            : base(materialsId, materialCategoriesId, manufacturersId,
            name, description, alias, extension, imagesID, image,
            false, false, isObsolete, timeStamp)
        {
            // Only this constructor sets all four fastener values. The material fields go to the
            // base class first.
            _diameter = diameter;
            _type = type;
            _length = length;
            _weight = weight;
        }

        #endregion

        #region IMaterial Members

        /// <summary>
        /// Indicates the MaterialClassType of the shape
        /// </summary>
        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType
        {
            // Every fastener reports the same class type, whatever its FastenerType is.
            get { return MaterialClassType.Fastener; }
        }

        /// <summary>
        /// Retrieves the weight of the fastener.
        /// </summary>
        public float Weight
        {
            // Unlike Diameter, Length and FastenerType, this is not virtual, so derived types
            // cannot override it.
            get { return _weight; }
        }
        #endregion

        #region IFastener Members

        /// <summary>
        /// The diameter of this fastener.
        /// </summary>
        public virtual float Diameter
        {
            get { return _diameter; }
        }
   
        /// <summary>
        /// The length of this fastener.
        /// </summary>
        public virtual float Length
        {
            get { return _length; }
        }

        /// <summary>
        /// The type of this fastener.  For example, Nail, Bolt...
        /// </summary>
        public virtual FastenerTypesEnum FastenerType
        {
            // FastenerTypeName reads _type directly, not this property, so an override here does
            // not change the display name.
            get { return _type; }
        }
  
     
        #endregion

        /// <summary>
        /// The string representing the <see cref="FastenerType"/> of this fastener.
        /// </summary>
        [ExcludeFromOutput]
        public string FastenerTypeName => EnumToDisplayConverter.ToDisplayString(_type);
    }
}
