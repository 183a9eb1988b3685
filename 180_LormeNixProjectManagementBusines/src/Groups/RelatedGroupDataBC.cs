/*
 * Exposes one non-entity query that returns related group data for a project group. The caller
 * selects it through the CustomFunction enum passed to ExecuteNonEntityBCMethod, which checks that
 * exactly one ProjectGroup was supplied and forwards its database id to RelatedGroupDataDAC.
 */
using System.Collections.Generic;

using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.DataAccess.Groups;

namespace LormeNix.ProjectManagement.BusinessLogic.Groups
{
    [NonEntityBC()]
    public class RelatedGroupDataBC : BaseNonEntityBC
    {

        #region Constructors

        /// <summary>
        /// The DAC is built from the data context present at construction, and rebuilt before each
        /// query so that a context assigned later is used.
        /// </summary>
        public RelatedGroupDataBC()
        {
            ResetDAC();
        }
        #endregion

        #region Global Variables

        public enum CustomFunction
        {
            GetRelatedGroupOnlyDataForProjectGroup
        }
        /// <summary>
        /// Replaced by ResetDAC; never reused across a query without being rebuilt first.
        /// </summary>
        private RelatedGroupDataDAC _dac;

        #endregion

        #region Functions

        public override object ExecuteNonEntityBCMethod(System.Enum customFunction, params object[] parameters)
        {
            ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);

            object result = null;
            CustomFunction customFunctionEnum = (CustomFunction)customFunction;

            switch (customFunctionEnum)
            {
                case CustomFunction.GetRelatedGroupOnlyDataForProjectGroup:
                    // Requires exactly one argument of type ProjectGroup before the cast below.
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, ProjectGroup>(customFunctionEnum, parameters);
                    result = GetRelatedGroupOnlyDataForProjectGroup((ProjectGroup)parameters[0]);
                    break;
                default:
                    // Reached for any value other than GetRelatedGroupOnlyDataForProjectGroup; the
                    // result stays null unless the verifier throws.
                    ParameterVerifier.VerifyNotImplementedFunction<CustomFunction>(customFunctionEnum, this);
                    break;
            }
            return result;
        }

        private IList<RelatedGroupData> GetRelatedGroupOnlyDataForProjectGroup(ProjectGroup projectGroup)
        {
            ResetDAC();
            // A null group passes null to the DAC, but a group whose DatabaseId has no value
            // throws InvalidOperationException from .Value.
            return _dac.GetRelatedGroupOnlyDataForProjectGroup(projectGroup?.DatabaseId.Value);
        }
        private void ResetDAC()
        {
            _dac = new RelatedGroupDataDAC(DataContext);
        }

        #endregion
    }
}
