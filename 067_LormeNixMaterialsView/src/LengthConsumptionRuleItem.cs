/*
 * Wraps one length consumption-rule handle for editing, where each setter writes through to the
 * handle and then signals the change. Selections that are shown as objects (application category
 * node, wastage, stock and cost type, material category) are kept in fields and mirrored to the
 * handle as an id or enum. Plain numbers and flags are read from and written to the handle
 * directly. The constructor resolves the handle's stored ids and enums into those objects once,
 * using the given material-category collection and application-category tree.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.View
{
	public class LengthConsumptionRuleItem : HandleBase
	{
		private readonly LengthConsumptionRuleHandle _rule;

		private ApplicationCategoryNode _applicationCategory;

		private WastageType _wastageType;

		private MaterialCategoryHandle _materialCategory;

		private StockType _stockType;

		private CostType _costType;

		public LengthConsumptionRuleHandle Rule => _rule;

		public ApplicationCategoryNode ApplicationCategory
		{
			get
			{
				return _applicationCategory;
			}
			set
			{
				if (value != _applicationCategory)
				{
					_applicationCategory = value;
					// Only the node's handle id goes onto the rule; the node itself stays in the
					// field for display.
					_rule.ApplicationID = _applicationCategory.Handle.Id;
					OnPropertyChanged("ApplicationCategory");
				}
			}
		}

		public WastageType WastageType
		{
			get
			{
				return _wastageType;
			}
			set
			{
				if (value != _wastageType)
				{
					_wastageType = value;
					_rule.WastageType = _wastageType.WastageTypeEnum;
					OnPropertyChanged("WastageType");
					// The tuple's getter reads WastageType, so it is signalled as changed too.
					OnPropertyChanged("WastageValueTuple");
				}
			}
		}

		public float WastageValue
		{
			get
			{
				return _rule.WastageValue;
			}
			set
			{
				if (value != _rule.WastageValue)
				{
					_rule.WastageValue = value;
					OnPropertyChanged("WastageValue");
					OnPropertyChanged("WastageValueTuple");
				}
			}
		}

		public bool IsObsolete
		{
			get
			{
				return _rule.IsObsolete;
			}
			set
			{
				if (value != _rule.IsObsolete)
				{
					_rule.IsObsolete = value;
					OnPropertyChanged("IsObsolete");
				}
			}
		}

		public Guid EntityTypeSubGroupID
		{
			get
			{
				return _rule.EntityTypeSubGroupID;
			}
			set
			{
				if (value != _rule.EntityTypeSubGroupID)
				{
					_rule.EntityTypeSubGroupID = value;
					OnPropertyChanged("EntityTypeSubGroupID");
				}
			}
		}

		public short EntityTypeMember
		{
			get
			{
				return _rule.EntityTypeMember;
			}
			set
			{
				if (value != EntityTypeMember)
				{
					_rule.EntityTypeMember = value;
					OnPropertyChanged("EntityTypeMember");
				}
			}
		}

		public MaterialCategoryHandle MaterialCategory
		{
			get
			{
				return _materialCategory;
			}
			set
			{
				// A null category is ignored, so the previous selection and its id on the rule
				// stay in place.
				if (value != _materialCategory && value != null)
				{
					_materialCategory = value;
					_rule.MaterialCategoryID = _materialCategory.Id;
					OnPropertyChanged("MaterialCategory");
				}
			}
		}

		public float MaxLength
		{
			get
			{
				return _rule.MaxLength;
			}
			set
			{
				if (value != _rule.MaxLength)
				{
					_rule.MaxLength = value;
					OnPropertyChanged("MaxLength");
				}
			}
		}

		public StockType StockType
		{
			get
			{
				return _stockType;
			}
			set
			{
				if (value != _stockType)
				{
					_stockType = value;
					_rule.StockType = _stockType.StockTypeEnum;
					OnPropertyChanged("StockType");
					OnPropertyChanged("StockValueTuple");
				}
			}
		}

		public float StockValue
		{
			get
			{
				return _rule.StockValue;
			}
			set
			{
				if (value != _rule.StockValue)
				{
					_rule.StockValue = value;
					OnPropertyChanged("StockValue");
					OnPropertyChanged("StockValueTuple");
				}
			}
		}

		public CostType CostType
		{
			get
			{
				return _costType;
			}
			set
			{
				if (value != _costType)
				{
					_costType = value;
					_rule.CostType = _costType.CostTypeEnum;
					OnPropertyChanged("CostType");
				}
			}
		}

		/// <summary>
		/// Pairs the value with its wastage type; the setter applies only Item1, so the type cannot
		/// be changed through the tuple.
		/// </summary>
		public Tuple<float, WastageType> WastageValueTuple
		{
			get
			{
				return new Tuple<float, WastageType>(WastageValue, WastageType);
			}
			set
			{
				WastageValue = value.Item1;
			}
		}

		public Tuple<float, StockType> StockValueTuple
		{
			get
			{
				return new Tuple<float, StockType>(StockValue, StockType);
			}
			set
			{
				StockValue = value.Item1;
			}
		}

		public LengthConsumptionRuleItem(LengthConsumptionRuleHandle rule, MaterialCategoryCollection materialCategories, IEnumerable<ApplicationCategoryNode> applicationCategoryTree)
		{
			_rule = rule;
			// An empty id means no application category and skips the tree search; an id not found
			// in the tree also leaves the field null.
			_applicationCategory = ((_rule.ApplicationID == Guid.Empty) ? null : FindApplicationCategory(_rule.ApplicationID, applicationCategoryTree));
			_wastageType = LormeNix.Materials.View.WastageType.FromEnum(_rule.WastageType);
			_materialCategory = materialCategories.Find(_rule.MaterialCategoryID);
			_stockType = LormeNix.Materials.View.StockType.FromEnum(_rule.StockType);
			// Enums become their singleton objects, so the later setter checks compare against
			// these same instances.
			_costType = LormeNix.Materials.View.CostType.FromEnum(_rule.CostType);
		}

		/// <summary>
		/// Depth-first, pre-order search in which each node is tested before its children and the
		/// first match wins. For example, if the id is on a child of the second root, the first
		/// root's whole subtree is searched before it. Returns null when no node in the tree has
		/// the id.
		/// </summary>
		private ApplicationCategoryNode FindApplicationCategory(Guid id, IEnumerable<ApplicationCategoryNode> nodes)
		{
			foreach (ApplicationCategoryNode node in nodes)
			{
				if (node.Handle.Id == id)
				{
					return node;
				}
				ApplicationCategoryNode applicationCategoryNode = FindApplicationCategory(id, node.Children);
				if (applicationCategoryNode != null)
				{
					return applicationCategoryNode;
				}
			}
			return null;
		}
	}
}
