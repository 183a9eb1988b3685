/*
 * Carries the choices for an import: category restore and reuse, target categories for report
 * definitions, report blocks and output schemes, interactive and overwrite modes, and reporting
 * settings processing. By default, adding to an existing category and interactive mode are on, and
 * the other flags are off. Static helpers support the import flow: they build a failure message,
 * decide whether broken rules allow continuing, detect removals that affect parameter values and
 * drop repeated changes to the same entity.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.Resources;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    public class ImportControlOptions
    {
        private bool _restoreCatagory;
        private bool _addToExistingCategory;
        private ReportDefinitionCategory _reportDefinitionCategory;
        /// <summary>
        /// The instance owns this list and never replaces it; the ReportBlockCategories setter
        /// copies into it.
        /// </summary>
        private List<ReportBlockCategory> _reportBlockCategories;
        private SchemeCategory _outputSchemeCatagory;
        private bool _interactiveMode;
        private bool _overwriteExistingData;
        private bool _processReportingSettings;

        public bool RestoreCatagory
        {
            get { return _restoreCatagory; }
            set { _restoreCatagory = value; }
        }

        public bool AddToExistingCategory
        {
            get { return _addToExistingCategory; }
            set { _addToExistingCategory = value; }
        }

        public ReportDefinitionCategory ReportDefinitionCategory
        {
            get { return _reportDefinitionCategory; }
            set { _reportDefinitionCategory = value; }
        }

        public ICollection<ReportBlockCategory> ReportBlockCategories
        {
            get { return _reportBlockCategories; }
            set
            {
                // A reference check, so assigning the list back to itself does nothing; without
                // it, Clear would empty the source before AddRange copied from it. Assigning null
                // leaves the list empty.
                if (_reportBlockCategories != value)
                {
                    _reportBlockCategories.Clear();
                    if (value != null)
                        _reportBlockCategories.AddRange(value);
                }
            }
        }

        public SchemeCategory OutputSchemeCatagory
        {
            get { return _outputSchemeCatagory; }
            set { _outputSchemeCatagory = value; }
        }

        public bool InteractiveMode
        {
            get { return _interactiveMode; }
            set { _interactiveMode = value; }
        }

        public bool OverwriteExistingData
        {
            get { return _overwriteExistingData; }
            set { _overwriteExistingData = value; }
        }

        public bool ProcessReportingSettings
        {
            get { return _processReportingSettings; }
            set { _processReportingSettings = value; }
        }

        public ImportControlOptions()
        {
            _restoreCatagory = false;
            _addToExistingCategory = true;
            _reportDefinitionCategory = null;
            _reportBlockCategories = new List<ReportBlockCategory>();
            _outputSchemeCatagory = null;
            _interactiveMode = true;
            _overwriteExistingData = false;
            _processReportingSettings = false;
        }

        internal static string BuildImportExceptionMessage(System.Exception ex)
        {
            // Joins the resource heading, the exception message and, on a third line, the inner
            // exception's message; deeper inner exceptions are not included.
            string importException = ReportingResourceHelper.GetResourceString("ImportFailedHeading") + System.Environment.NewLine + ex.Message;
            if (ex.InnerException != null)
                importException += System.Environment.NewLine + ex.InnerException.Message;
            return importException;
        }

        internal static bool CanContinue(ICollection<BrokenRule> brokenRules)
        {
            // A null or empty collection allows continuing, and any broken rule (Count of 1 or
            // more) stops it.
            return ((brokenRules == null) || (brokenRules.Count < 1));
        }

        internal static void PostProcessImportChanges(List<ChangedEntity> changes)
        {
            // Post-processing consists of removing duplicate entity changes in place.
            RemoveDuplicateChanges(changes);
        }

        public static bool HasParameterValueDeletionChanges(List<ChangedEntity> changes)
        {
            // Returns true on the first Removed change whose entity is a report definition, output
            // report, output scheme or parameter definition, subclasses included; other statuses
            // are ignored.
            foreach (ChangedEntity change in changes)
            {
                if (change.Status == ChangedStatus.Removed)
                {
                    BaseEntity entity = change.Entity;
                    if (entity is ReportDefinition || entity is OutputReport || entity is OutputScheme || entity is ReportParameterDefinition)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Remove any changes where the same enity has been saved more than once.
        /// This can happen when given entities are re-imported losing the
        /// original guid ids. Such changes can cause the change manager recursion
        /// errors if not removed.
        /// </summary>
        public static void RemoveDuplicateChanges(List<ChangedEntity> changes)
        {
            // Keeps the first change for each entity Id and removes later ones, preserving order;
            // for example, ids A, B, A, null, B become A, B, null.
            var foundIds = new HashSet<System.Guid>();
            int i = 0;
            while (i < changes.Count) // the loop body can change the length of the list
            {
                BaseEntity entity = changes[i].Entity;
                if (entity == null)
                {
                    // Changes with no entity are kept and do not take part in duplicate detection.
                    i++;
                    continue;
                }

                System.Guid id = entity.Id;

                if (foundIds.Contains(id))
                {
                    // i is not advanced, because RemoveAt shifts the next change into position i.
                    changes.RemoveAt(i);
                }
                else
                {
                    foundIds.Add(id);
                    i++;
                }
            }
        }
    }
}
