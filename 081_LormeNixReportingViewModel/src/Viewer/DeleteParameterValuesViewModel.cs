/*
 * Backs a dialog that removes stored parameter values from an output context. The constructor
 * sorts the given input parameter groups into shared, scheme and report kinds to set the Has
 * flags, and records whether the context is global. The user picks which kinds to include, and
 * DeleteCommand becomes available once any kind is chosen. ProcessDelete turns the chosen groups
 * into id lists through GetIdsFromGroups, then removes the values from this context or from all
 * contexts through ContextManagerBC. It shows any errors and then closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.BusinessManagers.OutputContext;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using Context = LormeNix.Reporting.BusinessEntities.OutputContext.Context;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// View model for the Delete Parameter Values View
    /// </summary>
    public class DeleteParameterValuesViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// The context for which parameters are being removed 
        /// </summary>
        private Context _context;

        /// <summary>
        /// The input parameter groups loaded for the specified context.
        /// </summary>
        private List<InputParameterGroup> _inputParameterGroups;

        /// <summary>
        /// Flag indicating that shared parameter values were found for this context
        /// </summary>
        private bool _hasSharedValues;

        /// <summary>
        /// Flag indicating that shared values should be removed from the context
        /// </summary>
        private bool _includeSharedValues;

        /// <summary>
        /// Flag indicating that scheme values were found for this context
        /// </summary>
        private bool _hasSchemeValues;

        /// <summary>
        /// Flag indicating that scheme values should be removed from the context
        /// </summary>
        private bool _includeSchemeValues;

        /// <summary>
        /// Flag indicating that the report and output report values were found for this context
        /// </summary>
        private bool _hasReportValues;

        /// <summary>
        /// Flag indicating that the report and output report values should be removed from the context
        /// </summary>
        private bool _includeReportValues;

        /// <summary>
        /// Flag indicating whether the context is global
        /// </summary>
        private bool _isGlobalContext;

        /// <summary>
        /// Flag indicating that all contexts should be deleted.
        /// </summary>
        private bool _deleteAllContexts;

        /// <summary>
        /// Flag indicating that current context should be deleted
        /// </summary>
        private bool _deleteCurrentContext;

        #endregion

        #region Constructor

        /// <summary>
        /// A group's kind is judged by its first InputParameter, so every group must hold at least
        /// one parameter. Shared is tested before scheme, and anything else counts as report
        /// values. An empty list leaves all three Has flags false.
        /// </summary>
        public DeleteParameterValuesViewModel(Context context, List<InputParameterGroup> inputParameterGroups)
        {
            _context = context;
            _inputParameterGroups = inputParameterGroups;

            foreach (InputParameterGroup group in _inputParameterGroups)
            {
                if (group.InputParameters[0].IsSharedParameter)
                {
                    _hasSharedValues = true;
                }
                else if (group.InputParameters[0].IsSchemeParameter)
                {
                    _hasSchemeValues = true;
                }
                else
                {
                    _hasReportValues = true;
                }
            }

            // A null or empty ContextString marks the global context. For any other context
            // DeleteCurrentContext starts true, so by default only that context is affected.
            _isGlobalContext = string.IsNullOrEmpty(context.ContextString);
            if (!_isGlobalContext)
            {
                _deleteCurrentContext = true;
            }

            // CanDelete decides whether the command is enabled, and ProcessDelete runs when it
            // executes.
            DeleteCommand = new DelegateCommand(ProcessDelete, CanDelete);
        }

        #endregion

        #region Properties

        public bool IsGlobalContext
        {
            get { return _isGlobalContext; }
        }

        public bool HasSharedValues
        {
            get { return _hasSharedValues; }
        }

        public bool IncludeSharedValues
        {
            get
            {
                return _includeSharedValues;
            }
            set
            {
                if (_includeSharedValues != value)
                {
                    _includeSharedValues = value;
                    OnPropertyChanged("IncludeSharedValues");
                }
            }
        }

        public bool HasSchemeValues
        {
            get { return _hasSchemeValues; }
        }

        public bool IncludeSchemeValues
        {
            get
            {
                return _includeSchemeValues;
            }
            set
            {
                if (_includeSchemeValues != value)
                {
                    _includeSchemeValues = value;
                    OnPropertyChanged("IncludeSchemeValues");
                }
            }
        }

        public bool HasReportValues
        {
            get { return _hasReportValues; }
        }

        public bool IncludeReportValues
        {
            get
            {
                return _includeReportValues;
            }
            set
            {
                if (_includeReportValues != value)
                {
                    _includeReportValues = value;
                    OnPropertyChanged("IncludeReportValues");
                }
            }
        }

        public bool DeleteAllContexts
        {
            get
            {
                return _deleteAllContexts;
            }
            set
            {
                if (_deleteAllContexts != value)
                {
                    _deleteAllContexts = value;
                    OnPropertyChanged("DeleteAllContexts");
                }
            }
        }

        public bool DeleteCurrentContext
        {
            get
            {
                return _deleteCurrentContext;
            }
            set
            {
                if (_deleteCurrentContext != value)
                {
                    _deleteCurrentContext = value;
                    OnPropertyChanged("DeleteCurrentContext");
                }
            }
        }

        #endregion

        #region ICommand Members

        public ICommand DeleteCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Only the three Include flags matter. DeleteAllContexts and DeleteCurrentContext have no
        /// effect on whether the command can run.
        /// </summary>
        private bool CanDelete(object parameter)
        {
            return (IncludeSharedValues || IncludeSchemeValues || IncludeReportValues);
        }

        private void ProcessDelete(object parameter)
        {
            List<BrokenRule> errors = null;
            // The progress scope covers both id collection and the removal call, and it is
            // disposed before any errors are shown.
            using (ProgressHelper.BeginMonitoredUiTask(false, ReportingResourceHelper.GetResourceString("DeletingParameterValues_Progress")))
            {
                List<Guid> reportDefinitionIds, outputReportIds, reportParamDefinitionIds;
                Guid? schemeId;
                GetIdsFromGroups(out schemeId, out outputReportIds, out reportDefinitionIds, out reportParamDefinitionIds);

                // The global context always goes through RemoveValuesFromContext, whatever
                // DeleteCurrentContext says. For a named context, clearing DeleteCurrentContext
                // sends the ids to RemoveValuesFromAllContexts instead, and errors are gathered
                // only on the single-context path.
                if (IsGlobalContext || DeleteCurrentContext)
                {
                    errors = ContextManagerBC.RemoveValuesFromContext(_context, schemeId, outputReportIds, reportDefinitionIds, reportParamDefinitionIds);
                }
                else
                {
                    ContextManagerBC.RemoveValuesFromAllContexts(schemeId, outputReportIds, reportDefinitionIds, reportParamDefinitionIds);
                }
            }

            // A null or empty error list shows nothing.
            if ((errors != null) && (errors.Count > 0))
            {
                ShowErrorMessages(errors);
            }

            // The dialog closes with true even after errors have been shown.
            Close(true);
        }

        /// <summary>
        /// Any output that no included group contributes to stays null, so kinds that are not
        /// selected or not present arrive as null rather than as empty lists. Each list holds
        /// distinct ids, deduplicated with Contains.
        /// </summary>
        private void GetIdsFromGroups(out Guid? schemeId, out List<Guid> outputReportIds, out List<Guid> reportDefinitionIds, out List<Guid> reportParamDefinitionIds)
        {
            schemeId = null;
            outputReportIds = null;
            reportDefinitionIds = null;
            reportParamDefinitionIds = null;

            foreach (InputParameterGroup group in _inputParameterGroups)
            {
                InputParameter parameter = group.InputParameters[0];
                if (parameter.IsSharedParameter)
                {
                    if (IncludeSharedValues)
                    {
                        if (reportParamDefinitionIds == null)
                        {
                            reportParamDefinitionIds = new List<Guid>();
                        }
                        foreach (InputParameter workItem in group.InputParameters)
                        {
                            // Reads .Value on the nullable id, so a shared parameter without a
                            // ReportParameterDefinitionId throws InvalidOperationException.
                            // Example: two parameters in one group that both reference definition
                            // X add X only once.
                            Guid reportParamDefinitionId = workItem.ParameterValue.ReportParameterDefinitionId.Value;
                            if (!reportParamDefinitionIds.Contains(reportParamDefinitionId))
                            {
                                reportParamDefinitionIds.Add(reportParamDefinitionId);
                            }
                        }
                    }
                }
                else if (parameter.IsSchemeParameter)
                {
                    if (IncludeSchemeValues)
                    {
                        // The scheme id comes from the group's first parameter only. If several
                        // scheme groups exist, the last one processed wins.
                        schemeId = parameter.ParameterValue.OutputSchemeId;
                    }
                }
                else
                {
                    if (IncludeReportValues)
                    {
                        // Each parameter is checked in turn, with the output-report test first.
                        // Output-report parameters contribute their OutputReportId, report
                        // parameters contribute their ReportDefinitionId, and a parameter that is
                        // neither is skipped.
                        foreach (InputParameter workItem in group.InputParameters)
                        {
                            if (workItem.IsOutputReportParameter)
                            {
                                if (outputReportIds == null)
                                {
                                    outputReportIds = new List<Guid>();
                                }
                                Guid outputReportId = workItem.ParameterValue.OutputReportId.Value;
                                if (!outputReportIds.Contains(outputReportId))
                                {
                                    outputReportIds.Add(outputReportId);
                                }
                            }
                            else if (workItem.IsReportParameter)
                            {
                                if (reportDefinitionIds == null)
                                {
                                    reportDefinitionIds = new List<Guid>();
                                }
                                Guid reportDefinitionId = workItem.ParameterValue.ReportDefinitionId.Value;
                                if (!reportDefinitionIds.Contains(reportDefinitionId))
                                {
                                    reportDefinitionIds.Add(reportDefinitionId);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
