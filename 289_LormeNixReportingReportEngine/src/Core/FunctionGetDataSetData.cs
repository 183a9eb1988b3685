using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

using LormeNix.Reporting.ReportEngine.DataConnector;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Expression used to get various data about a DataSet
    /// </summary>
    internal class FunctionGetDataSetData : IExpr
    {
        #region Private Fields

        /// <summary>
        /// Cache a map of DataSet name and connection string to referenced DataCommandDescriptor objects so that the connector doesn't need to be hit each time
        /// </summary>
        private static Dictionary<string, DataCommandDescriptor> _dataSetNameToCommandDescriptorCache;

        /// <summary>
        /// DataSet to query for info
        /// </summary>
        private DataSetDefn _dataSet;

        /// <summary>
        /// Whether to get name, display name, category, or description for the DataSet
        /// </summary>
        private WhatToGet _whatToGet;
        #endregion Private Fields

        /// <summary>
        /// Values are parsed from the function argument by case-sensitive Enum.TryParse, so "name"
        /// does not select Name.
        /// </summary>
        enum WhatToGet
        {
            Name,
            DisplayName,
            Category,
            Description,
            SupportsExternalFiltering,
        }

        #region Constructor (1) 

        /// <summary>
        /// One cache is shared by every instance and every report in the process. It is keyed by
        /// DataSet name and connection string.
        /// </summary>
        static FunctionGetDataSetData()
        {
            _dataSetNameToCommandDescriptorCache = new Dictionary<string, DataCommandDescriptor>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="whatToGetInput"></param>
        /// <param name="dataSet"></param>
        public FunctionGetDataSetData(string whatToGetInput, DataSetDefn dataSet)
        {
            // When the input does not parse, _whatToGet stays at its default, Name.
            // CheckWhatToGetValue lets callers reject such input first.
            Enum.TryParse(whatToGetInput, out _whatToGet);
            _dataSet = dataSet;
        }

        #endregion Constructor 

        #region Public Methods (9) 

        /// <summary>
        /// Gets the TypeCode for the value returned by this Expr
        /// </summary>
        /// <returns></returns>
        public TypeCode GetTypeCode()
        {
            // Only SupportsExternalFiltering yields a Boolean. Every other selection yields a
            // string.
            if (_whatToGet == WhatToGet.SupportsExternalFiltering)
            {
                return TypeCode.Boolean;
            }
            else
            {
                return TypeCode.String;
            }
        }

        /// <summary>
        /// Does this Expr return a constant value
        /// </summary>
        /// <returns></returns>
        public bool IsConstant()
        {
            // The result is never treated as constant, because descriptors come from the data
            // connector at evaluation time.
            return false;
        }

        /// <summary>
        /// Optimize expression if constant IExpr returned
        /// </summary>
        /// <returns></returns>
        public IExpr ConstantOptimization()
        {
            return this;
        }

        /// <summary>
        /// Evaluate the function.
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        public object Evaluate(Report report, Row row)
        {
            // With no report, as during folding, nothing is looked up and the result is null.
            if (report != null)
            {
                DataCommandDescriptor referencedCommand = null;
                if (TryGetCommandDescriptor(_dataSet, out referencedCommand))
                {
                    switch (_whatToGet)
                    {
                        case WhatToGet.Name:
                            return referencedCommand.Name;
                        case WhatToGet.DisplayName:
                            return referencedCommand.DisplayName;
                        case WhatToGet.Category:
                            {
                                // A blank category or description is returned as an empty string,
                                // never as null or whitespace.
                                if (string.IsNullOrWhiteSpace(referencedCommand.Category))
                                {
                                    return string.Empty;
                                }

                                return referencedCommand.Category;
                            }
                        case WhatToGet.Description:
                            {
                                if (string.IsNullOrWhiteSpace(referencedCommand.Description))
                                {
                                    return string.Empty;
                                }

                                return referencedCommand.Description;
                            }
                        case WhatToGet.SupportsExternalFiltering:
                            return referencedCommand.SupportsExternalFiltering;
                    }
                }
                else if(referencedCommand == null)
                {
                    // Reached when no available command matches the query source. This includes
                    // the case where the connector lookup threw and was logged.
                    throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_GetDataSetDataFunctionError"), _dataSet.Name.Nm));
                }
            }

            return null;
        }

        /// <summary>
        /// Evaluate the expr as a string value.
        /// </summary>
        /// <param name="report"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public string EvaluateString(Report report, Row row)
        {
            return Convert.ToString(Evaluate(report, row));
        }

        /// <summary>
        /// Evaluate the expr as a double value.
        /// </summary>
        /// <param name="report"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public double EvaluateDouble(Report report, Row row)
        {
            return Double.NaN;
        }

        /// <summary>
        /// Evaluate the expr a a decimal value.
        /// </summary>
        /// <param name="report"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public decimal EvaluateDecimal(Report report, Row row)
        {
            return Decimal.MinValue;
        }

        /// <summary>
        /// Evaluate the expr as an Int32 value.
        /// </summary>
        /// <param name="report"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public Int32 EvaluateInt32(Report report, Row row)
        {
            return Int32.MinValue;
        }

        /// <summary>
        /// Evaluate the expr as a DateTime value.
        /// </summary>
        /// <param name="report"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public DateTime EvaluateDateTime(Report report, Row row)
        {
            return DateTime.MinValue;
        }

        /// <summary>
        /// Evaluate the expr as a bool value.
        /// </summary>
        /// <param name="report"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public bool EvaluateBoolean(Report report, Row row)
        {
            // Convert.ToBoolean turns a null result into false and parses string results as "True"
            // or "False".
            return Convert.ToBoolean(Evaluate(report, row));
        }
        #endregion Public Methods 

        #region Private Methods (1) 

        private bool TryGetCommandDescriptor(DataSetDefn dataSet, out DataCommandDescriptor referencedCommand)
        {
            referencedCommand = null;
            // Matching ignores case because both sides are upper-cased, so a source of "orders"
            // matches a command named "Orders".
            string dataSetSource = dataSet.Query.CommandText.Source.ToUpperInvariant();
            string connectString;
            try
            {
                connectString = dataSet.Query.DataSourceDefn.ConnectionProperties.ConnectstringValue;
            }
            catch (Exception e)
            {
                Connector.LogException(e);
                return false;
            }
            string cacheKey = dataSet.Name.Nm + "\0" + connectString;
            DataCommandDescriptor cachedCommand;
            bool useCached;
            lock (_dataSetNameToCommandDescriptorCache)
            {
                useCached = _dataSetNameToCommandDescriptorCache.TryGetValue(cacheKey, out cachedCommand)
                    && cachedCommand.Name.ToUpperInvariant() == dataSetSource;
            }

            // A cached entry is used only while its name still equals this DataSet's source.
            // Otherwise the commands are fetched again and the entry is overwritten.
            if (useCached)
            {
                // just use the cached value
                referencedCommand = cachedCommand;
            }
            else
            {
                try
                {
                    // Every command on the DataSet's connection string is requested. Any exception
                    // is logged and treated as not found.
                    IEnumerable<DataCommandDescriptor> allCommands = DataProviderHelper.GetAvailableCommands(connectString);
                    if (allCommands != null)
                    {
                        foreach (DataCommandDescriptor availableCommand in allCommands)
                        {
                            // The first matching command wins and is cached under the DataSet
                            // name and connection string.
                            if (availableCommand.Name.ToUpperInvariant() == dataSetSource)
                            {
                                referencedCommand = availableCommand;
                                lock (_dataSetNameToCommandDescriptorCache)
                                {
                                    _dataSetNameToCommandDescriptorCache[cacheKey] = availableCommand;
                                }
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Connector.LogException(e);
                }
            }
            return referencedCommand != null;
        }

        /// <summary>
        /// Lets a caller validate the argument before constructing, since the constructor ignores a
        /// parse failure.
        /// </summary>
        internal static bool CheckWhatToGetValue(string whatToGetInput)
        {
            WhatToGet whatToGet;
            return Enum.TryParse(whatToGetInput, out whatToGet);
        }

        #endregion Private Methods 
    }
}
