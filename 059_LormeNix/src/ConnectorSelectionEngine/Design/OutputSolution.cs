/*
 * Builds the reported result for one hanger and fixing design: down and uplift capacities, web
 * filler and stiffener requirements, the fixing title and any solution notes. The constructor runs
 * GetCapacities on the first supported construct and then on the first supporting construct of the
 * connection. Both passes fold into the same two nullable fields, so each capacity ends as the
 * smallest value found across both constructs and all load durations. Requirements are translated
 * once from the fixing record's flags.
 */
using System.Collections.Generic;
using LormeNix.ConnectionDesign.Engine;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectorSelectionEngine.Interfaces;

namespace LormeNix.ConnectorSelectionEngine.Design
{
    internal sealed class OutputSolution : ConnectorSolution, IOutputSolution
    {
        /// <summary>
        /// DesignNotes returns this same list, so callers can add notes after construction.
        /// </summary>
        private readonly List<string> _designNotes = new List<string>();
        /// <summary>
        /// Stays null until a matching reaction row is found, then holds the running minimum;
        /// _capacityUp works the same way.
        /// </summary>
        private float? _capacityDown = null;
        private float? _capacityUp = null;
        private readonly SolutionRequirements _requirements;
        private readonly string _fixingDescription;

        #region public OutputSolution(...)

        /// <summary>
        /// Reads index 0 of both construct lists, so each list must hold at least one construct;
        /// later constructs are not examined.
        /// </summary>
        public OutputSolution(IHangerDesignRecord hangerDesignRecord, IFixingDesignRecord fixingDesignRecord, EngineeredConnection connection)
            : base(hangerDesignRecord, fixingDesignRecord)
        {
            GetCapacities(fixingDesignRecord, connection.SupportedConstructs[0]);
            GetCapacities(fixingDesignRecord, connection.SupportingConstructs[0]);

            _requirements = GetRequirements(fixingDesignRecord);
            _fixingDescription = fixingDesignRecord.FixingTitle;

            // Blank or whitespace-only notes are skipped, so DesignNotes stays empty rather than
            // holding an empty entry.
            if (!string.IsNullOrWhiteSpace(fixingDesignRecord.SolutionNotes))
                _designNotes.Add(fixingDesignRecord.SolutionNotes);
        }

        #endregion public OutputSolution(...)

        #region public float CapacityDown {get;}

        /// <summary>
        /// Reports 0 when no duration produced a down load with a reaction row, so 0 here means no
        /// capacity was found.
        /// </summary>
        public float CapacityDown
        {
            get
            {
                if (_capacityDown == null) return 0.0F;
                return (_capacityDown.Value);
            }
        }
        #endregion public float CapacityDown {get;}

        #region public float CapacityUp {get;}

        public float CapacityUp
        {
            get
            {
                if (_capacityUp == null) return 0.0F;
                return (_capacityUp.Value);
            }
        }
        #endregion public float CapacityUp {get;}

        #region IOutputSolution Members

        public IList<string> DesignNotes
        {
            get { return _designNotes; }
        }
        public SolutionRequirements Requirements => _requirements;
        public string FixingDescription => _fixingDescription;

        #endregion IOutputSolution Members

        #region private SolutionRequirements GetRequirements(IFixingDesignRecord fixingDesignRecord)

        /// <summary>
        /// Maps each WebFillerStiffener flag on the record to its SolutionRequirements counterpart.
        /// Several flags can be set at once, and an empty set yields the default zero value.
        /// </summary>
        private SolutionRequirements GetRequirements(IFixingDesignRecord fixingDesignRecord)
        {
            SolutionRequirements ret = new SolutionRequirements();

            if (fixingDesignRecord.RequiredWebFillersAndStiffeners.HasFlag(WebFillerStiffener.Bearing))
                ret |= SolutionRequirements.Bearing;
            if (fixingDesignRecord.RequiredWebFillersAndStiffeners.HasFlag(WebFillerStiffener.HorizontalFiller))
                ret |= SolutionRequirements.HorizontalWebFiller;
            if (fixingDesignRecord.RequiredWebFillersAndStiffeners.HasFlag(WebFillerStiffener.VerticalFillerAndStiffener))
                ret |= SolutionRequirements.VerticalWebFillerAndStiffener;
            if (fixingDesignRecord.RequiredWebFillersAndStiffeners.HasFlag(WebFillerStiffener.VerticalFillerOnly))
                ret |= SolutionRequirements.VerticalWebFiller;

            return ret;
        }

