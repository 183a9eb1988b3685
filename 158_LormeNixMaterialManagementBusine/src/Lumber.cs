using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// A class to represent lumber
    /// </summary>
    [Serializable]
    [IncludeInOutputGroup("material")]
    public sealed class Lumber : Material, ILumber
    {
        #region Constructor
        /// <summary>
        /// parameterless constructor
        /// </summary>
        public Lumber()
        {
            // Catalog lumber is neither composite nor user defined, the opposite of an
            // AlternateLumber built in code.
            _isComposite = false;
            _isUserDefined = false;
        }

        /// <summary>
        /// Create an instance for database
        /// </summary>
        /// <param name="materialsId">the material id</param>
        /// <param name="materialCategoriesId">the material category id</param>
        /// <param name="name">name</param>
        /// <param name="description">description</param>
        /// <param name="alias">alias</param>
        /// <param name="imagesID">the image id</param>
        /// <param name="image">image</param>
        /// <param name="speciesLongName">species long name</param>
        /// <param name="species">species</param>
        /// <param name="grade">grade</param>
        /// <param name="size">size</param>
        /// <param name="condition">condition</param>
        /// <param name="treatment">treatment</param>
        /// <param name="nominalWidth">Nominal width</param>
        /// <param name="nominalDepth">Nominal depth</param>
        /// <param name="designWidth">Design width</param>
        /// <param name="designDepth">Design depth</param>
        /// <param name="manufactureWidth">Manufacture Width</param>
        /// <param name="manufactureDepth">Manufacture depth</param>
        /// <param name="density">Density</param>
        /// <param name="isObsolete">Obsolete bit</param>
        /// <param name="designUsage">DesignUsage</param>
        /// <param name="canBeRotated">Can be rotated 90 degrees or not</param>
        /// <param name="maxLength">MaxLength</param>
        /// <param name="timeStamp">Timestamp value</param>
        internal Lumber
            (
                Guid materialsId, Guid materialCategoriesId, string name, string description, string alias, 
                Guid? imagesID, object image, string speciesLongName, string species, 
                string grade, string size, string condition, string treatment,
                float nominalWidth, float nominalDepth, float designWidth, float designDepth,
                float manufactureWidth, float manufactureDepth, float density,
                bool isObsolete, 
                DesignUsage designUsage, bool canBeRotated, float maxLength,
                SqlBinary timeStamp
            )
            : base(materialsId, materialCategoriesId, name, description, alias, string.Empty, imagesID, image, false, false, isObsolete, timeStamp)
        {
            // Every value is stored in a readonly field, so a lumber's properties are fixed once
            // it is loaded from the database.
            _species = species;
            _speciesLongName = speciesLongName;
            _grade = grade;
            _size = size;
            _condition = condition;
            _treatment = treatment;
            _nominalWidth = nominalWidth;
            _nominalDepth = nominalDepth;
            _designWidth = designWidth;
            _designDepth = designDepth;
            _manufactureWidth = manufactureWidth;
            _manufactureDepth = manufactureDepth;
            _density = density;
            _designUsage = designUsage;
            _canBeRotated = canBeRotated;
            _maxLength = maxLength;
        }
        #endregion

        #region ILumber Members

        /// <summary>
        /// Gets the material class type
        /// </summary>
        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType
        {
            get { return MaterialClassType.Lumber; }
        }

        /// <summary>
        /// Gets Nominal Width
        /// </summary>
        public float NominalWidth
        {
            get { return _nominalWidth; }
        }

        /// <summary>
        /// Gets the Nominal Depth
        /// </summary>
        public float NominalDepth
        {
            get { return _nominalDepth; }
        }

        /// <summary>
        /// Gets the Design Width
        /// </summary>
        public float DesignWidth
        {
            get { return _designWidth; }
        }

        /// <summary>
        /// Gets the Design Depth
        /// </summary>
        public float DesignDepth
        {
            get { return _designDepth; }
        }

        /// <summary>
        /// Gets the manufacturing width
        /// </summary>
        [ExcludeFromOutput]
        public float ManufactureWidth
        {
            // Manufacture width and depth are excluded from output, but they are what Width and
            // Depth return.
            get { return _manufactureWidth; }
        }

        /// <summary>
        /// Gets the manufacturing depth
        /// </summary>
        [ExcludeFromOutput]
        public float ManufactureDepth
        {
            get { return _manufactureDepth; }
        }

        /// <summary>
        /// A lumber with parents reports the base material of its first parent, recursively; one
        /// with no parents is its own base.
        /// </summary>
        public IMaterial BaseMaterial()
        {
            if (_parentMaterials != null && _parentMaterials.Count > 0)
            {
                // This cast throws if the first parent does not implement IMemberMaterial.
                return ((IMemberMaterial)_parentMaterials[0]).BaseMaterial();
            }
            return this;
        }

        [ExcludeFromOutput]
        public IList<IMaterial> ParentMaterials
        {
            // The live list is returned, so callers who add or remove parents change what
            // BaseMaterial returns.
            get { return _parentMaterials;}
        }

        /// <summary>
        /// Gets the width
        /// </summary>
        public float Width
        {
            // Width and depth are the manufactured sizes, not the nominal or design sizes.
            get { return _manufactureWidth; }
        }

        /// <summary>
        /// Gets the depth
        /// </summary>
        public float Depth
        {
            get { return _manufactureDepth; }
        }

        /// <summary>
        /// Gets the density
        /// </summary>
        public float Density
        {
            get { return _density; }
        }

        /// <summary>
        /// Gets the Species Long name
        /// </summary>
        public string SpeciesLongName
        {
            get { return _speciesLongName; }
        }

        /// <summary>
        /// Gets the Series Long name
        /// </summary>
        [ExcludeFromOutput]
        string IHasSeries.Series
        {
            // The series reported through IHasSeries is the species long name, the same value
            // SpeciesLongName returns.
            get { return _speciesLongName; }
        }

        /// <summary>
        /// Gets the species Alias
        /// </summary>
        public string Species
        {
            get { return _species; }
        }

        /// <summary>
        /// Gets the grade
        /// </summary>
        public string Grade 
        {
            get {return _grade;}
        }

        /// <summary>
        /// Gets the size
        /// </summary>
        public string Size
        {
            get { return _size; }
        }

        /// <summary>
        /// Gets the condition
        /// </summary>
        public string Condition 
        {
            get {return _condition;}
        }

        /// <summary>
        /// Gets the treatment
        /// </summary>
        public string Treatment 
        {
            get {return _treatment;}
        }

        /// <summary>
        /// Gets the design usage
        /// </summary>
        public DesignUsage DesignUsage 
        {
            get {return _designUsage;}
        }

        /// <summary>
        /// Gets if the material can be rotated 90 degree
        /// </summary>
        public bool CanBeRotated
        {
            get { return _canBeRotated; }
        }

        /// <summary>
        /// Gets the max length
        /// </summary>
        public float MaxLength 
        {
            get {return _maxLength;}
        }

        #endregion

        #region Private Area
        private readonly string _speciesLongName;
        private readonly string _species;
        private readonly string _grade;
        private readonly string _size;
        private readonly string _condition;
        private readonly string _treatment;
        private readonly float _nominalWidth;
        private readonly float _nominalDepth;
        private readonly float _designWidth;
        private readonly float _designDepth;
        private readonly float _manufactureWidth;
        private readonly float _manufactureDepth;
        private readonly float _density;
        private readonly DesignUsage _designUsage;
        private readonly float _maxLength;
        private readonly bool _canBeRotated;

        /// <summary>
        /// The parent list starts empty rather than null, so a lumber with no parents returns an
        /// empty list from ParentMaterials.
        /// </summary>
        [Associate(true)]
        private readonly IList<IMaterial> _parentMaterials = new EntityCollection<IMaterial>();


        #endregion
    }
}
