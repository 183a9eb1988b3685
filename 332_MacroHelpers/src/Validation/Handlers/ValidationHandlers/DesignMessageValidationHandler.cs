/*
 * Checks the engineering messages of the job's first design entity against a baseline file.
 * ValidationNodes_Job wraps that entity in a private data object inside a single node.
 * ValidationFileName turns the node into baseline text through
 * DesignMessageValidation.GetDesignMessages. Once a baseline path exists, CreateValidation builds
 * the matching DesignMessageValidation. Selected entities never produce nodes, so this check runs
 * only at job level.
 */
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using System.Collections.Generic;
using System.Linq;

namespace MacroHelpers.Validation.Handlers.ValidationHandlers
{
    internal class DesignMessageValidationHandler : BaseClasses.BaseValidationHandler
    {
        public override BaseClasses.ValidationCategory Category => BaseClasses.ValidationCategory.JobSnapshot;

        public override bool UtilizesBaselineFile => true;

        /// <summary>
        /// Wraps the design entity so that IsMyValidation can recognise this handler's nodes by
        /// their data type.
        /// </summary>
        private class DesignMessageValidationData
        {
            public IDesignEntity Entity { get; private set; }

            public DesignMessageValidationData(IDesignEntity ent)
            {
                this.Entity = ent;
            }

            public override string ToString()
            {
                // The entity is cast to IEntity only to read its name, and the count enumerates
                // the engineering messages each time ToString runs.
                return ($"Validation - {(this.Entity as IEntity).EntityName} has {this.Entity.EngineeringMessages.Count()} design messages");
            }
        }

        public override BaseValidation CreateValidation(IEnumerable<IMacroValidationNode> nodes, string baselineFilePath = null)
        {
            // With no baseline path, or a blank one, no validation is built. Only the first node's
            // data is inspected, and an empty node sequence makes First throw.
            if (!string.IsNullOrWhiteSpace(baselineFilePath))
            {
                var first = nodes.First();
                if (first.ValidationData is DesignMessageValidationData)
                {
                    return new MacroHelpers.Validation.DesignMessageValidation("Validate Design Messages", baselineFilePath);
                }
            }

            return null;
        }

        public override bool IsMyValidation(IMacroValidationNode node)
        {
            // Compares exact types, so a subclass of the data type would not be claimed.
            return node.ValidationData.GetType() == typeof(DesignMessageValidationData );
        }

        public override IEnumerable<IMacroValidationNode> ValidationNodes_SelectedEntities(IViewRouter view)
        {
            yield break;
        }

        public override IEnumerable<IMacroValidationNode> ValidationNodes_Job(IViewRouter view)
        {
            // Only the first design entity returned by the filter is used. If the job has none,
            // the sequence is empty and no node appears.
            IDesignEntity dsEnt = ( EntityEnumerableUtilities.Filter(view.JobPortalEx().Job.Entities, false, typeof(IDesignEntity)).FirstOrDefault()) as IDesignEntity;
            if (dsEnt != null)
            {
                DesignMessageValidationData validationData = new DesignMessageValidationData(dsEnt);
                yield return new BaseClasses.ValidationNode("Design Messages", "The design messages that are part of the job (Engineering errors and warnings).", validationData);
            }
        }

        public override string ValidationFileName(IEnumerable<IMacroValidationNode> nodes, out string fileData)
        {
            DesignMessageValidationData ent = nodes.First().ValidationData as DesignMessageValidationData;
            if (ent != null)
            {
                // The messages are concatenated with no separator, and the name is fixed, so every
                // job writes to the same baseline name "DesignValidation".
                fileData = string.Join("", DesignMessageValidation.GetDesignMessages(ent.Entity));
                return "DesignValidation";
            }

            // Data from another handler gives a null name and null data.
            fileData = null;
            return null;
        }
    }

}
