/*
 * Backs a grouping dialog. The group name is edited as a local copy, while group expressions and
 * filters are edited through the child GroupingViewModel and FiltersViewModel, which work on the
 * grouping's own collections. The page-break-at-start and at-end expressions are exposed directly
 * from the grouping, together with a command that opens the expression editor on one of them.
 * Validate gathers the name errors and then the errors of both child view models into this view
 * model's Errors.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;

using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

using ActiproSoftware.Windows.Controls.ObjectModel;

using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.View.Designer;

#endregion //Using Directives


namespace LormeNix.Reporting.ViewModel.Designer
{
	public class GroupingAssistantViewModel : BaseViewModel<ReportDefinition>
	{
		#region Private Fields

		private string _groupingName;
		private DesignGrouping _grouping;

		// The sub dialogue state is managed outside of the data (as the 
		// the data exists in the page directly), there is a little more
		// glue required here than other dialogues.
		private GroupingViewModel _groupingViewModel;
		private FiltersViewModel _filtersViewModel;

		// Are we showing Page Break At Start and At End
		private bool _displayPageBreakAtStart;
		private bool _displayPageBreakAtEnd;

		private ICommand _editPageBreakCommand;

		#endregion //Private Fields

		#region Constructors

		/// <summary>
		/// The two display flags only choose which page-break editors the view shows. The filters
		/// view model is built over the grouping's own Filters collection.
		/// </summary>
		public GroupingAssistantViewModel(DesignGrouping grouping, bool isExpressionRequired, bool displayPageBreakAtStart, bool displayPageBreakAtEnd) :
			base(grouping.GetDesignReport().ReportEntity, EditMode.View)
		{
			_grouping = grouping;

			_groupingName = _grouping.Name;
			_displayPageBreakAtStart = displayPageBreakAtStart;
			_displayPageBreakAtEnd = displayPageBreakAtEnd;
			
			_groupingViewModel = new GroupingViewModel(_grouping, isExpressionRequired);

			// Filters are filters on the grouping.
			_filtersViewModel = new FiltersViewModel(grouping, grouping.Filters, false);
		}

		#endregion //Constructors

		#region Public Properties

		public string GroupName
		{
			get { return _groupingName; }
			set
			{
				if (_groupingName != value)
				{
					_groupingName = value;
					OnNonEntityPropertyChanged("GroupName");
				}
			}
		}

		public ICollection<DesignGroupExpression> GroupExpressions
		{
			get { return _groupingViewModel.GroupExpressions; }
		}

		public ICollection<DesignFilter> FilterExpressions
		{
			get { return _filtersViewModel.Filters; }
		}

		public GroupingViewModel GroupingExpressionsViewModel
		{
			get { return _groupingViewModel; }
		}

		public FiltersViewModel FilterExpressionsViewModel
		{
			get { return _filtersViewModel; }
		}

		/// <summary>
		/// A new converter and a new view are built on every read, so each binding gets its own
		/// collection view of the boolean standard values.
		/// </summary>
		public ListCollectionView PageBreakStandardValues
		{
			get
			{
				BoolExpressionConverter bool_converter = new BoolExpressionConverter();
				var booleanValues = bool_converter.GetStandardValues();

				List<NamedSelectFromValue> standardValues = new List<NamedSelectFromValue>();
				if (booleanValues != null)
				{
					foreach (NamedSelectFromValue nsfv in booleanValues)
					{
						standardValues.Add(nsfv);
					}
				}

				return new ListCollectionView(standardValues);
			}
		}

		public DesignExpression PageBreakAtStartGroup
		{
			get
			{
				return (_grouping != null) ? _grouping.PageBreakAtStart : null;
			}
		}

		public DesignExpression PageBreakAtEndGroup
		{
			get
			{
				return (_grouping != null) ? _grouping.PageBreakAtEnd : null;
			}
		}

		public bool DisplayPageBreakAtStart
		{
			get { return _displayPageBreakAtStart; }
		}

		public bool DisplayPageBreakAtEnd
		{
			get { return _displayPageBreakAtEnd; }
		}

		/// <summary>
		/// The command is created on first read and then reused.
		/// </summary>
		public ICommand EditPageBreakCommand
		{
			get
			{
				if (_editPageBreakCommand == null)
				{
					_editPageBreakCommand = new EditPageBreakCmd(this);
				}

				return _editPageBreakCommand;
			}
		}

		#endregion //Public Properties

		#region Public Methods

		#region Overrides

		/// <summary>
		/// A name is rejected when it is empty, or when the report's grouping name registry does
		/// not allow renaming the current name to it. Child view models are validated afterwards,
		/// and their errors are appended after the name errors.
		/// </summary>
		public override void Validate()
		{
			// Validate page-level errors
			Errors.Clear();

			// Validate grouping's name.
			if (String.IsNullOrEmpty(_groupingName))
			{
				Errors.Add(new LormeNix.Foundation.Validation.BrokenRule(
								 Entity, "GroupName", ReportingResourceHelper.GetResourceString("DesignGrouping_NameEmpty")));
			}
			else if (!_grouping.GetDesignReport().DesignGroupingNames.CanRename(_grouping.Name, _groupingName))
			{
				Errors.Add(
					new LormeNix.Foundation.Validation.BrokenRule(Entity, "GroupName",
						ReportingResourceHelper.GetResourceString("DesignGrouping_NameNotUnique")));
			}

			// Validate grouping expressions
			_groupingViewModel.Validate();
			if (_groupingViewModel.Errors.Count > 0)
			{
				Errors.AddRange(_groupingViewModel.Errors.ToArray());
			}

			// Validate filters
			_filtersViewModel.Validate();
			if (_filtersViewModel.Errors.Count > 0)
			{
				Errors.AddRange(_filtersViewModel.Errors.ToArray());
			}
		}

		#endregion //Overrides

		#endregion //Public Methods

		#region Command Classes

		/// <summary>
		/// Opens the modal expression editor on the expression passed as the parameter, and ignores
		/// any parameter that is not a DesignExpression. Because ShowDialog returns a nullable
		/// bool, only an explicit OK raises the Expression change that refreshes bound views.
		/// </summary>
		internal class EditPageBreakCmd : BaseCommand<GroupingAssistantViewModel>
		{
			public EditPageBreakCmd(GroupingAssistantViewModel viewModel)
				: base(viewModel)
			{
			}

			#region Public Methods

			public override void Execute(object parameter)
			{
				// Do the actual execute.
				DesignExpression designExpression = parameter as DesignExpression;
				if (designExpression != null)
				{
					ExpressionEditorViewModel viewModel = new ExpressionEditorViewModel(designExpression);
					ExpressionEditorWindow expressionEditor = new ExpressionEditorWindow();
					expressionEditor.DataContext = viewModel;

					if (expressionEditor.ShowDialog() == true)
					{
						designExpression.OnPropertyChanged("Expression");
					}
				}
			}

			#endregion //Public Methods
		}
		#endregion //Command Classes
	}
}
