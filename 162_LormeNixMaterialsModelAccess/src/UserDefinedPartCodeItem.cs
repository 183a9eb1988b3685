/*
 * Abstract base for part-code items that belong to a user-defined material and expose that
 * material's named field values. One constructor passes the material itself to the base item. The
 * other passes an aggregate product instead but still keeps the material. Both reject a null
 * material.
 */
using System;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    public abstract class UserDefinedPartCodeItem : MaterialPartCodeItem
    {
        #region Private Fields
        private readonly UserDefinedMaterialHandle? _userDefinedMaterial;
        #endregion Private Fields

        #region Public Constructors
        public UserDefinedPartCodeItem(UserDefinedMaterialHandle userDefinedMaterial, PartCodeValueHandle partCodeValue, string tooltip)
            : base(userDefinedMaterial, partCodeValue, tooltip)
        {
            if(userDefinedMaterial == null)
                throw new ArgumentNullException(nameof(userDefinedMaterial));

            _userDefinedMaterial = userDefinedMaterial;
        }

        //Constructor for Aggregate
        protected UserDefinedPartCodeItem(AggregateProductHandle aggregateHandle, UserDefinedMaterialHandle userDefinedMaterial, PartCodeValueHandle partCodeValue, string tooltip)
            : base(aggregateHandle, partCodeValue, tooltip)
        {
            if (userDefinedMaterial == null)
                throw new ArgumentNullException(nameof(userDefinedMaterial));

            _userDefinedMaterial = userDefinedMaterial;
        }

        #endregion Public Constructors

        #region Public Properties

        public LormeNix.Materials.ModelAccess.UserDefinedMaterialHandle Material
        {
            get { return _userDefinedMaterial; }
        }

        /// <summary>
        /// Looks up a field by name among the material's properties and returns its value, or ""
        /// when no field of that name exists.
        /// </summary>
        public string this[string fieldName]
        {
            get
            {
                var field = _userDefinedMaterial.Properties.Find(fieldName);

                if (field == null)
                {
                    return string.Empty;
                }

                return field.Value;
            }
        }

        #endregion Public Properties
    }
}
