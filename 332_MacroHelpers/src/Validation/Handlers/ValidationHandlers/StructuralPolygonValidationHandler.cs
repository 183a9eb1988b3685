/*
 * Plugs structural plan polygon validation into the handler framework without a node tree. Both
 * node methods yield nothing and HasChildNodes is false. The data instead comes from
 * GetValidationData_Job or GetValidationData_SelectedEntities, which capture the view's portal
 * together with a selected flag. ValidationFileName builds the baseline text from that data
 * through StructuralPolygonValidation.CreateBaseline, and CreateValidation passes the same flag on
 * to the StructuralPolygonValidation it creates.
 */
using MacroHelpers.Validation.Handlers.BaseClasses;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using System.Collections.Generic;
using System.Linq;

namespace MacroHelpers.Validation.Handlers.ValidationHandlers
{
    internal class StructuralPolygonValidationHandler : BaseValidationHandler
    {
        #region Nested Classes

        internal class StructuralPolygonValidationData
        {
            #region Properties/Indexers
            public IJobPortalEx Portal { get; private set; }

            /// <summary>
            /// True when the data was made for selected entities and false when it was made for the
            /// whole job. Both the baseline and the validation are scoped by this flag.
            /// </summary>
            public bool Selected { get; private set; }
            #endregion

            #region Constructors, Destructors, and Initialization

            public StructuralPolygonValidationData(IJobPortalEx portal, bool selected)
            {
                Portal = portal;
                Selected = selected;
            }
            #endregion

            #region Public and Internal Methods and Properties

            public override string ToString()
            {
                return "File size validation data";
            }

            #endregion
        }
        #endregion

        #region Properties/Indexers
        public override ValidationCategory Category => ValidationCategory.StructuralPlanPolygon;

        public override bool UtilizesBaselineFile => true;

        public override bool HasChildNodes => false;
        #endregion

        #region Interface and class implementations
        public override IEnumerable<IMacroValidationNode> ValidationNodes_SelectedEntities(IViewRouter view)
        {
            yield break;
        }

        public override IEnumerable<IMacroValidationNode> ValidationNodes_Job(IViewRouter view)
        {
            yield break;
        }

        public override object GetValidationData_Job(IViewRouter view)
        {
            return new StructuralPolygonValidationData(view.JobPortalEx(), false);
        }

        public override object GetValidationData_SelectedEntities(IViewRouter view)
        {
            return new StructuralPolygonValidationData(view.JobPortalEx(), true);
        }

        public override bool IsMyValidation(IMacroValidationNode node)
        {
            // An exact type comparison, so a subclass of StructuralPolygonValidationData would not
            // match, unlike an is test.
            return node.ValidationData.GetType() == typeof(StructuralPolygonValidationData);
        }

        /// <summary>
        /// The baseline path is passed through unchecked, null included. Only the first node's data
        /// is read.
        /// </summary>
        public override BaseValidation CreateValidation(IEnumerable<IMacroValidationNode> nodes, string baselineFilePath = null)
        {
            if (nodes.First().ValidationData is StructuralPolygonValidationData node)
            {
                return new StructuralPolygonValidation(baselineFilePath, "Plan Polygon Validation", node.Selected);
            }

            return null;
        }

        /// <summary>
        /// The same name, "StructuralPlanPolygon", is returned for job and selection baselines
        /// alike. Only the first node is read, and any other data type gives null for both the name
        /// and the file data.
        /// </summary>
        public override string ValidationFileName(IEnumerable<IMacroValidationNode> nodes, out string fileData)
        {
            if (nodes.First().ValidationData is StructuralPolygonValidationData node)
            {
                fileData = StructuralPolygonValidation.CreateBaseline(node.Portal, node.Selected);
                return "StructuralPlanPolygon";
            }

            fileData = null;
            return null;
        }
        #endregion
    }
}
