using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Daldaren.ServiceInterfaces;
using MacroHelpers.Helpers;

namespace MacroHelpers.Validation
{
    /// <summary>
    /// Checks how many entities of a type the job (or the selection) holds against the count in the
    /// baseline file (its type, the type's assembly and the count).
    /// </summary>
    public class CountValidation : BaseValidation
    {
        public enum CountValidationItems
        {
            Count,
            DLL,
            Type
        }

        private CountValidation()
        {
        }

        public CountValidation(string baselineFilePath, bool selectionBased, string entityType, int count)
            : base(string.Format(selectionBased ? Constants.CountValidation_SelectionDisplayFormat : Constants.CountValidation_JobDisplayFormat, count, entityType))
        {
            BaselineFilePath = baselineFilePath;
            SelectionBased = selectionBased;
            EntityType = entityType;
        }

        [XmlElement]
        public bool SelectionBased { get; set; }

        /// <summary>
        /// The full name of the type counted.
        /// </summary>
        [XmlElement]
        public string EntityType { get; set; }

        public override bool Validate(IJobPortalEx jobPortal, out string error)
        {
            error = string.Empty;
            var baseline = ReadFile<CountValidationItems>(BaselineFilePath);
            if (!baseline.TryGetValue(CountValidationItems.Type, out string typeName) ||
                !baseline.TryGetValue(CountValidationItems.Count, out string countText) ||
                !int.TryParse(countText, out int expected))
            {
                error = "Was unable to read the type and count out of " + BaselineFilePath + ".";
                return false;
            }

            var entities = SelectionBased ? EntitiesToValidate_SelectedOnly<IEntity>(jobPortal) : EntitiesToValidate_JobOnly<IEntity>(jobPortal);
            int found = entities.Where(a => a.GetType().FullName == typeName).Distinct().Count();
            if (found != expected)
            {
                error = string.Format("Expected {0} {1} in the {2}, found {3}.", expected, typeName, SelectionBased ? "selection" : "job", found);
            }
            return string.IsNullOrEmpty(error);
        }

        protected override bool IsSame(BaseValidation otherValidation)
        {
            return otherValidation is CountValidation other && other.SelectionBased == SelectionBased && other.EntityType == EntityType;
        }
    }
}
