using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.ReportEngine.Validation;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Windows.Input;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.FrameImageHelper.Settings;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
    public class LoggingOptionsViewModel : BaseViewModel<ReportingSettings>
    {
        /// <summary>
        /// Business class managing retrieval, caching and persisting instances  of the logging settings.
        /// </summary>
        private readonly LoggingOptions _options;

        /// <summary>
        /// Dummy entity that allows us to support the serialize/deserialize mechanism in the base view model class.
        /// </summary>
        private static readonly ReportingSettings _dummyEntity = new ReportingSettings();

        /// <summary>
        /// Gets the instance of logging options being edited.
        /// </summary>
        public LoggingOptions EditedOptions
        {
            get { return _options; }
        }

        /// <summary>
        /// Gets or sets whether logging is to be performed for this view.
        /// </summary>
        public bool IsLoggingEnabled
        {
            get { return _options.IsEnabled; }
            set
            {
                if (_options.IsEnabled != value)
                {
                    _options.IsEnabled = value;
                    OnNonEntityPropertyChanged("IsLoggingEnabled");
                }
            }
        }

        /// <summary>
        /// Gets or sets a path string identifying the destination log file.
        /// </summary>
        public string LogFilePath
        {
            get { return _options.LogFilePath; }
            set
            {
                if (_options.LogFilePath != value)
                {
                    _options.LogFilePath = value;
                    OnNonEntityPropertyChanged("LogFilePath");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the log data will be appended to the end of the file.
        /// </summary>
        public bool AppendToLog
        {
            get { return _options.AppendEntries; }
            set
            {
                if (_options.AppendEntries != value)
                {
                    _options.AppendEntries = value;
                    OnNonEntityPropertyChanged("AppendToLog");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether extended output will be included in the log.
        /// </summary>
        public bool IsOutputVerbose
        {
            get { return _options.IsVerbose; }
            set
            {
                if (_options.IsVerbose != value)
                {
                    _options.IsVerbose = value;
                    OnNonEntityPropertyChanged("IsOutputVerbose");
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating whether the log should contain dimension values.
        /// </summary>
        public bool LogDimensions
        {
            get { return _options.HasDimensions; }
            set
            {
                if (_options.HasDimensions != value)
                {
                    _options.HasDimensions = value;
                    OnNonEntityPropertyChanged("LogDimensions");
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating whether the log should contain identified member points referenced by dimension start/end points.
        /// </summary>
        public bool LogDimensionPoints
        {
            get { return _options.HasDimensionPoints; }
            set
            {
                if (_options.HasDimensionPoints != value)
                {
                    _options.HasDimensionPoints = value;
                    OnNonEntityPropertyChanged("LogDimensionPoints");
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating whether the log should include member points referenced by dimension start/end points that were not identified on the tracing.
        /// </summary>
        public bool LogMissingPoints
        {
            get { return _options.IncludeMissingPoints; }
            set
            {
                if (_options.IncludeMissingPoints != value)
                {
                    _options.IncludeMissingPoints = value;
                    OnNonEntityPropertyChanged("LogMissingPoints");
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating whether the log should contain diagram labels.
        /// </summary>
        public bool LogLabels
        {
            get { return _options.HasLabels; }
            set
            {
                if (_options.HasLabels != value)
                {
                    _options.HasLabels = value;
                    OnNonEntityPropertyChanged("LogLabels");
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating whether the log should contain diagram annotations.
        /// </summary>
        public bool LogAnnotations
        {
            get { return _options.HasAnnotations; }
            set
            {
                if (_options.HasAnnotations != value)
                {
                    _options.HasAnnotations = value;
                    OnNonEntityPropertyChanged("LogAnnotations");
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating whether the log should contain the frame dimensions.
        /// </summary>
        public bool LogFrame
        {
            get { return _options.HasFrame; }
            set
            {
                if (_options.HasFrame != value)
                {
                    _options.HasFrame = value;
                    OnNonEntityPropertyChanged("LogFrame");
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating whether the log should contain the imported CAD objects (lines and annotation).
        /// </summary>
        public bool LogCadObjects
        {
            get { return _options.HasCadObjects; }
            set
            {
                if (_options.HasCadObjects != value)
                {
                    _options.HasCadObjects = value;
                    OnNonEntityPropertyChanged("LogCadObjects");
                }
            }
        }

        /// <summary>
        /// Gets the OK command callback.
        /// </summary>
        public ICommand OkCommand { get; private set; }

        /// <summary>
        /// Ctor.
        /// </summary>
        public LoggingOptionsViewModel(LoggingOptions optionsToEdit)
            : base(_dummyEntity, EditMode.None)
        {
            // Create a clone of the view model instance.
            _options = (LoggingOptions) optionsToEdit.Clone();
            OkCommand = new DelegateCommand(OnOk);
        }

        #region Behaviour

        /// <summary>
        /// Perform Ok button response.
        /// </summary>
        /// <param name="parameter"></param>
        public void OnOk(object parameter)
        {
            // Validation runs again on OK, since the bound properties do not trigger it on each
            // change.
            Validate();

            if (Errors.Count < 1)
            {
                // Point logging depends on dimension logging, so the sub-options are cleared when
                // dimensions are off to keep saved options consistent.
                if (!_options.HasDimensions)
                {
                    _options.HasDimensionPoints = false;
                    _options.IncludeMissingPoints = false;
                }
                Close(/*closeResult*/true);
            }
        }

        /// <summary>
        /// Perform validation of the selected options.
        /// </summary>
        public override void Validate()
        {
            // Errors are rebuilt from scratch on each validation, so corrected inputs drop their
            // old messages.
            Errors.Clear();

            base.Validate();

            // Validate the log file path.
            if (_options.IsEnabled)
            {
                if (String.IsNullOrWhiteSpace(_options.LogFilePath))
                {
                    Errors.Add(new BrokenRule(Entity, "LogFilePath", "FrameImage_Logging_FilePathBlank"));
                    // Reports at most one path error; a blank path is not also reported as
                    // invalid.
                    return;
                }

                if (!PathHelper.IsValidPath(_options.LogFilePath))
                {
                    Errors.Add(new BrokenRule(Entity, "LogFilePath", "FrameImage_Logging_FilePathInvalid"));
                    return;
                }
            }
        }

        public override bool CanClose(bool closeResult)
        {
            // Cancelling always closes; only an OK close is subject to the base class's check.
            return closeResult ? base.CanClose(closeResult) : true;
        }

        #endregion //Behaviour
    }
}
