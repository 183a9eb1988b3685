using System;
using System.Collections.Generic;
using System.Text;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.ConnectionDesign.Engine
{
	/// <summary>
	/// Static helpers that record design failures into a DesignFailureLog, merge logs, classify
	/// failures as loading, geometry or timber design, and turn them into report text. Most add
	/// paths skip entries already present, so the same status can be recorded many times during a
	/// search without repeating in the report.
	/// </summary>
	public static class DesignFailureLogUtilities
	{
        #region Add

        /// <summary>
        /// Adds the specified status to the design failures list, relative to the capacity checking mode.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <param name="status">The status.</param>
        /// <param name="capacityCheckingMode">The capacity checking mode.</param>
        public static void Add(DesignFailureLog log, HangerDesignStatus status, CapacityCheckingMode capacityCheckingMode)
        {
            //Add the reaction check failure to the log
            if (capacityCheckingMode == CapacityCheckingMode.Single)
                log.AddSingleCheck(status);
            else if (capacityCheckingMode == CapacityCheckingMode.Overall)
                log.AddOverallCheck(status);
        }

        /// <summary>
        /// Adds the reaction search failure.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <param name="capacityCheckingMode">The capacity checking mode.</param>
        /// <param name="isSupporting">if set to <c>true</c> [is supporting].</param>
        public static void AddReactionSearchFailure(DesignFailureLog log, CapacityCheckingMode capacityCheckingMode, bool isSupporting)
        {
            //Determine if it is supporting or supported reaction search failure
            HangerDesignStatus failureStatus = isSupporting ? HangerDesignStatus.FailSupportingReactionSearch : HangerDesignStatus.FailSupportedReactionSearch;

            //Add the reaction check failure to the log
            Add(log, failureStatus, capacityCheckingMode);
        }

        /// <summary>
        /// Adds the condition failure.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <param name="conditionFailure">The condition failure.</param>
        /// <param name="isSupporting">if set to <c>true</c> [is supporting].</param>
        public static void AddConditionFailure(DesignFailureLog log, DesignFailureLog.ConditionFailure conditionFailure, bool isSupporting)
        {
            //Determine if it is supporting or supported condition failure
            HangerDesignStatus failureStatus = isSupporting ? HangerDesignStatus.FailSupportingReactionCondition : HangerDesignStatus.FailSupportedReactionCondition;

            //Add the condition failure to the log
            Add(log, failureStatus, conditionFailure);
        }

        /// <summary>
        /// Adds the general.
        /// </summary>
        public static void AddGeneral(DesignFailureLog log, HangerDesignStatus status)
        {
            log.AddGeneral(status);
        }

        /// <summary>
        /// Adds the general.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <param name="status">The status.</param>
        /// <param name="fastenerType">Type of the fastener.</param>
        public static void AddGeneral(DesignFailureLog log, HangerDesignStatus status, FastenerTypesEnum fastenerType)
        {
            // The fastener type name becomes the failure detail that fills {0} in the status
            // message when the report is built.
            log.AddGeneral(status, fastenerType.ToString());
        }

        /// <summary>
        /// Adds the specified log.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <param name="status">The status.</param>
        /// <param name="value">The value.</param>
        /// <param name="minValue">The minimum value.</param>
        /// <param name="maxValue">The maximum value.</param>
        public static void Add(DesignFailureLog log, HangerDesignStatus status, float value, float? minValue, float? maxValue)
        {
            // Empty descriptions are passed so that only the numbers are stored with the range.
            Add(log, status, string.Empty, value, string.Empty, minValue, string.Empty, maxValue);
        }

        /// <summary>
        /// Adds the specified log.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <param name="status">The status.</param>
        /// <param name="valueDescription">Description of the value.</param>
        /// <param name="value">The value.</param>
        /// <param name="minValueDescription">Description of the minimum value.</param>
        /// <param name="minValue">The minimum value.</param>
        /// <param name="maxValueDescription">Description of the maximum value.</param>
        /// <param name="maxValue">The maximum value.</param>
        public static void Add(DesignFailureLog log, HangerDesignStatus status, string valueDescription, float value, string minValueDescription, float? minValue, string maxValueDescription, float? maxValue)
        {
            //add status to general design failures
            AddGeneral(log, status);

            //Add the failure range if it hasn't already been added
            if (!log.FailureRanges.ContainsKey(status))
                log.FailureRanges.Add(status, new DesignFailureLog.FailureRange(valueDescription, value, minValueDescription, minValue, maxValueDescription, maxValue));
        }

        /// <summary>
        /// Adds the specified log.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <param name="status">The status.</param>
        /// <param name="conditionFailure">The condition failure.</param>
        public static void Add(DesignFailureLog log, HangerDesignStatus status, DesignFailureLog.ConditionFailure conditionFailure)
        {
            //add status to general design failures
            AddGeneral(log, status);

            //add to the list
            List<DesignFailureLog.ConditionFailure> conditionFailureList = null;

            //Get existing list
            if (log.FailureConditions.ContainsKey(status))
                conditionFailureList = log.FailureConditions[status];

            //Otherwise create a list
            else
            {
                conditionFailureList = new List<DesignFailureLog.ConditionFailure>();
                log.FailureConditions.Add(status, conditionFailureList);
            }


            //check for the same failure conditinos in the list
            if (conditionFailureList != null && !ContainsConditionFailure(conditionFailureList, conditionFailure))
                //Add the failure condition if it is a new one
                conditionFailureList.Add(new DesignFailureLog.ConditionFailure(conditionFailure));
        }

        /// <summary>
        /// Contains the condition failures.
        /// </summary>
        /// <param name="conditionFailureList">The condition failure list.</param>
        /// <param name="conditionFailure">The condition failure.</param>
        /// <returns></returns>
        public static bool ContainsConditionFailure(List<DesignFailureLog.ConditionFailure> conditionFailureList, DesignFailureLog.ConditionFailure conditionFailure)
        {
            //run through conditions and compare it to the current condition
            if (conditionFailureList != null && conditionFailure != null)
                foreach (DesignFailureLog.ConditionFailure condition in conditionFailureList)
                    if (condition.AreSame(conditionFailure))
                        return true;

            return false;
        }

        /// <summary>
        /// Adds the specified log.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <param name="status">The status.</param>
        public static void Add(DesignFailureLog log, ProductUsageCheckStatus status)
        {
            //add failure
            if (!log.UsageFailures.Contains(status))
                log.UsageFailures.Add(status);
        }

        /// <summary>
        /// Adds the specified log.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <param name="toLog">The result.</param>
        public static void Add(DesignFailureLog log, DesignFailureLog toLog)
        {
            //design general failures
            foreach (HangerDesignStatus status in log.GeneralDesignFailures)
                toLog.AddGeneral(status, log.FailureDetail(status));

            //single ractions
            foreach (HangerDesignStatus failure in log.SingleReactionCheckFailures)
                toLog.AddSingleCheck(failure);

            //overall reactions
            foreach (HangerDesignStatus failure in log.OverallReactionCheckFailures)
                toLog.AddOverallCheck(failure);

            //failure ranges
            foreach (HangerDesignStatus status in log.FailureRanges.Keys)
            {
                //Don't add the log is it has already been added
                if (!toLog.FailureRanges.ContainsKey(status))
                {
                    DesignFailureLog.FailureRange failureRange = log.FailureRanges[status];

                    //add the failure range
                    if (failureRange != null)
                        toLog.FailureRanges.Add(status, failureRange);
                }
            }

            //failure conditions
            foreach (HangerDesignStatus status in log.FailureConditions.Keys)
            {
                List<DesignFailureLog.ConditionFailure> conditionFailures = log.FailureConditions[status];

                //add the condition failure
                if (conditionFailures != null && conditionFailures.Count > 0)
                {
                    List<DesignFailureLog.ConditionFailure> toConditionFailures = null;
                    if (toLog.FailureConditions.ContainsKey(status))
                        toConditionFailures = toLog.FailureConditions[status];
                    else
                    {
                        toConditionFailures = new List<DesignFailureLog.ConditionFailure>();
                        toLog.FailureConditions.Add(status, toConditionFailures);
                    }

                    //check for the same failure conditions in the list
                    if (toConditionFailures != null)
                        foreach (DesignFailureLog.ConditionFailure conditionFailure in conditionFailures)
                            //If the condition wasn't already there add it
                            if (!ContainsConditionFailure(toConditionFailures, conditionFailure))
                                //add condition failure
                                toConditionFailures.Add(conditionFailure);
                }
            }

            //usage failures
            foreach (ProductUsageCheckStatus status in log.UsageFailures)
            {
                //add to the usage failures
                if (!toLog.UsageFailures.Contains(status))
                    toLog.UsageFailures.Add(status);
            }

            //Need to add all the standard connection logs
            foreach (IStandardConnectionLog sourceLog in log.StandardConnectionLogs)
                foreach (IStandardConnectionLog toStandardConnectionLog in toLog.StandardConnectionLogs)
                    Add(sourceLog, toStandardConnectionLog);
        }

        /// <summary>
        /// Adds the specified log.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <param name="status">The status.</param>
        public static void Add(IStandardConnectionLog log, StandardConnectionCheckStatus status)
        {
            //Add status
            if (!log.StandardConnectionFailures.Contains(status))
                log.StandardConnectionFailures.Add(status);
        }

        /// <summary>
        /// Merge a log into another
        /// </summary>
        /// <param name="log">The log.</param>
        /// <param name="toLog">The log that will contain all the design failures</param>
        public static void Add(IStandardConnectionLog log, IStandardConnectionLog toLog)
        {
            //Copy all the design failures into the result log
            foreach (StandardConnectionCheckStatus status in log.StandardConnectionFailures)
                Add(toLog, status);
        }

        #endregion Add

        #region Is Fail Checks

        /// <summary>
        /// Determines whether [has product usage failure] [the specified log].
        /// </summary>
        /// <param name="log">The log.</param>
        /// <returns></returns>
        public static bool FailProductUsage(DesignFailureLog log)
        {
            return log.UsageFailures.Count > 0;
        }

        /// <summary>
        /// Failed because of loading.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <returns></returns>
        public static bool FailLoading(DesignFailureLog log)
        {
            // True when any recorded status is in the loading list, which also takes in the timber
            // design statuses.
            foreach (HangerDesignStatus _failure in log.DesignFailures)
                if (IsLoadingFailure(_failure))
                    return true;

            return false;
        }

        /// <summary>
        /// Failed because a timber design failure.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <returns></returns>
        public static bool FailDueTimberDesign(DesignFailureLog log)
        {
            foreach (HangerDesignStatus _failure in log.DesignFailures)
                if (IsTimberDesignFailure(_failure))
                    return true;

            return false;
        }

        /// <summary>
        /// Failed because of geometry.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <returns></returns>
        public static bool FailGeometry(DesignFailureLog log)
        {
            // Any status that is not a loading failure counts as geometry.
            // FailConnectorLicenseCheck is in the loading list as well, so it is tested first and
            // counts as both loading and geometry.
            foreach (HangerDesignStatus _failure in log.DesignFailures)
            {
                if (_failure == HangerDesignStatus.FailConnectorLicenseCheck)
                    return true;

                // Timber design statuses are part of the loading list, so they never count as
                // geometry.
                if (!IsLoadingFailure(_failure))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// If the design failed because of the incorrect number of trusses.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <returns>True if it fails because of the number of trusses, otherwise false.</returns>
        public static bool InCorrectNumberOfTrusses(DesignFailureLog log)
        {
            foreach (HangerDesignStatus _failure in log.DesignFailures)
                if (_failure == HangerDesignStatus.FailHangerTrussQuantity || _failure == HangerDesignStatus.FailFixingTrussQuantity)
                    return true;

            return false;
        }

        /// <summary>
        /// If the design failed because of a reaction fastener penetration requirement.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <param name="isSupporting">Fastener passed is from the Supporting Reaction.</param>
        /// <returns>True if it fails because of the reaction fastener penetration requirement, otherwise false.</returns>
        public static bool IsReactionModificationFailure(DesignFailureLog log, bool isSupporting)
        {
            // Only the penetration status for the requested side is checked; the other side's
            // failure is ignored.
            return isSupporting ? log.DesignFailures.Contains(HangerDesignStatus.FailSupportingFastenerPenetration) :
                log.DesignFailures.Contains(HangerDesignStatus.FailSupportedFastenerPenetration);
        }

        /// <summary>
        /// Determines whether the specified log is failed.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <returns>
        /// 	<c>true</c> if the specified log is failed; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsFailed(IStandardConnectionLog log)
        {
            // Any standard connection failure at all counts as a failure.
            return log.StandardConnectionFailures.Count > 0;
        }

        /// <summary>
        /// Determines whether the specified log is failed from the loading condition.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <returns>
        /// 	<c>true</c> if the specified log is failed from the loading condition; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsLoadingConditionFailed(IStandardConnectionLog log)
        {
            // Only the four bearing statuses count as loading here; other standard connection
            // failures do not.
            foreach (StandardConnectionCheckStatus status in log.StandardConnectionFailures)
                if (IsLoadingConditionFailure(status))
                    return true;

            return false;
        }
        #endregion Is Fail Checks

        #region Converters

        /// <summary>
        /// Converts the Fixing Record status.
        /// </summary>
        /// <param name="fixingRecord">The fixing record.</param>
        /// <returns></returns>
        public static string FixingRecordStatusToString(FixingDesignRecord fixingRecord)
        {
            //See if it passed
            if (fixingRecord.PassedDesign)
                return Properties.Resources.OK;

            //Check for loading failures
            if (FailLoading(fixingRecord.FailureLog) && FailGeometry(fixingRecord.FailureLog))
                return Properties.Resources.failGeometryLoading;

            //Check for geometry failures
            else if (FailGeometry(fixingRecord.FailureLog))
                return Properties.Resources.failGeometry;

            //Check for the timber design failure
            else if (FailDueTimberDesign(fixingRecord.FailureLog))
                return Properties.Resources.failDueToTimberDesign;

            //Otherwise it's a loading failure
            else
                return Properties.Resources.failLoading;
        }

        /// <summary>
        /// Design Failure Log to string.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <returns></returns>

        public static string DesignFailuresToString(DesignFailureLog log)
        {
            StringBuilder sb = new StringBuilder();
            foreach (HangerDesignStatus _failure in log.DesignFailures)
            {
                //Special case for having condition failures
                if (_failure == HangerDesignStatus.FailFixingCondition)
                {
                    //Go through all the condition failures
                    foreach (DesignFailureLog.ConditionFailure conditionFailure in log.FailureConditions[HangerDesignStatus.FailFixingCondition])
                    {
                        //If no failure ranges are available, which is the case for top mounts, just display the condition string
                        if (conditionFailure.FailureRanges.Count == 0)
                        {
                            sb.AppendFormat("{0}{1}{2}", Properties.Resources.ThreeSpaceTab, ConditionTypeToString(conditionFailure.ConditionType), Environment.NewLine);
                            sb.AppendLine();
                        }
                        //Otherwise, run through and display everything
                        else
                        {
                            foreach (KeyValuePair<ConditionCheckStatus, DesignFailureLog.FailureRange> failureRange in conditionFailure.FailureRanges)
                            {
                                //Condition type
                                string failureCondition = ConditionCheckStatusToString(failureRange.Key);

                                //Member type
                                string failureConditionMemberType = string.Empty;
                                // A null IsSupporting means the member side is unknown, so no
                                // supporting or supported prefix is shown.
                                if (conditionFailure.IsSupporting.HasValue)
                                {
                                    failureConditionMemberType = conditionFailure.IsSupporting.Value ? Properties.Resources.supporting : Properties.Resources.supported;
                                    failureConditionMemberType += " ";
                                }

                                sb.AppendLine(Properties.Resources.ThreeSpaceTab + "Condition: " + failureConditionMemberType + failureCondition);
                                // Columns are left-aligned to a width of 10 with two decimals, so
                                // 3.5 prints as "3.50" padded to ten characters before the Minimum
                                // column.
                                sb.AppendFormat("{0}Value: {1,-10:0.00}", Properties.Resources.ThreeSpaceTab, failureRange.Value.Value);

                                //Check to see if there are min/max
                                if (failureRange.Value.MinValue.HasValue)
                                    sb.AppendFormat("Minimum: {0,-10:0.00}", failureRange.Value.MinValue);

                                //Check to see if there are min/max
                                if (failureRange.Value.MaxValue.HasValue)
                                    sb.AppendFormat(" Maximum: {0:0.00}", SetMax(failureRange.Value.MaxValue.Value));

                                sb.AppendLine();
                                sb.AppendLine();
                            }
                        }
                    }
                }
                else
                {
                    string _failureString = DesignFailureToString(_failure);

                    // Statuses with no message mapped in DesignFailureToString give an empty
                    // string and are left out of the report completely, including any range stored
                    // for them.
                    if (!String.IsNullOrWhiteSpace(_failureString))
                    {
                        // The resource string is used as the format string and FailureDetail fills
                        // its {0} placeholder, for example the fastener type name passed to
                        // AddGeneral. Any other braces in the resource text would be read as
                        // placeholders.
                        sb.AppendFormat(Properties.Resources.ThreeSpaceTab + _failureString + Environment.NewLine, log.FailureDetail(_failure));

                        //Check the failure log for any failure range information
                        if (log.FailureRanges.ContainsKey(_failure))
                        {
                            DesignFailureLog.FailureRange failureRange = log.FailureRanges[_failure];

                            sb.AppendFormat("{0}Value: {1,-10:0.00}", Properties.Resources.ThreeSpaceTab, failureRange.Value);

                            //Check to see if there are min/max
                            if (failureRange.MinValue.HasValue)
                                sb.AppendFormat("Minimum: {0,-10:0.00}", failureRange.MinValue);

                            //Check to see if there are min/max
                            if (failureRange.MaxValue.HasValue)
                                sb.AppendFormat("Maximum: {0:0.00}", SetMax(failureRange.MaxValue.Value));

                            sb.AppendLine();
                            sb.AppendLine();
                        }
                        else
                        {
                            // Keeps one blank line between entries that have no value range,
                            // matching the spacing of those that do.
                            sb.AppendLine();
                        }
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Sets the max to 9999 if its larger.
        /// </summary>
        /// <remarks>
        /// Required for top mount catalog so its value doesn't fail validation from getting too large}.
        /// </remarks>
        private static float SetMax(float max)
        {
            // Caps the displayed maximum only; the stored FailureRange keeps its value. For
            // example 12000.0 is shown as 9999.00 and 250.5 is shown as 250.50.
            if (max > 9999.0f)
                max = 9999.0f;

            return max;
        }

        /// <summary>
        /// Converts the condition type to string.
        /// </summary>
        /// <param name="conditionType">Type of the condition.</param>
        /// <returns></returns>
        public static string ConditionTypeToString(HangerConditionType conditionType)
        {
            string conditionTypeStr = string.Empty;
            switch (conditionType)
            {
                case HangerConditionType.ConstructGeometry:
                    conditionTypeStr = Properties.Resources.FailMsg_TopMountCondition;
                    break;
                case HangerConditionType.ConstructInternalGeometry:
                    {
                        conditionTypeStr = Properties.Resources.FailMsg_VerticalWebCondition;
                        break;
                    }
            }
            // Types other than the two handled return an empty string.
            return conditionTypeStr;
        }

        /// <summary>
        /// Converts the condition check status to string.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public static string ConditionCheckStatusToString(ConditionCheckStatus key)
        {
            string failReason = string.Empty;
            switch (key)
            {
                case ConditionCheckStatus.Depth:
                    failReason = Properties.Resources.FailMsg_MemberDepth;
                    break;
                case ConditionCheckStatus.Thickness:
                    failReason = Properties.Resources.FailMsg_MemberThickness;
                    break;
                case ConditionCheckStatus.Slope:
                    failReason = Properties.Resources.FailMsg_MemberSlope;
                    break;
                case ConditionCheckStatus.Guage:
                    failReason = Properties.Resources.FailMsg_MemberGuage;
                    break;
                case ConditionCheckStatus.Skew:
                    failReason = Properties.Resources.FailMsg_MemberSkew;
                    break;
                case ConditionCheckStatus.Span:
                    failReason = Properties.Resources.FailMsg_MemberSpan;
                    break;
                case ConditionCheckStatus.VerticalWebWidth:
                    failReason = Properties.Resources.FailMsg_VerticalWebWidth;
                    break;
                case ConditionCheckStatus.VerticalWebHeight:
                    failReason = Properties.Resources.FailMsg_VerticalWebHeight;
                    break;
                case ConditionCheckStatus.BottomChordDepth:
                    failReason = Properties.Resources.FailMsg_BottomChordDepth;
                    break;
                case ConditionCheckStatus.TopMountFlangeLength:
                    failReason = Properties.Resources.FailMsg_TopMountFlangeLength;
                    break;
                case ConditionCheckStatus.TopMountConstructGeometryCheck:
                    failReason = Properties.Resources.FailMsg_TopMountConstructGeometryCheck;
                    break;
                case ConditionCheckStatus.ConstructDepth:
                    failReason = Properties.Resources.failmsg_constructDepth;
                    break;
                case ConditionCheckStatus.SupportingFaceArea:
                    {
                        failReason = Properties.Resources.FailMsg_SupportingFaceArea;
                        break;
                    }
                case ConditionCheckStatus.SupportedCount:
                    failReason = Properties.Resources.FailMsg_SupportedCountFailed;
                    break;
                case ConditionCheckStatus.StrapLength:
                    failReason = Properties.Resources.FailMsg_StrapLengthConditionCheckFailure;
                    break;
                case ConditionCheckStatus.MinimumOffsetToMemberEnd:
                    failReason = Properties.Resources.FailMsg_MinimumOffsetToMemberEndConditionCheckFailure;
                    break;
            }
            // Statuses with no case here return an empty string, so the report line shows only the
            // member prefix after "Condition: ".
            return failReason;
        }

        /// <summary>
        /// Converts the design failure to string.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns></returns>
        public static string DesignFailureToString(HangerDesignStatus status)
        {
            string _failureString = string.Empty;

            switch (status)
            {
                case HangerDesignStatus.FailNotForTrussConnection:
                    _failureString = Properties.Resources.failmsg_notfortruss;
                    break;
                case HangerDesignStatus.FailNotForWallConnections:
                    _failureString = Properties.Resources.failmsg_notforwall;
                    break;
                case HangerDesignStatus.FailForWallConnnectionsOnly:
                    _failureString = Properties.Resources.failmsg_forwallconnectionsonly;
                    break;
                case HangerDesignStatus.FailForNailerConnectionsOnly:
                    _failureString = Properties.Resources.FailMsg_ForNailerConnectionsOnly;
                    break;
                case HangerDesignStatus.FailNotForFloor:
                    _failureString = Properties.Resources.failmsg_notforfloor;
                    break;
                case HangerDesignStatus.FailNotForInfill:
                    _failureString = Properties.Resources.failmsg_notforinfill;
                    break;
                case HangerDesignStatus.FailNotForBottomChord:
                    _failureString = Properties.Resources.failmsg_notforbottomchord;
                    break;
                case HangerDesignStatus.FailNotForTopChord:
                    _failureString = Properties.Resources.failmsg_notfortopchord;
                    break;
                case HangerDesignStatus.FailNotForTopMount:
                    _failureString = Properties.Resources.failmsg_notfortopmount;
                    break;
                case HangerDesignStatus.FailForTopMountConnectionsOnly:
                    _failureString = Properties.Resources.failmsg_fortopmountconnectionsonly;
                    break;
                case HangerDesignStatus.FailSupportingThickness:
                    _failureString = Properties.Resources.failmsg_supportingthickness;
                    break;
                case HangerDesignStatus.FailSupportingDepth:
                    _failureString = Properties.Resources.failmsg_supportingdepth;
                    break;
                case HangerDesignStatus.FailSupportingPitch:
                    _failureString = Properties.Resources.failmsg_supportingslope;
                    break;
                case HangerDesignStatus.FailSupportedThickness:
                    _failureString = Properties.Resources.failmsg_supportedthickness;
                    break;
                case HangerDesignStatus.FailSupportedDepth:
                    _failureString = Properties.Resources.failmsg_supporteddepth;
                    break;
                case HangerDesignStatus.FailSupportedPitch:
                    _failureString = Properties.Resources.failmsg_supportedslope;
                    break;
                case HangerDesignStatus.FailSupportedSkew:
                    _failureString = Properties.Resources.failmsg_supportedskew;
                    break;
                case HangerDesignStatus.FailDownLoad:
                    _failureString = Properties.Resources.failmsg_faildownload;
                    break;
                case HangerDesignStatus.FailUpLoad:
                    _failureString = Properties.Resources.failmsg_failuplift;
                    break;
                case HangerDesignStatus.FailLeftLoad:
                    _failureString = Properties.Resources.failmsg_failleftload;
                    break;
                case HangerDesignStatus.FailRightLoad:
                    _failureString = Properties.Resources.failmsg_failrightload;
                    break;
                case HangerDesignStatus.FailFrontLoad:
                    _failureString = Properties.Resources.failmsg_failfrontload;
                    break;
                case HangerDesignStatus.FailBackLoad:
                    _failureString = Properties.Resources.failmsg_failbacktload;
                    break;
                case HangerDesignStatus.FailSumOfRatiosCheck:
                    _failureString = Properties.Resources.failmsg_failsumofratioscheck;
                    break;
                case HangerDesignStatus.FailSumOfSquaresCheck:
                    _failureString = Properties.Resources.failmsg_failsumofsquarescheck;
                    break;
                case HangerDesignStatus.FailHankinsonsCheck:
                    _failureString = Properties.Resources.failmsg_failhankinssoncheck;
                    break;
                case HangerDesignStatus.FailHorizontalLoad:
                    _failureString = Properties.Resources.failmsg_failhorizontalload;
                    break;
                case HangerDesignStatus.FailDeflection:
                    _failureString = Properties.Resources.failmsg_faildeflection;
                    break;
                case HangerDesignStatus.EccentricLoadingCheck:
                    _failureString = Properties.Resources.failmsg_failcsi;
                    break;
                case HangerDesignStatus.FailHangerCondition:
                    _failureString = Properties.Resources.failmsg_hangercondition; ;
                    break;
                case HangerDesignStatus.FailInvalidInstallationGap:
                    _failureString = Properties.Resources.failmsg_invalidInstallationGap; ;
                    break;
                case HangerDesignStatus.FailFixingCondition:
                    _failureString = Properties.Resources.failmsg_fixingcondition;
                    break;
                case HangerDesignStatus.FailSupportedReactionCondition:
                    _failureString = Properties.Resources.failmsg_supportedreactioncondition;
                    break;
                case HangerDesignStatus.FailSupportingReactionCondition:
                    _failureString = Properties.Resources.failmsg_supportingreactioncondition;
                    break;
                case HangerDesignStatus.FailWallType:
                    _failureString = Properties.Resources.failmsg_walltype;
                    break;
                case HangerDesignStatus.FailTimberGroup:
                    _failureString = Properties.Resources.failmsg_timbergroup;
                    break;
                case HangerDesignStatus.FailGermanDesign:
                    _failureString = Properties.Resources.failmsg_german;
                    break;
                case HangerDesignStatus.FailWallHeight:
                    _failureString = Properties.Resources.failmsg_wallheight;
                    break;
                case HangerDesignStatus.FailPitchBreak:
                    _failureString = Properties.Resources.failmsg_pitchbreak;
                    break;
                case HangerDesignStatus.FailNailed:
                    _failureString = Properties.Resources.failmsg_nailed;
                    break;
                case HangerDesignStatus.FailHangerTrussQuantity:
                    _failureString = Properties.Resources.failmsg_hangertrussquantity;
                    break;
                case HangerDesignStatus.FailFixingTrussQuantity:
                    _failureString = Properties.Resources.failmsg_fixingtrussquantity;
                    break;
                case HangerDesignStatus.FailSupportingTrussUndesigned:
                    _failureString = Properties.Resources.failmsg_girderundesigned;
                    break;
                case HangerDesignStatus.FailSupportingConstructOverstressed:
                    _failureString = Properties.Resources.failmsg_girderoverstressed;
                    break;
                case HangerDesignStatus.FailSupportedTrussUndesigned:
                    _failureString = Properties.Resources.failmsg_supportedtrussundesigned;
                    break;
                case HangerDesignStatus.FailSupportedConstructOverstressed:
                    _failureString = Properties.Resources.failmsg_supportedtrussoverstressed;
                    break;
                case HangerDesignStatus.FailSupportedReactionSearch:
                    _failureString = Properties.Resources.failmsg_supportedreactionsearch;
                    break;
                case HangerDesignStatus.FailSupportingReactionSearch:
                    _failureString = Properties.Resources.failmsg_supportingreactionsearch;
                    break;
                case HangerDesignStatus.FailAddingIJoistFillerOrStiffner:
                    _failureString = Properties.Resources.failmsg_addingijoistfillerstiffner;
                    break;
                case HangerDesignStatus.FailExcludedAreaOverlap:
                    _failureString = Properties.Resources.failmsg_excludedareaoverlap;
                    break;
                case HangerDesignStatus.FailZeroLoadFoces:
                    _failureString = Properties.Resources.failmsg_ZeroLoadFoces;
                    break;
                case HangerDesignStatus.BackToBackMustBeUs:
                    _failureString = Properties.Resources.failmsg_failconnectiontypeusagecheck;
                    break;
                case HangerDesignStatus.ConnectionDesignNotValid:
                    _failureString = Properties.Resources.failmsg_failconnectiondesigntypecheck;
                    break;
                case HangerDesignStatus.FailConstructLoadListIsEmpty:
                    _failureString = Properties.Resources.failmsg_ConstructLoadListIsEmpty;
                    break;
                case HangerDesignStatus.FailSupportingFastenerPenetration:
                    _failureString = Properties.Resources.failmsg_supportingfastenerpenetration;
                    break;
                case HangerDesignStatus.FailSupportedFastenerPenetration:
                    _failureString = Properties.Resources.failmsg_supportedfastenerpenetration;
                    break;
                case HangerDesignStatus.FailConstructVerticalConnectionCheck:
                    _failureString = Properties.Resources.failmsg_constructverticalconnectioncheck;
                    break;
                case HangerDesignStatus.FailConstructLoadTransfer:
                    _failureString = Properties.Resources.failmsg_constructloadtransfer;
                    break;
                case HangerDesignStatus.FailSupportedMaterialTypeCheck:
                    _failureString = Properties.Resources.failmsg_failSupportedMaterialTypeCheck;
                    break;
                case HangerDesignStatus.FailSupportingMaterialTypeCheck:
                    _failureString = Properties.Resources.failmsg_failSupportingMaterialTypeCheck;
                    break;
                case HangerDesignStatus.FailGirderChordDepth:
                    _failureString = Properties.Resources.failmsg_failGirderChordDepth;
                    break;
                case HangerDesignStatus.FailSupportingNailPenetration:
                    _failureString = Properties.Resources.failmsg_SupportingNailPenetration;
                    break;
                case HangerDesignStatus.SupportedNailPenetration:
                    // SupportedNailPenetration maps to the supporting area message, not to a
                    // supported penetration message.
                    _failureString = Properties.Resources.FailMsg_SupportingArea;
                    break;
                case HangerDesignStatus.FailSupportingMember:
                    _failureString = Properties.Resources.failmsg_supportingMember;
                    break;
                case HangerDesignStatus.FailFloorFastener:
                    _failureString = Properties.Resources.failmsg_floorInvalidFastener;
                    break;
                case HangerDesignStatus.FailSideNailingRequirements:
                    _failureString = Properties.Resources.failmsg_sideNailingRequirments;
                    break;
                case HangerDesignStatus.FailUnstocked:
                    _failureString = Properties.Resources.failmsg_unstocked;
                    break;
                case HangerDesignStatus.FailBackToBackFastenerLengthInterference:
                    _failureString = Properties.Resources.FailMsg_FailBackToBackFastenerLengthInterference;
                    break;
                case HangerDesignStatus.FailBackToBackFastenerInterferenceCheck:
                    _failureString = Properties.Resources.FailMsg_FailFastenerInterferenceCheck;
                    break;
                case HangerDesignStatus.FailBackToBackTopFlangeInterference:
                    _failureString = Properties.Resources.FailMsg_FailBackToBackTopFlangeInterference;
                    break;
                case HangerDesignStatus.FailBackToBackNailPenetration:
                    _failureString = Properties.Resources.FailMsg_FailBackToBackNailPenetration;
                    break;
                case HangerDesignStatus.FailConnectorLicenseCheck:
                    _failureString = Properties.Resources.FailMsg_FailConnectorLicenseCheck;
                    break;
            }

            // Statuses with no case here return an empty string, and DesignFailuresToString skips
            // them.
            return _failureString;
        }

        /// <summary>
        /// Converts the usage failures to string.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <returns></returns>
        public static string UsageFailuresToString(DesignFailureLog log)
        {
            string _report = string.Empty;

            foreach (ProductUsageCheckStatus failure in log.UsageFailures)
            {
                // Unmapped usage statuses add nothing but still add a line break, so each status
                // in the log takes exactly one line.
                switch (failure)
                {
                    case ProductUsageCheckStatus.FailUsableByEntityType:
                        _report += Properties.Resources.failmsg_notUsableByEntityType;
                        break;
                    case ProductUsageCheckStatus.FailUsableByMaxSpan:
                        _report += Properties.Resources.failmsg_notUsableByMaxSpan;
                        break;
                    case ProductUsageCheckStatus.FailUsableByMaxReaction:
                        _report += Properties.Resources.failmsg_notUsableByMaxReaction;
                        break;
                    case ProductUsageCheckStatus.FailUsableBySupportsTopChord:
                        _report += Properties.Resources.failmsg_notUsableBySupportsTopChord;
                        break;
                    case ProductUsageCheckStatus.FailUsableBySupportsBottomChord:
                        _report += Properties.Resources.failmsg_notUsableBySupportsBottomChord;
                        break;
                    case ProductUsageCheckStatus.FailUsableBySupportsNormalHeel:
                        _report += Properties.Resources.failmsg_notUsableBySupportsNormalHeel;
                        break;
                }

                _report += Environment.NewLine;
            }

            return _report;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Determines whether the specified status is a loading failure.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns>
        /// 	<c>true</c> if the specified status is loading failure; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsLoadingFailure(HangerDesignStatus status)
        {
            //return true if this is a loading failure
            return (status == HangerDesignStatus.FailDownLoad
                 || status == HangerDesignStatus.FailUpLoad
                 || status == HangerDesignStatus.FailLeftLoad
                 || status == HangerDesignStatus.FailRightLoad
                 || status == HangerDesignStatus.FailFrontLoad
                 || status == HangerDesignStatus.FailBackLoad
                 || status == HangerDesignStatus.FailSumOfRatiosCheck
                 || status == HangerDesignStatus.FailSumOfSquaresCheck
                 || status == HangerDesignStatus.FailHankinsonsCheck
                 || status == HangerDesignStatus.FailHorizontalLoad
                 || status == HangerDesignStatus.EccentricLoadingCheck
                 || status == HangerDesignStatus.FailDeflection
                 || status == HangerDesignStatus.FailConstructLoadListIsEmpty
                 || status == HangerDesignStatus.FailZeroLoadFoces
                 || status == HangerDesignStatus.FailBackLoad
                 || status == HangerDesignStatus.FailFrontLoad
                 || status == HangerDesignStatus.FailLeftLoad
                 || status == HangerDesignStatus.FailRightLoad
                 || status == HangerDesignStatus.FailSupportingReactionSearch
                 || status == HangerDesignStatus.FailSupportedReactionSearch
                 || status == HangerDesignStatus.FailSupportedReactionCondition
                 || status == HangerDesignStatus.FailSupportingReactionCondition
                 || status == HangerDesignStatus.FailSupportedFastenerPenetration
                 || status == HangerDesignStatus.FailSupportingFastenerPenetration
                 || status == HangerDesignStatus.FailConstructLoadTransfer
                 || status == HangerDesignStatus.ConnectionDesignNotValid
                 || status == HangerDesignStatus.BackToBackMustBeUs
                 || status == HangerDesignStatus.FailSupportedMaterialTypeCheck
                 || status == HangerDesignStatus.FailSupportingMaterialTypeCheck
                 || status == HangerDesignStatus.FailGirderChordDepth
                 || status == HangerDesignStatus.FailCSI
                 || status == HangerDesignStatus.ExceededAllowableMemberCapacity
                 || status == HangerDesignStatus.FailConnectorLicenseCheck
                 || IsTimberDesignFailure(status));
        }

        /// <summary>
        /// Determines whether [is timber design failure] [the specified status].
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns>
        ///   <c>true</c> if [is timber design failure] [the specified status]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsTimberDesignFailure(HangerDesignStatus status)
        {
            // These four statuses are also counted as loading failures through IsLoadingFailure,
            // so a timber design failure makes FailLoading true as well.
            return status == HangerDesignStatus.FailSupportingTrussUndesigned ||
                 status == HangerDesignStatus.FailSupportingConstructOverstressed ||
                status == HangerDesignStatus.FailSupportedTrussUndesigned
                || status == HangerDesignStatus.FailSupportedConstructOverstressed;
        }

        /// <summary>
        /// Determines whether the specified status is a loading condition failure.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns>
        /// 	<c>true</c> if the specified status is a loading condition failure; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsLoadingConditionFailure(StandardConnectionCheckStatus status)
        {
            return status == StandardConnectionCheckStatus.ExceededAllowableDownloadBearing
                || status == StandardConnectionCheckStatus.ExceededAllowableUpliftBearing
                || status == StandardConnectionCheckStatus.ExceededAllowableLeftLateralBearing
                || status == StandardConnectionCheckStatus.ExceededAllowableRightLateralBearing;
        }
        #endregion
    }
}
