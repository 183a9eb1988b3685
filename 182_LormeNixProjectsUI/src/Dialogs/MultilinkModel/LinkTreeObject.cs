/*
 * Wraps an entity as a named node in a tree of link candidates, with child nodes, an optional link
 * parent and a role flag. The display color is derived rather than stored for linked nodes: a link
 * child shows its parent's color, and a copy child exposes the parent's color through
 * CopyChildColor. Changing the parent or role re-raises notifications for both color properties,
 * since neither has its own backing field to trigger them. MarkAsLinkOutsideOfProject sets a flag
 * and a warning text for the view.
 */
using System.Collections.Generic;
using System.Drawing;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System.Windows.Media;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Projects.Manager;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.Projects.UI.Dialogs.MultilinkModel
{
	public class LinkTreeObject : ObservableObject
	{
		private readonly BaseEntity _associatedEntity;
		private readonly bool _isStructure;
		private readonly string _name;
		private readonly List<LinkTreeObject> _children = new List<LinkTreeObject>();

		private LinkTreeObject _linkParent;
		private LinkTreeRole _linkRole;
		private System.Windows.Media.SolidColorBrush _displayColor = _blankColor;
		private bool _isLinkOutsideOfProject;
		private string _warningMessage = "";
		private bool? _clearStructure;
		private MgmtScheme _importPattern;
		private static SolidColorBrush _blankColor = new SolidColorBrush(Colors.White);

		public LinkTreeObject(BaseEntity associatedEntity, string name)
		{
			_associatedEntity = associatedEntity;
			// Fixed at construction, so IsStructure and ModelExists only ever see Structure
			// entities through this check.
			_isStructure = _associatedEntity is Structure;
			_name = name;
		}

		public bool IsStructure => _isStructure;
		public BaseEntity AssociatedEntity => _associatedEntity;

		public string Name => _name;

		public List<LinkTreeObject> Children => _children;

		public LinkTreeObject LinkParent
		{
			get => _linkParent;
			set
			{
				Set(ref _linkParent, value, "LinkParent");
				// DisplayColor and CopyChildColor both read _linkParent, so bindings must be told
				// they changed too.
				OnPropertyChanged(() => DisplayColor);
				OnPropertyChanged(() => CopyChildColor);
			}
		}

		public System.Windows.Media.SolidColorBrush DisplayColor
		{
			get
			{
				// Recurses up the parent chain: a link child whose parent is also a link child
				// takes the grandparent's color, stopping at the first node that is not a link
				// child or has no parent.
				if ((_linkRole == LinkTreeRole.LinkChild) && (_linkParent != null))
				{
					return _linkParent.DisplayColor;
				}

				return _displayColor;
			}
			set
			{
				// White is ignored, so assigning a white brush leaves the previous color in place.
				if (value.Color != System.Windows.Media.Colors.White)
				{
					Set(ref _displayColor, value, "DisplayColor");
				}
			}
		}

		public System.Windows.Media.SolidColorBrush CopyChildColor
		{
			get
			{
				// HasFlag means a role combining CopyChild with other flags still qualifies; this
				// expects a link parent whenever that flag is set.
				return _linkRole.HasFlag(LinkTreeRole.CopyChild) ? _linkParent.DisplayColor : _blankColor;
			}
		}

		public LinkTreeRole LinkRole
		{
			get => _linkRole;
			set
			{
				Set(ref _linkRole, value, "LinkRole");
				OnPropertyChanged(() => DisplayColor);
				OnPropertyChanged(() => CopyChildColor);
			}
		}

		public MgmtScheme ImportPattern
		{
			get => _importPattern;
			set
			{
				Set(ref _importPattern, value, "ImportPattern");
			}
		}

		/// <summary>
		/// True only for a structure whose saved time differs from default(DateTime); any other
		/// entity yields false.
		/// </summary>
		public bool ModelExists => _associatedEntity is Structure structure ? !structure.ModelSavedDateTime.Equals(new System.DateTime()) : false;

		public bool IsLinkOutsideOfProject => _isLinkOutsideOfProject;

		public string WarningMessage => _warningMessage;

		public void RefreshDisplayColor()
		{
			OnPropertyChanged(() => DisplayColor);
			OnPropertyChanged(() => CopyChildColor);
		}

		public void MarkAsLinkOutsideOfProject()
		{
			_isLinkOutsideOfProject = true;
			OnPropertyChanged(() => IsLinkOutsideOfProject);
			_warningMessage = Resource.MultilinkModelDialogTipInformation_ParentIsOutOfCurrentProject;
			OnPropertyChanged(() => WarningMessage);
		}

		public bool? ClearStructure
		{
			get => _clearStructure;
			set
			{
				_clearStructure = value;
			}
		}
	}
}
