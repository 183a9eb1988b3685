namespace LormeNix.Structure.Reporting.Panel.Utils
{
    using System;
    using Daldaren.Member;
    using System.Text;
    using System.Collections;
    using Daldaren.Bethel.ServiceInterfaces;
    using Daldaren.Shared.DisplayProperties;
    using Daldaren.Shared;
    using Daldaren.Security;
    using System.Linq;

    /// <summary>
    /// Class that consolidates the functions that should be put into the custom code section of the ReportDesigner.
    /// This is becuase such code seems to be compiled at a run time. Putting it here allows the compiler to optimize it. 
    /// </summary> 
    public class RdlDesignerUtils
    {
        /// <summary>
        /// This function takes an ArrayList and uses a hashtable to detect for duplicates and a string builder to 
        /// concat them correctly (ie with ", " in between). This is for use in the RDL report.
        /// </summary>
        /// <param name="o">The array list to dedupe and concatenate.</param>
        /// <returns></returns>
        public static string ConcatenateDistinct(object o)
        {
            // A non-ArrayList argument gives null here and the Count access below throws;
            // duplicates are removed before sorting so each value appears once.
            ArrayList list = o as ArrayList;

            ArrayList toProcess = new ArrayList();
            for (int i = 0; i < list.Count; ++i)
            {
                if (!toProcess.Contains(list[i]))
                {
                    toProcess.Add(list[i]);
                }
            }

            StringBuilder sb = new StringBuilder();
            // Sorting needs mutually comparable items; mixed value types in the list make
            // ArrayList.Sort throw.
            toProcess.Sort();
            for (int i = 0; i < toProcess.Count; ++i)
            {
                sb.Append(toProcess[i]);
                if (i < toProcess.Count - 1)
                {
                    sb.Append(", ");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Concatenates the bundle material information into one list for displaying in the Bundle section of the report.
        /// </summary>
        /// <param name="o">The array list of material quantities.</param>
        /// <param name="p">The array list of material sizes.</param>
        /// <param name="q">The array list of material names.</param>
        /// <returns>A concatenated list of material information to display.</returns>
        public static string ConcatenateBundleRowInfo(object o, object p, object q)
        {
            // All three lists are read by the same index, so they must be equal in length and in
            // the same row order.
            ArrayList materialQuantity = o as ArrayList;
            ArrayList materialSize = p as ArrayList;
            ArrayList materialNames = q as ArrayList;

            ArrayList toProcess = new ArrayList();
            for (int i = 0; i < materialQuantity.Count; ++i)
            {
                string quantity = materialQuantity[i] as String;
                string name = materialNames[i] as String;

                //Checked if material quantity empty to apply correct format for empty items.  
                if (quantity.Length > 0)
                {
                    string size = materialSize[i] as String;
                    toProcess.Add(quantity + " " + size + " " + name);
                }
                else  // Empty Items   { Quantity=[empty], Size=[eg.. Squash Enabled], Name=[Information for Squash] }
                {
                    toProcess.Add(name);
                }
            }

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < toProcess.Count; ++i)
            {
                sb.Append(toProcess[i]);
                if (i < toProcess.Count - 1)
                {
                    sb.Append(", ");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Key used to count distinct subcomponent rows: text fields must match exactly and lengths
        /// within Units.ToleranceDistance.
        /// </summary>
        private class DistictSubcomponentRows
        {
            private string materialName;
            private string memberType;
            private string memberOrientation;
            private float memberLength;

            public DistictSubcomponentRows(string materialName, string memberType, string memberOrientation, float memberLength)
            {
                this.materialName = materialName;
                this.memberType = memberType;
                this.memberOrientation = memberOrientation;
                this.memberLength = memberLength;
            }

            /// <summary>
            /// Each string field of the argument must be non-null, because CompareTo is called on
            /// it.
            /// </summary>
            public bool SameRow(DistictSubcomponentRows rowToCompare)
            {
                return rowToCompare.materialName.CompareTo(materialName) == 0 &&
                    rowToCompare.memberOrientation.CompareTo(memberOrientation) == 0 &&
                    rowToCompare.memberType.CompareTo(memberType) == 0 &&
                    Math.Abs(rowToCompare.memberLength - memberLength) < Units.ToleranceDistance;
            }
        }

        /// <summary>
        /// Gets the size of the subcomponent crop mark, based off if it is a stud component or not.
        /// </summary>
        /// <param name="studComp">Whether it is a stud component or not.</param>
        /// <param name="materials">The list of materials of members for the subcomponent.</param>
        /// <param name="types">The list of Member Types for the subcomponent.</param>
        /// <param name="length">The list of lengths for the subcomponent.</param>
        /// <returns></returns>
        public static string GetSubcomponentCRISize(object studComp, object materials, object types, object orientation, object length, object rowSize, object staticSize)
        {
            // Returns a height in points: one row per distinct material, type, orientation and
            // length combination, plus a fixed part when not a stud component. Example: 3 distinct
            // rows at 12 and static 20 give "56pt", or "36pt" when studComp is true.
            bool isSubcomponent = (bool)studComp;
            ArrayList materialList = materials as ArrayList;
            ArrayList typeList = types as ArrayList;
            ArrayList orientationList = orientation as ArrayList;
            ArrayList lengthList = length as ArrayList;
            float variableSize = (float)Convert.ToDouble(rowSize.ToString());
            float staticElementSize = (float)Convert.ToDouble(staticSize.ToString());

            System.Collections.Generic.List<DistictSubcomponentRows> distinctLocations = new System.Collections.Generic.List<DistictSubcomponentRows>();
            for (int i = 0; i < materialList.Count; ++i)
            {
                DistictSubcomponentRows current = new DistictSubcomponentRows(materialList[i].ToString(), typeList[i].ToString(), orientationList[i].ToString(), (float)Convert.ToDouble(lengthList[i].ToString()));

                // Despite the name, true here means a matching row already exists, so the current
                // one is skipped.
                bool isDistinct = false;

                foreach (DistictSubcomponentRows next in distinctLocations)
                {
                    if (next.SameRow(current))
                    {
                        isDistinct = true;
                        break;
                    }
                }

                if (!isDistinct)
                {
                    distinctLocations.Add(current);
                }
            }

            float size = distinctLocations.Count * variableSize + (isSubcomponent ? 0f : staticElementSize);

            // float.ToString uses the current culture, so a comma decimal separator can appear in
            // the size string.
            return size.ToString() + "pt";
        }

        /// <summary>
        /// This function verifies that the distinct Sheathing is calculated once at all times.
        /// </summary>
        /// <returns>The value of the sheathing to calculate for cost or sheet calcs.</returns>
        public static float AddSheathingValue(object isSheathing, object matName, object valueToAdd)
        {
            // Adds each sheathing material's value only once, at its first occurrence; later rows
            // with the same name are ignored even if their values differ.
            ArrayList isSheathingList = isSheathing as ArrayList;
            ArrayList matNameList = matName as ArrayList;
            ArrayList toAddList = valueToAdd as ArrayList;

            float totalSheathing = 0;

            System.Collections.Generic.List<string> distinctNameList = new System.Collections.Generic.List<string>();

            for (int i = 0; i < matNameList.Count; ++i)
            {
                // Filter for only sheathing
                if ((bool)isSheathingList[i]) // only use the ones that are sheathing
                {
                    string nameKey = matNameList[i] as string;

                    if (!distinctNameList.Contains(nameKey))
                    {
                        distinctNameList.Add(nameKey);
                        // The unboxing cast requires the element to be a boxed float; a double or
                        // string element throws.
                        totalSheathing += (float)toAddList[i];
                    }
                }
            }

            return totalSheathing;
        }

        /// <summary>
        /// This function verifies that the distinct Sheathing is calculated once at all times.
        /// </summary>
        /// <returns>Returns count of the total sheathing calculates based on area</returns>
        public static string CalcTotalSheathingCount(object materialNamesObj, object sheathingAreasObj, object fullSheetAreaObj)
        {
            // Sums area per material and divides by that material's full sheet area, rounding up.
            // Example: 70 and 30 square units against a 32 sheet give ceil(100/32) = 4.
            ArrayList materialNames = materialNamesObj as ArrayList;
            ArrayList sheathingAreas = sheathingAreasObj as ArrayList;
            ArrayList fullSheetAreas = fullSheetAreaObj as ArrayList;

            //Dictionary with key=materialName, and value=SheathingCostingInfo
            System.Collections.Generic.Dictionary<string, SheathingCostingInfo> sheathingCostingInfos = new System.Collections.Generic.Dictionary<string, SheathingCostingInfo>();
            for (int materialInd = 0; materialInd < sheathingAreas.Count; ++materialInd)
            {
                string materialName = (string)materialNames[materialInd];
                if (!sheathingCostingInfos.ContainsKey(materialName))
                {
                    sheathingCostingInfos.Add(materialName, new SheathingCostingInfo());
                }
                sheathingCostingInfos[materialName].MaterialName = materialName;
                //sum each sheathing material separately
                sheathingCostingInfos[materialName].TotalArea += (float)sheathingAreas[materialInd];
                // The full sheet area of the last row for a material wins if rows disagree.
                sheathingCostingInfos[materialName].AreaOfFullSheet = (float)fullSheetAreas[materialInd];
            }

            // Each material's count is rounded up separately and the counts are summed; no rows
            // give "0".
            int totalCount = 0;
            foreach (string matName in sheathingCostingInfos.Keys)
            {
                SheathingCostingInfo costInfo = sheathingCostingInfos[matName];
                // A zero full sheet area makes the division infinite or NaN before the int cast,
                // so the count is not meaningful then.
                int count = (int)System.Math.Ceiling(costInfo.TotalArea / costInfo.AreaOfFullSheet);
                totalCount += count;
            }
            return totalCount.ToString();
        }

        /// <summary>
        /// Overload to handle the sheathing cost since it should add at the aggregate level some conversion and rounding methods
        /// This function verifies that the distinct Sheathing is calculated once at all times.
        /// </summary>
        /// <returns>The value of the sheathing to calculate for cost or sheet calcs.</returns>
        public static float CalcTotalSheathingCost(object materialNamesObj, object sheathingAreasObj, object fullSheetAreaObj, object costMethodObj, object itemCostObj)
        {
            ArrayList materialNames = materialNamesObj as ArrayList;
            ArrayList sheathingAreas = sheathingAreasObj as ArrayList;
            ArrayList fullSheetAreas = fullSheetAreaObj as ArrayList;
            ArrayList costMethods = costMethodObj as ArrayList;
            ArrayList itemCosts = itemCostObj as ArrayList;

            //Dictionary with key=materialName, and value=SheathingCostingInfo
            System.Collections.Generic.Dictionary<string, SheathingCostingInfo> sheathingCostingInfos = new System.Collections.Generic.Dictionary<string, SheathingCostingInfo>();
            for (int materialInd = 0; materialInd < sheathingAreas.Count; ++materialInd)
            {
                string materialName = (string)materialNames[materialInd];
                if (!sheathingCostingInfos.ContainsKey(materialName))
                {
                    sheathingCostingInfos.Add(materialName, new SheathingCostingInfo());
                }
                sheathingCostingInfos[materialName].MaterialName = materialName;
                //sum each sheathing material separately
                sheathingCostingInfos[materialName].TotalArea += (float)sheathingAreas[materialInd];
                sheathingCostingInfos[materialName].AreaOfFullSheet = (float)fullSheetAreas[materialInd];
                // The cost method and item cost of the last row for a material win.
                sheathingCostingInfos[materialName].CostMethod = (CostMethod)costMethods[materialInd];
                sheathingCostingInfos[materialName].ItemCost = (float)itemCosts[materialInd];
            }

            float cost = 0;
            //iterate trough each individual material accumulate costs
            foreach (string matName in sheathingCostingInfos.Keys)
            {
                SheathingCostingInfo costInfo = sheathingCostingInfos[matName];
                cost += costInfo.CalcTotalSheathingCost();

            }
            return cost;
        }

        /// <summary>
        /// Handle the sheathing waste. Method accumulates sheathing and accounts for waste of sheathing that is wider than 48 inches.
        /// </summary>
        /// <param name="currentTotalObj">current total</param>
        /// <param name="sheetAreaObj">the area of sheathing</param>
        /// <param name="roundingLengthSettings">rounding settings</param>
        /// <returns>The accumulated area including the waste</returns>
        public static float AddWasteToSheathing(object currentTotalObj, object sheetAreaObj, object roundingLengthSettings)
        {
            float currentTotal = (float)Convert.ToDouble(currentTotalObj.ToString());
            float sheetArea = (float)Convert.ToDouble(sheetAreaObj.ToString());
            LengthRoundingSettings settings = roundingLengthSettings as LengthRoundingSettings;

            return WallUtils.AddSheathingWaste(currentTotal, sheetArea, settings);
        }

        /// <summary>
        /// This method calculates the sheathing waste at an aggregation level on the length. 
        /// Depending on the differing sheathing sizes between panel items, it makes the calculation by each size grouped.
        /// </summary>
        /// <param name="sheetActualArea">Current sheathing area</param>
        /// <param name="fullSheetArea">The area of a full sheet. This gets converted to a length later assuming the sheets are 4' wide for calculation purposes.</param>
        /// <param name="distinctFullSheets">the number of distinct sheet sizes.</param>
        /// <param name="roundingLengthSettings">Rounding settings from the report.</param>
        /// <returns>The total of the aggregated waste values</returns>
        public static float AddWasteToSheathingAggregate(object sheetActualArea, object fullSheetArea, object distinctFullSheets, object roundingLengthSettings)
        {
            float TotalSheathingWasteLength = (float)0.0;

            ArrayList sheetActualArray = sheetActualArea as ArrayList;
            ArrayList fullSheetArray = fullSheetArea as ArrayList;
            int maxSizes = Convert.ToInt32(distinctFullSheets.ToString());

            // distinctFullSheets must be at least the number of distinct sizes in the data; fewer
            // makes the array index overflow, more leaves zero-size groups that still go into the
            // waste call.
            float[][] distinctSheetSizes = new float[maxSizes][];
            for (int j = 0; j < maxSizes; j++)
            {
                distinctSheetSizes[j] = new float[2];
            }
            int runningSizes = 0;

            for (int i = 0; i < fullSheetArray.Count; ++i)
            {
                float currentSizeFromList = (float)Convert.ToDouble(fullSheetArray[i].ToString());
                // Despite the name, true here means no existing group matched and a new group must
                // start.
                bool foundMatch = true;
                for (int location = 0; location < runningSizes; location++)
                {
                    if (Math.Abs(distinctSheetSizes[location][0] - currentSizeFromList) < Units.ToleranceDistance)
                    {
                        foundMatch = false;
                        distinctSheetSizes[location][1] = distinctSheetSizes[location][1] + (float)Convert.ToDouble(sheetActualArray[i].ToString());
                        break;
                    }
                }
                if (foundMatch)
                {
                    distinctSheetSizes[runningSizes][0] = currentSizeFromList;
                    distinctSheetSizes[runningSizes][1] = (float)Convert.ToDouble(sheetActualArray[i].ToString());
                    runningSizes++;
                }
            }

            LengthRoundingSettings settings = roundingLengthSettings as LengthRoundingSettings;
            for (int k = 0; k < maxSizes; k++)
            {
                TotalSheathingWasteLength += WallUtils.AddSheathingWaste(distinctSheetSizes[k][1], distinctSheetSizes[k][0], settings);
            }

            return TotalSheathingWasteLength;
        }

        /// <summary>
        /// Accumulated totals for one sheathing material; cost is Square_FT unless a row sets it.
        /// </summary>
        private class SheathingCostingInfo
        {
            internal string MaterialName;
            internal float TotalArea;
            internal float AreaOfFullSheet;
            internal float ItemCost;
            internal CostMethod CostMethod = CostMethod.Square_FT;

            internal float CalcTotalSheathingCost()
            {
                float cost = 0;
                switch (CostMethod)
                {
                    case CostMethod.Square_FT:
                        cost = TotalArea * ItemCost;
                        break;
                    case CostMethod.Sheets:
                    case CostMethod.Numerical_Sheets:
                        //sheet count
                        if (AreaOfFullSheet > 0)
                        {
                            // Cost per sheet bought: area is rounded up to whole sheets first.
                            // Example: area 100, sheet 32, cost 25 give 4 x 25 = 100.
                            cost = (int)System.Math.Ceiling(TotalArea / AreaOfFullSheet) * ItemCost;
                        }
                        break;
                    default:
                        //Should not happen
                        //Common buckets like labor should not eval here
                        break;
                }
                return cost;
            }
        }

        //Static Variable used for checking the sheathing continue functionality.
        private static string currentDisplayingWall = String.Empty;
        /// <summary>
        /// These fields persist across calls for the whole process, so the result depends on the
        /// order the report renders rows.
        /// </summary>
        private static Guid currentDisplayingWallID;

        /// <summary>
        /// This method decides if the wall break should add the continue general string so it can handle breaks on top of multi-page items.
        /// Method checks if the current wall item should have the continue attribute.
        /// Continue determined by wallname and wallID and fatest changing current page value.
        /// </summary>
        /// <param name="wallName">The unique wall name</param>
        /// <param name="currentPage">The current page sent into the method</param>
        /// <returns>The argument</returns>
        public static string GetContinue(object wallName, object currentPage, object wallID)
        {
            int curPage = Convert.ToInt32(currentPage.ToString());
            string wallNameStr = wallName.ToString();
            Guid wallIDGuid = new Guid(wallID.ToString());
            if (curPage == 1 || currentDisplayingWall.CompareTo(wallNameStr) != 0 || currentDisplayingWallID != wallIDGuid)
            {
                currentDisplayingWall = wallNameStr;
                currentDisplayingWallID = wallIDGuid;
                return string.Empty;
            }
            else
            {
                return " Continued";
            }
        }

        /// <summary>
        /// This method will extract the part labels from the array list and filter for distinct parts only.
        /// The methods returns a list of parts split by commas.
        /// </summary>
        /// <param name="partLabels">The part labels from the report</param>
        /// <returns>Returns a list of unique part labels sorted by their ordering in the list sent into the method.</returns>
        public static string GetCuttingPartLabels(object partLabels)
        {
            // The first label is read without a check, so an empty list throws; order of first
            // occurrence is kept, with no sorting.
            ArrayList partsSent = partLabels as ArrayList;
            StringBuilder retList = new StringBuilder((partsSent[0] as string));
            System.Collections.Generic.List<string> usedValues = new System.Collections.Generic.List<string>();
            usedValues.Add(partsSent[0] as string);
            for (int i = 1; i < partsSent.Count; ++i)
            {
                string current = partsSent[i] as string;
                if (!usedValues.Contains(current))
                {
                    retList.Append(", " + current);
                    usedValues.Add(current);
                }
            }

            return retList.ToString();
        }

        /// <summary>
        /// Formatting method for the Force Type which will format the force for display in the Reports.
        /// </summary>
        /// <param name="startForceObject">The force at the start position</param>
        /// <param name="endForceObject">The force at the end position</param>
        /// <param name="negativeStartForceObject">The negative force at the start position for dual spec wall items.</param>
        /// <param name="negativeEndForceObject">The negative force at the end position for dual spec wall items.</param>
        /// <param name="formattingObject">The string that denotes how the force should be displayed.</param>
        /// <param name="taperedSettingObject">If the setting is set to tapered mode or not this changes how it is displayed.</param>
        /// <returns>The string format of the force to display.</returns>
        public static string FormatForceString(object startForceObject, object endForceObject, object negativeStartForceObject, object negativeEndForceObject, object formattingObject, object taperedSettingObject)
        {
            // The casts throw if the report passes other types; an unknown formatting string gives
            // an empty string.
            string startForce = (string)startForceObject;
            string endForce = (string)endForceObject;
            string negativeStartForce = (string)negativeStartForceObject;
            string negativeEndForce = (string)negativeEndForceObject;
            string formatting = (string)formattingObject;
            bool taperedSetting = (bool)taperedSettingObject;

            string toReturn = "";
            if (formatting.Equals("Empty"))
            {
                toReturn = "-";
            }
            else if (formatting.Equals("SinglePositive"))
            {
                toReturn = startForce;
            }
            else if (formatting.Equals("SingleNegative"))
            {
                toReturn = negativeStartForce;
            }
            else if (formatting.Equals("DualPointForceComponent"))
            {
                // Units are stripped from all but the last value so the unit appears once at the
                // end, as in "10/12 lbf".
                toReturn = StripUnits(startForce) + "/" + negativeStartForce;
            }
            else if (formatting.Equals("PositiveLine"))
            {
                if (taperedSetting)
                {
                    toReturn = StripUnits(startForce) + " To " + endForce;
                }
                else
                {
                    toReturn = startForce;
                }
            }
            else if (formatting.Equals("NegativeLine"))
            {
                if (taperedSetting)
                {
                    toReturn = StripUnits(negativeStartForce) + " To " + negativeEndForce;
                }
                else
                {
                    toReturn = negativeStartForce;
                }
            }
            else if (formatting.Equals("DualLineForceComponent"))
            {
                if (taperedSetting)
                {
                    toReturn = StripUnits(startForce) + " To " + StripUnits(endForce) + "/" + StripUnits(negativeStartForce) + " To " + negativeEndForce;
                }
                else
                {
                    toReturn = StripUnits(startForce) + "/" + negativeStartForce;
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Splits the unit off of the end of the string as set up by the setting.
        /// </summary>
        /// <param name="forceString">The string to parse.</param>
        /// <returns>The stripped string with the units on it, units have a white space between them and the number before it.</returns>
        private static string StripUnits(string forceString)
        {
            return forceString.Split(' ')[0];
        }

        /// <summary>
        /// A report design time utility used to determine whether the user is licensed
        /// for dual force wall items
        /// </summary>
        /// <returns>Whether he user is licensed for dual forces, which indicates they should be seeing dual wall items</returns>
        public static bool LicensedForDualSpec()
        {
            return SecurityChecker.IsLicensedForDualSpec;
        }
    }
}
