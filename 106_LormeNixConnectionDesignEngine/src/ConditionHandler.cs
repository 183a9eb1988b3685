/*
 * Evaluates hanger design conditions from the hanger database against an engineered connection and
 * its constructs, and reports whether the hanger may be used. A condition expression is a queue of
 * condition identifiers with AND/OR operator tokens between them. CheckCondition first narrows the
 * queue to one condition type and usage with GetConditionsOfType, then walks it left to right,
 * looks up each condition record and dispatches on its type to a specific check method. Each check
 * returns pass or fail and writes its details into a shared DesignFailureLog.ConditionFailure
 * through AddConditionFailureRange or SetConditionFailureTypeNameAndResultNote. Separate entry
 * points choose the mount for a fixing, write I-joist filler and stiffener flags and anti-split
 * plate data onto fixing attributes. Private geometry helpers turn rings into polygons and test
 * containment, overlap and segment crossings.
 */
using LormeNix.ConnectionDesign.Data;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectionDesign.XmlDatabase;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Foundation.Units;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ConnectionType = LormeNix.ConnectionDesign.Objects.ConnectionType;

namespace LormeNix.ConnectionDesign.Engine
{
    /// <summary>
    /// Class for checking hanger conditions.
    /// </summary>
    internal static class ConditionHandler
    {
        #region internal methods

        /// <summary>
        /// Check Condition.
        /// </summary>
        /// <param name="database"> Hanger data manager.</param>
        /// <param name="expression">Expression for hanger condition.</param>
        /// <param name="checkType">Condition type.</param>
        /// <param name="checkUsageType"> Condition usage type.</param>
        /// <param name="construct">Engineered construct.</param>
        /// <param name="connection">Engineered connection.</param>
        /// <param name="options">Hanger design options.</param>
        /// <param name="conditionFailure"> Condition Failure info.</param>
        /// <param name="hangerDimensionData">Hanger Dimension Data.</param>
        /// <param name="isSupporting">true if is supporting</param>
        /// <param name="failedHangerCondition"> failed hanger condition.</param>
        /// <returns>true if success.</returns>
        internal static bool CheckCondition(
            HangerDataManager database,
            Queue<ConditionExpressionParameter> expression,
            HangerConditionType checkType,
            HangerConditionUsageType checkUsageType,
            EngineeredConstruct construct,
            EngineeredConnection connection,
            HangerDesignOptions options,
            DesignFailureLog.ConditionFailure conditionFailure,
            HangerDimensionData hangerDimensionData,
            bool isSupporting,
            ref HangerCondition failedHangerCondition)
        {
            // Forwards to the full overload with local mount and note variables that are then
            // discarded, for callers that only need pass or fail and the failed condition. The
            // mount local starts as EndMounted, but the full overload resets it to Face or Top
            // whenever a matching condition exists, so its starting value has no effect on the
            // result returned here.
            Mount mount = Mount.EndMounted;
            string resultNote = string.Empty;
            return CheckCondition(database, expression, checkType, checkUsageType, construct, connection, options, conditionFailure, hangerDimensionData, isSupporting, ref failedHangerCondition, ref mount, ref resultNote);
        }

