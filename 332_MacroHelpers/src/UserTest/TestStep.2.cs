/*
 * Replays a test step's recorded user steps against its current CommandStep and collects their
 * error texts.
 */
using System.Windows.Forms;
using MacroHelpers.Helpers;
using MacroHelpers.MacroSteps;
using LormeNix.Controls;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Layout;
using LormeNix.Foundation.Utilities.Reflection;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Framework;
using Daldaren.Interfaces;
using Daldaren.LormeNixMathServices.Geometry;
using Daldaren.Shared.SchemeManager;
using Daldaren.ServiceInterfaces.Geometry;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Common;
using Daldaren.Shared.Exceptions;

namespace MacroHelpers.UserTest
{
    public partial class TestStep
    {
        /// <summary>
        /// This specific case handles if one of the user steps is a modal grid
        /// </summary>
        internal bool HandleUserSteps(out string error, ref IViewRouter sender, IAppPortal appPortal)
        {
            // Starts as true; any failing user step makes it false, and the remaining steps still
            // run.
            bool result = true;
            error = string.Empty;
            if (UserSteps != null)
            {
                foreach (MacroHelpers.UserTest.UserStep step in UserSteps)
                {
                    // Every user step receives the same CommandStep and may replace sender through
                    // the ref, so a later step sees the router left by an earlier one.
                    if (!step.HandleStep(CommandStep, out var stepError, ref sender, appPortal))
                    {
                        result = false;
                        // Errors are concatenated with no separator, so each step's text must
                        // carry its own spacing.
                        error += stepError;
                    }
                }
            }
            else
            {
                // A null list still returns true, even though an error text is set, so callers
                // that check only the result treat it as success.
                error = " We are expecting User Steps, but there are none in this Test Step.";
            }

            return result;
        }     
    }
}
