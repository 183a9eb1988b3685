using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Serialization;

using LormeNix.Foundation.Units;
using LormeNix.Foundation.Units.Formatting;
using LormeNix.Foundation.Utilities;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	/// <summary>
	/// A quantity wastage rule ties one material to an application category. Its material ID is
	/// what WastageSchemeItem.GetMaterialIds collects.
	/// </summary>
	[PersistentlySerializable]
	public sealed class QuantityWastageRuleItem : WastageRuleItem, MaterialDataSets.IHasApplicationCategoriesID
	{
		private Guid _applicationCategoriesId;

		private Guid _materialId;

		private int _wastageType;

		private float _wastageValue;

		[System.Xml.Serialization.XmlAttribute]
		public Guid ApplicationCategoriesID
		{
			get
			{
				return _applicationCategoriesId;
			}
			set
			{
				_applicationCategoriesId = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public Guid MaterialID
		{
			get
			{
				return _materialId;
			}
			set
			{
				_materialId = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public int WastageType
		{
			get
			{
				return _wastageType;
			}
			set
			{
				_wastageType = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public float WastageValue
		{
			get
			{
				return _wastageValue;
			}
			set
			{
				_wastageValue = value;
			}
		}
	}

	/// <summary>
	/// A cost wastage rule is keyed by material category and product type. It is picked up by
	/// GetReferencedMaterialCategoryIds through IHasMaterialCategoriesID.
	/// </summary>
	[PersistentlySerializable]
	public sealed class CostWastageRuleItem : WastageRuleItem, MaterialDataSets.IHasMaterialCategoriesID
	{
		private Guid _materialCategoryId;

		private int _productType;

		private float _costValue;

		[System.Xml.Serialization.XmlAttribute]
		public Guid MaterialCategoriesID
		{
			get
			{
				return _materialCategoryId;
			}
			set
			{
				_materialCategoryId = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public int ProductType
		{
			get
			{
				return _productType;
			}
			set
			{
				_productType = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public float CostValue
		{
			get
			{
				return _costValue;
			}
			set
			{
				_costValue = value;
			}
		}
	}

    [PersistentlySerializable]
    public sealed class DisabledAppCat : MaterialDataSets.IHasID
    {
        private Guid _id;

        [System.Xml.Serialization.XmlAttribute]
        public Guid ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
    }

	[PersistentlySerializable]
	public sealed class WastageSchemeItem : BlockItem, MaterialDataSets.IHasID, MaterialDataSets.IHasName, MaterialDataSets.IHasDescription
	{
		private Guid _id;

		private string _schemeName;

		private string _description;

		private int _schemeType;

        /// <summary>
        /// Starts as an empty array and the setter turns null back into empty, so callers can
        /// enumerate without a null check.
        /// </summary>
        private DisabledAppCat[] _disabledAppCats = new DisabledAppCat[0];

		private WastageRuleItem[] _rules = new WastageRuleItem[0];

		[System.Xml.Serialization.XmlAttribute]
		public Guid ID
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public string Name
		{
			get
			{
				return _schemeName;
			}
			set
			{
				// Trimming on set means a name that differs only in surrounding whitespace is
				// stored identically; null stays null.
				_schemeName = value?.Trim();
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public string Descr
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value?.Trim();
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public int SchemeType
		{
			get
			{
				return _schemeType;
			}
			set
			{
				_schemeType = value;
			}
		}

        [System.Xml.Serialization.XmlArrayItem("AppCat")]
        public DisabledAppCat[] DisabledAppCats
        {
            get
            {
                return _disabledAppCats;
            }
            set
            {
                // XML deserialization may assign null when the element is absent; the fallback
                // keeps the array non-null.
                _disabledAppCats = value ?? new DisabledAppCat[0];
            }
        }

		/// <summary>
		/// Each concrete rule type needs its own element name here, or XmlSerializer cannot
		/// round-trip the polymorphic array; a new WastageRuleItem subclass must be added to this
		/// list.
		/// </summary>
		[System.Xml.Serialization.XmlArrayItem(ElementName = "LengthRule", Type = typeof(LengthWastageRuleItem))]
		[System.Xml.Serialization.XmlArrayItem(ElementName = "QuantityRule", Type = typeof(QuantityWastageRuleItem))]
		[System.Xml.Serialization.XmlArrayItem(ElementName = "CostRule", Type = typeof(CostWastageRuleItem))]
		public WastageRuleItem[] Rules
		{
			get
			{
				return _rules;
			}
			set
			{
				_rules = value ?? new WastageRuleItem[]{};
			}
		}

		/// <summary>
		/// Only quantity rules carry a material ID. Duplicates collapse in the set, and Guid.Empty
		/// is kept, unlike in the category lookups below.
		/// </summary>
		public IEnumerable<Guid> GetMaterialIds()
		{
			return new HashSet<Guid>(
				_rules.OfType<QuantityWastageRuleItem>().Select(
					rule => rule.MaterialID));
		}

		public IEnumerable<Guid> GetReferencedMaterialCategoryIds()
		{
			var result = new HashSet<Guid>(
				_rules.OfType<MaterialDataSets.IHasMaterialCategoriesID>().Select(
					rule => rule.MaterialCategoriesID));

			// Guid.Empty marks a rule with no category, so it is dropped rather than reported as a
			// reference.
			result.Remove(Guid.Empty);

			return result;
		}

		/// <summary>
		/// Throws ArgumentNullException when mds is null, before anything is collected.
		/// </summary>
		public IEnumerable<Guid> GetReferencedApplicationCategoryIds(MaterialDataSets mds)
		{
            if (mds == null)
                throw new ArgumentNullException(nameof(mds));

            var result = new HashSet<Guid>(
				_rules.OfType<MaterialDataSets.IHasApplicationCategoriesID>().Select(
					rule => rule.ApplicationCategoriesID));

            // Related categories are added before Guid.Empty is removed, so an empty ID
            // contributed by AddRelatedAppCats is also filtered out.
            mds.AddRelatedAppCats(result);

			result.Remove(Guid.Empty);

			return result;
		}
	}
}
