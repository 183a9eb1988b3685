using System;
using System.Linq;
using System.Runtime.Serialization;

using Daldaren.Materials.Interfaces;
using Daldaren.Serialization;

using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Common;
using LormeNix.Materials.API;

namespace Daldaren.Materials.Inventory
{
    /// <summary>
    /// Instances are serialized through SerializeHelper by way of GetObjectData and the private
    /// constructor.
    /// </summary>
    [Serializable]
    class NonModeledLooseMaterial : INonModeledLooseMaterial
    {
        //local members
        private Guid _id;
        private string _name;
        private bool _canBeRotated;
        private float _actualWidth;
        private float _actualDepth;
        private IMaterialSource _materialSource;
        private string _alternateID;

        /// <summary>
        /// Default constructor to allow for instantiation of the object
        /// </summary>
        public NonModeledLooseMaterial()
        {
            // A fresh Guid is made on each construction; deserialization goes through the other
            // constructor instead.
            _id = Guid.NewGuid(); //even though the material is a fake, it needs a unique ID for the database
        }
        #region Public Properties
        public Guid ID
        {
            get { return this._id; }
        }

        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        public MaterialKey MaterialKey
        {
            // There is no material key or manufacturer for this placeholder; callers must handle
            // null.
            get { return null; }
        }

        public MaterialHandle SuiteMaterial
        {
            get { return null; } //this material doesn't need to be created, so we won't have a material to link to
        }

        public bool CanBeRotated
        {
            // The setter stores the value but the getter always returns false.
            get { return false; } //loose materials are always placed 'Up' so you can't 'rotate' these
            set { this._canBeRotated = value; }
        }

        public float ActualWidth
        {
            get { return this._actualWidth; }
            set { this._actualWidth = value; }
        }

        public float ActualDepth
        {
            get { return this._actualDepth; }
            set { this._actualDepth = value; }
        }

        public IMaterialManufacturer Manufacturer { 
            get { return null; }
            // The setter is ignored so Manufacturer stays null.
            set { }
        }

        public IMaterialSource MaterialSource 
        { 
            get {  return _materialSource; } 
            set { _materialSource = value; } 
        }


        public string AlternateID 
        {
            // The stored alternate ID is never returned; the ID string is returned instead, so it
            // always matches the Guid.
            get { return this.ID.ToString(); }
            set { this._alternateID = value; } 
        }

        public MaterialCategory MaterialCategory 
        { 
            get 
            {
                return MaterialCategory.Unknown;
            } 
        }

        public IMaterialCategory MaterialCategoryObj
        {
            get
            {
                // Returns the match for the first suite category only, or null if there are no
                // categories.
                return (from suiteMatCat in MaterialApi.Definitions.GetMaterialCategories() select MaterialCategories.Instance.Find(suiteMatCat)).FirstOrDefault();
            }
        }

        public MaterialType MaterialType
        {
            get
            {
                return MaterialType.Unknown;
            }
        }

        public bool IsTemporary
        {
            get
            {
                return true; //because it's a fake material type it will only ever exist in memory unt the time the consumer is done with it (and with the loss of the object instance, the object will be gone too
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Non-modeled loose materials have no product ID, so a message saying so is returned
        /// </summary>
        /// <param name="manufacturerID">Guid of Manufaturing Object</param>
        /// <returns></returns>
        public string GetProductID(Guid manufacturerID)
        {
            // Callers get this fixed message, not null or empty, for any manufacturer.
            return "Non-Modeled Loose Materials have no Product ID";
        }

        public void SetProductID(Guid manufacturerID, string productID)
        {
            //not needed for Non-Modeled Loose Materials.
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Constructor used for deserialization
        /// </summary>
        /// <param name="info">serialation info that is being deserialized into this object</param>
        /// <param name="context">context which has been set by the serialization process</param>
        private NonModeledLooseMaterial(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// method called when the object is serialized
        /// </summary>
        /// <param name="info">object holding the serialized data</param>
        /// <param name="context">the context within which the object was serialized</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
        #endregion
    }
}
