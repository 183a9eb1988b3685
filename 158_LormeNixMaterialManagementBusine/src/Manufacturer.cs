using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// The Manufacturer class.
    /// </summary>
	/// <seealso cref="CacheableEntity"/>
	/// <seealso cref="IManufacturer"/>
    [Serializable]
    public class Manufacturer : CacheableEntity, IManufacturer
    {
        #region Fields

        private string _name;
        private string _description;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Manufacturer()
            : base()
        { 
        }

        ///<summary>
        /// Parameterized constructor.
        ///</summary>
        ///<param name="manufacturerId">guid of the manufacturer</param>
        ///<param name="name">name of the manufacturer</param>
        ///<param name="description">description of the manufacturer</param>
        ///<param name="timeStamp">timestamp of object</param>
        public Manufacturer(Guid manufacturerId, string name, string description, SqlBinary timeStamp)
            : base(manufacturerId)
        {
            // Fields are assigned directly, so no property-change notifications fire during
            // construction.
            _name = name;
            _description = description;
            TimeStamp = timeStamp;
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
		/// <seealso cref="IManufacturer.Name"/>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
		/// <seealso cref="IManufacturer.Description"/>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        #endregion Properties

        #region Overridden Methods
        
        /// <summary>
        /// Returns null when no name has been set.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }
        #endregion Overridden Methods
    }
}