        /// <summary>
        /// Does hanger condition for mounting.
        /// </summary>
        /// <param name="database"> Hanger data manager.</param>
        /// <param name="fixingAttributes">Fixing attributes.</param>
        /// <param name="hangerAttributes">Hanger attributes.</param>
        /// <returns>Required mounting.</returns>
        internal static Mount MountCondition(
            HangerDataManager database,
            FixingAttributeData fixingAttributes,
            HangerAttributeData hangerAttributes)
        {
            // Only database is checked; fixingAttributes and hangerAttributes are read without
            // checks, so callers must pass both.
            if (database == null)
            {
                throw new ArgumentNullException("database");
            }

            // The hanger's own mount is the default answer and is replaced only when a top-mount
            // condition is found among the fixing's supporting conditions.
            Mount mount = hangerAttributes.Mount;

            // Each inner queue is one supporting-condition expression for the fixing. AND and OR
            // tokens are not evaluated here: the mere presence of a TopMount condition anywhere in
            // any expression decides the result, whether or not that condition would pass.
            Queue<Queue<ConditionExpressionParameter>> expressionCol = database.GetFixingSupportingConditionExpressions(fixingAttributes.FixingId);
            if (expressionCol != null && expressionCol.Count > 0)
            {
                foreach (Queue<ConditionExpressionParameter> expression in expressionCol)
                {
                    if (expression != null)
                    {
                        foreach (ConditionExpressionParameter parameter in expression)
                        {
                            // Operator entries are skipped; only entries that name a condition are
                            // looked up in the database, and a missing record is ignored.
                            if (parameter.Identifier())
                            {
                                HangerCondition hangerCondition = database.FindHangerConditionRecord(parameter.Id);
                                if (hangerCondition != null)
                                {
                                    // Any condition type other than TopMount falls out of the
                                    // switch without effect, so the scan simply moves on to the
                                    // next entry.
                                    switch (hangerCondition.ConditionType)
                                    {
                                        case HangerConditionType.Unknown:
                                            break;
                                        case HangerConditionType.TopMount:
                                            // Returns at the first TopMount record found, so later
                                            // entries and later expressions are never inspected.
                                            return Mount.Top;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return mount;
        }

        /// <summary>
        /// Check Condition.
        /// </summary>
        /// <param name="database"> Hanger data manager.</param>
        /// <param name="expression">Expression for hanger condition.</param>
        /// <param name="checkType">Condition type.</param>
        /// <param name="checkUsageType"> Condition usage type.</param>
        /// <param name="construct">Engineered construct.</param>
        /// <param name="connection">Engineered connection.</param>
        /// <param name="options">Hanger design options.</param>
        /// <param name="conditionFailure"> Condition Failure info.</param>
        /// <param name="hangerDimensionData">Hanger Dimension Data.</param>
        /// <param name="isSupporting">true if is supporting</param>
        /// <param name="failedHangerCondition"> failed hanger condition.</param>
        /// <param name="mount">Required mounting</param>
        /// <param name="solutionNotes">hanger design notes.</param>
        /// <returns>true if success.</returns>
        internal static bool CheckCondition(
            HangerDataManager database,
            Queue<ConditionExpressionParameter> expression,
            HangerConditionType checkType,
            HangerConditionUsageType checkUsageType,
            EngineeredConstruct construct,
            EngineeredConnection connection,
            HangerDesignOptions options,
            DesignFailureLog.ConditionFailure conditionFailure,
            HangerDimensionData hangerDimensionData,
            bool isSupporting,
            ref HangerCondition failedHangerCondition,
            ref Mount mount,
            ref string solutionNotes)
        {
            // Only database, expression, construct and connection are checked. options,
            // conditionFailure and hangerDimensionData are not, yet some cases read them directly:
            // the Plate case reads options.PlatePolygons and the TopMount check writes into
            // conditionFailure.FailureRanges, so those inputs must be present for those condition
            // types.
            if (database == null)
            {
                throw new ArgumentNullException("database");
            }

            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }

            if (construct == null)
            {
                throw new ArgumentNullException("construct");
            }

            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }


            // Starts true so that an expression with no conditions of the requested type and usage
            // counts as satisfied, and so that the first condition, which is treated as following
            // an AND, is always evaluated.
            bool satisfied = true;

            // Replaces the caller's queue with a filtered copy holding only conditions of
            // checkType and checkUsageType, each re-joined to the operator that preceded it.
            // Passing Unknown as the type or None as the usage turns that filter into a wildcard.
            expression = GetConditionsOfType(database, expression, checkType, checkUsageType);

            // When the filtered queue is empty, mount and failedHangerCondition keep whatever
            // values the caller passed in and the method returns true.
            if (expression != null && expression.Count > 0)
            {
                // The token in force before any operator is seen is AND, so the leading condition
                // is combined as "true AND first".
                ConditionToken token = ConditionToken.AND;
                // Mount is reset to Face here; only a passing TopMount condition later in the walk
                // changes it to Top.
                mount = Mount.Face;
                // Cleared so that a stale failed condition from an earlier call is not reported
                // when every evaluated condition passes.
                failedHangerCondition = null;
                IEnumerator enumerator = expression.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ConditionExpressionParameter parameter = (ConditionExpressionParameter)enumerator.Current;
                    // An operator only records which token governs the next condition; it has no
                    // effect until an identifier follows it.
                    if (parameter.Operator())
                    {
                        token = parameter.Token;
                    }
                    else if (parameter.Identifier())
                    {
                        // lookup condition info
                        HangerCondition hangerCondition = database.FindHangerConditionRecord(parameter.Id);
                        // Conditions whose record cannot be found are skipped entirely and leave
                        // satisfied unchanged.
                        if (hangerCondition != null)
                        {
                            // Short-circuit evaluation, strictly left to right with no precedence
                            // between AND and OR. An AND condition is evaluated only while the
                            // running result is true, an OR condition only while it is false;
                            // otherwise it is skipped. For A AND B OR C with A failing, B is
                            // skipped, satisfied stays false, C is evaluated and its result
                            // becomes the final answer.
                            if ((token == ConditionToken.AND && satisfied) ||
                                (token == ConditionToken.OR && (!satisfied)))
                            {
                                // One delegate local per check kind; each case assigns its check
                                // method to the local and invokes it through the delegate with
                                // arguments gathered from the construct, connection and options.
                                DimensionConditionEvaluationDelegate conditionCheck;
                                float supportingCriticalDepth;
                                FloorConditionEvaluationDelegate floorConditionCheck;
                                float minDepth;
                                int supportedCarriedTrussRange;
                                SpanConditionEvaluationDelegate spanConditionCheck;
                                float distanceTolerance;
                                TopMountConditionEvaluationDelegate topMountConditionCheck;
                                MaterialConditionEvaluationDelegate materialConditionCheck;
                                VerticalWebConditionEvaluationDelegate verticalWebConditionCheck;
                                NoteConditionEvaluationDelegate noteConditionCheck;
                                UsageConditionEvaluationDelegate usageConditionCheck;
                                FlushConditionEvaluationDelegate flushConditionCheck;
                                PlateConditionEvaluationDelegate plateConditionCheck;
                                float heightOfPlate;
                                StrapLengthConditionEvaluationDelegate strapConditionCheck;
                                OffsetConditionEvaluationDelegate offsetConditionCheck;
                                EVSetBackConditionEvaluationDelegate hangerEVSetBackConditionCheck;
                                NumTrussRangeConditionEvaluationDelegate hangerNumTrussRangeConditionCheck;
                                IJoistSupportConditionEvaluationDelegate iJoistSupportConditionCheck;
                                AntiSplitDesignExtensionDelegate antiSplitPlateConditionCheck;
                                MinimumOffsetToMemberEndConditionDelegate minimumOffsetToMemberEndConditionCheck;
                                BearingAreaConditionDelegate bearingAreaEvaluationDelegate;
                                Point2D connectionBearingPoint;
                                float constructDepth;
                                ConstructDepthConditionEvaluationDelegate constructDepthConditionCheck;
                                HangerConstructApplicationTypeConditionDelegate constructApplicationTypeCheck;

                                // Each case overwrites satisfied with its own result. Because of
                                // the skip rule above, overwriting is equivalent to combining: an
                                // evaluated AND condition only ever runs when the result was true,
                                // and an evaluated OR condition only when it was false.
                                switch (hangerCondition.ConditionType)
                                {
                                    // Dimension conditions compare a critical depth plus
                                    // thickness, slope, gauge, skew and span of the construct
                                    // against the ranges stored on the condition.
                                    case HangerConditionType.Dimension:
                                        {
                                            // figure out what value to use as criticle depth ... whether that is for a supported or supporting construct
                                            IEnumerable<ElementType> invalidElementType = database.GetDataAccess().InvalidSupportingElementTypes(connection.ConnectionType);
                                            // This tolerance is only used to sample the continuous
                                            // depth; the dimension check itself reads its own
                                            // distance and angle tolerances from options.
                                            float distTolerance = DesignOptionsHandler.GetDistanceTolerance(options);

                                            bool reduceDepth = false;

                                            HangerDimensionCondition hangerDimensionCondition = hangerCondition as HangerDimensionCondition;
                                            // A dimension condition flagged ReduceDepth asks for
                                            // the reduced element depth and replaces the
                                            // database's list of invalid supporting element types
                                            // with the condition's own list.
                                            if (hangerDimensionCondition != null && hangerDimensionCondition.ReduceDepth)
                                            {
                                                reduceDepth = true;
                                                invalidElementType = hangerDimensionCondition.InvalidElementTypes;
                                            }

                                            // A data-access switch picks the depth source:
                                            // continuous depth sampled at the construct's
                                            // connection X, or the construct's element depth,
                                            // reduced or not, excluding the invalid element types.
                                            bool isUsingContinuousDepth = database.GetDataAccess().UseContinuousDepthCalculation();
                                            supportingCriticalDepth = isUsingContinuousDepth
                                                ? construct.ElementCollection.ContinuousDepthAtX(construct.ConnectionLocation.X, invalidElementType, distTolerance)
                                                : construct.GetElementDepth(reduceDepth, invalidElementType);

                                            bool hasUsedReducedConstructDepth = false;
                                            // For constructs whose material flags include
                                            // PosiStrut, the critical depth is the element depth
                                            // less the fixing height, overriding both depth
                                            // sources; a depth of 300 with a fixing height of 40
                                            // gives 260.
                                            if (construct.MaterialType.HasFlag(DataMaterialType.PosiStrut))
                                            {
                                                supportingCriticalDepth = construct.ElementDepth - construct.FixingHeight;
                                            }
                                            else
                                            {
                                                // The reduced-depth flag passed on for reporting is
                                                // true only when the reduced element depth was
                                                // actually used, not when the continuous measurement
                                                // was taken.
                                                hasUsedReducedConstructDepth = !isUsingContinuousDepth
                                                    && reduceDepth;
                                            }

                                            // The alternate depth stays 0, meaning none, unless
                                            // the region is NA, this is a supporting check, there
                                            // is exactly one supporting construct and its fixing
                                            // height is non-zero; then it is that construct's
                                            // depth below its fixing height.
                                            float minOppositeDepth = 0;
                                            if (database.GetDataAccess().GetRegion() == LormeNixRegion.NA &&
                                                isSupporting &&
                                                connection.SupportingConstructs.Count == 1 &&
                                                connection.SupportingConstructs[0].FixingHeight != 0f)
                                            {
                                                minOppositeDepth = connection.SupportingConstructs[0].ElementDepth - connection.SupportingConstructs[0].FixingHeight;
                                            }

                                            // For supported checks the maximum depth limit is
                                            // dropped when the first supporting construct is a
                                            // Beam. This reads SupportingConstructs[0], so a
                                            // supported check needs at least one supporting
                                            // construct on the connection.
                                            bool checkMaxDepth = true;
                                            if (!isSupporting)
                                            {
                                                checkMaxDepth = !(connection.SupportingConstructs[0].ConstructType == ConstructType.Beam);
                                            }

                                            conditionCheck = HangerDimensionConditionCheck;
                                            // Steel is detected by exact equality with the Steel
                                            // material type. minOppositeDepth becomes the
                                            // alternate depth that the check tries when the
                                            // critical depth is out of range.
                                            if (!conditionCheck(hangerCondition, supportingCriticalDepth, construct.TotalThickness, construct.Slope, construct.SteelGauge, construct.Skew, construct.Span, isSupporting, construct.MaterialType == DataMaterialType.Steel, construct.ConstructType, checkMaxDepth, options, conditionFailure, hasUsedReducedConstructDepth, minOppositeDepth))
                                            {
                                                satisfied = false;
                                            }
                                            else
                                            {
                                                satisfied = true;
                                            }
                                        }

                                        break;

                                    // Floor conditions test the construct's floor depth against a
                                    // min/max range.
                                    case HangerConditionType.Floor:

                                        floorConditionCheck = HangerFloorConditionCheck;
                                        // The general distance tolerance from options serves as
                                        // the range tolerance for the floor depth test.
                                        minDepth = DesignOptionsHandler.GetDistanceTolerance(options);
                                        if (!floorConditionCheck(hangerCondition, construct.FloorDepth, minDepth, conditionFailure))
                                        {
                                            satisfied = false;
                                        }
                                        else
                                        {
                                            satisfied = true;
                                        }

                                        break;

                                    // Span conditions look up a span range by ply count and test
                                    // every supported construct's span against it.
                                    case HangerConditionType.Span:
                                        // determine how many trusses at the connection
                                        int ply = connection.SupportingConstructs[0].PlyQuantity;
                                        // The ply count comes from the first supporting construct
                                        // only. Every supported construct's span is tested against
                                        // that ply's range and the loop stops at the first
                                        // failure. With no supported constructs the loop body
                                        // never runs and satisfied keeps its previous value.
                                        foreach (EngineeredConstruct supportedConstruct in connection.SupportedConstructs)
                                        {
                                            spanConditionCheck = HangerSpanConditionCheck;
                                            distanceTolerance = DesignOptionsHandler.GetDistanceTolerance(options);
                                            if (!spanConditionCheck(hangerCondition, supportedConstruct.Span, ply, distanceTolerance, conditionFailure))
                                            {
                                                satisfied = false;
                                                break;
                                            }
                                            else
                                            {
                                                satisfied = true;
                                            }
                                        }

                                        break;

                                    // Top-mount conditions test whether the hanger can sit over
                                    // the top of the supporting construct.
                                    case HangerConditionType.TopMount:

                                        topMountConditionCheck = HangerTopMountConditionCheck;
                                        // The construct under test is passed as the supporting
                                        // construct, together with all supported constructs of the
                                        // connection. On a pass the required mount switches to Top
                                        // and stays Top even if a later OR or AND condition then
                                        // fails.
                                        if (!topMountConditionCheck(hangerCondition, database, hangerDimensionData, connection.Centre, construct, connection.SupportedConstructs, options, conditionFailure))
                                        {
                                            satisfied = false;
                                        }
                                        else
                                        {
                                            satisfied = true;
                                            mount = Mount.Top;
                                        }

                                        break;

                                    // Material conditions require a specific material reference on
                                    // the construct.
                                    case HangerConditionType.Material:

                                        materialConditionCheck = HangerMaterialConditionCheck;
                                        // The material reference is compared by name without
                                        // regard to case.
                                        if (!materialConditionCheck(hangerCondition, construct.MaterialReference, conditionFailure))
                                        {
                                            satisfied = false;
                                        }
                                        else
                                        {
                                            satisfied = true;
                                        }

                                        break;

                                    // Vertical web conditions check for a vertical web member of
                                    // sufficient size under the connection.
                                    case HangerConditionType.VerticalWeb:

                                        // Unless the construct is a girder of Stud construct type,
                                        // the case breaks without touching satisfied, so the
                                        // condition is neutral and the previous result carries
                                        // over unchanged.
                                        if (!construct.Girder || (construct.ConstructType != ConstructType.Stud))
                                        {
                                            // hanger condition only applies to steel studs/chords
                                            break;
                                        }

                                        verticalWebConditionCheck = HangerVerticalWebConditionCheck;
                                        if (!verticalWebConditionCheck(hangerCondition, connection.Centre, construct, options, conditionFailure))
                                        {
                                            satisfied = false;
                                        }
                                        else
                                        {
                                            satisfied = true;
                                        }

                                        break;
                                    // Note conditions never block a hanger; they contribute text
                                    // to the solution notes.
                                    case HangerConditionType.Note:
                                        // A note condition passes whenever its record exists; its
                                        // note text is appended to solutionNotes, with a newline
                                        // between it and any earlier note.
                                        string tempResultNote = null;
                                        noteConditionCheck = HangerNoteConditionCheck;
                                        if (!noteConditionCheck(hangerCondition, ref tempResultNote, conditionFailure))
                                        {
                                            satisfied = false;
                                        }
                                        else
                                        {
                                            if (string.IsNullOrEmpty(solutionNotes))
                                            {
                                                solutionNotes = tempResultNote;
                                            }
                                            else
                                            {
                                                solutionNotes = solutionNotes + Environment.NewLine + tempResultNote;
                                            }

                                            satisfied = true;
                                        }

                                        break;

                                    // Usage conditions restrict the hanger to certain connection
                                    // types and sides.
                                    case HangerConditionType.Usage:
                                        usageConditionCheck = HangerUsageConditionCheck;
                                        // Only the connection's type is passed; the constructs
                                        // play no part in the usage test.
                                        if (!usageConditionCheck(hangerCondition, connection.ConnectionType, conditionFailure))
                                        {
                                            satisfied = false;
                                        }
                                        else
                                        {
                                            satisfied = true;
                                        }

                                        break;

                                    // Flush conditions, like floor conditions, test the
                                    // construct's floor depth against a min/max range.
                                    case HangerConditionType.Flush:

                                        flushConditionCheck = HangerFlushConditionCheck;
                                        // The same general distance tolerance serves as the range
                                        // tolerance here.
                                        minDepth = DesignOptionsHandler.GetDistanceTolerance(options);
                                        if (!flushConditionCheck(hangerCondition, construct.FloorDepth, minDepth, conditionFailure))
                                        {
                                            satisfied = false;
                                        }
                                        else
                                        {
                                            satisfied = true;
                                        }

                                        break;

                                    // Plate conditions test whether the connection area falls on
                                    // or off connector plates.
                                    case HangerConditionType.Plate:
                                        // Plate conditions apply only to girder constructs; for
                                        // any other construct the previous result carries over.
                                        if (!construct.Girder)
                                        {
                                            break;
                                        }

                                        plateConditionCheck = HangerPlateConditionCheck;
                                        // Without dimension data the connector height is 0, which
                                        // makes the mirror line for Y-symmetric plates pass
                                        // through the connection centre itself.
                                        heightOfPlate = hangerDimensionData != null ? hangerDimensionData.OverallHeight : 0f;
                                        // Only the X and Y of the connection centre are used to
                                        // place the plate polygon.
                                        if (!plateConditionCheck(hangerCondition, options.PlatePolygons, new Point2D(connection.Centre.X, connection.Centre.Y), heightOfPlate, conditionFailure))
                                        {
                                            satisfied = false;
                                        }
                                        else
                                        {
                                            satisfied = true;
                                        }

                                        break;

                                    // Strap length conditions compare a strap length with a sum of
                                    // construct thicknesses and depths.
                                    case HangerConditionType.StrapLength:

                                        strapConditionCheck = HangerStrapLengthConditionCheck;
                                        // Receives the whole connection because both supporting
                                        // and supported constructs feed the required length.
                                        if (!strapConditionCheck(hangerCondition, connection, options, conditionFailure))
                                        {
                                            satisfied = false;
                                        }
                                        else
                                        {
                                            satisfied = true;
                                        }

                                        break;

                                    // Offset conditions test the free edge and vertical overlap
                                    // between supporting and supported members.
                                    case HangerConditionType.Offset:
                                        // Offset conditions apply only to IHanger connections; for
                                        // any other type satisfied is left as it was.
                                        if (connection.ConnectionType != ConnectionType.IHanger)
                                        {
                                            break;
                                        }

                                        offsetConditionCheck = HangerOffsetConditionCheck;
                                        if (!offsetConditionCheck(hangerCondition, connection, options, conditionFailure))
                                        {
                                            satisfied = false;
                                        }
                                        else
                                        {
                                            satisfied = true;
                                        }

                                        break;
                                    // End vertical setback conditions compare the construct's end
                                    // vertical setback with a required distance.
                                    case HangerConditionType.EndVerticalSetbackDistance:
                                        // Applies only to JHanger connections on girder constructs
                                        // that have at least one supporting construct; otherwise
                                        // the condition is neutral.
                                        if (connection.ConnectionType != ConnectionType.JHanger ||
                                            !construct.Girder ||
                                            connection.SupportingConstructs.Count <= 0)
                                        {
                                            break;
                                        }

                                        hangerEVSetBackConditionCheck = EndVerticalSetbackConditionCheck;
                                        if (!hangerEVSetBackConditionCheck(hangerCondition, construct, conditionFailure))
                                        {
                                            satisfied = false;
                                        }
                                        else
                                        {
                                            satisfied = true;
                                        }

                                        break;

                                    // Carried truss range conditions limit how many constructs one
                                    // hanger may carry.
                                    case HangerConditionType.NumberOfCarriedTrussRange:

                                        hangerNumTrussRangeConditionCheck = NumCarriedTrussRangeConditionCheck;
                                        // The number of supported constructs on the connection is
                                        // the count of carried trusses tested against the
                                        // condition's range.
                                        supportedCarriedTrussRange = connection.SupportedConstructs.Count;
                                        if (!hangerNumTrussRangeConditionCheck(hangerCondition, supportedCarriedTrussRange, conditionFailure))
                                        {
                                            satisfied = false;
                                        }
                                        else
                                        {
                                            satisfied = true;
                                        }

                                        break;

                                    // I-joist support conditions reject connections that involve
                                    // an I-joist on either side.
                                    case HangerConditionType.IJoistSupportRequired:

                                        iJoistSupportConditionCheck = HangerIJoistSupportConditionCheck;
                                        // Receives the whole connection because both sides are
                                        // scanned for I-joists.
                                        if (!iJoistSupportConditionCheck(hangerCondition, connection, conditionFailure))
                                        {
                                            satisfied = false;
                                        }
                                        else
                                        {
                                            satisfied = true;
                                        }

                                        break;

                                    // Anti-split plate conditions compare the hanger's critical
                                    // depth against the construct's mid-depth.
                                    case HangerConditionType.AntiSplitPlateDesignExtension:

                                        antiSplitPlateConditionCheck = HangerAntiSplitDesignExtensionConditionCheck;
                                        // Receives the connection for its centre and the construct
                                        // for its slope, depth and element ring.
                                        if (!antiSplitPlateConditionCheck(hangerCondition, connection, construct, conditionFailure))
                                        {
                                            satisfied = false;
                                        }
                                        else
                                        {
                                            satisfied = true;
                                        }

                                        break;

                                    // Minimum offset conditions keep the hanger's contact points a
                                    // set distance away from the ends of the member.
                                    case HangerConditionType.MinimumOffsetToMemberEnd:

                                        minimumOffsetToMemberEndConditionCheck = MinimumOffsetToMemberEndConditionCheck;
                                        // Dimension data may be null; the offset then falls back
                                        // to the condition's fixed minimum.
                                        if (!minimumOffsetToMemberEndConditionCheck(hangerCondition, hangerDimensionData, connection, construct, conditionFailure))
                                        {
                                            satisfied = false;
                                        }
                                        else
                                        {
                                            satisfied = true;
                                        }

                                        break;

                                    // Bearing area conditions require the supporting elements to
                                    // cover the hanger's bearing area.
                                    case HangerConditionType.BearingArea:

                                        bearingAreaEvaluationDelegate = HangerBearingAreaConditionCheck;
                                        // The bearing reference is the first supported construct's
                                        // lower connection point, converted to Point2D; that point
                                        // must have a value and there must be at least one
                                        // supported construct.
                                        connectionBearingPoint = (Point2D)connection.SupportedConstructs[0].LowerConnectionPoint;

                                        if (!bearingAreaEvaluationDelegate(hangerCondition, construct, connectionBearingPoint, hangerDimensionData, connection.ConnectionType, database, options, conditionFailure))
                                        {
                                            satisfied = false;
                                        }
                                        else
                                        {
                                            satisfied = true;
                                        }

                                        break;

                                    // Construct depth conditions test the depth of the construct
                                    // itself against a min/max range.
                                    case HangerConditionType.ConstructDepth:

                                        // Joist application constructs are measured by floor
                                        // depth, all others by their full element depth without
                                        // reduction.
                                        bool isJoistApplicationType = construct.ApplicationType == ApplicationType.Joist;

                                        constructDepth = isJoistApplicationType
                                             ? construct.FloorDepth
                                             : construct.GetElementDepth(false);

                                        constructDepthConditionCheck = ConstructDepthConditionCheck;
                                        // Unlike the other cases, the check's result is assigned
                                        // directly instead of through an if/else pair; the effect
                                        // is the same.
                                        satisfied = constructDepthConditionCheck(hangerCondition, constructDepth, isSupporting, options, conditionFailure);
                                        break;

                                    // Application type conditions limit which application types
                                    // may appear on the supporting or supported side.
                                    case HangerConditionType.ConstructApplicationType:

                                        constructApplicationTypeCheck = HangerConstructApplicationTypeConditionCheck;

                                        // Receives both connection and construct so it can tell
                                        // which side the construct is on.
                                        if (!constructApplicationTypeCheck(hangerCondition, connection, construct, conditionFailure))
                                        {
                                            satisfied = false;
                                        }
                                        else
                                        {
                                            satisfied = true;
                                        }

                                        break;

                                    // Unknown conditions are neutral: satisfied carries over
                                    // unchanged.
                                    case HangerConditionType.Unknown:
                                        break;

                                    // Any condition type without its own case fails, so a new
                                    // condition type added to the enum must be given a case here
                                    // to be usable.
                                    default:
                                        satisfied = false;
                                        break;
                                }

                                // Records the failing condition each time one fails. A later OR
                                // condition that passes restores satisfied but does not clear
                                // failedHangerCondition, so the last failing condition remains
                                // reported.
                                if (!satisfied)
                                {
                                    failedHangerCondition = hangerCondition;
                                }
                            }
                        }
                    }
                }
            }

            // With no matching conditions this is the initial true; otherwise it is the result of
            // the last condition evaluated, with skipped conditions having carried the earlier
            // result forward.
            return satisfied;
        }

        /// <summary>
        /// Returns all conditions of the specified type from the specified sequence.
        /// </summary>
        /// <param name="database"> Hanger data manager.</param>
        /// <param name="expression">Expression for hanger condition.</param>
        /// <param name="getType">Condition type.</param>
        /// <param name="getUsageType">Condition usage type.</param>
        /// <returns>Expected Condition.</returns>
        internal static Queue<ConditionExpressionParameter> GetConditionsOfType(
            HangerDataManager database,
            Queue<ConditionExpressionParameter> expression,
            HangerConditionType getType,
            HangerConditionUsageType getUsageType)
        {
            // The output queue is created before the argument checks and stays empty when nothing
            // matches, which callers treat as no conditions of that kind.
            Queue<ConditionExpressionParameter> filtered = new Queue<ConditionExpressionParameter>();

            if (database == null)
            {
                throw new ArgumentNullException("database");
            }

            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }

            // token remembers the most recent operator. Each kept condition is preceded by the
            // operator seen just before it, and the operators of dropped conditions vanish with
            // them. For A AND B OR C with B filtered out, the output is A OR C.
            ConditionToken token = ConditionToken.AND;
            IEnumerator enumerator = expression.GetEnumerator();
            while (enumerator.MoveNext())
            {
                ConditionExpressionParameter parameter = (ConditionExpressionParameter)enumerator.Current;
                if (parameter.Operator())
                {
                    token = parameter.Token;
                }
                else if (parameter.Identifier())
                {
                    // lookup condition info
                    HangerCondition hangerCondition = database.FindHangerConditionRecord(parameter.Id);
                    if (hangerCondition != null)
                    {
                        // Unknown as the requested type matches every condition type.
                        if (getType == HangerConditionType.Unknown || hangerCondition.ConditionType == getType)
                        {
                            // None as the requested usage matches every usage type.
                            if (getUsageType == HangerConditionUsageType.None || hangerCondition.ConditionUsageType == getUsageType)
                            {
                                // No operator is written before the first kept condition, so the
                                // output never begins with an operator even if the source did or
                                // its first conditions were dropped.
                                if (filtered.Count > 0)
                                {
                                    // Operator entries carry an empty Guid because they refer to
                                    // no condition record.
                                    filtered.Enqueue(new ConditionExpressionParameter(token, Guid.Empty));
                                }

                                // Identifier entries are rebuilt from the record's own Id with the
                                // Condition token, not copied from the source queue.
                                filtered.Enqueue(new ConditionExpressionParameter(ConditionToken.Condition, hangerCondition.Id));
                            }
                        }
                    }
                }
            }

            return filtered;
        }

        /// <summary>
        /// Check whether value is within the request values.
        /// </summary>
        /// <param name="value">Specified value.</param>
        /// <param name="min">Min value.</param>
        /// <param name="max">Max value.</param>
        /// <param name="fTolerance">Tolerance.</param>
        /// <returns>True if within the range.</returns>
        internal static bool IsMinMaxTestSuccessful(float value, float min, float max, float fTolerance)
        {
            // When min exceeds max by more than the tolerance the range counts as undefined and
            // any value passes. Otherwise both ends are widened by the tolerance: min 10, max 20
            // and tolerance 0.5 accept 9.5 through 20.5 and reject 9.4. The ranges seen here often
            // use float extremes for open ends.
            bool success = true;
            if (min <= max + fTolerance)
            {
                if (value < min - fTolerance || value > max + fTolerance)
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Check Hanger Bearing area condition.
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="construct">Engineered construct.</param>
        /// <param name="connectionCenter">Connection center point.</param>
        /// <param name="hangerDimensionData">Hanger dimension data.</param>
        /// <param name="connectionType">Connection type.</param>
        /// <param name="database">Hanger database access.</param>
        /// <param name="options">hanger design option.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <returns> True if satisfied.</returns>
        internal static bool HangerBearingAreaConditionCheck(
            HangerCondition hangerCondition,
            EngineeredConstruct construct,
            Point2D connectionCenter,
            HangerDimensionData hangerDimensionData,
            ConnectionType connectionType,
            HangerDataManager database,
            HangerDesignOptions options,
            DesignFailureLog.ConditionFailure conditionFailure)
        {
            // Returns false for a null condition. For a record the check starts passing and fails
            // only when a positive bottom height is set and the supporting overlap falls short.
            bool success = false;

            if (hangerCondition != null)
            {
                success = true;

                // The record must be a HangerBearingAreaCondition; the cast result is used without
                // a null check.
                HangerBearingAreaCondition bearingAreaCondition = hangerCondition as HangerBearingAreaCondition;
                float areaTolerance = DesignOptionsHandler.GetAreaTolerance(options);

                // hanger
                if (bearingAreaCondition.Bottom != null)
                {
                    // A positive Bottom is the height of the hanger's bearing rectangle, built
                    // upward from the bearing point across the hanger's overall width. Width 80
                    // and Bottom 30 at (100, 0) give a rectangle from X 60 to 140 and Y 0 to 30,
                    // area 2400. hangerDimensionData must be present for this step.
                    if (bearingAreaCondition.Bottom > 0)
                    {
                        float halfHangerWidth = hangerDimensionData.OverallWidth * 0.5f;
                        float left = connectionCenter.X - halfHangerWidth;
                        float right = connectionCenter.X + halfHangerWidth;

                        Polygon2D hangerPoly = new Polygon2D
                        {
                            new Point2D(left, connectionCenter.Y),
                            new Point2D(right, connectionCenter.Y),
                            new Point2D(right, connectionCenter.Y + (float)bearingAreaCondition.Bottom),
                            new Point2D(left, connectionCenter.Y + (float)bearingAreaCondition.Bottom),
                        };

                        float hangerArea = Polygon2DUtils.CalcArea(hangerPoly);
                        // The supporting area is the summed overlap of every valid supporting
                        // element of the construct with that rectangle.
                        float supportingArea = GetSupportingArea(database, construct, hangerPoly, connectionType);

                        // supporting
                        if (Tolerance.Compare(supportingArea, hangerArea, areaTolerance) < 0)
                        {
                            // Reached when the overlap falls short of the rectangle area by more
                            // than the area tolerance. The supporting area is logged as the value
                            // and the rectangle area as the minimum.
                            success = false;
                            AddConditionFailureRange(bearingAreaCondition, ConditionCheckStatus.BearingArea, supportingArea, hangerArea, null, conditionFailure);
                        }
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Check hanger dimension condition.
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="depth">Depth value.</param>
        /// <param name="thickness">Thickness value.</param>
        /// <param name="slope">Slope value.</param>
        /// <param name="gauge">Gauge value.</param>
        /// <param name="skew">Skew value.</param>
        /// <param name="span">Span value.</param>
        /// <param name="isSupporting">true if hanger is supporting.</param>
        /// <param name="isSteel">true if steel hanger.</param>
        /// <param name="constructType">Construct Type.</param>
        /// <param name="checkMaxDepth">true to check max depth.</param>
        /// <param name="options">Hanger design option.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <param name="usingReducedConstructDepth">Flag indicates whether we are using reduced construct depth in the critical depth calculation</param>
        /// <param name="alternateDepth">Alternate depth value.</param>
        /// <returns> True if satisfied.</returns>
        internal static bool HangerDimensionConditionCheck(
            HangerCondition hangerCondition,
            float depth,
            float thickness,
            float slope,
            float gauge,
            float skew,
            float span,
            bool isSupporting,
            bool isSteel,
            ConstructType constructType,
            bool checkMaxDepth,
            HangerDesignOptions options,
            DesignFailureLog.ConditionFailure conditionFailure,
            bool usingReducedConstructDepth,
            float alternateDepth = 0)
        {
            // Returns false only for a null condition. Otherwise every sub-test runs even after
            // one fails, each failure logs its own status range and clears success, so several
            // ranges can be reported for one call.
            bool success = false;

            if (hangerCondition != null)
            {
                success = true;

                // The record must be a HangerDimensionCondition; the cast result is used without a
                // null check.
                HangerDimensionCondition dimensionCondition = hangerCondition as HangerDimensionCondition;
                float distanceTolerance = DesignOptionsHandler.GetDistanceTolerance(options);
                float angleTolerance = DesignOptionsHandler.GetAngleTolerance(options);

                // For Poss or Stud constructs on the supported side, an option decides whether the
                // max depth limit is enforced at all.
                bool allowMaxDepthCheck = true;
                if ((constructType == ConstructType.Poss || constructType == ConstructType.Stud)
                    && !isSupporting)
                {
                    allowMaxDepthCheck = DesignOptionsHandler.GetAllowSupportedTrussMaxDepthCheck(options);
                }

                // Raising the limit to Single.MaxValue leaves only the minimum depth test in
                // force; the logged range still shows the condition's real MaxDepth.
                float maxDepth = dimensionCondition.MaxDepth;
                if (!allowMaxDepthCheck || checkMaxDepth == false)
                {
                    maxDepth = Single.MaxValue;
                }

                // A primary depth outside the range is forgiven when a non-zero alternate depth
                // passes the same range. An alternate of exactly 0 means none was supplied.
                if (!IsMinMaxTestSuccessful(depth, dimensionCondition.MinDepth, maxDepth, distanceTolerance))
                {
                    if (alternateDepth == 0 || !IsMinMaxTestSuccessful(alternateDepth, dimensionCondition.MinDepth, maxDepth, distanceTolerance))
                    {
                        AddConditionFailureRange(hangerCondition, ConditionCheckStatus.Dimension, depth, dimensionCondition.MinDepth, dimensionCondition.MaxDepth, conditionFailure, isSupporting);
                        success = false;
                    }
                }

                // Thickness uses the distance tolerance, while slope uses the angle tolerance.
                if (!IsMinMaxTestSuccessful(thickness, dimensionCondition.MinThickness, dimensionCondition.MaxThickness, distanceTolerance))
                {
                    AddConditionFailureRange(hangerCondition, ConditionCheckStatus.Thickness, thickness, dimensionCondition.MinThickness, dimensionCondition.MaxThickness, conditionFailure, isSupporting);
                    success = false;
                }

                if (!IsMinMaxTestSuccessful(slope, dimensionCondition.MinSlope, dimensionCondition.MaxSlope, angleTolerance))
                {
                    AddConditionFailureRange(hangerCondition, ConditionCheckStatus.Slope, slope, dimensionCondition.MinSlope, dimensionCondition.MaxSlope, conditionFailure, isSupporting);
                    success = false;
                }

                // Gauge is tested only for steel constructs.
                if (isSteel)
                {
                    if (!IsMinMaxTestSuccessful(gauge, dimensionCondition.MinGauge, dimensionCondition.MaxGauge, distanceTolerance))
                    {
                        AddConditionFailureRange(hangerCondition, ConditionCheckStatus.Guage, gauge, dimensionCondition.MinGauge, dimensionCondition.MaxGauge, conditionFailure, isSupporting);
                        success = false;
                    }
                }

                // Skew and span are tested only on the supported side, and span only when skew
                // passed, so at most one of the two is logged.
                if (!isSupporting)
                {
                    if (!IsMinMaxTestSuccessful(skew, dimensionCondition.MinSkew, dimensionCondition.MaxSkew, angleTolerance))
                    {
                        AddConditionFailureRange(hangerCondition, ConditionCheckStatus.Skew, skew, dimensionCondition.MinSkew, dimensionCondition.MaxSkew, conditionFailure, isSupporting);
                        success = false;
                    }
                    else if (!IsMinMaxTestSuccessful(span, dimensionCondition.MinSpan, dimensionCondition.MaxSpan, distanceTolerance))
                    {
                        AddConditionFailureRange(hangerCondition, ConditionCheckStatus.Span, span, dimensionCondition.MinSpan, dimensionCondition.MaxSpan, conditionFailure, isSupporting);
                        success = false;
                    }
                }
                // Runs whether the checks passed or failed, recording the depth that was tested
                // and whether it was reduced.
                UpdateConstrcutDepthReductionReactionInformation(hangerCondition, conditionFailure, usingReducedConstructDepth, depth, isSupporting);
            }

            return success;
        }

        /// <summary>
        /// Check hanger condition for floor.
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="depth">Depth value.</param>
        /// <param name="tolerance">Tolerance.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <returns> True if satisfied.</returns>
        internal static bool HangerFloorConditionCheck(
            HangerCondition hangerCondition,
            float depth,
            float tolerance,
            DesignFailureLog.ConditionFailure conditionFailure)
        {
            // Returns false only for a null condition; the record must be a HangerFloorCondition.
            // A depth outside the range logs a Dimension status with the floor condition's limits.
            bool success = false;

            if (hangerCondition != null)
            {
                success = true;

                HangerFloorCondition floorCondition = hangerCondition as HangerFloorCondition;

                if (!IsMinMaxTestSuccessful(depth, floorCondition.MinDepth, floorCondition.MaxDepth, tolerance))
                {
                    AddConditionFailureRange(hangerCondition, ConditionCheckStatus.Dimension, depth, floorCondition.MinDepth, floorCondition.MaxDepth, conditionFailure);
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Check hanger condition for span.
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="span">Span value.</param>
        /// <param name="ply">Supporting member' ply.</param>
        /// <param name="tolerance">Tolerance.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <returns> True if satisfied.</returns>
        internal static bool HangerSpanConditionCheck(
            HangerCondition hangerCondition,
            float span,
            int ply,
            float tolerance,
            DesignFailureLog.ConditionFailure conditionFailure)
        {
            // Returns false only for a null condition; the record must be a HangerSpanCondition.
            bool success = false;

            if (hangerCondition != null)
            {
                success = true;
                HangerSpanCondition spanCondition = hangerCondition as HangerSpanCondition;

                // The ply count picks one of four stored span ranges. A ply outside 1 to 4 matches
                // no case and passes without any test.
                switch (ply)
                {
                    case 1:
                        if (!IsMinMaxTestSuccessful(span, spanCondition.MinSpan1Ply, spanCondition.MaxSpan1Ply, tolerance))
                        {
                            AddConditionFailureRange(hangerCondition, ConditionCheckStatus.SpanPly, span, spanCondition.MinSpan1Ply, spanCondition.MaxSpan1Ply, conditionFailure);
                            success = false;
                        }

                        break;

                    case 2:
                        if (!IsMinMaxTestSuccessful(span, spanCondition.MinSpan2Ply, spanCondition.MaxSpan2Ply, tolerance))
                        {
                            AddConditionFailureRange(hangerCondition, ConditionCheckStatus.SpanPly, span, spanCondition.MinSpan2Ply, spanCondition.MaxSpan2Ply, conditionFailure);
                            success = false;
                        }

                        break;

                    case 3:

                        if (!IsMinMaxTestSuccessful(span, spanCondition.MinSpan3Ply, spanCondition.MaxSpan3Ply, tolerance))
                        {
                            AddConditionFailureRange(hangerCondition, ConditionCheckStatus.SpanPly, span, spanCondition.MinSpan3Ply, spanCondition.MaxSpan3Ply, conditionFailure);
                            success = false;
                        }

                        break;

                    case 4:

                        if (!IsMinMaxTestSuccessful(span, spanCondition.MinSpan4Ply, spanCondition.MaxSpan4Ply, tolerance))
                        {
                            AddConditionFailureRange(hangerCondition, ConditionCheckStatus.SpanPly, span, spanCondition.MinSpan4Ply, spanCondition.MaxSpan4Ply, conditionFailure);
                            success = false;
                        }

                        break;
                }
            }

            return success;
        }

        /// <summary>
        /// Check hanger top mount condition .
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="database">Hanger database access.</param>
        /// <param name="hangerDimensionData">Hanger dimension data.</param>
        /// <param name="connectionCenter">Connection center point.</param>
        /// <param name="supportingConstruct">Supporting construct.</param>
        /// <param name="supportedConstructs">Supported constructs.</param>
        /// <param name="options">Hanger design option.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <returns> True if satisfied.</returns>
        internal static bool HangerTopMountConditionCheck(
            HangerCondition hangerCondition,
            HangerDataManager database,
            HangerDimensionData hangerDimensionData,
            Point2D connectionCenter,
            EngineeredConstruct supportingConstruct,
            EngineeredConstructCollection supportedConstructs,
            HangerDesignOptions options,
            DesignFailureLog.ConditionFailure conditionFailure)
        {
            // Returns false for a null condition. With zero distance tolerance a 3D path along the
            // supporting top edge is used; otherwise a 2D path that depends on the region.
            bool success = false;

            if (hangerCondition != null)
            {
                // The region decides which 2D rules apply; regions other than NA and EA leave
                // success true.
                LormeNixRegion region = database.GetDataAccess().GetRegion();
                success = true;
                // The record must be a HangerTopMountCondition; the cast result is used without a
                // null check.
                HangerTopMountCondition topMountCondition = hangerCondition as HangerTopMountCondition;
                float distanceTolerance = DesignOptionsHandler.GetDistanceTolerance(options);

                // Tab positions are measured from the end of the supporting top edge: the unit
                // direction is stepped back by the left tab offsets and past the end by the right
                // tab offsets, giving one segment per tab.
                if (Tolerance.IsNearEqual(distanceTolerance, 0))
                {
                    LineSeg3D supportingConstructTopEdge = supportingConstruct.TopEdge;
                    Ring supportingConstructElementRing = supportingConstruct.ElementRing;
                    Vector3D topEdgeDirection = supportingConstructTopEdge.Direction();
                    float topEdgeLength = topEdgeDirection.Length;
                    Vector3D unitVector = topEdgeDirection * (1.0f / topEdgeLength);
                    Point3D leftTabStartPoint = supportingConstructTopEdge.Start + (unitVector * (topEdgeLength - topMountCondition.LeftBearingTabStart));
                    Point3D leftTabEndPoint = supportingConstructTopEdge.Start + (unitVector * (topEdgeLength - topMountCondition.LeftBearingTabEnd));
                    LineSeg3D leftTabLineSegment = new LineSeg3D(leftTabStartPoint, leftTabEndPoint);
                    Point3D rightTabStartPoint = supportingConstructTopEdge.Start + (unitVector * (topEdgeLength + topMountCondition.RightBearingTabStart));
                    Point3D rightTabEndPoint = supportingConstructTopEdge.Start + (unitVector * (topEdgeLength + topMountCondition.RightBearingTabEnd));
                    LineSeg3D rightTabLineSegment = new LineSeg3D(rightTabStartPoint, rightTabEndPoint);

                    // Rings equal to the construct's own element ring are skipped. Every crossing
                    // of another ring with the top edge is tested against both tab segments, and
                    // the first hit ends both loops.
                    foreach (Ring ring in supportingConstruct.ObjectProfile)
                    {
                        if (RingUtils.AreSameRing(ring, supportingConstructElementRing))
                        {
                            continue;
                        }

                        ArrayList intersections = RingUtils.IntersectWith(ring, supportingConstructTopEdge);
                        foreach (Point3D point in intersections)
                        {
                            if (LineSeg3DUtils.IsOn(leftTabLineSegment, point))
                            {
                                success = false;
                            }
                            else if (LineSeg3DUtils.IsOn(rightTabLineSegment, point))
                            {
                                success = false;
                            }

                            if (!success)
                            {
                                break;
                            }
                        }

                        if (!success)
                        {
                            break;
                        }
                    }

                    // Only the failure's name and type are recorded on this path; no range is
                    // logged.
                    if (!success)
                    {
                        SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure);
                    }
                }
                else
                {
                    Point2D? upper, lower;
                    float supportingFrontEdgeDepth, tabStop;
                    Point2D leftBearingTabStart, leftBearingTabEnd, rightBearingTabStart, rightBearingTabEnd;
                    float supportingBackEdgeDepth;
                    Point2D connectionTabStart;

                    // NA rules: both bearing tabs must stay clear of the supporting profile, the
                    // tab stop must lie in the flange-length range and the supporting thickness
                    // must reach both tab depths.
                    if (region == LormeNixRegion.NA)
                    {
                        upper = supportingConstruct.UpperConnectionPoint;
                        lower = supportingConstruct.LowerConnectionPoint;

                        // Connection points are optional. If the supporting construct lacks either
                        // point, or no supported construct has one of them, the check fails with
                        // no range logged, and the name is set at the end.
                        if (upper is null || lower is null || !supportedConstructs.Any(x => x.UpperConnectionPoint.HasValue) || !supportedConstructs.Any(x => x.LowerConnectionPoint.HasValue))
                        {
                            success = false;
                        }
                        else
                        {
                            // Each tab is a horizontal segment lifted one tolerance above the
                            // supporting upper point and spanning the tab's start and end offsets
                            // from the connection centre X.
                            supportingFrontEdgeDepth = upper.Value.Y;
                            leftBearingTabStart = new Point2D(connectionCenter.X + topMountCondition.LeftBearingTabStart, supportingFrontEdgeDepth + distanceTolerance);
                            leftBearingTabEnd = new Point2D(connectionCenter.X + topMountCondition.LeftBearingTabEnd, supportingFrontEdgeDepth + distanceTolerance);
                            rightBearingTabStart = new Point2D(connectionCenter.X + topMountCondition.RightBearingTabStart, supportingFrontEdgeDepth + distanceTolerance);
                            rightBearingTabEnd = new Point2D(connectionCenter.X + topMountCondition.RightBearingTabEnd, supportingFrontEdgeDepth + distanceTolerance);

                            // Every member polygon of the supporting profile is tested; the loop
                            // does not stop at the first clash, so the name may be set more than
                            // once.
                            foreach (PolyMember supportingMbr in GetMbrPolyArray(supportingConstruct.ObjectProfile))
                            {
                                if (!IsLsegOutsideOfPoly(leftBearingTabStart, leftBearingTabEnd, supportingMbr.Polygon, 0.0f) ||
                                    !IsLsegOutsideOfPoly(rightBearingTabStart, rightBearingTabEnd, supportingMbr.Polygon, 0.0f))
                                {
                                    SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure);
                                    success = false;
                                }
                            }

                            // The back-edge depth is the lowest lower connection point among
                            // supported constructs. An upper Y of 300 and a lowest supported Y of
                            // 120 give a tab stop of 180, tested against the flange-length range.
                            supportingBackEdgeDepth = supportedConstructs.Min(x => x.LowerConnectionPoint.Value.Y);

                            tabStop = upper.Value.Y - supportingBackEdgeDepth;

                            if (!IsMinMaxTestSuccessful(tabStop, topMountCondition.MinFlangeLength, topMountCondition.MaxFlangeLength, distanceTolerance))
                            {
                                // Written directly into FailureRanges rather than through
                                // AddConditionFailureRange, so the failure's name and type come
                                // from the call at the end of this branch.
                                conditionFailure.FailureRanges.Add(ConditionCheckStatus.LateralBearingTabLength, new DesignFailureLog.FailureRange(tabStop, topMountCondition.MinFlangeLength, topMountCondition.MaxFlangeLength));
                                success = false;
                            }
                        }

                        // The supporting thickness must reach the left tab depth and then the
                        // right tab depth; only the first shortfall is logged.
                        if (Tolerance.Compare(supportingConstruct.TotalThickness, topMountCondition.LeftTabDepth, distanceTolerance) < 0)
                        {
                            conditionFailure.FailureRanges.Add(ConditionCheckStatus.Thickness, new DesignFailureLog.FailureRange(supportingConstruct.TotalThickness, topMountCondition.LeftTabDepth));
                            success = false;
                        }
                        else if (Tolerance.Compare(supportingConstruct.TotalThickness, topMountCondition.RightTabDepth, distanceTolerance) < 0)
                        {
                            conditionFailure.FailureRanges.Add(ConditionCheckStatus.Thickness, new DesignFailureLog.FailureRange(supportingConstruct.TotalThickness, topMountCondition.RightTabDepth));
                            success = false;
                        }

                        if (!success)
                        {
                            SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure);
                        }
                    }
                    else if (region == LormeNixRegion.EA)
                    {
                        // In the EA rules -1 marks an unset tab offset. An unset left start
                        // defaults to minus half the hanger width and an unset right end to plus
                        // half; unset left end or right start leave those points absent.
                        float hangerMinBearing = -1;
                        upper = supportingConstruct.UpperConnectionPoint;
                        lower = supportingConstruct.LowerConnectionPoint;

                        if (upper is null || lower is null || !supportedConstructs.Any(x => x.UpperConnectionPoint.HasValue) || !supportedConstructs.Any(x => x.LowerConnectionPoint.HasValue))
                        {
                            success = false;
                        }
                        else
                        {
                            // Hanger dimension data must be present here because the overall width
                            // supplies the default tab extents.
                            float halfOverallHangerWidth = hangerDimensionData.OverallWidth / 2.0f;

                            float? leftBearingStart = topMountCondition.LeftBearingTabStart != hangerMinBearing ? topMountCondition.LeftBearingTabStart : -halfOverallHangerWidth;
                            float? leftBearingEnd = topMountCondition.LeftBearingTabEnd != hangerMinBearing ? topMountCondition.LeftBearingTabEnd : (float?)null;
                            float? rightBearingStart = topMountCondition.RightBearingTabStart != hangerMinBearing ? topMountCondition.RightBearingTabStart : (float?)null;
                            float? rightBearingEnd = topMountCondition.RightBearingTabEnd != hangerMinBearing ? topMountCondition.RightBearingTabEnd : halfOverallHangerWidth;

                            connectionTabStart = upper.Value;
                            // Tab points sit one distance tolerance above the supporting upper
                            // point so that a tab resting exactly on the top surface does not
                            // count as a clash.
                            supportingFrontEdgeDepth = connectionTabStart.Y + distanceTolerance;
                            Point2D? bearingTabStart = null;
                            Point2D? bearingTabEnd = null;
                            Point2D? tabCheckPointAtFirstMember = null;
                            Point2D? tabCheckPointAtLastMember = null;

                            if (leftBearingStart.HasValue)
                            {
                                bearingTabStart = new Point2D(connectionCenter.X + leftBearingStart.Value, supportingFrontEdgeDepth);
                            }
                            if (leftBearingEnd.HasValue)
                            {
                                bearingTabEnd = new Point2D(connectionCenter.X + leftBearingEnd.Value, supportingFrontEdgeDepth);
                            }
                            if (rightBearingStart.HasValue)
                            {
                                tabCheckPointAtFirstMember = new Point2D(connectionCenter.X + rightBearingStart.Value, supportingFrontEdgeDepth);
                            }
                            if (rightBearingEnd.HasValue)
                            {
                                tabCheckPointAtLastMember = new Point2D(connectionCenter.X + rightBearingEnd.Value, supportingFrontEdgeDepth);
                            }

                            List<LineSeg2D> bearingTabCheckList = new List<LineSeg2D>();
                            // With all four points, left and right tabs are tested as separate
                            // segments. With only the outer pair, one segment spans both: width
                            // 100 with every offset unset gives one segment from centre X minus 50
                            // to plus 50. Any other combination tests no segment.
                            if (bearingTabStart.HasValue && bearingTabEnd.HasValue && tabCheckPointAtFirstMember.HasValue && tabCheckPointAtLastMember.HasValue)
                            {
                                bearingTabCheckList.Add(new LineSeg2D(bearingTabStart.Value, bearingTabEnd.Value));
                                bearingTabCheckList.Add(new LineSeg2D(tabCheckPointAtFirstMember.Value, tabCheckPointAtLastMember.Value));
                            }
                            else if (bearingTabStart.HasValue && tabCheckPointAtLastMember.HasValue)
                            {
                                bearingTabCheckList.Add(new LineSeg2D(bearingTabStart.Value, tabCheckPointAtLastMember.Value));
                            }

                            // The first clash between any tab segment and any member polygon fails
                            // the check and ends both loops.
                            foreach (PolyMember supportingMbr in GetMbrPolyArray(supportingConstruct.ObjectProfile))
                            {
                                foreach (LineSeg2D bearingTabCheck in bearingTabCheckList)
                                {
                                    if (!IsLsegOutsideOfPoly(bearingTabCheck.Start, bearingTabCheck.End, supportingMbr.Polygon, 0.0f))
                                    {
                                        SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure);
                                        success = false;
                                        break;
                                    }
                                }

                                if (!success)
                                {
                                    break;
                                }
                            }

                            // A positive VerticalTolerance on the condition replaces the distance
                            // tolerance for every vertical comparison below.
                            float verticalDistanceTolerance = topMountCondition.VerticalTolerance > 0.0f ? topMountCondition.VerticalTolerance : distanceTolerance;

                            // Resets the front depth to the raw upper Y, dropping the tolerance
                            // lift used for the tab segments.
                            supportingFrontEdgeDepth = upper.Value.Y;
                            float supportingBackEdgeBottomDepth = lower.Value.Y;

                            // Supported extents: the highest upper point and the lowest lower
                            // point over all supported constructs.
                            float supportedBackEdgeTopDepth = supportedConstructs.Max(x => x.UpperConnectionPoint.Value.Y);
                            float supportedBackEdgeBottomDepth = supportedConstructs.Min(x => x.LowerConnectionPoint.Value.Y);

                            // The flange-length test is skipped when either limit is left at its
                            // float extreme, meaning the condition sets no flange range.
                            if (topMountCondition.MinFlangeLength != float.MinValue && topMountCondition.MaxFlangeLength != float.MaxValue)
                            {
                                float tabStopLeft = supportingFrontEdgeDepth - supportedBackEdgeBottomDepth;
                                if (!IsMinMaxTestSuccessful(tabStopLeft, topMountCondition.MinFlangeLength, topMountCondition.MaxFlangeLength, verticalDistanceTolerance))
                                {
                                    conditionFailure.FailureRanges.Add(ConditionCheckStatus.LateralBearingTabLength, new DesignFailureLog.FailureRange(tabStopLeft, topMountCondition.MinFlangeLength, topMountCondition.MaxFlangeLength));
                                    success = false;
                                }
                            }

                            // Later vertical checks run only while earlier ones passed, so at most
                            // one VerticalSegment range is logged by this group.
                            bool isCheckOk = true;
                            float connectionCenterX = connectionCenter.X;

                            // Both segments are vertical at the connection X: the hanger segment
                            // spans the supporting lower to upper Y, the supported segment spans
                            // the lowest to the highest supported Y.
                            LineSeg2D hangerSegment = new LineSeg2D(new Point2D(connectionCenterX, supportingBackEdgeBottomDepth), new Point2D(connectionCenterX, supportingFrontEdgeDepth));

                            LineSeg2D supportedSegment = new LineSeg2D(new Point2D(connectionCenterX, supportedBackEdgeBottomDepth), new Point2D(connectionCenterX, supportedBackEdgeTopDepth));

                            // When required, the supporting top and the highest supported top must
                            // agree within the vertical tolerance; the logged value is their
                            // absolute difference.
                            if (topMountCondition.MatchConstructTops)
                            {
                                if (!Tolerance.IsNearEqual(supportingFrontEdgeDepth, supportedBackEdgeTopDepth, verticalDistanceTolerance))
                                {
                                    AddConditionFailureRange(topMountCondition, ConditionCheckStatus.VerticalSegment, "construct top offset", Math.Abs(supportingFrontEdgeDepth - supportedBackEdgeTopDepth), string.Empty, null, string.Empty, verticalDistanceTolerance, conditionFailure);
                                    isCheckOk = false;
                                    success = false;
                                }
                            }

                            // The supported segment must lie wholly within the hanger segment.
                            // Supported 150 to 300 inside supporting 100 to 300 overlaps min(300,
                            // 300) minus max(100, 150), which is 150, equal to the supported
                            // length, so it passes.
                            if (isCheckOk && topMountCondition.MatchConstructVerticalSegments)
                            {
                                if (LineSeg2DUtils.DoesLsegTouchLseg(hangerSegment, supportedSegment, verticalDistanceTolerance))
                                {
                                    float overlapDistance = Math.Abs(Math.Min(hangerSegment.End.Y, supportedSegment.End.Y) - Math.Max(hangerSegment.Start.Y, supportedSegment.Start.Y));

                                    if (!Tolerance.IsNearEqual(overlapDistance, supportedSegment.Length, verticalDistanceTolerance))
                                    {
                                        // The descriptions state which measure is the value and
                                        // which the limit, depending on whether the overlap is
                                        // longer or shorter than the supported segment.
                                        if (overlapDistance > supportedSegment.Length)
                                        {
                                            AddConditionFailureRange(topMountCondition, ConditionCheckStatus.VerticalSegment, "supported vertical segment", supportedSegment.Length, "vertical overlap", overlapDistance, string.Empty, null, conditionFailure);
                                        }
                                        else if (overlapDistance < supportedSegment.Length)
                                        {
                                            AddConditionFailureRange(topMountCondition, ConditionCheckStatus.VerticalSegment, "vertical overlap", overlapDistance, "supported vertical segment", supportedSegment.Length, string.Empty, null, conditionFailure);
                                        }
                                        else
                                        {
                                            AddConditionFailureRange(topMountCondition, ConditionCheckStatus.VerticalSegment, string.Empty, overlapDistance, string.Empty, null, string.Empty, null, conditionFailure);
                                        }

                                        isCheckOk = false;
                                        success = false;
                                    }
                                }
                                else
                                {
                                    // Segments that do not touch at all are logged with a zero
                                    // value and a describing label.
                                    AddConditionFailureRange(topMountCondition, ConditionCheckStatus.VerticalSegment, "no vertical segment overlap", 0, string.Empty, null, string.Empty, null, conditionFailure);
                                    isCheckOk = false;
                                    success = false;
                                }
                            }

                            // The hanger's overall height must match the distance from the lowest
                            // supported point to the supporting top: a supported bottom of 120 and
                            // a top of 300 require 180.
                            if (isCheckOk && topMountCondition.MathchHangerToSupportedVerticalSegment)
                            {
                                LineSeg2D alternateHangerSegment = new LineSeg2D(new Point2D(connectionCenterX, supportedBackEdgeBottomDepth), new Point2D(connectionCenterX, supportingFrontEdgeDepth));

                                if (!Tolerance.IsNearEqual(hangerDimensionData.OverallHeight, alternateHangerSegment.Length, verticalDistanceTolerance))
                                {
                                    if (hangerDimensionData.OverallHeight > alternateHangerSegment.Length)
                                    {
                                        AddConditionFailureRange(topMountCondition, ConditionCheckStatus.VerticalSegment, "hanger height", hangerDimensionData.OverallHeight, string.Empty, null, "required height", alternateHangerSegment.Length, conditionFailure);
                                    }
                                    else if (hangerDimensionData.OverallHeight < alternateHangerSegment.Length)
                                    {
                                        AddConditionFailureRange(topMountCondition, ConditionCheckStatus.VerticalSegment, "hanger height", hangerDimensionData.OverallHeight, "required height", alternateHangerSegment.Length, string.Empty, null, conditionFailure);
                                    }
                                    else
                                    {
                                        AddConditionFailureRange(topMountCondition, ConditionCheckStatus.VerticalSegment, "hanger height", hangerDimensionData.OverallHeight, string.Empty, null, string.Empty, null, conditionFailure);
                                    }

                                    isCheckOk = false;
                                    success = false;
                                }
                            }
                        }

                        // A tab depth of -1 turns off that side's thickness test; unlike the NA
                        // rules, both sides are tested here.
                        if (topMountCondition.LeftTabDepth != -1 && Tolerance.Compare(supportingConstruct.TotalThickness, topMountCondition.LeftTabDepth, distanceTolerance) < 0)
                        {
                            conditionFailure.FailureRanges.Add(ConditionCheckStatus.Thickness, new DesignFailureLog.FailureRange(supportingConstruct.TotalThickness, topMountCondition.LeftTabDepth));
                            success = false;
                        }

                        if (topMountCondition.RightTabDepth != -1 && Tolerance.Compare(supportingConstruct.TotalThickness, topMountCondition.RightTabDepth, distanceTolerance) < 0)
                        {
                            conditionFailure.FailureRanges.Add(ConditionCheckStatus.Thickness, new DesignFailureLog.FailureRange(supportingConstruct.TotalThickness, topMountCondition.RightTabDepth));
                            success = false;
                        }

                        // Any failure on this path also sets the failure's name and type, whether
                        // or not ranges were logged.
                        if (!success)
                        {
                            SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure);
                        }
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Check hanger material condition.
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="material">Material.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <returns>True if satisfied.</returns>
        internal static bool HangerMaterialConditionCheck(
            HangerCondition hangerCondition,
            string material,
            DesignFailureLog.ConditionFailure conditionFailure)
        {
            // Returns false only for a null condition; the record must be a
            // HangerMaterialCondition.
            bool success = false;

            if (hangerCondition != null)
            {
                success = true;
                HangerMaterialCondition materialCondition = hangerCondition as HangerMaterialCondition;

                // Case-insensitive comparison: "Spruce" and "SPRUCE" match. Any difference sets
                // the failure name with no range.
                if (string.Compare(materialCondition.RequiredMaterial, material, true) != 0)
                {
                    SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure);
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Check hanger vertical web condition.
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="topCentre">Connectors's top position centre.</param>
        /// <param name="construct">Engineered construct.</param>
        /// <param name="options">Hanger design option.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <returns>True if satisfied.</returns>
        internal static bool HangerVerticalWebConditionCheck(
            HangerCondition hangerCondition,
            Point2D topCentre,
            EngineeredConstruct construct,
            HangerDesignOptions options,
            DesignFailureLog.ConditionFailure conditionFailure)
        {
            // success starts false; on the zero-tolerance path it turns true only when a
            // qualifying vertical segment is found.
            bool success = false;

            if (hangerCondition != null)
            {
                // The record must be a HangerVerticalWebCondition; the cast result is used without
                // a null check.
                HangerVerticalWebCondition webCondition = hangerCondition as HangerVerticalWebCondition;
                float distanceTolerance = DesignOptionsHandler.GetDistanceTolerance(options);

                if (Tolerance.IsNearEqual(distanceTolerance, 0))
                {
                    // A window of the required web width is centred on the end of the construct's
                    // top edge, found by stepping the full edge length along its unit direction
                    // from Start.
                    LineSeg3D topEdgeOfConstruct = construct.TopEdge;
                    Vector3D topOfConstructChord = topEdgeOfConstruct.Direction();
                    float lengthOfTopOfConstruct = topOfConstructChord.Length;
                    float webHalfReqlWidth = webCondition.WebRequiredWidth * 0.5f;
                    Vector3D unitVector = topOfConstructChord * (1.0f / lengthOfTopOfConstruct);
                    Point3D left = topEdgeOfConstruct.Start + (unitVector * (lengthOfTopOfConstruct - webHalfReqlWidth));
                    Point3D rite = topEdgeOfConstruct.Start + (unitVector * (lengthOfTopOfConstruct + webHalfReqlWidth));

                    foreach (Ring ring in construct.ObjectProfile)
                    {
                        if (RingUtils.AreSameRing(ring, construct.ElementRing))
                        {
                            continue;
                        }

                        // A ring counts only if it crosses the top edge at two or more points, the
                        // span between the first and last crossing has non-zero length and covers
                        // both window ends. Then any vertical edge of that ring at least the
                        // required web height passes.
                        ArrayList statuses = RingUtils.IntersectWith(ring, topEdgeOfConstruct);
                        if (statuses.Count > 1)
                        {
                            LineSeg3D lineSeg3D = new LineSeg3D((Point3D)statuses[0], (Point3D)statuses[statuses.Count - 1]);
                            if (!Tolerance.IsNearZero(lineSeg3D.Length) && LineSeg3DUtils.IsOn(lineSeg3D, left) && LineSeg3DUtils.IsOn(lineSeg3D, rite))
                            {
                                for (int i = 0; i < ring.SegmentCount(); i++)
                                {
                                    Polygon2D polygon = new Polygon2D
                                    {
                                        (Point2D)ring.Segment(i).Start,
                                        (Point2D)ring.Segment(i).End
                                    };
                                    if (Polygon2DUtils.IsVertical(polygon, 0))
                                    {
                                        if (Point2DUtils.DistanceTo(polygon[0], polygon[1]) >= webCondition.WebRequiredHeight)
                                        {
                                            success = true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (!success)
                    {
                        SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure);
                    }
                }
                else
                {
                    // With a tolerance the 2D path starts passing and inspects elements along the
                    // vertical line through the top centre.
                    success = true;
                    Point2D location = new Point2D(topCentre.X, topCentre.Y);
                    Line line;
                    Lines.CalcLineVert(out line, (float)location.X);
                    // The test point sits one tolerance above the top centre; the depth of a WOP
                    // element containing it becomes bottomChordThickness, or 0 when none does.
                    Point2D testPoint = new Point2D(location.x, location.y + distanceTolerance);
                    float bottomChordThickness = 0;
                    ConstructElement constructWop = null;
                    foreach (ConstructElement element in construct.ElementCollection)
                    {
                        PolyMember mbr = PolyMemberFromRing(element.Ring);
                        if (element.Type == ElementType.WOP && Polygon2DUtils.IsPointInsidePolygon(testPoint, mbr.Polygon))
                        {
                            bottomChordThickness = element.Depth;
                        }

                        // The last TopChord element crossed by the vertical line is kept, and its
                        // ring supplies the height and width tested below.
                        if (element.Type == ElementType.TopChord && LineIntersectPoly(line, mbr.Polygon))
                        {
                            constructWop = element;
                        }
                    }

                    if (constructWop != null)
                    {
                        // The height is the Y extent of that element's ring vertices.
                        float yMax = constructWop.Ring.Vertices.Select(point => point.Y).Max();
                        float yMin = constructWop.Ring.Vertices.Select(point => point.Y).Min();
                        float bottomChordHeight = yMax - yMin;

                        // The usable width is the part of the required-width window, centred on
                        // the location X, that lies within the element's X extent. A width of 40
                        // centred at 100 gives 80 to 120; an element from 90 to 200 leaves 120
                        // minus 90, which is 30, short of 40.
                        float bottomChordReqlWidth = webCondition.WebRequiredWidth * 0.5f;
                        float left = location.X - bottomChordReqlWidth;
                        float right = location.X + bottomChordReqlWidth;

                        float length = constructWop.Ring.Vertices.Select(pt => pt.X).Min();
                        float nLength = constructWop.Ring.Vertices.Select(pt => pt.X).Max();

                        float left1 = length < left ? left : length;
                        float right1 = (nLength < right ? nLength : right) - left1;
                        if (Tolerance.Compare(right1, webCondition.WebRequiredWidth, distanceTolerance) < 0)
                        {
                            conditionFailure.FailureRanges.Add(ConditionCheckStatus.WebThickness, new DesignFailureLog.FailureRange(right1, webCondition.WebRequiredWidth));
                            success = false;
                        }

                        if (Tolerance.Compare(bottomChordHeight, webCondition.WebRequiredHeight, distanceTolerance) < 0)
                        {
                            conditionFailure.FailureRanges.Add(ConditionCheckStatus.VerticalWebHeight, new DesignFailureLog.FailureRange(bottomChordHeight, webCondition.WebRequiredHeight));
                            success = false;
                        }

                        // bottomChordThickness must lie in the bottom chord range; it is 0 when no
                        // WOP element contained the test point.
                        if (!IsMinMaxTestSuccessful(bottomChordThickness, webCondition.BottomChordMinHeight, webCondition.BottomChordMaxHeight, distanceTolerance))
                        {
                            conditionFailure.FailureRanges.Add(ConditionCheckStatus.BottomChordThickness, new DesignFailureLog.FailureRange(bottomChordThickness, webCondition.BottomChordMinHeight, webCondition.BottomChordMaxHeight));
                            success = false;
                        }
                    }
                    else
                    {
                        // No top chord crossed by the vertical line fails the condition.
                        success = false;
                    }

                    if (!success)
                    {
                        SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Check hanger note condition.
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="note">note.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <returns>True if satisfied.</returns>
        internal static bool HangerNoteConditionCheck(HangerCondition hangerCondition, ref string note, DesignFailureLog.ConditionFailure conditionFailure)
        {
            // A present condition always passes and hands back its note text; the record must be a
            // HangerNoteCondition.
            bool success = false;

            if (hangerCondition != null)
            {
                HangerNoteCondition noteCondition = hangerCondition as HangerNoteCondition;
                note = noteCondition.Note;
                success = true;
            }
            else
            {
                SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure);
            }

            return success;
        }

        /// <summary>
        /// Check hanger usage condition.
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="currentConnectionType">Connection type.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <returns>True if satisfied.</returns>
        internal static bool HangerUsageConditionCheck(HangerCondition hangerCondition, ConnectionType currentConnectionType, DesignFailureLog.ConditionFailure conditionFailure)
        {
            // Returns false for a null condition; the record must be a HangerUsageCondition.
            bool success = false;

            if (hangerCondition != null)
            {
                HangerUsageCondition usageCondition = hangerCondition as HangerUsageCondition;

                // Left and Right flags cover IHanger and JHanger: both flags accept either type,
                // Left alone accepts IHanger and Right alone accepts JHanger.
                if (currentConnectionType == ConnectionType.IHanger || currentConnectionType == ConnectionType.JHanger)
                {
                    var checkSide = currentConnectionType == ConnectionType.JHanger;

                    if (((usageCondition.ConnectionTypeUsage.HasFlag(ConnectionTypeUsage.Left)) && (usageCondition.ConnectionTypeUsage.HasFlag(ConnectionTypeUsage.Right))) ||
                        (usageCondition.ConnectionTypeUsage.HasFlag(ConnectionTypeUsage.Left) && !checkSide) ||
                        (usageCondition.ConnectionTypeUsage.HasFlag(ConnectionTypeUsage.Right) && checkSide))
                    {
                        success = true;
                    }
                }
                else if (currentConnectionType == ConnectionType.THanger || currentConnectionType == ConnectionType.LHanger)
                {
                    // THanger needs the Over flag and LHanger the Under flag; any other connection
                    // type fails.
                    if ((usageCondition.ConnectionTypeUsage.HasFlag(ConnectionTypeUsage.Over) && currentConnectionType == ConnectionType.THanger) ||
                        (usageCondition.ConnectionTypeUsage.HasFlag(ConnectionTypeUsage.Under) && currentConnectionType == ConnectionType.LHanger))
                    {
                        success = true;
                    }
                }

                if (!success)
                {
                    SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure);
                }
            }

            return success;
        }

        /// <summary>
        /// Check hanger flush condition.
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="depth">Depth value.</param>
        /// <param name="tolerance">Tolerance.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <returns>True if satisfied.</returns>
        internal static bool HangerFlushConditionCheck(
            HangerCondition hangerCondition,
            float depth,
            float tolerance,
            DesignFailureLog.ConditionFailure conditionFailure)
        {
            // Returns false only for a null condition; the record must be a HangerFlushCondition,
            // and an out-of-range depth logs a Dimension status.
            bool success = false;

            if (hangerCondition != null)
            {
                success = true;
                HangerFlushCondition flushCondition = hangerCondition as HangerFlushCondition;

                if (!IsMinMaxTestSuccessful(depth, flushCondition.MinDepth, flushCondition.MaxDepth, tolerance))
                {
                    AddConditionFailureRange(hangerCondition, ConditionCheckStatus.Dimension, depth, flushCondition.MinDepth, flushCondition.MaxDepth, conditionFailure);
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Check  hanger condition for plate number.
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="platePolygons">platePolygons defined by the search region extents if any are applicable.</param>
        /// <param name="connectionCentrePoint">Connector's centre point.</param>
        /// <param name="connectorHeight">Connector height.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <returns>True if satisfied.</returns>
        internal static bool HangerPlateConditionCheck(
            HangerCondition hangerCondition,
            List<Polygon2D> platePolygons,
            Point2D connectionCentrePoint,
            float connectorHeight,
            DesignFailureLog.ConditionFailure conditionFailure)
        {
            // Returns false for a null condition; the record must be a HangerPlateCondition.
            bool success = false;

            if (hangerCondition != null)
            {
                success = true;
                HangerPlateCondition plateCondition = hangerCondition as HangerPlateCondition;
                // polygonCenterY is the vertical middle of the connector and serves as the mirror
                // line for Y-symmetric plates; centre Y 50 with height 40 gives 70.
                float polygonCenterY = connectionCentrePoint.y + (float)Math.Abs(connectorHeight) * 0.5f;

                // Create the polygon of the detected plate credentials
                Point2D polygonCenter = new Point2D((connectionCentrePoint.x + Convert.ToSingle(plateCondition.CentreX)), (connectionCentrePoint.y + Convert.ToSingle(plateCondition.CentreY)));
                // The plate polygon is centred at the connection centre plus the condition's
                // centre offset: centre (100, 50) with offset (20, 10) gives (120, 60).
                Polygon2D polygon = plateCondition.GetPolygon(polygonCenter);

                // check the polygon against the search regions
                success = CheckPoly(plateCondition, platePolygons, polygon);

                if (success)
                {
                    // Symmetric flags require mirrored copies to pass too: X mirrors the offset
                    // about the connection X, Y mirrors about polygonCenterY, and both flags add
                    // the diagonal copy. Testing stops at the first copy that fails.
                    if (plateCondition.SymmetricX || plateCondition.SymmetricY)
                    {
                        if (success && plateCondition.SymmetricX)
                        {
                            polygonCenter = new Point2D(connectionCentrePoint.x - Convert.ToSingle(plateCondition.CentreX), (connectionCentrePoint.y + Convert.ToSingle(plateCondition.CentreY)));
                            polygon = plateCondition.GetPolygon(polygonCenter);

                            // check the polygon against the search regions
                            success = CheckPoly(plateCondition, platePolygons, polygon);
                        }

                        if (success && plateCondition.SymmetricY)
                        {
                            // Reflects the offset centre about the mirror line: with a mirror line
                            // at 70 and an offset centre Y of 60 the copy sits at 80.
                            polygonCenter = new Point2D((connectionCentrePoint.x + Convert.ToSingle(plateCondition.CentreX)), (2 * polygonCenterY) - (connectionCentrePoint.y + Convert.ToSingle(plateCondition.CentreY)));
                            polygon = plateCondition.GetPolygon(polygonCenter);

                            // check the polygon against the search regions
                            success = CheckPoly(plateCondition, platePolygons, polygon);
                        }

                        if (success && plateCondition.SymmetricX && plateCondition.SymmetricY)
                        {
                            polygonCenter = new Point2D(connectionCentrePoint.x - Convert.ToSingle(plateCondition.CentreX), (2 * polygonCenterY) - (connectionCentrePoint.y + Convert.ToSingle(plateCondition.CentreY)));
                            polygon = plateCondition.GetPolygon(polygonCenter);

                            // check the polygon against the search regions
                            success = CheckPoly(plateCondition, platePolygons, polygon);
                        }
                    }
                }

                if (!success)
                {
                    SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure);
                }
            }

            return success;
        }

        /// <summary>
        /// Check Strap Length Condition.
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="connection">Engineered connection.</param>
        /// <param name="options">Hanger design option.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <returns>True if satisfied.</returns>
        internal static bool HangerStrapLengthConditionCheck(HangerCondition hangerCondition, EngineeredConnection connection, HangerDesignOptions options, DesignFailureLog.ConditionFailure conditionFailure)
        {
            // success stays false for a null condition and when the constructs do not qualify.
            // validStrapStatus marks that a real comparison ran, so only cases without one get the
            // generic failure name at the end.
            bool success = false;

            if (hangerCondition != null)
            {
                bool validStrapStatus = false;
                HangerStrapLengthCondition strapLengthCondition = hangerCondition as HangerStrapLengthCondition;
                // Needs a connection of some type with constructs on both sides.
                if (connection != null && connection.ConnectionType != ConnectionType.None && connection.SupportingConstructs.Count > 0 && connection.SupportedConstructs.Count > 0)
                {
                    float? supportedThickness = null;
                    float? supportedDepth = null;
                    float? supportingThickness = null;
                    float? supportingDepth = null;
                    StrapLengthCheckType strapLengthCheckType = strapLengthCondition.StrapLengthCheckType;

                    // Get supported construct parameters
                    ConnectedConstructType constructType = GetConnectedConstructType(connection.SupportedConstructs);
                    // A side qualifies when its combined construct-type flags are a subset of the
                    // flags the condition allows for that side.
                    var isSupportedApplicable = IsConditionApplicable(strapLengthCondition.ApplicableSupportedConstructType, constructType);
                    if (isSupportedApplicable)
                    {
                        supportedThickness = GetTotalThickness(connection.SupportedConstructs);
                        // For JHanger with MinimiseStrapLength and a stored required strap length,
                        // that length replaces the supported depth; otherwise the deepest
                        // supported construct is used, with walls reduced when a minimum is
                        // checked.
                        supportedDepth = connection.ConnectionType == ConnectionType.JHanger && options != null && options.MinimiseStrapLength && connection.SupportedConstructs.RequiredStrapLength != null
                            ? connection.SupportedConstructs.RequiredStrapLength
                            : GetOverallDepth(connection.SupportedConstructs, strapLengthCheckType == StrapLengthCheckType.MinimumRequired);
                    }

                    // Get supporting construct
                    var supporting = GetConnectedConstructType(connection.SupportingConstructs);
                    // The supporting side is tested the same way and must qualify too, or no
                    // comparison runs.
                    var isSupportingApplicable = IsConditionApplicable(strapLengthCondition.ApplicableSupportingConstructType, supporting);
                    if (isSupportingApplicable)
                    {
                        supportingThickness = GetTotalThickness(connection.SupportingConstructs);
                        supportingDepth = GetOverallDepth(connection.SupportingConstructs, strapLengthCheckType == StrapLengthCheckType.MinimumRequired);
                    }

                    // run requirement only if we have both construct requirements
                    if (isSupportedApplicable && isSupportingApplicable)
                    {
                        float itemParameterValue = default;
                        float totalItemParameterValue = default;
                        // The required value is the sum of multiplier times selected dimension per
                        // item. Codes for supporting depth and supported thickness with
                        // multipliers 2 and 1 on depth 200 and thickness 45 give 445.
                        // ItemMultiplier needs at least as many entries as the codes.
                        for (int i = 0; i < strapLengthCondition.ItemStrapLengthCodes.Count; i++)
                        {
                            itemParameterValue = strapLengthCondition.ItemMultiplier[i] * GetStrapParameterValue(supportedThickness, supportedDepth, supportingThickness, supportingDepth, strapLengthCondition.ItemStrapLengthCodes[i]);
                            totalItemParameterValue += itemParameterValue;
                        }

                        // The total passes through Tolerance.Rounding with 0 digits before
                        // comparison.
                        totalItemParameterValue = (float)Tolerance.Rounding(totalItemParameterValue, 0);

                        // MinimumRequired passes when the strap is at least the total; any other
                        // check type passes when the strap is at most the total.
                        if (strapLengthCheckType == StrapLengthCheckType.MinimumRequired)
                        {
                            if (strapLengthCondition.StrapLength >= totalItemParameterValue)
                            {
                                success = true;
                            }
                            else
                            {
                                // The strap length is logged as the value and the total as the
                                // minimum; the other branch logs the total as the maximum.
                                AddConditionFailureRange(hangerCondition, ConditionCheckStatus.StrapLength, strapLengthCondition.StrapLength, totalItemParameterValue, null, conditionFailure);
                                success = false;
                            }
                        }
                        else
                        {
                            if (strapLengthCondition.StrapLength <= totalItemParameterValue)
                            {
                                success = true;
                            }
                            else
                            {
                                AddConditionFailureRange(hangerCondition, ConditionCheckStatus.StrapLength, strapLengthCondition.StrapLength, null, totalItemParameterValue, conditionFailure);
                                success = false;
                            }
                        }

                        validStrapStatus = true;
                    }
                }

                if (!success && !validStrapStatus)
                {
                    SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure);
                }
            }

            return success;
        }

        /// <summary>
        /// Check Hanger offset condition.
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="connection">Engineered connection.</param>
        /// <param name="options">Hanger design option.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <returns>True if satisfied.</returns>
        internal static bool HangerOffsetConditionCheck(HangerCondition hangerCondition, EngineeredConnection connection, HangerDesignOptions options, DesignFailureLog.ConditionFailure conditionFailure)
        {
            // Starts passing; only IHanger connections with constructs on both sides are tested,
            // and all others pass.
            bool success = false;

            if (hangerCondition != null)
            {
                success = true;
                // The record must be a HangerOffsetCondition; the cast result is used without a
                // null check.
                HangerOffsetCondition hangerOffsetCondition = hangerCondition as HangerOffsetCondition;
                if (connection != null && connection.ConnectionType == ConnectionType.IHanger && connection.SupportingConstructs.Count > 0 && connection.SupportedConstructs.Count > 0)
                {
                    ConstructType supporttingConstructType = ConstructType.Undefined;
                    float? supportedMaximumTopDepth = null;
                    float? supportedMinimumBottomDepth = null;
                    float? supportingMaximumTopDepth = null;
                    float? supportingMinimumBottomDepth = null;
                    float supportedX = 0.0f;
                    float supportingX = 0.0f;
                    float constructThickness = 0.0f;
                    float thicknessRadian;

                    // Across supporting constructs with both connection points, the highest upper
                    // Y and the lowest lower Y are gathered; type and X come from the last such
                    // construct.
                    foreach (EngineeredConstruct supportingConstruct in connection.SupportingConstructs)
                    {
                        bool isUpper = supportingConstruct.UpperConnectionPoint != null;
                        bool isLower = supportingConstruct.LowerConnectionPoint != null;
                        if (isUpper && isLower)
                        {
                            supporttingConstructType = supportingConstruct.ConstructType;
                            supportingMaximumTopDepth = supportingMaximumTopDepth == null ? (supportingConstruct.UpperConnectionPoint?.Y) : Math.Max(supportingMaximumTopDepth.Value, supportingConstruct.UpperConnectionPoint?.Y ?? 0f);
                            supportingMinimumBottomDepth = supportingMinimumBottomDepth == null ? (supportingConstruct.LowerConnectionPoint?.Y) : Math.Min(supportingMinimumBottomDepth.Value, supportingConstruct.LowerConnectionPoint?.Y ?? 0f);
                            supportingX = (supportingConstruct.UpperConnectionPoint?.X) ?? 0.0f;
                        }

                        // Thickness is the element depth divided by the cosine of the slope, taken
                        // from the last supporting construct, with plain depth used when the
                        // cosine is 0: depth 200 at 60 degrees gives 400.
                        thicknessRadian = (float)Math.Cos(Tolerance.DegreesToRadians(supportingConstruct.Slope));
                        constructThickness = supportingConstruct.ElementDepth / (thicknessRadian != 0f ? thicknessRadian : 1f);
                    }

                    // Supported constructs are gathered the same way, with X taken from the lower
                    // connection point.
                    foreach (EngineeredConstruct supportedConstruct in connection.SupportedConstructs)
                    {
                        // Evaluate overlap space
                        bool isUpper = supportedConstruct.UpperConnectionPoint != null;
                        bool isLower = supportedConstruct.LowerConnectionPoint != null;
                        if (isUpper && isLower)
                        {
                            supportedMaximumTopDepth = supportedMaximumTopDepth == null ? (supportedConstruct.UpperConnectionPoint?.Y) : Math.Max(supportedMaximumTopDepth.Value, supportedConstruct.UpperConnectionPoint?.Y ?? 0f);
                            supportedMinimumBottomDepth = supportedMinimumBottomDepth == null ? (supportedConstruct.LowerConnectionPoint?.Y) : Math.Min(supportedMinimumBottomDepth.Value, supportedConstruct.LowerConnectionPoint?.Y ?? 0f);
                            supportedX = (supportedConstruct.LowerConnectionPoint?.X) ?? 0.0f;
                        }
                    }

                    // If either side lacks constructs with both points, no test runs and the
                    // condition passes.
                    if (supportedMaximumTopDepth != null && supportedMinimumBottomDepth != null && supportingMaximumTopDepth != null && supportingMinimumBottomDepth != null)
                    {
                        var supportedPointN = new Point2D(supportedX, supportedMaximumTopDepth.Value);
                        var supportedPintT = new Point2D(supportedX, supportedMinimumBottomDepth.Value);
                        var supportingPointM = new Point2D(supportingX, supportingMaximumTopDepth.Value);
                        var supportingPointB = new Point2D(supportingX, supportingMinimumBottomDepth.Value);
                        double free_edge = 0;

                        // Determine free edge
                        if (supporttingConstructType == ConstructType.Stud)
                        {
                            free_edge = Math.Abs(supportingPointB.Y - supportedPintT.Y);
                        }
                        else
                        {
                            free_edge = Math.Abs(supportingPointM.Y - supportedPointN.Y);
                        }

                        // use free edge percentage
                        var maxFreeEdge = (!hangerOffsetCondition.UseFreeEdgePrecentage) ? hangerOffsetCondition.MaxFreeEdge
                                : constructThickness * hangerOffsetCondition.MaxFreeEdge / 100;
                        // MaxFreeEdge is absolute or, with the percentage flag, a percentage of
                        // the thickness: 10 percent of 400 allows 40.
                        if (free_edge > maxFreeEdge)
                        {
                            success = false;
                        }

                        // Determine overlap
                        var minOverlapTest = (!hangerOffsetCondition.UseOverlapPrecentage) ? hangerOffsetCondition.MinOverlap
                            : constructThickness * hangerOffsetCondition.MinOverlap / 100;
                        // Overlap runs from the higher bottom to the lower of the supporting top
                        // and the supported bottom plus the hanger height. Supporting 100 to 400,
                        // supported bottom 150 and height 200 give min(400, 350) minus 150, which
                        // is 200, tested against the minimum overlap.
                        var maxBottom = Math.Max(supportingPointB.Y, supportedPintT.Y);
                        if (Tolerance.Compare(Math.Abs(Math.Min(supportingPointM.Y, supportedPintT.Y + hangerOffsetCondition.HangerHeight) - maxBottom), minOverlapTest, DesignOptionsHandler.GetDistanceTolerance(options)) < 0)
                        {
                            success = false;
                        }
                    }
                }

                if (!success)
                {
                    SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure);
                }
            }

            return success;
        }

        /// <summary>
        /// Check Hanger End Vertical Setback condition.
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="construct">Engineered construct.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <returns>True if satisfied.</returns>
        internal static bool EndVerticalSetbackConditionCheck(HangerCondition hangerCondition, EngineeredConstruct construct, DesignFailureLog.ConditionFailure conditionFailure)
        {
            // Starts passing; a setback of float.MaxValue means none recorded and passes.
            // IsMinRequired makes SetbackDistance a minimum, otherwise a maximum: for a distance
            // of 50, a setback of 40 fails as a minimum and 60 fails as a maximum.
            bool success = false;

            if (hangerCondition != null)
            {
                success = true;
                HangerEndVerticalSetbackDistanceCondition hangerEVSetBackCondition = hangerCondition as HangerEndVerticalSetbackDistanceCondition;
                if (construct != null)
                {
                    if (construct.EndVerticalSetback < float.MaxValue)
                    {
                        if (hangerEVSetBackCondition.IsMinRequired && hangerEVSetBackCondition.SetbackDistance > construct.EndVerticalSetback)
                        {
                            success = false;
                        }
                        else if (!hangerEVSetBackCondition.IsMinRequired && hangerEVSetBackCondition.SetbackDistance < construct.EndVerticalSetback)
                        {
                            success = false;
                        }
                    }
                }

                if (!success)
                {
                    SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure);
                }
            }

            return success;
        }

        /// <summary>
        /// Check Num CarriedTruss Range Condition.
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="numberOfSupportedTrusses">Number of supported trusses.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <returns>True if satisfied.</returns>
        internal static bool NumCarriedTrussRangeConditionCheck(HangerCondition hangerCondition, int numberOfSupportedTrusses, DesignFailureLog.ConditionFailure conditionFailure)
        {
            // The range is inclusive: three carried trusses pass a range of 1 to 3 and fail a
            // range of 1 to 2. The record must be a HangerNumberOfCarriedTrussRangeCondition.
            bool success = false;

            if (hangerCondition != null)
            {
                HangerNumberOfCarriedTrussRangeCondition hangerNumTrussRangeCondition = hangerCondition as HangerNumberOfCarriedTrussRangeCondition;

                if (hangerNumTrussRangeCondition.MinRequired <= numberOfSupportedTrusses && numberOfSupportedTrusses <= hangerNumTrussRangeCondition.MaxAllowed)
                {
                    success = true;
                }
                else
                {
                    AddConditionFailureRange(hangerCondition, ConditionCheckStatus.SupportedCount, numberOfSupportedTrusses, hangerNumTrussRangeCondition.MinRequired, hangerNumTrussRangeCondition.MaxAllowed, conditionFailure);
                }
            }

            return success;
        }

        /// <summary>
        /// Check Construct Depth Condition.
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="constructDepth">Construct depth.</param>
        /// <param name="isSupporting">True if supporting member.</param>
        /// <param name="options">Hanger design option.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <returns>True if satisfied.</returns>
        internal static bool ConstructDepthConditionCheck(HangerCondition hangerCondition, float constructDepth, bool isSupporting, HangerDesignOptions options, DesignFailureLog.ConditionFailure conditionFailure)
        {
            // The type pattern rejects records of another condition type, which then return false
            // without any logged range.
            bool success = false;
            if (hangerCondition != null && hangerCondition is HangerConstructDepthCondition hangerConstructDepthCondition)
            {
                var distanceTolerance = DesignOptionsHandler.GetDistanceTolerance(options);

                if (IsMinMaxTestSuccessful(constructDepth, hangerConstructDepthCondition.MinConstructDepth, hangerConstructDepthCondition.MaxConstructDepth, distanceTolerance))
                {
                    success = true;
                }
                else
                {
                    AddConditionFailureRange(hangerCondition, ConditionCheckStatus.ConstructDepth, constructDepth, hangerConstructDepthCondition.MinConstructDepth, hangerConstructDepthCondition.MaxConstructDepth, conditionFailure, isSupporting);
                }
            }

            return success;
        }

        /// <summary>
        /// Check Hanger I-joist support Condition.
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="connection">Engineered connection.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <returns>True if satisfied.</returns>
        internal static bool HangerIJoistSupportConditionCheck(
            HangerCondition hangerCondition,
            EngineeredConnection connection,
            DesignFailureLog.ConditionFailure conditionFailure)
        {
            // Passes only when a connection is given and neither side holds an I-joist; any
            // I-joist, or a null connection, sets the failure name.
            bool success = false;

            if (hangerCondition != null)
            {
                if (connection != null && !HasIJoistInConnection(connection))
                {
                    success = true;
                }
                else
                {
                    SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure);
                }
            }

            return success;
        }

        /// <summary>
        /// Test for creating anti-split plate conditions.
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="connection">Engineered connection.</param>
        /// <param name="construct">Engineered construct.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <returns>True if satisfied.</returns>
        internal static bool HangerAntiSplitDesignExtensionConditionCheck(HangerCondition hangerCondition, EngineeredConnection connection, EngineeredConstruct construct, DesignFailureLog.ConditionFailure conditionFailure)
        {
            // Starts passing and fails only for StickBuilt constructs whose hanger critical depth
            // lies below the construct's mid-depth.
            bool success = false;
            if (hangerCondition != null)
            {
                success = true;
                if (connection != null && construct != null)
                {
                    if (construct.MaterialType == DataMaterialType.StickBuilt)
                    {
                        // The record must be a HangerAntiSplitPlateCondition; the cast result is
                        // used without a null check.
                        HangerAntiSplitPlateCondition antiSplitPlateApplicableCondition = hangerCondition as HangerAntiSplitPlateCondition;
                        float angleRadians = Tolerance.DegreesToRadians(construct.Slope);
                        // Thickness is depth divided by the cosine of the slope, with the cosine
                        // held at 0.01 or more so steep slopes stay finite.
                        float constructThickness = construct.ElementDepth / (float)(Math.Max(Math.Cos(angleRadians), 0.01f));
                        float connectionPointY = connection.Centre.Y;
                        // The hanger critical depth is MinCriticalDepth above the connection Y.
                        // Mid-depth defaults to half the thickness above it and is replaced by the
                        // midpoint of the ring crossings when both are found. Crossings at 100 and
                        // 300 give 200; connection Y 100 and MinCriticalDepth 80 reach 180 and
                        // fail.
                        float hangerCriticalDepth = connectionPointY + antiSplitPlateApplicableCondition.MinCriticalDepth;
                        float minCriticalDepth = connectionPointY + (constructThickness / 2.0f);
                        Point2D upperPoint, lowerPoint;
                        if (GetUpperLowerPoints(out upperPoint, out lowerPoint, new Point2D(connection.Centre.X, connection.Centre.Y), construct.ElementRing))
                        {
                            minCriticalDepth = (upperPoint.Y + lowerPoint.Y) / 2.0f;
                        }

                        if (hangerCriticalDepth < minCriticalDepth)
                        {
                            success = false;
                            SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure);
                        }
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Check hanger minimum offset to member end condition.
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="hangerDimensionData">Hanger dimension data.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="construct">The construct.</param>
        /// <param name="conditionFailure">Condition failure info.</param>
        /// <returns>True if satisfied.</returns>
        internal static bool MinimumOffsetToMemberEndConditionCheck(HangerCondition hangerCondition, HangerDimensionData hangerDimensionData, EngineeredConnection connection, EngineeredConstruct construct, DesignFailureLog.ConditionFailure conditionFailure)
        {
            // Passes when the condition does not apply. Once it applies, success starts false, so
            // an empty set of elements to consider fails.
            bool success = false;
            if (hangerCondition != null)
            {
                // initialize
                success = true;

                // get applicable condition
                HangerMinimumOffsetToMemberEndCondition offsetCondition = hangerCondition as HangerMinimumOffsetToMemberEndCondition;
                if (IsMinimumOffsetToMemberEndConditionApplicable(offsetCondition, connection, construct))
                {
                    // initialize
                    success = false;

                    // Elements are chosen by the condition's inclusion method from the side that
                    // holds the construct.
                    ConstructElementCollection elementCollection = GetConstructElementsToBeConsidered(offsetCondition, connection, construct);
                    if (elementCollection != null && elementCollection.Count > 0)
                    {
                        // leftX and rightX become the X bounds across all vertices of non-void
                        // element rings.
                        float? leftX = null;
                        float? rightX = null;

                        // evalute the x bounds of the applicable construct elements
                        foreach (ConstructElement element in elementCollection)
                        {
                            if (element != null)
                            {
                                Ring ring = element.Ring;
                                if (ring != null && !ring.IsVoid)
                                {
                                    foreach (Point3D point in ring.Vertices)
                                    {
                                        leftX = leftX == null ? point.X : Math.Min(leftX.Value, point.X);
                                        rightX = rightX == null ? point.X : Math.Max(rightX.Value, point.X);
                                    }
                                }
                            }
                        }

                        // evgluate the connection point coordinate related to connector orientation
                        Point2D? failLeftPoint = null;
                        Point2D? failRightPoint = null;

                        // get the required minimum offset
                        float minimumOffsetValue = GetMinimumOffsetValue(offsetCondition, hangerDimensionData);

                        // evaluate wheather or not the connection contact point(s) are outside the contrained edges by the required offset
                        if (leftX != null && rightX != null)
                        {
                            // initialize
                            List<Point2D> connectionPoints = GetConnectionContactPoints(offsetCondition.CheckLocation, connection, construct);
                            // Bounds of 0 to 1000 with an offset of 50 accept contact points with
                            // X from 50 to 950, where near-equal counts as inside.
                            success = true;

                            // iterate thru the connection points
                            foreach (Point2D connectionPoint in connectionPoints)
                            {
                                float leftConstraint = leftX.Value + minimumOffsetValue;
                                float rightConstraint = rightX.Value - minimumOffsetValue;
                                bool leftFail = !(Tolerance.IsNearEqual(leftConstraint, connectionPoint.X) || leftConstraint < connectionPoint.X);
                                bool rightFail = !(connectionPoint.X < rightConstraint || Tolerance.IsNearEqual(connectionPoint.X, rightConstraint));
                                // A point failing on the left is not also tested on the right. The
                                // leftmost left failure and the rightmost right failure are kept.
                                if (leftFail)
                                {
                                    if (failLeftPoint != null && failLeftPoint.Value.X < connectionPoint.X)
                                    {
                                        continue;
                                    }

                                    failLeftPoint = connectionPoint;
                                    success = false;
                                }
                                else if (rightFail)
                                {
                                    if (failRightPoint != null && connectionPoint.X < failRightPoint.Value.X)
                                    {
                                        continue;
                                    }

                                    failRightPoint = connectionPoint;
                                    success = false;
                                }
                            }
                        }

                        if (!success)
                        {
                            // The extra offset is the distance from the failing point to its
                            // nearest bound, the larger when both sides fail. A left point at 30
                            // with leftX at 0 logs 30 against the required 50.
                            float? additionalOffset = null;
                            if (failLeftPoint != null || failRightPoint != null)
                            {
                                float? leftAdditionalOffset = null;
                                float? rightAdditionalOffset = null;

                                leftAdditionalOffset = failLeftPoint != null ? Math.Abs(failLeftPoint.Value.X - leftX.Value) : leftAdditionalOffset;
                                rightAdditionalOffset = failRightPoint != null ? Math.Abs(rightX.Value - failRightPoint.Value.X) : rightAdditionalOffset;

                                if (leftAdditionalOffset != null && rightAdditionalOffset != null)
                                {
                                    additionalOffset = Math.Max(leftAdditionalOffset.Value, rightAdditionalOffset.Value);
                                }
                                else if (leftAdditionalOffset != null)
                                {
                                    additionalOffset = leftAdditionalOffset.Value;
                                }
                                else if (rightAdditionalOffset != null)
                                {
                                    additionalOffset = rightAdditionalOffset.Value;
                                }
                            }

                            if (additionalOffset != null)
                            {
                                AddConditionFailureRange(hangerCondition, ConditionCheckStatus.Offset, minimumOffsetValue, null, additionalOffset.Value, conditionFailure);
                            }
                            else
                            {
                                // Reached when no bounds could be found, leaving no range to log.
                                SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure);
                            }
                        }
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Check hanger construct application type condition.
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="connection">Engineered connection.</param>
        /// <param name="construct">Engineered construct.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <returns>True if satisfied.</returns>
        internal static bool HangerConstructApplicationTypeConditionCheck(HangerCondition hangerCondition, EngineeredConnection connection, EngineeredConstruct construct, DesignFailureLog.ConditionFailure conditionFailure)
        {
            // Passes when RunCheck is false or the construct's application type is Undefined.
            // Supporter and supported lists are checked in turn, and a supported result, when
            // present, overwrites the supporter result.
            bool success = false;
            if (hangerCondition != null && hangerCondition is HangerConstructApplicationTypeCondition applicationTypeCondition)
            {
                success = true;
                bool? isSupporting = null;
                List<ApplicationType> allowedTypes = null;
                ApplicationType checkedType = ApplicationType.Undefined;

                if (applicationTypeCondition.RunCheck() && construct.ApplicationType != ApplicationType.Undefined)
                {
                    // check the supporting construct
                    if (applicationTypeCondition.IncludedSupporterTypes != null && applicationTypeCondition.IncludedSupporterTypes.Any())
                    {
                        // The construct itself is used when on that side, else the first construct
                        // there; an I-joist material counts as the IJoist application type.
                        EngineeredConstruct supportingConstruct = connection.SupportingConstructs.Contains(construct) ? construct : connection.SupportingConstructs.First();
                        if (supportingConstruct.MaterialType.HasFlag(DataMaterialType.IJoist))
                        {
                            success = applicationTypeCondition.IncludedSupporterTypes.Contains(ApplicationType.IJoist);
                            checkedType = ApplicationType.IJoist;
                        }
                        else
                        {
                            success = applicationTypeCondition.IncludedSupporterTypes.Contains(supportingConstruct.ApplicationType);
                            checkedType = supportingConstruct.ApplicationType;
                        }

                        allowedTypes = new List<ApplicationType>(applicationTypeCondition.IncludedSupporterTypes);
                        isSupporting = true;
                    }

                    // check the supported construct
                    if (applicationTypeCondition.IncludedSupportedTypes != null && applicationTypeCondition.IncludedSupportedTypes.Any())
                    {
                        EngineeredConstruct supportedConstruct = connection.SupportedConstructs.Contains(construct) ? construct : connection.SupportedConstructs.First();
                        if (supportedConstruct.MaterialType.HasFlag(DataMaterialType.IJoist))
                        {
                            success = applicationTypeCondition.IncludedSupportedTypes.Contains(ApplicationType.IJoist);
                            checkedType = ApplicationType.IJoist;
                        }
                        else
                        {
                            success = applicationTypeCondition.IncludedSupportedTypes.Contains(supportedConstruct.ApplicationType);
                            checkedType = supportedConstruct.ApplicationType;
                        }

                        allowedTypes = new List<ApplicationType>(applicationTypeCondition.IncludedSupportedTypes);
                        isSupporting = false;
                    }
                }

                // The note names the side, the type found and the allowed types, such as
                // "supported construct type Wall, allowed type(s): Joist IJoist".
                if (!success)
                {
                    string constructSide = string.Empty;
                    if (isSupporting.HasValue)
                    {
                        constructSide = isSupporting.Value ? "supporting " : "supported ";
                    }

                    string resultNote = string.Format("{0}construct type {1}", constructSide, checkedType.ToString());
                    if (allowedTypes != null && allowedTypes.Any())
                    {
                        string allowedTypeNames = string.Empty;
                        foreach (ApplicationType allowedType in allowedTypes)
                        {
                            allowedTypeNames = allowedTypeNames + allowedType.ToString() + " ";
                        }

                        resultNote += string.Format(", allowed type(s): {0}", allowedTypeNames.Trim());
                    }

                    SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure, isSupporting, resultNote);
                }
            }

            return success;
        }

        /// <summary>
        /// Gets the points to be evaluated.
        /// </summary>
        /// <param name="checkLocation">The check location.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="construct">The construct.</param>
        /// <returns>A list of relevant points.</returns>
        private static List<Point2D> GetConnectionContactPoints(CheckLocation checkLocation, EngineeredConnection connection, EngineeredConstruct construct)
        {
            // Thickness comes from the opposite side's constructs with skew included; left and
            // right points sit half of it either side: thickness 90 at X 500 gives 455 and 545.
            // None behaves like Centre.
            List<Point2D> points = new List<Point2D>();

            if (connection != null && construct != null)
            {
                // get the construct total thickness because i need to locate the neighboring sides (left and right) of the construct location (TCT)
                float constructTotalThickness = GetTotalThickness(connection.SupportingConstructs.Contains(construct) ? connection.SupportedConstructs : connection.SupportingConstructs, true);
                Point2D constructLocation = construct.ConnectionLocation;

                // check for left location requirement
                if (checkLocation.HasFlag(CheckLocation.Left))
                {
                    // construct the left location
                    Point2D left = new Point2D(constructLocation.X - (constructTotalThickness / 2.0f), constructLocation.Y);
                    points.Add(left);
                }

                // check for right location requirement
                if (checkLocation.HasFlag(CheckLocation.Right))
                {
                    // construct the right location
                    Point2D right = new Point2D(constructLocation.X + (constructTotalThickness / 2.0f), constructLocation.Y);
                    points.Add(right);
                }

                // check for center location requirement or if its the none case
                if (checkLocation.HasFlag(CheckLocation.Centre) || checkLocation == CheckLocation.None)
                {
                    // default to center using location as supplied ... none had been specified
                    points.Add(constructLocation);
                }
            }

            return points;
        }

        /// <summary>
        /// Gets the minimum offset value.
        /// </summary>
        /// <param name="hangerCondition">The condition.</param>
        /// <param name="hangerDimensionData">The dimension data.</param>
        /// <returns>Returns the determined minimum offset value.</returns>
        private static float GetMinimumOffsetValue(HangerMinimumOffsetToMemberEndCondition hangerCondition, HangerDimensionData hangerDimensionData)
        {
            // The base is the condition's fixed value; with dimension data, a listed calculation
            // method replaces it with a hanger dimension, and any other method keeps the fixed
            // value.
            float minimumOffset = 0.0f;

            if (hangerCondition != null)
            {
                minimumOffset = hangerCondition.MinimumOffsetRequired;

                if (hangerDimensionData != null)
                {
                    switch (hangerCondition.OffsetCalculationMethod)
                    {
                        case OffsetCalculationMethod.Width:
                            minimumOffset = hangerDimensionData.OverallWidth;
                            break;
                        case OffsetCalculationMethod.Height:
                            minimumOffset = hangerDimensionData.OverallHeight;
                            break;
                        case OffsetCalculationMethod.Depth:
                            minimumOffset = hangerDimensionData.OverallDepth;
                            break;
                        case OffsetCalculationMethod.LeftFlangeWidth:
                            minimumOffset = hangerDimensionData.LeftFlangeWidth;
                            break;
                        case OffsetCalculationMethod.RightFlangeWidth:
                            minimumOffset = hangerDimensionData.RightFlangeWidth;
                            break;
                        case OffsetCalculationMethod.MaxFlangeWidth:
                            minimumOffset = Math.Max(hangerDimensionData.LeftFlangeWidth, hangerDimensionData.RightFlangeWidth);
                            break;
                    }
                }
            }

            return minimumOffset;
        }

        /// <summary>
        /// Checks whether or not minimum offset condition is applicable.
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="construct">The construct.</param>
        /// <returns>Returns the applicability of the condition check.</returns>
        private static bool IsMinimumOffsetToMemberEndConditionApplicable(HangerMinimumOffsetToMemberEndCondition condition, EngineeredConnection connection, EngineeredConstruct construct)
        {
            // IHanger needs Left or Both usage and JHanger needs Right or Both; any other
            // connection type is never applicable.
            bool isApplicable = false;

            if (condition != null && condition.HasValidData() && connection != null && construct != null)
            {
                // initialize
                bool connectorUsagesAllowed = false;

                // get connection type applicable usages
                if (connection.ConnectionType == ConnectionType.IHanger)
                {
                    connectorUsagesAllowed = condition.ConnectorUsage == ConnectorUsage.Left || condition.ConnectorUsage == ConnectorUsage.Both;
                }
                else if (connection.ConnectionType == ConnectionType.JHanger)
                {
                    connectorUsagesAllowed = condition.ConnectorUsage == ConnectorUsage.Right || condition.ConnectorUsage == ConnectorUsage.Both;
                }

                if (connectorUsagesAllowed)
                {
                    // initialize
                    bool constructTypeAllowed = false;
                    EngineeredConstructCollection applicableConstructs = null;

                    // An Undefined connected construct type on the condition leaves
                    // constructTypeAllowed false, so the condition does not apply.
                    if (condition.ConnectedConstructType != ConnectedConstructType.Undefined)
                    {
                        // initialize
                        ConnectedConstructType constructType = ConnectedConstructType.Undefined;

                        // evaluate applicable construct type
                        if (connection.SupportingConstructs.Contains(construct))
                        {
                            applicableConstructs = connection.SupportingConstructs;
                        }
                        else if (connection.SupportedConstructs.Contains(construct))
                        {
                            applicableConstructs = connection.SupportedConstructs;
                        }

                        // A construct on neither side leaves the type Undefined, and the condition
                        // does not apply.
                        if (applicableConstructs != null)
                        {
                            constructType = GetConnectedConstructType(applicableConstructs);
                        }

                        // check construct type is applicable
                        if (constructType != ConnectedConstructType.Undefined)
                        {
                            constructTypeAllowed = IsConditionApplicable(condition.ConnectedConstructType, constructType);
                        }
                    }

                    // An arrangement of None on the condition matches any construct collection.
                    if (constructTypeAllowed && ContainsElementType(applicableConstructs, condition.ConnectedElementArrangement))
                    {
                        // initialize
                        isApplicable = true;
                    }
                }
            }

            return isApplicable;
        }

        /// <summary>
        /// Gets all the relevant construct elements whether in the supporting or supported that are to be evaluated.
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="construct">The construct.</param>
        /// <returns>Returns the construct collections as supplied.</returns>
        private static ConstructElementCollection GetConstructElementsToBeConsidered(HangerMinimumOffsetToMemberEndCondition condition, EngineeredConnection connection, EngineeredConstruct construct)
        {
            // Gathers elements from every construct on the construct's side, either whole
            // collections or a nearest-first subset.
            ConstructElementCollection collection = new ConstructElementCollection();

            if (condition != null && connection != null && construct != null)
            {
                // get the applicable constucts
                EngineeredConstructCollection constructs = new EngineeredConstructCollection();

                if (connection.SupportingConstructs.Contains(construct))
                {
                    constructs.AddRange(connection.SupportingConstructs);
                }
                else if (connection.SupportedConstructs.Contains(construct))
                {
                    constructs.AddRange(connection.SupportedConstructs);
                }

                // A construct found on neither side is checked alone.
                if (constructs.Count == 0)
                {
                    constructs.Add(construct);
                }

                // iterate thru the constructs available for check
                foreach (EngineeredConstruct value in constructs)
                {
                    // initialize
                    bool result = false;
                    // The whole collection is taken for EntireCollection, for single elements, for
                    // Number when the count is within the limit, or for the offset method when the
                    // depth at the connection X reaches the inclusion depth.
                    if (condition.InclusionMethod == InclusionMethod.EntireCollection || value.ElementCollection.Count == 1)
                    {
                        result = true;
                    }
                    else if (condition.InclusionMethod == InclusionMethod.Number)
                    {
                        result = value.ElementCollection.Count <= condition.InclusionNumber;
                    }
                    else if (condition.InclusionMethod == InclusionMethod.OffsetDistanceFromConnectionVerticalLine)
                    {
                        float measure = value.ElementCollection.GetElementDepthAtX(value.ConnectionLocation.X);
                        result = measure > condition.InclusionDepth || Tolerance.IsNearEqual(measure, condition.InclusionDepth);
                    }

                    // check is the entire collection is to be included or if is a single element
                    if (result)
                    {
                        collection.AddRange(value.ElementCollection);
                    }
                    else if (value.ElementCollection.Count > 1)
                    {
                        // evaluate elements for applicability
                        float maxY = float.MaxValue;
                        // Despite their names, maxY tracks the lowest Y and minY the highest Y of
                        // the element segments at the connection X.
                        float minY = float.MinValue;
                        Point2D connectionPoint = value.ConnectionLocation;
                        Dictionary<LineSeg2D, ConstructElement> lookup = new Dictionary<LineSeg2D, ConstructElement>();

                        // iterate thru construct elements to lay out the coordinates
                        foreach (ConstructElement element in value.ElementCollection)
                        {
                            // Elements with no segment, or a zero-length one, at the connection X
                            // are skipped.
                            LineSeg2D segment2D = element.GetElementSegmentAtX(connectionPoint.X);
                            if (segment2D == null || segment2D.Length <= 0.0f)
                            {
                                continue;
                            }

                            lookup.Add(segment2D, element);
                            maxY = Math.Min(maxY, Math.Min(segment2D.Start.Y, segment2D.End.Y));
                            minY = Math.Max(minY, Math.Max(segment2D.Start.Y, segment2D.End.Y));
                        }

                        // sort the collected data
                        List<LineSeg2D> sortedSegmentCollection = new List<LineSeg2D>(lookup.Keys);
                        // Sorts segments by distance from their midpoint to the connection Y,
                        // nearest first.
                        sortedSegmentCollection.Sort((x, y) =>
                        {
                            return Tolerance.Compare(Math.Abs(((x.Start.Y + x.End.Y) / 2.0f) - connectionPoint.Y), Math.Abs(((y.Start.Y + y.End.Y) / 2.0f) - connectionPoint.Y)); // nearest to the connection first
                        });

                        // evaluate applicability by inclusion method
                        if (condition.InclusionMethod == InclusionMethod.OffsetDistanceFromConnectionVerticalLine)
                        {
                            // If the connection Y is nearer the lowest segment Y, the search line
                            // runs up by InclusionDepth, otherwise down. Elements are taken
                            // nearest first until one no longer touches that line.
                            int directionValue = Math.Abs(connectionPoint.Y - maxY) <= Math.Abs(connectionPoint.Y - minY) ? 1 : -1;
                            LineSeg2D searchLineSegment = new LineSeg2D(connectionPoint, new Point2D(connectionPoint.X, connectionPoint.Y + (directionValue * condition.InclusionDepth)));
                            foreach (LineSeg2D segment2D in sortedSegmentCollection)
                            {
                                // make sure its touching and is within location ... else exit loop
                                if (!LineSeg2DUtils.DoesLsegTouchLseg(searchLineSegment, segment2D, Tolerance.Distance))
                                {
                                    break;
                                }

                                if (lookup.ContainsKey(segment2D))
                                {
                                    collection.Add(lookup[segment2D]);
                                }
                            }
                        }
                        else if (condition.InclusionMethod == InclusionMethod.Number)
                        {
                            // The Number method takes the InclusionNumber nearest elements.
                            for (int i = 0; i < sortedSegmentCollection.Count; i++)
                            {
                                LineSeg2D segment2D = sortedSegmentCollection[i];

                                // make sure inclusion amount is satisfied ... else exit loop
                                if (i >= condition.InclusionNumber)
                                {
                                    break;
                                }

                                if (lookup.ContainsKey(segment2D))
                                {
                                    collection.Add(lookup[segment2D]);
                                }
                            }
                        }
                    }
                }
            }

            return collection;
        }

        /// <summary>
        /// Checks whether or not the required connected element arrangement is within the supplied constructs.
        /// </summary>
        /// <param name="currentConstructs">The present constructs.</param>
        /// <param name="connectedElementArrangement">The required element arrangment to check.</param>
        /// <returns>Returns the requirement check status.</returns>
        private static bool ContainsElementType(EngineeredConstructCollection currentConstructs, ConnectedElementArrangement connectedElementArrangement)
        {
            // A null collection gives false; None matches any collection; otherwise one construct
            // with exactly that arrangement suffices.
            bool containsElementType = false;
            if (currentConstructs != null)
            {
                if (connectedElementArrangement == ConnectedElementArrangement.None)
                {
                    // return true
                    containsElementType = true;
                }
                else
                {
                    // check if the construct's element arrangement is contained
                    foreach (EngineeredConstruct construct in currentConstructs)
                    {
                        if (construct.ConnectedElementArrangement == connectedElementArrangement)
                        {
                            // update the match status
                            containsElementType = true;
                            break;
                        }
                    }
                }
            }

            return containsElementType;
        }

        /// <summary>
        /// Gets connector seat length
        /// </summary>
        /// <param name="ijoistSupportCondition">The condition.</param>
        /// <param name="fixingAttributes">The fixing attributes.</param>
        /// <returns>Returns the connector seat length.</returns>
        private static float GetConnectorSeatLength(HangerIJoistSupportCondition ijoistSupportCondition, FixingAttributeData fixingAttributes)
        {
            // A null condition or a non-positive seat length falls back to the fixing's overall
            // depth, so fixingAttributes must be present.
            var connectorSeatLength = ijoistSupportCondition != null ? ijoistSupportCondition.ConnectorSeatLength : 0.0f;
            if (connectorSeatLength <= 0)
            {
                connectorSeatLength = fixingAttributes.FixingDimensionData.OverallDepth;
            }

            return connectorSeatLength;
        }

        /// <summary>
        /// Setting the fillers and/or stiffeners info for the hanger being applied.
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="database">Hanger database access.</param>
        /// <param name="connection">Engineered connection.</param>
        /// <param name="fixingAttributes">Fixing attributes.</param>
        /// <param name="hangerID">hanger id.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <returns>True if connectors are located based on the joist flange width.</returns>
        internal static bool IsSettingIJoistFillerStiffenerSupportInfoSuccess(
            HangerCondition hangerCondition,
            HangerDataManager database,
            EngineeredConnection connection,
            FixingAttributeData fixingAttributes,
            Guid hangerID,
            DesignFailureLog.ConditionFailure conditionFailure)
        {
            // Returns true with no change when the record is not an I-joist support condition,
            // when connection or database is missing, or when no I-joist is on either side.
            bool success = false;

            if (hangerCondition != null)
            {
                // get applicable condition
                HangerIJoistSupportCondition ijoistSupportCondition = hangerCondition as HangerIJoistSupportCondition;
                bool hasSupportedIJoist = HasSupportedIJoistInConnection(connection);
                bool hasSupportingIJoist = HasSupportingIJoistInConnection(connection);
                bool hasIJoist = hasSupportedIJoist || hasSupportingIJoist;

                if (ijoistSupportCondition == null || connection == null || database == null || !hasIJoist)
                {
                    // Returns early without writing any filler or stiffener flags to the fixing
                    // attributes.
                    return true;
                }
                else if (fixingAttributes == null || hangerID == Guid.Empty)
                {
                    // With an I-joist present, fixing attributes and a hanger id are required;
                    // missing either fails.
                    SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure);
                    return false;
                }

                // initialize
                success = false;

                // run specific mode test
                WebFillerStiffener value = WebFillerStiffener.None;

                // check designmode
                if (ijoistSupportCondition.DesignMode == DesignMode.Avoidable)
                {
                    // Avoidable passes and writes None as the flags.
                    success = true;
                }
                else if (ijoistSupportCondition.DesignMode == DesignMode.Unavoidable)
                {
                    // Unavoidable always fails when an I-joist is present.
                    success = false;
                }
                else if (ijoistSupportCondition.DesignMode == DesignMode.UnavoidableWebFiller)
                {
                    // Web filler mode fails when the supported side has an I-joist; bottom filler
                    // mode when the supporting side has one.
                    success = !hasSupportedIJoist;
                }
                else if (ijoistSupportCondition.DesignMode == DesignMode.UnavoidableBottomFiller)
                {
                    success = !hasSupportingIJoist;
                }
                else if (ijoistSupportCondition.DesignMode == DesignMode.FillersNStiffeners)
                {
                    // The bearing check must pass. Then the first supporting I-joist adds a bottom
                    // filler, plus a backer block above one ply, and the first supported I-joist
                    // adds a web filler.
                    bool needWebStiffener;

                    // check the bearing status
                    success = CheckBearingLength(connection, GetConnectorSeatLength(ijoistSupportCondition, fixingAttributes), out needWebStiffener);

                    if (success)
                    {
                        // check for supporting i-joist and set bottom filler
                        foreach (EngineeredConstruct supportingConstruct in connection.SupportingConstructs)
                        {
                            if (supportingConstruct.MaterialType == DataMaterialType.IJoist)
                            {
                                value |= WebFillerStiffener.SupportingItemBottomFiller;
                                if (supportingConstruct.PlyQuantity > 1)
                                {
                                    value |= WebFillerStiffener.BackerBlock1;
                                }

                                break;
                            }
                        }

                        // check for supported i-joist and set web filler
                        foreach (EngineeredConstruct supportedConstruct in connection.SupportedConstructs)
                        {
                            if (supportedConstruct.MaterialType == DataMaterialType.IJoist)
                            {
                                value |= WebFillerStiffener.SupportedItemWebFiller;
                                break;
                            }
                        }
                    }
                }
                else if (ijoistSupportCondition.DesignMode == DesignMode.AllowByConnectorType)
                {
                    // initialize
                    success = true;

                    // check the supporting i-joist web depth and ply
                    foreach (EngineeredConstruct supportingConstruct in connection.SupportingConstructs)
                    {
                        // evaluate
                        if (supportingConstruct.MaterialType == DataMaterialType.IJoist)
                        {
                            // Only the first supporting I-joist is examined. Webs no deeper than
                            // NoSupportMaxWebDepth need nothing; deeper webs with up to two plies
                            // get a bottom filler, and more plies fail.
                            if (supportingConstruct.ElementWebDepth > ijoistSupportCondition.NoSupportMaxWebDepth)
                            {
                                if (supportingConstruct.PlyQuantity <= 2)
                                {
                                    value |= WebFillerStiffener.SupportingItemBottomFiller;
                                    if (supportingConstruct.PlyQuantity > 1)
                                    {
                                        value |= WebFillerStiffener.BackerBlock1;
                                    }

                                    // evalute support size of joist connector selection as per construct type
                                    int constructIndex = ConnectionDesignHelper.GetFastenerMemberIndex(database, connection, supportingConstruct, fixingAttributes, true);
                                    // The hanger member record is looked up by the fastener member
                                    // index of this supporting construct.
                                    HangerMember hangerMember = database.FindHangerMemberRecord(hangerID, constructIndex, true);
                                    if (hangerMember != null)
                                    {
                                        // check for valid connectors available by evaluation of supporting members affected... bottom or top
                                        int connectorCount = fixingAttributes.SupportingConnectors.Count;

                                        // If there are no connectors then return
                                        if (connectorCount <= 0)
                                        {
                                            // No supporting connectors ends the supporting loop
                                            // early, keeping the flags gathered so far.
                                            break;
                                        }

                                        for (int i = 0; i < connectorCount; i++)
                                        {
                                            Guid fixingConnectorId = fixingAttributes.SupportingConnectors[i];
                                            HangerFixingConnector fixingConnector = database.FindHangerFixingConnectorRecord(fixingConnectorId);

                                            if (fixingConnector == null)
                                            {
                                                continue;
                                            }

                                            HangerConnector connector = database.FindHangerConnectorRecord(fixingConnector.ConnectorId);

                                            // Sanity check
                                            if (connector == null)
                                            {
                                                continue;
                                            }

                                            // initialize
                                            float webSpacingTolerance = (supportingConstruct.ElementThickness - supportingConstruct.ElementWebThickness) / 2.0f;
                                            // The web spacing tolerance is half of element
                                            // thickness minus web thickness. Two plies of 60 with
                                            // a web of 10 give 25: 120 minus 25 plus 50 makes 145.
                                            // A connector no longer than that swaps the bottom
                                            // filler for a web stiffener.
                                            float minimumBetweenPliesGap = 2.0f * webSpacingTolerance;

                                            // check compatibility with joist web size
                                            if ((supportingConstruct.PlyQuantity * supportingConstruct.ElementThickness) - webSpacingTolerance + ((supportingConstruct.PlyQuantity - 1) * minimumBetweenPliesGap) >= connector.Length)
                                            {
                                                // update criteria
                                                if ((value & WebFillerStiffener.SupportingItemBottomFiller) == WebFillerStiffener.SupportingItemBottomFiller)
                                                {
                                                    value &= ~WebFillerStiffener.SupportingItemBottomFiller;
                                                }

                                                value |= WebFillerStiffener.SupportingItemWebStiffener;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    success = false;
                                }
                            }

                            break;
                        }
                    }

                    // check bearing and web stiffener requirements
                    if (success)
                    {
                        // The bearing check runs after the supporting pass; needing web
                        // stiffeners, or the NA check below, adds the supported web filler.
                        bool needWebStiffener;

                        // check the bearing
                        success = CheckBearingLength(connection, GetConnectorSeatLength(ijoistSupportCondition, fixingAttributes), out needWebStiffener);

                        if (success)
                        {
                            // we need to see if bearing length requirement indicates required no web stiffeners
                            if (needWebStiffener)
                            {
                                value |= WebFillerStiffener.SupportedItemWebFiller;
                            }
                            else if ((value & WebFillerStiffener.SupportedItemWebFiller) != WebFillerStiffener.SupportedItemWebFiller)
                            {
                                // final test for "no" vertical stiffener requirements
                                if (NAWebStiffenerCheck(database, connection, fixingAttributes, hangerID))
                                {
                                    value |= WebFillerStiffener.SupportedItemWebFiller;
                                }
                            }
                        }
                    }
                }

                // update hanger required fillers and stiffeners
                if (success)
                {
                    // Flags are written only on success, so a failed check leaves the earlier
                    // flags on the fixing attributes.
                    fixingAttributes.RequiredWebFillersAndStiffeners = value;
                }
                else
                {
                    SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure);
                }
            }

            return success;
        }

        private static bool NAWebStiffenerCheck(HangerDataManager database, EngineeredConnection connection, FixingAttributeData fixingAttributes, Guid hangerID)
        {
            // Outside the NA region no stiffener is required.
            bool requireVerticalStiffener = false;  // default show model stating vertical stiffener is not required.

            if (database.GetDataAccess().GetRegion() != LormeNixRegion.NA)
            {
                return requireVerticalStiffener; //return default value, region is not NA.
            }

            foreach (EngineeredConstruct construct in connection.SupportedConstructs)
            {
                if (construct.MaterialType == DataMaterialType.IJoist)
                {
                    // The gap is the flange depth, or 1.25 inches when unset, less 0.125 inch,
                    // converted to internal units. Any supported I-joist whose depth below that
                    // gap exceeds the hanger's overall height requires the stiffener.
                    float topChordHeight = construct.ElementFlangeDepth > 0 ? construct.ElementFlangeDepth : UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(1.25f, LengthMeasurementUnit.Inch);
                    float tension = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(0.125f, LengthMeasurementUnit.Inch);
                    float gap = topChordHeight - tension;
                    float depth = construct.ElementDepth - gap;
                    if (depth > database.GetHangerOverallHeight(hangerID))
                    {
                        requireVerticalStiffener = true;
                        break;
                    }
                }
            }

            if (!requireVerticalStiffener)
            {
                int connectorCount = 0;
                foreach (Guid connectorId in fixingAttributes.SupportedConnectors)
                {
                    // Connector quantities are summed across the supported connector records; a
                    // total above two requires the stiffener.
                    connectorCount += database.FindHangerFixingConnectorRecord(connectorId).ConnectorQty;
                    if (connectorCount > 2)
                    {
                        requireVerticalStiffener = true;
                        break;
                    }
                }
            }

            return requireVerticalStiffener;
        }

        /// <summary>
        /// Checks whether the required bearing length is met.
        /// </summary>
        /// <param name="connection">Engineered connection.</param>
        /// <param name="connectorSeatLength">The connector length.</param>
        /// <param name="needWebStiffeners">Web stiffeners required</param>
        /// <returns>Operation result.</returns>
        internal static bool CheckBearingLength(EngineeredConnection connection, float connectorSeatLength, out bool needWebStiffeners)
        {
            // A null connection or a non-positive seat length passes with no stiffeners. A seat of
            // 50 against a no-stiffener length of 60 and a stiffener length of 40 passes needing
            // stiffeners.
            bool success = true;
            needWebStiffeners = false;
            if (connection != null && connectorSeatLength > 0)
            {
                foreach (EngineeredConstruct supportedConstruct in connection.SupportedConstructs)
                {
                    // A NaN no-stiffener length counts as not met, as does a seat shorter than it.
                    if (float.IsNaN(supportedConstruct.NoWebStiffenerBearingLength) || connectorSeatLength < supportedConstruct.NoWebStiffenerBearingLength)
                    {
                        if (supportedConstruct.MaterialType == DataMaterialType.IJoist && !float.IsNaN(supportedConstruct.WebStiffenerBearingLength) && supportedConstruct.WebStiffenerBearingLength <= connectorSeatLength)
                        {
                            needWebStiffeners = true;
                        }
                        else
                        {
                            // Fails at the first supported construct that cannot bear even with
                            // stiffeners.
                            success = false;
                            break;
                        }
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Gets required Anti-SplitPlate info from condition.
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="fixingAttributes">Fixing attributes.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <returns>Operation result.</returns>
        internal static bool GetRequiredAntiSplitPlateConditionInformation(HangerCondition hangerCondition, FixingAttributeData fixingAttributes, DesignFailureLog.ConditionFailure conditionFailure)
        {
            // Records of another type pass untouched; otherwise the condition is stored on the
            // fixing attributes, failing only when those are null.
            bool success = true;

            HangerAntiSplitPlateCondition antiSplitPlateCondition = hangerCondition as HangerAntiSplitPlateCondition;
            if (antiSplitPlateCondition != null)
            {
                success = false;

                // update anti split plate requirements
                if (fixingAttributes != null)
                {
                    fixingAttributes.AntiSplitPlateConditionInfo = antiSplitPlateCondition;
                    success = true;
                }
                else
                {
                    SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure);
                }
            }

            return success;
        }

        /// <summary>
        /// Gets individual strap parameter value.
        /// </summary>
        /// <param name="supportedThickness">Supported construct total thickness.</param>
        /// <param name="supportedDepth">Supported construct overall depth.</param>
        /// <param name="supportingThickness">Supporting construct total thickness.</param>
        /// <param name="supportingDepth">Supporting construct overall depth.</param>
        /// <param name="strapLengthCode">Strap length code.</param>
        /// <returns>Individual strap parameter value.</returns>
        private static float GetStrapParameterValue(float? supportedThickness, float? supportedDepth, float? supportingThickness, float? supportingDepth, StrapLengthCode strapLengthCode)
        {
            // Unknown codes or missing values contribute 0 to the strap total.
            float itemParameterValue = 0.0f;
            switch (strapLengthCode)
            {
                case StrapLengthCode.SupportingConstructTotalThickness:
                    if (supportingThickness != null)
                    {
                        itemParameterValue = supportingThickness.Value;
                    }
                    break;

                case StrapLengthCode.SupportingConstructOverallDepth:
                    if (supportingDepth != null)
                    {
                        itemParameterValue = supportingDepth.Value;
                    }
                    break;

                case StrapLengthCode.SupportedConstructTotalThickness:
                    if (supportedThickness != null)
                    {
                        itemParameterValue = supportedThickness.Value;
                    }
                    break;

                case StrapLengthCode.SupportedConstructOverallDepth:
                    if (supportedDepth != null)
                    {
                        itemParameterValue = supportedDepth.Value;
                    }
                    break;
            }

            return itemParameterValue;
        }

        /// <summary>
        /// Determine if the polygon passes muster for the plate condition specified.
        /// </summary>
        /// <param name="condition">Plate condition.</param>
        /// <param name="platePolygons">Plate polygons.</param>
        /// <param name="polygon">Polygon to check.</param>
        /// <returns>True if the polygon satisfies the plate condition.</returns>
        private static bool CheckPoly(HangerPlateCondition condition, List<Polygon2D> platePolygons, Polygon2D polygon)
        {
            // A plate-required condition needs the polygon inside some plate; otherwise it must
            // stay outside all plates. A null condition passes.
            bool result = true;
            if (condition != null)
            {
                if (condition.PlateRequired)
                {
                    result = IsPolygonInsideAPlate(polygon, platePolygons);
                }
                else
                {
                    result = IsPolygonOutsideAllPlates(polygon, platePolygons);
                }
            }

            return result;
        }

        /// <summary>
        /// This functions checks to see if polygon is within any PlatePolygon.
        /// </summary>
        /// <param name="polygon">Polygon of the object needed to be checked..</param>
        /// <param name="platePolygons">Plate Polygon</param>
        /// <returns>Operation result.</returns>
        private static bool IsPolygonInsideAPlate(Polygon2D polygon, List<Polygon2D> platePolygons)
        {
            // All vertices must lie inside the same plate polygon; having no plates gives false.
            bool result = false;

            if (platePolygons != null && platePolygons.Count > 0)
            {
                for (int i = 0; i < platePolygons.Count && !result; i++)
                {
                    result = true;
                    for (int j = 0; j < polygon.Count && result; j++)
                    {
                        if (!Polygon2DUtils.IsPointInPolygon(polygon[j], platePolygons[i]))
                        {
                            result = false;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// This functions checks to see if polygon completely outside any PlatePolygon.
        /// </summary>
        /// <param name="polygon">Polygon of the object needed to be checked..</param>
        /// <param name="platePolygons">Plate Polygon</param>
        /// <returns>Operation result.</returns>
        private static bool IsPolygonOutsideAllPlates(Polygon2D polygon, List<Polygon2D> platePolygons)
        {
            // Having no plates gives true. The same result polygon object is passed to the
            // intersection of every plate.
            bool result = true;
            if (platePolygons != null && platePolygons.Count > 0)
            {
                int i;
                Polygon2D resultIntersectPoly = new Polygon2D();
                for (i = 0; i < platePolygons.Count && result; i++)
                {
                    // A plate counts as overlapping when iIntersectPolygons returns more than 2.
                    if (Polygon2DUtils.iIntersectPolygons(platePolygons[i], polygon, resultIntersectPoly) > 2)
                    {
                        result = false;
                    }
                }
            }

            return result;
        }

        /// <summary> Checks if a line segment is outside of a polygon defined by vertex within an error defined by fTol. </summary>
        /// <param name="fpfpt1"> End point 1 of the line. </param>
        /// <param name="fpfpt2"> End point 2 of the line. </param>
        /// <param name="vertex"> The vertex of the polygon. </param>
        /// <param name="fTol"> Relaxation in error bound. </param>
        /// <returns> true if line segment is completely keeping off the polygon. </returns>
        private static bool IsLsegOutsideOfPoly(Point2D fpfpt1, Point2D fpfpt2, Polygon2D vertex, float fTol)
        {
            // Plan:
            //      1. A check for line segment passing thru the polygon boundary under "tolerance" shift. If it does return false...
            //      2. A check to see if line segment is completely outside of the polygon. Return false otherwise.

            for (int i = 0; i < vertex.Count; i++)
            {
                // The index wraps to 0 so the closing edge from the last vertex back to the first
                // is tested.
                int nextPoint = (i + 1) < vertex.Count ? (i + 1) : 0;

                // Check if the line segment is cutting the polygon boundary within tolerance
                if (LineSeg2DUtils.DoesLsegTouchLseg(fpfpt1, fpfpt2, vertex[i], vertex[nextPoint], fTol))
                {
                    return false;
                }
            }

            // check whether or not the line segment existes the polygon
            if (Polygon2DUtils.IsPointInsidePolygon(fpfpt1, vertex, fTol) || Polygon2DUtils.IsPointInsidePolygon(fpfpt2, vertex, fTol))
            {
                // With no edge touched, an endpoint inside means the whole segment lies inside the
                // polygon.
                return false;
            }

            // exit with true ... non in existence
            return true;
        }

        /// <summary>
        /// Modified ... line intersect polygon.
        /// </summary>
        /// <param name="line">Line to test.</param>
        /// <param name="polygon">Polygon to test.</param>
        /// <returns>True if the line intersects an edge of the polygon.</returns>
        private static bool LineIntersectPoly(Line line, Polygon2D polygon)
        {
            // Stops at the first polygon edge crossed by the infinite line, including the closing
            // edge.
            bool success = false;
            int nextPointIndex;
            Point2D intersctPoint = default;

            for (int currPointIndex = 0; currPointIndex < polygon.Count; currPointIndex++)
            {
                nextPointIndex = (currPointIndex + 1) < polygon.Count ? (currPointIndex + 1) : 0;
                if (Point2DUtils.IntersectLineLseg(out intersctPoint, polygon[currPointIndex], polygon[nextPointIndex], line))
                {
                    success = true;
                    break;
                }
            }

            return success;
        }

        /// <summary>
        /// MbrProfileFromConstruct .. gets the constructs profile.
        /// </summary>
        /// <param name="construct">The construct profile.</param>
        /// <returns>The poly members of the profile.</returns>
        private static List<PolyMember> GetMbrPolyArray(Profile construct)
        {
            // Rings without vertices are skipped, so the list may hold fewer members than the
            // profile has rings.
            List<PolyMember> result = new List<PolyMember>();

            if (construct != null)
            {
                foreach (Ring ring in construct)
                {
                    PolyMember mbr = PolyMemberFromRing(ring);
                    if (mbr != null)
                    {
                        result.Add(mbr);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets a valid poly member structure per given ring.
        /// </summary>
        /// <param name="ring">The ring.</param>
        /// <returns>The poly member, or null if the ring has no vertices.</returns>
        public static PolyMember PolyMemberFromRing(Ring ring)
        {
            // Drops Z and copies vertices in order; an empty ring gives null.
            if (ring.Vertices.Count == 0)
            {
                return null;
            }

            PolyMember mbr = new PolyMember();

            foreach (Point3D pt3d in ring.Vertices)
            {
                Point2D pt = new Point2D(pt3d.X, pt3d.Y);
                mbr.Polygon.Add(pt);
            }

            return mbr;
        }

        #endregion internal methods

        #region Private Methods...

        /// <summary>
        /// Method to check for I-Joist in the Engineered connection.
        /// </summary>
        /// <param name="connection"> The EngineeredConnection Object.</param>
        /// <returns>Operation result.</returns>
        public static bool HasIJoistInConnection(EngineeredConnection connection)
        {
            // Checks the supporting side first, then the supported side.
            return HasSupportingIJoistInConnection(connection) || HasSupportedIJoistInConnection(connection);
        }

        /// <summary>
        /// Method to check for Supporting I-Joist in Engineered connection.
        /// </summary>
        /// <param name="connection">The EngineeredConnection Object.</param>
        /// <returns>Operation result.</returns>
        public static bool HasSupportingIJoistInConnection(EngineeredConnection connection)
        {
            // Material type is matched by equality, not by flag test as elsewhere in this class.
            bool result = false;
            if (connection != null)
            {
                foreach (EngineeredConstruct construct in connection.SupportingConstructs)
                {
                    if (construct.MaterialType == DataMaterialType.IJoist)
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Method to check for Supported I-Joist in Engineered connection.
        /// </summary>
        /// <param name="connection">The EngineeredConnection Object.</param>
        /// <returns>Operation result.</returns>
        public static bool HasSupportedIJoistInConnection(EngineeredConnection connection)
        {
            // Same equality test, applied to the supported side.
            bool result = false;

            if (connection != null)
            {
                foreach (EngineeredConstruct construct in connection.SupportedConstructs)
                {
                    if (construct.MaterialType == DataMaterialType.IJoist)
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// This function gets the upper and lower points the location supplied.
        /// </summary>
        /// <param name="upperPoint">The upper point.</param>
        /// <param name="lowerPoint">The Lower Point.</param>
        /// <param name="location">The location as a given.</param>
        /// <param name="elementRing">The construct's element ring.</param>
        /// <returns>Returns the upper and lower points of the location supplied.</returns>
        private static bool GetUpperLowerPoints(out Point2D upperPoint, out Point2D lowerPoint, Point2D location, Ring elementRing)
        {
            // Outputs default to the location. The result is true when the vertical line through
            // the location crosses the ring at least once, which sets upper and lower together, or
            // when the ring has a single vertex.
            bool value = false;

            upperPoint = new Point2D(location.X, location.Y);
            lowerPoint = new Point2D(location.X, location.Y);

            if (elementRing != null && elementRing.Vertices.Count > 0)
            {
                // initialize
                bool hasUpper, hasLower;
                hasUpper = hasLower = false;

                // initialize upper and lower
                Point2D upperChecker = new Point2D(0.0f, float.MinValue);
                Point2D lowerChecker = new Point2D(0.0f, float.MaxValue);

                // use test location as vertical reference
                Line line2d = Lines.CalcLineVert((float)location.X);

                Point2D previousPoint = new Point2D(elementRing.Vertices[0].X, elementRing.Vertices[0].Y);
                if (elementRing.Vertices.Count > 1)
                {
                    Point2D result = default(Point2D);
                    // j runs up to Count so the closing edge back to the first vertex is included.
                    for (int j = 1; j <= elementRing.Vertices.Count; j++)
                    {
                        int cur = j == elementRing.Vertices.Count ? 0 : j;
                        Point3D cp = elementRing.Vertices[cur];
                        Point2D currentPoint = new Point2D(cp.X, cp.Y);
                        LineSeg2D lineSeg2D = new LineSeg2D(previousPoint, currentPoint);
                        // Crossings are found with half of the 0.02 mm tolerance; the highest and
                        // lowest are kept.
                        if (LineSeg2DUtils.iIntersectLine2(out result, lineSeg2D, line2d, Tolerance.Point02mm* 0.5f) > 0)
                        {
                            if (result.Y > upperChecker.Y)
                            {
                                upperChecker = result;
                                hasUpper = true;
                            }

                            if (result.Y < lowerChecker.Y)
                            {
                                lowerChecker = result;
                                hasLower = true;
                            }
                        }

                        previousPoint = currentPoint;
                    }

                    // exit with properly calculated lower and upper point readjustment
                    value = hasUpper && hasLower;
                    if (hasUpper)
                    {
                        upperPoint = new Point2D(upperChecker.X, upperChecker.Y);
                    }

                    if (hasLower)
                    {
                        lowerPoint = new Point2D(lowerChecker.X, lowerChecker.Y);
                    }
                }
                else
                {
                    upperPoint = new Point2D(previousPoint.X, previousPoint.Y);
                    lowerPoint = new Point2D(previousPoint.X, previousPoint.Y);
                    value = true;
                }
            }

            return value;
        }

        /// <summary>
        /// Set Condition failure
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="conditionFailure">Condition failure info.</param>
        /// <param name="isSupporting">true if is supporting</param>
        /// <param name="resultNote">hanger result note.</param>
        private static void SetConditionFailureTypeNameAndResultNote(HangerCondition hangerCondition, DesignFailureLog.ConditionFailure conditionFailure, bool? isSupporting = null, string resultNote = null)
        {
            // Overwrites the name, type and IsSupporting on each call; the result note changes
            // only when a non-empty one is given.
            if (conditionFailure != null && hangerCondition != null)
            {
                conditionFailure.Name = hangerCondition.Name;
                conditionFailure.ConditionType = hangerCondition.ConditionType;
                conditionFailure.IsSupporting = isSupporting;
                if (!string.IsNullOrEmpty(resultNote))
                {
                    conditionFailure.ResultNote = resultNote;
                }
            }
        }

        /// <summary>
        /// Add condition failure
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="checkStatus">Condition check status.</param>
        /// <param name="value">value.</param>
        /// <param name="minValue">minimum value.</param>
        /// <param name="maxValue">maximum value.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <param name="isSupporting">true if is supporting</param>
        private static void AddConditionFailureRange(
            HangerCondition hangerCondition,
            ConditionCheckStatus checkStatus,
            float value,
            float? minValue,
            float? maxValue,
            DesignFailureLog.ConditionFailure conditionFailure,
            bool? isSupporting = null)
        {
            // Forwards with empty descriptions for the value and both limits.
            AddConditionFailureRange(hangerCondition, checkStatus, string.Empty, value, string.Empty, minValue, string.Empty, maxValue, conditionFailure, isSupporting);
        }

        /// <summary>
        /// Add condition failure
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="checkStatus">Condition check status.</param>
        /// <param name="valueDescription">value description.</param>
        /// <param name="value">value.</param>
        /// <param name="minValueDescription">minimum value description.</param>
        /// <param name="minValue">minimum value.</param>
        /// <param name="maxValueDescription">maximum value description.</param>
        /// <param name="maxValue">maximum value.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <param name="isSupporting">true if is supporting</param>
        private static void AddConditionFailureRange(
            HangerCondition hangerCondition,
            ConditionCheckStatus checkStatus,
            string valueDescription,
            float value,
            string minValueDescription,
            float? minValue,
            string maxValueDescription,
            float? maxValue,
            DesignFailureLog.ConditionFailure conditionFailure,
            bool? isSupporting = null)
        {
            // The name and type are set only if no earlier failure has set them. A status already
            // present keeps its first range.
            if (conditionFailure != null)
            {
                if (conditionFailure.ConditionType == HangerConditionType.Unknown)
                {
                    SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure, isSupporting);
                }

                if (!conditionFailure.FailureRanges.ContainsKey(checkStatus))
                {
                    conditionFailure.FailureRanges.Add(checkStatus, new DesignFailureLog.FailureRange(valueDescription, value, minValueDescription, minValue, maxValueDescription, maxValue));
                }
            }
        }

        /// <summary>
        /// Update Construct Depth Reaction information
        /// </summary>
        /// <param name="hangerCondition">Hanger condition.</param>
        /// <param name="conditionFailure">condition failure info.</param>
        /// <param name="usingReducedConstructDepth">Flag indicates whether we are using reduced construct depth in the critical depth calculation</param>
        /// <param name="constructDepth">The considered member</param>
        /// <param name="isSupporting">true if is supporting</param>
        private static void UpdateConstrcutDepthReductionReactionInformation(
            HangerCondition hangerCondition,
            DesignFailureLog.ConditionFailure conditionFailure,
            bool usingReducedConstructDepth,
            float constructDepth,
            bool? isSupporting = null)
        {
            // Needs ReactionConditionCheckInformation; records the depth and reduced flag even
            // when the check passed.
            if (conditionFailure != null && conditionFailure.ReactionConditionCheckInformation != null)
            {
                if (conditionFailure.ConditionType == HangerConditionType.Unknown)
                {
                    // Set only if its not already set
                    SetConditionFailureTypeNameAndResultNote(hangerCondition, conditionFailure, isSupporting);
                }
                conditionFailure.ReactionConditionCheckInformation.IsUsedConstructDepthReduced = usingReducedConstructDepth;
                conditionFailure.ReactionConditionCheckInformation.UsedConstructDepth = constructDepth;
            }
        }

        /// <summary>
        /// The method gets the connected construct type in a collection.
        /// </summary>
        /// <param name="constructs">Collection of constructs.</param>
        /// <returns>returns the highest order connected construct type.</returns>
        private static ConnectedConstructType GetConnectedConstructType(EngineeredConstructCollection constructs)
        {
            // Flags are combined: a wall and a truss together give Wall plus Truss, and wall takes
            // priority over beam for one construct.
            ConnectedConstructType value = ConnectedConstructType.Undefined;
            if (constructs != null && constructs.Count > 0)
            {
                foreach (EngineeredConstruct construct in constructs)
                {
                    if (construct.IsWall)
                    {
                        value |= ConnectedConstructType.Wall;
                    }
                    else if (construct.IsBeam)
                    {
                        value |= ConnectedConstructType.Beam;
                    }
                    else
                    {
                        value |= ConnectedConstructType.Truss;
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Checks whether a condition is applicable.
        /// </summary>
        /// <param name="conditionConstructType">Condition construct type.</param>
        /// <param name="constructType">Construct type.</param>
        /// <returns>Whether the condition is applicable.</returns>
        private static bool IsConditionApplicable(ConnectedConstructType conditionConstructType, ConnectedConstructType constructType)
        {
            // Applicable when the construct flags are a subset of the condition flags: a condition
            // allowing Wall and Beam accepts Beam, but not Beam with Truss.
            return conditionConstructType == constructType || (conditionConstructType & constructType) == constructType;
        }

        /// <summary>
        /// Gets total thickness from constructs.
        /// </summary>
        /// <param name="constructs">Constructs.</param>
        /// <param name="calculateIncludingSkew">Whether to calculate skewed thickness.</param>
        /// <returns>Total thickness.</returns>
        private static float GetTotalThickness(EngineeredConstructCollection constructs, bool calculateIncludingSkew = false)
        {
            // Sums thicknesses; with skew, each is divided by the sine of the skew unless the skew
            // is 90 degrees: thickness 45 at 30 degrees counts as 90.
            float totalThickness = 0.0f;

            if (constructs != null && constructs.Count > 0)
            {
                foreach (EngineeredConstruct construct in constructs)
                {
                    float normalAngle = Tolerance.RadiansToDegrees((float)(Math.PI / 2.0f));
                    float thickness = construct.TotalThickness;
                    if (calculateIncludingSkew && !Tolerance.IsNearEqual(construct.Skew, normalAngle))
                    {
                        float skewValue = Math.Abs((float)Math.Sin(Tolerance.DegreesToRadians(construct.Skew)));
                        if (skewValue > 0.0f)
                        {
                            thickness = thickness / skewValue;
                        }
                    }

                    totalThickness += thickness;
                }
            }

            return totalThickness;
        }

        /// <summary>
        /// Gets overall depth from constructs.
        /// </summary>
        /// <param name="constructs">Constructs.</param>
        /// <param name="reducedWallDepth">the wall depth without sheathing depth.</param>
        /// <returns>Overall depth.</returns>
        private static float GetOverallDepth(EngineeredConstructCollection constructs, bool reducedWallDepth)
        {
            // Returns the deepest construct; walls use the reduced depth when asked.
            float overallDepth = 0.0f;
            if (constructs != null && constructs.Count > 0)
            {
                foreach (EngineeredConstruct construct in constructs)
                {
                    if (reducedWallDepth && construct.ApplicationType == ApplicationType.Wall)
                    {
                        overallDepth = Math.Max(overallDepth, construct.GetElementDepth(reducedWallDepth));
                    }
                    else
                    {
                        overallDepth = Math.Max(overallDepth, construct.ElementDepth);
                    }
                }
            }

            return overallDepth;
        }

        /// <summary>
        /// Gets total supporting area of all the supporting elements of supporting constructs.
        /// </summary>
        /// <param name="database">Hanger data manager.</param>
        /// <param name="construct">Construct instance.</param>
        /// <param name="hangerPoly">A closed polygon path around the hanger perimeter.</param>
        /// <param name="connectionType">Connection type.</param>
        /// <returns>Total supporting area overlapping the hanger.</returns>
        private static float GetSupportingArea(HangerDataManager database, EngineeredConstruct construct, Polygon2D hangerPoly, ConnectionType connectionType)
        {
            // Null elements and invalid-type elements are skipped; a void or null ring gives an
            // empty polygon.
            float supportingArea = 0.0f;
            IEnumerable<ElementType> invalidTypes = new List<ElementType>();

            if (database != null)
            {
                invalidTypes = database.GetDataAccess().InvalidSupportingElementTypes(connectionType);
            }

            foreach (ConstructElement element in construct.ElementCollection)
            {
                // Skip non supporting element
                if (element == null || invalidTypes.Contains(element.Type))
                {
                    continue;
                }

                // Make supporting element's polygon
                Polygon2D supportingPolygon = new Polygon2D();
                Ring ring = element.Ring;

                if (ring != null && !ring.IsVoid)
                {
                    foreach (Point3D cornerPoint in ring.Vertices)
                    {
                        supportingPolygon.Add(new Point2D(cornerPoint.X, cornerPoint.Y));
                    }
                }

                Polygon2D overlapPolygon = new Polygon2D();
                Polygon2DUtils.iIntersectPolygons(supportingPolygon, hangerPoly, overlapPolygon);

                //  Only add area if overlap area is a valid polygon
                if (overlapPolygon.Count > 2)
                {
                    // Only overlaps with more than two points add area.
                    supportingArea += Polygon2DUtils.CalcArea(overlapPolygon);
                }
            }

            return supportingArea;
        }
        #endregion
    }
}
