using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Serialization;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	/// <summary>
	/// KnownType registers both concrete cost rule types for data-contract serialization; keep it
	/// in step with the XmlArrayItem list on MaterialCostSchemeItem.Rules.
	/// </summary>
	[PersistentlySerializable]
	[KnownType(typeof(MaterialCostMaterialCategoryRuleItem))]
	[KnownType(typeof(MaterialCostComponentRuleItem))]
	public abstract class MaterialCostRuleItem : MaterialDataSets.IHasID
	{
		private Guid _id;

		private Guid _materialCostCategoryId;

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
		public Guid MaterialCostCategoryID
		{
			get
			{
				return _materialCostCategoryId;
			}
			set
			{
				_materialCostCategoryId = value;
			}
		}
	}

	/// <summary>
	/// Only this rule kind carries a material category; GetReferencedMaterialCategoryIds finds it
	/// through IHasMaterialCategoriesID.
	/// </summary>
	[PersistentlySerializable]
	public sealed class MaterialCostMaterialCategoryRuleItem : MaterialCostRuleItem, MaterialDataSets.IHasMaterialCategoriesID
	{
		private Guid _materialCategoryId;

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
	}

	[PersistentlySerializable]
	public sealed class MaterialCostComponentRuleItem : MaterialCostRuleItem
	{
		private int _productType;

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
	}

	[PersistentlySerializable]
	public sealed class MaterialCostSchemeItem : BlockItem, MaterialDataSets.IHasID, MaterialDataSets.IHasName, MaterialDataSets.IHasDescription
	{
		private Guid _id;

		private string _schemeName;

		private string _description;

		private int _schemeType;

		private Guid _materialCostCategoryId;

		private MaterialCostRuleItem[] _rules = new MaterialCostRuleItem[] {};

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

		[System.Xml.Serialization.XmlAttribute]
		public Guid MaterialCostCategoryID
		{
			get
			{
				return _materialCostCategoryId;
			}
			set
			{
				_materialCostCategoryId = value;
			}
		}

		[System.Xml.Serialization.XmlArrayItem(ElementName = "MaterialCategoryRule", Type = typeof(MaterialCostMaterialCategoryRuleItem))]
		[System.Xml.Serialization.XmlArrayItem(ElementName = "ComponentRule", Type = typeof(MaterialCostComponentRuleItem))]
		public MaterialCostRuleItem[] Rules
		{
			get
			{
				return _rules;
			}
			set
			{
				_rules = value ?? new MaterialCostRuleItem[]{};
			}
		}

		public IEnumerable<Guid> GetReferencedMaterialCostCategoryIds()
		{
			// The scheme's own category is added alongside every rule's category. For rules {A,
			// Empty} and scheme category A, the result after removing Empty is {A}.
			var result = new HashSet<Guid>(_rules.Select(rule => rule.MaterialCostCategoryID)){this.MaterialCostCategoryID};

			result.Remove(Guid.Empty);

			return result;
		}

		public IEnumerable<Guid> GetReferencedMaterialCategoryIds()
		{
			// Component rules do not implement IHasMaterialCategoriesID and are skipped by OfType.
			var result = new HashSet<Guid>(
				_rules.OfType<MaterialDataSets.IHasMaterialCategoriesID>().Select(
					rule => rule.MaterialCategoriesID));

			result.Remove(Guid.Empty);

			return result;
		}
	}
}
