/*
 * Edits a report's custom colours in a dialog. The constructor copies each colour into
 * ColourValues, and all edits act on those copies rather than on the passed-in collection. The
 * add, delete and move commands reshape that list and keep SelectedColour on a sensible row. OK
 * runs Validate, which gathers expression problems into a single broken rule, and closes with a
 * true result only when no errors remain.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ViewModel.Designer;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Designer
{
	public class EditCustomColoursViewModel : BaseViewModel<ReportDefinition>
	{
		private DesignCustomColours _customColours;
		private DesignCustomColour _selectedColour;
		private ObservableCollection<DesignCustomColour> _colourValues;

		/// <summary>
		/// The base view model gets the report entity, reached through the colours' design parent;
		/// Validation later attaches its broken rule to that entity.
		/// </summary>
		public EditCustomColoursViewModel(DesignCustomColours customColours)
			: base(customColours.DesignParent.GetDesignReport().ReportEntity, EditMode.Edit)
		{

			_customColours = customColours;
			_colourValues = new ObservableCollection<DesignCustomColour>();
			foreach (DesignCustomColour customColour in customColours)
			{
				// Cloning keeps the dialog's edits off the report's own colour objects.
				DesignCustomColour localColour = customColour.Clone() as DesignCustomColour;
				_colourValues.Add(localColour);
			}

			OkCommand = new DelegateCommand(CommitChanges);
			DesignExpressionEditorCommand = new DelegateCommand(EditExpression);
			AddColourCommand = new DelegateCommand(AddColour);
			DeleteColourCommand = new DelegateCommand(DeleteColour, CanDeleteColour);
			MoveColourUpCommand = new DelegateCommand(MoveColourUp, CanMoveColourUp);
			MoveColourDownCommand = new DelegateCommand(MoveColourDown, CanMoveColourDown);
		}

		public ObservableCollection<DesignCustomColour> ColourValues
		{
			get { return _colourValues; }
		}

		public DesignCustomColour SelectedColour
		{
			get { return _selectedColour; }
			set
			{
				if (_selectedColour != value)
				{
					_selectedColour = value;
					OnNonEntityPropertyChanged("SelectedColour");
				}
			}
		}

		public ICommand OkCommand { get; private set; }
		public ICommand DesignExpressionEditorCommand { get; private set; }
		public ICommand AddColourCommand { get; private set; }
		public ICommand DeleteColourCommand { get; private set; }
		public ICommand MoveColourUpCommand { get; private set; }
		public ICommand MoveColourDownCommand { get; private set; }

		/// <summary>
		/// Errors is cleared first so that messages from an earlier OK attempt don't linger;
		/// CommitChanges reads HasErrors right after this.
		/// </summary>
		public override void Validate()
		{
			Errors.Clear();
			List<BrokenRule> rules = Validation();
			if (rules != null && rules.Count > 0)
			{
				Errors.AddRange(rules.ToArray());
			}
		}

		/// <summary>
		/// Closing is never blocked here, so invalid rows only stop the OK path in CommitChanges.
		/// </summary>
		public override bool CanClose(bool closeResult)
		{
			return true;
		}

		/// <summary>
		/// Parameters that are not a DesignExpression are ignored. After the modal editor returns
		/// true, the Expression change is raised on the expression so that bound text refreshes.
		/// </summary>
		private void EditExpression(object parameter)
		{
			DesignExpression expression = parameter as DesignExpression;
			if (expression != null)
			{
				ExpressionEditorViewModel viewModel = new ExpressionEditorViewModel(expression);
				if (new View.Designer.ExpressionEditorWindow { DataContext = viewModel }.ShowDialog() == true)
				{
					expression.OnPropertyChanged("Expression");
				}
			}
		}

		/// <summary>
		/// A new colour is built against the same design parent, appended at the end and selected.
		/// </summary>
		private void AddColour(object parameter)
		{
			DesignCustomColour colour = DesignCustomColour.CreateInstance(_customColours.DesignParent);
			ColourValues.Add(colour);
			SelectedColour = colour;
		}

		private bool CanDeleteColour(object parameter)
		{
			return SelectedColour != null;
		}

		/// <summary>
		/// After removal, the row that slid into the same index is selected, or the new last row if
		/// the deleted one was last. Example: with 3 rows, deleting index 2 leaves Count 2, so
		/// index 2 is not below Count and index 1 is selected.
		/// </summary>
		private void DeleteColour(object parameter)
		{
			if (SelectedColour != null)
			{
				int index = ColourValues.IndexOf(SelectedColour);
				if (index >= 0)
				{
					ColourValues.RemoveAt(index);
					if (index < ColourValues.Count)
					{
						SelectedColour = ColourValues[index];
					}
					else
					{
						if (ColourValues.Count > 0)
						{
							SelectedColour = ColourValues[ColourValues.Count - 1];
						}
					}
				}
			}
		}

		/// <summary>
		/// IndexOf returns -1 for a colour not in the list, which gives false here, as the first
		/// row (index 0) does.
		/// </summary>
		private bool CanMoveColourUp(object parameter)
		{
			return SelectedColour != null && ColourValues.IndexOf(SelectedColour) > 0;
		}

		private void MoveColourUp(object parameter)
		{
			if (SelectedColour != null)
			{
				int index = ColourValues.IndexOf(SelectedColour);
				if (index > 0)
				{
					ColourValues.Move(index, index - 1);
					// The selected object is unchanged, but the notification is raised again after
					// the move so that bindings on SelectedColour are told once more.
					OnNonEntityPropertyChanged("SelectedColour");
				}
			}
		}

		/// <summary>
		/// Only the last row (index Count - 1) is excluded from moving down.
		/// </summary>
		private bool CanMoveColourDown(object parameter)
		{
			if (SelectedColour != null)
			{
				int index = ColourValues.IndexOf(SelectedColour);
				int maxIndex = ColourValues.Count - 1;
				return index < maxIndex;
			}
			return false;
		}

		private void MoveColourDown(object parameter)
		{
			if (SelectedColour != null)
			{
				int index = ColourValues.IndexOf(SelectedColour);
				int maxIndex = ColourValues.Count - 1;
				if (index < maxIndex)
				{
					ColourValues.Move(index, index + 1);
					OnNonEntityPropertyChanged("SelectedColour");
				}
			}
		}

		/// <summary>
		/// Validate fills Errors; the dialog closes with true only when nothing was found.
		/// </summary>
		private void CommitChanges(object parameter)
		{
			Validate();
			if (!HasErrors)
			{
				Close(true);
			}
		}

		/// <summary>
		/// Blank expressions are skipped and add one shared "not defined" message, however many
		/// blank rows there are. Each non-blank expression whose ValidateExpression returns text
		/// adds its own message. Example: rows "", "x+", "" give one message naming "x+" and then
		/// one not-defined message. All messages go into one "ValueErrors" rule, and the returned
		/// list is empty rather than null when there are none.
		/// </summary>
		private List<BrokenRule> Validation()
		{
			bool expressionFound = false;
			DataGridErrorMessageHelper messageHelper = new DataGridErrorMessageHelper();
			foreach (DesignCustomColour row in _colourValues)
			{
				if (string.IsNullOrWhiteSpace(row.ColourExpression.Expression))
				{
					expressionFound = true;
					continue;
				}

				string result = row.ColourExpression.ValidateExpression();
				if (!string.IsNullOrEmpty(result))
				{
					// The validator's own text is replaced by the resource format, which names
					// only the offending expression.
					result = string.Format(ReportingResourceHelper.GetResourceString("DesignCustomColours_ValueExpressionErrorFormat"), row.ColourExpression.Expression);
					messageHelper.Append(result);
				}

			}

			if (expressionFound)
			{
				messageHelper.Append(ReportingResourceHelper.GetResourceString("DesignCustomColours_ValueNotDefined"));
			}

			List<BrokenRule> rules = new List<BrokenRule>();
			if (messageHelper.GotErrors)
			{
				rules.Add(new BrokenRule(Entity, "ValueErrors", messageHelper.Messages));
			}
			return rules;

		}

	}
}
