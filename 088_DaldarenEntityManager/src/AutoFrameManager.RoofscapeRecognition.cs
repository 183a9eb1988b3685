/*
 * Finds sets of roof lines on a level that match a roofscape recognizer's pattern, and runs the
 * autoframe loop over queued roofscapes. Lines are reduced to shared points by GetPoints and
 * combined by AutoframeLinePermutations. GetPermutationResult splits each combination into
 * orderings grouped by entity type, and each ordering's lines are named after recognizer entities.
 * The recognizer rules are then checked through the static ExpressionParser. That parser's Items
 * and RuntimeItems are shared state that these methods clear and refill, so the order of
 * populating and checking matters. The shared-valley path builds three fixed recognizers, keeps
 * one combination per set of lines, and reduces each match to two valley lines plus the plane or
 * planes they share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Microsoft.Win32;
using System.Diagnostics;
using EPSManagers;
using Daldaren.Shared.Plane;
using Daldaren.Shared.Truss;
using Daldaren.Autoframe;
using Daldaren.EPSManager;
using Daldaren.Entity;
using Daldaren.Infrastructure.Entity;
using Daldaren.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceManager;
using Daldaren.Geometry;
using Daldaren.Shared;
using PointContainer = Daldaren.Shared.DisplayProperties.PointContainer;
using PointContainerCollection = Daldaren.Shared.DisplayProperties.PointContainerCollection;
using PelveVo.Daldaren.ExceptionHandling;
using Daldaren.Shared.Truss.TrussSpecific;
using System.Security.AccessControl;
using Daldaren.Shared.Exceptions;
using Daldaren.Shared.Logging;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.LogLevel;
using Daldaren.Shared.RoofItem;
using Daldaren.Shared.Messengers.JobServices;
using Daldaren.Shared.Messengers.EventParameters;
using Daldaren.Shared.Entity;
using Daldaren.Shared.Messengers.LogService;
using Daldaren.Shared.Messengers.ActionParameters;
using Daldaren.Shared.Actions;
using Daldaren.PropertiesAutoFrame;
using Daldaren.ServiceInterfaces.PropertiesUpdate;
using Daldaren.Shared.DataCollections;
using Daldaren.EntityManager.Services;
using Daldaren.EntityPlane;
using OpenTK.Input;
using Daldaren.Shared.EventArgUtilities;
using Daldaren.Shared.DisplayItems;
using Daldaren.MemberProblem;
using Daldaren.Shared.Value;
using Daldaren.ExpressionParsing;

namespace Daldaren.EntityManager
{
    using Units = Daldaren.Shared.Units; // part 318\'s namespace Daldaren.Units would hide the class here
    using Compare = Daldaren.Geometry.LineSeg3D.Compare; // a segment comparison's answers (not the connections' Compare)
    #region AutoFrame Manager

    /// <summary>
    ///     Responsible for all objects of type Daldaren.AutoFrame
    /// </summary>
    public partial class AutoFrameManager : EntityManagerBase, IManageSimpleModify, ICanOverrideCommandState, IManageLabels, IManageDependOnOthers,
                                    IManageSmartMove, IManageModify, IManageAdjustRoofMember, IManagePropertyActions, IManageCustomSelectionFilters,
                                    IManageSelectionFilters, IManageRecognizeRoofscapes, IManageEntitiesWithReportSorting, IAutoFrameManager,
                                    Daldaren.ServiceInterfaces.AddIn_Interfaces.SchemedCommands.IManageSchemedInputCommands,
                                    Daldaren.ServiceInterfaces.SettingsUpdate.IManagePropertiesChanged, Daldaren.ServiceInterfaces.SettingsUpdate.IManagePropertiesUpdate, IOverrideLibraryFavorites
    {
        /// <summary>
        /// Splits one line combination into orderings, one recognizer entity type at a time, and
        /// joins each type's result into the running result with the PermutationResult + operator.
        /// uniquePermutations picks UniquePermutations over Permutations for every type.
        /// includeSelectableLines picks which of the recognizer's unique-type lists is used.
        /// Returns false with result null when the types list is empty or when any joined result
        /// has no entries. For example, with two entities of one type and one of another, the first
        /// Permutation has Elements 2, the second has Elements 1, and their results are combined.
        /// </summary>
        private static bool GetPermutationResult(RoofscapeRecognizer rr, TrussSetGeometricLineCollection lines, bool uniquePermutations, bool includeSelectableLines, out PermutationResult result)
        {
            Permutation[] permutations = null;
            TrussEntityType[] types = null;

            result = null;

            if (includeSelectableLines)
            {
                // The array is sized from the matching count and indexed by t below, so the count
                // and the types list must agree in length.
                permutations = new Permutation[rr.Entities.UniqueTypesCount];
                types = rr.Entities.UniqueTypes;
            }
            else
            {
                permutations = new Permutation[rr.Entities.UniqueTypesExcludingSelectableLinesCount];
                types = rr.Entities.UniqueTypesExcludingSelectableLines;
            }

            for (int t = types.GetLowerBound(0); t <= types.GetUpperBound(0); t++)
            {
                permutations[t] = new Permutation();
                // Elements is the number of recognizer entities of this type, so it is how many of
                // the lines each arrangement has to place.
                permutations[t].Elements = rr.Entities.TypeCount(types[t]);
                string[] names = rr.Entities.EntityNamesByType(types[t]);
                foreach (TrussSetGeometricLine ln in lines)
                {
                    // Line types and entity types are different enums, so a line belongs to this
                    // type when the two integer values are equal.
                    if ((int)ln.LineType == (int)types[t])
                    {
                        permutations[t].Add(ln);
                    }
                }

                if (uniquePermutations == false)
                {
                    if (result == null)
                    {
                        result = permutations[t].Permutations;
                    }
                    else
                    {
                        PermutationResult othPermutations = permutations[t].Permutations;
                        result = result + othPermutations;
                    }
                }
                else
                {
                    if (result == null)
                    {
                        result = permutations[t].UniquePermutations;
                    }
                    else
                    {
                        PermutationResult pr = permutations[t].UniquePermutations;
                        result = result + pr;
                    }
                }

                // Once the joined result is empty, no later type can bring matches back, so the
                // loop stops and the combination is rejected.
                if (result.Count == 0)
                {
                    result = null;
                    break;
                }
            }

            return result != null;
        }

        /// <summary>
        /// Builds the points of a set of lines together with the lines that touch each point. The
        /// first pass hands each endpoint to AddUnique with the line that owns it. The second pass
        /// offers, for every point found, each line whose segment passes through that point within
        /// Units.ToleranceDistance. This way a line that a point lies on, but does not end at, is
        /// also tied to that point.
        /// </summary>
        private static PointContainerCollection GetPoints(TrussSetGeometricLineCollection lines)
        {
            PointContainerCollection points = new PointContainerCollection();
            foreach (TrussSetGeometricLine ln in lines)
            {
                PointContainer pc = new PointContainer(ln.Segment[0]);
                pc.Lines.Add(ln);
                points.AddUnique(pc);

                pc = new PointContainer(ln.Segment[1]);
                pc.Lines.Add(ln);
                points.AddUnique(pc);
            }

            foreach (PointContainer pc in points)
            {
                foreach (TrussSetGeometricLine ln in lines)
                {
                    // This also tests a line's own endpoints, so the pair from the first pass is
                    // offered to AddUnique again.
                    if (ln.Segment.IsPointOnLine(pc.Point, Units.ToleranceDistance))
                    {
                        PointContainer newPC = new PointContainer(pc.Point);
                        newPC.Lines.Add(ln);
                        points.AddUnique(newPC);
                    }
                }
            }
            return points;
        }

        /// <summary>
        /// Checks the roofscape's rules first and the recognizer's rules second, each with its own
        /// error text, and stops at the first set that fails. An empty collection is skipped, so
        /// two empty collections give true. Callers that want only recognizer rules pass a new,
        /// empty roofscape collection.
        /// </summary>
        private static bool CheckRules(CommonRuleCollection roofscapeRules, CommonRuleCollection recognizerRules)
        {
            if (roofscapeRules.Count > 0)
            {
                if (!CheckRules(roofscapeRules, Strings.Text(Strings.ID.RoofscapeRuleErrorText)))
                {
                    return false;
                }
            }

            if (recognizerRules.Count > 0)
            {
                if (!CheckRules(recognizerRules, Strings.Text(Strings.ID.RecognizerRuleErrorText)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Finds line combinations for the selected recognizer that include every line in
        /// clickedLines and pass ValidateRules for the selected roofscape. It returns an empty list
        /// when no recognizer is selected. Combinations are drawn from all level lines of the job,
        /// not only from the clicked lines. Each kept collection is sorted with a LineSorter built
        /// from clickedLines.
        /// </summary>
        private ArrayList FindValidLineCombos(TrussSetGeometricLineCollection clickedLines)
        {
            ArrayList lineCombos = new ArrayList();
            ArrayList validLineCombos = new ArrayList();

            if (selectedRecognizer != null)
            {
                PointContainerCollection points = GetPoints(AutoFrameHelper.LevelLines(JobPortal));

                AutoframeLinePermutations alp = new AutoframeLinePermutations(selectedRecognizer);
                ArrayList combos = alp.GetLineCombos(points);

                int count = 0;
                foreach (TrussSetGeometricLineCollection lc in combos)
                {
                    // A combination that lacks even one clicked line is skipped before rules are
                    // checked, which avoids validating combinations that cannot be used.
                    bool containsAllClickedLines = true;
                    foreach (TrussSetGeometricLine ln in clickedLines)
                    {
                        if (!lc.Contains(ln))
                        {
                            containsAllClickedLines = false;
                            break;
                        }
                    }
                    if (!containsAllClickedLines)
                    {
                        continue;
                    }

                    count++;

                    ArrayList aInvalidRuleGeometricLines = null;
                    // ValidateRules returns, through its out parameter, the lines used as the
                    // result. Only that list is kept, not the whole combination lc.
                    if (!ValidateRules(selectedRoofscape, selectedRecognizer, lc, out aInvalidRuleGeometricLines))
                    {
                        continue;
                    }

                    bool duplicateCombo = false;

                    TrussSetGeometricLineCollection validLines = new TrussSetGeometricLineCollection();

                    // The lines from ValidateRules are copied into a new
                    // TrussSetGeometricLineCollection, because the list is an ArrayList and the
                    // result needs collections that can be compared and sorted.
                    foreach (TrussSetGeometricLine ln in aInvalidRuleGeometricLines)
                    {
                        validLines.Add(ln);
                    }

                    foreach (TrussSetGeometricLine ln in clickedLines)
                    {
                        // containsAllClickedLines is still true here. The clicked lines are
                        // checked a second time because the returned list can hold fewer lines
                        // than lc.
                        if (!validLines.Contains(ln))
                        {
                            containsAllClickedLines = false;
                            break;
                        }
                    }

                    if (!containsAllClickedLines)
                    {
                        continue;
                    }

                    foreach (TrussSetGeometricLineCollection li in validLineCombos)
                    {
                        // A collection that is == to one already kept is dropped, so each result
                        // appears only once.
                        if (validLines == li)
                        {
                            duplicateCombo = true;
                            break;
                        }
                    }

                    if (duplicateCombo)
                    {
                        continue;
                    }

                    validLineCombos.Add(validLines);

                }
            }

            foreach (TrussSetGeometricLineCollection col in validLineCombos)
            {
                // Sorting runs after all filtering, so the order given by LineSorter does not
                // affect which combinations are kept.
                col.Sort(new LineSorter(clickedLines));
            }

            return validLineCombos;
        }

        #region IOverrideLibraryFavorites Members

        /// <summary>
        /// Retreive a number of pairs of shared valleys information (i.e. [Valley Line,RoofscapeRecognizer,FramingTemplate])
        /// </summary>
        /// <param name="job">The current job</param>
        /// <returns>Shared valleys information list containing Valley Line, RoofscapeRecognizer and FramingTemplate.  if no information is available, return an empty list</returns>
        public List<SharedValleysRoofscapeInfo> GetSharedValleysRoofscapeInfoLists(IJob job)
        {
            // The lists are filled in the fixed order standard, sloped, gabled, so the entries for
            // each kind sit together in that order.
            List<SharedValleysRoofscapeInfo> sharedValleysRoofscapeInfoList = new List<SharedValleysRoofscapeInfo>();

            //Add StandardValley SharedValleysRoofscapeInfo in the list.
            AddSharedValleyInfoToListForSharedValleysRoofscape(SharedValleysRoofscapeType.StandardValley, job, sharedValleysRoofscapeInfoList);

            //Add SlopedValley SharedValleysRoofscapeInfo in the list.
            AddSharedValleyInfoToListForSharedValleysRoofscape(SharedValleysRoofscapeType.SlopedValley, job, sharedValleysRoofscapeInfoList);

            //Add GabledValley SharedValleysRoofscapeInfo in the list.
            AddSharedValleyInfoToListForSharedValleysRoofscape(SharedValleysRoofscapeType.GabledValley, job, sharedValleysRoofscapeInfoList);


            // Finding matches clears and refills ExpressionParser.Items, so the entities and
            // variables of the current selection are put back afterwards. Nothing is restored when
            // no roofscape is selected.
            if (selectedRoofscape != null)
            {
                ExpressionParser.Items.Clear();
                ExpressionParserPopulator.PopulatePlaneAndLineEntities(selectedRoofscape.Entities, selectedRecognizer);
                ExpressionParserPopulator.PopulateVariables(defaultVariableCollection, selectedRoofscape.Variables, selectedTemplate, selectedRecognizer);              
            }

            return sharedValleysRoofscapeInfoList;
        }

        /// <summary>
        /// Any roofscape type other than these three gives null, and the caller skips that type.
        /// </summary>
        private static RoofscapeRecognizer GetSharedValleysRoofscapeRecognizer(SharedValleysRoofscapeType roofscapeType)
        {
           switch (roofscapeType)
            {

                case SharedValleysRoofscapeType.GabledValley:  
                    return GetGabledValleyRoofscapeRecognizer();
               
                case SharedValleysRoofscapeType.SlopedValley:  
                    return GetSlopedValleyRoofscapeRecognizer();
                
                case SharedValleysRoofscapeType.StandardValley:
                    return GetStandardValleyRoofscapeRecognizer();
            }

            return null;
        }

        /// <summary>
        /// Defines a sloped valley. Two ConvexVertical lines v1 and v2 each end where a horizontal
        /// line starts (h1 and h2). The horizontal lines end at the same point, and that point is
        /// either end of the ConcaveSloped line r. Rule texts use the entity names, so a name
        /// change must be made in both places.
        /// </summary>
        private static RoofscapeRecognizer GetSlopedValleyRoofscapeRecognizer()
        {
            RoofscapeRecognizer slopedValleyRoofscapeRecognizer = new RoofscapeRecognizer();

            RoofscapeRecognizerEntity recognizerEntityV1 = new RoofscapeRecognizerEntity();
            recognizerEntityV1.Properties.Name = "v1";
            recognizerEntityV1.Properties.EntityType = TrussEntityType.ConvexVertical;
            slopedValleyRoofscapeRecognizer.Entities.Add(recognizerEntityV1);

            RoofscapeRecognizerEntity recognizerEntityV2 = new RoofscapeRecognizerEntity();
            recognizerEntityV2.Properties.Name = "v2";
            recognizerEntityV2.Properties.EntityType = TrussEntityType.ConvexVertical;
            slopedValleyRoofscapeRecognizer.Entities.Add(recognizerEntityV2);

            RoofscapeRecognizerEntity recognizerEntityH1 = new RoofscapeRecognizerEntity();
            recognizerEntityH1.Properties.Name = "h1";
            recognizerEntityH1.Properties.EntityType = TrussEntityType.ExplicitHorizontal;
            slopedValleyRoofscapeRecognizer.Entities.Add(recognizerEntityH1);

            RoofscapeRecognizerEntity recognizerEntityH2 = new RoofscapeRecognizerEntity();
            recognizerEntityH2.Properties.Name = "h2";
            recognizerEntityH2.Properties.EntityType = TrussEntityType.ExplicitHorizontal;
            slopedValleyRoofscapeRecognizer.Entities.Add(recognizerEntityH2);

            RoofscapeRecognizerEntity recognizerEntityR = new RoofscapeRecognizerEntity();
            recognizerEntityR.Properties.Name = "r";
            recognizerEntityR.Properties.EntityType = TrussEntityType.ConcaveSloped;
            slopedValleyRoofscapeRecognizer.Entities.Add(recognizerEntityR);

            CommonRule ruleV1EndEqualsH1Start = new CommonRule();
            ruleV1EndEqualsH1Start.Properties.Text = "v1.end=h1.start";
            slopedValleyRoofscapeRecognizer.Rules.Add(ruleV1EndEqualsH1Start);

            CommonRule ruleV2EndEqualsH2Start = new CommonRule();
            ruleV2EndEqualsH2Start.Properties.Text = "v2.end=h2.start";
            slopedValleyRoofscapeRecognizer.Rules.Add(ruleV2EndEqualsH2Start);

            CommonRule ruleH1EndEqualsH2End = new CommonRule();
            ruleH1EndEqualsH2End.Properties.Text = "h1.end=h2.end";
            slopedValleyRoofscapeRecognizer.Rules.Add(ruleH1EndEqualsH2End);

            CommonRule ruleH1EndEqualsREitherpoint = new CommonRule();
            ruleH1EndEqualsREitherpoint.Properties.Text = "h1.end=r.eitherpoint";
            slopedValleyRoofscapeRecognizer.Rules.Add(ruleH1EndEqualsREitherpoint);

            return slopedValleyRoofscapeRecognizer;

        }

        /// <summary>
        /// Defines a standard valley as two ConvexVertical lines, v1 and v2, whose ends meet. This
        /// is the smallest of the three patterns, with one rule.
        /// </summary>
        private static RoofscapeRecognizer GetStandardValleyRoofscapeRecognizer()
        {
            RoofscapeRecognizer standardValleyRoofscapeRecognizer = new RoofscapeRecognizer();

            RoofscapeRecognizerEntity recognizerEntityV1 = new RoofscapeRecognizerEntity();
            recognizerEntityV1.Properties.Name = "v1";
            recognizerEntityV1.Properties.EntityType = TrussEntityType.ConvexVertical;
            standardValleyRoofscapeRecognizer.Entities.Add(recognizerEntityV1);

            RoofscapeRecognizerEntity recognizerEntityV2 = new RoofscapeRecognizerEntity();
            recognizerEntityV2.Properties.Name = "v2";
            recognizerEntityV2.Properties.EntityType = TrussEntityType.ConvexVertical;
            standardValleyRoofscapeRecognizer.Entities.Add(recognizerEntityV2);

            CommonRule ruleV1EndEqualsV2End = new CommonRule();
            ruleV1EndEqualsV2End.Properties.Text = "v1.end=v2.end";
            standardValleyRoofscapeRecognizer.Rules.Add(ruleV1EndEqualsV2End);

            return standardValleyRoofscapeRecognizer;
        }

        /// <summary>
        /// Defines a gabled valley. v1 and v2 each end where a ConcaveSloped line starts (r1 and
        /// r2). r1 and r2 end at the same point, and that point is either end of a third sloped
        /// line r3.
        /// </summary>
        private static RoofscapeRecognizer GetGabledValleyRoofscapeRecognizer()
        {

            RoofscapeRecognizer gabledValleyRoofscapeRecognizer = new RoofscapeRecognizer();

            RoofscapeRecognizerEntity recognizerEntityV1 = new RoofscapeRecognizerEntity();
            recognizerEntityV1.Properties.Name = "v1";
            recognizerEntityV1.Properties.EntityType = TrussEntityType.ConvexVertical;
            gabledValleyRoofscapeRecognizer.Entities.Add(recognizerEntityV1);

            RoofscapeRecognizerEntity recognizerEntityV2 = new RoofscapeRecognizerEntity();
            recognizerEntityV2.Properties.Name = "v2";
            recognizerEntityV2.Properties.EntityType = TrussEntityType.ConvexVertical;
            gabledValleyRoofscapeRecognizer.Entities.Add(recognizerEntityV2);

            RoofscapeRecognizerEntity recognizerEntityR1 = new RoofscapeRecognizerEntity();
            recognizerEntityR1.Properties.Name = "r1";
            recognizerEntityR1.Properties.EntityType = TrussEntityType.ConcaveSloped;
            gabledValleyRoofscapeRecognizer.Entities.Add(recognizerEntityR1);

            RoofscapeRecognizerEntity recognizerEntityR2 = new RoofscapeRecognizerEntity();
            recognizerEntityR2.Properties.Name = "r2";
            recognizerEntityR2.Properties.EntityType = TrussEntityType.ConcaveSloped;
            gabledValleyRoofscapeRecognizer.Entities.Add(recognizerEntityR2);

            RoofscapeRecognizerEntity recognizerEntityR3 = new RoofscapeRecognizerEntity();
            recognizerEntityR3.Properties.Name = "r3";
            recognizerEntityR3.Properties.EntityType = TrussEntityType.ConcaveSloped;
            gabledValleyRoofscapeRecognizer.Entities.Add(recognizerEntityR3);

            CommonRule ruleV1EndEqualsR1Start = new CommonRule();
            ruleV1EndEqualsR1Start.Properties.Text = "v1.end=r1.start";
            gabledValleyRoofscapeRecognizer.Rules.Add(ruleV1EndEqualsR1Start);

            CommonRule ruleV2EndEqualsR2Start = new CommonRule();
            ruleV2EndEqualsR2Start.Properties.Text = "v2.end=r2.start";
            gabledValleyRoofscapeRecognizer.Rules.Add(ruleV2EndEqualsR2Start);

            CommonRule ruleR1EndEqualsR2End = new CommonRule();
            ruleR1EndEqualsR2End.Properties.Text = "r1.end=r2.end";
            gabledValleyRoofscapeRecognizer.Rules.Add(ruleR1EndEqualsR2End);

            CommonRule ruleR1EndEqualsR3Eitherpoint = new CommonRule();
            ruleR1EndEqualsR3Eitherpoint.Properties.Text = "r1.end=r3.eitherpoint";
            gabledValleyRoofscapeRecognizer.Rules.Add(ruleR1EndEqualsR3Eitherpoint);

            return gabledValleyRoofscapeRecognizer;
        }

        /// <summary>
        /// Returns the orderings of level lines that satisfy every rule of roofscapeRecognizer.
        /// Lines come from all IComplexPlane entities on the job's current level. Runtime items are
        /// populated once for the level, and runtime planes are populated for each combination. For
        /// each ordering, Items is rebuilt from the recognizer, and the lines are named after
        /// recognizer entities and added as RoofscapeLine items, so that rule texts such as v1.end
        /// can be evaluated. noPermuataions set to true keeps only one ordering for each set of
        /// lines.
        /// </summary>
        private static ArrayList GetLineListsThatSatisfyRoofscape(RoofscapeRecognizer roofscapeRecognizer, IJob job, bool noPermuataions)
        {
           ArrayList validGeometricLines = new ArrayList();
           ArrayList validUniqueLinesCombinations = new ArrayList();

           PointContainerCollection points = GetPoints(AutoFrameHelper.GetLevelLines(job.CurrentLevel.GetAllEntitiesOfType(typeof(IComplexPlane), false)));
           AutoframeLinePermutations alp = new AutoframeLinePermutations(roofscapeRecognizer);
           ArrayList combos = alp.GetLineCombos(points);

           FramingTemplateParserHelper expParser = new FramingTemplateParserHelper();

           ExpressionParser.RuntimeItems.Clear();
           ExpressionParserPopulator.PopulateRuntimeItems(job.CurrentLevel, null);

           foreach (TrussSetGeometricLineCollection lc in combos)
           {
              ExpressionParserPopulator.PopulateRuntimePlanes(lc);

              PermutationResult pr = null;
              // Orderings are never reduced to unique ones here and always include selectable
              // lines; any reduction happens afterwards, through noPermuataions.
              if (!GetPermutationResult(roofscapeRecognizer, lc, false, true, out pr))
              {
                 continue;
              }

              foreach (ArrayList al in pr)
              {
                 // Items is cleared for each ordering, so the names given to lines by an earlier
                 // ordering do not carry over into this rule check.
                 ExpressionParser.Items.Clear();
                 ExpressionParserPopulator.PopulatePlaneAndLineEntities(roofscapeRecognizer);
                 ExpressionParserPopulator.AddCommonVariableExpressionParserItems(roofscapeRecognizer.Variables);
                   
                 ArrayList names = new ArrayList();

                 foreach (TrussSetGeometricLine ln in al)
                 {
                     // names collects the entity names given so far in this ordering and is passed
                     // to GetUniqueNameByType together with the line's type, read as an integer.
                     string name = roofscapeRecognizer.Entities.GetUniqueNameByType(names, (TrussEntityType)Convert.ToInt32(ln.LineType));
                     // Name and ReuseInAutoframe are written onto the shared line objects, so each
                     // later ordering overwrites what an earlier one set.
                     ln.Name = name;
                     names.Add(name);
                     ln.ReuseInAutoframe = roofscapeRecognizer.Entities.Find(name).Properties.ReuseInAutoframe;

                     RoofscapeLine rfsLine = new RoofscapeLine(name);
                     rfsLine.Start = ln.Segment[0];
                     rfsLine.End = ln.Segment[1];
                     rfsLine.Type = ln.LineType;
                     ExpressionParser.Items.Add(rfsLine);
                 }

                 // An empty roofscape collection is passed, so only the recognizer's rules decide
                 // whether this ordering is kept.
                 if(CheckRules((new CommonRuleCollection()), roofscapeRecognizer.Rules))
                 {
                     validGeometricLines.Add(al);
                 }
              }
           }

           if (noPermuataions == true)
           {
               return GetUniqueCombinationGeometricLineLists(validGeometricLines);
           }
           return validGeometricLines;
            

       }

        /// <summary>
        /// Keeps the first list for each set of lines and drops later lists that hold the same
        /// lines in another order. The order of the input is kept.
        /// </summary>
        private static ArrayList GetUniqueCombinationGeometricLineLists(ArrayList geometricLineLists)
        {
            ArrayList uniqueVallidGeometricLines = new ArrayList();
            foreach (ArrayList alGeometricLine in geometricLineLists)
            {
                if(IsUniqueCombination(alGeometricLine, uniqueVallidGeometricLines))
                    uniqueVallidGeometricLines.Add(alGeometricLine);
            }
            return uniqueVallidGeometricLines;
        }

        /// <summary>
        /// Returns false when a list already kept contains as many lines in common with
        /// geometricLines as geometricLines has lines. For example, a candidate a,b against a kept
        /// b,a counts 2 matches, which equals the candidate count of 2, so the candidate is not
        /// unique. An empty candidate matches any kept list.
        /// </summary>
        private static bool IsUniqueCombination(ArrayList geometricLines, ArrayList geometricLineLists)
        {
            foreach (ArrayList geometricLinesToCompare in geometricLineLists)
            {
                int matchedLines = 0;
                foreach (TrussSetGeometricLine curGeometricLinesToCompare in geometricLinesToCompare)
                {
                    if (geometricLines.Contains(curGeometricLinesToCompare))
                    { 
                        matchedLines++;
                    }
                }

                if (geometricLines.Count == matchedLines)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Adds one SharedValleysRoofscapeInfo for each distinct set of lines that matches the
        /// recognizer for roofscapeType. For each set, the first two lines are taken as the valley
        /// pair, possibly replaced by master-plane lines. The shared plane is first looked for on
        /// the first valley's own planes, one plane that has both lines as sides. Failing that, a
        /// coincident pair of planes is used. Sets without both valley lines, or with a plane count
        /// other than one or two, are skipped.
        /// </summary>
        private static void AddSharedValleyInfoToListForSharedValleysRoofscape(SharedValleysRoofscapeType roofscapeType, IJob job, List<SharedValleysRoofscapeInfo> sharedValleysRoofscapeInfoList)
        {

            //Get appropriate SharedValleysRoofscapeRecognizer
            RoofscapeRecognizer roofscapeRecognizer = GetSharedValleysRoofscapeRecognizer(roofscapeType);

            if (roofscapeRecognizer == null)
            {
                return;
            }

            //Get list should noPermuatation Rule
            ArrayList alValidGeometricLines = GetLineListsThatSatisfyRoofscape(roofscapeRecognizer, job, true);
           foreach(ArrayList geometricLines in alValidGeometricLines)
            {

                //Get appropriate Valley GeometriclLines From current GeometricLine List.
                TrussSetGeometricLine valleyLn1, valleyLn2;
                GetValleyLinesFromSharedValleyGeoLines(geometricLines, out valleyLn1, out valleyLn2);

                if (valleyLn1 == null || valleyLn2 == null)
                    continue;

                List<IPlane> sharedPlanes = new List<IPlane>();

                //Get possible shared planes
                if (valleyLn1.PlaneRef1 != null && PlaneContainsBothGeometricLines(valleyLn1.PlaneRef1, valleyLn1, valleyLn2))
                {
                    sharedPlanes.Add(valleyLn1.PlaneRef1);
                }
                else if (valleyLn1.PlaneRef2 != null && PlaneContainsBothGeometricLines(valleyLn1.PlaneRef2, valleyLn1, valleyLn2))
                {
                    sharedPlanes.Add(valleyLn1.PlaneRef2);
                }
                else
                {
                    AddSharedPlanesForSharedValley(valleyLn1, valleyLn2, out sharedPlanes);
                }

                // AddSharedPlanesForSharedValley leaves either zero or exactly two planes, so a
                // count of one can only come from the two direct tests above.
                if (sharedPlanes.Count != 1 && sharedPlanes.Count != 2)
                    continue;


                //Populate and add SharedValleysRoofscapeInfo to the list
                SharedValleysRoofscapeInfo sharedValleysRoofscapeInfo = new SharedValleysRoofscapeInfo(valleyLn1, valleyLn2, sharedPlanes);
                sharedValleysRoofscapeInfoList.Add(sharedValleysRoofscapeInfo);
               
            }
            
        }

        /// <summary>
        /// Tests all four pairings of the two valleys' plane references and collects the planes
        /// whose plane equations are coincident. The result is kept only when exactly two distinct
        /// planes are found; otherwise the list is emptied. For example, if valleyLn1.PlaneRef2 and
        /// valleyLn2.PlaneRef1 are coincident and no other pairing is, the list holds those two
        /// planes.
        /// </summary>
        private static void AddSharedPlanesForSharedValley(TrussSetGeometricLine valleyLn1, 
                                                            TrussSetGeometricLine valleyLn2, 
                                                            out List<IPlane> sharedPlanes)
        {
                sharedPlanes = new List<IPlane>();

                AddCoincidentPlanes(valleyLn1.PlaneRef1, valleyLn2.PlaneRef1, sharedPlanes);
                AddCoincidentPlanes(valleyLn1.PlaneRef1, valleyLn2.PlaneRef2, sharedPlanes);
                AddCoincidentPlanes(valleyLn1.PlaneRef2, valleyLn2.PlaneRef1, sharedPlanes);
                AddCoincidentPlanes(valleyLn1.PlaneRef2, valleyLn2.PlaneRef2, sharedPlanes);

                if (sharedPlanes.Count != 2)
                    sharedPlanes.Clear();
          
        }

        private static void AddCoincidentPlanes(IPlane plane1, IPlane plane2, List<IPlane> sharedPlanes)
        {

            // Null references are skipped, because either valley may have only one plane. Contains
            // stops the same plane from being added twice across the four calls.
            if (plane1 != null && plane2 != null && plane1.PlaneEqn.IsCoincident(plane2.PlaneEqn))
            {
                if (!sharedPlanes.Contains(plane1))
                    sharedPlanes.Add(plane1);

                if (!sharedPlanes.Contains(plane2))
                    sharedPlanes.Add(plane2);
            }
        }

        /// <summary>
        /// Returns true when the plane is cut and both lines, projected to 2D, are equivalent to
        /// sides of the plane's 2D cut polygon. A side is compared with the first line before the
        /// second. Because of the else, a side equivalent to both lines counts only for the first
        /// line.
        /// </summary>
        private static bool PlaneContainsBothGeometricLines(IPlane plane, TrussSetGeometricLine geometricLine1, TrussSetGeometricLine geometricLine2)
        {

            if (!plane.IsCut)
                return false;

            bool containsGeometricLn1 = false;
            bool containsGeometricLn2 = false;

            LineSeg geometricLnSeg1 = new LineSeg(geometricLine1.Segment.StartPoint.Point2D(), geometricLine1.Segment.EndPoint.Point2D());
            LineSeg geometricLnSeg2 = new LineSeg(geometricLine2.Segment.StartPoint.Point2D(), geometricLine2.Segment.EndPoint.Point2D());

            PolygonN cutPlanePolyGon = plane.Get2DCutPlanePoly();

            for (int i = 0; i < cutPlanePolyGon.Points.Length; i++)
            {
                LineSeg side = cutPlanePolyGon.Side(i);

                if (side.EquivalentSegment(geometricLnSeg1))
                {
                    containsGeometricLn1 = true;
                }
                else if (side.EquivalentSegment(geometricLnSeg2))
                {
                    containsGeometricLn2 = true;
                }
            }

            if (containsGeometricLn1 && containsGeometricLn2)
                return true;

            return false;
        }

        /// <summary>
        /// Takes the first two entries of a matched list as the valley pair. Fewer than two entries
        /// gives two nulls. If either entry is not a line or is not a Valley, the entries are
        /// returned as cast, with no master-plane lookup. Otherwise each valley that has an equal
        /// line on a merged, cut master plane is replaced by that master line.
        /// </summary>
        private static void GetValleyLinesFromSharedValleyGeoLines(ArrayList sharedValleyGeometricLines, out TrussSetGeometricLine valleyLn1, out TrussSetGeometricLine valleyLn2 )
        {
            if (sharedValleyGeometricLines.Count < 2)
            {
                valleyLn1 = valleyLn2 = null; 
                return;
            }

            valleyLn1 = sharedValleyGeometricLines[0] as TrussSetGeometricLine;
            valleyLn2 = sharedValleyGeometricLines[1] as TrussSetGeometricLine;

            if (valleyLn1 == null || valleyLn2 == null || valleyLn1.LineType != RoofLineType.Valley || valleyLn2.LineType != RoofLineType.Valley)
                return;

            TrussSetGeometricLine masterGeometricLine;
            if (ExistMergedMasterPlaneGeometricLine(valleyLn1, out masterGeometricLine))
                valleyLn1 = masterGeometricLine;


            if (ExistMergedMasterPlaneGeometricLine(valleyLn2, out masterGeometricLine))
                valleyLn2 = masterGeometricLine;
        }

        /// <summary>
        /// PlaneRef1 is tried before PlaneRef2, and the first master line found wins. A reference
        /// that is not an IComplexPlane becomes null and fails the merged-plane test.
        /// </summary>
        private static bool ExistMergedMasterPlaneGeometricLine(TrussSetGeometricLine geometricLine, out TrussSetGeometricLine masterGeometricLine)
        {
            masterGeometricLine = null;

            if (ExistMergedMasterPlaneGeometricLine(geometricLine.PlaneRef1 as IComplexPlane, geometricLine.Segment, geometricLine.LineType, out masterGeometricLine))
            {
                return true;
            }

            if (ExistMergedMasterPlaneGeometricLine(geometricLine.PlaneRef2 as IComplexPlane, geometricLine.Segment, geometricLine.LineType, out masterGeometricLine))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Succeeds only when the plane is merged as a slave into a cut master plane, the master
        /// has a line with an equal 3D segment, and that line has the same roof line type.
        /// </summary>
        private static bool ExistMergedMasterPlaneGeometricLine(IComplexPlane plane, LineSeg3D geometricLnSeg3D, RoofLineType roofLineType, out TrussSetGeometricLine masterGeometricLine)
        {
            masterGeometricLine = null;

            if (IsChildMergedToMasterPlane(plane) && PlaneContainsSameGeometricLineSeg3D(plane.Properties.MasterPlane as IComplexPlane, geometricLnSeg3D,  out masterGeometricLine) && masterGeometricLine.LineType == roofLineType)
                return true;

            return false;
        }

        private static bool IsChildMergedToMasterPlane(IComplexPlane plane)
        {
            return plane != null && plane.Properties.IsSlave && plane.Properties.MasterPlane.IsCut;
        }

        /// <summary>
        /// Returns the first geometric line of the plane whose segment compares as Compare.Equal,
        /// the segment comparison answer, against geometricLnSeg3D.
        /// </summary>
        private static bool PlaneContainsSameGeometricLineSeg3D(IComplexPlane complexPlane, LineSeg3D geometricLnSeg3D, out TrussSetGeometricLine geometricLine)
        {
            geometricLine = null;

            foreach (TrussSetGeometricLine geometricLn in (complexPlane as IPlane).GeometricLines)
            {
                if (geometricLn.Segment.IsEqualTo(geometricLnSeg3D) == Compare.Equal)
                {
                    geometricLine = geometricLn;
                    return true;
                }
            }

            return false;
        }

        #endregion
        #region Trace Log

        /// <summary>
        /// A single static buffer shared by every AutoFrameManager, so the text of all instances
        /// ends up in one log.
        /// </summary>
        public static StringBuilder TraceLog
        {
            get
            {
                return traceLog;
            }
        }

        /// <summary>
        /// When warnings are not suppressed, whatever the buffer already holds is written to the
        /// log before the buffer is emptied, so the previous contents are saved first.
        /// </summary>
        public static void InitializeTraceLog()
        {
            if (traceLog != null && !WarningProperties.SuppressAllWarnings)
            {
                FinalizeTraceLog();
            }

            traceLog.Remove(0, traceLog.Length);
        }

        /// <summary>
        /// Writes the whole buffer as Autoframe.log with the Log content type. Nothing is written
        /// when SuppressAllWarnings is set, and the buffer is not emptied here.
        /// </summary>
        public static void FinalizeTraceLog()
        {
            if (!WarningProperties.SuppressAllWarnings)
            {
                FileWriter.Write(FileWriter.ContentType.Log, "Autoframe.log", traceLog.ToString());
            }
        }

        #endregion
        #region Autoframe

        /// <summary>
        /// Works through AutoframeRoofscapesToProcess from the front, removing each roofscape once
        /// it succeeds. Runtime parser items for the current level are populated once before the
        /// loop. The first failure stops the loop and leaves the failed roofscape and all later
        /// ones in the queue. inputState moves to DoAutoframeCompleted only when no roofscape
        /// failed, including when the queue is empty or null.
        /// </summary>
        private void Autoframe()
        {
            bool errorOccured = false;

            ExpressionParser.RuntimeItems.Clear();
            ExpressionParserPopulator.PopulateRuntimeItems(JobPortal.Job.CurrentLevel, null);

            Autoframe.Roofscape rfs = (AutoframeRoofscapesToProcess == null ||
                                        AutoframeRoofscapesToProcess.Count == 0) ? null :
                                        AutoframeRoofscapesToProcess[0] as Autoframe.Roofscape;

            while (rfs != null)
            {
                if (!Autoframe_ProcessRoofscape(rfs))
                {
                    errorOccured = true;
                    break;
                }
                else
                {
                    //this rfs was successful
                    AutoframeRoofscapesToProcess.Remove(rfs);
                    //this is here instead of the end of the iteration because we need to know
                    //ahead of time whether we are processing the last roofscape
                    if (AutoframeRoofscapesToProcess.Count > 0)
                    {
                        rfs = AutoframeRoofscapesToProcess[0] as Autoframe.Roofscape;
                    }
                    else
                    {
                        rfs = null;
                    }

                    // Progress grows by a fixed amount for each roofscape, and the cast to int
                    // drops any fraction before it is published. For example, 50 plus 16.5 is
                    // published as 66.
                    currentRoofscapeToProcessProgressPercentage += roofscapeToProcessProgressPercentage;

                    AppMessageService.Publish_ProgressUpdate((int)currentRoofscapeToProcessProgressPercentage, Strings.Text(Strings.ID.AutoframeProgressText));
                }
            }

            if (!errorOccured)
            {
                inputState = AutoFrameInputState.DoAutoframeCompleted;
            }

        }

        /// <summary>
        /// A roofscape that is excluded from autoframe, or has no licensed templates, or has no
        /// recognizers, counts as a success. This lets the queue move past it. Otherwise
        /// recognizers run in order, and the first one that fails makes the whole roofscape fail.
        /// </summary>
        private bool Autoframe_ProcessRoofscape(Autoframe.Roofscape rfs)
        {
            bool processSuccessful = true;

            if (rfs.Properties.IncludeInAutoframe == false)
            {
                return processSuccessful = true;
            }

            if (rfs.LicensedTemplates.Count == 0)
            {
                return processSuccessful = true;
            }

            if (rfs.Recognizers.Count == 0)
            {

                return processSuccessful = true;
            }

            bool autoframingFailed = false;

            foreach (RoofscapeRecognizer rr in rfs.Recognizers)
            {
                if (!Autoframe_ProcessRecongnizer(rr, rfs))
                {
                    autoframingFailed = true;
                    break;
                }
            }

            if (autoframingFailed)
            {
                processSuccessful = false;
            }

            return processSuccessful;
        }

        #endregion

    }

    #endregion
}
