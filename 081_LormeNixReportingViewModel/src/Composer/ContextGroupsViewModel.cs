/*
 * Keeps one ContextGroupEditor for each context group that has a block container on the
 * workspace's current page. The list is rebuilt from the composed report's stacked containers
 * whenever one of a fixed set of page or report properties changes. Each editor listens to its
 * containers: height and page changes become its own notifications, while a group boundary change
 * makes the parent rebuild every editor. Picking an editor selects its group properties in the
 * workspace.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

using LormeNix.Reporting.ComposerModel.Document;

namespace LormeNix.Reporting.ViewModel.Composer
{
	public class ContextGroupsViewModel : BaseViewModel
	{
		#region Class Data

		ObservableCollection<ContextGroupEditor> _groups;
		ComposerWorkspaceViewModel _workspace;
		object _currentEditor;

		#endregion

		#region Public Members

		public ICollection Groups
		{
			get { return _groups; }
		}

		public object CurrentEditor
		{
			get { return _currentEditor; }
			// This setter always leaves the field null. For an editor it selects the group in the
			// workspace and raises a change, so bindings read back null. Any other value clears
			// the workspace selection without a notification.
			set
			{
				ContextGroupEditor editor = value as ContextGroupEditor;

				if (editor != null)
				{
					_workspace.SelectedItem = editor.GroupProperties;
					_currentEditor = null; //prevent recusion
					OnNonEntityPropertyChanged("CurrentEditor");
				}
				else
				{
					_workspace.SelectedItem = null;
					_currentEditor = null;
				}
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Property names other than these five are ignored, so unrelated changes do not rebuild
		/// the editors.
		/// </summary>
		public void RequestInvalidateRequery(string propertyName)
		{
			if (propertyName == "PageCount" ||
				propertyName == "CurrentPage" ||
				propertyName == "PageNumbering" ||
				propertyName == "StackedBlocks" ||
				propertyName == "ComposedReport")
			{
				UpdateVisibleGroups();
			}
		}

		#endregion

		#region Constructors

		public ContextGroupsViewModel(ComposerWorkspaceViewModel workspaceViewModel)

		{
			_groups = new ObservableCollection<ContextGroupEditor>();
			_workspace = workspaceViewModel;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Walks the stacked containers in order. A group opens at a container with IsGroupStart,
		/// or whenever no group is open, and closes after one with IsGroupEnd. The first container
		/// of an open group that is on the current page adds that group's editor. Example for page
		/// 2: A(start, page 1), B(page 2), C(end, page 2), D(page 2), E(page 2). This yields one
		/// editor for A's group, added at B, and one for D's group, added at D; E stays in D's
		/// group.
		/// </summary>
		void UpdateVisibleGroups()
		{
			DisposeOfCurrentGroups();

			LormeNix.Reporting.ComposerModel.ComposedReport composedReport = _workspace.ComposerMainViewModel.ComposedReport;

			if (composedReport != null)
			{
				ComposedReportPart reportBody = composedReport.Body;
				ContextGroup lastGroup = null;
				bool isStartFound = false;
				int currentPage = _workspace.CurrentPage;

				foreach (ReportBlockContainer container in reportBody.StackedContainers)
				{
					if (lastGroup == null || container.IsGroupStart)
					{
						lastGroup = container.GroupProperties;
						isStartFound = false;
					}

					if (container.PageNumber == currentPage && !isStartFound)
					{
						ContextGroupEditor editor = new ContextGroupEditor(this, lastGroup, currentPage);
						_groups.Add(editor);
						isStartFound = true;
					}

					if (container.IsGroupEnd)
					{
						lastGroup = null;
						isStartFound = false;
					}
				}
			}

			OnNonEntityPropertyChanged("Groups");
		}

		/// <summary>
		/// Each editor is detached before the clear, so containers stop calling back into discarded
		/// editors and triggering further rebuilds.
		/// </summary>
		void DisposeOfCurrentGroups()
		{
			foreach (ContextGroupEditor editor in _groups)
			{
				editor.Detach();
			}

			_groups.Clear();
		}

		#endregion

		#region ContextGroupEditor

		class ContextGroupEditor : INotifyPropertyChanged
		{
			#region Class Data

			private int _currentPage;
			private ContextGroup _contextGroup;
			private ContextGroupsViewModel _parent;
			private List<ReportBlockContainer> _groupedContainers;

			#endregion

			#region Public Members

			public ContextGroup GroupProperties
			{
				get { return _contextGroup; }
			}

			public bool IsVisible
			{
				get { return _groupedContainers.Count > 0 && _groupedContainers[0].IsGroupStart; }
			}

			/// <summary>
			/// Example: containers of height 20 on page 1 and 30 and 15 on page 2 give 45 when the
			/// current page is 2.
			/// </summary>
			public double PhysicalHeight
			{
				get
				{
					double result = 0;

					foreach (ReportBlockContainer container in _groupedContainers)
					{
						// Only count the height of the blocks that are on the current page
						if (container.PageNumber == _currentPage)
						{
							result += container.PhysicalHeight;
						}
					}

					return result;
				}
			}

			/// <summary>
			/// This and HasBlocksOnNextPage look only at the ends of the gathered list: the first
			/// container before the current page, or the last one after it. An empty list gives
			/// false.
			/// </summary>
			public bool HasBlocksOnPreviousPage
			{
				get
				{
					bool result = false;

					if (_groupedContainers.Count > 0)
					{
						result = _groupedContainers[0].PageNumber < _currentPage;
					}

					return result;
				}
			}

			public bool HasBlocksOnNextPage
			{
				get
				{
					bool result = false;
					int lastItem = _groupedContainers.Count - 1;

					if (lastItem >= 0)
					{
						result = _groupedContainers[lastItem].PageNumber > _currentPage;
					}

					return result;
				}
			}

			#endregion

			#region INotifyPropertyChanged Members

			public event PropertyChangedEventHandler PropertyChanged;

			#endregion

			#region Public Methods

			/// <summary>
			/// Gathers containers starting at the group's own container. It stops at the first
			/// IsGroupEnd, which is included, or just before the next IsGroupStart. If that
			/// container is not found in its report part, the editor stays empty. Every gathered
			/// container is subscribed to and is released only by Detach.
			/// </summary>
			public ContextGroupEditor(ContextGroupsViewModel parent, ContextGroup contextGroup, int currentPage)
			{
				_parent = parent;
				_currentPage = currentPage;
				_contextGroup = contextGroup;
				_groupedContainers = new List<ReportBlockContainer>();

				ReportBlockContainer firstBlockContainer = ReportBlockContainer.GetBlockContainer(contextGroup);
				ComposerCollection<ReportBlockContainer> allContainers = ComposedReportPart.GetReportPart(firstBlockContainer).StackedContainers;
				int index = allContainers.IndexOf(firstBlockContainer);

				if (index >= 0)
				{
					for (int i = index; i < allContainers.Count; i++)
					{
						ReportBlockContainer container = allContainers[i];

						//we can only contain matching start and end pairs
						if (i > index && container.IsGroupStart)
							break;

						if (!firstBlockContainer.IsGroupStart)
						{
							container.InternalVerifyGroupStatus();
						}

						_groupedContainers.Add(container);
						container.PropertyChanged += OnBlockContainerPropertyChanged;

						if (container.IsGroupEnd)
							break;
					}
				}
			}

			#endregion

			#region Private Methods

			/// <summary>
			/// A PageNumber change can move heights on or off the current page and shift the page
			/// span, so all three values are renewed. A boundary change alters which containers
			/// form each group, so the parent rebuilds every editor, which detaches this one.
			/// </summary>
			private void OnBlockContainerPropertyChanged(object sender, PropertyChangedEventArgs e)
			{
				if (e.PropertyName == "PhysicalHeight")
				{
					OnPropertyChanged("PhysicalHeight");
				}
				else if (e.PropertyName == "PageNumber")
				{
					OnPropertyChanged("PhysicalHeight");
					OnPropertyChanged("HasBlocksOnPreviousPage");
					OnPropertyChanged("HasBlocksOnNextPage");
				}
				else if (e.PropertyName == "IsGroupStart" ||
						 e.PropertyName == "IsGroupEnd")
				{
					_parent.UpdateVisibleGroups();
					_parent._workspace.RefreshPropertyStates();
				}
			}

			public void Detach()
			{
				foreach (ReportBlockContainer container in _groupedContainers)
				{
					container.PropertyChanged -= OnBlockContainerPropertyChanged;
				}
			}

			#endregion

			#region Private

			private void OnPropertyChanged(string propertyName)
			{
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}

			#endregion
		}

		#endregion
	}
}
