/*
 * Offers one validation node per entity runtime type, holding how many distinct entities of that
 * type exist, and turns a chosen node into a count validation with baseline text. Job mode counts
 * all job entities. Selection mode first applies Filter(true) to the selected entities and returns
 * nothing if none remain. The CountValidationData on each node carries the type, count, assembly
 * name and selection flag that CreateValidation and ValidationFileName read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MacroHelpers.Validation.Handlers.BaseClasses;
using MacroHelpers.Validation.TypeValidations;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

namespace MacroHelpers.Validation.Handlers.ValidationHandlers
{
    internal class CountValidationHandler : BaseValidationHandler
    {
        public override ValidationCategory Category => ValidationCategory.EntityCount;
        public override bool UtilizesBaselineFile => true;

        public override IEnumerable<IMacroValidationNode> ValidationNodes_Job(IViewRouter view)
        {
            return CreateNodeForItems(BaseValidation.EntitiesToValidate_JobOnly<IEntity>(view.JobPortalEx()), false);
        }

        public override IEnumerable<IMacroValidationNode> ValidationNodes_SelectedEntities(IViewRouter view)
        {
            var drawnEnts =
                BaseValidation.EntitiesToValidate_SelectedOnly<IEntity>(view.JobPortalEx()).Filter(true);

            if (drawnEnts.Any())
            {
                return CreateNodeForItems(drawnEnts, true);
            }

            return Enumerable.Empty<IMacroValidationNode>();
        }

        /// <summary>
        /// Yields nodes in the order types are first met, and the HashSet limits each type to one
        /// node.
        /// </summary>
        private IEnumerable<ValidationNode> CreateNodeForItems(IEnumerable<IEntity> ents, bool selectionBased)
        {
            HashSet<Type> foundTypes = new HashSet<Type>();

            foreach (var ent in ents)
            {
                var type = ent.GetType();

                if (!foundTypes.Contains(type))
                {
                    foundTypes.Add(type);

                    // The count comes from filtering the full sequence again for this type and
                    // counting distinct results, so ents is enumerated once more for each new
                    // type.
                    int count = ents.Filter(false, type).Distinct().Count();

                    // The assembly name is stored so the baseline records which DLL defines the
                    // type.
                    var data = new CountValidationData(type, count,
                        System.Reflection.Assembly.GetAssembly(type).GetName().Name, selectionBased);

                    // The description uses the EntityTypeName of the first entity found with this
                    // type.
                    yield return new ValidationNode($"{type.Name}: {count}", $"Count of the number of {ent.EntityTypeName}'s.",
                        data);
                }
            }
        }

        public override bool IsMyValidation(IMacroValidationNode node)
        {
            // The exact runtime type is compared, so a subclass of CountValidationData is not
            // claimed by this handler.
            return node.ValidationData.GetType() == typeof(CountValidationData);
        }

        public override BaseValidation CreateValidation(IEnumerable<IMacroValidationNode> nodes, string baselineFilePath = null)
        {
            // Only the first node is read; First throws on an empty sequence.
            if (nodes.First().ValidationData is CountValidationData valData)
            {
                return new CountValidation(baselineFilePath, valData.SelectionBased, valData.EntityType.ToString(),
                    valData.Count);
            }

            return null;
        }

        /// <summary>
        /// The file name depends on the mode and the type's full name: a selected type Foo.Beam
        /// gives SelectionBased_Foo.Beam_CountValidation, so job and selection baselines for the
        /// same type stay separate.
        /// </summary>
        public override string ValidationFileName(IEnumerable<IMacroValidationNode> nodes, out string fileData)
        {
            if (nodes.First().ValidationData is CountValidationData valData)
            {
                // The baseline text holds the count, assembly name and type name, taken from the
                // first node only.
                var data = new Dictionary<CountValidation.CountValidationItems, string>();
                data.Add(CountValidation.CountValidationItems.Count, valData.Count.ToString());
                data.Add(CountValidation.CountValidationItems.DLL, valData.AssemblyName);
                data.Add(CountValidation.CountValidationItems.Type, valData.EntityType.ToString());
                fileData = string.Join("", BaseValidation.GenerateBaselineFileData(data));

                if (valData.SelectionBased)
                {
                    return $"SelectionBased_{valData.EntityType}_CountValidation";
                }
                return $"JobBased_{valData.EntityType}_CountValidation";
            }

            fileData = null;
            return null;
        }

        internal class CountValidationData
        {
            public Type EntityType { get; private set; }
            public int Count { get; private set; }
            public string AssemblyName { get; private set; }
            public bool SelectionBased { get; private set; }

            public CountValidationData(Type entType, int count, string assembly, bool selectionBased)
            {
                EntityType = entType;
                Count = count;
                AssemblyName = assembly;
                SelectionBased = selectionBased;
            }

            public override string ToString()
            {
                return $"{Count} - {EntityType.Name}";
            }
        }
    }
}
