/*
 * Turns one comma-separated line from the hanger condition file into a typed HangerCondition
 * object. BuildCondition splits and trims the line, then resolves its first token to a
 * HangerConditionType in one of two ways: a number is first renumbered for the region by
 * MapConditionTypeParameter, and a word is looked up by name through GetConditionTypeFromName. The
 * resolved type decides which condition class is constructed, and each constructor receives the
 * whole trimmed token array. A line with no comma, a name that matches nothing, or a type with no
 * constructor case gives null. An undefined number or a failing constructor throws.
 */
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using System;

namespace LormeNix.ConnectionDesign.Data
{
    /// <summary>
    /// Class used to create a condition from a condition string list used in the hanger condition file
    /// does not check for requirements (ie at least one condition before a material).
    /// </summary>
    public static class HangerConditionBuilder
    {
        /// <summary>
        /// Builds the condition.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="hangerConditionUsageType">The hanger condition usage type.</param>
        /// <param name="condition">The condition.</param>
        /// <param name="region">The region.</param>
        /// <returns></returns>
        internal static HangerCondition BuildCondition(string name, HangerConditionUsageType hangerConditionUsageType, string condition, LormeNixRegion region)
        {
            // The condition must not be null, since Split is called on it directly. A line with no
            // comma yields a single segment and falls straight through to the null return without
            // any parsing.
            string[] parameters = condition.Split(',');
            if (parameters.Length > 1)
            {
                for (int i = 0; i < parameters.Length; i++)
                {
                    // Trimming happens in place, so the type token and every value passed to the
                    // constructors arrive without surrounding spaces; for example " 8 , 2.5"
                    // becomes ["8", "2.5"].
                    parameters[i] = parameters[i].Trim();
                }

                //parse first segment to determine what condition type to load
                int conditionTypeParameterAsInt = 0;
                // Zero serves as the "no type resolved" marker tested below, so a name lookup that
                // fails leaves it at zero and the method returns null.
                HangerConditionType condType = 0;
                if (int.TryParse(parameters[0], out conditionTypeParameterAsInt))
                {

                    // Numeric IDs are renumbered for the region before validation, so the same
                    // number can select different types in different regions; for example, region
                    // AP turns 8 into 11, while region NA keeps 8 as written.
                    conditionTypeParameterAsInt = MapConditionTypeParameter(conditionTypeParameterAsInt, parameters, region);
                    // Only numbers that still name a defined enum member after mapping are
                    // accepted. This throw sits outside the try below, so its message does not get
                    // the "Invalid condition parameter list" prefix.
                    if (!Enum.IsDefined(typeof(HangerConditionType), conditionTypeParameterAsInt))
                    {
                        throw new Exception("Undefined condition ID number (conditionTypeParameter) in the condition file.");
                    }
                    condType = (HangerConditionType)conditionTypeParameterAsInt;
                }
                else
                {
                    // A first token that is not numeric is matched against enum member names,
                    // ignoring case.
                    condType = HangerConditionBuilder.GetConditionTypeFromName(parameters[0]);
                }

                // This also catches a name that matched nothing, in which case the method returns
                // null rather than throwing.
                if (condType != 0)
                {
                    try
                    {
                        #region prepare and call constructor based on condition type
                        // Every constructor below receives the complete trimmed array with the
                        // type token still at index 0, not just the values after it.
                        switch (condType)
                        {
                            case HangerConditionType.TopMount:
                                return new HangerTopMountCondition(name, hangerConditionUsageType, parameters);
                            case HangerConditionType.VerticalWeb:
                                return new HangerVerticalWebCondition(name, hangerConditionUsageType, parameters);
                            case HangerConditionType.Dimension:
                                return new HangerDimensionCondition(name, hangerConditionUsageType, parameters);
                            case HangerConditionType.Floor:
                                return new HangerFloorCondition(name, hangerConditionUsageType, parameters);
                            case HangerConditionType.Span:
                                return new HangerSpanCondition(name, hangerConditionUsageType, parameters);
                            case HangerConditionType.Material:
                                return new HangerMaterialCondition(name, hangerConditionUsageType, parameters);
                            case HangerConditionType.Flush:
                                return new HangerFlushCondition(name, hangerConditionUsageType, parameters);
                            case HangerConditionType.Note:
                                return new HangerNoteCondition(name, hangerConditionUsageType, parameters);
                            case HangerConditionType.Plate:
                                return new HangerPlateCondition(name, hangerConditionUsageType, parameters);
                            case HangerConditionType.Usage:
                                return new HangerUsageCondition(name, hangerConditionUsageType, parameters);
                            case HangerConditionType.StrapLength:
                                return new HangerStrapLengthCondition(name, hangerConditionUsageType, parameters);
                            case HangerConditionType.Offset:
                                return new HangerOffsetCondition(name, hangerConditionUsageType, parameters);
                            case HangerConditionType.EndVerticalSetbackDistance:
                                return new HangerEndVerticalSetbackDistanceCondition(name, hangerConditionUsageType, parameters);
                            case HangerConditionType.NumberOfCarriedTrussRange:
                                return new HangerNumberOfCarriedTrussRangeCondition(name, hangerConditionUsageType, parameters);
                            case HangerConditionType.IJoistSupportRequired:
                                return new HangerIJoistSupportCondition(name, hangerConditionUsageType, parameters);
                            case HangerConditionType.AntiSplitPlateDesignExtension:
                                return new HangerAntiSplitPlateCondition(name, hangerConditionUsageType, parameters);
                            case HangerConditionType.MinimumOffsetToMemberEnd:
                                return new HangerMinimumOffsetToMemberEndCondition(name, hangerConditionUsageType, parameters);
                            case HangerConditionType.ConstructApplicationType:
                                return new HangerConstructApplicationTypeCondition(name, hangerConditionUsageType, parameters);
                        }
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // Any exception from a constructor is replaced by a plain Exception whose
                        // text joins this prefix with the inner message. The inner exception
                        // object is not attached.
                        throw new System.Exception("Invalid condition parameter list:" + ex.Message);
                    }
                }
            }
            // Reached for a line without a comma, for an unresolved type (zero), or for a resolved
            // type that has no case in the switch.
            return null;
        }

