/*
 * Defines a marker attribute with no data and an immutable material category made of an ID, a name
 * and two flags. On deserialization, the category resolves itself to the registered instance with
 * the same ID, so loaded data shares the objects already held by the category list.
 */
using System;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.USQLServices;
using LormeNix.Utilities;
using SecurityHelper = Daldaren.Security.SecurityHelper;
using System.Runtime.Serialization;

namespace Daldaren.Materials
{
	#region CostGroupMaterialCategory
	/// <summary>
	/// Carries no values; only its presence on a member matters.
	/// </summary>
	internal class CostGroupMaterialCategory : Attribute
	{
		public CostGroupMaterialCategory()
		{
		}
	}
	#endregion

    #region IMaterialCategory

    /// <summary>
    /// Identifies a category of materials.
    /// </summary>
    [Serializable]
    internal class MaterialCategoryClass : IPersist, ISerializable, IObjectReference, IMaterialCategory
    {
        private readonly Guid _id;
        private readonly string _name;
        private readonly bool _isUserDefined;
        private readonly bool _hasStockLengths;

        public MaterialCategoryClass( Guid id, string name, bool isUserDefined, bool hasStockLengths)
        {
            _id = id;
            _name = name;
            _isUserDefined = isUserDefined;
            _hasStockLengths = hasStockLengths;
        }

        public Guid Id
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        public bool IsUserDefined
        {
            get { return _isUserDefined; }
        }

        public bool HasStockLengths
        {
            get { return _hasStockLengths; }
        }

        private MaterialCategoryClass( SerializationInfo info, StreamingContext context )
        {
            SerializeHelper.DataIn( this, info, context );
        }

        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            SerializeHelper.DataOut( this, info, context );
        }

        /// <summary>
        /// Falls back to the deserialized copy when no category with this ID is found, or when the
        /// one found is of another class.
        /// </summary>
        object IObjectReference.GetRealObject( StreamingContext context )
        {
            IMaterialCategory category = MaterialCategories.Instance.Find( Id );
            if ( category != null && category is MaterialCategoryClass )
            {
                return category;
            }
            return this;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    #endregion
}
