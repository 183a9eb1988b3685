using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Daldaren.ServiceInterfaces;

// The job's estimate formulas, which no part holds: written from the estimation report's and
// the model extraction's calls (parts 186 and 185).
namespace Daldaren.Estimation
{
    /// <summary>
    /// Finds the estimate formula categories the loaded assemblies declare (each concrete
    /// <see cref="EstimationFormulaClassification"/>), indexes their calculators by id and computes
    /// a job's estimate lines.
    /// </summary>
    public static class EstimationUtilities
    {
        /// <summary>What a job's estimate is computed over.</summary>
        public enum EstimationDataGroupType
        {
            /// <summary>Every entity of the job.</summary>
            Job,

            /// <summary>Only the given entities.</summary>
            Selection,
        }

        /// <summary>
        /// What to estimate: the whole job, or a given set of entities; and whether formulas that
        /// give zero are listed too.
        /// </summary>
        public class JobEstimationDataOptions
        {
            public JobEstimationDataOptions(EstimationDataGroupType groupType, bool includeZeroValues)
            {
                GroupType = groupType;
                IncludeZeroValues = includeZeroValues;
            }

            public JobEstimationDataOptions(IEnumerable<IEntity> entities, bool includeZeroValues)
                : this(EstimationDataGroupType.Selection, includeZeroValues)
            {
                Entities = entities.Where(e => e != null).ToList();
            }

            public EstimationDataGroupType GroupType { get; }

            public bool IncludeZeroValues { get; }

            public IList<IEntity> Entities { get; } = new List<IEntity>();
        }

        /// <summary>
        /// One estimate line: a formula of a category and its value over the estimated entities.
        /// </summary>
        public class JobEstimateEntry
        {
            public string DisplayName { get; set; }
            public string FormulaClassification { get; set; }
            public string EstimateGroupingOrder { get; set; }
            public string FormulaName { get; set; }
            public string DisplayValue { get; set; }
            public string DisplayValueUnit { get; set; }
            public string MBAAssociationID { get; set; }
            public string EntitySelection { get; set; }
        }

        private static List<EstimationFormulaClassification> classifications;

        private static Dictionary<Guid, EstimateCalculator> estimateCalculators;

        /// <summary>
        /// The formula categories of the loaded assemblies, found once.
        /// </summary>
        public static IList<EstimationFormulaClassification> Classifications
        {
            get
            {
                if (classifications == null)
                {
                    classifications = new List<EstimationFormulaClassification>();
                    foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        Type[] types;
                        try
                        {
                            types = assembly.GetTypes();
                        }
                        catch (ReflectionTypeLoadException e)
                        {
                            types = e.Types.Where(t => t != null).ToArray();
                        }
                        foreach (var type in types.Where(t => typeof(EstimationFormulaClassification).IsAssignableFrom(t)
                            && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null))
                        {
                            classifications.Add((EstimationFormulaClassification)Activator.CreateInstance(type));
                        }
                    }
                }
                return classifications;
            }
        }

        /// <summary>
        /// Every calculator of every category, by its fixed id (the first of a repeated id wins).
        /// </summary>
        public static IDictionary<Guid, EstimateCalculator> EstimateCalculators
        {
            get
            {
                if (estimateCalculators == null)
                {
                    var calculators = new Dictionary<Guid, EstimateCalculator>();
                    foreach (var calculator in Classifications.SelectMany(c => c.EstimateCalculators))
                    {
                        if (!calculators.ContainsKey(calculator.ID))
                            calculators.Add(calculator.ID, calculator);
                    }
                    estimateCalculators = calculators;
                }
                return estimateCalculators;
            }
        }

        /// <summary>
        /// One line per formula of every category, computed over the job's entities (all of them,
        /// nested ones included) or over the options' entities.
        /// </summary>
        public static List<JobEstimateEntry> GetJobEstimateData(IJob job, JobEstimationDataOptions options)
        {
            var entities = options.GroupType == EstimationDataGroupType.Job
                ? job.Entities.Filter<IEntity>(true).ToList()
                : options.Entities.ToList();
            var selection = options.GroupType == EstimationDataGroupType.Job
                ? string.Empty
                : string.Join(", ", entities.Select(e => e.EntityName));
            var entries = new List<JobEstimateEntry>();
            foreach (var classification in Classifications)
            {
                foreach (var calculator in classification.EstimateCalculators)
                {
                    var value = calculator.CalculateEstimate(entities, null);
                    if (value == 0 && !options.IncludeZeroValues)
                        continue;
                    entries.Add(new JobEstimateEntry
                    {
                        DisplayName = calculator.DisplayName,
                        FormulaClassification = classification.Name,
                        EstimateGroupingOrder = options.GroupType.ToString(),
                        FormulaName = calculator.DisplayName,
                        DisplayValue = value.ToString(CultureInfo.CurrentCulture),
                        DisplayValueUnit = calculator.UnitType?.GetType().Name.Replace("UnitType", string.Empty),
                        MBAAssociationID = calculator.ID.ToString(),
                        EntitySelection = selection,
                    });
                }
            }
            return entries;
        }
    }
}