        #endregion private SolutionRequirements GetRequirements(IFixingDesignRecord fixingDesignRecord)

        #region private void GetCapacities(IFixingDesignRecord fixingDesignRecord, EngineeredConstruct construct)

        private void GetCapacities(IFixingDesignRecord fixingDesignRecord, EngineeredConstruct construct)
        {
            // The as cast gives null when OverallCapacities is another type; then no reaction row
            // is found and neither capacity changes.
            var capacities = fixingDesignRecord.OverallCapacities as Capacities;

            // need fake duration loads in order to use the IOverallCapacities object
            var durations = new List<float>();
            foreach (var engineeredLoad in construct.OverallConnectionLoads)
            {
                if (!durations.Contains(engineeredLoad.Duration))
                    durations.Add(engineeredLoad.Duration);
            }
            // Collects the distinct durations in ascending order and processes each one
            // separately.
            durations.Sort();

            foreach (var duration in durations)
            {
                // Starts with null forces so that the first load with a force replaces them. If no
                // load at this duration has a down force, downCapacity keeps a null ForceDown and
                // is skipped below.
                EngineeredLoad downCapacity = new EngineeredLoad();
                downCapacity.Duration = duration;
                EngineeredLoad upCapacity = new EngineeredLoad();
                upCapacity.Duration = duration;

                //for each duration, we need to find the max ForceDown and the max ForceUp
                foreach (var engineeredLoad in construct.OverallConnectionLoads)
                {
                    if (engineeredLoad.Duration.Equals(duration))
                    {
                        // A strict > keeps the first load on ties. For example, loads with
                        // ForceDown 5 and 8 at one duration pick the 8 load, and its Guid then
                        // keys the reaction lookup.
                        if (engineeredLoad.ForceDown != null)
                            if (downCapacity.ForceDown == null)
                                downCapacity = engineeredLoad;
                            else
                                if (engineeredLoad.ForceDown > downCapacity.ForceDown)
                                downCapacity = engineeredLoad;
                        if (engineeredLoad.ForceUp != null)
                            if (upCapacity.ForceUp == null)
                                upCapacity = engineeredLoad;
                            else
                                if (engineeredLoad.ForceUp > upCapacity.ForceUp)
                                upCapacity = engineeredLoad;
                    }
                }
                // Uses only the first reaction row of the governing load; a missing dictionary, a
                // missing key or an empty list gives null.
                var downReactions = capacities != null && capacities.LoadReactionLimits != null && capacities.LoadReactionLimits.ContainsKey(downCapacity.Guid) ? capacities.LoadReactionLimits[downCapacity.Guid] : null;
                var upReactions = capacities != null && capacities.LoadReactionLimits != null && capacities.LoadReactionLimits.ContainsKey(upCapacity.Guid) ? capacities.LoadReactionLimits[upCapacity.Guid] : null;

                var downCapacityRow = downReactions != null && downReactions.Count > 0 ? downReactions[0] : null;
                var upCapacityRow = upReactions != null && upReactions.Count > 0 ? upReactions[0] : null;

                // Takes the minimum across durations and constructs. For example, rows with
                // DownLoad 12 and 10 leave _capacityDown at 10.
                if (downCapacity.ForceDown != null && downCapacityRow != null)
                    if (_capacityDown.HasValue)
                        _capacityDown =  System.Math.Min(downCapacityRow.DownLoad, _capacityDown.Value);
                    else
                        _capacityDown = downCapacityRow.DownLoad;
                // Same as the down case, but reads the UpLift column.
                if (upCapacity.ForceUp != null && upCapacityRow != null)
                    if (_capacityUp.HasValue)
                        _capacityUp =  System.Math.Min(upCapacityRow.UpLift, _capacityUp.Value);
                    else
                        _capacityUp = upCapacityRow.UpLift;
            }
        }

        #endregion private void GetCapacities(IFixingDesignRecord fixingDesignRecord, EngineeredConstruct construct)
    }
}
