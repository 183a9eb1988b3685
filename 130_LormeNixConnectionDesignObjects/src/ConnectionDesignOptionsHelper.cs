using System;
using System.Linq;

using LormeNix.ConnectorSelectionEngine.Interfaces;
using LormeNix.ConnectionDesign.Interfaces;


namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// Helper class that contains all methods used to initialize connection design options based
    /// on inputDesignProblem.
    /// </summary>
    public static class ConnectionDesignOptionsHelper
    {
        #region Public Methods
        /// <summary>
        /// Creates and initializes a class that is used to define hanger design options for the
        /// ConnectorSelectionEngine design calculation.
        /// </summary>
        /// <param name="input"> Contains all info about the design problem.</param>
        /// <param name="traceModeActive">Enables/disables generation of the output trace files.</param>
        /// <param name="traceFilePath">
        /// Indicates the directory in which to create the planner trace file in Trace Mode.
        /// </param>
        /// <returns>
        /// Complete class containing all hanger design options used in ConnectorSelectionEngine.
        /// </returns>
        public static HangerDesignOptions GetHangerDesignOptions(IInputDesignProblem input, bool traceModeActive, string traceFilePath)
        {
            // A region that is neither US nor CA yields the code -1.
            HangerDesignOptions result = new HangerDesignOptions(CountryCode(input.Region));
            result.ConnectionType = ConnectionType.Butt;
            result.ConsiderNonStockedHangers = true;
            result.DesignForGeometricalFitOnly = IsGeometryOnly(input);
            // A null list puts no restriction on which products are considered.
            result.ConsiderList = null;
            result.ReportFailures = input.ReportFailedSolutions;
            result.DesignQuantityRequired = 10000;
            if (traceModeActive)
            {
                result.ReportFailures = input.ReportFailedSolutions;
                // Load-duration modification of reactions follows the ReportFailedSolutions flag
                // and is only set in trace mode.
                result.LoadDurationModifiesReactions = input.ReportFailedSolutions;
                result.GenerateTraceFiles = traceModeActive;
                result.TraceFilePath = traceFilePath;
                result.LogAllFailureReasons = true;
            }
            return result;
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Gets region from the inputDesignProblem and translates it to an MANAGED_CTRY_CODE.
        /// </summary>
        /// <param name="region">Enum used to declare region. Comes from inputDesignProblem.</param>
        /// <returns>MANAGED_CTRY_CODE: Enum defines country code.</returns>
        public static LormeNix.ConnectionDesign.Interfaces.MANAGED_CTRY_CODE CountryCode(Region region)
        {
            // -1 is the result for any region not handled below.
            MANAGED_CTRY_CODE countryCode = (MANAGED_CTRY_CODE)(-1);
            switch (region)
            {
                case Region.UnitedStates:
                    {
                        countryCode = Interfaces.MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_USA;
                        break;
                    }
                case Region.Canada:
                    {
                        countryCode = Interfaces.MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_CANADA;
                        break;
                    }
            }

            return countryCode;
        }

        private static bool IsGeometryOnly(IInputDesignProblem input)
        {
            foreach (ISupportedMember member in input.SupportedMembers)
            {
                // Exact comparison with zero, unlike the ToleranceForce check used when building
                // loads, so a tiny nonzero load still counts. With no members the result is true.
                if (member.DownwardLoad != 0.0f || member.UpwardLoad != 0.0f)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion Private Methods
    }
}
