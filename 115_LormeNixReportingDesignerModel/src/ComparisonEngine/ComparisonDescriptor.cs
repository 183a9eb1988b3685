/*
 * Builds and drives a tree of comparison nodes in which each node is paired, through BaseMapping,
 * with its counterpart on the other side of a report comparison. UI state written on one side
 * (selection, expansion, visibility, mergeability, merge action, merged flag) is mirrored onto the
 * counterpart. Label numbers the tree in pre-order so that GetByIndex and the next/previous
 * searches can walk it. Merging resolves a root and a corrected document path in the target
 * report, records the change for undo/redo, then hands off to DoMerge in a subclass. The nested
 * writer flattens the tree into one indented FlowDocument whose differing text runs are collected
 * for the caller.
 */
using BaseObservable = LormeNix.Reporting.SystemHelper.BaseObservable;
using FlowDocumentHelper = LormeNix.Reporting.SystemHelper.FlowDocumentHelper;
using ReportDesignerSettings = LormeNix.Reporting.Helper.ReportDesignerSettings;
using ReportingResourceHelper = LormeNix.Reporting.Resources.ReportingResourceHelper;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace LormeNix.Reporting.DesignerModel.ComparisonEngine
{
	/// <summary>
	/// Abstract node of the comparison tree; subclasses supply the name, rich text content,
	/// document path and merge behaviour, and the generic subclass below supplies BaseMapping.
	/// </summary>
	public abstract class ComparisonDescriptor : BaseObservable
	{
		private const int _richTextIndentSize = 4;

		private ComparisonDescriptor _parent;
		private List<ComparisonDescriptor> _children;
		/// <summary>
		/// Zero for a root; AddChild sets each child to its parent's depth plus one, and the rich
		/// text indent is taken from it.
		/// </summary>
		private int _depth;
		/// <summary>
		/// Pre-order number assigned by Label; GetByIndex relies on it.
		/// </summary>
		private int _index;
		private string _path;
		/// <summary>
		/// Backslash-joined indices from the root down to this node, for example "0\1\2".
		/// </summary>
		private string _fullPath;
		private FontWeight _fontWeight;
		protected bool _isDifference;
		private bool _isVisible = true;
		private bool _isSelected;
		private bool _isExpanded;
		private bool _canMerge;
		private MergeAction _mergeAction;
		private string _toolTip;
		private bool _isMerged;
		private bool _reflectMapping;
		protected string _documentPath;
		protected BaseDesignItem _documentPathRoot;
		/// <summary>
		/// Set after InitialiseDocumentPath returns, so both DocumentPath and DocumentPathRoot
		/// trigger the initialisation at most once between them.
		/// </summary>
		private bool _documentPathInitialised;
		private VisualDesignItem _selectableItem;

		protected abstract string NameCore
		{
			get;
		}

		public ComparisonDescriptor(FontWeight fontWeight)
		{
			_depth = 0;
			_fontWeight = fontWeight;
			_isExpanded = true;
		}

		public ComparisonDescriptor Parent
		{
			get
			{
				return _parent;
			}
		}

		public IReadOnlyList<ComparisonDescriptor> Children
		{
			get
			{
				return _children;
			}
		}

		public int Index
		{
			get
			{
				return _index;
			}
		}

		public int Depth
		{
			get
			{
				return _depth;
			}
		}

		public string Path
		{
			get
			{
				return _path;
			}
		}

		public string FullPath
		{
			get
			{
				return _fullPath;
			}
		}

		protected virtual string FullNameCore
		{
			get
			{
				return NameCore;
			}
		}

		protected virtual string TypeNameCore
		{
			get
			{
				return null;
			}
		}

		protected internal virtual string DisplayValueCore
		{
			get
			{
				return string.Empty;
			}
			set
			{
				// Intentionally do nothing, this is not settable
			}
		}

		public virtual string Name
		{
			get
			{
				// While ReflectMapping is true, this and the three properties below show the
				// counterpart's values instead of this node's own.
				return (ReflectMapping) ? BaseMapping.NameCore : NameCore;
			}
		}

		public string FullName
		{
			get
			{
				return (ReflectMapping) ? BaseMapping.FullNameCore : FullNameCore;
			}
		}

		public string TypeName
		{
			get
			{
				return (ReflectMapping) ? BaseMapping.TypeNameCore : TypeNameCore;
			}
		}

		public string DisplayValue
		{
			get
			{
				return (ReflectMapping) ? BaseMapping.DisplayValueCore : DisplayValueCore;
			}
		}

		public virtual object Value
		{
			get
			{
				return null;
			}
			protected set
			{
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
				// The counterpart is updated only when this node's value actually changed, per
				// UpdateProperty's result.
				if (UpdateProperty(nameof(IsSelected), ref _isSelected, value))
				{
					BaseMapping.IsSelected = value;
				}
			}
		}

		public bool IsExpanded
		{
			get
			{
				return _isExpanded;
			}
			set
			{
				// Expanding or collapsing a visible node shows or hides its children, and each
				// child's IsVisible setter carries the change further down through its own
				// expanded children.
				if (UpdateProperty(nameof(IsExpanded), ref _isExpanded, value))
				{
					BaseMapping.IsExpanded = value;

					if (_isVisible && Children != null)
					{
						foreach (ComparisonDescriptor child in Children)
						{
							child.IsVisible = value;
						}
					}
				}
			}
		}

		public bool IsVisible
		{
			get
			{
				return _isVisible;
			}
			set
			{
				// Showing a node reveals its children only if it is expanded, so a collapsed
				// subtree stays hidden when its parent becomes visible again.
				if (UpdateProperty(nameof(IsVisible), ref _isVisible, value))
				{
					BaseMapping.IsVisible = value;

					if (_isExpanded && Children != null)
					{
						foreach (ComparisonDescriptor child in Children)
						{
							child.IsVisible = value;
						}
					}
				}
			}
		}

		public bool IsDifference
		{
			get
			{
				return _isDifference;
			}
			set
			{
				UpdateProperty(nameof(IsDifference), ref _isDifference, value);
			}
		}

		public bool IsOrphan
		{
			get
			{
				// An orphan has an empty counterpart, so it exists only on this side.
				return BaseMapping.IsEmpty;
			}
		}

		public bool IsNonMatch
		{
			get
			{
				// True when either side is empty, that is, the node has no real match.
				return IsEmpty || BaseMapping.IsEmpty;
			}
		}

		public abstract ComparisonDescriptor BaseMapping
		{
			get;
		}

		public abstract bool IsEmpty
		{
			get;
		}

		public FontWeight FontWeight
		{
			get
			{
				return _fontWeight;
			}
		}

		public virtual int DisplayValueLineCount
		{
			get
			{
				return 1;
			}
		}

		public string MergeTypeName
		{
			get
			{
				// For an empty node the merge name and type come from the counterpart, the item
				// that would be inserted.
				return (!IsEmpty) ? TypeNameCore : BaseMapping.TypeNameCore;
			}
		}

		public string MergeName
		{
			get
			{
				return (!IsEmpty) ? NameCore : BaseMapping.NameCore;
			}
		}

		public bool CanMerge
		{
			get
			{
				return _canMerge;
			}
			private set
			{
				if (UpdateProperty(nameof(CanMerge), ref _canMerge, value))
				{
					BaseMapping.CanMerge = value;
				}
			}
		}

		public MergeAction MergeAction
		{
			get
			{
				return _mergeAction;
			}
			set
			{
				if (UpdateProperty(nameof(MergeAction), ref _mergeAction, value))
				{
					BaseMapping.MergeAction = value;
				}
			}
		}

		public string ToolTip
		{
			get
			{
				// Built on first read and kept, as nothing shown here clears the cached value.
				if (_toolTip == null)
				{
					_toolTip = BuildMergeToolTip();
				}
				return _toolTip;
			}
		}

		public bool IsMerged
		{
			get
			{
				return _isMerged;
			}
			internal set
			{
				if (UpdateProperty(nameof(IsMerged), ref _isMerged, value))
				{
					// Only the node whose counterpart still holds the other value when the change
					// arrives switches to showing the counterpart; the counterpart then sees this
					// side already matching and keeps its own display.
					if (BaseMapping.IsMerged != value)
					{
						ReflectMapping = value;
					}

					BaseMapping.IsMerged = value;
				}
			}
		}

		public bool ReflectMapping
		{
			get
			{
				return _reflectMapping;
			}
			private set
			{
				if (UpdateProperty(nameof(ReflectMapping), ref _reflectMapping, value))
				{
					OnPropertyChanged(nameof(Name));
					OnPropertyChanged(nameof(FullName));
					OnPropertyChanged(nameof(TypeName));
					OnPropertyChanged(nameof(DisplayValue));
				}
			}
		}

		internal string DocumentPath
		{
			get
			{
				// InitialiseDocumentPath in the subclass fills _documentPath and
				// _documentPathRoot.
				if (!_documentPathInitialised)
				{
					InitialiseDocumentPath();
					_documentPathInitialised = true;
				}
				return _documentPath;
			}
		}

		internal BaseDesignItem DocumentPathRoot
		{
			get
			{
				if (!_documentPathInitialised)
				{
					InitialiseDocumentPath();
					_documentPathInitialised = true;
				}
				return _documentPathRoot;
			}
		}

		protected VisualDesignItem SelectableItem
		{
			get
			{
				return _selectableItem;
			}
			set
			{
				// Assigning the same item again does nothing, which also keeps the write to the
				// counterpart from repeating.
				if (_selectableItem != value)
				{
					_selectableItem = value;
					BaseMapping.SelectableItem = value;
				}
			}
		}
		
		/// <summary>
		/// Attaches the child and fixes its depth; indices and paths stay unset until Label is run
		/// again on the tree.
		/// </summary>
		internal void AddChild(ComparisonDescriptor child)
		{
			if (_children == null)
			{
				_children = new List<ComparisonDescriptor>();
			}

			_children.Add(child);
			child._parent = this;
			child._depth = _depth + 1;
		}

		internal void Label()
		{
			int index = 0;
			// The shared counter runs across the whole subtree, so numbering is pre-order from
			// this node, which gets zero.
			Label(new List<int>(), ref index);
		}

		/// <summary>
		/// With pre-order numbers the wanted index lies in the last child whose index is not
		/// greater than it. Example: children numbered 1 and 3, looking for 2: child 3 is skipped
		/// and child 1 is searched. Returns null when the index matches nothing on that path.
		/// </summary>
		internal ComparisonDescriptor GetByIndex(int index)
		{
			if (_index == index)
			{
				return this;
			}

			if (_children != null)
			{
				for (int i = _children.Count - 1; i >= 0; i--)
				{
					if (_children[i].Index <= index)
					{
						return _children[i].GetByIndex(index);
					}
				}
			}

			return null;
		}

		internal bool TryGetNext<T>(Predicate<T> predicate, out T descriptor)
			where T : ComparisonDescriptor
		{
			// A null child item makes IndexOf return -1, so the search starts with this node's
			// first child; this node itself is not tested.
			return TryGetNext(predicate, null, out descriptor);
		}

		/// <summary>
		/// Walks backwards in pre-order: earlier siblings' subtrees deepest-last first, then the
		/// parent, then whatever precedes the parent. A root has nothing before it and returns
		/// false.
		/// </summary>
		internal bool TryGetPrevious<T>(Predicate<T> predicate, out T descriptor)
			where T : ComparisonDescriptor
		{
			if (_parent != null)
			{
				for (int i = _parent._children.IndexOf(this) - 1; i >= 0; i--)
				{
					if (_parent._children[i].SearchChildrenReverse(predicate, out descriptor))
					{
						return true;
					}
				}

				T parentDescriptor = _parent as T;
				if (parentDescriptor != null && predicate(parentDescriptor))
				{
					descriptor = parentDescriptor;
					return true;
				}

				return _parent.TryGetPrevious(predicate, out descriptor);
			}
			else
			{
				descriptor = null;
				return false;
			}
		}

		/// <summary>
		/// Writes this node and its whole subtree into a single document; the differences list
		/// holds the runs drawn as differences.
		/// </summary>
		internal FlowDocument WriteRichText(out List<Run> differences)
		{
			ComparisonRichTextWriter writer = new ComparisonRichTextWriter();
			WriteRichText(writer);

			return writer.GetDocument(out differences);
		}

		internal static void ApplyRichTextSettings(FlowDocument document)
		{
			ComparisonRichTextWriter.ApplyRichTextSettings(document);
		}

		protected abstract void WriteRichTextContent(ComparisonRichTextWriter writer, string indent);

		/// <summary>
		/// An empty side means the item exists only in the other report and is inserted, an orphan
		/// with no mapping is removed, and anything matched on both sides is overwritten.
		/// </summary>
		internal void InitialiseMergeActions()
		{
			if (IsEmpty)
			{
				MergeAction = MergeAction.Insert;
			}
			else if (IsOrphan)
			{
				MergeAction = MergeAction.Delete;
			}
			else
			{
				MergeAction = MergeAction.Overwrite;
			}

			if (Children != null)
			{
				// Parents are assigned before their children, and each node is decided only by its
				// own emptiness and its counterpart's.
				foreach (ComparisonDescriptor child in Children)
				{
					child.InitialiseMergeActions();
				}
			}
		}

		internal void RefreshMergeability()
		{
			// Children are refreshed first, so a subclass's CalculateMergeability can read their
			// up-to-date CanMerge.
			if (Children != null)
			{
				foreach (ComparisonDescriptor child in Children)
				{
					child.RefreshMergeability();
				}
			}

			// Clears any item left from an earlier pass on both sides before mergeability is
			// recalculated.
			SelectableItem = null;
			// A merged node can never be merged again.
			CanMerge = !IsMerged && CalculateMergeability();
		}

		internal virtual List<string> Merge(DesignReport targetReport, IUiState uiState, DocumentUpdateResult result)
		{
			List<string> errors = new List<string>();
			// All changes of this merge share one undo/redo record, which is closed when the
			// context is disposed even if DoMerge throws.
			using (IDocumentChangeContext context = GetChangeContext(targetReport, uiState, BuildMergeUndoRedoDescription()))
			{
				Merge(targetReport, context, result, errors);
			}

			return errors;
		}

		/// <summary>
		/// Each failure adds one localised message and stops early; DoMerge runs only when a target
		/// was found and change recording succeeded.
		/// </summary>
		internal void Merge(DesignReport targetReport, IDocumentChangeContext context, DocumentUpdateResult result, List<string> errors)
		{
			MergeTarget target;
			if (!TryGetTarget(targetReport, out target))
			{
				errors.Add(ReportingResourceHelper.GetResourceString("DesignerModel_Merge_TargetNotFoundError"));
				return;
			}

			if (!target.RecordChanges(context, result))
			{
				errors.Add(ReportingResourceHelper.GetResourceString("DesignerModel_Merge_UndoRedoError"));
				return;
			}

			DoMerge(target, errors);
		}

		internal abstract bool IsValidTarget(MergeTarget target);
		internal abstract void DoMerge(MergeTarget target, List<string> errors);
		internal bool TryGetTarget(DesignReport targetReport, out MergeTarget target)
		{
			target = null;

			BaseDesignItem targetRoot;
			if (TryGetTargetRoot(targetReport, out targetRoot))
			{
				string documentPath;
				// Existing items are reached by correcting this node's own path, while inserts
				// build a path under the parent's corrected path.
				if (MergeAction != MergeAction.Insert)
				{
					if (TryBuildCorrectedDocumentPath(out documentPath))
					{
						target = new MergeTarget(targetReport, targetRoot, documentPath);
					}
				}
				else if (TryBuildInsertDocumentPath(targetReport, out documentPath))
				{
					target = new MergeTarget(targetReport, targetRoot, documentPath);
				}

				if (target != null)
				{
					// The subclass gets the final say on whether the resolved target is usable.
					return IsValidTarget(target);
				}
			}
			return false;
		}

		/// <summary>
		/// Hands the item over once and clears it here, so a second call returns false until it is
		/// set again; the counterpart's copy is left as it is.
		/// </summary>
		internal bool TryGetSelectableItem(out VisualDesignItem selectableItem)
		{
			selectableItem = _selectableItem;
			_selectableItem = null;
			// The report itself counts even when it is not selectable.
			return selectableItem != null && (selectableItem.IsSelectable || selectableItem is DesignReport);
		}

		protected virtual bool TryBuildInsertDocumentPath(DesignReport targetReport, out string insertDocumentPath)
		{
			string correctedDocumentPath;
			// Corrects the parent's path in the target, then combines it with the counterpart's
			// path and the counterpart's parent's path to place the new item; Parent must not be
			// null here.
			if (MergeAction == MergeAction.Insert && Parent.TryBuildCorrectedDocumentPath(out correctedDocumentPath))
			{
				return DocumentPathHelper.TryMergeDocumentPaths(BaseMapping.DocumentPath, BaseMapping.Parent.DocumentPath, correctedDocumentPath, out insertDocumentPath);
			}
			else
			{
				insertDocumentPath = null;
				return false;
			}
		}

		protected IDocumentChangeContext GetSafeChangeContext(DesignReport targetReport, IUiState uiState, string description)
		{
			// Same undo/redo record as GetChangeContext, wrapped in SafeDocumentChangeContext.
			return new SafeDocumentChangeContext(GetChangeContext(targetReport, uiState, description));
		}

		protected IDocumentChangeContext GetChangeContext(DesignReport targetReport, IUiState uiState, string description)
		{
			// The description is inserted into a localised format string to form the undo/redo
			// caption.
			string format = ReportingResourceHelper.GetResourceString("UndoRedo_MergeFormat");
			return targetReport.UndoRedo.RecordChange(string.Format(format, description), uiState, false);
		}

		protected abstract bool CalculateMergeability();
		protected abstract string BuildMergeToolTip();
		protected abstract string BuildMergeUndoRedoDescription();
		protected abstract void InitialiseDocumentPath();
		protected virtual bool IsDocumentPathRoot(BaseDesignItem pathRoot)
		{
			return false;
		}

		protected virtual string BuildCorrectedPathElement(string pathElement, bool isLast)
		{
			return pathElement;
		}

		private void Label(List<int> pathIndices, ref int index)
		{
			// Post-increment: this node takes the current number and the next one goes to its
			// first child.
			_index = index++;
			_path = _index.ToString();
			pathIndices.Add(_index);
			_fullPath = string.Join("\\", pathIndices);

			if (_children != null)
			{
				foreach (ComparisonDescriptor child in _children)
				{
					child.Label(pathIndices, ref index);
				}
			}

			// Removes this node's index again so that siblings build their full paths from the
			// shared list.
			pathIndices.RemoveAt(pathIndices.Count - 1);
		}

		private bool TryGetNext<T>(Predicate<T> predicate, ComparisonDescriptor childItem, out T descriptor)
			where T : ComparisonDescriptor
		{
			if (_children != null)
			{
				// Starts after the child the search came up from, so subtrees already searched are
				// not revisited before climbing to the parent.
				for (int i = _children.IndexOf(childItem) + 1; i < _children.Count; i++)
				{
					ComparisonDescriptor child = _children[i];
					if (child.SearchDescendants(predicate, out descriptor))
					{
						return true;
					}
				}
			}

			if (_parent != null)
			{
				return _parent.TryGetNext(predicate, this, out descriptor);
			}
			else
			{
				descriptor = null;
				return false;
			}
		}

		/// <summary>
		/// Pre-order: the node is tested before its children, the mirror image of
		/// SearchChildrenReverse.
		/// </summary>
		private bool SearchDescendants<T>(Predicate<T> predicate, out T descriptor)
			where T : ComparisonDescriptor
		{
			T thisAsT = this as T;
			if (thisAsT != null && predicate(thisAsT))
			{
				descriptor = thisAsT;
				return true;
			}

			if (_children != null)
			{
				for (int i = 0; i < _children.Count; i++)
				{
					ComparisonDescriptor child = _children[i];
					if (child.SearchDescendants(predicate, out descriptor))
					{
						return true;
					}
				}
			}

			descriptor = null;
			return false;
		}

		/// <summary>
		/// Children last-to-first before the node itself, giving reverse pre-order for
		/// TryGetPrevious.
		/// </summary>
		private bool SearchChildrenReverse<T>(Predicate<T> predicate, out T descriptor)
			where T : ComparisonDescriptor
		{
			if (_children != null)
			{
				for (int i = _children.Count - 1; i >= 0; i--)
				{
					if (_children[i].SearchChildrenReverse(predicate, out descriptor))
					{
						return true;
					}
				}
			}

			T thisAsT = this as T;
			if (thisAsT != null && predicate(thisAsT))
			{
				descriptor = thisAsT;
				return true;
			}

			descriptor = null;
			return false;
		}

		private void WriteRichText(ComparisonRichTextWriter writer)
		{
			writer.UpdateFormatting(_fontWeight, _isDifference, _isMerged);
			// Four spaces per level of depth, so a node at depth 2 is indented by 8 spaces.
			WriteRichTextContent(writer, new string(' ', _richTextIndentSize * _depth));

			if (_children != null)
			{
				foreach (ComparisonDescriptor child in _children)
				{
					child.WriteRichText(writer);
				}
			}
		}

		private bool TryGetTargetRoot(DesignReport targetReport, out BaseDesignItem targetRoot)
		{
			BaseDesignItem pathRoot;
			// Inserts normally resolve against the parent's root, since this side has no item yet;
			// a data set under a data source is the exception and uses this node's own root.
			if (MergeAction != MergeAction.Insert || (Parent.DocumentPathRoot is DesignDataSourceDefn && BaseMapping.DocumentPathRoot is DesignDataSetDefn))
			{
				pathRoot = DocumentPathRoot;
			}
			else
			{
				pathRoot = Parent.DocumentPathRoot;
			}

			if (pathRoot != null)
			{
				targetRoot = null;
				DesignReportParameter parameterRoot = pathRoot as DesignReportParameter;
				DesignReportParameter targetParameterRoot;
				// The source root is matched by name in the target report: parameters, settings,
				// data sources, data sets, then preset styles, in that order. A root that is none
				// of these or is missing by name gives false.
				if (parameterRoot != null && targetReport.DesignReportParameters.TryGetReportParameter(parameterRoot.Name, out targetParameterRoot))
				{
					targetRoot = targetParameterRoot;
				}
				else
				{
					DesignReportSettingDefinition settingRoot = pathRoot as DesignReportSettingDefinition;
					DesignReportSettingDefinition targetSettingRoot;
					if (settingRoot != null && targetReport.ReportSettingDefinitions.TryGetValue(settingRoot.Name, out targetSettingRoot))
					{
						targetRoot = targetSettingRoot;
					}
					else
					{
						DesignDataSourceDefn dataSourceRoot = pathRoot as DesignDataSourceDefn;
						DesignDataSourceDefn targetDataSourceRoot;
						if (dataSourceRoot != null && targetReport.DataSourceDefinitions.TryGetNamedDataSource(dataSourceRoot.Name, out targetDataSourceRoot))
						{
							targetRoot = targetDataSourceRoot;
						}
						else
						{
							DesignDataSetDefn dataSetRoot = pathRoot as DesignDataSetDefn;
							DesignDataSetDefn targetDataSetRoot;
							if (dataSetRoot != null && targetReport.DataSetDefinitions.TryGetByName(dataSetRoot.Name, out targetDataSetRoot))
							{
								targetRoot = targetDataSetRoot;
							}
							else
							{
								DesignStyle styleRoot = pathRoot as DesignStyle;
								DesignStyle targetStyleRoot;
								if (styleRoot != null && styleRoot.IsPreset && targetReport.LocalStyles.TryGetValue(styleRoot.Name, out targetStyleRoot))
								{
									targetRoot = targetStyleRoot;
								}
							}
						}
					}
				}

				return targetRoot != null;
			}
			else
			{
				// Items without a path root are resolved against the target report itself.
				targetRoot = targetReport;
				return true;
			}
		}
         
		private bool TryBuildCorrectedDocumentPath(out string documentPath)
		{
			List<string> pathElements;
			if (TryGetCorrectedPathElements(DocumentPathRoot, out pathElements))
			{
				// Corrected elements are joined with dots into the final document path.
				documentPath = string.Join(".", pathElements);
				return true;
			}
			else
			{
				documentPath = null;
				return false;
			}
		}

		private bool TryGetCorrectedPathElements(BaseDesignItem pathRoot, out List<string> pathElements)
		{
			// The nearest ancestor that a subclass marks as the path root contributes its whole
			// DocumentPath as the first element.
			if (IsDocumentPathRoot(pathRoot))
			{
				pathElements = new List<string> { DocumentPath };
				return true;
			}
			else if (Parent != null)
			{
				if (!Parent.TryGetCorrectedPathElements(pathRoot, out pathElements))
				{
					return false;
				}

				List<string> relativePathElements;
				// The number of elements gathered so far is passed along, and each returned
				// element is corrected, with isLast true only for the final one.
				if (DocumentPathHelper.TryGetPathElements(DocumentPath, pathElements.Count, out relativePathElements))
				{
					for (int i = 0; i < relativePathElements.Count; i++)
					{
						pathElements.Add(BuildCorrectedPathElement(relativePathElements[i], i == relativePathElements.Count - 1));
					}

					return true;
				}

				return false;
			}

			// Reached at a root that is not a path root, so no corrected path exists.
			pathElements = null;
			return false;
		}

		/// <summary>
		/// Buffers text under the current formatting and turns it into a Run whenever that
		/// formatting has to change.
		/// </summary>
		protected class ComparisonRichTextWriter
		{
			private const double _pagePaddingWidth = 7.0;

			private StringBuilder _builder;
			private FontWeight _fontWeight;
			private bool _isDifference;
			private bool _isMerged;
			private List<Inline> _inlines;
			private List<Run> _differences;

			internal ComparisonRichTextWriter()
			{
				_builder = new StringBuilder();
				_inlines = new List<Inline>();
				_differences = new List<Run>();
			}

			internal void UpdateFormatting(FontWeight fontWeight, bool isDifference, bool isMerged)
			{
				// Merged text is never drawn as a difference.
				isDifference &= !isMerged;
				bool fontWeightChanged = fontWeight != _fontWeight;
				bool isDifferenceChanged = isDifference != _isDifference;
				bool isMergedChanged = isMerged != _isMerged;
				// Pending text is flushed when any formatting changes, and also after every
				// difference, so each differing node gets its own Run in the differences list even
				// when neighbouring nodes also differ.
				if (_builder.Length > 0 && (fontWeightChanged || isDifferenceChanged || isMergedChanged || _isDifference))
				{
					BuildRun();
				}

				_fontWeight = fontWeight;
				_isDifference = isDifference;
				_isMerged = isMerged;
			}

			internal void WriteLine()
			{
				_builder.AppendLine();
			}

			internal void WriteFormat(string format, params object[] args)
			{
				_builder.AppendFormat(format, args);
				_builder.AppendLine();
			}

			internal FlowDocument GetDocument(out List<Run> differences)
			{
				// Flushes the last buffered text that no formatting change pushed out.
				if (_builder.Length > 0)
				{
					BuildRun();
				}

				Paragraph paragraph = new Paragraph();
				paragraph.Inlines.AddRange(_inlines);

				FlowDocument document = new FlowDocument(paragraph);
				ApplyRichTextSettings(document);

				differences = _differences;
				return document;
			}

			internal static void ApplyRichTextSettings(FlowDocument document)
			{
				document.PagePadding = new Thickness(_pagePaddingWidth, 0.0, _pagePaddingWidth, 0.0);

				document.FontFamily = new FontFamily(ReportDesignerSettings.Instance.ComparisonRichTextFontName);
				document.FontSize = ReportDesignerSettings.Instance.ComparisonRichTextFontSize;

				Size size = FlowDocumentHelper.CalculateExtents(document, double.NaN, double.NaN);
				// The page is made at least as wide as the measured content plus both side
				// paddings and one more unit; content 200 wide gives 215.
				document.MinPageWidth = size.Width + 2.0 * _pagePaddingWidth + 1.0;
				document.MinPageHeight = size.Height;
			}

			private void BuildRun()
			{
				Run run = new Run(_builder.ToString());
				run.FontWeight = _fontWeight;
				// Differences are red and everything else black; merged text is italic on pale
				// green.
				run.Foreground = _isDifference ? Brushes.Red : Brushes.Black;
				run.FontStyle = _isMerged ? FontStyles.Italic : FontStyles.Normal;
				run.Background = _isMerged ? Brushes.PaleGreen : null;

				_inlines.Add(run);
				_builder.Clear();

				if (_isDifference)
				{
					_differences.Add(run);
				}
			}
		}
	}

	/// <summary>
	/// Typed pairing: T is the concrete subclass, so Mapping returns the counterpart as that same
	/// type, and BaseMapping exposes it to the base class.
	/// </summary>
	public abstract class ComparisonDescriptor<T> : ComparisonDescriptor
		where T : ComparisonDescriptor<T>
	{
		private T _mapping;

		public ComparisonDescriptor(FontWeight fontWeight)
			: base(fontWeight)
		{
		}

		public override ComparisonDescriptor BaseMapping
		{
			get
			{
				return _mapping;
			}
		}

		public T Mapping
		{
			get
			{
				return _mapping;
			}
			internal set
			{
				// OnMappingChanged runs only when a different mapping is assigned.
				if (_mapping != value)
				{
					_mapping = value;
					OnMappingChanged();
				}
			}
		}

		protected virtual void OnMappingChanged()
		{
		}
	}
}
