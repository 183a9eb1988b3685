using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities.Serialization;
using System.Runtime.Serialization;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	/// <summary>
	/// KnownType lists the concrete rule types for data-contract serialization. A new subclass must
	/// be registered both here and in the XmlArrayItem list on
	/// AccumulationSchemeItem.AccumulationRules.
	/// </summary>
	[PersistentlySerializable]
	[KnownType(typeof(RangeAccumulationRuleItem))]
	[KnownType(typeof(RandomLengthAccumulationRuleItem))]
	[KnownType(typeof(TotalLinearFootageAccumulationRuleItem))]
	[KnownType(typeof(StockLengthOptimizationAccumulationRuleItem))]
	public abstract class AccumulationRuleItem : MaterialDataSets.IHasID, MaterialDataSets.IHasName
	{
		private Guid _id;

		private string _name;

		private Guid _parentSchemeID;

		/// <summary>
		/// Never null: the setter below replaces null with an empty array, so GetMaterialIds can
		/// SelectMany over it safely.
		/// </summary>
		private Guid[] _materials = new Guid[]{};

		private int _ruleType;

		[System.Xml.Serialization.XmlAttribute]
		public Guid ParentSchemeId
		{
			get
			{
				return _parentSchemeID;
			}
			set
			{
				_parentSchemeID = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public int RuleType
		{
			get
			{
				return _ruleType;
			}
			set
			{
				_ruleType = value;
			}
		}

		/// <summary>
		/// Guid[] as an XML attribute is written as one space-separated list of values.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public Guid[] RuleMaterials
		{
			get
			{
				return _materials;
			}
			set
			{
				_materials = value ?? new Guid[]{};
			}
		}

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
				return _name;
			}
			set
			{
				_name = value;
			}
		}
	}

	#region Range

	/// <summary>
	/// A range rule applies to lengths between From and To and yields ResultingLength. Its
	/// FormulaId is collected by GetFormulaIds, where Guid.Empty means none.
	/// </summary>
	[PersistentlySerializable]
	public sealed class RangeAccumulationRuleItem : AccumulationRuleItem
	{
		private double _from;

		private double _to;

		private Guid _formulaId;

		private double _resultingLength;

		private int _wastageType;

		private double _wastageValue;

		[System.Xml.Serialization.XmlAttribute]
		public double From
		{
			get
			{
				return _from;
			}
			set
			{
				_from = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public double To
		{
			get
			{
				return _to;
			}
			set
			{
				_to = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public Guid FormulaId
		{
			get
			{
				return _formulaId;
			}
			set
			{
				_formulaId = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public double ResultingLength
		{
			get
			{
				return _resultingLength;
			}
			set
			{
				_resultingLength = value;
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
		public double WastageValue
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
	
	#endregion

	#region RandomLength

	/// <summary>
	/// One length entry of a random-length rule; Percentage is a byte, so values are limited to
	/// 0–255.
	/// </summary>
	[PersistentlySerializable]
	public sealed class RandomLengthAccumulationRuleMemberItem : MaterialDataSets.IHasID
	{
		private Guid _id;

		private Guid _parentRuleID;

		private double _length;

		private byte _percentage;

		private bool _isDefault;

		private int _wastageType;

		private double _wastageValue;

		[System.Xml.Serialization.XmlAttribute]
		public Guid ParentRuleId
		{
			get
			{
				return _parentRuleID;
			}
			set
			{
				_parentRuleID = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public double Length
		{
			get
			{
				return _length;
			}
			set
			{
				_length = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public byte Percentage
		{
			get
			{
				return _percentage;
			}
			set
			{
				_percentage = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public bool IsDefault
		{
			get
			{
				return _isDefault;
			}
			set
			{
				_isDefault = value;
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
		public double WastageValue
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

        /// <summary>
        /// ID has no XmlAttribute, so XmlSerializer writes it as a child element rather than an
        /// attribute.
        /// </summary>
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
	public sealed class RandomLengthAccumulationRuleItem : AccumulationRuleItem
	{
		private RandomLengthAccumulationRuleMemberItem[] _members = new RandomLengthAccumulationRuleMemberItem[] {};

		[System.Xml.Serialization.XmlArrayItem("RandomLengthAccumulationRuleMember")]
		public RandomLengthAccumulationRuleMemberItem[] Members
		{
			get
			{
				return _members;
			}
			set
			{		
				// Null from deserialization becomes an empty array so enumeration of members never
				// fails.
				_members = value ?? new RandomLengthAccumulationRuleMemberItem[]{};
			}
		}
	}
	#endregion

	#region Tlf

	/// <summary>
	/// These rule kinds carry no settings beyond the base class; the type itself selects the
	/// behaviour and the XML element name.
	/// </summary>
	[PersistentlySerializable]
	public sealed class TotalLinearFootageAccumulationRuleItem : AccumulationRuleItem
	{ }
	#endregion

	#region StockLengthOptimization

	[PersistentlySerializable]
	public sealed class StockLengthOptimizationAccumulationRuleItem : AccumulationRuleItem
	{ }
	#endregion

	#region AccumulationScheme

	[PersistentlySerializable]
	public sealed class AccumulationSchemeItem : BlockItem, MaterialDataSets.IHasID, MaterialDataSets.IHasName, MaterialDataSets.IHasDescription
	{
		private Guid _id;

		private string _name;

		private string _description;

		private AccumulationRuleItem[] _accumulationRules = new AccumulationRuleItem[] {};

		/// <summary>
		/// The element name chosen here decides which subclass XmlSerializer creates when reading;
		/// renaming one breaks reading of existing data.
		/// </summary>
		[System.Xml.Serialization.XmlArrayItem(ElementName = "RangeAccumulationRule", Type = typeof(RangeAccumulationRuleItem))]
		[System.Xml.Serialization.XmlArrayItem(ElementName = "RandomLengthAccumulationRule", Type = typeof(RandomLengthAccumulationRuleItem))]
		[System.Xml.Serialization.XmlArrayItem(ElementName = "TotalLinearFootageAccumulationRule", Type = typeof(TotalLinearFootageAccumulationRuleItem))]
		[System.Xml.Serialization.XmlArrayItem(ElementName = "StockLengthOptimizationAccumulationRule", Type = typeof(StockLengthOptimizationAccumulationRuleItem))]
		public AccumulationRuleItem[] AccumulationRules
		{
			get
			{
				return _accumulationRules;
			}
			set
			{
				_accumulationRules = value ?? new AccumulationRuleItem[] {};
			}
		}

        /// <summary>
        /// ID and Name carry no XmlAttribute and are serialized as elements, unlike Descr and the
        /// other schemes' IDs.
        /// </summary>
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

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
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
				// Null becomes String.Empty here, whereas the wastage and cost schemes keep null.
				_description = value ?? String.Empty;
			}
		}

		public IEnumerable<Guid> GetMaterialIds()
		{
			// Includes Guid.Empty if present; duplicates across rules collapse into one entry.
			return new HashSet<Guid>(
				_accumulationRules.OfType<AccumulationRuleItem>().SelectMany(
					rule => rule.RuleMaterials));
		}

		public IEnumerable<Guid> GetFormulaIds()
		{
			var result = new HashSet<Guid>(
				_accumulationRules.OfType<RangeAccumulationRuleItem>().Select(
					rule => rule.FormulaId));

			// Range rules without a formula hold Guid.Empty, which is not a real reference and is
			// removed.
			result.Remove(Guid.Empty);

			return result;
		}
	}
	#endregion
}
