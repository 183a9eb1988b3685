/*
 * Turns a member problem's loads into support reactions by choosing one of several routes and
 * writing the results back through AddAnalysisReaction. Analyze is the entry point. It tries, in a
 * fixed order: direct transfer for non-analyzer members, leaving hanging closures alone, reusing
 * stored design reactions, passing loads straight to the supports, the truss design engine, the
 * wall design engine, and last the internal analyzer reached through the adapter object that
 * Startup initializes and Shutdown releases. For the internal analyzer, the member is written as
 * text profile lines and LDG5Load records, and the reaction points that come back are matched to
 * analysis nodes and split over the connections behind each node. Analyzer reactions arrive in
 * inches and pounds and are converted on the way in, while truss design reactions are converted
 * from suite units when they are built. Analyze sets the problem status itself on every route
 * except the wall engine's.
 */
namespace Daldaren.Engineering
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Runtime.ExceptionServices;
    using System.Text;

    using LormeNix.Loading;
    using LormeNix.Foundation.Utilities.Files;
    using LormeNix.ModeledTruss;
    using LormeNix.Settings;

    using Daldaren.ComponentTestHarness;
    using Daldaren.Configuration;
    using Daldaren.Engineering.LoadSmoothing;
    using Daldaren.Geometry;
    using Daldaren.ServiceInterfaces;
    using Daldaren.ServiceInterfaces.Accessory;
    using Daldaren.ServiceInterfaces.Truss;
    using Daldaren.Shared;
    using static Daldaren.Shared.DefaultConstants;
    using Daldaren.Shared.DisplayProperties;
    using Daldaren.Shared.DisplayProperties.Truss;
    using Daldaren.Utilities;

    using TRS_MEMBER_TYPE = global::TRS_MEMBER_TYPE;
    using TrussBuildType = Daldaren.Shared.DisplayProperties.Truss.TrussBuildType;

    /// <summary>
    /// Holds one analyzer adapter for the life of the instance. The public methods start the
    /// adapter, run analyses against member problems and shut it down. The private helpers read
    /// only that adapter, the static tolerances below and the objects passed to them.
    /// </summary>
    public class OIAInterface : ITestHarness
    {
        /// <summary>
        /// Outlooker subtype values tested by ShouldAnalyzeMember. They are compared with ==
        /// against the whole StructureSubTypeFlags value. A member whose flags carry one of these
        /// together with any other bit therefore does not match.
        /// </summary>
        private const long OutlookerBlockingBottomCapFloorJoistOut = 144115188075855872L;
        private const long OutlookerSloped = 33554432L;
        private const long OutlookerBlockingBottomCapFloorJoistTop = 72057594037927936L;

        // Outlooker blocking shorter than this is not sent to the analyzer when it lacks two active supports.
        private static float _minimumMemberLength = UnitsFactory.DefaultInstance.DistanceToInternal(3.5f, Units.LengthUnits.Inches) * 2.0f;
        /// <summary>
        /// Tolerance for every segment overlap and point-on-segment test in this class. It covers
        /// bearing overlap in PopulateReactionInMatchingNode, uncovered stretches in
        /// FindSupportGaps, and load-to-support overlap in PassLoadsDirectlyThrough.
        /// </summary>
        private static float MemberOverlapTolerance = Units.TolTwelveInchToInternal * 0.002f;
        /// <summary>
        /// Typed as object and cast to EngAdap at each use. It stays null when the constructor
        /// cannot create the adapter.
        /// </summary>
        private object analyzerAdapter;

        /// <summary>
        /// Any failure to create the adapter is swallowed, so construction itself never throws. The
        /// finalizer then skips Shutdown because the field is null. Startup reports false, because
        /// its Initialize call on the null field throws inside its try block.
        /// </summary>
        public OIAInterface()
        {
            try
            {
                this.analyzerAdapter = new EngAdap();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Releases the adapter at finalization when one was created. The only condition checked is
        /// that the field is not null.
        /// </summary>
        ~OIAInterface()
        {
            if (this.analyzerAdapter != null)
            {
                this.Shutdown();
            }
        }

        /// <summary>
        /// Initializes the adapter with parameters built for an empty label and the solid problem
        /// type. It returns false instead of throwing when Initialize fails. With outputToTrace,
        /// the debug directory is created first so the analyzer's trace files have somewhere to go;
        /// a failure to create it is ignored and Initialize still runs.
        /// </summary>
        public bool Startup(bool outputToTrace)
        {
            bool success = false;

            // The trace debug files for the analyzer go to the debug directory.
            string path = FileWriter.GetPath(FileWriter.ContentType.Debug);

            EngParameters ep = SetupEngParameters(path, string.Empty);
            ep.SolidOrTruss = EngParameters.ProblemType.ptSolid;

            if (outputToTrace)
            {
                if (!Directory.Exists(path))
                {
                    try
                    {
                        Directory.CreateDirectory(path);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            try
            {
                ((EngAdap)this.analyzerAdapter).Initialize(ep);
                success = true;
            }
            catch
            {
                success = false;
            }

            return success;
        }

        public bool Shutdown()
        {
            ((EngAdap)this.analyzerAdapter).Shutdown();
            return true;
        }

        /// <summary>
        /// Parses a load-case name without regard to case. Any text that Enum.Parse rejects with an
        /// ArgumentException, such as an empty or unknown name, yields Dead. Used to recover the
        /// load type from the keys built in DirectTransferAnalysis.
        /// </summary>
        private LoadCaseComponent ConvertStringToLoadType(string s)
        {
            LoadCaseComponent type = LoadCaseComponent.Dead;

            try
            {
                type = (LoadCaseComponent)Enum.Parse(typeof(LoadCaseComponent), s, true);
            }
            catch (ArgumentException)
            {
            }

            return type;
        }

        /// <summary>
        /// Handles members that are not sent to any analyzer. Each load's point-load value is
        /// summed per load type, and each sum is shared among the active supported connections in
        /// proportion to their connection area, as a point reaction at the middle of each
        /// connection. For example, a positive total of 800 over supports with areas 2 and 6 gives
        /// reactions of 200 and 600.
        /// </summary>
        private void DirectTransferAnalysis(IMemberProblem mp)
        {
            Hashtable loadTable = new Hashtable();

            // Sum the point load values per load case, keeping positive and negative values apart.
            foreach (IDistLoad tmp in mp.GetLoads())
            {
                DistLoad dl = (DistLoad)tmp;

                // The key is a three-letter sign prefix followed by the load type name, so
                // positive and negative values of one type are summed apart. Dead loads always go
                // to the positive key, whatever their sign. A negative non-dead load goes to "neg"
                // plus its type name.
                string positiveOrNegative = "";

                LoadCaseComponent type = dl.TypeOfLoad;

                float loadValue = dl.PointLoadValue;

                if (loadValue >= 0 || type == LoadCaseComponent.Dead)
                {
                    positiveOrNegative = "pos" + type;
                }
                else
                {
                    positiveOrNegative = "neg" + type;
                }

                // Reads the running total for the key, removes the entry and adds the new sum
                // back. The first load of a key is added unchanged.
                if (loadTable.ContainsKey(positiveOrNegative))
                {
                    loadValue = (float)loadTable[positiveOrNegative] + loadValue;
                    loadTable.Remove(positiveOrNegative);
                }

                loadTable.Add(positiveOrNegative, loadValue);
            }

            // Supports are read once and scanned twice: first for the total area, then to place
            // the reactions. Connections that are inactive or not in the Supported role take no
            // part in either pass.
            IMemberConnectionBase[] supports = mp.GetSupports();

            // Sum the connection area of the active supports.
            float supportsArea = 0.0f;
            for (int i = 0; i < supports.GetLength(0); ++i)
            {
                IMemberConnection support = supports[i] as IMemberConnection;

                if (support.Role == MemberRole.Supported && support.Active)
                {
                    supportsArea += support.ConnectionArea;
                }
            }

            // Second pass over the same supports. It applies every summed load type to each active
            // supported connection, so a member with three load types and two such supports gets
            // six reactions.
            for (int i = 0; i < supports.GetLength(0); ++i)
            {
                IMemberConnection support = supports[i] as IMemberConnection;

                if (support.Role == MemberRole.Supported && support.Active)
                {
                    // The reaction sits at the midpoint between the connection's begin and end
                    // points.
                    float supportXLoc = (support.GetBegPoint().X + support.GetEndPoint().X) / 2;
                    float supportYLoc = (support.GetBegPoint().Y + support.GetEndPoint().Y) / 2;

                    foreach (string key in loadTable.Keys)
                    {
                        // Strips the three-character sign prefix to get the load type name back.
                        // The sign needs no separate handling because the summed value already
                        // carries it.
                        string loadType = key.Remove(0, 3);
                        LoadCaseComponent type = this.ConvertStringToLoadType(loadType);

                        // Share of the sum by connection area. The shares of all active supported
                        // connections add up to the full sum.
                        float value = ((float)loadTable[key]) * support.ConnectionArea / supportsArea;

                        // Add a reaction
                        mp.AddAnalysisReaction(supportXLoc, supportYLoc, value, type, support.ConnectingEntityName, support.SupporterGUID);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses one route per call, and only the first route whose test passes runs. The order
        /// is: non-analyzer members get direct transfer; hanging framing closures are left as they
        /// are; tie members with stored design reactions reuse them; fully supported or short
        /// outlooker blocking members pass their loads straight through; trusses set up for the
        /// truss design engine use it; walls use the wall engine; everything else goes to the
        /// internal analyzer. executedAnalysisType stays Daldaren except on the truss and wall
        /// engine routes, where it becomes Load.
        /// </summary>
        public bool Analyze(IMemberProblem mp, IJobPortalEx jobPortal, IAnalysisBehavior analysisBehavior, bool outputToTrace, out AnalysisType executedAnalysisType)
        {
            bool success;

            bool performDesign = false;
            bool performDesignOnWall = false;
            bool statusSetByWallEngine = false;

            executedAnalysisType = AnalysisType.Daldaren;

            if (!mp.IsAnalyzerMember)
            {
                this.DirectTransferAnalysis(mp);
                success = true;
            }
            else if (IsHangingFramingClosureNeedSkipAnalysisAndDesign(mp))
            {
                success = true;
            }
            else if (ShouldUseDesignReactions(mp))
            {
                // Reactions are cleared before each route that adds new ones, so repeated analyses
                // do not pile up reactions. The direct-transfer and hanging-closure routes do not
                // clear them.
                mp.ClearAnalysisReactions();
                this.AddTrussAnalysisReactions(jobPortal, mp);
                success = true;
            }
            else if (this.ShouldPassLoadsThroughDirectly(mp))
            {
                mp.ClearAnalysisReactions();
                this.PassLoadsDirectlyThrough(mp);
                success = true;
            }
            else if (ShouldAnalyzeWithTrussDesignEngine(mp, analysisBehavior, out performDesign))
            {
                mp.ClearAnalysisReactions();
                IModeledTrussFrame mt = (IModeledTrussFrame)mp;
                executedAnalysisType = AnalysisType.Load;
                // performDesign comes from ShouldAnalyzeWithTrussDesignEngine. It decides between
                // a design or validation command and plain load distribution.
                success = this.AnalyzeWithTrussDesignEngine(mt, performDesign, analysisBehavior.TrussMethod);
                ((ITrussProfile)mp.Parent).DesignDataCache.AllUpdatesInCurrentCommand = null; // reset flag
                if (!success)
                {
                    // indicate to truss that reactions inconsistent or non-existent
                    mp.ClearAnalysisReactions();
                }
            }
            else if (mp is IMemberProblemWall)
            {
                // In the Windows services configuration, the wall engine utility can ask to skip a
                // wall. The wall then counts as solved and keeps whatever reactions it already
                // had.
                if (ProgramConfiguration.IsCurrentConfiguration(Configuration.WindowsServices) && WallDesignEngineUtility.ShouldSkipAnalysis(mp))
                {
                    success = true;
                }
                else if (WallDesignEngineUtility.ShouldAnalyzeWithWallDesignEngine(mp, analysisBehavior, ref performDesignOnWall))
                {
                    // The wall engine sets the problem status itself, so the SetStatus call at the
                    // end is skipped for this route. Here success only mirrors the status the
                    // engine left.
                    statusSetByWallEngine = true;
                    mp.ClearAnalysisReactions();
                    executedAnalysisType = AnalysisType.Load;
                    success = this.AnalyzeWithWallDesignEngine(mp as IMemberProblemWall, performDesignOnWall, analysisBehavior.WallMethod, outputToTrace);
                }
                else
                {
                    // A wall the wall engine will not take is left with no reactions and is marked
                    // NotSolved.
                    mp.ClearAnalysisReactions();
                    success = false;
                }
            }
            else
            {
                mp.ClearAnalysisReactions();
                // Members that ShouldAnalyzeMember rejects are marked solved with no reactions
                // rather than sent to the analyzer.
                if (ShouldAnalyzeMember(mp))
                {
                    success = this.AnalyzeWithInternalAnalysisEngine(mp, jobPortal, outputToTrace);
                }
                else
                {
                    success = true;
                }
            }

            if (!statusSetByWallEngine)
            {
                mp.SetStatus(success ? ProblemStatus.Solved : ProblemStatus.NotSolved);
            }

            return success;
        }

        /// <summary>
        /// Runs a full design only when design was requested and the wall method is Integrated;
        /// otherwise it runs analysis only. Success is read back from the status the wall utility
        /// left on the problem, not from a return value.
        /// </summary>
        private bool AnalyzeWithWallDesignEngine(IMemberProblemWall mpW, bool performDesign, AnalysisType wallMethod, bool outputToTrace)
        {
            if (performDesign && wallMethod == AnalysisType.Integrated)
            {
                WallDesignEngineUtility.Design(mpW, outputToTrace);
            }
            else
            {
                WallDesignEngineUtility.Analyze(mpW, outputToTrace);
            }

            if (mpW.Status == ProblemStatus.Solved)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Decides whether the truss design engine handles the member and, through includeDesign,
        /// whether it designs or validates rather than only distributing load. Every true result
        /// also needs the command that will be used to exist and report CanExecute, so a missing
        /// command sends the member on to the later routes in Analyze. Daldaren and any other
        /// method value return false.
        /// </summary>
        private static bool ShouldAnalyzeWithTrussDesignEngine(IMemberProblem mp, IAnalysisBehavior analysisBehavior, out bool includeDesign)
        {
            AnalysisType trussDesignMethod = analysisBehavior.TrussMethod;

            switch (trussDesignMethod)
            {
                // Load method: distribution only, for modeled trusses that ShouldAnalyzeMember
                // accepts.
                case AnalysisType.Load:
                    includeDesign = false;

                    if (!ShouldAnalyzeMember(mp))
                    {
                        return false;
                    }

                    return mp is IModeledTruss && TrussDesignEngineUtility.Commands.LoadDistributionCommand != null && TrussDesignEngineUtility.Commands.LoadDistributionCommand.CanExecute();
                case AnalysisType.Integrated:
                case AnalysisType.Validate:
                    // True when the member is a truss problem that has not been designed or is in
                    // the error state. Only such members can be held back to distribution when
                    // design is limited to a selection set. Members that are not
                    // IMemberProblemTruss give false.
                    bool loadDistribOnly = mp is IMemberProblemTruss mPTruss &&
                                           (mPTruss.TrussDesignData.TrussDesignState == TrussDesignStates.NotDesigned || mPTruss.TrussDesignData.TrussDesignState == TrussDesignStates.ErrorState);

                    if (mp is IModeledTruss modeledTruss)
                    {
                        // Under Integrated or Validate, a modeled truss that is not set for design
                        // is not handled by the engine at all.
                        if (!mp.IsSetForDesign)
                        {
                            includeDesign = false;
                            return false;
                        }

                        bool force = false;

                        // Only in the Windows services configuration can the distribution
                        // command's ForceDesign override the selection-set limit below.
                        if (ProgramConfiguration.IsCurrentConfiguration(Configuration.WindowsServices))
                        {
                            var cmd = TrussDesignEngineUtility.Commands.LoadDistributionCommand;

                            force = cmd != null && cmd.CanExecute() && cmd.ForceDesign(modeledTruss);
                        }

                        // Falls back to distribution only when all four conditions hold: design is
                        // limited to a selection set, the parent is not in that set, the truss is
                        // undesigned or in error, and no design is forced. For example, an
                        // undesigned truss outside the set in a desktop run gets distribution
                        // only. The same truss, once designed, gets full design or validation.
                        if (analysisBehavior.LimitDesignToSelectionSet && !analysisBehavior.DesignSelectionSet.Contains(mp.Parent) && loadDistribOnly && !force)
                        {
                            includeDesign = false;
                            return TrussDesignEngineUtility.Commands.LoadDistributionCommand != null && TrussDesignEngineUtility.Commands.LoadDistributionCommand.CanExecute();
                        }
                        else
                        {
                            includeDesign = true;
                            // Integrated reaches the design command here; Validate reaches the
                            // validation command.
                            if (analysisBehavior.TrussMethod == AnalysisType.Integrated)
                            {
                                return TrussDesignEngineUtility.Commands.IntegratedDesignCommand != null && TrussDesignEngineUtility.Commands.IntegratedDesignCommand.CanExecute();
                            }
                            else
                            {
                                return TrussDesignEngineUtility.Commands.IntegratedValidationCommand != null && TrussDesignEngineUtility.Commands.IntegratedValidationCommand.CanExecute();
                            }
                        }
                    }

                    // Under these methods, members that are not modeled trusses are never handled
                    // by the engine.
                    includeDesign = false;
                    return false;
                case AnalysisType.Daldaren:
                default:
                    includeDesign = false;
                    return false;
            }
        }

        /// <summary>
        /// Runs the design, validation or distribution command on the frame. Only on success does
        /// it copy the engine's reactions onto the problem through
        /// PopulateReactionsFromTrussDesign. A frame with no TrussDesign fails at once, and a
        /// successful design or validation also queues a reset notification on the truss profile's
        /// design cache. When no branch applies, for example distribution with no executable
        /// command, success stays false.
        /// </summary>
        private bool AnalyzeWithTrussDesignEngine(IModeledTrussFrame modeledTrussFrame, bool performDesign, AnalysisType trussMethod)
        {
            bool success = false;
            if (modeledTrussFrame.TrussDesign == null)
            {
                success = false;
            }
            else if (performDesign && trussMethod == AnalysisType.Integrated)
            {
                success = TrussDesignEngineUtility.Commands.IntegratedDesignCommand.Execute(modeledTrussFrame);
                if (success)
                {
                    modeledTrussFrame.TrussProfile().DesignDataCache.AddResetDesignEntityNotification(modeledTrussFrame.TrussProfile());
                }
            }
            else if (performDesign && trussMethod == AnalysisType.Validate)
            {
                success = TrussDesignEngineUtility.Commands.IntegratedValidationCommand.Execute(modeledTrussFrame);
                if (success)
                {
                    modeledTrussFrame.TrussProfile().DesignDataCache.AddResetDesignEntityNotification(modeledTrussFrame.TrussProfile());
                }
            }
            else if (TrussDesignEngineUtility.Commands.LoadDistributionCommand != null && TrussDesignEngineUtility.Commands.LoadDistributionCommand.CanExecute())
            {
                success = TrussDesignEngineUtility.Commands.LoadDistributionCommand.Execute(modeledTrussFrame);
            }

            // The overall result is the population result. A command that succeeds but yields
            // reactions that cannot all be matched to nodes still reports failure, and so does a
            // frame that is not an IMemberProblem.
            return success ? (modeledTrussFrame is IMemberProblem ? this.PopulateReactionsFromTrussDesign(modeledTrussFrame as IMemberProblem) : false) : false;
        }

        /// <summary>
        /// Sets up the engineering parameters for a member problem.
        /// </summary>
        /// <param name="mp">Member Problem to be analyzed</param>
        /// <param name="outputToTrace">Output to trace flag</param>
        /// <returns>
        /// The setup Engineering Adapter parameters.
        /// </returns>
        private static EngParameters SetupEngParameters(IMemberProblem mp, bool outputToTrace)
        {
            // Debug files for this member go to the same debug directory that Startup uses.
            string path = FileWriter.GetPath(FileWriter.ContentType.Debug);
            // The debug label is the member label without spaces, with invalid file-name
            // characters replaced by X, or an underscore when the label is empty. The design tag
            // is then added in parentheses when there is one. For example, label "B 12" with tag
            // "T1" gives "B12 (T1)".
            string label = mp.Label;

            label = label.Replace(" ", "");                 // get rid of spaces
            if (label != null && label != "")
            {
                label = FileHelper.ReplaceInvalidFileNameChars(label, 'X');    // make it a valid file name
            }
            else
            {
                label = "_";
            }

            if (mp.DesignTag != null && !mp.DesignTag.Equals(string.Empty))
            {
                label = label + " (" + mp.DesignTag + ")";
            }

            // ptSolid is only a starting value here; AnalyzeWithInternalAnalysisEngine overwrites
            // SolidOrTruss with the problem type the payload chose.
            EngParameters ep = SetupEngParameters(path, label);
            ep.SolidOrTruss = EngParameters.ProblemType.ptSolid;
            ep.bDebugOn = outputToTrace;

            if (outputToTrace)
            {
                if (!Directory.Exists(path))
                {
                    try
                    {
                        Directory.CreateDirectory(path);
                    }
#pragma warning disable TS004 // Empty catch blocks or catch blocks containing only comments must not be allowed
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
#pragma warning restore TS004
                }
            }

            return ep;
        }

        /// <summary> Gets the internal analyzer payload. </summary> <param name="mp">
        /// The mp. </param> <param name="outputToTrace"> The output to trace. </param> <param
        /// name="profile"> [out] The profile. </param> <param name="loading"> [out] The
        /// loading. </param> <param name="problemType"> [out] The problem type. </param>
        private bool GetInternalAnalyzerPayload(IMemberProblem mp, IJobPortalEx jobPortal, bool outputToTrace, out List<string> profile, out List<LDG5Load> loading, out EngParameters.ProblemType problemType)
        {
            // Picks the profile writer, the loading and the solid or truss problem type by member
            // type. For any type not listed, it returns false with null lists, which
            // AnalyzeWithInternalAnalysisEngine treats as nothing to analyze. The smoothable-load
            // limit from the job's design preferences goes to the loading only for the listed
            // solid types; both tie types pass NaN there instead.
            float maximumAllowableSmoothableLoad = ((ILoadSmootherPreferences)jobPortal.Job.EngineeringSetup.DesignPreferences).MaxAllowableSmoothableLoad;

            switch (mp.TypeOfMember)
            {
                case MemberProblemType.RoofRsCantileverTie:
                {
                    // Cantilever ties under a closure roof vertical, truss block or closure
                    // primary rafter are profiled as solids. Other cantilever ties go through the
                    // truss interface, and the profile is null when the problem does not implement
                    // IMemberProblemTrussEx.
                    if (HasSolidParentEntity(mp))
                    {
                        profile = GetOFSAnalyzerProfile(mp, outputToTrace, maximumAllowableSmoothableLoad, jobPortal);
                    }
                    else
                    {
                        profile = mp is IMemberProblemTrussEx trussEx ? trussEx.GetOFSAnalyzerProfile(outputToTrace) : null;
                    }

                    loading = GetOFSAnalyzerLoading(mp, float.NaN);

                    // The analyzer treats the problem as a solid for a roof rafter parent or a
                    // solid parent, and as a truss otherwise.
                    if ((mp.Parent is IRoofTrussBase rtb && rtb.IsRoofRafter()) || HasSolidParentEntity(mp))
                    {
                        problemType = EngParameters.ProblemType.ptSolid;
                    }
                    else
                    {
                        problemType = EngParameters.ProblemType.ptTruss;
                    }

                    return true;
                }

                case MemberProblemType.RoofRsTie:
                {
                    // Plain ties always use the truss profile and the truss problem type.
                    profile = mp is IMemberProblemTrussEx trussEx ? trussEx.GetOFSAnalyzerProfile(outputToTrace) : null;

                    loading = GetOFSAnalyzerLoading(mp, float.NaN);

                    problemType = EngParameters.ProblemType.ptTruss;

                    return true;
                }

                case MemberProblemType.FloorJoist:
                case MemberProblemType.RoofJack:
                case MemberProblemType.FloorJoistTop:
                case MemberProblemType.FloorJoistBottom:
                case MemberProblemType.RoofBlock:
                case MemberProblemType.FloorJoistCantilever:
                case MemberProblemType.FloorJoistCantileverTop:
                case MemberProblemType.FloorJoistCantileverBottom:
                case MemberProblemType.RigidFrameEnd:
                case MemberProblemType.RigidFrameMid:
                case MemberProblemType.FloorRsSeat:
                case MemberProblemType.RoofBlocking:
                case MemberProblemType.CrossOverUnsupported:
                {
                    profile = GetOFSAnalyzerProfile(mp, outputToTrace, maximumAllowableSmoothableLoad, jobPortal);

                    loading = GetOFSAnalyzerLoading(mp, maximumAllowableSmoothableLoad);

                    problemType = EngParameters.ProblemType.ptSolid;

                    return true;
                }

                default:
                    profile = null;
                    loading = null;

                    problemType = EngParameters.ProblemType.ptSolid;

                    return false;
            }
        }

        /// <summary>
        /// True for exactly three parent structure types: closure roof vertical, truss block and
        /// closure primary rafter. The payload code treats these as solid members.
        /// </summary>
        private static bool HasSolidParentEntity(IMemberProblem mp)
        {
            StructuralType stype = (mp.Parent as IStructural).StructureType;

            if (stype == StructuralType.TrussClosureRoofVertical || stype == StructuralType.TrussBlock || stype == StructuralType.TrussClosurePrimaryRafter)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether [should use design reactions].
        /// </summary>
        /// <param name="mp">The mp.</param>
        /// <returns>
        ///   <c>true</c> if [should use design reactions] [the specified mp]; otherwise, <c>false</c>.
        /// </returns>
        private static bool ShouldUseDesignReactions(IMemberProblem mp)
        {
            // Stored design reactions are reused only for the two tie member types, only when at
            // least one exists, and not while the design state asks for design reactions to be
            // provided.
            if ((mp.TypeOfMember == MemberProblemType.RoofRsTie || mp.TypeOfMember == MemberProblemType.RoofRsCantileverTie)
                && mp is IMemberProblemTrussEx trussEx
                && trussEx.DesignReactions.Length > 0
                && trussEx.TrussDesignState != TrussDesignStates.ProvideDesignReactions)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether [should pass loads through directly] [the specified mp].
        /// </summary>
        /// <param name="mp">The mp.</param>
        /// <returns>
        ///   <c>true</c> if [should pass loads through directly] [the specified mp]; otherwise, <c>false</c>.
        /// </returns>
        private bool ShouldPassLoadsThroughDirectly(IMemberProblem mp)
        {
            // Two kinds of member skip analysis and hand their loads straight to the supports: a
            // horizontal solid that reports itself fully supported, and a member that
            // IsMemberProblematicForDefaultDaldarenAnalyzer flags.
            if (mp is IMemberProblemHorizontalSolid mphs &&
                mphs.MemberFullySupported())
            {
                return true;
            }

            if (IsMemberProblematicForDefaultDaldarenAnalyzer(mp))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether [is member problematic for the default daldaren analyzer] [the specified member problem].
        /// </summary>
        /// <param name="mp">The mp.</param>
        /// <returns>
        ///   <c>true</c> if [is member problematic for the default daldaren analyzer] [the specified member problem]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsMemberProblematicForDefaultDaldarenAnalyzer(IMemberProblem mp)
        {
            // Only outlooker blocking is ever flagged. The parent must be blocking and sit in a
            // roof accessory container marked as outlooker blocking. The member must also be
            // shorter than the minimum of twice 3.5 inches, that is 7 inches, and have fewer than
            // two active supported connections. For example, a 5-inch block with one active
            // support is flagged, and the same block with two is not.
            if (mp.Parent is IStructural str)
            {
                if (str.IsBlocking())
                {
                    if (str.Parent is IRoofAccessoryContainerEntity conForStr && conForStr.Properties.IsOutlookersBlocking)
                    {
                        // short outlooker blocking without two active supports cannot be analyzed
                        if (mp.CutLength.IsLessThan(_minimumMemberLength, Units.ToleranceDistance))
                        {
                            int countActiveSupports = mp.GetSupports().Where(support => support.Active && support.Role == MemberRole.Supported).Count();
                            if (countActiveSupports < 2)
                            {
                                return true;
                            }

                            return false;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Analyzes the with internal analysis engine.
        /// </summary>
        /// <param name="mp">The mp.</param>
        /// <param name="outputToTrace">if set to <c>true</c> [output to trace].</param>
        /// <returns>
        ///   <c>true</c> if succeeded for populating reactions in solid members.
        /// </returns>
        [HandleProcessCorruptedStateExceptions]
        private bool AnalyzeWithInternalAnalysisEngine(IMemberProblem mp, IJobPortalEx jobPortal, bool outputToTrace)
        {
            // Skipped members, and members with no payload or no loads, count as solved with no
            // reactions; Analyze has already cleared their reactions.
            if (NeedSkipAnalysisWithInternalAnalysisEngine(mp))
            {
                return true;
            }

            if (!this.GetInternalAnalyzerPayload(mp, jobPortal, outputToTrace, out List<string> profile, out List<LDG5Load> loading, out EngParameters.ProblemType ptype) || loading.Count == 0)
            {
                return true;
            }

            // Flag to return the analysis status. This flag is used as an alternative for calling
            // mp.SetStatus directly as it will be over ridden in the calling method.
            bool result = false;

            EngParameters ep = SetupEngParameters(mp, outputToTrace);
            // The solid or truss type from the payload replaces the default set in
            // SetupEngParameters.
            ep.SolidOrTruss = ptype;

            // Set when the analysis is considered failed.
            bool status = false;

            // After any exception, status is true, so PopulateReactions never receives this list
            // in that case.
            ArrayList reactions = null;
            try
            {
                // Trigger debug file writing...
                if (ep.bDebugOn)
                {
                    // The profile and loading are written before the job is submitted, so a copy
                    // is on disk whatever SubmitJob does.
                    this.WriteDebugFiles(ep, profile, loading, string.Empty);
                }

                // SubmitJob fills the reactions list passed to it.
                reactions = new ArrayList();
                ArrayList debugData = new ArrayList();
                ((EngAdap)this.analyzerAdapter).SubmitJob(profile, loading, ep, reactions, debugData);

                if (reactions == null)
                {
                    status = true;
                }
                else
                {
                    // detect a crash that does not throw an exception in managed code:
                    // absurd magnitudes or all zero results
                    float mag = 0.0f;

                    // Any single bearing load above 1,000,000 in either field marks the run as
                    // failed. Otherwise all magnitudes are summed, so a run that returns only
                    // zeros, or no reaction points at all, also fails. For example, loads of -400
                    // and 0 sum to 400 and pass.
                    foreach (ReactionPoint rp in reactions)
                    {
                        foreach (ReactionLoad rl in rp.bearingLoads)
                        {
                            if (Math.Abs(rl.fYmaxNeg) > 1000000 || Math.Abs(rl.fYmaxPos) > 1000000)
                            {
                                status = true;
                                break;
                            }

                            mag += Math.Abs(rl.fYmaxNeg);     // sum all the magnitudes
                            mag += Math.Abs(rl.fYmaxPos);
                        }

                        if (status)
                        {
                            break;                             // break out of outer foreach if magnitude to high
                        }
                    }

                    if (mag < 0.001f)
                    {
                        status = true;                         // react values cannot all be zero
                    }
                }

                // A failed run writes a second copy of the inputs with the OIA_ERROR_ prefix when
                // tracing is on. It returns false without touching the problem's reactions.
                if (status)
                {
                    if (outputToTrace)
                    {
                        this.WriteDebugFiles(ep, profile, loading, "OIA_ERROR_");
                    }
                }
                else
                {
                    result = true;
                }
            }
            catch
            {
                // HandleProcessCorruptedStateExceptions lets this bare catch also receive
                // corrupted-state exceptions, such as access violations raised in native code.
                // Those end as a failed analysis too, with OIA_ABEND_ debug files when tracing is
                // on.
                status = true;

                // Write debug files
                if (outputToTrace)
                {
                    this.WriteDebugFiles(ep, profile, loading, "OIA_ABEND_");
                }
            }

            if (!status)
            {
                // Only a run that passed the checks reaches node matching, and the matching result
                // becomes the method's result.
                result = this.PopulateReactions(mp, reactions, jobPortal);
            }

            return result;
        }

        /// <summary>
        /// Maps each cut member type to the truss member type with the same suffix. Any value not
        /// listed falls back to STUB_TOP_B, the same result as the last listed case.
        /// </summary>
        private static TRS_MEMBER_TYPE ConvertCutMemberType(OIACutMember.OIA_MEMBER_TYPE memberType)
        {
            switch (memberType)
            {
                case OIACutMember.OIA_MEMBER_TYPE.OIA_LHV: return TRS_MEMBER_TYPE.LHV;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_LHV_PC: return TRS_MEMBER_TYPE.LHV_PC;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_LHV_SC: return TRS_MEMBER_TYPE.LHV_SC;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_LHV_CSPK_EXT: return TRS_MEMBER_TYPE.LHV_CSPK_EXT;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_LHV_CSPK_INT: return TRS_MEMBER_TYPE.LHV_CSPK_INT;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_LSTUD: return TRS_MEMBER_TYPE.LSTUD;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_RHV: return TRS_MEMBER_TYPE.RHV;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_RHV_PC: return TRS_MEMBER_TYPE.RHV_PC;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_RHV_SC: return TRS_MEMBER_TYPE.RHV_SC;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_RHV_CSPK_EXT: return TRS_MEMBER_TYPE.RHV_CSPK_EXT;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_RHV_CSPK_INT: return TRS_MEMBER_TYPE.RHV_CSPK_INT;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_RSTUD: return TRS_MEMBER_TYPE.RSTUD;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_LHJ: return TRS_MEMBER_TYPE.LHJ;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_LHJ_ANGLED: return TRS_MEMBER_TYPE.LHJ_ANGLED;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_LHJ_N: return TRS_MEMBER_TYPE.LHJ_N;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_LHJ_S: return TRS_MEMBER_TYPE.LHJ_S;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_JACK: return TRS_MEMBER_TYPE.JACK;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_RHJ: return TRS_MEMBER_TYPE.RHJ;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_RHJ_ANGLED: return TRS_MEMBER_TYPE.RHJ_ANGLED;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_RHJ_N: return TRS_MEMBER_TYPE.RHJ_N;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_RHJ_S: return TRS_MEMBER_TYPE.RHJ_S;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_BLOCK: return TRS_MEMBER_TYPE.BLOCK;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_BLOCK_1: return TRS_MEMBER_TYPE.BLOCK_1;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_BLOCK_2: return TRS_MEMBER_TYPE.BLOCK_2;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_BLOCK_3: return TRS_MEMBER_TYPE.BLOCK_3;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_BLOCK_ANGLED_1: return TRS_MEMBER_TYPE.BLOCK_ANGLED_1;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_BLOCK_ANGLED_2: return TRS_MEMBER_TYPE.BLOCK_ANGLED_2;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_RIDGE: return TRS_MEMBER_TYPE.RIDGE;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_SHORTRIDGE: return TRS_MEMBER_TYPE.SHORTRIDGE;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_LONGRIDGE: return TRS_MEMBER_TYPE.LONGRIDGE;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_STUB_LONGRIDGE: return TRS_MEMBER_TYPE.STUB_LONGRIDGE;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_STUB_SHORTRIDGE: return TRS_MEMBER_TYPE.STUB_SHORTRIDGE;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_LRAFTER: return TRS_MEMBER_TYPE.LRAFTER;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_RRAFTER: return TRS_MEMBER_TYPE.RRAFTER;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_RRAFTER_PC: return TRS_MEMBER_TYPE.RRAFTER_PC;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_RRAFTER_SC: return TRS_MEMBER_TYPE.RRAFTER_SC;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_RRAFTER_CSPK_EXT: return TRS_MEMBER_TYPE.RRAFTER_CSPK_EXT;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_RRAFTER_CSPK_INT: return TRS_MEMBER_TYPE.RRAFTER_CSPK_INT;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_LRAFTER_PC: return TRS_MEMBER_TYPE.LRAFTER_PC;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_LRAFTER_SC: return TRS_MEMBER_TYPE.LRAFTER_SC;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_LRAFTER_CSPK_EXT: return TRS_MEMBER_TYPE.LRAFTER_CSPK_EXT;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_LRAFTER_CSPK_INT: return TRS_MEMBER_TYPE.LRAFTER_CSPK_INT;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_SQUATSTUB: return TRS_MEMBER_TYPE.SQUATSTUB;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_JILL: return TRS_MEMBER_TYPE.JILL;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_BOTTOM_CAP: return TRS_MEMBER_TYPE.BOTTOM_CAP;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_BOTTOM_CAP_HR: return TRS_MEMBER_TYPE.BOTTOM_CAP_HR;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_TOP_CAP: return TRS_MEMBER_TYPE.TOP_CAP;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_STUB_TOP_A: return TRS_MEMBER_TYPE.STUB_TOP_A;
                case OIACutMember.OIA_MEMBER_TYPE.OIA_STUB_TOP_B: return TRS_MEMBER_TYPE.STUB_TOP_B;
                default: return TRS_MEMBER_TYPE.STUB_TOP_B;
            }
        }

        /// <summary>
        /// Determines whether [is hanging framing closure need skip analysis and design] [the specified member problem].
        /// </summary>
        /// <param name="memberProblem">The member problem.</param>
        /// <returns>
        ///   <c>true</c> if [is hanging framing closure need skip analysis and design] [the specified member problem]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsHangingFramingClosureNeedSkipAnalysisAndDesign(IMemberProblem memberProblem)
        {
            // Skipped only for hanging framing closures that do not use the fascia as supporting.
            return memberProblem.Parent is IStructural structural &&
                       structural.IsHangingFramingClosure()
                   && !structural.StructureFasciaAsSupporting();
        }

        private static bool NeedSkipAnalysisWithInternalAnalysisEngine(IMemberProblem memberProblem)
        {
            // The rafter check applies only in the desktop configuration, and Length counts every
            // connection, active or not, in any role. In other configurations, such a rafter goes
            // on to ShouldAnalyzeMember.
            if (ProgramConfiguration.IsCurrentConfiguration(Configuration.Desktop))
            {
                // a rafter without supports cannot be analyzed
                if (memberProblem.Parent is IStructural psoStr)
                {
                    if (psoStr is IRoofTrussBase tb && tb.IsRoofRafter() &&
                        memberProblem.GetSupports().Length == 0)
                    {
                        return true;
                    }
                }
            }

            if (!ShouldAnalyzeMember(memberProblem))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether [should analyze member] [the specified member problem].
        /// </summary>
        /// <param name="memberProblem">The member problem.</param>
        /// <returns>
        ///   <c>true</c> if [should analyze member] [the specified member problem]; otherwise, <c>false</c>.
        /// </returns>
        private static bool ShouldAnalyzeMember(IMemberProblem memberProblem)
        {
            // Outside the Windows services configuration, every member is analyzed. Inside it, two
            // cases are rejected: an outlooker whose subtype flags equal one of the three
            // constants and that has no active supported connection, and a truss layout with no
            // active connection in any role.
            if (ProgramConfiguration.IsCurrentConfiguration(Configuration.WindowsServices))
            {
                if (memberProblem.Parent is IStructural str)
                {
                    if (str.IsOutlooker())
                    {
                        if ((long)str.StructureSubTypeFlags == OutlookerBlockingBottomCapFloorJoistOut ||
                            (long)str.StructureSubTypeFlags == OutlookerSloped ||
                            (long)str.StructureSubTypeFlags == OutlookerBlockingBottomCapFloorJoistTop)
                        {
                            int countActiveSupports = memberProblem.GetSupports().Count(support => support.Active && support.Role == MemberRole.Supported);
                            if (countActiveSupports == 0)
                            {
                                return false;
                            }
                        }
                    }
                    else if (str.StructureType == StructuralType.TrussLayout)
                    {
                        // check if this truss has any active support
                        if (!memberProblem.GetSupports().Any(e => e.Active))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Creates the engineering parameters for the analyzer.
        /// </summary>
        /// <param name="xmlDumpDirectory">The XML dump directory.</param>
        /// <param name="label">The label.</param>
        /// <returns>
        /// Engineering Parameters.
        /// </returns>
        private static EngParameters SetupEngParameters(string xmlDumpDirectory, string label)
        {
            // Starts the parameters with the given debug directory and label. The analyzer's data
            // directory comes from the current configuration's Daldaren data path.
            EngParameters ep = new EngParameters
            {
                sDebugDir = xmlDumpDirectory,
                sDebugLbl = label,
            };

            IConfigurationInfo configuration = ConfigurationInfoFactory.NewInstance();
            _ = configuration.Lormenix;
            IDaldarenInfo daldaren = configuration.Daldaren;
            ep.sOFrameDataDir = daldaren.Paths.DataPath;

            return ep;
        }

        /// <summary>
        /// Maps an analyzer point into world coordinates. The point's x and y become X and Z with Y
        /// at zero; the result is rotated about Z by the negative conversion angle and then moved
        /// by the conversion point.
        /// </summary>
        private Point3D TransformToGlobal(OIAPoint point, IMemberProblem mp)
        {
            Point3D worldPoint = new Point3D(point.x, 0, point.y);

            float cosAngle = (float)Math.Cos((double)-mp.ConversionAngle);
            float sinAngle = (float)Math.Sin((double)-mp.ConversionAngle);
            Point3D conversionPoint = mp.ConversionPoint;

            worldPoint = worldPoint.RotationZ(cosAngle, sinAngle);

            worldPoint = worldPoint.Translation(conversionPoint.X, conversionPoint.Y, conversionPoint.Z);

            return worldPoint;
        }

        /// <summary>
        /// Writes two text files into the debug directory, named from the prefix plus the debug
        /// label. The profile file holds each profile line. The loading file holds a short header
        /// and one line per load: its chord, direction, type, skip configuration and
        /// negative-support flag, then the magnitude and location of each of its one or two points
        /// to three decimals. Files of the same name are overwritten, and nothing is written when
        /// the directory cannot be created.
        /// </summary>
        private void WriteDebugFiles(EngParameters ep, List<string> trs, List<LDG5Load> ldg, string labelPrefix)
        {
            string label = labelPrefix + ep.sDebugLbl;

            if (!Directory.Exists(ep.sDebugDir))
            {
                try
                {
                    Directory.CreateDirectory(ep.sDebugDir);
                }
#pragma warning disable TS004 // Empty catch blocks or catch blocks containing only comments must not be allowed
                catch (Exception)
                {
                    return;
                }
#pragma warning restore TS004
            }

            StreamWriter w = new StreamWriter(Path.Combine(ep.sDebugDir, label + "-Profile.log"), false);
            for (int i = 0; i < trs.Count; ++i)
            {
                w.WriteLine(trs[i]);
            }
            w.Close();

            w = new StreamWriter(Path.Combine(ep.sDebugDir, label + "-Loading.log"), false);
            w.WriteLine(";   Input to unmanaged C++ analyzer");
            w.WriteLine(";   chordType direction LoadType  skipLoadConfig skipNegSupRemoval load loadX loadY (load loadX loadY for distrib load)");
            w.WriteLine(";   0=T,1=B    0=U        0=D           0|1|2     0=Don't,1=Skip");
            for (int i = 0; i < ldg.Count; ++i)
            {
                LDG5Load load = ldg[i];
                w.Write("{0} {1} {2} {3} {4}", (int)load.chordType, (int)load.direction, load.LDG5Type, (int)load.skipLoadConfig, load.bSkipNegSupRemoval ? 1 : 0);
                if (load.points.Count == 2)
                {
                    LoadPoint lbeg = load.points[0];
                    LoadPoint lend = load.points[1];
                    w.WriteLine(" {0:0.000} {1:0.000} {2:0.000} {3:0.000} {4:0.000} {5:0.000}", lbeg.ptLoad5, lbeg.xLoad5Location, lbeg.yLoad5Location, lend.ptLoad5, lend.xLoad5Location, lend.yLoad5Location);
                }
                else if (load.points.Count == 1)
                {
                    LoadPoint lb = load.points[0];
                    w.WriteLine(" {0:0.000} {1:0.000} {2:0.000}", lb.ptLoad5, lb.xLoad5Location, lb.yLoad5Location);
                }
            }

            w.Close();
        }

        /// <summary>
        /// Spreads one load over a parallel bearing as a uniform line reaction centred on the node
        /// position. The width is the parallel node interval when that exceeds the valid interval,
        /// and the bearing length otherwise; the value named analyzerPosition is the scaled load
        /// divided by that width. For example, a load of -900 with ratio 1 on a bearing 3 long
        /// gives -300 per unit length, from the position minus 1.5 to the position plus 1.5.
        /// </summary>
        private void AddInternalParallelBearingAnalysisReaction(IMemberProblem mp, float BLRatio, float origNodePosition, float loadToAdd, ReactionLoad rl, ISupportNode an, float yLoc, short analyzerBearingID)
        {
            float analyzerPosition = 0.0f;
            float midOffset = 0.0f;
            if (an.ParallelNodeInterval > MemberSupportCreation.ValidParallelNodeInterval)
            {
                analyzerPosition = BLRatio * loadToAdd / an.ParallelNodeInterval;
                midOffset = an.ParallelNodeInterval / 2.0f;
            }
            else
            {
                analyzerPosition = BLRatio * loadToAdd / an.BearingLength;
                midOffset = an.BearingLength / 2.0f;
            }

            mp.AddAnalysisReaction(origNodePosition - midOffset, yLoc, analyzerPosition, origNodePosition + midOffset, yLoc, analyzerPosition, (LoadCaseComponent)rl.iLoadType, an.Name, an.SupporterGUID, analyzerBearingID);
        }

        /// <summary>
        /// Populates the reactions returned by the internal analyzer onto the analysis nodes.
        /// </summary>
        /// <param name="mp">The mp.</param>
        /// <param name="reactions">The reactions.</param>
        /// <param name="jobPortal">The job portal.</param>
        /// <returns>
        /// True if no problems found with reactions in relation to the analysis nodes.
        /// </returns>
        private bool PopulateReactions(IMemberProblem mp, ArrayList reactions, IJobPortalEx jobPortal)
        {
            // Matches each analyzer reaction point, after conversion to member-local internal
            // coordinates, to an analysis node, and applies its loads there with conversion from
            // pounds. It stops at the first point that matches no node and returns false, keeping
            // the reactions already added. With no analysis nodes at all, every point is ignored
            // and the result is true.
            bool success = true;

            System.Collections.ArrayList combinedSupports;

            // Uses the job's smoothable-load limit. DetermineMatchingNode indexes this array by
            // the reaction's bearing ID whenever that ID falls inside it.
            ISupportNode[] nodes = mp.DetermineAnalysisNodes(false, out combinedSupports, ((ILoadSmootherPreferences)jobPortal.Job.EngineeringSetup.DesignPreferences).MaxAllowableSmoothableLoad);

            foreach (ReactionPoint rp in reactions)
            {
                float xLoc, yLoc;

                GetLocalCoords(rp, mp, out xLoc, out yLoc);

                if (nodes.Length != 0)
                {
                    DetermineMatchingNode(mp, rp, nodes, xLoc, yLoc, out ISupportNode n);

                    if (n != null)
                    {
                        this.PopulateReactionInMatchingNode(mp, n, rp, xLoc, yLoc, true);
                    }
                    else
                    {
                        success = false;
                        break;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Applies the truss design engine's reactions to the problem. Each reaction is converted
        /// from suite units, shifted by the truss's MessyOffset, matched to an analysis node
        /// determined with no smoothable-load limit, and applied without pound conversion. Unlike
        /// in PopulateReactions, an unmatched reaction does not stop the loop: the rest are still
        /// applied, and the result is false.
        /// </summary>
        private bool PopulateReactionsFromTrussDesign(IMemberProblem mp)
        {
            IEnumerable<ITrussReaction> reactions = TrussDesignEngineUtility.GetReactionDesignEngineData(((IModeledTruss)mp).TrussDesign);

            // without reactions, only an earthed member counts as populated
            if (!reactions.Any())
            {
                return mp.Parent is IStructural str ? str.Earthed : false;
            }

            bool success = true;

            float maximumAllowableSmoothableLoad = float.MaxValue;

            // Determine the analysis nodes
            ISupportNode[] nodes = mp.DetermineAnalysisNodes(false, out ArrayList combinedConns, maximumAllowableSmoothableLoad);

            if (ProgramConfiguration.IsCurrentConfiguration(Configuration.WindowsServices))
            {
                // In the Windows services configuration, the nodes are moved to the support
                // locations before matching when any connection supporting this truss has a
                // supporter with a flange packer.
                if (mp.Parent.ContainingJob.ConnectionManager.GetAllConnectionInvolvingSupported((IStructural)mp.Parent).Any(p => ((ITrussTypingConnection)p).SupporterEntity is IContainFlangePacker))
                {
                    mp.UpdateAnalysisNodeToSupportLocation(nodes);
                }
            }

            foreach (ITrussReaction reaction in reactions)
            {
                ReactionPoint rp = this.ConvertDesignReactionToReactionPoint(reaction, ((IMemberProblemTruss)mp).MessyOffset);

                DetermineMatchingNode(mp, rp, nodes, rp.xLocation, rp.yLocation, out ISupportNode n);

                if (n != null)
                {
                    this.PopulateReactionInMatchingNode(mp, n, rp, rp.xLocation, rp.yLocation, false);
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Finds the node for a reaction point in priority order. Outside the Windows services
        /// configuration, a roof framing closure truss with a single node takes that node. Next, a
        /// bearing ID inside the array picks that index directly. Then a pass with the tight
        /// distance tolerance takes the first match, and finally a pass with the looser tol takes
        /// the first match or else the nearest close node. matchingNode stays null when none of
        /// these finds a node.
        /// </summary>
        private static void DetermineMatchingNode(IMemberProblem mp, ReactionPoint reactionPoint, ISupportNode[] analysisNodes, float xLocation, float yLocation, out ISupportNode matchingNode)
        {
            matchingNode = null;
            float tol = Units.TolThreeHalfInchToInternal;

            IMemberProblemTrussEx impmBearing = mp as IMemberProblemTrussEx;
            if (impmBearing != null &&
               impmBearing.BuildType == TrussBuildType.RoofFramingClosure &&
               analysisNodes.Length == 1 &&
               !ProgramConfiguration.IsCurrentConfiguration(Configuration.WindowsServices))
            {
                matchingNode = analysisNodes[0];
                return;
            }

            // Reactions built from design data carry bearing ID -32768, so they always fall
            // through to the search by location.
            if (reactionPoint.bearingID >= 0 && reactionPoint.bearingID < analysisNodes.Length)
            {
                matchingNode = analysisNodes[reactionPoint.bearingID];
                return;
            }

            float minimumDistance = float.MaxValue;
            bool foundMatchingNodeTightTolMatch = false;

            foreach (ISupportNode tmpAN in analysisNodes)
            {
                if (MatchingSupportNodeAndReactionPoint(tmpAN, xLocation, yLocation, Units.ToleranceDistance, impmBearing, out float distance))
                {
                    matchingNode = tmpAN;
                    foundMatchingNodeTightTolMatch = true;
                    break;
                }
            }

            if (!foundMatchingNodeTightTolMatch)
            {
                // In the looser pass, a node that does not match still becomes the candidate when
                // it is the closest so far and nearer than Units.TolTwelveInchToInternal. A later
                // node that matches outright replaces the candidate and ends the search, even when
                // the candidate was closer.
                foreach (ISupportNode tmpAN in analysisNodes)
                {
                    if (MatchingSupportNodeAndReactionPoint(tmpAN, xLocation, yLocation, tol, impmBearing, out float distance))
                    {
                        matchingNode = tmpAN;
                        break;
                    }
                    else
                    {
                        if (distance < minimumDistance && distance < Units.TolTwelveInchToInternal)
                        {
                            minimumDistance = distance;
                            matchingNode = tmpAN;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies every load of one reaction point through the node's member connection, by one of
        /// three paths. A combined parallel bearing splits the reaction among the connections under
        /// it; another combined node shares it among the combined supporters by area; a plain node
        /// takes it whole. needConvertFromLB is true for the internal analyzer's pound results and
        /// false for design reactions already in internal units. Each nonzero negative or positive
        /// maximum becomes its own reaction, so a load with both gives two.
        /// </summary>
        private void PopulateReactionInMatchingNode(IMemberProblem mp, ISupportNode matchingNode, ReactionPoint reactionPoint, float XLocation, float YLocation, bool needConvertFromLB)
        {
            IMemberConnection anMC = mp.GetMemberConnectionBySupportNode(matchingNode);

            // Combined node, or a support with combined connections.
            if (matchingNode.Combined || (anMC.ActualConnection != null && anMC.ActualConnection.CombinedConnections.Count > 0))
            {
                if (matchingNode.BearingType == OriginalBearingType.BuildTypeShortParallel || matchingNode.BearingType == OriginalBearingType.Parallel)
                {
                    // onThisIdiotsList receives the connections whose extent along the member
                    // contains the reaction X, or the nearest ones when none does.
                    this.DetermineSupportsInLongBearingToApplyReaction(mp, anMC, XLocation, out ArrayList onThisIdiotsList);

                    float useThisMagnitude = 1;

                    // split the reaction evenly among the connections found
                    if (onThisIdiotsList.Count > 1)
                    {
                        useThisMagnitude = 1.0f / onThisIdiotsList.Count;
                    }

                    // A long bearing spreads the reaction along the member supports of the chosen
                    // supporters instead of placing it at one point. A member support gets a share
                    // only when its supporter matches a chosen connection and its X span overlaps
                    // the node span by more than the distance tolerance.
                    if (matchingNode.BearingLength > MemberSupportCreation.MaximumParallelEndNodeBearingLength)
                    {
                        FPoint ancb = new FPoint(matchingNode.NodeStartX, 0);
                        FPoint ance = new FPoint(matchingNode.NodeEndX, 0);
                        LineSeg lSeg = new LineSeg(ancb, ance);
                        IMemberConnectionBase[] mcc = mp.GetSupports();

                        foreach (IConnection c in onThisIdiotsList)
                        {
                            foreach (IMemberConnection im in mcc)
                            {
                                if (c.Supporter == im.Supporter)
                                {
                                    FPoint imBeg = new FPoint(im.GetBegPoint().X, 0);
                                    FPoint imEnd = new FPoint(im.GetEndPoint().X, 0);
                                    LineSeg aSeg = new LineSeg(imBeg, imEnd);
                                    LineSeg oSeg = default;

                                    if (lSeg.Overlap(aSeg, MemberOverlapTolerance, out oSeg) && (oSeg[1].X - oSeg[0].X) > Units.ToleranceDistance)
                                    {
                                        string connEntityName = im.ConnectingEntityName;
                                        System.Guid connGuid = im.ConnectingEntityGuid;
                                        foreach (ReactionLoad rLoad in reactionPoint.bearingLoads)
                                        {
                                            // Design reactions are already in internal units;
                                            // analyzer results arrive in pounds and are converted
                                            // here, load by load.
                                            float maximumNegativeLoad = needConvertFromLB ? UnitsFactory.DefaultInstance.ForceToInternal(rLoad.fYmaxNeg, Units.ForceUnits.lb) : rLoad.fYmaxNeg;
                                            float maximumPositiveLoad = needConvertFromLB ? UnitsFactory.DefaultInstance.ForceToInternal(rLoad.fYmaxPos, Units.ForceUnits.lb) : rLoad.fYmaxPos;

                                            // Non-truss members get a uniform line reaction over
                                            // the overlap. For example, -600 split between two
                                            // connections over an overlap 3 long gives -100 per
                                            // unit length. Trusses get a point reaction at the
                                            // reaction location instead, carrying the reaction's
                                            // bearing ID.
                                            if (!(mp is IMemberProblemTruss))
                                            {
                                                // spread the load over the overlapped support segment
                                                if (rLoad.fYmaxNeg != 0.0f)
                                                {
                                                    float loadm = (maximumNegativeLoad * useThisMagnitude) / (oSeg[1].X - oSeg[0].X);
                                                    mp.AddAnalysisReaction(oSeg[0].X, oSeg[0].Y, loadm, oSeg[1].X, oSeg[1].Y, loadm, (LoadCaseComponent)rLoad.iLoadType, connEntityName, connGuid);
                                                }

                                                if (rLoad.fYmaxPos != 0.0f)
                                                {
                                                    float loadm = (maximumPositiveLoad * useThisMagnitude) / (oSeg[1].X - oSeg[0].X);
                                                    mp.AddAnalysisReaction(oSeg[0].X, oSeg[0].Y, loadm, oSeg[1].X, oSeg[1].Y, loadm, (LoadCaseComponent)rLoad.iLoadType, connEntityName, connGuid);
                                                }
                                            }
                                            else
                                            {
                                                if (rLoad.fYmaxNeg != 0.0f)
                                                {
                                                    mp.AddAnalysisReaction(XLocation, YLocation, maximumNegativeLoad * useThisMagnitude, (LoadCaseComponent)rLoad.iLoadType, connEntityName, connGuid, (short)reactionPoint.bearingID);
                                                }

                                                if (rLoad.fYmaxPos != 0.0f)
                                                {
                                                    mp.AddAnalysisReaction(XLocation, YLocation, maximumPositiveLoad * useThisMagnitude, (LoadCaseComponent)rLoad.iLoadType, connEntityName, connGuid, (short)reactionPoint.bearingID);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Now apply the reaction loadings to the analysis supports
                        foreach (IConnection c in onThisIdiotsList)
                        {
                            // A bearing that is not long places the split reaction as point loads
                            // at the reaction location, named after each chosen connection's
                            // supporter.
                            foreach (ReactionLoad rLoad in reactionPoint.bearingLoads)
                            {
                                float maximumNegativeLoad = needConvertFromLB ? UnitsFactory.DefaultInstance.ForceToInternal(rLoad.fYmaxNeg, Units.ForceUnits.lb) : rLoad.fYmaxNeg;
                                float maximumPositiveLoad = needConvertFromLB ? UnitsFactory.DefaultInstance.ForceToInternal(rLoad.fYmaxPos, Units.ForceUnits.lb) : rLoad.fYmaxPos;

                                if (rLoad.fYmaxNeg != 0.0f)
                                {
                                    mp.AddAnalysisReaction(XLocation, YLocation, maximumNegativeLoad * useThisMagnitude, (LoadCaseComponent)rLoad.iLoadType, ((IEntity)c.Supporter).EntityName, c.Supporter.ID, (short)reactionPoint.GetBearingID());
                                }

                                if (rLoad.fYmaxPos != 0.0f)
                                {
                                    mp.AddAnalysisReaction(XLocation, YLocation, maximumPositiveLoad * useThisMagnitude, (LoadCaseComponent)rLoad.iLoadType, ((IEntity)c.Supporter).EntityName, c.Supporter.ID, (short)reactionPoint.GetBearingID());
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A combined node that is not parallel shares each load among the combined
                    // supporters by connection area.
                    foreach (ReactionLoad rLoad in reactionPoint.bearingLoads)
                    {
                        float maximumNegativeLoad = needConvertFromLB ? UnitsFactory.DefaultInstance.ForceToInternal(rLoad.fYmaxNeg, Units.ForceUnits.lb) : rLoad.fYmaxNeg;
                        float maximumPositiveLoad = needConvertFromLB ? UnitsFactory.DefaultInstance.ForceToInternal(rLoad.fYmaxPos, Units.ForceUnits.lb) : rLoad.fYmaxPos;

                        this.ApplyReactionsToCombinedSupporters(mp, anMC, rLoad, (short)reactionPoint.GetBearingID(), maximumNegativeLoad, maximumPositiveLoad);
                    }
                }
            }
            else
            {
                foreach (ReactionLoad rLoad in reactionPoint.bearingLoads)
                {
                    float maximumNegativeLoad = needConvertFromLB ? UnitsFactory.DefaultInstance.ForceToInternal(rLoad.fYmaxNeg, Units.ForceUnits.lb) : rLoad.fYmaxNeg;

                    float maximumPositiveLoad = needConvertFromLB ? UnitsFactory.DefaultInstance.ForceToInternal(rLoad.fYmaxPos, Units.ForceUnits.lb) : rLoad.fYmaxPos;

                    float magnitude = 1.0f;

                    // A plain node takes the whole load: the ratio is 1, and the node is passed as
                    // both the node and its original.
                    this.ApplyAnalysisReactions(matchingNode, matchingNode, mp, rLoad, magnitude, XLocation, YLocation, (short)reactionPoint.bearingID, maximumNegativeLoad, maximumPositiveLoad);
                }
            }

            matchingNode.GetConsolidatedNodes();
        }

        /// <summary>
        /// Determines the supports in long bearing to apply reaction.
        /// </summary>
        /// <param name="memberProblem">The member problem.</param>
        /// <param name="anMC">A MC.</param>
        /// <param name="XLocation">The X location.</param>
        /// <param name="combinedMCs">The contiguous combined MCs.</param>
        private void DetermineSupportsInLongBearingToApplyReaction(IMemberProblem memberProblem, IMemberConnection anMC, float XLocation, out ArrayList combinedMCs)
        {
            // Collects the node's own connection and each of its combined connections whose extent
            // along the member contains XLocation within 0.00001. When none contains it, the
            // result is the connection or connections whose nearer extent end is closest to
            // XLocation; ties within the distance tolerance are all kept. For example, with
            // connections spanning 0 to 2 and 5 to 7 and XLocation at 3, only the first is kept,
            // since it is 1 away against 2.
            combinedMCs = new ArrayList();

            // Connections closest to the reaction when none contains it
            ArrayList gappedCombinedList = new ArrayList();

            float minimalDistance = float.MaxValue;
            GetExtentDistancesAlongSupported(memberProblem, anMC.ActualConnection.Connection, out float smallest, out float greatest);
            if (XLocation + 0.00001f >= smallest && XLocation - 0.00001f <= greatest)
            {
                combinedMCs.Add(anMC.ActualConnection.Connection);
            }
            else
            {
                gappedCombinedList.Add(anMC.ActualConnection.Connection);

                float distanceToSmaller = Math.Abs(XLocation - smallest);
                float distanceToGreater = Math.Abs(XLocation - greatest);

                minimalDistance = Math.Min(distanceToSmaller, distanceToGreater);
            }

            // A connection within tolerance of the current nearest distance joins the fallback
            // list; a strictly nearer one replaces the list.
            foreach (IConnection connection in anMC.ActualConnection.CombinedConnections)
            {
                GetExtentDistancesAlongSupported(memberProblem, connection, out float smallerDistanceAlongSupported, out float greaterDistanceAlongSupported);

                if (XLocation + 0.00001f >= smallerDistanceAlongSupported && XLocation - 0.00001f <= greaterDistanceAlongSupported)
                {
                    combinedMCs.Add(connection);
                }
                else
                {
                    float distanceToSmaller = Math.Abs(XLocation - smallerDistanceAlongSupported);
                    float distanceToGreater = Math.Abs(XLocation - greaterDistanceAlongSupported);

                    float ImpoSibleConnectionToSupportXis = Math.Min(distanceToSmaller, distanceToGreater);
                    if (ImpoSibleConnectionToSupportXis > minimalDistance - Units.ToleranceDistance &&
                        ImpoSibleConnectionToSupportXis < minimalDistance + Units.ToleranceDistance)
                    {
                        gappedCombinedList.Add(connection);
                        minimalDistance = ImpoSibleConnectionToSupportXis;
                    }
                    else if (ImpoSibleConnectionToSupportXis < minimalDistance)
                    {
                        gappedCombinedList.Clear();
                        gappedCombinedList.Add(connection);
                        minimalDistance = ImpoSibleConnectionToSupportXis;
                    }
                }
            }

            // Fall back to the closest connections
            if (combinedMCs.Count < 1)
            {
                combinedMCs.AddRange(gappedCombinedList);
            }
        }

        /// <summary>
        /// Gives the smallest and largest member-local X of the connection's world intersection
        /// points. Each point is moved by minus the conversion point and rotated by minus the
        /// conversion angle. With no intersection points, the results stay at float.MaxValue and
        /// float.MinValue, so no X can fall inside the extent.
        /// </summary>
        private void GetExtentDistancesAlongSupported(IMemberProblem memberProblem, IConnection connection, out float smallestDistanceAlongSupported, out float greatestDistanceAlongSupported)
        {
            smallestDistanceAlongSupported = float.MaxValue;
            greatestDistanceAlongSupported = float.MinValue;
            Point3D op = memberProblem.ConversionPoint;

            foreach (Point3D tmpPoint in connection.WorldIntersectionObject())
            {
                FPoint retrievedPoint2D = tmpPoint.Point2D()
                    .Translation(-op.X, -op.Y)
                    .Rotation(-memberProblem.ConversionAngle);

                if (retrievedPoint2D.X < smallestDistanceAlongSupported)
                {
                    smallestDistanceAlongSupported = retrievedPoint2D.X;
                }

                if (retrievedPoint2D.X > greatestDistanceAlongSupported)
                {
                    greatestDistanceAlongSupported = retrievedPoint2D.X;
                }
            }
        }

        /// <summary>
        /// Tests one node against a reaction location, and always reports a distance for the
        /// nearest-node fallback. A node with a negative support index never matches and reports
        /// float.MaxValue. Non-truss problems compare X only: the distance is the offset from
        /// NodePosition, and a match needs it under the given tolerance.
        /// </summary>
        private static bool MatchingSupportNodeAndReactionPoint(ISupportNode an, float reactionXLoc, float reactionYLoc, float tolHorizontalDistance, IMemberProblemTrussEx impTrussEx, out float distance)
        {
            if (an.IndexOfSupport >= 0)
            {
                if (impTrussEx != null)
                {
                    FPoint center = new FPoint(0.5f * (an.NodeEndX + an.NodeStartX), 0.5f * (an.NodeEndY + an.NodeStartY));
                    FPoint point = new FPoint(reactionXLoc, reactionYLoc);

                    // A vertical truss node, with almost no X extent but some Y extent, matches a
                    // reaction inside its Y range widened by the six-inch tolerance. It uses only
                    // the horizontal offset from the node centre and the node's X range widened by
                    // the given tolerance.
                    if (Math.Abs(an.NodeEndX - an.NodeStartX) < Units.ToleranceDistance &&
                        Math.Abs(an.NodeEndY - an.NodeStartY) > Units.ToleranceDistance &&
                        reactionYLoc + Units.TolSixInchToInternal >= an.NodeStartY &&
                        reactionYLoc - Units.TolSixInchToInternal <= an.NodeEndY)
                    {
                        distance = Math.Abs(center.X - point.X);
                        return an.NodeStartX <= reactionXLoc + tolHorizontalDistance && an.NodeEndX >= reactionXLoc - tolHorizontalDistance;
                    }

                    // For other truss nodes, the distance is to the node centre. A match also
                    // needs the reaction within Units.TolTwelveInchToInternal vertically of the
                    // node line: measured from the centre for a horizontal or vertical line, and
                    // from the point where a vertical line through the reaction meets a sloped
                    // node line.
                    distance = center.Distance(point);

                    LineEq line = new LineEq(new FPoint(an.NodeStartX, an.NodeStartY), new FPoint(an.NodeEndX, an.NodeEndY));
                    float tmpYDistance;
                    if (line.IsHorizontal() || line.IsVertical())
                    {
                        tmpYDistance = Math.Abs(center.Y - reactionYLoc);
                    }
                    else
                    {
                        LineEq projLine = new LineEq(point, new FPoint(point.X, point.Y + 10f));
                        tmpYDistance = Math.Abs(line.Intersect(projLine).Y - reactionYLoc);
                    }

                    return an.NodeStartX <= reactionXLoc + tolHorizontalDistance && an.NodeEndX >= reactionXLoc - tolHorizontalDistance && tmpYDistance < Units.TolTwelveInchToInternal;
                }
                else
                {
                    distance = Math.Abs(an.NodePosition - reactionXLoc);
                    return distance < tolHorizontalDistance;
                }
            }
            else
            {
                distance = float.MaxValue;
                return false;
            }
        }

        /// <summary>
        /// Reapplies a tie member's stored design reactions. Nodes are determined with no
        /// smoothable-load limit, and each reaction is matched by location and applied without
        /// pound conversion. A reaction with no matching node is dropped, and nothing reports it.
        /// </summary>
        private void AddTrussAnalysisReactions(IJobPortalEx jobPortal, IMemberProblem mp)
        {
            IMemberProblemTrussEx imParentTrussAcqSpanWidth = mp as IMemberProblemTrussEx;

            float maximumAllowableSmoothableLoad = float.MaxValue;
            ISupportNode[] supports = mp.DetermineAnalysisNodes(false, out ArrayList revAnalysisNodes, maximumAllowableSmoothableLoad);

            foreach (IDesignReaction trussReaction in imParentTrussAcqSpanWidth.DesignReactions)
            {
                ReactionPoint rp = this.ConvertDesignReactionToReactionPoint(trussReaction);
                DetermineMatchingNode(mp, rp, supports, rp.xLocation, rp.yLocation, out ISupportNode during);

                if (during != null)
                {
                    this.PopulateReactionInMatchingNode(mp, during, rp, rp.xLocation, rp.yLocation, false);
                }
            }
        }

        /// <summary>
        /// Builds a reaction point with a single load of the design reaction's load case. The
        /// magnitude is stored negated as the negative maximum, with zero as the positive one, so a
        /// magnitude of 500 becomes -500. Bearing ID -32768 makes DetermineMatchingNode match by
        /// location. The location is used as given, with no unit conversion or offset.
        /// </summary>
        private ReactionPoint ConvertDesignReactionToReactionPoint(IDesignReaction dr)
        {
            ReactionPoint arReactionpoint = new ReactionPoint(dr.Location.X, dr.Location.Y, -32768);
            float fYMaxNeg = -dr.Magnitude;
            float fYMaxPos = 0.0f;
            ReactionLoad rl = new ReactionLoad(fYMaxNeg, fYMaxPos, (int)dr.LoadCase);

            ArrayList loads = new ArrayList();
            loads.Add(rl);

            arReactionpoint.bearingLoads = loads;

            return arReactionpoint;
        }

        /// <summary>
        /// Same shape as the overload above, but the location and reaction are converted from suite
        /// units and the location is shifted by the given offset. PopulateReactionsFromTrussDesign
        /// passes the truss's MessyOffset as that offset.
        /// </summary>
        private ReactionPoint ConvertDesignReactionToReactionPoint(ITrussReaction trussReaction, FPoint offset)
        {
            ReactionPoint arReactionpoint = new ReactionPoint(UnitsFactory.DefaultInstance.DistanceFromSuite(trussReaction.Location.X) + offset.X, UnitsFactory.DefaultInstance.DistanceFromSuite(trussReaction.Location.Y) + offset.Y, -32768);
            float fYMaxNeg = -UnitsFactory.DefaultInstance.ConcentratedLoadFromSuite(trussReaction.Reaction);
            float fYMaxPos = 0.0f;
            ReactionLoad rl = new ReactionLoad(fYMaxNeg, fYMaxPos, (int)trussReaction.TypeOfLoad);

            ArrayList loads = new ArrayList();
            loads.Add(rl);
            arReactionpoint.bearingLoads = loads;

            return arReactionpoint;
        }

        /// <summary>
        /// Applies the negative and positive maxima of one reaction load, each only when nonzero,
        /// each scaled by BLRatio. A short parallel build-type node whose original bearing is
        /// longer than the parallel end limit gets point reactions at the reaction location for
        /// trusses, and a uniform spread over the bearing for other members. Any other node gets
        /// point reactions at its original position when node and origNode are the same and that
        /// position is above -99.0, and at its current node position otherwise.
        /// </summary>
        private void ApplyAnalysisReactions(ISupportNode node, ISupportNode origNode, IMemberProblem mp, ReactionLoad lc, float BLRatio, float xloc, float yLoc, short brgID, float maxNeg, float maxPos)
        {
            bool parallelModification = node.BearingType == OriginalBearingType.BuildTypeShortParallel &&
                origNode.BearingLength > MemberSupportCreation.MaximumParallelEndNodeBearingLength;

            if (parallelModification)
            {
                if (mp is IMemberProblemTruss)
                {
                    if (maxNeg != 0.0f)
                    {
                        mp.AddAnalysisReaction(xloc, yLoc, maxNeg * BLRatio, (LoadCaseComponent)lc.iLoadType, node.Name, node.SupporterGUID, brgID);
                    }

                    if (maxPos != 0.0f)
                    {
                        mp.AddAnalysisReaction(xloc, yLoc, maxPos * BLRatio, (LoadCaseComponent)lc.iLoadType, node.Name, node.SupporterGUID, brgID);
                    }
                }
                else
                {
                    if (maxNeg != 0.0f)
                    {
                        this.AddInternalParallelBearingAnalysisReaction(mp, BLRatio, node.NodePosition, maxNeg, lc, node, yLoc, brgID);
                    }

                    if (maxPos != 0.0f)
                    {
                        this.AddInternalParallelBearingAnalysisReaction(mp, BLRatio, node.NodePosition, maxPos, lc, node, yLoc, brgID);
                    }
                }
            }
            else
            {
                float xll;
                if (node == origNode && node.OriginalNodePosition > -99.0f)
                {
                    xll = node.OriginalNodePosition;
                }
                else
                {
                    xll = node.NodePosition;
                }

                if (maxNeg != 0.0f)
                {
                    mp.AddAnalysisReaction(xll, yLoc, maxNeg * BLRatio, (LoadCaseComponent)lc.iLoadType, node.Name, node.SupporterGUID, brgID);
                }

                if (maxPos != 0.0f)
                {
                    mp.AddAnalysisReaction(xll, yLoc, maxPos * BLRatio, (LoadCaseComponent)lc.iLoadType, node.Name, node.SupporterGUID, brgID);
                }
            }
        }

        /// <summary>
        /// Shares one reaction load among the current connection and the member's other connections
        /// that are combined with it in both directions, placing each share at the connection's
        /// midpoint. A connection whose area is at most a tenth of the running combined area is
        /// left out, and its area is subtracted from the total, so the kept connections share by
        /// area over what remains. With no combined area, every candidate is kept and they share
        /// equally.
        /// </summary>
        private void ApplyReactionsToCombinedSupporters(IMemberProblem mp, IMemberConnection currentMemberConnection, ReactionLoad reactionLoad, short brgID, float maxNeg, float maxPos)
        {
            ArrayList combinedBearings = new ArrayList();

            const float memberVolumRatioTol = 0.1f;

            float totalCombinedArea = currentMemberConnection.CombinedArea;

            if (totalCombinedArea < 0.00001f)
            {
                // Without a combined area to apportion by, take this support as is.
                combinedBearings.Add(currentMemberConnection);
            }
            else if (currentMemberConnection.ConnectionArea / totalCombinedArea > memberVolumRatioTol)
            {
                // Its area is a notable contributor to be apportioned later.
                combinedBearings.Add(currentMemberConnection);
            }
            else
            {
                // For example, a combined area of 10 with a current connection of 0.8 drops it and
                // leaves 9.2. Another connection of 5 then gives 5/9.2, about 0.54, which is above
                // a tenth, so it is kept with that ratio. Each test uses the running total, so the
                // order of CombinedSupports affects which connections stay.
                totalCombinedArea -= currentMemberConnection.ConnectionArea;
            }

            IMemberConnectionBase[] supports = mp.GetSupports();
            foreach (IStructural iSupportedInCombined in currentMemberConnection.CombinedSupports)
            {
                for (int i = 0; i < supports.Length; ++i)
                {
                    IMemberConnection tmpIncombineMC = (IMemberConnection)supports[i];

                    if (tmpIncombineMC != null && currentMemberConnection != tmpIncombineMC)
                    {
                        // A member connection counts only when its supporter is in the current
                        // connection's combined list and its own combined list names the current
                        // supporter. The inner loop stops at the first such connection for each
                        // combined supporter.
                        if (tmpIncombineMC.Supporter == iSupportedInCombined && EntityEnumerableUtilities.Contains((IEnumerable<IEntity>)tmpIncombineMC.CombinedSupports, (IEntity)currentMemberConnection.Supporter, false))
                        {
                            if (totalCombinedArea < 0.00001f)
                            {
                                combinedBearings.Add(tmpIncombineMC);
                                break;
                            }
                            else if (tmpIncombineMC.ConnectionArea / totalCombinedArea > memberVolumRatioTol)
                            {
                                combinedBearings.Add(tmpIncombineMC);
                                break;
                            }
                            else
                            {
                                totalCombinedArea -= tmpIncombineMC.ConnectionArea;
                                break;
                            }
                        }
                    }
                }
            }

            foreach (IMemberConnection anMC in combinedBearings)
            {
                // Recomputed for each connection; with a positive remaining area, the ratio is
                // that connection's area over the remaining total.
                float ratio = 1.0f / combinedBearings.Count;
                if (totalCombinedArea > 0.0f)
                {
                    ratio = anMC.ConnectionArea / totalCombinedArea;
                }

                if (maxNeg != 0.0f)
                {
                    mp.AddAnalysisReaction((((IMemberConnectionBase)anMC).GetBegPoint().X + ((IMemberConnectionBase)anMC).GetEndPoint().X) / 2.0f, (((IMemberConnectionBase)anMC).GetBegPoint().Y + ((IMemberConnectionBase)anMC).GetEndPoint().Y) / 2.0f, maxNeg * ratio, (LoadCaseComponent)reactionLoad.iLoadType, ((IMemberConnectionBase)anMC).ConnectingEntityName, ((IMemberConnectionBase)anMC).SupporterGUID, brgID);
                }

                if (maxPos != 0.0f)
                {
                    mp.AddAnalysisReaction((((IMemberConnectionBase)anMC).GetBegPoint().X + ((IMemberConnectionBase)anMC).GetEndPoint().X) / 2.0f, (((IMemberConnectionBase)anMC).GetBegPoint().Y + ((IMemberConnectionBase)anMC).GetEndPoint().Y) / 2.0f, maxPos * ratio, (LoadCaseComponent)reactionLoad.iLoadType, ((IMemberConnectionBase)anMC).ConnectingEntityName, ((IMemberConnectionBase)anMC).SupporterGUID, brgID);
                }
            }
        }

        /// <summary>
        /// Returns the active supported connections whose X range holds the load location within
        /// 0.00001. When none does, it returns an empty array and reports one gap instead. The gap
        /// runs from the end of the connection whose end is nearest the location to the begin of
        /// the connection whose begin is nearest, with those two as start and end supports. Both
        /// can be the same connection, for example when the load lies past the end of the only
        /// support; with no active supported connection, neither result gets anything.
        /// </summary>
        private static IMemberConnectionBase[] GetThisLoadsSupports(float dLoadLoc, IMemberConnectionBase[] supports, out ArrayList gaps)
        {
            gaps = new ArrayList();

            ArrayList supCollection = new ArrayList();
            IMemberConnection[] retSups = new IMemberConnection[0];
            IMemberConnection supportChosenFromBegIfGapExists = null;
            IMemberConnection supportChosenFromEndIfGapExists = null;

            float minDist2FromBeg = float.MaxValue;
            float minDist2FromEnd = float.MaxValue;

            if (supports != null && supports.GetLength(0) > 0)
            {
                for (int i = 0; i < supports.GetLength(0); ++i)
                {
                    IMemberConnection mc = supports[i] as IMemberConnection;

                    if (mc.Role == MemberRole.Supported && mc.Active)
                    {
                        FPoint begChord = mc.GetBegPoint();
                        FPoint endChord = mc.GetEndPoint();

                        if (dLoadLoc + 0.00001f >= begChord.X && dLoadLoc - 0.00001f <= endChord.X)
                        {
                            supCollection.Add(mc);
                        }
                        else
                        {
                            float dist2FromBeg = Math.Abs(dLoadLoc - begChord.X);
                            float dist2FromEnd = Math.Abs(dLoadLoc - endChord.X);
                            if (dist2FromBeg < minDist2FromBeg)
                            {
                                minDist2FromBeg = dist2FromBeg;
                                supportChosenFromBegIfGapExists = mc;
                            }

                            if (dist2FromEnd < minDist2FromEnd)
                            {
                                minDist2FromEnd = dist2FromEnd;
                                supportChosenFromEndIfGapExists = mc;
                            }
                        }
                    }
                }

                if (supCollection.Count > 0)
                {
                    retSups = new IMemberConnection[supCollection.Count];
                    supCollection.CopyTo(retSups);
                }
                else if (supportChosenFromBegIfGapExists != null && supportChosenFromEndIfGapExists != null)
                {
                    SupportGap gapInSupports = new SupportGap(new LineSeg(supportChosenFromEndIfGapExists.GetEndPoint(), supportChosenFromBegIfGapExists.GetBegPoint()), supportChosenFromEndIfGapExists, supportChosenFromBegIfGapExists);
                    gaps.Add(gapInSupports);
                }
            }

            return retSups;
        }

        /// <summary>
        /// Finds the stretches of the member's bottom edge, from the bottom-left to the
        /// bottom-right corner of Center2DPoly, that no active supported connection covers. Each
        /// stretch is paired with the connection whose end is nearest the gap start and the one
        /// whose begin is nearest the gap end. With no polygon the list is empty; with no active
        /// supported connection, the whole edge is one gap with null supports.
        /// </summary>
        private static ArrayList FindSupportGaps(IMemberProblem mp)
        {
            ArrayList foundSupportGaps = new ArrayList();

            if (mp.Center2DPoly != (Polygon4)null)
            {
                FPoint chordBeginPoint = mp.Center2DPoly.BottomLeft();
                LineSeg memberSegment;
                FPoint chordEndPoint = mp.Center2DPoly.BottomRight();
                memberSegment = new LineSeg(chordBeginPoint, chordEndPoint);
                ArrayList gaps = new ArrayList();
                gaps.Add(memberSegment);

                IMemberConnectionBase[] supports = mp.GetSupports();

                foreach (IMemberConnection ancm in supports)
                {
                    if (ancm.Role == MemberRole.Supported && ancm.Active)
                    {
                        // Each active supported connection cuts its own span out of the pieces
                        // still uncovered.
                        gaps = new LineSeg(ancm.GetBegPoint(), ancm.GetEndPoint()).RemoveOverlapFromSegmentList(gaps, MemberOverlapTolerance);
                    }
                }

                foreach (LineSeg gap in gaps)
                {
                    IMemberConnection closestToGapBegin = null;
                    IMemberConnection closestToGapEnd = null;
                    float minDist2FromGapBegin = float.MaxValue;
                    float minDist2FromGapEnd = float.MaxValue;

                    if (supports != null && supports.GetLength(0) > 0)
                    {
                        foreach (IMemberConnection ancm in supports)
                        {
                            if (ancm.Role == MemberRole.Supported && ancm.Active)
                            {
                                FPoint beg = ancm.GetBegPoint();
                                FPoint end = ancm.GetEndPoint();

                                // Distances run from the gap start to each support's end and from
                                // the gap end to each support's begin, taken as absolute X
                                // distances.
                                float dist2FromGapBegin = Math.Abs(gap[0].X - end.X);
                                float dist2FromGapEnd = Math.Abs(gap[1].X - beg.X);

                                if (dist2FromGapBegin < minDist2FromGapBegin)
                                {
                                    minDist2FromGapBegin = dist2FromGapBegin;
                                    closestToGapBegin = ancm;
                                }

                                if (dist2FromGapEnd < minDist2FromGapEnd)
                                {
                                    minDist2FromGapEnd = dist2FromGapEnd;
                                    closestToGapEnd = ancm;
                                }
                            }
                        }
                    }

                    SupportGap gapInSupports = new SupportGap(gap, closestToGapBegin, closestToGapEnd);
                    foundSupportGaps.Add(gapInSupports);
                }
            }

            return foundSupportGaps;
        }

        /// <summary>
        /// Splits a point load between two ends by the lever rule: each end takes the share of the
        /// span on the far side of the load. For example, a load of 1000 at 3 on a span from 0 to
        /// 10 gives 700 to the begin and 300 to the end.
        /// </summary>
        private static void DividePointLoad(float xBegin, float xEnd, float xLoad, float magLoad, out float magLoadBegin, out float magLoadEnd)
        {
            float distBegin = Math.Abs(xLoad - xBegin);
            float distEnd = Math.Abs(xLoad - xEnd);

            float ratioBegin = Math.Abs((xLoad - xBegin) / (xEnd - xBegin));
            float ratioEnd = Math.Abs((xLoad - xEnd) / (xEnd - xBegin));

            magLoadBegin = magLoad * ratioEnd;
            magLoadEnd = magLoad * ratioBegin;
        }

        // Convert this line load to a point load plus two (or possibly one) reaction(s)
        private static void ConvertLineToPointInGap(float xLoadBeg, float xLoadEnd, float magnitudeStart, float magnitudeEnd, SupportGap gap, IMemberProblem mp, float yLoad, LoadCaseComponent loadType)
        {
            // Replaces the part of a line load lying over a gap with its total, read from a
            // bearing-origin DistLoad and placed at the trapezoid's centroid. For example,
            // magnitudes 100 and 200 from 0 to 6 put the total at 6×(100+400)/(3×300), about 3.33.
            // With no start support nothing is added. When both ends of the gap border the same
            // support, the total goes to that support's nearer end; otherwise it is divided over
            // the gap ends by the lever rule and applied at the start support's end and the end
            // support's begin.
            DistLoad loadConvertedToPoint = new DistLoad(magnitudeStart, magnitudeEnd, new Point3D(xLoadBeg, 0, 0), new Point3D(xLoadEnd, 0, 0), loadType, LoadOrigin.Bearing);

            float pointMag = loadConvertedToPoint.PointLoadValue;
            float pointXLocation = (xLoadEnd - xLoadBeg) * (loadConvertedToPoint.BegMagnitude + 2 * loadConvertedToPoint.EndMagnitude) / (3 * (loadConvertedToPoint.BegMagnitude + loadConvertedToPoint.EndMagnitude)) + xLoadBeg;

            if (gap.SupportAtStart == null)
            {
                // no active support borders this gap to carry the load
                return;
            }

            if (gap.SupportAtEnd == gap.SupportAtStart)
            {
                // then make support at closer end carry the inflicted point load
                if (Math.Abs(pointXLocation - gap.SupportAtStart.GetEndPoint().X) < Math.Abs(pointXLocation - gap.SupportAtStart.GetBegPoint().X))
                {
                    mp.AddAnalysisReaction(gap.SupportAtStart.GetEndPoint().X, yLoad, pointMag, loadType, gap.SupportAtStart.ConnectingEntityName, gap.SupportAtStart.ConnectingEntityGuid);
                }
                else
                {
                    mp.AddAnalysisReaction(gap.SupportAtStart.GetBegPoint().X, yLoad, pointMag, loadType, gap.SupportAtStart.ConnectingEntityName, gap.SupportAtStart.ConnectingEntityGuid);
                }
            }
            else
            {
                // apportion reactions to supports
                DividePointLoad(gap.GapSegment[0].X, gap.GapSegment[1].X, pointXLocation, pointMag, out float smallMagnitudePoint, out float bigMagnitudePoint);

                mp.AddAnalysisReaction(gap.SupportAtStart.GetEndPoint().X, yLoad, smallMagnitudePoint, loadType, gap.SupportAtStart.ConnectingEntityName, gap.SupportAtStart.ConnectingEntityGuid);
                mp.AddAnalysisReaction(gap.SupportAtEnd.GetBegPoint().X, yLoad, bigMagnitudePoint, loadType, gap.SupportAtEnd.ConnectingEntityName, gap.SupportAtEnd.ConnectingEntityGuid);
            }
        }

        /// <summary>
        /// Hands every load straight to the supports without analysis, after first clipping the
        /// loads to the member length. A point load is split evenly among the supports that contain
        /// it; over a gap, it goes by the lever rule to the supports on either side, or to the
        /// nearer end when one support borders both sides. A line load is copied onto each
        /// overlapping active support for the overlapping stretch, and each part over a gap becomes
        /// point reactions on the supports around that gap.
        /// </summary>
        private void PassLoadsDirectlyThrough(IMemberProblem mp)
        {
            // Rewrites the problem's loads in place, so the GetLoads call below sees the clipped
            // set.
            this.GetLoadsEnsuringWithinExtents(mp);

            foreach (IDistLoad tmp in mp.GetLoads())
            {
                DistLoad dl = (DistLoad)tmp;

                if (dl.IsPointLoad)
                {
                    float loc = dl.GetPointLoadLocation();

                    IMemberConnectionBase[] MPsupports = mp.GetSupports();
                    IMemberConnectionBase[] loadsSupports = GetThisLoadsSupports(loc, MPsupports, out ArrayList combinedGaps);

                    // For example, a point load of 900 inside three supports gives 300 to each. A
                    // load that no active support contains or borders adds nothing.
                    if (combinedGaps.Count == 0)
                    {
                        // split the point load evenly among the supports under it
                        for (int i = 0; i < loadsSupports.GetLength(0); ++i)
                        {
                            IMemberConnection im = loadsSupports[i] as IMemberConnection;

                            string connEntityName = im.ConnectingEntityName;
                            System.Guid connGuid = im.ConnectingEntityGuid;
                            mp.AddAnalysisReaction(loc, dl.StartLocation.Y, dl.PointLoadValue / loadsSupports.GetLength(0), dl.TypeOfLoad, connEntityName, connGuid);
                        }
                    }
                    else
                    {
                        // if between two supports inflict on closer support
                        foreach (SupportGap gap in combinedGaps)
                        {
                            if (gap.SupportAtEnd == gap.SupportAtStart)
                            {
                                // then make support at closer end carry the inflicted point load
                                if (Math.Abs(loc - gap.SupportAtStart.GetEndPoint().X) < Math.Abs(loc - gap.SupportAtStart.GetBegPoint().X))
                                {
                                    mp.AddAnalysisReaction(gap.SupportAtStart.GetEndPoint().X, dl.StartLocation.Y, dl.PointLoadValue, dl.TypeOfLoad, gap.SupportAtStart.ConnectingEntityName, gap.SupportAtStart.ConnectingEntityGuid);
                                }
                                else
                                {
                                    mp.AddAnalysisReaction(gap.SupportAtStart.GetBegPoint().X, dl.StartLocation.Y, dl.PointLoadValue, dl.TypeOfLoad, gap.SupportAtStart.ConnectingEntityName, gap.SupportAtStart.ConnectingEntityGuid);
                                }
                            }
                            else
                            {
                                FPoint pointStart = gap.SupportAtStart.GetEndPoint();
                                FPoint pointFinished = gap.SupportAtEnd.GetBegPoint();
                                // Lever rule over the stretch between the start support's end and
                                // the end support's begin.
                                DividePointLoad(pointStart.X, pointFinished.X, loc, dl.PointLoadValue, out float smallMagnitudePoint, out float bigMagnitudePoint);

                                mp.AddAnalysisReaction(gap.SupportAtStart.GetEndPoint().X, dl.StartLocation.Y, smallMagnitudePoint, dl.TypeOfLoad, gap.SupportAtStart.ConnectingEntityName, gap.SupportAtStart.ConnectingEntityGuid);
                                mp.AddAnalysisReaction(gap.SupportAtEnd.GetBegPoint().X, dl.StartLocation.Y, bigMagnitudePoint, dl.TypeOfLoad, gap.SupportAtEnd.ConnectingEntityName, gap.SupportAtEnd.ConnectingEntityGuid);
                            }
                        }
                    }
                }
                else
                {
                    Point3D ptStart = dl.StartLocation;
                    Point3D ptEnd = dl.EndLocation;

                    FPoint ptStart2d = new FPoint(ptStart.X, 0);
                    FPoint ptEnd2d = new FPoint(ptEnd.X, 0);
                    LineSeg memberSegment = new LineSeg(ptStart2d, ptEnd2d);

                    IMemberConnectionBase[] supports = mp.GetSupports();
                    for (int i = 0; i < supports.GetLength(0); ++i)
                    {
                        IMemberConnection j = supports[i] as IMemberConnection;

                        if (j.Role == MemberRole.Supported && j.Active)
                        {
                            float forConnectStart = j.GetBegPoint().X;
                            float forConnectEnd = j.GetEndPoint().X;
                            FPoint ptBeg2d = new FPoint(forConnectStart, 0);
                            FPoint ptConnEnd2d = new FPoint(forConnectEnd, 0);

                            LineSeg connSegment = new LineSeg(ptBeg2d, ptConnEnd2d);
                            LineSeg overlapSegment = default;
                            // Only overlaps longer than the distance tolerance carry load, so a
                            // support that merely touches an end of the load gets no reaction.
                            if (memberSegment.Overlap(connSegment, MemberOverlapTolerance, out overlapSegment) && overlapSegment.Length() > Units.ToleranceDistance)
                            {
                                string connEntityName = j.ConnectingEntityName;
                                System.Guid connGuid = j.ConnectingEntityGuid;
                                var okSoLenoverlapPoint2DsAreOnMemberSegment = overlapSegment.PointOn(memberSegment[0], MemberOverlapTolerance);
                                var areMEOtherOverlapPoint2DsAreOnMemberSegment = overlapSegment.PointOn(memberSegment[1], MemberOverlapTolerance);
                                // Magnitudes at the overlap ends are interpolated along the load.
                                // For example, 100 at 0 rising to 200 at 10, over a support from 4
                                // to 6, gives 140 and 160.
                                float pointMagSlope = (dl.EndMagnitude - dl.BegMagnitude) / (dl.EndLocation.X - dl.StartLocation.X);
                                float pMag = dl.BegMagnitude + pointMagSlope * (overlapSegment.StartPoint.X - dl.StartLocation.X);
                                float endMag = dl.BegMagnitude + pointMagSlope * (overlapSegment.EndPoint.X - dl.StartLocation.X);

                                // Both load ends on the overlap means the whole load lies on the
                                // support, and it is copied unchanged. With one end on it, that
                                // end is kept and the load stops at the support's edge. With
                                // neither, only the support's span is kept.
                                if (okSoLenoverlapPoint2DsAreOnMemberSegment && areMEOtherOverlapPoint2DsAreOnMemberSegment)
                                {
                                    mp.AddAnalysisReaction(dl.StartLocation.X, dl.StartLocation.Y, dl.BegMagnitude, dl.EndLocation.X, dl.EndLocation.Y, dl.EndMagnitude, dl.TypeOfLoad, connEntityName, connGuid);
                                }
                                else if (okSoLenoverlapPoint2DsAreOnMemberSegment && !areMEOtherOverlapPoint2DsAreOnMemberSegment)
                                {
                                    mp.AddAnalysisReaction(dl.StartLocation.X, dl.StartLocation.Y, dl.BegMagnitude, ((IMemberConnectionBase)j).GetEndPoint().X, dl.EndLocation.Y, endMag, dl.TypeOfLoad, connEntityName, connGuid);
                                }
                                else if (!okSoLenoverlapPoint2DsAreOnMemberSegment & areMEOtherOverlapPoint2DsAreOnMemberSegment)
                                {
                                    mp.AddAnalysisReaction(((IMemberConnectionBase)j).GetBegPoint().X, dl.StartLocation.Y, pMag, dl.EndLocation.X, dl.EndLocation.Y, dl.EndMagnitude, dl.TypeOfLoad, connEntityName, connGuid);
                                }
                                else
                                {
                                    mp.AddAnalysisReaction(((IMemberConnectionBase)j).GetBegPoint().X, dl.StartLocation.Y, pMag, ((IMemberConnectionBase)j).GetEndPoint().X, dl.EndLocation.Y, endMag, dl.TypeOfLoad, connEntityName, connGuid);
                                }
                            }
                        }
                    }

                    // Parts of the load over gaps between supports become point reactions on the neighbouring supports
                    foreach (SupportGap gap in FindSupportGaps(mp))
                    {
                        LineSeg gapOverlap = default;
                        // Gap parts follow the same four cases, and ConvertLineToPointInGap turns
                        // each into point reactions.
                        if (memberSegment.Overlap(gap.GapSegment, MemberOverlapTolerance, out gapOverlap) && gapOverlap.Length() > Units.ToleranceDistance)
                        {
                            bool startOnGap = gapOverlap.PointOn(memberSegment[0], MemberOverlapTolerance);
                            bool endOnGap = gapOverlap.PointOn(memberSegment[1], MemberOverlapTolerance);
                            float gapMagSlope = (dl.EndMagnitude - dl.BegMagnitude) / (dl.EndLocation.X - dl.StartLocation.X);
                            float gapStartMag = dl.BegMagnitude + gapMagSlope * (gapOverlap.StartPoint.X - dl.StartLocation.X);
                            float gapEndMag = dl.BegMagnitude + gapMagSlope * (gapOverlap.EndPoint.X - dl.StartLocation.X);

                            if (startOnGap & endOnGap)
                            {
                                ConvertLineToPointInGap(memberSegment[0].X, memberSegment[1].X, dl.BegMagnitude, dl.EndMagnitude, gap, mp, dl.StartLocation.Y, dl.TypeOfLoad);
                            }
                            else if (startOnGap && !endOnGap)
                            {
                                ConvertLineToPointInGap(memberSegment[0].X, gap.GapSegment[1].X, dl.BegMagnitude, gapEndMag, gap, mp, dl.StartLocation.Y, dl.TypeOfLoad);
                            }
                            else if (!startOnGap & endOnGap)
                            {
                                ConvertLineToPointInGap(gap.GapSegment[0].X, memberSegment[1].X, gapStartMag, dl.EndMagnitude, gap, mp, dl.StartLocation.Y, dl.TypeOfLoad);
                            }
                            else
                            {
                                ConvertLineToPointInGap(gap.GapSegment[0].X, gap.GapSegment[1].X, gapStartMag, gapEndMag, gap, mp, dl.StartLocation.Y, dl.TypeOfLoad);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds every load so that it lies between 0 and the cut length. A point load outside
        /// is moved to the nearer end. A line load running past an end is cut there, and the
        /// cut-off part becomes a point load at that end equal to the end magnitude times the
        /// overhang length divided by LoadEquivalences.PointLoadToLineLoadLength. Loads of origin
        /// Dead, Snow, Bearing or Other are then cleared and the rebuilt list is added.
        /// </summary>
        private void GetLoadsEnsuringWithinExtents(IMemberProblem mp)
        {
            float tol = Units.ToleranceDistance;
            float cutLength = mp.CutLength;
            ArrayList loadsYield = new ArrayList();

            foreach (IDistLoad tmp in mp.GetLoads())
            {
                DistLoad dl = (DistLoad)tmp;

                if (dl.IsPointLoad)
                {
                    // Check for a point load
                    float loc = dl.GetPointLoadLocation();

                    // A point load before 0 moves to 0, and one beyond the cut length moves to the
                    // cut length; it keeps its magnitudes and its start Y and Z.
                    if (loc < 0)
                    {
                        loc = 0;
                    }

                    if (loc > cutLength)
                    {
                        loc = cutLength;
                    }

                    Point3D p = new Point3D(loc, dl.StartLocation.Y, dl.StartLocation.Z);

                    DistLoad newLoad = new DistLoad(dl.BegMagnitude, dl.EndMagnitude, p, p, dl.TypeOfLoad, dl.Origin, dl.ChordType, dl.LoadSource, dl.FromAbove, dl.LoadSourceID);

                    loadsYield.Add(newLoad);
                }
                else
                {
                    float magStart = dl.BegMagnitude;
                    float magEnd = dl.EndMagnitude;

                    float locStart = dl.StartLocation.X;
                    float locEnd = dl.EndLocation.X;

                    // A line load within tolerance of both ends is copied as it is.
                    if (locStart + tol >= 0 && locEnd - tol <= cutLength)        // if load completely within ply boundary, nothing to do
                    {
                        DistLoad newLoad = new DistLoad(dl);
                        loadsYield.Add(newLoad);
                    }
                    else if (locStart + tol < 0 && locEnd - tol <= cutLength)   // if load staggered to left
                    {
                        // For example, a uniform 100 from -2 to 8 on a member 10 long gives
                        // 100×2/PointLoadToLineLoadLength as a point load at 0, plus a line load
                        // of 100 from 0 to 8.
                        float loc = 0.0f;
                        float yLoc = dl.StartLocation.Y;
                        float mag = magStart;

                        if (locEnd != locStart)
                        {
                            mag = magStart + ((loc - locStart) / (locEnd - locStart)) * (magEnd - magStart);
                        }

                        // The Y at the cut is interpolated only for sloped loads; a level load
                        // keeps its start Y.
                        if (dl.StartLocation.Y.IsNotEqual(dl.EndLocation.Y, Units.ToleranceDistance))
                        {
                            yLoc = dl.StartLocation.Y + (dl.EndLocation.Y - dl.StartLocation.Y) * (loc - locStart) / (dl.EndLocation.X - dl.StartLocation.X);
                        }

                        Point3D l = new Point3D(loc, yLoc, dl.StartLocation.Z);
                        float dPoint = mag * (loc - locStart) / LoadEquivalences.PointLoadToLineLoadLength;
                        DistLoad newLoad = new DistLoad(dPoint, dPoint, l, l, dl.TypeOfLoad, dl.Origin, dl.ChordType, dl.LoadSource, dl.FromAbove, dl.LoadSourceID);
                        loadsYield.Add(newLoad);

                        newLoad = new DistLoad(mag, magEnd, l, dl.EndLocation, dl.TypeOfLoad, dl.Origin, dl.ChordType, dl.LoadSource, dl.FromAbove, dl.LoadSourceID);
                        loadsYield.Add(newLoad);
                    }
                    else if (locStart + tol >= 0 && locEnd - tol > cutLength)   // if load staggered to right
                    {
                        // Mirror of the left case: the load is cut at the cut length, and the
                        // overhang past it becomes a point load there.
                        float loc = cutLength;
                        float yLoc = dl.EndLocation.Y;
                        float mag = magEnd;

                        if (locEnd != locStart)
                        {
                            mag = magStart + ((loc - locStart) / (locEnd - locStart)) * (magEnd - magStart);
                        }

                        if (dl.StartLocation.Y.IsNotEqual(dl.EndLocation.Y, Units.ToleranceDistance))
                        {
                            yLoc = dl.StartLocation.Y + (dl.EndLocation.Y - dl.StartLocation.Y) * (loc - locStart) / (dl.EndLocation.X - dl.StartLocation.X);
                        }

                        Point3D l = new Point3D(loc, yLoc, dl.EndLocation.Z);
                        float dPoint = mag * (locEnd - loc) / LoadEquivalences.PointLoadToLineLoadLength;
                        DistLoad newLoad = new DistLoad(dPoint, dPoint, l, l, dl.TypeOfLoad, dl.Origin, dl.ChordType, dl.LoadSource, dl.FromAbove, dl.LoadSourceID);
                        loadsYield.Add(newLoad);

                        newLoad = new DistLoad(magStart, mag, dl.StartLocation, l, dl.TypeOfLoad, dl.Origin, dl.ChordType, dl.LoadSource, dl.FromAbove, dl.LoadSourceID);
                        loadsYield.Add(newLoad);
                    }
                    else
                    {
                        // if load extends beyond both ends of ply problem
                        float locStartClipped = 0.0f;
                        float yStart = dl.StartLocation.Y;

                        float locEndClipped = cutLength;
                        float yEnd = dl.EndLocation.Y;

                        float magStartClipped = magStart;
                        float magEndClipped = magEnd;

                        if (locEnd != locStart)
                        {
                            magStartClipped = magStart + ((locStartClipped - locStart) / (locEnd - locStart)) * (magEnd - magStart);
                            magEndClipped = magStart + ((locEndClipped - locStart) / (locEnd - locStart)) * (magEnd - magStart);
                        }

                        if (dl.StartLocation.Y.IsNotEqual(dl.EndLocation.Y, Units.ToleranceDistance))
                        {
                            yStart = dl.StartLocation.Y + (dl.EndLocation.Y - dl.StartLocation.Y) * (locStartClipped - locStart) / (dl.EndLocation.X - dl.StartLocation.X);
                            yEnd = dl.StartLocation.Y + (dl.EndLocation.Y - dl.StartLocation.Y) * (locEndClipped - locStart) / (dl.EndLocation.X - dl.StartLocation.X);
                        }

                        Point3D lStart = new Point3D(locStartClipped, yStart, dl.StartLocation.Z);
                        Point3D lEnd = new Point3D(locEndClipped, yEnd, dl.EndLocation.Z);

                        // Both overhangs become point loads, at 0 and at the cut length, each
                        // using the magnitude interpolated at its own cut.
                        float dPoint = magStartClipped * (locStartClipped - locStart) / LoadEquivalences.PointLoadToLineLoadLength;
                        DistLoad newLoad = new DistLoad(dPoint, dPoint, lStart, lStart, dl.TypeOfLoad, dl.Origin, dl.ChordType, dl.LoadSource, dl.FromAbove, dl.LoadSourceID);
                        loadsYield.Add(newLoad);

                        dPoint = magEndClipped * (locEnd - locEndClipped) / LoadEquivalences.PointLoadToLineLoadLength;
                        newLoad = new DistLoad(dPoint, dPoint, lEnd, lEnd, dl.TypeOfLoad, dl.Origin, dl.ChordType, dl.LoadSource, dl.FromAbove, dl.LoadSourceID);
                        loadsYield.Add(newLoad);

                        newLoad = new DistLoad(magStartClipped, magEndClipped, lStart, lEnd, dl.TypeOfLoad, dl.Origin, dl.ChordType, dl.LoadSource, dl.FromAbove, dl.LoadSourceID);
                        loadsYield.Add(newLoad);
                    }
                }
            }

            // The rebuilt loads replace those of the four cleared origin types only after every
            // load has been read.
            mp.ClearLoadsByOriginType(LoadOrigin.Dead);
            mp.ClearLoadsByOriginType(LoadOrigin.Snow);
            mp.ClearLoadsByOriginType(LoadOrigin.Bearing);
            mp.ClearLoadsByOriginType(LoadOrigin.Other);

            foreach (IDistLoad newLoad in loadsYield)
            {
                mp.AddLoad(newLoad);
            }
        }

        /// <summary>
        /// Every load record sent to the analyzer starts here, so the main loads and the extra
        /// front and back loads from SqueezeLoads share the same lineSpecial.
        /// </summary>
        private static LDG5Load GetDefaultLDG5Load()
        {
            LDG5Load l = new LDG5Load
            {
                lineSpecial = 5,
            };

            return l;
        }

        // Round values below 0.0001 to zero.
        private static float round0f(float input)
        {
            if (Math.Abs(input) < 0.0001f)
            {
                return 0.0f;
            }

            return input;
        }

        /// <summary>
        /// Writes a solid member's text profile for the internal analyzer as a list of lines. In
        /// order: unit and version headers, a member line built from the label, a parameter line, a
        /// count line, one line per analysis node, the member outline, and trailing lines ending
        /// with DESIGNFLAG_FULL. Positions are converted to feet, and the level name falls back to
        /// First Floor when the problem has none.
        /// </summary>
        private static List<string> GetOFSAnalyzerProfile(IMemberProblem mp, bool outputToTrace, float maximumAllowableSmoothableLoad, IJobPortalEx portal)
        {
            List<string> commSet = new List<string>();
            Units units = UnitsFactory.DefaultInstance;

            float pointLoadLocation = units.InternalToDistance(0.333f, Units.LengthUnits.Feet);
            float nonStructLoadLocation = units.InternalToDistance(0.666f, Units.LengthUnits.Feet);
            float baseFtFilterBearingLengthVsPointLoad = units.InternalToDistance(2f, Units.LengthUnits.Feet);

            float assumePlyToless = units.InternalToDistance(8.0938f, Units.LengthUnits.Feet);
            float midBeam = units.InternalToDistance(mp.CutLength, Units.LengthUnits.Feet);
            string levelName = mp.CurrentLevelName == null ? "First Floor" : mp.CurrentLevelName;

            commSet.Add("Imperial2");
            commSet.Add("VERSION 5.501");
            string label = mp.Label;
            // The label is cleaned the same way as in SetupEngParameters, but without the design
            // tag, and it appears twice on the FL line.
            label = label.Replace(" ", "");         // get rid of spaces
            if (label != null && label != "")
            {
                label = FileHelper.ReplaceInvalidFileNameChars(label, 'X');    // make it a valid file name
            }
            else
            {
                label = "_";
            }

            commSet.Add("FL " + label + " MASTER " + label);
            // midBeam, the cut length in feet, fills placeholder 4 and the ply count fills
            // placeholder 7; the level name is written quoted near the end.
            commSet.Add(string.Format("1 {0} {1} {2} {3} {4} {5} {6} {7} 0 {8} {9} {10} {11} {12} {13} 1 1 {14} {15} \"{16}\" \"\"", pointLoadLocation, nonStructLoadLocation, 0d, 0d, midBeam, 0.125d, 0.2917d, mp.Ply, 1.5708d, 1.5708d, 1.5708d, 1.5708d, 1.5708d, 1.5708d, baseFtFilterBearingLengthVsPointLoad, assumePlyToless, levelName));
            int whatAmICallThis = mp.TypeOfMember == MemberProblemType.RoofRidgeHanger ? 4 : 10;     // 4 is the ridge code, 10 the default unknown type

            ISupportNode[] analysisNodes = mp.DetermineAnalysisNodes(outputToTrace, out ArrayList combinedNodes, maximumAllowableSmoothableLoad);
            combinedNodes = null;
            // Bearings of this member, used below to read each node's support release value.
            List<IBearing> bearings = Daldaren.ServiceInterfaces.EntityEnumerableUtilities.Filter<IBearing>(portal.Job.Entities, true).Where(b => b.ISupported.ID == mp.ParentID).ToList();
            // The count line starts with the number of analysis nodes, which matches the node
            // lines written next.
            commSet.Add(analysisNodes.GetLength(0) + " 0 " + whatAmICallThis + " 0 ");

            foreach (ISupportNode tmpNode in analysisNodes)
            {
                SupportNode san = (SupportNode)tmpNode;
                // Node X is the analysis node position; elevation is always written as 0.
                float x = san.NodePosition;
                float elev = 0.0f;

                string boardType = "CROSS";
                string supportType = "WALL";
                string supportResultType = "Unknown";
                string fixity;

                // Fixity values not listed are written as pinned.
                switch (san.Fixity)
                {
                    case BearingFixity.Pinned: fixity = "P"; break;
                    case BearingFixity.HorizontalRoller: fixity = "HR"; break;
                    case BearingFixity.VerticalRoller: fixity = "VR"; break;
                    default: fixity = "P"; break;
                }

                int xuxp = 0;
                // The release value comes from the bearing whose supporter matches the node. It is
                // 0 when no bearing matches, and always 0 in the Windows services configuration.
                if (!ProgramConfiguration.IsCurrentConfiguration(Configuration.WindowsServices))
                {
                    IBearing tmpBrg = bearings.Where(b => b.ISupporter.ID == san.SupporterGUID).FirstOrDefault();
                    if (tmpBrg != null)
                    {
                        xuxp = (int)((IParentBearing)tmpBrg).ConsiderSupportRelease;
                    }
                    else
                    {
                        xuxp = 0;
                    }
                }
                else
                {
                    xuxp = 0;
                }

                var al = new StringBuilder();
                al.AppendFormat("{0:0.000} {1:0.000}", units.InternalToDistance(x, Units.LengthUnits.Feet), units.InternalToDistance(elev, Units.LengthUnits.Feet));
                // A vertically restrained node gets Y+ in front of its fixity code, for example
                // Y+,P instead of P.
                if (san.VertRestraint)
                {
                    commSet.Add(al.ToString() + " 0 0 " + boardType + " " + supportType + " " + supportResultType + " " + xuxp + " Y+," + fixity);
                }
                else
                {
                    commSet.Add(al.ToString() + " 0 0 " + boardType + " " + supportType + " " + supportResultType + " " + xuxp + " " + fixity);
                }
            }

            var midPolygon = mp.Center2DPoly;
            if (midPolygon != (Polygon4)null)
            {
                // Clipped ends are squared up before the outline is written; a null polygon writes
                // a zero outline instead.
                midPolygon = CorrectClippedPolygon(midPolygon, mp);
            }
            if (midPolygon == null)
            {
                commSet.Add(string.Format(" 0 {0 } {1}", 0d, 0d)); // no loading for this member
                commSet.Add("0");
            }
            else
            {
                // All four corners are converted to feet before writing.
                midPolygon = new Polygon4(units.InternalToDistance(midPolygon[0].X, Units.LengthUnits.Feet), units.InternalToDistance(midPolygon[0].Y, Units.LengthUnits.Feet), units.InternalToDistance(midPolygon[1].X, Units.LengthUnits.Feet), units.InternalToDistance(midPolygon[1].Y, Units.LengthUnits.Feet), units.InternalToDistance(midPolygon[2].X, Units.LengthUnits.Feet), units.InternalToDistance(midPolygon[2].Y, Units.LengthUnits.Feet), units.InternalToDistance(midPolygon[3].X, Units.LengthUnits.Feet), units.InternalToDistance(midPolygon[3].Y, Units.LengthUnits.Feet));

                commSet.Add(4 + " 0 0");

                if (midPolygon[0].X > midPolygon[1].X)
                {
                    FPoint z = midPolygon[2];
                    var al2 = new StringBuilder();
                    al2.AppendFormat("{0:0.000} {1:0.000}", round0f(z.X), round0f(z.Y));
                    commSet.Add(al2.ToString());
                    al2.Clear();
                    al2.AppendFormat("{0:0.000} {1:0.000}", z.X, z.Y);
                    commSet.Add(al2.ToString());
                    z = midPolygon[3];
                    commSet.Add(z.X + " " + z.Y);
                    commSet.Add(z.X + " " + z.Y);
                    commSet.Add("2");
                    z = midPolygon[1];
                    commSet.Add(z.X + " " + z.Y);
                    z = midPolygon[0];
                    commSet.Add(z.X + " " + z.Y);
                }
                else
                {
                    for (int i = 3; i > 1; --i)
                    {
                        FPoint z = midPolygon[i];
                        var al3 = new StringBuilder();
                        al3.AppendFormat("{0:0.000} {1:0.000}", z.X, z.Y);
                        commSet.Add(al3.ToString());
                        commSet.Add(al3.ToString());
                    }

                    commSet.Add("2");

                    for (int i = 0; i < 2; ++i)
                    {
                        FPoint z = midPolygon[i];
                        var al4 = new StringBuilder();
                        al4.AppendFormat("{0:0.000} {1:0.000}", z.X, z.Y);
                        commSet.Add(al4.ToString());
                    }
                }
            }

            commSet.Add("0");

            commSet.Add(string.Format("{0} {1} {2} {3}", 0d, 0d, 0d, 0d));
            commSet.Add("DESIGNFLAG_FULL");
            return commSet;
        }

        /// <summary>
        /// Returns the outline unchanged when its top and bottom edges have equal length; otherwise
        /// it rebuilds it from the cut faces. The new bottom corners are the two most distant
        /// points among all corners projected onto the bottom line. Each top corner is placed on
        /// the top line, by vertical projection for a vertical end cut or by perpendicular
        /// projection for a perpendicular one. If either end's cut is neither, the original outline
        /// is returned.
        /// </summary>
        private static Polygon4 CorrectClippedPolygon(Polygon4 poly, IMemberProblem mp)
        {
            FPoint pointBL = poly.BottomLeft();
            FPoint pointBR = poly.BottomRight();
            FPoint pointTL = poly.TopLeft();
            FPoint pointTR = poly.TopRight();

            float lenBottomSquared = pointBL.DistanceSq(pointBR);
            float lenTopSquared = pointTL.DistanceSq(pointTR);
            if (lenBottomSquared.IsEqual(lenTopSquared, Units.ToleranceDistance))
            {
                return poly;
            }

            ContactSurfaceCollection cscA = mp.GetCutContactSurfaces();
            Plane3D planeBottom = null;
            Plane3D planeRight = null;
            Plane3D planeLeft = null;
            foreach (ContactSurface cs in cscA)
            {
                if (cs.Face == ContactFaceType.Bottom)
                {
                    planeBottom = cs.Plane;
                }
                else if (cs.Face == ContactFaceType.Right)
                {
                    planeRight = cs.Plane;
                }
                else if (cs.Face == ContactFaceType.Left)
                {
                    planeLeft = cs.Plane;
                }
            }

            GetPlaneCutDirection(planeLeft, planeBottom, out bool vertCutLeft, out bool perpCutLeft);
            GetPlaneCutDirection(planeRight, planeBottom, out bool vertCutRight, out bool perpCutRight);

            Polygon4 newPoly = new Polygon4();
            LineEq lineBtm = new LineEq(poly.BottomLeft(), poly.BottomRight());
            LineEq lineTop = new LineEq(poly.TopLeft(), poly.TopRight());
            FPointArray pointsProjectedOntoBtm = new FPointArray();
            foreach (FPoint tmpPoint in poly.Points)
            {
                var ptProject = lineBtm.Project(tmpPoint);
                pointsProjectedOntoBtm.Add(ptProject);
            }

            pointsProjectedOntoBtm.GetMostDistantPoints(out FPoint ptBL, out FPoint ptBR);

            newPoly[0] = ptBL;
            newPoly[1] = ptBR;
            if (vertCutRight)
            {
                newPoly[2] = lineTop.VerticallyProject(ptBR.X);
            }
            else if (perpCutRight)
            {
                newPoly[2] = lineTop.Project(ptBR);
            }
            else
            {
                return poly;
            }

            if (vertCutLeft)
            {
                newPoly[3] = lineTop.VerticallyProject(ptBL.X);
            }
            else if (perpCutLeft)
            {
                newPoly[3] = lineTop.Project(ptBL);
            }
            else
            {
                return poly;
            }

            return newPoly;
        }

        /// <summary>
        /// Classifies an end cut against the bottom face: vertical within the angle tolerance, else
        /// perpendicular to the bottom plane, else neither, with both flags false. A missing end
        /// plane counts as perpendicular.
        /// </summary>
        private static void GetPlaneCutDirection(Plane3D plane, Plane3D bottomPlane, out bool vertCut, out bool perpCut)
        {
            vertCut = false;
            perpCut = false;
            if (plane == null) // without a plane, assume a perpendicular cut
            {
                perpCut = true;
                return;
            }

            if (plane.IsVertical(Units.ToleranceAngleInRadians))
            {
                vertCut = true;
            }
            else if (plane.IsPerpendicularTo(bottomPlane))
            {
                perpCut = true;
            }
        }

        /// <summary>
        /// Converts each load on the member into one or more LDG5Load records, in feet and pounds
        /// per foot, clipped to the supported extent. NaN loads are skipped, and so are dead-origin
        /// loads on roof jacks and floor joists outside the Windows services configuration. Wind
        /// loads skip negative support removal, and load types that use pattern loading are sent in
        /// position. SqueezeLoads may add front and back records for the overhangs.
        /// </summary>
        private static List<LDG5Load> GetOFSAnalyzerLoading(IMemberProblem mp, float maxAllowableSmoothableLoad)
        {
            List<LDG5Load> loadsReport = new List<LDG5Load>();

            // The sum of the inch and sixteenth-inch tolerances: how far an end node may sit from
            // the member end and still set the clip.
            float distanceJustAtLeast1Inch = Units.TolInchToInternal + Units.TolSixteenthInchToInternal;

            ISupportNode[] analysisNodes = mp.DetermineAnalysisNodes(false, out ArrayList combinedNodes, maxAllowableSmoothableLoad);

            // find the extents of the supports
            float xRightMax = float.MinValue;
            float xLeftMin = float.MaxValue;
            if (analysisNodes != null)
            {
                foreach (ISupportNode tmpNode in analysisNodes)
                {
                    SupportNode san = (SupportNode)tmpNode;

                    if (san.NodePosition > xRightMax)
                    {
                        xRightMax = san.NodePosition;
                    }

                    if (san.NodePosition < xLeftMin)
                    {
                        xLeftMin = san.NodePosition;
                    }
                }
            }

            // loads are squeezed to lie between these limits
            float extremeRightX = float.MinValue, clipLeftX = float.MaxValue, clipRightX = float.MinValue;
            // With no nodes, no clipping is done. Otherwise, the left clip is the leftmost node
            // when it lies within that reach of 0, and 0 otherwise. The right clip is the
            // rightmost node when it lies within that reach of the member's right end, and that
            // end otherwise. For example, a left node at half an inch clips loads at half an inch,
            // while a node a foot in leaves the clip at 0.
            if (xRightMax != float.MinValue)
            {
                if (mp is IMemberProblemTruss)
                {
                    IMemberProblemTruss b = mp as IMemberProblemTruss;
                    // For trusses, the right end is the last point of the extended top chord
                    // profile; for other members, it is corner 1 of the centre polygon.
                    extremeRightX = b.ExtendedTCProfile[b.ExtendedTCProfile.Length - 1].X;
                }
                else
                {
                    extremeRightX = mp.Center2DPoly[1].X;
                }

                if (xLeftMin <= distanceJustAtLeast1Inch)
                {
                    clipLeftX = xLeftMin;
                }
                else
                {
                    clipLeftX = 0.0f;
                }

                if (xRightMax >= extremeRightX - distanceJustAtLeast1Inch)
                {
                    clipRightX = xRightMax;
                }
                else
                {
                    clipRightX = extremeRightX;
                }
            }

            Units units = UnitsFactory.DefaultInstance;

            foreach (IDistLoad tmpLoad in mp.GetLoads())
            {
                DistLoad dLoad = (DistLoad)tmpLoad;

                if (float.IsNaN(dLoad.BegMagnitude) || float.IsNaN(dLoad.EndMagnitude))
                {
                    continue;
                }

                if ((mp.TypeOfMember == MemberProblemType.RoofJack || mp.TypeOfMember == MemberProblemType.FloorJoist)
                    && !ProgramConfiguration.IsCurrentConfiguration(Configuration.WindowsServices)
                    && dLoad.Origin == LoadOrigin.Dead)
                {
                    continue;
                }

                LDG5Load ldg5 = GetDefaultLDG5Load();

                ldg5.LDG5Type = (int)dLoad.TypeOfLoad;
                if (dLoad.ChordType == ChordTypes.bottom)
                {
                    ldg5.chordType = LDG5Load.ChordType.bottomChord;
                }
                else
                {
                    ldg5.chordType = LDG5Load.ChordType.topChord;
                }

                ldg5.direction = LDG5Load.Direction.down;

                ldg5.bSkipNegSupRemoval = LoadCaseComponentUtilities.IsWindLoadType(dLoad.TypeOfLoad);

                if (LoadCaseComponentUtilities.UsesPatternLoadingForInternalAnalysisEngine(dLoad.TypeOfLoad))
                {
                    ldg5.skipLoadConfig = LDG5Load.SkipLoadConfig.loadInPosition;
                }
                else
                {
                    ldg5.skipLoadConfig = LDG5Load.SkipLoadConfig.allLoadsSent;
                }

                // loads normal to a plane only count with their vertical component
                float directionFactor = 1.0f;
                // For example, a plane direction with C of 0.8 and length 1 keeps 80 percent of
                // the load.
                if (dLoad.Direction == LoadDirection.Normal && dLoad.PlaneDir.Length() != 0.0f)
                {
                    directionFactor = Math.Abs(dLoad.PlaneDir.C / dLoad.PlaneDir.Length());
                }

                float startX = dLoad.StartLocation.X;
                float startY = dLoad.StartLocation.Y;
                float startV = dLoad.BegMagnitude * directionFactor;
                float endX = dLoad.EndLocation.X;
                float endY = dLoad.EndLocation.Y;
                float endV = dLoad.EndMagnitude * directionFactor;
                bool canSqueeze = false;
                // loadLength is the 3D distance between the load ends, while the test below uses
                // only the X extent.
                float loadLength = dLoad.StartLocation.Distance(dLoad.EndLocation);

                // Loads spanning less than half a foot horizontally are adjusted. A zero-length
                // point load is widened to PointLoadToLineLoadLength, centred on its position. A
                // steep load has its magnitudes multiplied by its true length over its X extent,
                // so 1 foot of load over 0.25 foot horizontally is multiplied by 4. A vertical
                // load with no X extent is neither adjusted nor squeezed.
                if (Math.Abs(endX - startX) < UnitsFactory.DefaultInstance.DistanceToInternal(0.5f, Units.LengthUnits.Feet))
                {
                    if (loadLength == 0.0f)
                    {
                        // spread a point load over the equivalent line load length
                        float halfWidth = 0.5f * LoadEquivalences.PointLoadToLineLoadLength;
                        startX -= halfWidth;
                        endX += halfWidth;
                        canSqueeze = true;
                    }
                    else if (endX - startX != 0.0f)
                    {
                        // steep load: keep its total on the short horizontal extent
                        float lengthRatio = Math.Abs(loadLength / (endX - startX));
                        startV *= lengthRatio;
                        endV *= lengthRatio;
                        canSqueeze = true;
                    }
                }
                else
                {
                    canSqueeze = true;
                }

                if (canSqueeze && xRightMax != float.MinValue)
                {
                    // Only a load that crosses a clip is squeezed. SqueezeLoads moves the ends to
                    // the clip and may add records to loadsReport ahead of this one.
                    bool bStart = startX < clipLeftX;
                    bool bEnd = endX > clipRightX;
                    if (bStart || bEnd)
                    {
                        SqueezeLoads(clipLeftX, clipRightX, ldg5, loadsReport, bStart, bEnd, ref startV, ref endV, ref startX, ref startY, ref endX, ref endY);
                    }
                }

                LoadPoint startPoint = new LoadPoint(units.InternalToDistance(startX, Units.LengthUnits.Feet), units.InternalToDistance(startY, Units.LengthUnits.Feet), units.InternalToForcePerUnitLength(startV, Units.ForcePerUnitLengthUnits.lb_ft));
                LoadPoint endPoint = new LoadPoint(units.InternalToDistance(endX, Units.LengthUnits.Feet), units.InternalToDistance(endY, Units.LengthUnits.Feet), units.InternalToForcePerUnitLength(endV, Units.ForcePerUnitLengthUnits.lb_ft));
                ldg5.points.Add(startPoint);
                ldg5.points.Add(endPoint);

                // The record is dropped when both ends are under 0.01 lb/ft in size, for example
                // 0.004 and -0.006.
                if (!(Math.Abs(startPoint.ptLoad5) < 0.01f) || !(Math.Abs(endPoint.ptLoad5) < 0.01f))
                {
                    loadsReport.Add(ldg5);
                }
            }

            return loadsReport;
        }

        /// <summary>
        /// Total force of a two-point record: the average magnitude times the distance between the
        /// points, so 100 and 300 over 4 give 800. Any other point count gives 0.
        /// </summary>
        private static float GetLoad(LDG5Load load)
        {
            if (load.points.Count == 2)
            {
                LoadPoint ldBeg = load.points[0];
                LoadPoint ldEnd = load.points[1];
                float mag = (ldBeg.ptLoad5 + ldEnd.ptLoad5) * 0.5f;
                float lengthAssociatedWithLoad = new FPoint(ldBeg.xLoad5Location, ldBeg.yLoad5Location).Distance(new FPoint(ldEnd.xLoad5Location, ldEnd.yLoad5Location));
                return mag * lengthAssociatedWithLoad;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Pulls a load that runs past xMin or xMax back to that limit, adjusting the ends passed
        /// by reference. When more than PointLoadToLineLoadLength of load remains inside, the end
        /// is cut at the limit with Y and magnitude interpolated. The cut-off area then becomes an
        /// extra uniform record of that width just inside the limit, added to ldg only when the
        /// area is not negligible. When less remains, the whole load becomes a uniform load of that
        /// width against the limit, carrying the full area. The left side is handled before the
        /// right.
        /// </summary>
        private static void SqueezeLoads(float xMin, float xMax, LDG5Load ldgLoad, List<LDG5Load> ldg, bool bStart, bool bEnd, ref float startV, ref float endV, ref float startX, ref float startY, ref float endX, ref float endY)
        {
            float slope = (endY - startY) / (endX - startX);
            float vSlope = (endV - startV) / (endX - startX);

            if (bStart)    // if load staggered to the left
            {
                // For example, take xMin 2 and a uniform 100 from 0 to 10, where the 8 left inside
                // exceeds PointLoadToLineLoadLength. The load then starts at 2 with 100, and the
                // front record carries 200 divided by PointLoadToLineLoadLength, starting at 2.
                float diff = xMin - startX;
                float oldV = startV;
                float oldVEnd = endV;

                float oldX = startX;
                float oldEndX = endX;

                if (endX - xMin > LoadEquivalences.PointLoadToLineLoadLength)
                {
                    startX = xMin;      // Won't always fall at the correct point we shift this
                    startY = startY + diff * slope;
                    startV = startV + diff * vSlope;

                    LDG5Load ldGFront = GetDefaultLDG5Load();
                    ldGFront.LDG5Type = ldgLoad.LDG5Type;
                    ldGFront.chordType = ldgLoad.chordType;
                    ldGFront.direction = ldgLoad.direction;
                    ldGFront.bSkipNegSupRemoval = ldgLoad.bSkipNegSupRemoval;
                    ldGFront.skipLoadConfig = ldgLoad.skipLoadConfig;

                    float area = 0.5f * (oldV + startV) * diff;

                    if (Math.Abs(area) > Units.TolPoundToInternal * 0.01f)
                    {
                        float x2 = startX;
                        float x1 = startX + LoadEquivalences.PointLoadToLineLoadLength;
                        float amt = area / LoadEquivalences.PointLoadToLineLoadLength;
                        float y1 = startY;
                        float y2 = startY;

                        y2 += slope * (x1 - x2);

                        Units u = UnitsFactory.DefaultInstance;
                        LoadPoint f = new LoadPoint(u.InternalToDistance(x2, Units.LengthUnits.Feet), u.InternalToDistance(y1, Units.LengthUnits.Feet), u.InternalToForcePerUnitLength(amt, Units.ForcePerUnitLengthUnits.lb_ft));
                        LoadPoint lo = new LoadPoint(u.InternalToDistance(x1, Units.LengthUnits.Feet), u.InternalToDistance(y2, Units.LengthUnits.Feet), u.InternalToForcePerUnitLength(amt, Units.ForcePerUnitLengthUnits.lb_ft));

                        ldGFront.points.Add(f);
                        ldGFront.points.Add(lo);
                        ldg.Add(ldGFront);
                    }
                }
                else
                {
                    startX = xMin;      // Won't always fall at the correct point we shift this
                    endX = xMin + LoadEquivalences.PointLoadToLineLoadLength;
                    startY = startY + diff * slope;
                    endY = endY + (endX - oldEndX) * slope;

                    // The area is the whole trapezoid between the original ends, so the load's
                    // total is kept.
                    float area = 0.5f * (oldV + oldVEnd) * (oldEndX - oldX);

                    // makes a point load
                    float amt = area / LoadEquivalences.PointLoadToLineLoadLength;
                    startV = amt;
                    endV = amt;
                }
            }

            if (bEnd)    // if load staggered to the right
            {
                // The right side works on the values the left side left behind, so a load crossing
                // both limits is first cut or moved at xMin.
                float diff = endX - xMax;
                float oldValEnd = endV;
                float oldXStart = startX;

                if (xMax - startX > LoadEquivalences.PointLoadToLineLoadLength)
                {
                    endX = xMax;        // Won't always fall at the correct point we shift this
                    endY = endY - diff * slope;
                    endV = endV - diff * vSlope;

                    LDG5Load ldgBack = GetDefaultLDG5Load();
                    ldgBack.LDG5Type = ldgLoad.LDG5Type;
                    ldgBack.chordType = ldgLoad.chordType;
                    ldgBack.direction = ldgLoad.direction;
                    ldgBack.bSkipNegSupRemoval = ldgLoad.bSkipNegSupRemoval;
                    ldgBack.skipLoadConfig = ldgLoad.skipLoadConfig;

                    float area = 0.5f * (oldValEnd + endV) * diff;

                    if (Math.Abs(area) > Units.TolPoundToInternal * 0.01f)
                    {
                        float x1 = endX - LoadEquivalences.PointLoadToLineLoadLength;
                        float x2 = endX;
                        float amt = area / LoadEquivalences.PointLoadToLineLoadLength;
                        float y1 = endY;
                        float y2 = endY;

                        y1 += slope * (x1 - x2);

                        Units u = UnitsFactory.DefaultInstance;
                        LoadPoint f = new LoadPoint(u.InternalToDistance(x1, Units.LengthUnits.Feet), u.InternalToDistance(y1, Units.LengthUnits.Feet), u.InternalToForcePerUnitLength(amt, Units.ForcePerUnitLengthUnits.lb_ft));
                        LoadPoint lo = new LoadPoint(u.InternalToDistance(x2, Units.LengthUnits.Feet), u.InternalToDistance(y2, Units.LengthUnits.Feet), u.InternalToForcePerUnitLength(amt, Units.ForcePerUnitLengthUnits.lb_ft));

                        ldgBack.points.Add(f);
                        ldgBack.points.Add(lo);
                        ldg.Add(ldgBack);
                    }
                }
                else
                {
                    // The load is too short to trim, so it is moved to end at xMax. As on the
                    // left side, its full area is kept as a uniform short load.
                    float area = 0.5f * (startV + oldValEnd) * (endX - startX);

                    startX = xMax - LoadEquivalences.PointLoadToLineLoadLength;
                    endX = xMax;        // Won't always fall at the correct point we shift this
                    startY = startY + (startX - oldXStart) * slope;
                    endY = endY - diff * slope;

                    // makes a point load
                    float amt = area / LoadEquivalences.PointLoadToLineLoadLength;
                    startV = amt;
                    endV = amt;
                }
            }
        }

        /// <summary>
        /// Writes a component test entry with a note about the data directory and a single detail
        /// line, then closes the entry.
        /// </summary>
        public void RunComponentTest(TestLog log)
        {
            log.StartComponentTest(@"DaldaRen Analyzer - mind you have daldaren\data configured!");
            log.LogTestDetail("Startup, sanity check run of simple design and then shutdown", true);
            log.EndComponentTest();
        }

        /// <summary>
        /// Converts an analyzer reaction location from inches to internal units. For parents that
        /// expose a truss member problem, it also shifts the location by the profile's MessyOffset.
        /// </summary>
        private static void GetLocalCoords(ReactionPoint reactionPt, IMemberProblem mp, out float xLoc, out float yLoc)
        {
            xLoc = UnitsFactory.DefaultInstance.DistanceToInternal(reactionPt.GetXLocation(), Units.LengthUnits.Inches);
            yLoc = UnitsFactory.DefaultInstance.DistanceToInternal(reactionPt.GetYLocation(), Units.LengthUnits.Inches);

            if (mp.Parent is IExposesMemberProblemTruss mpMy)
            {
                xLoc += ((ITrussProfile)mpMy).MessyOffset.X;
                yLoc += ((ITrussProfile)mpMy).MessyOffset.Y;
            }
        }

        /// <summary>
        /// Pairs an uncovered stretch of the member with the connections on either side.
        /// SupportAtStart is the connection whose end is nearest the gap start, and SupportAtEnd
        /// the one whose begin is nearest the gap end. Either is null when no active supported
        /// connection exists, and both can be the same connection.
        /// </summary>
        internal class SupportGap
        {
            private LineSeg gapSeg;
            private IMemberConnection supportAtSmall;
            private IMemberConnection supportAtLarge;

            public SupportGap(LineSeg seg, IMemberConnection closestToGapBegin, IMemberConnection closestToGapEnd)
            {
                this.GapSegment = new LineSeg(seg);
                this.SupportAtStart = closestToGapBegin;
                this.SupportAtEnd = closestToGapEnd;
            }

            public LineSeg GapSegment
            {
                get
                {
                    return this.gapSeg;
                }

                set
                {
                    this.gapSeg = value;
                }
            }

            public IMemberConnection SupportAtStart
            {
                get
                {
                    return this.supportAtSmall;
                }

                set
                {
                    this.supportAtSmall = value;
                }
            }

            public IMemberConnection SupportAtEnd
            {
                get
                {
                    return this.supportAtLarge;
                }

                set
                {
                    this.supportAtLarge = value;
                }
            }
        }
    }
}
