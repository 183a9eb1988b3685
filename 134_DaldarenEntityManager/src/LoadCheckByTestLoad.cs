/*
 * Compares the total plan area of the job's roof planes and floor containers with the
 * Loading-component reactions found on bearings whose supporter is earthed, and opens a rich-text
 * dialog when the two disagree beyond the configured limits. CheckLoadingByTestLoad drives the
 * flow: it gathers expected values per plane or floor, sums the point loads on bearings directly
 * under each of them, groups earthed bearings by supporter, and then totals their reactions. The
 * singleton keeps the job portal from the last check or SetJobPortal call, and the job-wide entity
 * queries read it. From the dialog, the user can switch the check off for the job, which writes
 * the settings back.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Daldaren.Entity;
using Daldaren.EntityFloorContainer;
using Daldaren.EntityPlane;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using static Daldaren.LocalizedStrings.Strings;
using static Daldaren.Shared.ImageArchiveCustom;
using static Daldaren.Shared.UnitsFactory;
using IDesignTag = Daldaren.ServiceInterfaces.IDesignTag;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// Implements method that is used for checking if a load from a floor or a roof surface  was correctly
    /// transferred downstream between two consecutive load transfering connections between component
    /// entities.
    /// </summary>
    public class LoadCheckByTestLoad
    {
        /// <summary>
        /// Holds one load-in/load-out pair for a load type together with its tolerance; the fields
        /// are set only in the constructor, so an instance never changes after creation.
        /// </summary>
        internal class LoadTransferDifferenceByTestLoad : ILoadTransferDifference
        {
            private Engineering.LoadCaseComponent _loadType;
            private float _loadIn;
            private float _loadOut;
            private float _allowedTolerance;

            public LoadTransferDifferenceByTestLoad(Engineering.LoadCaseComponent loadType, float loadIn,
                float loadOut, float allowedTolerance)
            {
                _loadType = loadType;
                _loadIn = loadIn;
                _loadOut = loadOut;
                _allowedTolerance = allowedTolerance;
            }

            public Engineering.LoadCaseComponent LoadType
            {
                get { return _loadType; }
            }

            public float LoadIn
            {
                get { return _loadIn; }
            }

            public float LoadOut
            {
                get { return _loadOut; }
            }

            public float AllowedTolerance
            {
                get { return _allowedTolerance; }
            }

            public float Ratio()
            {
                float minimumValue = 0.001f;
                // The divisor is clamped only when the in value is near zero. For example, in 0
                // and out 2 divides by 0.001 and gives 2000, and in -4 and out 3 gives 0.75
                // because the result is made absolute.
                return Math.Abs(_loadOut / (Math.Abs(_loadIn) > minimumValue ? _loadIn : minimumValue)); // Protect against zero division.
            }
        }

        /// <summary>
        /// Instance of this singleton.
        /// </summary>
        private static LoadCheckByTestLoad _instance;

        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static LoadCheckByTestLoad Instance
        {
            get
            {
                // Created on first read and then reused, so every caller shares the same job
                // portal and reaction dictionary.
                if (_instance == null) _instance = new LoadCheckByTestLoad();
                return _instance;
            }
        }

        private const Engineering.LoadCaseComponent _loadTypeToCheck = Engineering.LoadCaseComponent.Loading;
        /// <summary>
        /// Running totals per entity, built up by AddReaction and emptied only by Clear.
        /// </summary>
        Dictionary<IEntity, float> _reactionDictionary = new Dictionary<IEntity, float>();

        /// <summary>
        /// Null until a check runs or SetJobPortal is called; while it is null, the query methods
        /// below return null instead of lists.
        /// </summary>
        IJobPortalEx _jobPortal;

        public bool IsTestActive
        {
            get
            {
                // The null-conditional chain makes a missing job, engineering setup or settings
                // object read as inactive instead of throwing.
                return _jobPortal?.Job?.EngineeringSetup?.StructureCheckSettings != null
                    && _jobPortal.Job.EngineeringSetup.StructureCheckSettings.LoadTransferCheckByTestLoadEnabled;
            }
        }

        public void SetJobPortal(IJobPortalEx jobPortal)
        {
            // Clear also sets _jobPortal to null, so it has to run before the new portal is
            // stored, or the new portal would be lost.
            Clear();
            _jobPortal = jobPortal;
        }

        /// <summary>
        /// Recets internal state
        /// </summary>
        public void Clear()
        {
            _jobPortal = null;
            _reactionDictionary.Clear();
        }

        /// <summary>
        /// Checks if the distribution of load from roof planes and floor sheathings is done correctly. I.e: total original
        /// load is equal to total load out on supporting members (with a tolerance).
        /// </summary>
        /// <param name="jobPortal">Job portal</param>
        public void CheckLoadingByTestLoad(IJobPortalEx jobPortal)
        {
            // Stores the portal without clearing _reactionDictionary, unlike SetJobPortal; the
            // roof, floor and wall queries used below read this field.
            _jobPortal = jobPortal;

            if (!IsTestActive) return;

            float minAbsoluteMissingForError = UnitsFactory.DefaultInstance.ForceToInternal(0.35f, Units.ForceUnits.lb); // 0.35lb to internal units
            // The settings hold fractions around 1. For example, an underload ratio of 0.05 and an
            // overload ratio of 0.10 give an accepted out/in band of 0.95 to 1.10.
            float lowerRatioLimit = 1f - _jobPortal.Job.EngineeringSetup.StructureCheckSettings.LoadTransferCheckByTestLoadUnderloadLimitRatio;
            float upperRatioLimit = 1f + _jobPortal.Job.EngineeringSetup.StructureCheckSettings.LoadTransferCheckByTestLoadOverloadLimitRatio;
            float maxAbsoluteDifferenceP = (float)_jobPortal.Job.EngineeringSetup.StructureCheckSettings.LoadTransferCheckByTestLoadMaxDifferenceAbsolute;

            // Dictionary of entities used for errors, warnings, etc.
            bool hasLoadDistErrors = false;
            Dictionary<IEntity, float> entitiesWithLoadIn = new Dictionary<IEntity, float>();
            Dictionary<IEntity, float> entitiesWithLoadInTransfer = null;
            Dictionary<IEntity, float> entititesWithLoadOutByTestLoad = new Dictionary<IEntity, float>();
            Dictionary<IEntity, string> entityErrors = new Dictionary<IEntity, string>();

            // Calculate total expected reaction
            BearingsCollection bearings = (BearingsCollection)_jobPortal.Job.ConnectionManager.GetAllBearings(_jobPortal.Job);
            // Fills entitiesWithLoadIn with the expected value per roof plane and floor container,
            // and entityErrors with the geometry problems found along the way.
            float totalExpectedLoadIn = GetExpectedAreaTotal(ref entitiesWithLoadIn, ref entityErrors);
            // Uses the same bearings to work out how much load reached the members directly under
            // each plane or floor; the dialog uses these values only for per-element detail lines.
            entitiesWithLoadInTransfer = GetAreaTransferToImmediatelySupportingElements(entitiesWithLoadIn, bearings);

            // Group bearings by support element
            Dictionary<IStructural, IConsolidatedBearings> earthedBearings = new Dictionary<IStructural, IConsolidatedBearings>(); // Supports on foundations, support elements etc.
            foreach (IBearing item in bearings) {
                IStructural supportedElement = item.SupportedEntity;
                // A direct cast, so a supporter that does not implement IStructural throws
                // InvalidCastException here.
                IStructural supportElement = (IStructural)item.SupporterEntity;

                // Check for load distribution errors
                IExposesMemberProblem reportsProblemsSup = supportedElement as IExposesMemberProblem;
                if (reportsProblemsSup != null) hasLoadDistErrors |= LoadCheckUtilities.CheckElementForLoadDistributionError(reportsProblemsSup);

                IExposesMemberProblem reportsProblemsSupp = supportElement as IExposesMemberProblem;
                if (reportsProblemsSupp != null) hasLoadDistErrors |= LoadCheckUtilities.CheckElementForLoadDistributionError(reportsProblemsSupp);
                // Grouping stops at the first reported distribution problem. Because the flag then
                // stays true, the comparison below is skipped and no dialog appears.
                if (hasLoadDistErrors) break;

                // Only earthed supporters are grouped; bearings that sit on other members add
                // nothing to the total out.
                if (supportElement.Earthed) {
                    IConsolidatedBearings consolidatedBearings;
                    if (earthedBearings.ContainsKey(supportElement)) { //There is already a record here
                        consolidatedBearings = (IConsolidatedBearings)earthedBearings[supportElement];
                        consolidatedBearings.AsSupporter.Add(item);
                    } else { //First record of this element for using as supporter
                        consolidatedBearings = new ConsolidatedBearings();
                        consolidatedBearings.AsSupporter.Add(item);
                        earthedBearings.Add(supportElement, consolidatedBearings);
                    }
                }
            }

            // Calculate downward reaction by expected load area total from supporter elements
            float totalResultLoadOut = 0;
            // Only supporters that implement IExposesMemberProblem add reactions; any other
            // supporter is skipped even if it is earthed.
            foreach (var item in earthedBearings) {
                IStructural key = item.Key;
                IConsolidatedBearings bearings_consolidated = item.Value;

                IExposesMemberProblem reportsProblems = key as IExposesMemberProblem;
                if (reportsProblems != null) {
                    hasLoadDistErrors |= LoadCheckUtilities.CheckElementForLoadDistributionError(reportsProblems);
                    if (hasLoadDistErrors) break;

                    if (bearings_consolidated.AsSupporter.Count > 0)
                    {
                        // While summing, the reactions are also recorded per supporter entity in
                        // entititesWithLoadOutByTestLoad, which fills the OUT section of the
                        // dialog.
                        float reactionByAreaLoad = SumReactionsOfType(bearings_consolidated.AsSupporter, Engineering.LoadCaseComponent.Loading, entititesWithLoadOutByTestLoad);
                        totalResultLoadOut += reactionByAreaLoad;
                    }
                }
            }
            // Negated so it has the same sign convention as the in total, matching the negation of
            // point loads in GetAreaTransferToImmediatelySupportingElements.
            totalResultLoadOut *= -1f;

            // Despite its name, this is the actual out/in ratio. With a zero expected total, float
            // division gives infinity, which lies above any upper limit.
            float allowedTolerance = Math.Abs(totalResultLoadOut / totalExpectedLoadIn);
            float absoluteTotalDifference = Math.Abs(totalExpectedLoadIn - totalResultLoadOut);
            // Small gaps are ignored no matter what the ratio is. A gap of 0.2 lb on a tiny job
            // never reports, even if the ratio is far outside the band.
            if (!hasLoadDistErrors && absoluteTotalDifference > minAbsoluteMissingForError) // Check for errors
            { 
                bool isImportant = false;
                // The absolute limit alone can flag the result; warningLimit then stays null, and
                // a limit is chosen later from the side of 1 on which the ratio falls.
                if (absoluteTotalDifference > maxAbsoluteDifferenceP) isImportant = true;

                float? warningLimit = null;
                // For example, in 100 and out 90 give a ratio of 0.90, which is below a lower
                // limit of 0.95, so 0.95 becomes the limit shown.
                if (allowedTolerance < lowerRatioLimit)
                {
                    warningLimit = lowerRatioLimit;
                    isImportant = true;
                }
                else if (allowedTolerance > upperRatioLimit)
                {
                    warningLimit = upperRatioLimit;
                    isImportant = true;
                }

                if (isImportant)
                {
                    float absoluteMinimumReaction = 0.001f;
                    // The same out/in ratio as above, except that an in total near zero is
                    // replaced by 0.001, so the displayed ratio stays finite.
                    float balancedRatio = Math.Abs(totalResultLoadOut / (Math.Abs(totalExpectedLoadIn) > absoluteMinimumReaction ?
                        totalExpectedLoadIn : absoluteMinimumReaction));
                    // When only the absolute gap triggered, a ratio at or below 1 is shown against
                    // the lower limit and a ratio above 1 against the upper limit.
                    DisplayLoadTransferDifferencesByTestLoad(earthedBearings, jobPortal, totalExpectedLoadIn, totalResultLoadOut,
                        balancedRatio, maxAbsoluteDifferenceP, warningLimit ?? (allowedTolerance <= 1f ? lowerRatioLimit : upperRatioLimit),
                        entitiesWithLoadIn, entitiesWithLoadInTransfer, entititesWithLoadOutByTestLoad,
                        entityErrors, lowerRatioLimit, upperRatioLimit);
                }
            }
        }

        /// <summary>
        /// Writes the flag through a properties copy that is then saved. The live settings object
        /// is set as well when it still differs, so IsTestActive reflects the change at once.
        /// </summary>
        public static void SetLoadTransferCheck(IJobPortalEx jobPortal, bool isEnabled)
        {
            DisplayStructureCheckSettingsProperties settings = (DisplayStructureCheckSettingsProperties)jobPortal.Job.CreatePropertiesType<DisplayStructureCheckSettingsProperties>();
            ((IStructureCheckSettings)settings.GetBaseProperties()).LoadTransferCheckByTestLoadEnabled = isEnabled;
            jobPortal.Job.SavePropertiesType(settings);

            // Just to change something else in a saved property so it's also saved to the job document
            if (jobPortal.Job.EngineeringSetup?.StructureCheckSettings?.LoadTransferCheckByTestLoadEnabled != isEnabled)
                jobPortal.Job.EngineeringSetup.StructureCheckSettings.LoadTransferCheckByTestLoadEnabled = isEnabled;
        }

        public List<IPlane> GetAllRoofPlanesInJob()
        {
            // Returns null when no portal is set; otherwise returns only planes whose properties
            // mark them as roofs.
            return _jobPortal?.Job.Entities.Filter<IPlane>(true)
                .Where(plane => plane.Properties.IsRoof)
                .ToList();
        }

        public List<IFloorContainer> GetAllFloorContainersInJob()
        {
            // Returns null when no portal is set, otherwise every floor container from the job's
            // entity filter.
            return _jobPortal?.Job.Entities.Filter<IFloorContainer>(true).ToList();
        }

        public List<ICommonWall> GetAllWallsInJob()
        {
            // Returns null when no portal is set, otherwise every common wall from the job's
            // entity filter.
            return _jobPortal?.Job.Entities.Filter<ICommonWall>(true).ToList();
        }

        /// <summary>
        /// Get the total expected load (area load) of all Planes and FloorContainers from application raw load + any added loads
        /// for this type of load taking into account what the eng user might have specified in the project settings. Nomenclature is roof planes and floors
        /// but plans to cover walls too in the future.
        /// </summary>
        /// <param name="entitiesWithAreaIn">Dictionary with key plane/floorContainer and value expected load. Out parameter.</param>
        /// <param name="entityErrors">Dictionary with key plane/floorContainer and value error string. Out parameter.</param>
        public float GetExpectedAreaTotal(ref Dictionary<IEntity, float> entitiesWithAreaIn, ref Dictionary<IEntity, string> entityErrors)
        {
            // Roof planes are processed before floors, and both add to the same dictionaries, so
            // an entity found by both gets the sum of its two values.
            return GetTotalExpectedAreaRoof(ref entitiesWithAreaIn, ref entityErrors) + GetTotalExpectedAreaFloor(ref entitiesWithAreaIn, ref entityErrors);
        }

        private float GetTotalExpectedAreaRoof(ref Dictionary<IEntity, float> entitiesWithAreaIn, ref Dictionary<IEntity, string> entityErrors)
        {
            float total = 0f;
            // The call returns null when no job portal is set, and foreach over null throws;
            // CheckLoadingByTestLoad reaches this only after IsTestActive has confirmed the
            // portal.
            foreach (IPlane roofPlane in GetAllRoofPlanesInJob())
            {
                float expectedPlaneAreaLoad = GetExpectedAreaRoofPlane(roofPlane, ref entityErrors);
                total += expectedPlaneAreaLoad;
                // Adds to an existing entry instead of calling Add, which would throw on a
                // repeated key.
                if (entitiesWithAreaIn.TryGetValue(roofPlane, out _))
                    entitiesWithAreaIn[roofPlane] += expectedPlaneAreaLoad;
                else
                    entitiesWithAreaIn.Add(roofPlane, expectedPlaneAreaLoad);
            }
            return total;
        }

        private static float GetExpectedAreaRoofPlane(IPlane roofPlane, ref Dictionary<IEntity, string> entityErrors)
        {
            // Ceilings count as zero, but the caller still adds them to the dictionary, so they
            // appear in the IN list with a zero value.
            if (roofPlane.Properties != null && roofPlane.Properties.IsCeiling)
            {
                return 0;
            }

            PolygonN memberPolygon = roofPlane.DeckingPlanPolygon;
            float area = 0f;
            if (memberPolygon != null)
            {
                // The decking plan polygon is preferred whenever it exists, even for vertical or
                // cut planes.
                area = (float)memberPolygon.Area();
            }
            else if (!roofPlane.IsVertical)
            {
                // Reached only for non-vertical planes without a polygon. Vertical planes without
                // a polygon fall through with area 0 and no error recorded.
                if (roofPlane.IsCut)
                {
                    // A fixed value stands in for the unknown area and the problem is recorded, so
                    // the totals and the IN line both show that this plane needs attention.
                    area = 999.9f;
                    AddEntityError(roofPlane, "Plane is cut but member polygon can't be determined", entityErrors);
                }
                else
                {
                    area = 0;
                    AddEntityError(roofPlane, "Plane is not cut", entityErrors);
                }
            }

            return area;
        }

        private static void AddEntityError(IEntity entity, string errorMessage, Dictionary<IEntity, string> entityErrors)
        {
            if (entityErrors != null)
            {
                // Messages for the same entity are joined, for example "A" then "B" becomes "A;
                // B". A null dictionary makes this method do nothing.
                if (entityErrors.TryGetValue(entity, out string current))
                {
                    // Any() on a string tests whether it has at least one character, so an empty
                    // existing entry gets no leading separator.
                    current += current.Any() ? "; " : string.Empty;
                    current += errorMessage;
                    entityErrors[entity] = current;
                }
                else
                {
                    entityErrors.Add(entity, errorMessage);
                }
            }
        }

        private float GetTotalExpectedAreaFloor(ref Dictionary<IEntity, float> entitiesWithAreaIn, ref Dictionary<IEntity, string> entityErrors)
        {
            float total = 0f;
            foreach (IFloorContainer floorContainer in GetAllFloorContainersInJob())
            {
                // Floors never record errors here; their expected value is simply the area of the
                // plan polygon.
                float expectedPlaneAreaLoad = GetExpectedAreaFloor(floorContainer);
                if (entitiesWithAreaIn.TryGetValue(floorContainer, out _))
                    entitiesWithAreaIn[floorContainer] += expectedPlaneAreaLoad;
                else
                    entitiesWithAreaIn.Add(floorContainer, expectedPlaneAreaLoad);
                total += expectedPlaneAreaLoad;
            }
            return total;
        }

        private static float GetExpectedAreaFloor(IFloorContainer floorContainer)
        {
            float total = 0f;
            total += floorContainer.PlanPolygon.Area();
            return total;
        }

        /// <summary>
        /// Maps each bearing's supported element back to a roof plane or floor container and sums
        /// its negated Loading point loads under that owner.
        /// </summary>
        private Dictionary<IEntity, float> GetAreaTransferToImmediatelySupportingElements(Dictionary<IEntity, float> entitiesWithAreaIn, BearingsCollection bearings)
        {
            Dictionary<IEntity, float> entitiesWithAreaInForSupport = new Dictionary<IEntity, float>();

            // When either input is null, the input dictionary itself is returned instead of a new
            // one, so the caller would then see expected values in place of transferred loads.
            if (entitiesWithAreaIn == null || bearings == null) return entitiesWithAreaIn;

            foreach (IBearing bearing in bearings)
            {
                IEntity supportedElement = bearing.SupportedEntity;
                // Supported elements that are already keys are used as they are. Roof decking is
                // mapped to its parent plane, except when that plane is a ceiling, and floor
                // sheathing is mapped to its parent floor.
                if (!entitiesWithAreaIn.ContainsKey(supportedElement))
                {
                    if (supportedElement is IAddinRoofDecking roofDecking)
                    {
                        IPlane plane = roofDecking.ParentPlane;
                        supportedElement = (plane != null && plane.Properties != null && plane.Properties.IsCeiling) ? null : roofDecking.ParentPlane;
                    }
                    else if (supportedElement is IDefaultFloorSheathing floorSheathing)
                    {
                        supportedElement = floorSheathing.ParentFloor;
                    }
                    else
                    {
                        supportedElement = null;
                    }

                    // Bearings under any other kind of element are skipped, so their loads never
                    // count as direct support.
                    if (supportedElement == null) continue; // Not a supported type
                }

                // Only the Loading component is kept, the same component that
                // CheckLoadingByTestLoad sums for the total out.
                List<IBearingLoad> loads = bearing.GetBearingLoads().Where(ld => ld.TypeOfLoad == Engineering.LoadCaseComponent.Loading).ToList();
                if (loads != null && loads.Any())
                {
                    foreach (IBearingLoad bearingLoad in loads)
                    {
                        // For example, point loads of -30 and -45 on bearings under one plane give
                        // a transferred value of 75 for that plane.
                        float load = -1.0f * bearingLoad.PointLoadValue;
                        if (entitiesWithAreaInForSupport.TryGetValue(supportedElement, out float currentTotalReaction))
                            entitiesWithAreaInForSupport[supportedElement] = currentTotalReaction + load;
                        else
                            entitiesWithAreaInForSupport.Add(supportedElement, load);
                    }
                }
            }

            return entitiesWithAreaInForSupport;
        }

        /// <summary>
        /// Add a reaction to a dictionary taking into account reaction already added. Way to go around issue that dictionaries don't allow the same key twice.
        /// </summary>
        /// <param name="entity">Element key</param>
        /// <param name="reaction">Reaction to a add in dictionary</param>
        public void AddReaction(IEntity entity, float reaction)
        {
            // A repeated entity adds to its stored total instead of replacing it; for example,
            // reactions of 2 and 3 give 5.
            if (_reactionDictionary.TryGetValue(entity, out float current))
                _reactionDictionary[entity] = current + reaction;
            else
                _reactionDictionary.Add(entity, reaction);
        }

        /// <summary>
        /// Sums all reacions of a given type to all elements.
        /// </summary>
        /// <param name="bearings">All bearings in the job.</param>
        /// <param name="loadType">Load type to focus on.</param>
        /// <param name="entitiesWithLoadOut">Entities with load out where this load type went. Used for debugging.</param>
        /// <returns>Total sum of reactions for this load type.</returns>
        internal static float SumReactionsOfType(List<IBearing> bearings, Engineering.LoadCaseComponent loadType, Dictionary<IEntity, float> entitiesWithLoadOut = null)
        {
            float totalByType = 0;
            // Every load on every bearing is passed to LoadCheckUtilities, which returns the
            // reaction for the requested type; the grand total includes zero results.
            foreach (IBearing bearing in bearings) {
                foreach (IBearingLoad bearingLoad in bearing.GetBearingLoads()) {
                    float reactionByLoad = LoadCheckUtilities.GetReactionFromBearingLoad(bearingLoad, loadType);
                    totalByType += reactionByLoad;
                    // Only non-zero reactions are recorded, keyed by supporter, so supporters
                    // whose reactions are all zero do not appear in the OUT list.
                    if (entitiesWithLoadOut != null && Math.Abs(reactionByLoad) > 0) {
                        IEntity key = bearing.SupporterEntity;
                        if (entitiesWithLoadOut.TryGetValue(bearing.SupporterEntity, out float value)) {
                            entitiesWithLoadOut[key] = value + reactionByLoad;
                        } else {
                            entitiesWithLoadOut.Add(key, reactionByLoad);
                        }
                    }
                }
            }
            return totalByType;
        }

        /// <summary>
        /// Show dialog with load transfer issue in case it's detected.
        /// </summary>
        private static void DisplayLoadTransferDifferencesByTestLoad(Dictionary<IStructural, IConsolidatedBearings> entityBearingsDictionary,
            IJobPortalEx jobPortal, float totalIn, float totalOut, float ratio, float minAbsoluteMissingForError,
            float allowedTolerance, Dictionary<IEntity, float> entitiesWithAreaIn, Dictionary<IEntity, float> entitiesWithAreaInTransfer,
            Dictionary<IEntity, float> entitiesWithAreaOut, Dictionary<IEntity, string> entityErrors, float minTransferTol,
            float maxTransferTol)
        {
            // Summary
            PropertiesEngineeringProcess.Dialogs.LoadCheckByElementDialog lcd = new PropertiesEngineeringProcess.Dialogs.LoadCheckByElementDialog();
            // Text is built by inserting at the caret through SelectedText. The font and colour
            // set just before each insertion apply to the text inserted next.
            RichTextBox richText = lcd.RichTextBox;
            richText.DeselectAll();
            Font defaultFont = richText.Font;
            // A new font created here is disposed after the dialog closes; the default font
            // belongs to the control and is not disposed.
            Font bigBoldFont = new Font(defaultFont.FontFamily, defaultFont.Size + 3f, defaultFont.Style | FontStyle.Bold);
            Color defaultColor = richText.SelectionColor;

            // The single space is inserted with the previous formatting before the new font and
            // colour take effect for the heading.
            richText.SelectedText = " ";
            richText.SelectionFont = bigBoldFont;
            richText.SelectionColor = Color.DarkBlue;
            richText.SelectedText = $"Summary\n\n";

            richText.SelectedText = " ";
            richText.SelectionFont = defaultFont;
            richText.SelectionColor = Color.DarkGreen;
            richText.SelectedText = $"Total In: {UnitsFactory.DefaultInstance.InternalToDisplayString(totalIn, Units.Type.Force, true),-32:G}\n";
            richText.SelectedText = " ";
            richText.SelectionFont = defaultFont;
            richText.SelectionColor = Color.DarkMagenta;
            richText.SelectedText = $"Total Out: {UnitsFactory.DefaultInstance.InternalToDisplayString(totalOut, Units.Type.Force, true),-32:G}\n\n";


            float difference = totalIn - totalOut;
            // The parameter receives the caller's absolute-difference limit. The difference keeps
            // its sign, so a surplus out (negative difference) is never coloured red.
            bool isImportant = difference > minAbsoluteMissingForError;
            richText.SelectedText = " ";
            richText.SelectionFont = defaultFont;
            richText.SelectionColor = isImportant ? Color.Red : defaultColor;
            richText.SelectedText = $"Magnitude Difference: {UnitsFactory.DefaultInstance.InternalToDisplayString(difference, Units.Type.Force, true)}" +
                                    $"({ (isImportant ? " > " : " < ")}{UnitsFactory.DefaultInstance.InternalToDisplayString(minAbsoluteMissingForError, Units.Type.Force, true)}),";
            // A limit at or below 1 is treated as a lower bound and a limit above 1 as an upper
            // bound. For example, a ratio of 0.90 against 0.95 is red, and so is 1.20 against
            // 1.10.
            bool isImportant2 = (allowedTolerance <= 1 && ratio < allowedTolerance) || (allowedTolerance > 1 && ratio > allowedTolerance);
            richText.SelectedText = " ";
            richText.SelectionFont = defaultFont;
            richText.SelectionColor = isImportant2 ? Color.Red : defaultColor;
            // The sign shown is chosen only by comparing with the limit, so a ratio exactly equal
            // to the limit displays ">".
            richText.SelectedText = $"Ratio: {ratio,4:F2}({ (ratio < allowedTolerance ? "<" : ">")}{allowedTolerance,4:F2})\n";

            // Details by element
            richText.SelectedText = "\n\n ";
            richText.SelectionFont = bigBoldFont;
            richText.SelectionColor = Color.DarkBlue;
            richText.SelectedText = $"Details by element\n\n";

            bool firstElement = true;
            Size textSize;
            foreach (KeyValuePair<IEntity, float> item in entitiesWithAreaIn)
            {
                // Separates the element blocks with a blank line but adds none before the first
                // block.
                if (!firstElement) richText.AppendText("\n");

                string designTag = (item.Key as IDesignTag)?.DesignTag;
                richText.SelectedText = " ";
                richText.SelectionFont = bigBoldFont;
                richText.SelectionColor = Color.DarkGreen;
                richText.SelectedText = $"IN: {item.Key.EntityName}{(string.IsNullOrEmpty(designTag) ? string.Empty : $"({designTag})")}\n";
                // elementError stays null when the entity has no recorded problem; that null
                // decides both the red colour and the error suffix.
                entityErrors.TryGetValue(item.Key, out string elementError);
                string vertText = string.Empty;
                if (item.Key is IPlane plane && plane.IsVertical)
                {
                    vertText = " Note: Plane is vertical.";
                }
                richText.SelectionFont = defaultFont;
                richText.SelectionColor = (elementError != null) ? Color.Red : defaultColor;
                richText.SelectedText = $"  {Engineering.LoadCaseComponent.Loading.ToString(),-32:G} Area Load In: {UnitsFactory.DefaultInstance.InternalToDisplayString(item.Value, Units.Type.Force, true),8:G}" +
                    $"{(elementError != null ? " Error: " + elementError + vertText : vertText)}\n";
                if (entitiesWithAreaInTransfer.TryGetValue(item.Key, out float areaLoadTransfered))
                {
                    string transferLoadRatio = null;
                    bool isImportant3 = false;
                    // Transferred load divided by expected value. For example, 92 transferred for
                    // an area of 100 gives 0.92, which is shown as red against a lower tolerance
                    // of 0.95.
                    float executedRatio = areaLoadTransfered / item.Value;
                    if (executedRatio < minTransferTol)
                    {
                        transferLoadRatio = $" Ratio: {executedRatio,4:F2}(<{minTransferTol,4:F2})";
                        isImportant3 = true;
                    }
                    else if (executedRatio > maxTransferTol)
                    {
                        transferLoadRatio = $" Ratio: {executedRatio,4:F2}(>{maxTransferTol,4:F2})";
                        isImportant3 = true;
                    }
                    else
                    {
                        transferLoadRatio = $" Ratio: {executedRatio,4:F2} OK";
                    }
                    richText.SelectionColor = isImportant3 ? Color.Red : defaultColor;
                    richText.SelectedText = $"  {string.Empty,-32:G} Directly Supported: {UnitsFactory.DefaultInstance.InternalToDisplayString(areaLoadTransfered, Units.Type.Force, true),8:G}{transferLoadRatio}\n";
                }
                else if(item.Value > 0.01f)
                {
                    // Entities with no transfer entry and a value above 0.01 are reported as
                    // unsupported. Zero-valued entries such as ceilings print no second line.
                    richText.SelectionColor = Color.Red;
                    richText.SelectedText = $"  {string.Empty,-32:G} Error: No direct supports detected.\n";
                }
                firstElement = false;
            }

            firstElement = true;
            foreach (KeyValuePair<IEntity, float> item in entitiesWithAreaOut)
            {
                // Every OUT block starts with a new line, which also separates the first OUT block
                // from the last IN block.
                richText.AppendText("\n");
                string designTag = (item.Key as IDesignTag)?.DesignTag;
                richText.SelectedText = " ";
                richText.SelectionFont = bigBoldFont;
                richText.SelectionColor = Color.DarkMagenta;
                richText.SelectedText = $"OUT: {item.Key.EntityName}{(string.IsNullOrEmpty(designTag) ? string.Empty : $"({designTag})")}\n";
                entityErrors.TryGetValue(item.Key, out string elementError);
                richText.SelectionFont = defaultFont;
                richText.SelectionColor = (elementError != null) ? Color.Red : defaultColor;
                richText.SelectedText = $"  {Engineering.LoadCaseComponent.Loading.ToString(),-32:G} Area Load Out: {UnitsFactory.DefaultInstance.InternalToDisplayString(item.Value, Units.Type.Force, true),8:G}" +
                    $"{(elementError != null ? " Error: " + elementError : string.Empty)}\n";

                firstElement = false;
            }

            // Review text box content
            richText.SelectionStart = 0;
            // Moves the caret back to the start so that ScrollToCaret shows the summary first.
            richText.SelectionLength = 0;
            richText.ScrollToCaret();

            // Size dialog dynamically according to the calculated size of the text
            lcd.Text = Text(ID._7645_LoadTransferDifferenceDetailsHeader);
            // Measured with the dialog's font rather than the larger heading font. The minimum
            // size adds padding and is capped at 600 by 400, so long reports scroll.
            textSize = TextRenderer.MeasureText(richText.Text, lcd.Font);
            lcd.MinimumSize = new Size(Math.Min(textSize.Width + 30, 600), Math.Min(textSize.Height + 20, 400));

            // Show dialog
            lcd.Icon = GetCommonIcon("analysisanddesign.distributeStructuralLoads.ico");
            // Modal, with the active form as owner; the suppression checkbox is read only after
            // the dialog closes.
            lcd.ShowDialog(Form.ActiveForm);
            if (lcd.CheckboxSuppressForThisJob.Checked)
            {
                // Turning the check off here makes IsTestActive false, so later checks on this job
                // return early.
                SetLoadTransferCheck(jobPortal, false);
            }
            // The dialog is disposed only after its checkbox has been read, because it is no
            // longer needed once closed.
            lcd.Dispose();
            bigBoldFont.Dispose();
        }
    }
}
