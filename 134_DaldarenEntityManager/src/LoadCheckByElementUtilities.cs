/*
 * Compares, for each structural element, the load that enters it with the load that leaves it,
 * once for each load component in a fixed list. The load coming in is the sum of reactions from
 * members the element carries plus loads applied directly to it from decking and users. The load
 * going out is the sum of reactions at the element's own bearings. All bearings are first grouped
 * per entity. Each element is then checked against the job's ratio limits and minimum difference.
 * Mismatches are reordered so an element's supporters come after it, and are then written to a
 * rich-text dialog. A checkbox in that dialog can switch the check off for the job.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EntityRoofSolid;
using PropertiesEngineeringProcess.Dialogs;
using LormeNix.DisplayProperties;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Integration.Utilities;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using IBearing = Daldaren.ServiceInterfaces.IBearing;
using IJobPortalEx = Daldaren.ServiceInterfaces.IJobPortalEx;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// Stateless apart from the cached load-type list. CheckLoadingForStructuralElements is the
    /// entry point, and everything else is a helper for it or for the dialog.
    /// </summary>
    public class LoadCheckByElementUtilities
    {
        /// <summary>
        /// Immutable record of one flagged component on one element. AllowedTolerance holds the
        /// ratio limit that was crossed, either the under limit or the over limit, not a
        /// plus-or-minus band.
        /// </summary>
        private class LoadTransferDifference : ILoadTransferDifference
        {
            private LoadCaseComponent _loadType;
            private float _loadIn;
            private float _loadOut;
            private float _allowedTolerance;
            private IConsolidatedBearings _consolidatedBearings;

            public LoadTransferDifference(LoadCaseComponent loadType, float loadIn, float loadOut,
                                          float allowedTolerance, IConsolidatedBearings consolidatedBearings)
            {
                _loadType = loadType;
                _loadIn = loadIn;
                _loadOut = loadOut;
                _allowedTolerance = allowedTolerance;
                _consolidatedBearings = consolidatedBearings;
            }
            public LoadCaseComponent LoadType { get { return _loadType; } }
            public float LoadIn { get { return _loadIn; } }
            public float LoadOut { get { return _loadOut; } }
            public float AllowedTolerance { get { return _allowedTolerance; } }

            /// <summary>
            /// Used for display only. A load in smaller than 0.001 in magnitude is replaced by
            /// 0.001 so the division stays finite. For example, in 0 and out 2 gives 2000, and in
            /// -4 and out 3 gives 0.75.
            /// </summary>
            public float Ratio()
            {
                const float LOAD_TRANSFERS_TO_CHECK = 0.001f;
                return System.Math.Abs(_loadOut / (System.Math.Abs(_loadIn) > LOAD_TRANSFERS_TO_CHECK ? _loadIn : LOAD_TRANSFERS_TO_CHECK));
            }
        }

        /// <summary>
        /// Lazily filled by GetLoadTypesForTransferDifferenceByElement. Every caller shares this
        /// list instance, so changing it changes every later check.
        /// </summary>
        static List<LoadCaseComponent> loadTypesToCheck;

        /// <summary>
        /// The out flag is true only when an element reports a load distribution error. Mismatches
        /// found by the ratio check are shown in the dialog but do not set it.
        /// </summary>
        internal static void CheckLoadingForStructuralElements(IJobPortalEx jobPortal, out bool isDesignLoadDistributionErrorFound)
        {
            isDesignLoadDistributionErrorFound = false;

            // With the check disabled, the method returns at once and the flag stays false.
            if (!jobPortal.Job.EngineeringSetup.StructureCheckSettings.LoadTransferCheckByElementEnabled)
            {
                return;
            }

            // The limits are taken as fractions. An under limit of 0.1 gives a ratio floor of 0.9,
            // and an over limit of 0.1 gives a ceiling of 1.1.
            var ratioUnderLimit = 1f - jobPortal.Job.EngineeringSetup.StructureCheckSettings.LoadTransferCheckByElementUnderloadLimit;
            var ratioOverLimit = 1f + jobPortal.Job.EngineeringSetup.StructureCheckSettings.LoadTransferCheckByElementOverloadLimit;
            var minDifference = jobPortal.Job.EngineeringSetup.StructureCheckSettings.LoadTransferCheckByElementMinDifference;
            const float gravityMinDifference = .5f;
            
            var loadTypesToCheck = GetLoadTypesForTransferDifferenceByElement();

            // Each bearing is filed twice: under its supporter in AsSupporter, and under its
            // supported entity in AsSupported. So every entity on either end of a bearing becomes
            // a key, which TraverseHierarchyForSort relies on when it looks entities up.
            var bearings = jobPortal.Job.ConnectionManager.GetAllBearings(jobPortal.Job);
            var entityBearingsDictionary = new Dictionary<IStructural, IConsolidatedBearings>();
            foreach (IBearing bearing in bearings)
            {
                var supportingEntity = bearing.SupporterEntity;
                if (entityBearingsDictionary.ContainsKey(supportingEntity))
                {
                    entityBearingsDictionary[supportingEntity].AsSupporter.Add(bearing);
                }
                else
                {
                    var consolidatedBearings = new ConsolidatedBearings();
                    consolidatedBearings.AsSupporter.Add(bearing);
                    entityBearingsDictionary.Add(supportingEntity, consolidatedBearings);
                }
                var supportedEntity = bearing.SupportedEntity;
                if (entityBearingsDictionary.ContainsKey(supportedEntity))
                {
                    entityBearingsDictionary[supportedEntity].AsSupported.Add(bearing);
                }
                else
                {
                    var consolidatedBearings = new ConsolidatedBearings();
                    consolidatedBearings.AsSupported.Add(bearing);
                    entityBearingsDictionary.Add(supportedEntity, consolidatedBearings);
                }
            }

            var loadTransferDifferences = new Dictionary<IStructural, List<ILoadTransferDifference>>();
            foreach (var entityBearing in entityBearingsDictionary)
            {
                var iStructural = entityBearing.Key;
                // Decking containers are left out, as are entities that cannot expose a member
                // problem.
                if (iStructural is FloorDeckingContainer) continue;
                var iExposesDesignProblem = (iStructural as IExposesMemberProblem);
                if (iExposesDesignProblem == null) continue;

                // The errors accumulate with OR. As soon as one element reports a distribution
                // error the loop stops, and the display step at the end is skipped, so the
                // differences gathered so far are discarded.
                bool isDesignLoadDistributionErrorFoundLocal = LoadCheckUtilities.CheckElementForLoadDistributionError(iExposesDesignProblem);
                isDesignLoadDistributionErrorFound = isDesignLoadDistributionErrorFound || isDesignLoadDistributionErrorFoundLocal;
                
                if (isDesignLoadDistributionErrorFound)
                {
                    break;
                }

                var consolidatedBearings = entityBearing.Value;
                // Only elements that both carry something and rest on something are balanced. An
                // element with bearings on one side only has nothing to compare.
                if (consolidatedBearings.AsSupporter.Count <= 0 || consolidatedBearings.AsSupported.Count <= 0)
                    continue;
                
                // If MemberProblem is null, both lists start empty, so the element is checked
                // without directly applied loads.
                List<IDistLoad> directlyAppliedAbstractDeckingLoads = iExposesDesignProblem.MemberProblem?.GetLoads().Where(x => x.LoadSource.Contains("AbstractDecking")).ToList() ?? new List<IDistLoad>()
                    , directlyAppliedUserLoads = iExposesDesignProblem.MemberProblem?.GetUserLoads(false).Where(x => x.LoadSource.Contains("User Load")).ToList() ?? new List<IDistLoad>();
                // Decking loads and user loads are merged into one list. Both are added to the
                // load in, filtered by the component being checked.
                directlyAppliedAbstractDeckingLoads.AddRange(directlyAppliedUserLoads);

                foreach (var loadType in loadTypesToCheck)
                {
                    // AsSupporter bearings are where this element carries others, so they count as
                    // load in. AsSupported bearings are where it rests on its supporters, so they
                    // count as load out.
                    var loadIn = SumReactionsOfType(consolidatedBearings.AsSupporter, loadType, directlyAppliedAbstractDeckingLoads);
                    var loadOut = SumReactionsOfType(consolidatedBearings.AsSupported, loadType);
                    // There is no floor here. A zero load in gives an infinite ratio, or NaN when
                    // the load out is also zero. When both are zero, the difference test below
                    // skips the component first.
                    var ratio = System.Math.Abs(loadOut / loadIn);
                    var difference = System.Math.Abs(loadIn - loadOut);
                    // The Gravity component uses the fixed 0.5 minimum. Every other component uses
                    // the job's minimum difference setting.
                    float minDifferenceToUse = loadType == LoadCaseComponent.Gravity ? gravityMinDifference : minDifference;

                    // Small absolute gaps are ignored whatever the ratio, so tiny loads with large
                    // ratios are not reported.
                    if (difference <= minDifferenceToUse)
                    {
                        continue;
                    }
                    float? nearestLimit = null;
                    // The under limit is tested first. The Standard component is only ever flagged
                    // for underload. With limits 0.9 and 1.1, in 100 and out 85 gives a ratio of
                    // 0.85, which is flagged against 0.9.
                    if (ratio < ratioUnderLimit)
                    {
                        nearestLimit = ratioUnderLimit;
                    }
                    else if (loadType != LoadCaseComponent.Standard && ratio > ratioOverLimit)
                    {
                        nearestLimit = ratioOverLimit;
                    }
                    if (!nearestLimit.HasValue)
                    {
                        continue;
                    }
                    // The bearings are stored with the record, and the differences are grouped per
                    // element in the order of the load-type list.
                    var loadTransferDifference = new LoadTransferDifference(loadType, loadIn, loadOut, nearestLimit.Value, consolidatedBearings);
                    if (loadTransferDifferences.ContainsKey(iStructural))
                    {
                        loadTransferDifferences[iStructural].Add(loadTransferDifference);
                    }
                    else
                    {
                        var differences = new List<ILoadTransferDifference>();
                        differences.Add(loadTransferDifference);
                        loadTransferDifferences.Add(iStructural, differences);
                    }
                }
            }
            // The dialog appears only when no distribution error was found and at least one
            // mismatch was recorded.
            if (!isDesignLoadDistributionErrorFound && loadTransferDifferences.Any())
            {
                DisplayLoadTransferDifferencesByElement(loadTransferDifferences, entityBearingsDictionary, jobPortal);
            }
        }

        /// <summary>
        /// The list is built on the first call and reused afterwards. The order set here is the
        /// order in which components are checked and listed in the dialog.
        /// </summary>
        private static List<LoadCaseComponent> GetLoadTypesForTransferDifferenceByElement()
        {
            if (loadTypesToCheck != null)
            {
                return loadTypesToCheck;
            }
            loadTypesToCheck = new List<LoadCaseComponent>();
            loadTypesToCheck.Add(LoadCaseComponent.Standard);
            loadTypesToCheck.Add(LoadCaseComponent.AbstractDeckingGravity);
            loadTypesToCheck.Add(LoadCaseComponent.AbstractDeckingDefault);
            loadTypesToCheck.Add(LoadCaseComponent.Deck);
            loadTypesToCheck.Add(LoadCaseComponent.Live);
            loadTypesToCheck.Add(LoadCaseComponent.AbstractDeckingLive);
            loadTypesToCheck.Add(LoadCaseComponent.AbstractDeckingOccupancy);
            loadTypesToCheck.Add(LoadCaseComponent.Occupancy);
            loadTypesToCheck.Add(LoadCaseComponent.Storage);
            loadTypesToCheck.Add(LoadCaseComponent.Deck2);
            loadTypesToCheck.Add(LoadCaseComponent.Deck3);
            loadTypesToCheck.Add(LoadCaseComponent.Snow);
            loadTypesToCheck.Add(LoadCaseComponent.BalancedSnow);
            loadTypesToCheck.Add(LoadCaseComponent.DriftSnow);
            loadTypesToCheck.Add(LoadCaseComponent.EberhardVertical);
            loadTypesToCheck.Add(LoadCaseComponent.EberhardLateralForPerpendicularHipJack);
            loadTypesToCheck.Add(LoadCaseComponent.Wind);
            loadTypesToCheck.Add(LoadCaseComponent.BCWind);
            loadTypesToCheck.Add(LoadCaseComponent.ASCEWindEnclosedComponents);
            loadTypesToCheck.Add(LoadCaseComponent.ASCEWindOpenOverhang);
            loadTypesToCheck.Add(LoadCaseComponent.ASCEWindEnclosedOverhang);
            loadTypesToCheck.Add(LoadCaseComponent.ASCEWindOpenComponents);
            loadTypesToCheck.Add(LoadCaseComponent.MSB2012);
            loadTypesToCheck.Add(LoadCaseComponent.MSE2012);
            loadTypesToCheck.Add(LoadCaseComponent.MWFRS2012);
            loadTypesToCheck.Add(LoadCaseComponent.Seismic);
            loadTypesToCheck.Add(LoadCaseComponent.FBC10);
            loadTypesToCheck.Add(LoadCaseComponent.FBC14);
            loadTypesToCheck.Add(LoadCaseComponent.FBC10Special);
            loadTypesToCheck.Add(LoadCaseComponent.FBC14Special);
            loadTypesToCheck.Add(LoadCaseComponent.TPIWind);
            loadTypesToCheck.Add(LoadCaseComponent.CanadianWind);
            loadTypesToCheck.Add(LoadCaseComponent.NBCWind);
            loadTypesToCheck.Add(LoadCaseComponent.EngineeringPass1);
            loadTypesToCheck.Add(LoadCaseComponent.EngineeringPass2);
            loadTypesToCheck.Add(LoadCaseComponent.EngineeringPass3);
            loadTypesToCheck.Add(LoadCaseComponent.EngineeringPass4);
            loadTypesToCheck.Add(LoadCaseComponent.EngineeringPass5);
            loadTypesToCheck.Add(LoadCaseComponent.EngineeringPass6);
            loadTypesToCheck.Add(LoadCaseComponent.EngineeringPass7);
            loadTypesToCheck.Add(LoadCaseComponent.EngineeringPass8);
            loadTypesToCheck.Add(LoadCaseComponent.EngineeringUnfactored1);
            loadTypesToCheck.Add(LoadCaseComponent.EngineeringUnfactored2);
            loadTypesToCheck.Add(LoadCaseComponent.EngineeringUnfactored3);
            loadTypesToCheck.Add(LoadCaseComponent.EngineeringUnfactored4);
            loadTypesToCheck.Add(LoadCaseComponent.EngineeringUnfactored5);
            loadTypesToCheck.Add(LoadCaseComponent.EngineeringUnfactored6);
            loadTypesToCheck.Add(LoadCaseComponent.EngineeringFactored1);
            loadTypesToCheck.Add(LoadCaseComponent.EngineeringFactored2);
            loadTypesToCheck.Add(LoadCaseComponent.EngineeringFactored3);
            loadTypesToCheck.Add(LoadCaseComponent.EngineeringFactored4);
            loadTypesToCheck.Add(LoadCaseComponent.EngineeringFactored5);
            loadTypesToCheck.Add(LoadCaseComponent.EngineeringFactored6);
            return loadTypesToCheck;
        }

        /// <summary>
        /// Builds the report by setting SelectedText at the caret, so each font and colour set just
        /// before a write applies only to that text. The dialog is modal. After it closes, its
        /// checkbox may persist the check as disabled.
        /// </summary>
        private static void DisplayLoadTransferDifferencesByElement(Dictionary<IStructural, List<ILoadTransferDifference>> loadTransferDifferences, 
            Dictionary<IStructural, IConsolidatedBearings> entityBearingsDictionary, IJobPortalEx jobPortal)
        {
            if (loadTransferDifferences == null || loadTransferDifferences.Count == 0)
            {
                return;
            }

            LoadCheckByElementDialog dialog = new LoadCheckByElementDialog();
            RichTextBox richTextBox = dialog.RichTextBox;
            richTextBox.DeselectAll();
            //Weight font
            Font oldFont = richTextBox.Font;
            // The heading font is three points larger and bold. It is disposed at the end, after
            // the dialog.
            Font bigBoldFont = new Font(oldFont.FontFamily, oldFont.Size + 3, oldFont.Style | FontStyle.Bold);
            Color oldColor = richTextBox.SelectionColor;
            //Begin to write the letter
            bool isFirst = true;
            // Elements are iterated in the order returned by GetSortedDifferences, not in
            // dictionary order.
            foreach (var loadTransferDifferenceEntityPair in GetSortedDifferences(loadTransferDifferences, entityBearingsDictionary)) {

                if (!isFirst) {
                    richTextBox.AppendText("\n");
                }

                // The design tag is shown in brackets after the entity name, and only when the
                // entity has a non-empty tag.
                string name = (loadTransferDifferenceEntityPair.Key as IDesignTag)?.DesignTag;

                // Writing Title
                richTextBox.SelectedText = " ";
                // Heading style for the entity name. The default font and colour are restored
                // right after, before the detail rows.
                richTextBox.SelectionFont = bigBoldFont;
                richTextBox.SelectionColor = Color.DarkBlue;
                richTextBox.SelectedText = string.Format("{0}{1}\n", loadTransferDifferenceEntityPair.Key.EntityName, 
                    string.IsNullOrEmpty(name) ? string.Empty : string.Format("({0})", name));

                // This is for the rest.
                richTextBox.SelectionFont = oldFont;
                richTextBox.SelectionColor = oldColor;
                
                // The explicit cast works because every entry stored in
                // CheckLoadingForStructuralElements is a LoadTransferDifference, and Ratio is only
                // on that class.
                foreach (LoadTransferDifference loadTransferDifference in loadTransferDifferenceEntityPair.Value)
                {
                    // Fixed-width padding keeps the columns aligned. The forces are converted to
                    // display units. The sign after "Ratio" shows whether the ratio lies above or
                    // below the limit it crossed.
                    richTextBox.SelectedText = string.Format("  {0,-32:G} Load in: {1,8:G}, Load out: {2,8:G}, Mag.: {3,7:G}, Ratio: {4,4:F2}({5}{6,4:F2})\n",
                                                             loadTransferDifference.LoadType.ToString(),
                                                             UnitsFactory.DefaultInstance.InternalToDisplayString(loadTransferDifference.LoadIn, Units.Type.Force, true),
                                                             UnitsFactory.DefaultInstance.InternalToDisplayString(loadTransferDifference.LoadOut, Units.Type.Force, true),
                                                             UnitsFactory.DefaultInstance.InternalToDisplayString(System.Math.Abs(loadTransferDifference.LoadIn - loadTransferDifference.LoadOut), Units.Type.Force, true),
                                                             loadTransferDifference.Ratio(),
                                                             loadTransferDifference.Ratio() > loadTransferDifference.AllowedTolerance ? ">" : "<",
                                                             loadTransferDifference.AllowedTolerance);
                }
                isFirst = false;
            }
            // Moves the caret back to the start so the dialog opens scrolled to the top.
            richTextBox.SelectionStart = 0;
            richTextBox.SelectionLength = 0;
            richTextBox.ScrollToCaret();
            dialog.Text = Strings.Text(Strings.ID.PostCheckErrorForm_TitleDifferenceInLoadsByElement);
            // Calculate size to show
            Size size = TextRenderer.MeasureText(richTextBox.Text, dialog.Font);
            // The minimum size follows the measured text plus margins, but is capped at 600 by 400
            // so long reports scroll instead of growing the window.
            dialog.MinimumSize = new Size(System.Math.Min(size.Width + 30, 600), System.Math.Min(size.Height + 20, 400)); // Margins (sloppy)

            dialog.Icon = ImageArchiveCustom.GetCommonIcon(@"analysisanddesign.distributeStructuralLoads.ico");
            dialog.ShowDialog(Form.ActiveForm);

            // Ticking the suppress box saves the check as disabled for this job, so later calls
            // return early.
            if (dialog.CheckboxSuppressForThisJob.Checked)
            {
                SetLoadTransferCheck(jobPortal, false);
            }
            dialog.Dispose();
            bigBoldFont.Dispose();
        }

        /// <summary>
        /// Adds the reaction for the requested component from every load of every bearing, then
        /// adds any matching directly applied loads. With no bearing loads and no applied loads,
        /// the result is 0.
        /// </summary>
        private static float SumReactionsOfType(List<IBearing> bearings, LoadCaseComponent loadType,
            List<IDistLoad> directlyAppliedLoads = null, Dictionary<IEntity, float> entitiesWithLoadOut = null)
        {
            float loadInOrOut = 0;
            foreach (var bearing in bearings)
            {
                foreach (var bearingLoad in bearing.GetBearingLoads())
                {
                    float reactionMagnitude = LoadCheckUtilities.GetReactionFromBearingLoad(bearingLoad, loadType);
                    loadInOrOut += reactionMagnitude;
                    
                    if (entitiesWithLoadOut != null && System.Math.Abs(reactionMagnitude) > 0f)
                     {
                        //Collect load out per supporting entity
                        var supportingEntity = bearing.SupporterEntity;
                        if (entitiesWithLoadOut.TryGetValue(bearing.SupporterEntity, out float value))
                        {
                            entitiesWithLoadOut[supportingEntity] = value + loadInOrOut;
                        }
                        else
                        {
                            entitiesWithLoadOut.Add(supportingEntity, loadInOrOut);
                        }

                     }  
                }
            }
            // Only the load in passes directly applied loads, so they never count toward the load
            // out.
            if (directlyAppliedLoads != null)
            {
                foreach (var distLoad in directlyAppliedLoads)
                {
                    float distLoadMagnitude = GetMagnitudeFromDistributedLoad(distLoad, loadType);
                    loadInOrOut += distLoadMagnitude;
                }
            }
            return loadInOrOut;
        }

        /// <summary>
        /// Returns 0 for loads of another component and for vertical loads. Other loads contribute
        /// their point value.
        /// </summary>
        private static float GetMagnitudeFromDistributedLoad(IDistLoad distLoad, LoadCaseComponent loadType)
        {

            if (distLoad.TypeOfLoad != loadType || distLoad.Direction == LoadDirection.Vertical) // don't worry about gravity direction loads for this kind of balancing
            {
                return 0;
            }

            float multiplyByThis = 1;

            // A load along the plane normal is scaled by the absolute C component of the plane
            // direction. With no plane direction it counts in full.
            if (distLoad.Direction == LoadDirection.Normal)
            {
                Vector3D plane = distLoad.PlaneDir;
                if (plane != null)
                {
                    multiplyByThis = System.Math.Abs(plane.C);
                }
            }
            return distLoad.PointLoadValue * multiplyByThis;
        }

        /// <summary>
        /// Repeats whole passes until a pass moves nothing, with at most 101 passes. Each pass
        /// walks every flagged element's supporters and moves any that appear above it to just
        /// below it.
        /// </summary>
        private static List<KeyValuePair<IStructural, List<ILoadTransferDifference>>> GetSortedDifferences(Dictionary<IStructural, List<ILoadTransferDifference>> loadTransferDifferences,
                                                                                                            Dictionary<IStructural, IConsolidatedBearings> entityBearingsDictionary)
        {

            List<KeyValuePair<IStructural, List<ILoadTransferDifference>>> listForSorting = loadTransferDifferences.ToList();

            int numberOfTimesToTry = -1;
            bool loadCheckNeedsSorting;
            do
            {
                numberOfTimesToTry++;
                loadCheckNeedsSorting = false;
                foreach (var loadTransferDifferenceEntityPair in loadTransferDifferences)
                {

                    // The focus index is looked up again on every pass, because earlier moves
                    // shift positions in the list.
                    int focusIndex = listForSorting.IndexOf(loadTransferDifferenceEntityPair);
                    int depth = 0;
                    TraverseHierarchyForSort(loadTransferDifferenceEntityPair.Key, focusIndex, listForSorting, entityBearingsDictionary, depth, ref loadCheckNeedsSorting);

                }
            }
            while (loadCheckNeedsSorting && numberOfTimesToTry < 100);

            return listForSorting;
        }

        // focusIndex is the index of the entity with the issue of load transfer being off.
        // usually it is a girder truss, and you want it to appear below the trusses it supports, so other fixes can be applied before it is checked.
        // even if it is in the middle of the list, it may be removed and added lower down in the list.
        private static void TraverseHierarchyForSort(IStructural itemToCheck, int focusIndex, List<KeyValuePair<IStructural, List<ILoadTransferDifference>>> listForSorting,
                                                    Dictionary<IStructural, IConsolidatedBearings> entityBearingsDictionary,
                                                    int depth, ref bool isAnyChange)
        {

            // Walks from the flagged element down through its supporters. Any supporter listed
            // before the focus index is moved after it.
            IConsolidatedBearings bearingsThatSupport = entityBearingsDictionary[itemToCheck];

            int indexOfItemToCheck = listForSorting.FindIndex(x => x.Key == itemToCheck);
            if (indexOfItemToCheck >= 0 && indexOfItemToCheck < focusIndex)
            {
                // The insert happens before the removal, so the entry lands just after the focus
                // entry. With [A, B, C], focus 2 and item A, the insert gives [A, B, C, A] and the
                // removal gives [B, C, A].
                listForSorting.Insert(focusIndex +1 , listForSorting[indexOfItemToCheck]);
                listForSorting.RemoveAt(indexOfItemToCheck);
                
                isAnyChange = true;
            }

            // Recursion stops at entities that rest on nothing, or once the depth passes 50. The
            // depth limit bounds support loops.
            if (itemToCheck == null || bearingsThatSupport == null || bearingsThatSupport.AsSupported == null
                || bearingsThatSupport.AsSupported.Count() == 0 || depth > 50)
            {
                return;
            }

            depth++;
            // Each bearing on which this entity rests leads on to its supporter, so supporters of
            // supporters are moved as well.
            foreach (var bearing in bearingsThatSupport.AsSupported)
            {
                TraverseHierarchyForSort(bearing.SupporterEntity, focusIndex, listForSorting, entityBearingsDictionary, depth, ref isAnyChange);
            }
        }

        /// <summary>
        /// Saves the setting through the job's properties type, then updates the in-memory
        /// engineering setup if it still differs. That way the next check sees the new value
        /// without reloading.
        /// </summary>
        public static void SetLoadTransferCheck(IJobPortalEx jobPortal, bool isEnabled)
        {
            var displayStructureCheckProperties = jobPortal.Job.CreatePropertiesType<DisplayStructureCheckSettingsProperties>();
            (displayStructureCheckProperties.GetBaseProperties() as IStructureCheckSettings).LoadTransferCheckByElementEnabled = isEnabled;
            jobPortal.Job.SavePropertiesType(displayStructureCheckProperties);

            if (jobPortal.Job.EngineeringSetup?.StructureCheckSettings?.LoadTransferCheckByElementEnabled != isEnabled)
            {
                jobPortal.Job.EngineeringSetup.StructureCheckSettings.LoadTransferCheckByElementEnabled = isEnabled;
            }
        }
    }
}