        /// <summary>
        /// Gets the condition type from the parameter name; numeric values are not resolved here
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private static HangerConditionType GetConditionTypeFromName(string parameter)
        {
            // Stays 0 for null or empty input, for numeric input, and for names that match none of
            // the listed members.
            HangerConditionType condType = 0;
            if (!string.IsNullOrEmpty(parameter))
            {
                // Trimmed here as well, so the lookup still works if a caller passes untrimmed
                // text.
                parameter = parameter.Trim();
                int conditionTypeParameterAsInt = 0;
                // Numeric strings are left to BuildCondition's mapping path and yield 0 from this
                // method.
                if (!int.TryParse(parameter, out conditionTypeParameterAsInt))
                {
                    // Both sides are lowercased, which makes the match case-insensitive;
                    // "topmount" and "TOPMOUNT" both resolve to TopMount. Each comparison below
                    // follows this pattern against one enum member's name.
                    string lowerParameter = parameter.ToLower();
                    if (lowerParameter == HangerConditionType.TopMount.ToString().ToLower())
                    {
                        condType = HangerConditionType.TopMount;
                    }
                    else if (lowerParameter == HangerConditionType.VerticalWeb.ToString().ToLower())
                    {
                        condType = HangerConditionType.VerticalWeb;
                    }
                    else if (lowerParameter == HangerConditionType.Dimension.ToString().ToLower())
                    {
                        condType = HangerConditionType.Dimension;
                    }
                    else if (lowerParameter == HangerConditionType.Floor.ToString().ToLower())
                    {
                        condType = HangerConditionType.Floor;
                    }
                    else if (lowerParameter == HangerConditionType.Span.ToString().ToLower())
                    {
                        condType = HangerConditionType.Span;
                    }
                    else if (lowerParameter == HangerConditionType.Material.ToString().ToLower())
                    {
                        condType = HangerConditionType.Material;
                    }
                    else if (lowerParameter == HangerConditionType.Flush.ToString().ToLower())
                    {
                        condType = HangerConditionType.Flush;
                    }
                    else if (lowerParameter == HangerConditionType.Note.ToString().ToLower())
                    {
                        condType = HangerConditionType.Note;
                    }
                    else if (lowerParameter == HangerConditionType.Plate.ToString().ToLower())
                    {
                        condType = HangerConditionType.Plate;
                    }
                    else if (lowerParameter == HangerConditionType.Usage.ToString().ToLower())
                    {
                        condType = HangerConditionType.Usage;
                    }
                    else if (lowerParameter == HangerConditionType.StrapLength.ToString().ToLower())
                    {
                        condType = HangerConditionType.StrapLength;
                    }
                    else if (lowerParameter == HangerConditionType.Offset.ToString().ToLower())
                    {
                        condType = HangerConditionType.Offset;
                    }
                    else if (lowerParameter == HangerConditionType.EndVerticalSetbackDistance.ToString().ToLower())
                    {
                        condType = HangerConditionType.EndVerticalSetbackDistance;
                    }
                    else if (lowerParameter == HangerConditionType.NumberOfCarriedTrussRange.ToString().ToLower())
                    {
                        condType = HangerConditionType.NumberOfCarriedTrussRange;
                    }
                    else if (lowerParameter == HangerConditionType.IJoistSupportRequired.ToString().ToLower())
                    {
                        condType = HangerConditionType.IJoistSupportRequired;
                    }
                    else if (lowerParameter == HangerConditionType.AntiSplitPlateDesignExtension.ToString().ToLower())
                    {
                        condType = HangerConditionType.AntiSplitPlateDesignExtension;
                    }
                    else if (lowerParameter == HangerConditionType.MinimumOffsetToMemberEnd.ToString().ToLower())
                    {
                        condType = HangerConditionType.MinimumOffsetToMemberEnd;
                    }
                    else if (lowerParameter == HangerConditionType.ConstructApplicationType.ToString().ToLower())
                    {
                        condType = HangerConditionType.ConstructApplicationType;
                    }
                }
            }
            return condType;
        }

