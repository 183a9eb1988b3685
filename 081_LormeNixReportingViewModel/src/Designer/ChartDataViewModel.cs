/*
 * Drives the chart data editor by keeping up to three value slots for a chart's first series: slot
 * 0 feeds _yAxisValue, slot 1 feeds _xAxisValue and slot 2 feeds _bubbleSizeValue. The
 * ChartProfile flags PlotsCoordinates and ShowBubbleSize decide how many slots are in play. The
 * constructor seeds the slots from the chart's existing first datapoint, and
 * UpdateValueExpressions asks the chart for a fresh series and binds the fields to it by position.
 * RefreshData repeats that after the profile has changed, Validate checks each slot in use, and
 * EditExpressionCmd edits one expression in a modal dialog.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// This is the ViewModel for the Chart Data editor window
    /// </summary>
    public class ChartDataViewModel : BaseViewModel<ReportDefinition>
    {
        /// <summary>
        /// The chart whose first series is read at construction and whose CreateChartSeries builds
        /// every new series.
        /// </summary>
        private DesignChart _chart;
        /// <summary>
        /// Replaced by each UpdateValueExpressions call; the slot fields are re-pointed into the
        /// new series at the same time.
        /// </summary>
        private DesignChartSeries _values;
        /// <summary>
        /// Slot 1, assigned only while PlotsCoordinates is true; it is not cleared when the flag
        /// turns false, so the earlier value is kept and RefreshData carries its expression back
        /// into slot 1 if the flag returns.
        /// </summary>
        private DesignDataValue _xAxisValue;
        /// <summary>
        /// Slot 0, assigned by every UpdateValueExpressions call, which is why RefreshData and
        /// Validate use it without a null check.
        /// </summary>
        private DesignDataValue _yAxisValue;
        /// <summary>
        /// Slot 2, assigned only while ShowBubbleSize is true and, like the slot 1 field, kept
        /// across refreshes that turn its flag off.
        /// </summary>
        private DesignDataValue _bubbleSizeValue;
        private ChartProfile _profile;
        /// <summary>
        /// Created on the first read of EditExpressionCommand and reused afterwards.
        /// </summary>
        private ICommand _editExpressionCommand;

        /// <summary>
        /// Gets the profile containing the details about the type of chart being edited.
        /// </summary>
        /// <value>The profile.</value>
        public ChartProfile Profile
        {
            get { return _profile; }
        }

        /// <summary>
        /// Gets the XValueExpression.
        /// </summary>
        /// <value>The X value expression.</value>
        public DesignExpression XValueExpression
        {
            // Null until slot 1 has been bound, which happens only under a profile that plots
            // coordinates.
            get { return _xAxisValue == null ? null : _xAxisValue.Value; }
        }

        /// <summary>
        /// Gets the YValueExpression.
        /// </summary>
        /// <value>The Y value expression.</value>
        public DesignExpression YValueExpression
        {
            get { return _yAxisValue == null ? null : _yAxisValue.Value; }
        }

        /// <summary>
        /// Gets the BubbleSizeExpression.
        /// </summary>
        /// <value>The bubble size expression.</value>
        public DesignExpression BubbleSizeExpression
        {
            // Null until a profile with ShowBubbleSize has been applied.
            get { return _bubbleSizeValue == null ? null : _bubbleSizeValue.Value; }
        }

        /// <summary>
        /// Gets the ChartDataValues.
        /// </summary>
        /// <value>The chart data values.</value>
        public DesignChartSeries ChartDataValues
        {
            get { return _values; }
        }

        /// <summary>
        /// Gets the EditExpressionCommand.
        /// </summary>
        /// <value>The edit expression command.</value>
        public ICommand EditExpressionCommand
        {
            get
            {
                if (_editExpressionCommand == null)
                {
                    _editExpressionCommand = new EditExpressionCmd(this);
                }
                return _editExpressionCommand;
            }
        }

        /// <summary>
        /// Takes a DesignExpression as its parameter; any other parameter, including null, makes
        /// Execute do nothing.
        /// </summary>
        internal class EditExpressionCmd : BaseCommand<ChartDataViewModel>
        {
            public EditExpressionCmd(ChartDataViewModel viewModel)
                : base(viewModel)
            { }

            public override void Execute(object parameter)
            {
                DesignExpression expression = parameter as DesignExpression;

                if (expression != null)
                {
                    ExpressionEditorViewModel viewModel = new ExpressionEditorViewModel((expression), true);
                    // ShowDialog returns a nullable bool, and a null result is treated the same as
                    // cancel.
                    bool result = new ExpressionEditorWindow{ DataContext = viewModel }.ShowDialog().GetValueOrDefault(false);

                    // Update the textbox if dialog returned true.
                    if (result == true)
                    {
                        // The change is raised on the expression object itself rather than on this
                        // view model, so it reaches whatever is bound to that expression's
                        // Expression property.
                        expression.OnPropertyChanged("Expression");
                    }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartDataViewModel"/> class.
        /// </summary>
        /// <param name="profile">The profile.</param>
        public ChartDataViewModel(ChartProfile profile)
            : base(profile.Chart.GetDesignReport().ReportEntity, EditMode.Edit)
        {
            // The profile must already describe the chart's current type, because its flags fix
            // how many slots are built below.
            _profile = profile;
            _chart = _profile.Chart;
            string bubbleSizeExpression = null;
            string xAxisValueExpression = null;
            string yAxisValueExpression = null;

            // if the initial chart already has data values, then we want to inherit the original design...
            if ( _chart.ChartData.Count > 0 
                && _chart.ChartData[0].Datapoints.Count > 0
                && _chart.ChartData[0].Datapoints[0].DataValues.Count > 0 )
            {
                // Only the first series' first datapoint is read, and the guards above stop the
                // indexing from running past an empty collection. A chart with no data therefore
                // starts with every slot empty.
                ObservableCollection<DesignDataValue> valueCollection = _chart.ChartData[0].Datapoints[0].DataValues;
                // Existing value 0 returns to slot 0, which UpdateValueExpressions binds to
                // _yAxisValue despite the local's name; values 1 and 2 likewise return to slots 1
                // and 2.
                xAxisValueExpression = valueCollection[0].Value.Expression;
                if ( valueCollection.Count > 1 )
                {
                    yAxisValueExpression = valueCollection[1].Value.Expression;
                }
                if ( valueCollection.Count > 2 )
                {
                    bubbleSizeExpression = valueCollection[2].Value.Expression;
                }
            }

            // Slot 0 is always added, empty if there was no earlier value; slots 1 and 2 are added
            // only when the profile asks for them. For example, a category chart gives one entry,
            // Scatter two and Bubble three, such as ["A","B","C"] for a bubble chart whose old
            // values were A, B and C.
            List<string> valueExpressions = new List<string>();
            if (xAxisValueExpression == null)
            {
                valueExpressions.Add(string.Empty);
            }
            else
            {
                valueExpressions.Add(xAxisValueExpression);
            }
            if (_profile.PlotsCoordinates)
            {
                valueExpressions.Add(yAxisValueExpression == null ? string.Empty : yAxisValueExpression);
            }
            if (_profile.ShowBubbleSize)
            {
                valueExpressions.Add(bubbleSizeExpression == null ? string.Empty : bubbleSizeExpression);
            }
            UpdateValueExpressions(valueExpressions);
        }

        /// <summary>
        /// Updates the data of the <see cref="Profile"/> and <see cref="ChartDataValues"/>.
        /// </summary>
        public void RefreshData()
        {
            // Bindings are told to reread the profile. The caller must already have refreshed the
            // profile, since this method only reads its flags.
            OnPropertyChanged("Profile");

            List<string> valueExpressions = new List<string>();
            // The current expressions are copied out of the old series, in the same slot order the
            // constructor uses, before UpdateValueExpressions replaces it. A slot newly called for
            // with no earlier value starts empty.
            valueExpressions.Add(_yAxisValue.Value.Expression);
            if (_profile.PlotsCoordinates)
            {
                if (_xAxisValue == null)
                {
                    valueExpressions.Add(string.Empty);
                }
                else
                {
                    valueExpressions.Add(_xAxisValue.Value.Expression);
                }
            }
            
            if (_profile.ShowBubbleSize)
            {
                if (_bubbleSizeValue == null)
                {
                    valueExpressions.Add(string.Empty);
                }
                else
                {
                    valueExpressions.Add(_bubbleSizeValue.Value.Expression);
                }
            }
            UpdateValueExpressions(valueExpressions);

            // Raised after the rebuild so bound editors pick up the expressions of the new series.
            OnPropertyChanged("XValueExpression");
            OnPropertyChanged("YValueExpression");
            OnPropertyChanged("BubbleSizeExpression");
        }

        /// <summary>
        /// Builds a new series from the list and binds the slot fields to its first datapoint by
        /// position. The index read for each flag matches the position at which the constructor and
        /// RefreshData added that slot, so both must test the same flags in the same order.
        /// </summary>
        private void UpdateValueExpressions(List<string> valueExpressions)
        {
            _values = _chart.CreateChartSeries(valueExpressions);
            _yAxisValue = _values.Datapoints[0].DataValues[0];

            if (_profile.PlotsCoordinates)
            {
                _xAxisValue = _values.Datapoints[0].DataValues[1];
            }

            if (_profile.ShowBubbleSize)
            {
                _bubbleSizeValue = _values.Datapoints[0].DataValues[2];
            }
        }

        /// <summary>
        /// Performs view model specific validations
        /// </summary>
        public override void Validate()
        {
            // Cleared first so that repeated calls replace the earlier errors instead of adding to
            // them.
            Errors.Clear();

            // The coordinate slot is checked only for profiles that plot coordinates. An empty
            // slot gets the must-be-set message; otherwise any text returned by ValidateExpression
            // becomes the error.
            if (_profile.PlotsCoordinates)
            {
                if (!_xAxisValue.IsPopulated)
                {
                    Errors.Add(new BrokenRule(Entity, "XValueExpression", ReportingResourceHelper.GetResourceString("EditChartData_XValueExprMustBeSet")));
                }
                else
                {
                    string validationResult = _xAxisValue.Value.ValidateExpression();
                    if (string.IsNullOrEmpty(validationResult) == false)
                    {
                        Errors.Add(new BrokenRule(Entity, "XValueExpression", validationResult));
                    }
                }
            }

            if (!_yAxisValue.IsPopulated)
            {
                // The message names the value by the profile's label, with colons and underscores
                // removed and the rest lowercased, so a label such as "_Y value:" is inserted as
                // "y value".
                string resourceString = ReportingResourceHelper.GetResourceString("EditChartData_ValueExprMustBeSet");
                string valueExpressionLabel = _profile.ValueExpressionLabel.Replace(":", "");
                valueExpressionLabel = valueExpressionLabel.Replace("_", "").ToLowerInvariant();
                Errors.Add(new BrokenRule(Entity, "YValueExpression", string.Format(resourceString, valueExpressionLabel)));
            }
            else
            {
                string validationResult = _yAxisValue.Value.ValidateExpression();
                if (string.IsNullOrEmpty(validationResult) == false)
                {
                    Errors.Add(new BrokenRule(Entity, "YValueExpression", validationResult));
                }

                // For charts without coordinates, a value expression that passes
                // ValidateExpression still gets an error unless it contains an aggregate function,
                // so one field can collect two rules.
                if (!_profile.PlotsCoordinates && !_yAxisValue.Value.ContainsAggregateFunction)
                {
                    Errors.Add(new BrokenRule(Entity, "YValueExpression", "EditChartData_ExpressionError_NoAggregateFunction"));
                }
            }

            // Bubble size is checked only when the profile shows it, using the same two steps as
            // the coordinate slot.
            if (_profile.ShowBubbleSize)
            {
                if (!_bubbleSizeValue.IsPopulated)
                {
                    Errors.Add(new BrokenRule(Entity, "BubbleSizeExpression", ReportingResourceHelper.GetResourceString("EditChartData_BubbleExprMustBeSet")));
                }
                else
                {
                    string validationResult = _bubbleSizeValue.Value.ValidateExpression();
                    if (string.IsNullOrEmpty(validationResult) == false)
                    {
                        Errors.Add(new BrokenRule(Entity, "BubbleSizeExpression", validationResult));
                    }
                }
            }
        }

        /// <summary>
        /// Closing is never blocked by this view model, whatever the close result.
        /// </summary>
        public override bool CanClose(bool closeResult)
        {
            return true;
        }
    }
}
