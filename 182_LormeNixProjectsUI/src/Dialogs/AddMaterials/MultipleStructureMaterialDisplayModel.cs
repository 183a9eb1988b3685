/*
 * Base node of the multiple-structure materials tree, holding the state that every node shares.
 * The parent link and entity id are fixed at construction, while the name and the editing,
 * selection and expansion flags raise property change notifications through Set. Subclasses
 * override the child-related properties and ExpandOrCollapseAllNodes, which by default report no
 * children and do nothing.
 */
using System;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
	public abstract class MultipleStructureMaterialDisplayModel : ObservableObject
	{
		#region Fields

		/// <summary>
		/// Readonly, so a node cannot be moved to another parent; a new node has to be built
		/// instead.
		/// </summary>
		private readonly MultipleStructureMaterialDisplayModel _parent;

		private readonly Guid _entityId;
		private string _name;
		private bool _canEditName;
		private bool _isEditingName;
		private bool _isCreatedNew;
		private bool _isSelected;
		private bool _isExpanded;

		#endregion Fields

		#region Properties

		public MultipleStructureMaterialDisplayModel Parent
		{
			get
			{
				return _parent;
			}
		}

		public Guid EntityId
		{
			get { return _entityId; }
		}

		public string Name
		{
			get { return _name; }
			set
			{
				Set("Name", ref _name, value);
			}
		}

		public bool IsEditingName
		{
			get
			{
				return _isEditingName;
			}
			set
			{
				Set("IsEditingName", ref _isEditingName, value);
			}
		}

		public bool CanEditName
		{
			get
			{
				return _canEditName;
			}
			set
			{
				Set("CanEditName", ref _canEditName, value);
			}
		}

		public bool IsCreatedNew
		{
			get { return _isCreatedNew; }
			set
			{
				Set("IsCreatedNew", ref _isCreatedNew, value);
			}
		}

		public bool IsSelected
		{
			get
			{
				return _isSelected;
			}
			set
			{
				Set("IsSelected", ref _isSelected, value);
			}
		}

		/// <summary>
		/// These defaults describe a node without children or items.
		/// </summary>
		public virtual bool HasChildren
		{
			get
			{
				return false;
			}
		}

		public virtual bool HasAnyChildrenSelected
		{
			get
			{
				return false;
			}
		}

		public bool IsExpanded
		{
			get { return _isExpanded; }
			set
			{
				Set("IsExpanded", ref _isExpanded, value);
			}
		}

		public virtual bool HasAnyItems
		{
			get
			{
				return false;
			}
		}

		#endregion Properties

		#region Ctor

		public MultipleStructureMaterialDisplayModel(MultipleStructureMaterialDisplayModel parent, Guid entityId, string name, System.Boolean canEditName)
		{
			// Fields are assigned directly, so construction raises no change notifications.
			_parent = parent;
			_entityId = entityId;
			_name = name;
			_canEditName = canEditName;

		}

		#endregion Ctor

		#region Public Methods

		/// <summary>
		/// Has no effect unless a subclass overrides it.
		/// </summary>
		public virtual void ExpandOrCollapseAllNodes(bool isExpanding)
		{

		}
		#endregion Public Methods

	}
}
