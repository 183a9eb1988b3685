/*
 * Builds the drop-down choices for a report item's named style property. BuildStylesList makes one
 * list: a "not set" entry first, then the report's local styles, then the global styles that are
 * not also local. BuildStylesView wraps that list in a view grouped by each entry's Group and
 * places the current item on the entry that matches the property value. The constructor and
 * RebuildAvailableStyles run these two steps in that order, because the view wraps whatever list
 * exists when it is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using ListCollectionView = System.Windows.Data.ListCollectionView;
using NotifyCollectionChangedEventArgs = System.Collections.Specialized.NotifyCollectionChangedEventArgs;
using PropertyData = ActiproSoftware.Windows.Controls.Grids.PropertyData;

namespace LormeNix.Reporting.ViewModel.Designer
{
	public class NamedStylePropertyModel : DesignItemPropertyModel
	{
		/// <summary>
		/// One entry in the style list. Group drives the grouping in the view, DisplayName is the
		/// text shown, and StyleName is compared with the property value.
		/// </summary>
		public class StyleWithCategory : NamedSelectFromValue
		{
			private string _group;
			private string _styleName;
			private string _displayName;

			public StyleWithCategory(string group, string displayName, string styleName) : base(displayName, styleName)
			{
				_group = group;
				_displayName = displayName;
				_styleName = styleName;
			}

			public string Group
			{
				get { return _group;}
			}

			public string DisplayName
			{
				get { return _displayName; }
			}

			public string StyleName
			{
				get { return _styleName; }
			}
		}

		/// <summary>
		/// BuildStylesList replaces this list rather than editing it. Entry 0 is always the "not
		/// set" entry with an empty style name, and FindStyleWithCategory falls back to it.
		/// </summary>
		private List<StyleWithCategory> _stylesWithCategories = null;
		private ListCollectionView _styles = null;

		public NamedStylePropertyModel(DesignerMainViewModel viewModel, PropertyData.IDataModel parentDataModel, PropertyDescriptor propertyDescriptor, LormeNix.Reporting.DesignerModel.BaseDesignItem designItem, bool namedStyleItem, int sequence)
			: base(viewModel, parentDataModel, propertyDescriptor, designItem, namedStyleItem, sequence)
		{
			this.BuildStylesList();
			Styles = this.BuildStylesView(Value as string);
		}

		public ListCollectionView Styles
		{
			get { return _styles; }
			// Also raises StandardValues, because that property returns this view.
			set
			{
				if (_styles != value)
				{
					_styles = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Styles"));
					this.OnPropertyChanged(new PropertyChangedEventArgs("StandardValues"));
				}
			}
		}

		public override IEnumerable StandardValues
		{
			get { return Styles; }
		}

		internal void RebuildAvailableStyles()
		{
			// The value is read before the list is replaced, so the new view can be placed on the
			// same style name.
			string oldStyleName = Value as string;
			this.BuildStylesList();
			this.Styles = this.BuildStylesView(oldStyleName);
		}


		private void BuildStylesList()
		{
			_stylesWithCategories = new List<StyleWithCategory>();
			_stylesWithCategories.Add(new StyleWithCategory(ReportingResourceHelper.GetResourceString("GroupName_NoStyle"),
			                                                ReportingResourceHelper.GetResourceString("NamedStyle_NotSet"),
			                                                ""));

			// Without a design report or a style manager, the list holds only the "not set" entry.
			var designReport = this.ParentDesignItem.GetDesignReport();
			if (designReport != null)
			{
				DesignStyleManager styleManager = designReport.DesignStyleManager;
				if (styleManager != null)
				{
					string localStylesCategory = ReportingResourceHelper.GetResourceString("GroupName_LocalStyles");

					// Add all the report's local styles 
					foreach (string styleName in styleManager.LocalStyles.Keys)
					{
						_stylesWithCategories.Add(new StyleWithCategory(localStylesCategory, styleName, styleName));
					}

					// Add all the project's global styles that are not present in the report's local styles
					string globalStylesCategory = ReportingResourceHelper.GetResourceString("GroupName_GlobalStyles");
					foreach (string globalStyleName in styleManager.GlobalStyles.Keys)
					{
						// A global name that is also a local key is skipped, so the local entry
						// wins. For example, local "Title" plus global "Title" and "Body" gives
						// "Title" as local and "Body" as global.
						if (!styleManager.LocalStyles.Keys.Contains(globalStyleName))
						{
							_stylesWithCategories.Add(new StyleWithCategory(globalStylesCategory, globalStyleName, globalStyleName));
						}
					}
				}
			}
		}

		private ListCollectionView BuildStylesView(string initialSelection)
		{
			ListCollectionView view = new ListCollectionView(_stylesWithCategories);
			view.GroupDescriptions.Add(new PropertyGroupDescription("Group"));
			view.MoveCurrentTo(FindStyleWithCategory(initialSelection));
			return view;
		}

		/// <summary>
		/// Returns the first entry whose StyleName matches exactly (case-sensitive, current UI
		/// culture). A non-null name with no match, such as a removed style, gets entry 0. A null
		/// name, for example when Value is not a string, gets null.
		/// </summary>
		private StyleWithCategory FindStyleWithCategory(string styleName)
		{
			if (styleName != null)
			{
				foreach (StyleWithCategory style in _stylesWithCategories)
				{
					if (String.Compare(styleName, style.StyleName, false, CultureInfo.CurrentUICulture) == 0)
					{
						return style;
					}
				}
				return _stylesWithCategories[0];
			}
			return null;
		}
	}
}