        /// <summary>
        /// Maps the condition type parameter.
        /// this is required because the condition file was modified to hold multiple types 
        /// of conditions which changed the parameters list as well as the condition type indexes.
        /// </summary>
        /// <param name="conditionTypeParameter">The condition type parameter.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="region">The region.</param>
        /// <returns></returns>
        private static int MapConditionTypeParameter(int conditionTypeParameter, string[] parameters, LormeNixRegion region)
        {
            // Starts out as the input, so any path that assigns nothing returns the number
            // unchanged.
            int returnConditionTypes = conditionTypeParameter;

            // For region NA all mapping is skipped, and its numbers are used exactly as written in
            // the file.
            if (region != LormeNixRegion.NA)
            {
                // For other regions, numbers up to 3 pass through unchanged, including zero and
                // negatives.
                if (conditionTypeParameter <= 3)
                {
                    // No mapping required
                }
                else
                {
                    if (conditionTypeParameter == 4)
                    {
                        // For region AP, the numbers 4, 5 and 6 map to themselves.
                        if (region == LormeNixRegion.AP)
                        {
                            returnConditionTypes = 4;
                        }
                        else if (region == LormeNixRegion.NA || region == LormeNixRegion.AP)
                        {
                            returnConditionTypes = 7;
                        }
                    }
                    else if (conditionTypeParameter == 5)
                    {
                        if (region == LormeNixRegion.AP)
                        {
                            returnConditionTypes = 5;
                        }
                        else if (region == LormeNixRegion.NA || region == LormeNixRegion.AP)
                        {
                            returnConditionTypes = 8;
                        }
                        else
                        {
                            // For regions that are neither NA nor AP, 5 maps to 0.
                            returnConditionTypes = 0;
                        }
                    }
                    else if (conditionTypeParameter == 6)
                    {
                        if (region == LormeNixRegion.AP)
                        {
                            returnConditionTypes = 6;
                        }
                        else if (region == LormeNixRegion.NA)
                        {
                            returnConditionTypes = 9;
                        }
                        else
                        {
                            // For regions that are neither NA nor AP, 6 maps to 0, in the same way
                            // as 5 above.
                            returnConditionTypes = 0;
                        }
                    }
                    // These number are just stacked
                    else if (conditionTypeParameter == 7 ||
                    conditionTypeParameter == 8 ||
                    conditionTypeParameter == 9)
                    {
                        // The numbers 7, 8 and 9 shift up by three for every non-NA region; for
                        // example, 9 becomes 12.
                        returnConditionTypes = conditionTypeParameter + 3;
                    }
                    else
                    {
                        // Any number above 9 maps to 0. BuildCondition then either throws, if 0 is
                        // not a defined member, or returns null, since 0 is its "unresolved"
                        // marker.
                        returnConditionTypes = 0;
                    }
                }
            }

            return returnConditionTypes;
        }
    }
}
