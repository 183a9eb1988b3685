/*
 * Works out which data context type a reporting dataset request should run against, then runs the
 * dataset query through the transaction manager. Callers pass a dataset enum and a set of context
 * parts. GetCorrespondingContextType narrows the parts' types to one the dataset accepts. It tries
 * a type preferred by the dataset, then the nearest type by a fixed rank, then each part's own
 * type, then the type resolved from the first part, and throws when none passes. The chosen type,
 * the parts and any query parameters then go to DataProviderBC's custom functions. One shared
 * instance is reached through Instance, and it also holds a dictionary of print item quantities
 * handed out to callers.
 */
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.DataItems;
using LormeNix.Materials.API;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Foundation.Units.UI;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.Utilities;
using System.Collections.Generic;
using System;
using System.Linq;
namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    public partial class DataProviderManagerBC : IExposeManagementDataProvider, IDataProviderManagerBC
    {
        /// <summary>
        /// Backing field for Instance; stays null until the first read of the property.
        /// </summary>
        private static DataProviderManagerBC _instance = null;

        public static DataProviderManagerBC Instance
        {
            get
            {
                // The object is created on the first read, and every later read returns that same
                // object.
                if (_instance == null)
                {
                    _instance = new DataProviderManagerBC();
                }
                return _instance;
            }
        }

        private DataProviderBC _bc;
        private VolumeConverter _volumeConverter = new VolumeConverter();

        /// <summary>
        /// Keyed by long with int counts. GetPrintItemQuantities returns this very object rather
        /// than a copy, so entries a caller adds or removes stay visible to every later caller of
        /// the same instance.
        /// </summary>
        private Dictionary<long, int> _printItemQuantities = new Dictionary<long, int>();

        public DataProviderManagerBC()
        {
            _bc = new DataProviderBC();
        }

        public string GetApplicationCategoryFullName(Guid? applicationCategoriesId)
        {
            // A null id returns null without calling the materials API.
            if (applicationCategoriesId.HasValue)
            {
                return MaterialApi.MaterialLists.GetApplicationCategoryFullName(applicationCategoriesId.Value);
            }

            return null;
        }

        internal Dictionary<long, int> GetPrintItemQuantities()
        {
            return _printItemQuantities;
        }

        public object GetReportingDataSet(ReportingDataSetsEnum dataSet, IEnumerable<DataContextPart> contextParts)
        {
            // Public entry point with no extra query parameters; null is passed on as the
            // parameter list.
            return this.GetReportingDataSet(dataSet, contextParts, null);
        }

        internal object GetReportingDataSet(ReportingDataSetsEnum dataSet, IEnumerable<DataContextPart> contextParts, IList<Tuple<QueryParameterObjectEnum, object>> queryParameters) 
        {
            // Null parts are rejected here with the same message GetCorrespondingContextType would
            // throw, before any type resolution.
            if (contextParts != null)
            {
                var contextType = GetCorrespondingContextType(dataSet, contextParts);

                // GetCorrespondingContextType can still return Invalid. This happens for datasets
                // whose check accepts every type, when the parts carry a single Invalid type, so
                // this guard is needed.
                if (contextType == DataContextType.Invalid)
                {
                    throw new Exception("Invalid context type");
                }

                // The dataset, the resolved type, the original parts and the possibly null query
                // parameters are handed to DataProviderBC in this order; the result comes back
                // untyped as object.
                return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(
                        DataProviderBC.CustomFunction.GetReportingDataSet, dataSet, contextType, contextParts, queryParameters);
            }
            else
            {
                throw new Exception("Context type is not set");
            }
        }

        internal IList<TripData> GetTripDataSet(ReportingDataSetsEnum trip, IEnumerable<DataContextPart> contextParts)
        {
            // The rules of the Trip dataset are applied. Trip falls to the default branch of
            // CheckValidContextTypeForDataSet, so any single context type passes, and null parts
            // throw "Context type is not set".
            var contextType = GetCorrespondingContextType(ReportingDataSetsEnum.Trip, contextParts);

            if (contextType != DataContextType.Invalid)
            {
                // The cast uses as, so a result that is not an IList<TripData> becomes null
                // instead of throwing.
                return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(
                        DataProviderBC.CustomFunction.GetTripDataSet, contextType, contextParts) as IList<TripData>;
            }
            else
            {
                throw new Exception("Invalid context type for the dataset");
            }
        }

        internal IList<OptionData> GetOptionDataSet(ReportingDataSetsEnum option, IEnumerable<DataContextPart> contextParts)
        {
            // Option is one of the datasets whose context type must appear in the list checked by
            // IsValidContextTypeForDataSet.
            var contextType = GetCorrespondingContextType(ReportingDataSetsEnum.Option, contextParts);

            if (contextType != DataContextType.Invalid)
            {
                // As with trips, a result that is not an IList<OptionData> is returned as null.
                return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(
                        DataProviderBC.CustomFunction.GetOptionDataSet, contextType, contextParts) as IList<OptionData>;
            }
            else
            {
                throw new Exception("Invalid context type for the dataset");
            }
        }

        /// <summary>
        /// Gets the corresponding context type.
        /// </summary>
        /// <param name="dataSet">The data set.</param>
        /// <param name="contextParts">The context parts.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception">
        /// </exception>
        private DataContextType GetCorrespondingContextType(ReportingDataSetsEnum dataSet, IEnumerable<DataContextPart> contextParts)
        {
            if (contextParts != null)
            {
                var dataContextType = DataContextType.Invalid;
                bool isValid;

                // This is a deferred query, so Count, FirstOrDefault and Any below each enumerate
                // contextParts again.
                var contextPartsTypes = contextParts.Select(t => t.ContextType).Distinct();
                // Parts of mixed types need a choice among them. A single shared type, or no parts
                // at all, is taken as it is in the else branch.
                if (contextPartsTypes.Count() > 1)
                {
                    // The dataset's preferred type is used when it has one; otherwise the first
                    // distinct type among the parts stands in.
                    dataContextType = GetCorrespondingContextTypeByDataset(dataSet, contextPartsTypes.FirstOrDefault());
                    // If the preferred type is not among the parts, it is swapped for the nearest
                    // present type by rank.
                    dataContextType = FindClosestContextTypeAvailable(dataContextType, contextPartsTypes);

                    isValid = CheckValidContextTypeForDataSet(dataSet, dataContextType);

                    if (!isValid)
                    {
                        // All context parts are scanned for a type that passes the check; if
                        // none does, the closest type found above is kept and used unless it is
                        // Invalid.
                        dataContextType = GetValidContextTypeFromContextPart(dataSet, contextParts, dataContextType);

                        if (dataContextType != DataContextType.Invalid)
                        {
                            isValid = true;
                        }
                    }
                }
                else
                {
                    // With no parts at all, FirstOrDefault yields the enum's zero value, which is
                    // then checked like any other type.
                    dataContextType = contextPartsTypes.FirstOrDefault();
                    isValid = CheckValidContextTypeForDataSet(dataSet, dataContextType);
                }

                if (isValid)
                {
                    return dataContextType;
                }
                else
                {
                    // Last hope by resolving the first context part.
                    dataContextType = ContextHelper.ResolveContextPart(contextParts.FirstOrDefault()).ContextType;

                    // The resolved type goes through the same dataset check, and a failure here
                    // ends the search with an exception.
                    isValid = CheckValidContextTypeForDataSet(dataSet, dataContextType);

                    if (!isValid)
                    {
                        throw new Exception("Invalid context type");
                    }

                    return dataContextType;
                }
            }
            else
            {
                throw new Exception("Context type is not set");
            }
        }

        /// <summary>
        /// Gets the valid type from the contexts available.
        /// </summary>
        /// <param name="dataSet">The data set.</param>
        /// <param name="contextParts">The context parts.</param>
        /// <param name="contextType">Type of the context.</param>
        /// <returns></returns>
        private DataContextType GetValidContextTypeFromContextPart(ReportingDataSetsEnum dataSet, IEnumerable<DataContextPart> contextParts, DataContextType contextType)
        {
            // Parts are scanned in their given order, duplicates included.
            bool contextValid = false;
            DataContextType contextTypeValid = DataContextType.Invalid;
            foreach (DataContextPart contextPart in contextParts)
            {
                contextTypeValid = contextPart.ContextType;
                contextValid = CheckValidContextTypeForDataSet(dataSet, contextTypeValid);
                if (contextValid)
                {
                    break;
                }
            }
            // Returns the type of the first part that passes the dataset check. If none passes,
            // the incoming type is returned unchanged, so the caller still sees Invalid when it
            // passed Invalid.
            return contextType = contextValid ? contextTypeValid : contextType;
        }

        /// <summary>
        /// Look if a Context Type is valid in the list and if not find the closest one based on the hierarchy.
        /// </summary>
        /// <param name="contextType">Type of the context.</param>
        /// <param name="contextPartsTypes">The context parts types.</param>
        /// <returns></returns>
        private DataContextType FindClosestContextTypeAvailable(DataContextType contextType, IEnumerable<DataContextType> contextPartsTypes)
        {
            // A type already present among the parts is returned as it is.
            if (!contextPartsTypes.Any(t => t == contextType))
            {
                int contextTypeInt = ConvertContextTypeToInteger(contextType);
                // Types ranked 0 (Invalid and every type not listed in
                // ConvertContextTypeToInteger) have no position, so they are returned unchanged.
                if (contextTypeInt > 0)
                {
                    DataContextType contextTypeClosestHigher = DataContextType.Invalid;
                    DataContextType contextTypeClosestLower = DataContextType.Invalid;
                    // Both best distances start at 13, one above the top rank of 12. Any real
                    // difference, at most 12, beats this for the first candidate on each side.
                    int good1 = ConvertContextTypeToInteger(DataContextType.VTTPLine) + 1;
                    int good2 = good1;

                    // Example: target Flag (8) with parts Truss (7) and Package (11). Truss
                    // becomes the lower candidate at distance 1 and Package the higher at distance
                    // 3. Package is returned even though Truss is closer.
                    foreach (var item in contextPartsTypes)
                    {
                        int itemInt = ConvertContextTypeToInteger(item);

                        // The comparisons are strict, so a part with the same rank as the target
                        // is skipped. Of two parts at the same distance, the first one met is
                        // kept.
                        if (contextTypeInt < itemInt && itemInt - contextTypeInt < good1)
                        {
                            contextTypeClosestHigher = item;
                            good1 = itemInt - contextTypeInt;
                        }
                        else if (contextTypeInt > itemInt && contextTypeInt - itemInt < good2)
                        {
                            contextTypeClosestLower = item;
                            good2 = contextTypeInt - itemInt;
                        }
                    }

                    // Selecting the highest one. All datasets are viz a viz with the Truss or highter element.
                    contextType = contextTypeClosestHigher != DataContextType.Invalid ? contextTypeClosestHigher : contextTypeClosestLower;
                }
            }
            // When every part shares the target's rank, no candidate is set and Invalid is
            // returned. For example, target Install with parts Task and Tripping are all rank 5.
            // The caller then falls back to checking each part.
            return contextType;
        }

        /// <summary>
        /// Converts the type of the context to integer based on the hierarchy.
        /// </summary>
        /// <param name="contextType">Type of the context.</param>
        /// <returns></returns>
        private int ConvertContextTypeToInteger(DataContextType contextType)
        {
            // Higher numbers sit further down the hierarchy, from Trailer at 1 to VTTPLine at 12.
            // Types that share a number count as equally close to any target.
            switch (contextType)
            {
                case DataContextType.VTTPLine:
                    return 12;
                case DataContextType.Package:
                    return 11;
                case DataContextType.Item:
                    return 10;
                case DataContextType.Bundle:
                    return 9;
                case DataContextType.Flag:
                    return 8;
                case DataContextType.TFF:
                case DataContextType.Truss:
                    return 7;
                case DataContextType.TruckDetail:
                    return 6;
                case DataContextType.Task:
                case DataContextType.Tripping:
                case DataContextType.Install:
                    return 5;
                case DataContextType.Loader:
                    return 4;
                case DataContextType.Trip:
                    return 3;
                case DataContextType.Location:
                    return 2;
                case DataContextType.Trailer:
                    return 1;
                // Zero marks a type with no place in the ranking; FindClosestContextTypeAvailable
                // leaves such a target as it is.
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Gets corresponding context type of the dataset.
        /// </summary>
        /// <param name="dataSetEnum">The data set enum.</param>
        /// <param name="defaultContextType">Type of the default context.</param>
        /// <returns></returns>
        private DataContextType GetCorrespondingContextTypeByDataset(ReportingDataSetsEnum dataSetEnum, DataContextType defaultContextType)
        {
            // Maps a dataset to the context type it is built on. Several delivery and installation
            // datasets share Location.
            switch (dataSetEnum)
            {
                case ReportingDataSetsEnum.VTTPLine:
                    return DataContextType.VTTPLine;
                case ReportingDataSetsEnum.Package:
                    return DataContextType.Package;
                case ReportingDataSetsEnum.Bundle:
                    return DataContextType.Bundle;
                case ReportingDataSetsEnum.Collections:
                    return DataContextType.Flag;
                case ReportingDataSetsEnum.RelatedTruss:
                    return DataContextType.Truss;
                case ReportingDataSetsEnum.Truck:
                    return DataContextType.TruckDetail;
                case ReportingDataSetsEnum.LoadAssignment:
                    return DataContextType.Trip;
                case ReportingDataSetsEnum.VPTrussInstall:
                    return DataContextType.Install;
                case ReportingDataSetsEnum.InstallTruckSummary:
                    return DataContextType.Task;
                case ReportingDataSetsEnum.LoaderProduction:
                    return DataContextType.Loader;
                case ReportingDataSetsEnum.TrussTripping:
                case ReportingDataSetsEnum.TrussTripped:
                case ReportingDataSetsEnum.IdentifyAndArrange:
                case ReportingDataSetsEnum.TrussInstall:
                case ReportingDataSetsEnum.TrussInstallDetail:
                case ReportingDataSetsEnum.DeliverySchedule:
                case ReportingDataSetsEnum.TrussNailingProduced:
                    return DataContextType.Location;
                case ReportingDataSetsEnum.Trailer:
                    return DataContextType.Trailer;
                case ReportingDataSetsEnum.PrintOnceItemStrap:
                    return DataContextType.TFF;
                default:
                    // In GetCorrespondingContextType the fallback is the first distinct type among
                    // the parts, so an unmapped dataset keeps the caller's own type.
                    return defaultContextType;
            }
        }

        /// <summary>
        /// An inverse of Get Corr Context Type by Dataset
        /// Gets the corresponding data set enum.
        /// </summary>
        /// <param name="contextType">Type of the context.</param>
        /// <returns></returns>
        private ReportingDataSetsEnum? GetCorrespondingDataSetEnumByContextType(DataContextType contextType)
        {
            // Where several datasets share one context type, a single dataset is returned:
            // Location gives DeliverySchedule. VTTPLine, Trailer and any type not listed give
            // null.
            switch (contextType)
            {
                case DataContextType.Package:
                    return ReportingDataSetsEnum.Package;
                case DataContextType.Header:
                    return ReportingDataSetsEnum.Membership;
                case DataContextType.Bundle:
                    return ReportingDataSetsEnum.Bundle;
                case DataContextType.Flag:
                    return ReportingDataSetsEnum.Collections;
                case DataContextType.TruckDetail:
                    return ReportingDataSetsEnum.Truck;
                case DataContextType.Trip:
                    return ReportingDataSetsEnum.LoadAssignment;
                case DataContextType.Truss:
                    return ReportingDataSetsEnum.RelatedTruss;
                case DataContextType.Loader:
                    return ReportingDataSetsEnum.LoaderProduction;
                case DataContextType.Task:
                    return ReportingDataSetsEnum.InstallTruckSummary;
                case DataContextType.Install:
                    return ReportingDataSetsEnum.VPTrussInstall;
                case DataContextType.Location:
                    return ReportingDataSetsEnum.DeliverySchedule;
                case DataContextType.Item:
                    return ReportingDataSetsEnum.PrintOnceItem;
                case DataContextType.TFF:
                    return ReportingDataSetsEnum.PrintOnceItemStrap;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Checks the type of the valid context.
        /// </summary>
        /// <param name="dataSet">The data set.</param>
        /// <param name="contextType">Type of the context.</param>
        /// <returns></returns>
        private bool CheckValidContextTypeForDataSet(ReportingDataSetsEnum dataSet, DataContextType contextType)
        {
            // Only the listed datasets restrict their context type.
            switch (dataSet)
            {
                case ReportingDataSetsEnum.LoaderProduction:
                case ReportingDataSetsEnum.Trailer:
                case ReportingDataSetsEnum.Truck:
                case ReportingDataSetsEnum.Bundle:
                case ReportingDataSetsEnum.VTTPLine:
                case ReportingDataSetsEnum.Package:
                case ReportingDataSetsEnum.ProductionCurrent:
                case ReportingDataSetsEnum.ProductionDay:
                case ReportingDataSetsEnum.ProductionShift:
                case ReportingDataSetsEnum.ProductionTime:
                case ReportingDataSetsEnum.PrintOnceItem:
                case ReportingDataSetsEnum.PrintOnceItemStrap:
                case ReportingDataSetsEnum.LoaderLineup:
                case ReportingDataSetsEnum.TrussTripping:
                case ReportingDataSetsEnum.TrussTripped:
                case ReportingDataSetsEnum.TrussInstall:
                case ReportingDataSetsEnum.VPTrussInstall:
                case ReportingDataSetsEnum.Membership:
                case ReportingDataSetsEnum.InstallTruckSummary:
                case ReportingDataSetsEnum.TrussInstallDetail:
                case ReportingDataSetsEnum.IdentifyAndArrange:
                case ReportingDataSetsEnum.Collections:
                case ReportingDataSetsEnum.LoadAssignment:
                case ReportingDataSetsEnum.Option:
                case ReportingDataSetsEnum.DeliverySchedule:
                case ReportingDataSetsEnum.RelatedTruss:
                case ReportingDataSetsEnum.PrintRelatedTruss:
                case ReportingDataSetsEnum.TrussNailingProduced:
                case ReportingDataSetsEnum.Shortage:
                case ReportingDataSetsEnum.ProducedMaterials:
                case ReportingDataSetsEnum.ExtendedStrap:
                    return IsValidContextTypeForDataSet(dataSet, contextType);
                default:
                    // Every other dataset accepts any context type, Invalid included. This is why
                    // callers still compare the result with Invalid.
                    return true;
            }
        }

        private bool IsValidContextTypeForDataSet(ReportingDataSetsEnum dataSet, DataContextType contextType)
        {
            // The list is filled through GetValidContextTypesForDataSet, which receives it by ref
            // and so may also replace it.
            IList<DataContextType> validTypes = new List<DataContextType>();
            GetValidContextTypesForDataSet(dataSet, ref validTypes);
            // Membership is a plain Contains test, so a type is valid exactly when it appears in
            // the list for this dataset.
            if (!validTypes.Contains(contextType))
            {
                return false;
            }

            return true;
        }
    }
}
