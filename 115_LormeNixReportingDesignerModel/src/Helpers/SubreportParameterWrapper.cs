/*
 * Presents one subreport parameter for editing, combining the parameter's value expression with
 * the optional definition of the matching report parameter. When the definition lists internal
 * valid values, Expression shows the label matching the stored value and, on set, stores the value
 * whose label matches, falling back to the raw text either way. The constructor precomputes a
 * message for value lists drawn from a data set or file, and the first internal default value as
 * text.
 */
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    public class SubreportParameterWrapper : BaseObservable
    {
        private ReportParameter _parameterDefinition;
        private DesignSubreportParameter _parameter;
        /// <summary>
        /// Set only for valid-value lists coming from a DataSet or FileName source; otherwise null.
        /// </summary>
        private string _unsupportedMessage;

        private string _displayValue;
        private string _defaultValue;

        public SubreportParameterWrapper(DesignSubreportParameter parameter, ReportParameter parameterDefinition)
        {
            _parameter = parameter;
            _parameterDefinition = parameterDefinition;

            if (_parameterDefinition != null && _parameterDefinition.ValidValues != null)
            {
                if (_parameterDefinition.ValidValues.ValuesSourceType == ValueSourceType.DataSet ||
                    _parameterDefinition.ValidValues.ValuesSourceType == ValueSourceType.FileName)
                {
                    _unsupportedMessage = ReportingResourceHelper.GetResourceString("EditSubreportParametersWindow_DataSetValueListUnsupportedMessage");
                }
            }

            if (_parameterDefinition != null && _parameterDefinition.DefaultValue != null && 
                _parameterDefinition.DefaultValue.ValueSourceType == ValueSourceType.Internal)
            {
                // Only the first default value is kept; a null or empty result, or a null first
                // entry, leaves DefaultValue null.
                object[] values = _parameterDefinition.DefaultValue.GetValue(null);

                if (values != null && values.Length > 0 && values[0] != null)
                {
                    _defaultValue = values[0].ToString();
                }
            }
        }

        public string Prompt
        {
            get
            {
                // Falls back to the parameter's own name when there is no definition or no prompt.
                return _parameterDefinition != null && _parameterDefinition.Prompt != null
                    ? _parameterDefinition.Prompt
                    : _parameter.Name;
            }
        }

        public ValidValues ValidValues
        {
            get
            {
                // Only internally listed values are exposed; data-set or file sources give null,
                // so Expression treats the text as free text.
                return _parameterDefinition != null && 
                    _parameterDefinition.ValidValues != null &&
                    _parameterDefinition.ValidValues.ValuesSourceType == ValueSourceType.Internal
                        ? _parameterDefinition.ValidValues
                        : null;
            }
        }

        public string Expression
        {
            get
            {
                // Stored value to label: e.g. with a valid value labelled "High" whose value is
                // "3", an expression of "3" displays as "High". The loop sets found to false on a
                // match, so the raw-expression fallback runs only when nothing matched.
                if (this.ValidValues != null)
                {
                    bool found = true;
                    foreach (ParameterValue parameterValue in this.ValidValues.ParameterValues.Items)
                    {
                        if (parameterValue.Value.Source == _parameter.Value.Expression)
                        {
                            _displayValue = parameterValue.Label.Source;
                            found = false;
                            break;
                        }
                    }

                    if (found)
                    {
                        _displayValue = _parameter.Value.Expression;
                    }
                }
                else
                {
                    _displayValue = _parameter.Value.Expression;
                }


                return _displayValue;
            }
            set
            {
                // Null is ignored without a change notification. Label matching is case-sensitive,
                // so in the example above "high" is stored as the raw text "high" rather than "3".
                if (value != null)
                {
                    _displayValue = value;
                    if (this.ValidValues != null)
                    {
                        bool found = true;
                        foreach (ParameterValue parameterValue in this.ValidValues.ParameterValues.Items)
                        {
                            if (parameterValue.Label.Source == value)
                            {
                                _parameter.Value.Expression = parameterValue.Value.Source;
                                found = false;
                                break;
                            }
                        }

                        if (found)
                        {
                            _parameter.Value.Expression = value;
                        }
                    }
                    else
                    {
                        _parameter.Value.Expression = value;
                    }

                    // Raised after every non-null set, even when the stored expression is
                    // unchanged.
                    this.OnPropertyChanged("Expression");
                }
            }
        }

        public DesignExpression Value
        {
            get { return _parameter.Value; }
        }

        public string UnsupportedMessage
        {
            get
            {
                return _unsupportedMessage;
            }
        }

        public string DefaultValue
        {
            get
            {
                return _defaultValue;
            }
        }

        /// <summary>
        /// Raises the Expression notification for callers that edit the expression through Value,
        /// which returns the underlying DesignExpression itself.
        /// </summary>
        public void NotifyExpressionChanged()
        {
            OnPropertyChanged("Expression");
        }
    }
}
