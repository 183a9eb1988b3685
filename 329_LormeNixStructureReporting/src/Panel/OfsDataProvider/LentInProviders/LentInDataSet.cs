using System;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using Daldaren.ServiceInterfaces;
using Daldaren.Logging;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using DataField = LormeNix.Reporting.ReportEngine.DataProvider.DataField;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider.ReportingData;
using LormeNix.Structure.Reporting.OfsDataProvider.LentInRecalculation;

namespace LormeNix.Structure.Reporting.Panel.OfsDataProvider.LentInProviders
{
    /// <summary>
    /// Base class for add-on data sets. The reporting engine calls GatherData, and derived classes
    /// supply the result through DoQuery.
    /// </summary>
    public abstract class LentInDataSet: ILayoutDataSet
    {
        public abstract string DataSetKey { get; }

        /// <summary>
        /// An empty sequence is passed to OfsQuery.GetContextData when the data is actually
        /// gathered.
        /// </summary>
        public virtual IEnumerable<DataContextType> PreferredReportingType => Enumerable.Empty<DataContextType>();

        public virtual bool IsVisible => true;

        public virtual string DisplayName => null;

        public virtual string Description => null;

        public virtual string Category => null;

        public virtual IEnumerable<QueryParameterDescriptor> QueryParameters => Enumerable.Empty<QueryParameterDescriptor>();

        private IReportEnvironmentService reportEnvironmentService;
        /// <summary>
        /// Get the Report Environment Service for the report being used
        /// </summary>
        public IReportEnvironmentService ReportEnvironmentService
        {
            get { return reportEnvironmentService; }
            internal set { reportEnvironmentService = value; }
        }

        private IJobPortalEx _portal;
        /// <summary>
        /// Get the IJobPortalEx object that was passed to the reporting engine.
        /// </summary>
        public IJobPortalEx Portal
        {
            get { return _portal; }
            internal set { _portal = value; }
        }
        private ReadOnlyCollection<DataContextPart> _dataPartChain = null;
        /// <summary>
        /// Gets the chain of possible data context parts.  This allows the data provider to access any data context to help build the result set being returned.
        /// If you are adding a new context type and writing a data provider to go along with it, you should only return the data you need that is associated with the 
        /// displayed context.
        /// </summary>
        protected ReadOnlyCollection<DataContextPart> DataPartChain
        {
            get { return _dataPartChain; }
        }

        /// <summary>
        /// This is shared by every data set, so assigning it affects all instances.
        /// </summary>
        private static IReportLoggingService reportLogging;
        /// <summary>
        /// Get an instance of the reporting logging service
        /// </summary>
        public static IReportLoggingService ReportLogging
        {
            get { return reportLogging; }
            set { reportLogging = value; }
        }

        /// <summary>
        /// Allows for setting which fields should or should not be compared.  If this method returns false,
        /// the field will se skipped.
        /// </summary>
        /// <param name="fieldName">A string that is the name of the field.</param>
        /// <param name="newJob">True if the data being compared is from a new job, false if it comes from the last job.</param>
        /// <returns>True if this field should be compared, false if it shouldn't.</returns>
        public virtual bool ShouldFieldBeCompared(string fieldName, bool newJob)
        {
            return true;
        }

        /// <summary>
        /// Helper that allows us to safely access the Reporting Logging Service from the framework itself.  If you want to
        /// log messages, you can do that here as well and this method will check the null before calling the method.
        /// </summary>
        /// <param name="message">A string that is the message you want to produce.  Messages should be short and not format
        /// heavy.  If you need lots of formatting, create a normal log to start an instrumentation timer.</param>
        public static void SafeAddIntrumenationMessage(string message)
        {
            // The logging service can be unset, so messages are silently dropped until it is
            // assigned.
            if (ReportLogging != null)
            {
                ReportLogging.AddIntrumenationMessage(message);
            }
        }

        /// <summary>
        /// Helper that allows us to check whether or not the log level is set to Instrumentation.  This method
        /// will safely check to see if the reporting logger has been initialized before returning the value.
        /// This method should be used to wrap situations where expensive formatting is required before logging.
        /// </summary>
        /// <returns>True if the reporting logging service has been initialized and the log level is set to Instrumentation.</returns>
        public static bool SafeIsInstrumentationEnabled()
        {
            // Reports false whenever no logging service has been assigned.
            bool isEnabled = false;
            if (ReportLogging != null)
            {
                return ReportLogging.IsInstrumentationEnabled;
            }
            return isEnabled;
        }

        /// <summary>
        /// Checks to see if the reporting logger has been initialized before allowing an instrumentation timer to be created.
        /// </summary>
        /// <param name="message">A string that is the message that should be associated with the timer.  This text will appear
        /// when the timer ends.</param>
        /// <returns>Null if reporting logging hasn't been initialized, otherwise returns an IDisposable object.</returns>
        public static IDisposable SafeCreateInstrumentationTimer(string message)
        {
            // Callers must handle a null result. Wrapping it in a using statement works, because a
            // null resource is simply not disposed.
            if(ReportLogging != null)
            {
                return ReportLogging.CreateInstrumentationTimer(message);
            }
            return null;
        }

        /// <summary>
        /// This is the method for clearing cached data stored in a dataset
        /// </summary>
        public virtual void ClearCachedData()
        {
        }

        public virtual void BeforeProcessScheme()
        {

        }

        protected abstract ILayoutDataResult DoQuery(LormeNixOutputCommand command, ReadOnlyCollection<DataContextPart> dataContexts, bool schemaOnly);
        
        /// <summary>
        /// In schema-only mode the contexts pass through unchanged, and neither the chain nor the
        /// portal is updated.
        /// </summary>
        internal ILayoutDataResult GatherData(LormeNixOutputCommand command, ReadOnlyCollection<DataContextPart> dataContexts, bool schemaOnly)
        {
            if (schemaOnly == false)
            {
                // The full chain is stored before it is narrowed, so DoQuery can still reach every
                // context through DataPartChain.
                this._dataPartChain = dataContexts;
                var newContexts = OfsQuery.GetContextData(PreferredReportingType, dataContexts);
                OfsModelService ofsService;
                OutputServiceBroker.TryFindService<OfsModelService>(out ofsService);
                // Portal is set only when the service is found. Otherwise it keeps whatever value
                // it had before.
                if (ofsService != null)
                {
                    Portal = ofsService.JobPortal;
                }
                // DoQuery receives only the contexts selected for PreferredReportingType.
                return this.DoQuery(command, newContexts.AsReadOnly(), schemaOnly);
            }
            return this.DoQuery(command, dataContexts, schemaOnly);
        }
    }
}
