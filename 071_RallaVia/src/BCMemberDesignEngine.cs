/*
 * Converts the framer's member, wall and floor payloads into the AlveRen analysis model and runs
 * the analysis through a BCGenericAPIEngine that is created on first use. Single-member design
 * first runs the contract checks. It then has the factory convert each product in the consider
 * list, sends a one-member request, and turns the reply into product design solutions, or into
 * failing solutions that carry notes. The export and send-to-calc paths instead gather every valid
 * member and product into one folder tree, grouped by level and member type, and send it as a
 * single request. The _isSendToCalc flag changes which horizontal contracts apply, and _Solution
 * passes the last floor result from DesignFloorImpl to DesignSystem.
 */
using QualaRio;
using QualaRio.FramerConverter;
using QualaRio.Models;
using QualaRio.Plies;
using BCGenericAPI;
using AlveRen;
using BCSendToBCCalcWeb;
using BoiseDesignEngine.Interfaces;
using CSUtil;
using Lormenix.Datatypes;
using Lormenix.Design;
using LormeNix.Foundation.Units;
using LormeNix.LoadingDefinitions;
using LormeNix.Support;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using ReportDetails = Lormenix.Design.ReportDetails;

namespace RallaVia
{

    /// <summary>
    /// One instance serves member design, reports, exports and floor systems. The send-to-calc flag
    /// and the last floor solution are kept in fields, so earlier calls on the same instance affect
    /// the checks and results of later ones.
    /// </summary>
    public class BCMemberDesignEngine : IMemberDesignEngine, IMemberReportEngineEx, IMemberReportEngine, IDordatixDesignEngine
    {
        /// <summary>
        /// Fixed result for the report display methods; Success is false only when building or
        /// running the report launcher threw.
        /// </summary>
        private class MemberReportResult : IMemberReportResult
        {
            public MemberReportResult(bool isSuccess)
            {
                Success = isSuccess;
            }
            #region Implementation of IMemberReportResult

            public bool Success { get; private set; }

            #endregion
        }

        /// <summary>
        /// While true, ValidateIsFullySupported rejects fully supported members and
        /// CheckHorizontalContracts requires at least two supports. ExportMemberData and the full
        /// SendToCalcWeb set it, and only the horizontal DesignMember clears it. The vertical
        /// DesignMember neither sets nor reads it.
        /// </summary>
        private bool _isSendToCalc;

        /// <summary>
        /// The engine is created on first access and kept, so every analysis, report, floor and
        /// send call on this instance goes through the same engine object.
        /// </summary>
        protected BCGenericAPIEngine Facade
        {
            get
            {
                if(_facade == null)
                {
                    _facade = new BCGenericAPIEngine();
                }
                return _facade;
            }
        }

        private BCGenericAPIEngine _facade;
        /// <summary>
        /// Builds every AlveRen payload, solution, note, wall and report object used here. A
        /// factory passed to setFactory is used by every later call on the instance.
        /// </summary>
        internal SapphireObjectFactory _factory;

        /// <summary>
        /// When not null, DesignMemberImpl appends the hanger outputs and maximum reactions of each
        /// valid horizontal spanning solution to this object.
        /// </summary>
        AlveRen.HorizontalSpanningSolution _bcSolution;

        /// <summary>
        /// Holds the floor solution from the last DesignFloorImpl run. It is reset to null before
        /// each floor analysis, so DesignSystem does not read results left over from an earlier
        /// run.
        /// </summary>
        private AlveRen.Solution _Solution;

        public BCMemberDesignEngine()
        {
            _factory = new SapphireObjectFactory();
        }

        /// <summary>
        /// Set the factory if you want to override the default implementation
        /// </summary>
        public void setFactory(SapphireObjectFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Exports the data to BCCalc.
        /// </summary>
        /// <param name="memberInformation"></param>
        public void ExportMemberData(List<KeyValuePair<IMemberPayload, ReportDetails>> memberInformation)
        {
            // This flag stays set until DesignMember resets it. Until then, calls on the same instance keep
            // the send-to-calc rules (fully supported, single bearing, loads).
            _isSendToCalc = true;

            // Holds one entry per member and product pair, in the same order as
            // payloadReportDetails; DesignMemberImplNoSolution pairs the two lists by index.
            List<MemberPayload> bcPayloadCollection = new List<MemberPayload>();

            // Collects one report detail per valid member and, once everything is assembled, the
            // payload header that SendToCalc receives.
            ReportDescriptionHeader rdh = new ReportDescriptionHeader();
            rdh.source = SourceEnum.SourceLormenixFramer;

            bool isValid = true;
            List<AlveRen.ReportDetails> payloadReportDetails = new List<AlveRen.ReportDetails>();

            // The first entry's building code is used for the whole export, so memberInformation
            // must hold at least one entry; an empty list throws ArgumentOutOfRangeException here.
            BuildingCodeType buildingCode = memberInformation[0].Key.BuildingCode;

            foreach(KeyValuePair<IMemberPayload, ReportDetails> payload in memberInformation)
            {
                IMemberPayload member = payload.Key;
                ReportDetails reportInfo = payload.Value;

                // This builder only collects the failing solutions made by CheckContracts and is
                // dropped after the loop, so a member that fails its contracts is simply left out
                // of the export.
                SolutionBuilder builder = new SolutionBuilder();

                #region Contracts

                // Check the contracts to see if we should even be checking this payload/product
                if(member.MemberType == DesignEngineMemberType.Header)
                {
                    // Headers are checked as vertical members and every other member is cast to
                    // IHorizontalMemberPayload, so a non-header member that is not horizontal
                    // throws InvalidCastException. The builder type chosen only decides what kind
                    // of failing solution a contract failure produces.
                    isValid = CheckContracts<IVerticalMemberPayload, ColumnSolutionBuilder>(builder, (IVerticalMemberPayload)member);
                }
                else if(((IHorizontalMemberPayload)member).FullySupported)
                {
                    isValid = CheckContracts<IHorizontalMemberPayload, HorizontalCapacitySolutionBuilder>(builder, ((IHorizontalMemberPayload)member));
                }
                else
                {
                    isValid = CheckContracts<IHorizontalMemberPayload, HorizontalSpanningSolutionBuilder>(builder, ((IHorizontalMemberPayload)member));
                }
                #endregion

                if(isValid)
                {
                    // Run through all of the available products
                    foreach(IProduct product in member.ConsiderList)
                    {
                        if(member.MemberType == DesignEngineMemberType.Header)
                        {
                            MemberPayload bcMemberPayload = _factory.CreateVerticalMemberPayload((IVerticalMemberPayload)member, product);
                            bcPayloadCollection.Add(bcMemberPayload);
                        }
                        else
                        {
                            MemberPayload bcMemberPayload = _factory.CreateHorizontalMemberPayload((IHorizontalMemberPayload)member, product);
                            bcPayloadCollection.Add(bcMemberPayload);
                        }
                        // A report detail is added for each product so that payloadReportDetails
                        // stays aligned with bcPayloadCollection. A member with three products
                        // adds three details here but only one to rdh.reportDetailColl below.
                        payloadReportDetails.Add(CreateReport(reportInfo));

                    }

                    rdh.reportDetailColl.Add(CreateReport(reportInfo));
                }
            }

            // Nothing is sent when no member passed its contracts or when every passing member had
            // an empty consider list.
            if(bcPayloadCollection.Count > 0)
            {
                // No wall payloads are passed, and the project block is taken from the first entry
                // even when that member failed its contracts.
                PayloadHeader payloadHeader = DesignMemberImplNoSolution(bcPayloadCollection, null, buildingCode, payloadReportDetails);
                rdh.payloadHeader = payloadHeader;
                payloadHeader.analysisProblem.project = GetProjectInfo(memberInformation[0].Value);

                Facade.SendToCalc(rdh);
            }
        }

        /// <summary>
        /// Called via the MarkingUI Send To Calc Button
        /// </summary>
        /// <param name="memberInformation"></param>
        /// <param name="wallInformation"></param>
        public void SendToCalcWeb(List<KeyValuePair<IMemberPayload,ReportDetails>> memberInformation, List<IWallGeometry> wallInformation, int organizationID, int projectID, int builderID, string sitePath, string fileName)
        {
            // DependOnLocation is used only for an empty member list; otherwise the first member's
            // building code applies to the whole request.
            BuildingCodeType buildingCode = BuildingCodeType.DependOnLocation;

            if(memberInformation.Count > 0)
            {
                buildingCode = memberInformation[0].Key.BuildingCode;
            }

            SendToCalcWeb(memberInformation, wallInformation, buildingCode, organizationID, projectID, builderID, sitePath, fileName);
        }

        /// <summary>
        /// Fills the project block from the job info dictionary: a missing key leaves its field
        /// null, and the report's file name becomes the job description. reportInfo and its nested
        /// ReportInfo objects must not be null.
        /// </summary>
        private AlveRen.AnalysisProblems.Project GetProjectInfo(ReportDetails reportInfo)
        {
            var info = reportInfo.ReportInfo.ReportInfo.JobInfoCollection;
            return new AlveRen.AnalysisProblems.Project()
            {
                address = SafeGetWindows1252String(info, "Job Address"),
                city = SafeGetWindows1252String(info, "City"),
                company = SafeGetWindows1252String(info, "Company"),
                customer = SafeGetWindows1252String(info, "Customer"),
                designer = SafeGetWindows1252String(info, "Designer"),
                misc = SafeGetWindows1252String(info, "Misc"),
                name = SafeGetWindows1252String(info, "Job Name"),
                specifier = SafeGetWindows1252String(info, "Specifier"),
                state = SafeGetWindows1252String(info, "State"),
                zip = SafeGetWindows1252String(info, "Zip/Postal"),
                jobDescription = reportInfo.ReportInfo.ReportInfo.FileName
            };
        }

        /// <summary>
        /// Plain dictionary lookup that returns null instead of throwing when the key is absent.
        /// </summary>
        private string SafeGetWindows1252String(IDictionary<string, string> dict, string key)
        {
            if(dict.ContainsKey(key))
            {
                return dict[key];
            }
            return null;
        }

        /// <summary>
        /// Only the report information is carried over. Each call builds a new object, so the
        /// per-product list and the per-member list never share an instance.
        /// </summary>
        private AlveRen.ReportDetails CreateReport(ReportDetails pReportDetails)
        {
            AlveRen.ReportDetails bcReportDetails = new AlveRen.ReportDetails();

            bcReportDetails.reportInformation = _factory.CreateReportInformation(pReportDetails.ReportInfo);

            return bcReportDetails;
        }

        /// <summary>
        /// Review the designed capacity of the member, and its available output.
        /// </summary>
        /// <returns>The member design solution.</returns>
        public MemberDesignSolution DesignMember(IHorizontalMemberPayload payload)
        {
            // Leaves send-to-calc mode, so the two-support minimum and the fully-supported
            // rejection do not apply to this design or to later horizontal checks on this
            // instance.
            _isSendToCalc = false;
            SolutionBuilder builder = new SolutionBuilder();

            bool isValid = true;

            #region Contracts

            // Check the contracts to see if we should even be checking this payload/product
            if(payload.FullySupported)
            {
                // The builder type here only decides which kind of failing solution is produced
                // for each product if a contract check throws.
                isValid = CheckContracts<IHorizontalMemberPayload, HorizontalCapacitySolutionBuilder>(builder, payload);
            }
            else
            {
                isValid = CheckContracts<IHorizontalMemberPayload, HorizontalSpanningSolutionBuilder>(builder, payload);
            }
            #endregion

            if(isValid)
            {
                // Run through all of the available products
                foreach(IProduct product in payload.ConsiderList)
                {
                    // Each product is analysed in its own one-member request, and DesignMemberImpl
                    // adds its passing or failing solution to the shared builder.
                    MemberPayload bcMemberPayload = _factory.CreateHorizontalMemberPayload(payload, product);
                    DesignMemberImpl(builder, bcMemberPayload, _bcSolution, product, payload);
                }
            }

            // The result holds the solutions added for each product, or only failing ones when the
            // contracts failed; an empty consider list gives a solution with none.
            return builder.CreateMemberDesignSolution();
        }

        /// <summary>
        /// Design methodology for vertical members.
        /// </summary>
        /// <param name="payload">A vertical member payload.</param>
        /// <returns>A list of member design results.</returns>
        public MemberDesignSolution DesignMember(IVerticalMemberPayload payload)
        {
            // Unlike the horizontal overload, this leaves _isSendToCalc as it was; none of the
            // vertical checks read it.
            SolutionBuilder builder = new SolutionBuilder();

            #region Contracts

            // Check the contracts to see if we should even be checking this payload/product
            bool isValid = CheckContracts<IVerticalMemberPayload, ColumnSolutionBuilder>(builder, payload);
            #endregion

            if(isValid)
            {
                // Run through all of the available products
                foreach(IProduct product in payload.ConsiderList)
                {
                    DesignMemberImpl(builder, _factory.CreateVerticalMemberPayload(payload, product), _bcSolution, product, payload);
                }
            }

            return builder.CreateMemberDesignSolution();
        }

        public Bitmap GetPlyToPlyBitmap(Enum imageSelection)
        {
            return null;
        }

        public string Name
        {
            get { return "Dordatix Design Engine"; }
        }

        /// <summary>
        /// The Designs* properties are fixed answers. Sloped, horizontal, vertical, I-joist and
        /// rectangular EWP members are accepted; rolled and dimensional members are not. The
        /// horizontal contracts enforce the rolled case through IsMemberRolled.
        /// </summary>
        public bool DesignsSlopedMembers
        {
            get { return true; }
        }

        public bool DesignsRolledMembers
        {
            get { return false; }
        }

        public bool DesignsHorizontalMembers
        {
            get { return true; }
        }

        public bool DesignsVerticalMembers
        {
            get { return true; }
        }

        public bool DesignsHorizontalDimensionalMembers
        {
            get { return false; }
        }

        public bool DesignsHorizontalIJoistMembers
        {
            get { return true; }
        }

        public bool DesignsHorizontalRectangularEWPMembers
        {
            get { return true; }
        }

        public bool DesignsVerticalDimensionalMembers
        {
            get { return false; }
        }

        public bool DesignsVerticalIJoistMembers
        {
            get { return true; }
        }

        public bool DesignsVerticalRectangularEWPMembers
        {
            get { return true; }
        }

        /// <summary>
        /// A new Guid with the same value is built on every call. DesignEngineKey returns it as
        /// well, and it tags the design calculations of every product solution this engine creates.
        /// </summary>
        public Guid ProprietaryManufacturerKey
        {
            get { return new Guid("a39fde95-6e5c-48c2-9c72-7c92baf226aa"); }
        }

        public Guid DesignEngineKey
        {
            get { return ProprietaryManufacturerKey; }
        }

        /// <summary>
        /// Wraps the single payload and its solution in a one-entry list so that both overloads
        /// share DisplayMemberReportCollection.
        /// </summary>
        public IMemberReportResult DisplayMemberReports(IHorizontalMemberPayload payload, IDesignSolution memberDesignSolution, IReportInformation reportInfo)
        {
            List<KeyValuePair<IMemberPayload, ReportDetails>> reportInformation = new List<KeyValuePair<IMemberPayload, ReportDetails>>();
            reportInformation.Add(new KeyValuePair<IMemberPayload, ReportDetails>(payload, new ReportDetails(memberDesignSolution, reportInfo)));

            return DisplayMemberReportCollection(reportInformation);
        }

        public IMemberReportResult DisplayMemberReports(IVerticalMemberPayload payload, IDesignSolution memberDesignSolution, IReportInformation reportInfo)
        {
            List<KeyValuePair<IMemberPayload, ReportDetails>> reportInformation = new List<KeyValuePair<IMemberPayload, ReportDetails>>();
            reportInformation.Add(new KeyValuePair<IMemberPayload, ReportDetails>(payload, new ReportDetails(memberDesignSolution, reportInfo)));

            return DisplayMemberReportCollection(reportInformation);
        }

        /// <summary>
        /// The project block is read from the first entry inside the try, so an empty list is
        /// handled like any other failure: a message box is shown and the result reports false.
        /// </summary>
        public IMemberReportResult DisplayMemberReportCollection(List<KeyValuePair<IMemberPayload, ReportDetails>> reportInformation)
        {
            bool isSuccess = true;

            try
            {
                // The model is built from all entries, the factory and the shared facade; Execute
                // then runs the print selection on it.
                ReportEngine.DesignPrintSelectionLauncher launcher = new ReportEngine.DesignPrintSelectionLauncher(
                    RallaVia.ReportEngine.MvvMFactory.CreateModel(reportInformation, _factory, this.Facade, GetProjectInfo(reportInformation[0].Value)));
                launcher.Execute();
            }
            catch(Exception e)
            {
                // The exception is not rethrown; callers learn of the failure only through the
                // returned Success flag.
                System.Windows.MessageBox.Show("Error during report generation: " + e.Message);
                isSuccess = false;
            }

            return new MemberReportResult(isSuccess);
        }

        #region ContractCommunication

        /// <summary>
        /// Runs the horizontal or vertical checks according to the payload's runtime type; a
        /// payload that is neither passes unchecked. The first exception ends the checks and
        /// becomes one note, and each product in the consider list then gets a failing solution of
        /// ProductBuilderType in builder.
        /// </summary>
        internal bool CheckContracts<PayloadType, ProductBuilderType>(SolutionBuilder builder, PayloadType payload, bool bIsTest = false)
            where PayloadType : class, IMemberPayload
            where ProductBuilderType : ProductDesignSolutionBuilder, new()
        {
            bool isValid = true;
            try
            {
                if(payload is IHorizontalMemberPayload)
                {
                    this.CheckHorizontalContracts(payload as IHorizontalMemberPayload, bIsTest);
                }
                else if(payload is IVerticalMemberPayload)
                {
                    this.CheckVerticalContracts(payload as IVerticalMemberPayload);
                }
            }
            catch(Exception e)
            {
                isValid = false;
                List<Note> notes = new List<Note>();
                notes.Add(ContractValidator.GetContractFailureNote(e));

                // The same one-note list is attached to every failing product solution; an empty
                // consider list adds nothing, but the result is still false.
                foreach(IProduct product in payload.ConsiderList)
                {
                    this.CreateFailingSolution<ProductBuilderType>(builder, notes, product);
                }
            }
            return isValid;
        }

        /// <summary>
        /// Each condition is written so that true means the member can be designed. Because any
        /// exception ends this method, at most one failing check reaches CheckContracts. The
        /// fully-supported and minimum-support checks near the end depend on _isSendToCalc.
        /// </summary>
        private void CheckHorizontalContracts(IHorizontalMemberPayload payload, bool bIsTest)
        {
            // The alternate-axis helpers return true when there are no such loads, and
            // IsMemberRolled returns true when the roll angle is below 1e-6 radians.
            BCContract.Requires(IsThereAlternateAxisDistributedLoads(payload.Loads), "Cannot design member with loads on alternate axis");
            BCContract.Requires(IsThereAlternateAxisConcentratedLoads(payload.Loads), "Cannot design member with loads on alternate axis");
            BCContract.Requires(IsMemberRolled(payload), "Cannot design rolled member");
            // Preinstalled and pocket supports are always rejected. InstalledLater supports are
            // allowed unless their configuration is vertical.
            BCContract.Requires(BCContract.ForAll(payload.Supports, support => support.Condition != SupportCondition.SupportPreinstalled), "Cannot design member with notch support condition");
            BCContract.Requires(BCContract.ForAll(payload.Supports, support => !(support.Condition == SupportCondition.InstalledLater && support.Configuration == SupportConfigurationType.Vertical)),
                "Member has bearing support on the side of the member.  Contact Dordatix EWP Engineering Support for assistance with this design.");
            BCContract.Requires(BCContract.ForAll(payload.Supports, support => support.Fixity != SupportFixity.Fixed), "Cannot design member with fixed support");
            // This passes when the slope magnitude is below 45.15 degrees converted to radians,
            // about 0.788, so a slope of exactly 45 degrees passes.
            BCContract.Requires(IsMemberSlopeTooGreat(payload), "Cannot design  member with a slope greater than (12-1/16)/12");
            BCContract.Requires(AreSnowLoadsValid(payload.Loads), "Some snow loads are not valid");
            // SupportLimit fails at spanLimit + 2 supports, so with 49 up to 50 supports pass and
            // 51 fail.
            BCContract.Requires(SupportLimit(payload.Supports,49), "Cannot design member with more than 49 supports");
            // SpanLength rejects any span of a quarter inch (0.0208333 ft) or less, measured
            // between support midpoints and out to an unsupported member end.
            BCContract.Requires(this.SpanLength(payload), "Cannot design member with span length less than 1/4\"");
            BCContract.Requires(this.RoofSpaceLiveLoadsValid(payload.Loads), "Cannot design RoofSpaceLive");
            BCContract.Requires(!(payload.EndEndCutCondition == EndCutCondition.Tapered), "Tapered under cut condition are not allowed");
            BCContract.Requires(!(payload.StartEndCutCondition == EndCutCondition.Tapered), "Tapered under cut condition are not allowed");
            BCContract.Requires(BCContract.ForAll(payload.Supports, support => support.Condition != SupportCondition.Pocket), "Cannot design member with pocket support condition");
            // A support whose start equals its end fails unless its condition is InstalledLater.
            BCContract.Requires(ValidateSupportLength(payload.Supports), "Cannot design a support with a Length of 0");

            // Checks for end user "meltdown"
            BCContract.Requires(ValidateSupportOverlapped(payload.Supports), "Cannot design member with 2 supports overlapped");
            // Both bounds are strict: exactly 66 ft fails, while exactly 3 inches passes because
            // the lower bound is a float just below 0.25 ft.
            BCContract.Requires(CheckLengthBoundaries(payload), "Cannot design member shorter than 3 inches and longer than 66 feet.");
            BCContract.Requires(ValidateIsFullySupported(payload), "Send To Calc does not currently support fully supported members");
            // Outside send-to-calc mode the ternary skips this check. In that mode, a member that
            // is not fully supported needs at least two supports.
            BCContract.Requires(_isSendToCalc ? SupportMinimumLimit(payload.Supports, payload.FullySupported, 2) : true, "Send To Calc does not currently support single bearing.");

            // USER DEFINED LD's validations
            this.CheckUserDefinedLDFsValues(payload);
        }

        /// <summary>
        /// Called last by both the horizontal and vertical checks, so these factors are checked
        /// only after every earlier rule has passed. Each user-defined factor for dead, live, roof
        /// live, snow and wind must satisfy IsUndefinedOrMatching against the values looked up for
        /// the payload's building code, and each is passed the name of its load type.
        /// </summary>
        private void CheckUserDefinedLDFsValues(IMemberPayload payload)
        {
            BuildingCodeLoadDurationValues buildingCodeLoadDurationValues = BuildingCodeLoadDurationValues.GetValuesOf(payload.BuildingCode);
            
            // UserDefined Load Duration must regard Building Code Constraints
            BCContract.Requires(buildingCodeLoadDurationValues.IsUndefinedOrMatching(payload.UserDefinedLDFs.Dead, "Dead"), 
                "User defined load duration for 'Load type Dead' does not match building code required load duration of US=0.9/CN=0.65.");
            BCContract.Requires(buildingCodeLoadDurationValues.IsUndefinedOrMatching(payload.UserDefinedLDFs.Live, "Live"),
                "User defined load duration for 'Load type Live' does not match building code required load duration of US=1.0/CN=1.0.");
            BCContract.Requires(buildingCodeLoadDurationValues.IsUndefinedOrMatching(payload.UserDefinedLDFs.RoofLive, "RoofLive"),
                "User defined load duration for 'Load type RoofLive' does not match building code required load duration of US=1.25.");
            BCContract.Requires(buildingCodeLoadDurationValues.IsUndefinedOrMatching(payload.UserDefinedLDFs.Snow, "Snow"),
                "User defined load duration for 'Load type Snow' does not match building code required load duration of US=1.0/CN=1.0 or 1.15.");
            BCContract.Requires(buildingCodeLoadDurationValues.IsUndefinedOrMatching(payload.UserDefinedLDFs.Wind, "Wind"),
                "User defined load duration for 'Load type Wind' does not match building code required load duration of US=1.6/CN=1.15.");
        }

        private void CheckContractforSendToCalc_HM(IHorizontalMemberPayload payload)
        {
        }


        /// <summary>
        /// SupportLimit with 1 allows at most two supports, so a column with three or more supports
        /// fails. Unlike beams, a column must also carry at least one load and no wind load.
        /// </summary>
        private void CheckVerticalContracts(IVerticalMemberPayload payload)
        {
            BCContract.Requires(this.AreSnowLoadsValid(payload.Loads), "Some snow loads are not valid.");
            BCContract.Requires(this.SupportLimit(payload.Supports, 1), "Cannot design multi-span column");
            BCContract.Requires(this.NoEccentricity(payload.Loads), "Cannot design column with multiple eccentricities");
            BCContract.Requires(this.RoofSpaceLiveLoadsValid(payload.Loads), "Cannot design RoofSpaceLive");
            BCContract.Requires(this.HasLoads(payload.Loads), "Cannot design a member without load.");
            BCContract.Requires(this.WindLoadsValid(payload.Loads), "Cannot design member with wind loads");
            this.CheckUserDefinedLDFsValues(payload);
        }
        #endregion

        #region CommunicateWithProtoBuffers

        #region Search Code

        /// <summary>
        /// Returns the index of the folder named FolderName. The first folder with a null name is
        /// claimed by renaming it, and only folders before it are compared. When nothing matches, a
        /// new folder is appended and i equals its index: with folders "L1" and "L2", a search for
        /// "L3" appends a folder and returns 2.
        /// </summary>
        private int GetFolderIndex(List<AlveRen.AnalysisProblems.Folder> Folders, string FolderName)
        {
            int i;
            for(i = 0; i < Folders.Count; i++)
            {
                if(Folders[i].name != null)
                {
                    if(Folders[i].name.Equals(FolderName))
                    {
                        return i;
                    }
                }
                else
                {
                    Folders[i].name = FolderName;
                    return i;
                }
            }
            AlveRen.AnalysisProblems.Folder f = new AlveRen.AnalysisProblems.Folder();
            f.name = FolderName;
            Folders.Add(f);
            return i;
        }

        /// <summary>
        /// Maps a member type to the folder name used under each level. Types without a case fall
        /// to the default name and so share one folder.
        /// </summary>
        private string GetMemberType(MemberPayload.DesignEngineMemberTypeEnum MemberType)
        {
            switch(MemberType)
            {
                case MemberPayload.DesignEngineMemberTypeEnum.Blocking:
                    return "Blocking";
                case MemberPayload.DesignEngineMemberTypeEnum.Columns:
                    return "Columns";
                case MemberPayload.DesignEngineMemberTypeEnum.DroppedBeam:
                    return "Dropped Beams";
                case MemberPayload.DesignEngineMemberTypeEnum.FloorBeams:
                    return "Floor Beams";
                case MemberPayload.DesignEngineMemberTypeEnum.Headers:
                    return "Headers";
                case MemberPayload.DesignEngineMemberTypeEnum.Joist:
                    return "Floor Joists";
                case MemberPayload.DesignEngineMemberTypeEnum.Rafters:
                    return "Rafter";
                case MemberPayload.DesignEngineMemberTypeEnum.Rims:
                    return "Rims";
                case MemberPayload.DesignEngineMemberTypeEnum.RoofBeam:
                    return "Roof Beams";
                case MemberPayload.DesignEngineMemberTypeEnum.SimpleHips:
                    return "Simple Hips";
                case MemberPayload.DesignEngineMemberTypeEnum.Trimmers:
                    return "Trimmers";
                case MemberPayload.DesignEngineMemberTypeEnum.WallHeaders:
                    return "Wall Headers";
                default:
                    return "";
            }
        }
        #endregion


        /// <summary>
        /// Builds the multi-member request: one root folder holds all walls, and each member sits
        /// under a level folder and then a member-type folder. ReportDetailColl[i] must describe
        /// payloadDOs[i]; with fewer details than payloads, the indexing throws.
        /// </summary>
        internal AlveRen.PayloadHeader DesignMemberImplNoSolution(List<AlveRen.MemberPayload> payloadDOs, List<WallPayload> wallPayloads,
            BuildingCodeType buildingCode, List<AlveRen.ReportDetails> ReportDetailColl)
        {

            AlveRen.PayloadHeader payloadHeader = new AlveRen.PayloadHeader();

            //analysisProblem
            payloadHeader.analysisProblem = new AlveRen.AnalysisProblems();
            FromFramer framerConverter = new FromFramer();

            // The design method is derived once from buildingCode for the whole request, not per
            // member.
            payloadHeader.analysisProblem.designMethodEnum = framerConverter.GetBCDesignMethod(buildingCode.ToString());

            payloadHeader.analysisProblem.folderColl.Add(new AlveRen.AnalysisProblems.Folder());

            AlveRen.AnalysisProblems.Folder folder = payloadHeader.analysisProblem.folderColl[0];
            if(wallPayloads != null)
            {
                folder.wallPayloadColl.AddRange(wallPayloads);
            }
            for(int i = 0; i < payloadDOs.Count; i++)
            {
                // Level folders are found or created by name, so members on the same level share
                // one folder, and member-type folders are shared within it in the same way.
                int bribeLioFolderIndex = GetFolderIndex(folder.subFolderColl, ReportDetailColl[i].reportInformation.memberInfo.Level);
                int iMemberTypeFolderIndex = GetFolderIndex(folder.subFolderColl[bribeLioFolderIndex].subFolderColl, GetMemberType(payloadDOs[i].memberTypeEnum));

                string sFolderPath = ReportDetailColl[i].reportInformation.memberInfo.Level + @"\" + GetMemberType(payloadDOs[i].memberTypeEnum);
                // A placeholder is appended and then replaced, which leaves payloadDOs[i] at the
                // last index; memberPayload then refers to that entry.
                folder.subFolderColl[bribeLioFolderIndex].subFolderColl[iMemberTypeFolderIndex].memberPayloadColl.Add(new MemberPayload());
                int iIndex = folder.subFolderColl[bribeLioFolderIndex].subFolderColl[iMemberTypeFolderIndex].memberPayloadColl.Count - 1;
                folder.subFolderColl[bribeLioFolderIndex].subFolderColl[iMemberTypeFolderIndex].memberPayloadColl[iIndex] = payloadDOs[i];
                MemberPayload memberPayload = folder.subFolderColl[bribeLioFolderIndex].subFolderColl[iMemberTypeFolderIndex].memberPayloadColl[iIndex];
                // Example: for level "Level 1", a joist labelled "J1" with tag "A" gets the name
                // "J1(A)" and the description "Level 1\Floor Joists\J1(A)".
                string memberName = ReportDetailColl[i].reportInformation.memberInfo.Label + "(" + ReportDetailColl[i].reportInformation.memberInfo.DesignTag + ")";
                string sMemberDescription = sFolderPath + @"\" + memberName;
                memberPayload.strMemberDescription = sMemberDescription;
                memberPayload.memberName = memberName;
            }

            return payloadHeader;
        }


        /// <summary>
        /// Overload without a report header; DesignMemberImpl then creates a fresh one with the
        /// framer source.
        /// </summary>
        internal void DesignMemberImpl(SolutionBuilder builder, MemberPayload payloadDO, AlveRen.HorizontalSpanningSolution bcSolution, IProduct product, IMemberPayload payload)
        {
            DesignMemberImpl(builder, payloadDO, null, bcSolution, product, payload);
        }
        /// <summary>
        /// Analyses one member with one product. It builds a single-folder request, adds multi-ply
        /// connections when needed, runs the analysis, and adds either the valid solutions or one
        /// failing solution to builder. The analysis also runs when builder is null, but then
        /// nothing is recorded.
        /// </summary>
        internal void DesignMemberImpl(SolutionBuilder builder, MemberPayload payloadDO, ReportDescriptionHeader reportHeader, AlveRen.HorizontalSpanningSolution bcSolution, IProduct product, IMemberPayload payload)
        {
            PayloadHeader payloadHeader = new PayloadHeader();

            // The cantilever override is read only from horizontal payloads; vertical ones always
            // send false.
            InitPayloadHeader(payloadHeader, payload is IHorizontalMemberPayload ? ((IHorizontalMemberPayload)payload).OverrideCantileverLimitations : false);

            //analysisProblem
            payloadHeader.analysisProblem = new AlveRen.AnalysisProblems();
            FromFramer framerConverter = new FromFramer();

            payloadHeader.analysisProblem.designMethodEnum = framerConverter.GetBCDesignMethod(payload.BuildingCode.ToString());

            payloadHeader.analysisProblem.folderColl.Add(new AlveRen.AnalysisProblems.Folder());
            // A placeholder is added and then replaced, so the request's only member is payloadDO.
            payloadHeader.analysisProblem.folderColl[0].memberPayloadColl.Add(new MemberPayload());
            payloadHeader.analysisProblem.folderColl[0].memberPayloadColl[0] = payloadDO;
            if(reportHeader == null)
            {
                reportHeader = new ReportDescriptionHeader();
                reportHeader.source = SourceEnum.SourceLormenixFramer;
            }
            reportHeader.payloadHeader = payloadHeader;

            #region MultiPly Connection calcuation

            // Both setters run. Each one returns early unless its own payload kind is present, the
            // product has more than one ply and no connection was given.
            SetColumnMultiplyConnection(reportHeader, payloadDO);
            SetBeamMultiplyConnection(reportHeader, payloadDO);

            #endregion

            // The facade returns serialized bytes. They are parsed as a ReportGeneratedHeader, and
            // only its solution header is kept.
            SolutionHeader solutionHeader = ProtoBuf.Serializer.Deserialize<ReportGeneratedHeader>(new MemoryStream(Facade.RunAnalysisArrayOutput(reportHeader))).solutionHeader;

            // The whole solution header is serialized again, and these bytes are passed to every
            // solution the factory creates below as its calculation data.
            byte[] bUpdatedBytes = StreamUtil.SerializeToByteArray<AlveRen.SolutionHeader>(solutionHeader);

            if((builder != null) && (solutionHeader != null))
            {
                // Only the first solution is read, which matches the single member placed in the
                // request.
                AlveRen.Solution solution = solutionHeader.solutionColl[0];

                if(solution.isValid)
                {
                    // A valid solution can carry several kinds of result, and each kind present
                    // adds its own product solution.
                    if(solution.horizontalSpanningSolution != null)
                    {
                        builder.AddProductDesignSolution(_factory.CreateHorizontalSpanningSolution(reportHeader, solution, bUpdatedBytes, (IHorizontalMemberPayload)payload, product, this.DesignEngineKey));
                        // When a target spanning solution is given, the hanger outputs and maximum
                        // reactions are appended to it and then cleared from this solution. This
                        // happens after the product solution has already been created from it.
                        if(bcSolution != null)
                        {
                            bcSolution.hangerOutput.AddRange(new List<RenteVio.HangerOutput>());
                            foreach(RenteVio.HangerOutput hangers in solution.horizontalSpanningSolution.hangerOutput)
                            {
                                bcSolution.hangerOutput.Add((RenteVio.HangerOutput)hangers);
                            }
                            solution.horizontalSpanningSolution.hangerOutput.Clear();

                            bcSolution.maxReactionByLoadColl.AddRange(new List<AlveRen.MaxReactionByLoad>());
                            foreach(AlveRen.MaxReactionByLoad maxReactionByLoad in solution.horizontalSpanningSolution.maxReactionByLoadColl)
                            {
                                bcSolution.maxReactionByLoadColl.Add((AlveRen.MaxReactionByLoad)maxReactionByLoad);
                            }
                            solution.horizontalSpanningSolution.maxReactionByLoadColl.Clear();
                        }
                    }
                    if(solution.horizontalCapacitySolution != null)
                    {
                        builder.AddProductDesignSolution(_factory.CreateHorizontalCapacitySolution(solution, bUpdatedBytes, (IHorizontalMemberPayload)payload, product, this.DesignEngineKey));
                    }
                    if(solution.columnSolution != null)
                    {
                        builder.AddProductDesignSolution(_factory.CreateColumnSolution(solution, bUpdatedBytes, solution.columnSolution, product, this.DesignEngineKey));
                    }

                    // Connection results and their notes go into the shared ExtraTestDataContainer
                    // under fixed keys, so each valid analysis overwrites the previous values.
                    // Notes are written only when non-empty, so notes from an earlier run can
                    // remain.
                    if(solution.connectionResults != null)
                    {
                        ExtraTestDataContainer.Instance.Data["connection"] = solution.connectionResults;

                        if(solution.controlConnectorNoteColl != null && solution.controlConnectorNoteColl.Count > 0)
                        {
                            ExtraTestDataContainer.Instance.Data["connectionNotes"] = solution.controlConnectorNoteColl;
                        }
                    }

                }
                else
                {
                    // For an invalid result, the validation errors become notes first, and the
                    // solution's own notes follow.
                    List<Note> errorNotes = new List<Note>();
                    _factory.ConvertValidationErrorsToNotes(solution.validationErrorColl, errorNotes);
                    foreach(RenteVio.Note note in solution.noteColl)
                    {
                        errorNotes.Add(_factory.CreateNote(note));
                    }

                    // The kind of failing solution follows the request payload: fully supported
                    // horizontal gives capacity, other horizontal gives spanning, and vertical
                    // gives column. A payload with neither part adds nothing.
                    if(payloadHeader.analysisProblem.folderColl[0].memberPayloadColl[0].horizontalMemberPayload != null)
                    {
                        if(payloadHeader.analysisProblem.folderColl[0].memberPayloadColl[0].horizontalMemberPayload.fullySupported)
                        {
                            this.CreateFailingSolution<HorizontalCapacitySolutionBuilder>(builder, errorNotes, product);
                        }
                        else
                        {
                            this.CreateFailingSolution<HorizontalSpanningSolutionBuilder>(builder, errorNotes, product);
                        }
                    }
                    else if(payloadHeader.analysisProblem.folderColl[0].memberPayloadColl[0].verticalMemberPayload != null)
                    {
                        this.CreateFailingSolution<ColumnSolutionBuilder>(builder, errorNotes, product);

                    }
                }
            }
        }

        /// <summary>
        /// Replaces analysisSettings with fresh settings whose only advanced option set here is the
        /// cantilever override.
        /// </summary>
        private void InitPayloadHeader(PayloadHeader payloadHeader, bool bOverrideCantileverLimit)
        {
            AnalysisSettings analysisSettings = new AnalysisSettings();
            payloadHeader.analysisSettings = analysisSettings;
            analysisSettings.Advanced = new AdvancedSettings();
            analysisSettings.Advanced.OverrideCantileverLimit = bOverrideCantileverLimit;
        }

        /// <summary>
        /// Single-ply columns and columns with an explicit connection are left unchanged. Otherwise
        /// ConnectionFacade sets a column connection on rdh from a model of the payload.
        /// </summary>
        private void SetColumnMultiplyConnection(ReportDescriptionHeader rdh, MemberPayload bcMemberPayload)
        {
            if(bcMemberPayload.verticalMemberPayload == null)
                return;

            if(bcMemberPayload.product.plies == 1)
                return;
            if((bcMemberPayload.connectionsInput == null) || (bcMemberPayload.connectionsInput.connectionType == ConnectionTypeEnum.NoConnection))
            {
                QualaRio.Connections.ConnectionFacade connectionFacade = new QualaRio.Connections.ConnectionFacade();
                MemberModel memberModel = new MemberModel(bcMemberPayload);
                connectionFacade.SetConnectionColumn(rdh, memberModel);
            }
        }
        /// <summary>
        /// Beam counterpart of SetColumnMultiplyConnection, with the same early returns, using
        /// SetConnectionBeam.
        /// </summary>
        private void SetBeamMultiplyConnection(ReportDescriptionHeader rdh, MemberPayload bcMemberPayload)
        {
            if(bcMemberPayload.horizontalMemberPayload == null)
                return;

            if(bcMemberPayload.product.plies == 1)
                return;
            if((bcMemberPayload.connectionsInput == null) || (bcMemberPayload.connectionsInput.connectionType == ConnectionTypeEnum.NoConnection))
            {
                QualaRio.Connections.ConnectionFacade connectionFacade = new QualaRio.Connections.ConnectionFacade();
                MemberModel memberModel = new MemberModel(bcMemberPayload);
                connectionFacade.SetConnectionBeam(rdh, memberModel);
            }
        }
        #endregion

        #region HelperMethods

        private bool IsProcessOpen(string name)
        {
            foreach(Process process in Process.GetProcesses())
            {
                if(process.ProcessName.ToLower().Contains(name.ToLower()))
                    return true;
            }

            return false;
        }

        private byte[] GetBytesFromStream(Stream stream)
        {
            MemoryStream memStream = new MemoryStream();
            byte[] buffer = new byte[1024 * 32]; // 32KB buffer
            int readBytes;
            while((readBytes = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                memStream.Write(buffer, 0, readBytes);
            }

            return memStream.ToArray();
        }

        /// <summary>
        /// Fails only for a fully supported member while in send-to-calc mode.
        /// </summary>
        private bool ValidateIsFullySupported(IHorizontalMemberPayload payload)
        {
            if(payload.FullySupported && _isSendToCalc)
            {
                return false;
            }
            return true;
        }
        private bool ValidateIsColumn(IMemberPayload payload)
        {
            return true;
        }

        private bool ValidateMutiPly(IEnumerable<IProduct> products)
        {
            if(!_isSendToCalc)
            {
                return true;
            }
            foreach(IProduct product in products)
            {
                if(product.Plies > 1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Every support is checked, not just the first; one zero-length support that is not
        /// InstalledLater fails the whole list.
        /// </summary>
        private bool ValidateSupportLength(IEnumerable<ISupport> supports)
        {
            bool isValid = true;
            foreach(ISupport support in supports)
            {
                if(support.End(LengthMeasurementUnit.Inches) == support.Start(LengthMeasurementUnit.Inches) && support.Condition != SupportCondition.InstalledLater)
                {
                    isValid = false;
                }
            }
            return isValid;
        }

        private bool ValidatePresenceOfHangers(IEnumerable<ISupport> supports)
        {
            bool isValid = true;
            if(!_isSendToCalc)
            {
                return true;
            }
            foreach(ISupport support in supports)
            {
                if(support.Condition == SupportCondition.InstalledLater)
                {
                    isValid = false;
                }
            }
            return isValid;
        }

        /// <summary>
        /// Expects supports in order of start, because each one is compared only with the support
        /// just before it. Touching supports pass: [0,3.5] then [3.5,7] is fine, but [0,3.5] then
        /// [3,7] fails because 3 &lt; 3.5. The starting value of -1 lets a support at 0 pass.
        /// </summary>
        private bool ValidateSupportOverlapped(IEnumerable<ISupport> supports)
        {
            bool isValid = true;
            float fPrevSupportEnd = -1;

            foreach(ISupport support in supports)
            {
                if(support.Start(LengthMeasurementUnit.Inches) < fPrevSupportEnd)
                {
                    isValid = false;
                }
                fPrevSupportEnd = support.End((LengthMeasurementUnit.Inches));
            }
            return isValid;
        }
        #region Validation Conditions

        /// <summary>
        /// Returns true when the roll angle magnitude is below 1e-6 radians, which is the condition
        /// the contract needs to hold.
        /// </summary>
        private bool IsMemberRolled(IHorizontalMemberPayload payload)
        {
            return Math.Abs(payload.RollAngle(AngleMeasurementUnit.Radians)) < .000001;
        }

        private bool IsMemberSlopeTooGreat(IHorizontalMemberPayload payload)
        {
            return Math.Abs(payload.Slope(AngleMeasurementUnit.Radians)) < 45.15 * Math.PI / 180.0;
        }

        /// <summary>
        /// Returns true when the enumeration is empty; only the first element is ever requested.
        /// </summary>
        private bool IsThereAlternateAxisDistributedLoads(ILoadingContainer Loads)
        {
            return !Loads.GetAlternateAxisDistributedLoads().GetEnumerator().MoveNext();
        }

        private bool IsThereAlternateAxisConcentratedLoads(ILoadingContainer Loads)
        {
            return !Loads.GetAlternateAxisConcentratedLoads().GetEnumerator().MoveNext();
        }

        /// <summary>
        /// Only concentrated loads are examined. A load whose type name contains "Snow",
        /// case-sensitive, must be one of the cases in the switch, or the check fails. Loads
        /// without "Snow" in the name always pass.
        /// </summary>
        private bool AreSnowLoadsValid(ILoadingContainer Loads)
        {
            foreach(IConcentratedLoad load in Loads.GetConcentratedLoads())
            {
                if(Convert.ToString(load.LoadType).Contains("Snow"))
                {
                    switch(load.LoadType)
                    {
                        case LoadType.Snow:
                        case LoadType.SnowMaterial:
                        case LoadType.SnowSlide:
                        case LoadType.SnowDrift:
                        case LoadType.BleedingLevel:
                        case LoadType.BouncingLevel:
                            break;
                        default:
                            return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Any RoofSpaceLive load, concentrated or distributed, fails; axial loads are not checked.
        /// </summary>
        private bool RoofSpaceLiveLoadsValid(ILoadingContainer Loads)
        {

            foreach(IConcentratedLoad load in Loads.GetConcentratedLoads())
            {
                if(load.LoadType == LoadType.RoofSpaceLive)
                {
                    return false;
                }
            }

            foreach(IDistributedLoad load in Loads.GetDistributedLoads())
            {
                if(load.LoadType == LoadType.RoofSpaceLive)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Remembers the first non-zero strong and weak eccentricity and fails when a later load
        /// has a different non-zero value on that axis. Loads with both values zero are skipped,
        /// and values are compared exactly. Example: loads (2,0), (2,1), (3,0) fail at the third,
        /// because 3 differs from the stored 2.
        /// </summary>
        private bool NoEccentricity(ILoadingContainer LoadsContainer)
        {
            // An additional pass for any axial loads as we must get them separately
            IEnumerable<IAxialLoad> axialLoads = LoadsContainer.GetAxialLoads();
            bool noEccentricity = true;
            float eccStrong = 0;
            float eccWeak = 0;

            foreach(IAxialLoad load in axialLoads)
            {
                float ecStrong = load.EccentricityStrongAxis(false, LengthMeasurementUnit.Inches);
                float ecWeak = load.EccentricityWeakAxis(false, LengthMeasurementUnit.Inches);

                if(ecStrong == 0 && ecWeak == 0)
                    continue;
                if(eccStrong == 0)
                {
                    eccStrong = ecStrong;
                }
                else
                {
                    if((ecStrong != 0) && (ecStrong != eccStrong))
                    {
                        return false;
                    }
                }
                if(eccWeak == 0)
                {
                    eccWeak = ecWeak;
                }
                else
                {
                    if((ecWeak != 0) && (ecWeak != eccWeak))
                    {
                        return false;
                    }
                }
            }

            return noEccentricity;
        }

        private bool NoUplift(IEnumerable<IAxialLoad> loads)
        {
            foreach(IAxialLoad load in loads)
            {
                if(load.Magnitude(ForceMeasurementUnit.PoundsForce) > 0)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Counts the supports by enumeration and passes while the count is at most spanLimit + 1;
        /// for example, 1 allows two supports.
        /// </summary>
        private bool SupportLimit(IEnumerable<ISupport> supports, int spanLimit)
        {
            int supportCount = 0;
            foreach(ISupport support in supports)
            {
                supportCount++;
            }
            if(supportCount >= spanLimit + 2)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Fully supported members pass whatever their count; any other member needs at least
        /// mininumSupport supports.
        /// </summary>
        private bool SupportMinimumLimit(IEnumerable<ISupport> supports, bool bFullySupported, int mininumSupport)
        {
            if(bFullySupported)
            {
                return true;
            }
            int supportCount = 0;
            foreach(ISupport support in supports)
            {
                supportCount++;
            }
            if(supportCount < mininumSupport)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Works in feet and rejects any span of 0.0208333 ft (a quarter inch) or less. Spans are
        /// measured between support midpoints, from the member start when the first support touches
        /// it, and to the member end when the last support does not reach it. It assumes at least
        /// one support and that supports come in order of start.
        /// </summary>
        private bool SpanLength(IHorizontalMemberPayload payload)
        {
            LengthMeasurementUnit fLengthUnit = LengthMeasurementUnit.Feet;
            bool bLeftEndSupported = false;
            bool bRightEndSupported = false;
            double MinimumMemberIncrement = 0.0001;
            IEnumerator<ISupport> m = payload.Supports.GetEnumerator();
            m.Reset();
            m.MoveNext();
            double fStart = m.Current.Start(fLengthUnit);
            double fEnd = m.Current.End(fLengthUnit);

            //Check for left end support
            if(fStart > MinimumMemberIncrement)
            {
                bLeftEndSupported = true;
            }
            /***** Check minimum spacing *******/
            double fSpanCenter = 0.0;

            int iIterations = 0;

            // A first support starting more than 0.0001 ft from the member start makes its
            // midpoint the first reference point. Otherwise the reference stays at 0, the member
            // start.
            if(bLeftEndSupported)
            {
                fSpanCenter = fStart + (fEnd - fStart) * 0.5;
            }

            // Each later support's midpoint is compared with the previous reference. For supports
            // [0,0.3] and [10,10.3], the span is 10.15 - 0 = 10.15 ft, which passes.
            while(m.MoveNext())
            {

                fStart = m.Current.Start(fLengthUnit);
                fEnd = m.Current.End(fLengthUnit);


                double fSpanWidth = fStart + (fEnd - fStart) * 0.5 - fSpanCenter;

                iIterations++;

                fSpanCenter = fStart + (fEnd - fStart) * 0.5;

                if(fSpanWidth <= 0.0208333)
                {
                    return false;
                }
            }

            // The enumerator is walked again to reach the last support, since iIterations counts
            // only the supports after the first.
            m.Reset();
            m.MoveNext();
            for(int i = 0; i < iIterations; i++)
            {
                m.MoveNext();
            }

            fStart = m.Current.Start(fLengthUnit);
            fEnd = m.Current.End(fLengthUnit);

            fSpanCenter = fStart;
            double fSpanW = fEnd - fStart;

            // The end check runs only when the last support ends more than 0.0001 ft before the
            // member length. The distance from its midpoint to the member end must then exceed a
            // quarter inch.
            if((fSpanCenter + fSpanW) < payload.Length(fLengthUnit) - MinimumMemberIncrement)
            {
                bRightEndSupported = true;
            }

            if(bRightEndSupported) {
                double fSpanWidth = (fStart + (fEnd - fStart) * 0.5);

                if(payload.Length(fLengthUnit) - fSpanWidth <= 0.0208333)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a failing product solution without running any analysis. A one-solution header
        /// marked invalid is serialized as the calculation data, and the product and notes are
        /// attached with pass/fail forced to false.
        /// </summary>
        private void CreateFailingSolution<ProductBuilderType>(SolutionBuilder builder, IEnumerable<Note> notes, IProduct product)
            where ProductBuilderType : ProductDesignSolutionBuilder, new()
        {
            // Use shared code by passing in a botched solution
            SolutionHeader solution = new SolutionHeader
            {
                solutionColl =
                    {
                        new Solution
                        {
                            // Invalid design
                            isValid=false
                        }
                    }
            };

            byte[] solutionData = StreamUtil.SerializeToByteArray<SolutionHeader>(solution);

            // Build 'er up
            dynamic productBuilder = new ProductBuilderType();
            productBuilder.SetProduct(product);
            productBuilder.OverridePassFail(false);
            productBuilder.SetDesignCalculations(DesignCalculations.NewInstance(
                this.DesignEngineKey,
                string.Empty,
                solutionData,
                null));

            foreach(Note note in notes)
            {
                productBuilder.AddNote(note);
            }

            // Add it to the return solution
            builder.AddProductDesignSolution(productBuilder.CreateSolution());
        }

        private bool HasLoads(IHorizontalMemberPayload payLoad)
        {
            if(payLoad.FullySupported || _isSendToCalc)
            {
                return true;
            }
            return payLoad.Loads.GetAlternateAxisConcentratedLoads().GetEnumerator().MoveNext()
                || payLoad.Loads.GetAlternateAxisDistributedLoads().GetEnumerator().MoveNext()
                || payLoad.Loads.GetAxialLoads().GetEnumerator().MoveNext()
                || payLoad.Loads.GetConcentratedLoads().GetEnumerator().MoveNext()
                || payLoad.Loads.GetDistributedLoads().GetEnumerator().MoveNext();
        }
        /// <summary>
        /// Any concentrated or distributed load whose type name contains "wind", ignoring case,
        /// fails; axial loads are not checked.
        /// </summary>
        private bool WindLoadsValid(ILoadingContainer Loads)
        {
            foreach(IConcentratedLoad load in Loads.GetConcentratedLoads())
            {
                if(Convert.ToString(load.LoadType).ToLower().Contains("wind"))
                {
                    return false;
                }
            }
            foreach(IDistributedLoad load in Loads.GetDistributedLoads())
            {
                if(Convert.ToString(load.LoadType).ToLower().Contains("wind"))
                {
                    return false;
                }
            }
            return true;

        }
        /// <summary>
        /// Returns true when any of the five load collections has at least one entry, axial loads
        /// included.
        /// </summary>
        private bool HasLoads(ILoadingContainer Loads)
        {
            return Loads.GetAlternateAxisConcentratedLoads().GetEnumerator().MoveNext()
                || Loads.GetAlternateAxisDistributedLoads().GetEnumerator().MoveNext()
                || Loads.GetAxialLoads().GetEnumerator().MoveNext()
                || Loads.GetConcentratedLoads().GetEnumerator().MoveNext()
                || Loads.GetDistributedLoads().GetEnumerator().MoveNext();

        }
        private bool CheckLengthBoundaries(IHorizontalMemberPayload payload)
        {
            float fMinimumSpanLength = 0.24999997f;	//3 inches
            float fMaximunSpanLength = 66.0f;	//66 feet
            float fLength = payload.Length(LengthMeasurementUnit.Feet);

            if(fMinimumSpanLength < fLength && fMaximunSpanLength > fLength)
                return true;
            else
                return false;
        }


        #region SendToCalcWeb

        /// <summary>
        /// Gathers valid members and products the same way ExportMemberData does, converts every
        /// wall, and sends one request through SendToWeb. Null lists are treated as empty, and
        /// send-to-calc rules stay on after the method returns.
        /// </summary>
        public void SendToCalcWeb(List<KeyValuePair<IMemberPayload, ReportDetails>> memberInformation,
            List<IWallGeometry> wallInformation, BuildingCodeType buildingCode,
            int organizationID, int projectID, int builderID, string sitePath, string fileName)
        {

            if(memberInformation == null)
            {
                memberInformation = new List<KeyValuePair<IMemberPayload, ReportDetails>>();
            }

            if(wallInformation == null)
            {
                wallInformation = new List<IWallGeometry>();
            }

            _isSendToCalc = true;

            List<MemberPayload> bcPayloadCollection = new List<MemberPayload>();

            ReportDescriptionHeader rdh = new ReportDescriptionHeader();
            rdh.source = SourceEnum.SourceLormenixFramer;

            bool isValid = true;
            // A single horizontal member asking to override cantilever limits turns the override
            // on for the whole request.
            bool bOverrideCantileverLimit = false;
            List<AlveRen.ReportDetails> payloadReportDetails = new List<AlveRen.ReportDetails>();

            foreach(KeyValuePair<IMemberPayload, ReportDetails> payload in memberInformation)
            {
                IMemberPayload member = payload.Key;
                ReportDetails reportInfo = payload.Value;
                if(member is IHorizontalMemberPayload)
                {
                    if(((IHorizontalMemberPayload)member).OverrideCantileverLimitations)
                        bOverrideCantileverLimit = true;
                }

                SolutionBuilder builder = new SolutionBuilder();

                #region Contracts

                // A member whose EntityID string equals the header GUID of any wall opening is
                // skipped entirely, contracts included; the walls themselves are still converted
                // and sent below.
                bool bSkipImport = false;
                foreach(IWallGeometry currWall in wallInformation)
                {
                    foreach(IWallOpening currOpening in currWall.Openings)
                    {
                        if(currOpening.Header.GUID == member.EntityID.ToString())
                        {
                            bSkipImport = true;
                            break;
                        }
                    }
                    if(bSkipImport)
                    {
                        break;
                    }
                }

                if(!bSkipImport)
                {

                    //Check the contracts to see if we should even be checking this payload/product
                    if(member.MemberType == DesignEngineMemberType.Header)
                    {
                        isValid = CheckContracts<IVerticalMemberPayload, ColumnSolutionBuilder>(builder, (IVerticalMemberPayload)member);
                    }
                    else if(((IHorizontalMemberPayload)member).FullySupported)
                    {
                        isValid = CheckContracts<IHorizontalMemberPayload, HorizontalCapacitySolutionBuilder>(builder, ((IHorizontalMemberPayload)member));
                    }
                    else
                    {
                        isValid = CheckContracts<IHorizontalMemberPayload, HorizontalSpanningSolutionBuilder>(builder, ((IHorizontalMemberPayload)member));
                    }
                    #endregion

                    // As in ExportMemberData, a report detail is added once per product to keep
                    // the lists aligned, and once per member for the report header.
                    if(isValid)
                    {

                        // Run through all of the available products
                        foreach(IProduct product in member.ConsiderList)
                        {
                            if(member.MemberType == DesignEngineMemberType.Header)
                            {
                                MemberPayload bcMemberPayload = _factory.CreateVerticalMemberPayload((IVerticalMemberPayload)member, product);
                                bcPayloadCollection.Add(bcMemberPayload);
                            }
                            else
                            {
                                MemberPayload bcMemberPayload = _factory.CreateHorizontalMemberPayload((IHorizontalMemberPayload)member, product);
                                bcPayloadCollection.Add(bcMemberPayload);
                            }
                            payloadReportDetails.Add(CreateReport(reportInfo));

                        }

                        rdh.reportDetailColl.Add(CreateReport(reportInfo));
                    }
                }
            }

            // Every wall is converted, whether or not any member passed.
            List<WallPayload> wallPayloads = new List<WallPayload>();
            foreach(IWallGeometry wallGeometry in wallInformation)
            {
                wallPayloads.Add(_factory.CreateWallPayload(wallGeometry));
            }

            // The request is sent when there are members or walls, so a request with walls only
            // still goes out.
            if((bcPayloadCollection.Count > 0) || (wallPayloads.Count > 0))
            {
                PayloadHeader payloadHeader = this.DesignMemberImplNoSolution(bcPayloadCollection, wallPayloads, buildingCode, payloadReportDetails);
                // Called after the header is built, because DesignMemberImplNoSolution creates a
                // new header without analysis settings.
                this.InitPayloadHeader(payloadHeader, bOverrideCantileverLimit);
                rdh.payloadHeader = payloadHeader;

                if(memberInformation.Count > 0)
                {
                    rdh.payloadHeader.analysisProblem.project = GetProjectInfo(memberInformation[0].Value);
                }
                // The file name is cut at its first dot, so "House.v2.plan" is sent as "House";
                // fileName must not be null.
                SendToWeb.DoSend(rdh, organizationID, projectID, builderID, sitePath, fileName.Split('.')[0]);
            }
        }

        #endregion /* SendToCalcWeb() */

        #endregion

        #region Floors

        /// <summary>
        /// DesignFloorImpl must run before _Solution is read, because it clears that field and
        /// fills it again. The floor results are then copied into the returned object.
        /// </summary>
        public IFEMSystemDesignResults DesignSystem(IFEMSystem femSystem, IProgressBarHandler progress)
        {
            SolutionBuilder builder = new SolutionBuilder();

            FloorPayload floorPayload = _factory.CreateFloorPayload(femSystem, progress);

            List<Note> notes = DesignFloorImpl(builder, floorPayload, null, femSystem);
            FEMSystemDesignResults returnSolution = new FEMSystemDesignResults();

            // Only the note text is kept, in GeneralNotes.
            if(notes.Count > 0)
            {
                foreach(Note note in notes)
                {
                    returnSolution.GeneralNotes.Add(note.Text);
                }
            }

            // The maps, diagnostics and recommendations are filled whenever a floor solution
            // exists, even when it was marked invalid and notes were produced.
            if((_Solution != null)
                && (_Solution.floorSolution != null))
            {
                foreach(RenteVio.FloorDeflection deflection in _Solution.floorSolution.floorDeflColl)
                {
                    returnSolution.DeflectionMap.Add(GetPoint(deflection));
                }

                foreach(RenteVio.FloorDeflection deflection in _Solution.floorSolution.nodalDisplColl)
                {
                    returnSolution.NodalDisplacementMap.Add(GetPoint(deflection));
                }

                foreach(RenteVio.FloorDiagnostic diagnostic in _Solution.floorSolution.diagnosticColl)
                {
                    returnSolution.Diagnostics.Add(GetDiagnostic(diagnostic));
                }
                foreach(AlveRen.FloorRecommendation recommendation in _Solution.floorSolution.recommendationColl)
                {
                    returnSolution.Recommendations.Add(GetRecommendation(recommendation, femSystem));
                }
            }

            return returnSolution;
        }

        /// <summary>
        /// Matches the material ID exactly, the on-center spacing in inches to within 0.0001, and
        /// the ply count.
        /// </summary>
        private bool IsRecommendedProduct(IProduct product, string sMaterialID, double dOCS, int nPlies)
        {
            return product.MaterialDetails.MaterialID == sMaterialID
                && Math.Abs(product.OnCenterSpacing(LengthMeasurementUnit.Inches) - dOCS) < .0001
                && product.Plies == nPlies;
        }

        /// <summary>
        /// Resolves the recommended material to a product the framer already holds. When nothing
        /// matches, or the type is neither joist nor ESW, Material is not assigned here.
        /// </summary>
        private FEMResultRecommendation GetRecommendation(AlveRen.FloorRecommendation floorRec, IFEMSystem femSystem)
        {
            FEMResultRecommendation recommendation = new FEMResultRecommendation(floorRec);

            AlveRen.Product eswProduct = floorRec.recommendedProduct;

            string sMaterialID = eswProduct.materialID.ToString();
            double dOCS = eswProduct.onCenterSpacing;
            int nPlies = eswProduct.plies;

            //Product
            if(recommendation.Type == RecommendationType.Joist)
            {
                // Stops at the first joist whose Reference equals the GUID string, trying its
                // default product first and then its consider list. Later joists with the same
                // reference are not examined, even if no product matched.
                foreach(IFEMLinearElement joist in femSystem.LinearElements)
                {
                    if(joist.Reference == BCDesignUtils.GetString(floorRec.GUID))
                    {
                        IProduct productDefault = joist.MemberPayload.DefaultProduct;
                        if(this.IsRecommendedProduct(productDefault, sMaterialID, dOCS, nPlies))
                        {
                            recommendation.Material = productDefault;
                            break;
                        }
                        else
                        {
                            foreach(IProduct product in joist.MemberPayload.ConsiderList)
                            {
                                if(this.IsRecommendedProduct(product, sMaterialID, dOCS, nPlies))
                                {
                                    recommendation.Material = product;
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }
            }
            else if(recommendation.Type == RecommendationType.Esw)
            {
                // For sheathing, the product whose material ID string equals the recommended
                // sheathing GUID is wrapped together with the recommended spacing, converted to
                // float.
                foreach(IFEMFloorContainer floor in femSystem.SheetElements)
                {
                    if(floor.Reference == BCDesignUtils.GetString(floorRec.GUID))
                    {
                        foreach(IProduct product in floor.ConsiderList)
                        {
                            if(product.MaterialDetails.ID.ToString() == BCDesignUtils.GetString(floorRec.recommendedSheating.GUID))
                            {
                                recommendation.Material = new BRAVERIAProduct(product, (float)floorRec.recommendedSheating.ocs);
                                break;
                            }
                        }
                        break;
                    }
                }
            }

            return recommendation;
        }

        /// <summary>
        /// Only the rotation-limit and unknown-error codes map to Error and Warning; every other
        /// code stays none. The description bytes are decoded with code page 1252.
        /// </summary>
        private FEMDiagnostic GetDiagnostic(RenteVio.FloorDiagnostic diagnostic)
        {
            FEMDiagnosticCode code = FEMDiagnosticCode.none;
            switch(diagnostic.diagnosticCode)
            {
                case RenteVio.DiagnosticCode.FloorSystem_RotationLimitExceeded: code = FEMDiagnosticCode.Error; break;
                case RenteVio.DiagnosticCode.FloorSystem_UnknownError: code = FEMDiagnosticCode.Warning; break;
                default: break;
            }

            return new FEMDiagnostic(System.Text.Encoding.GetEncoding(1252).GetString(diagnostic.sDescription), code);
        }

        /// <summary>
        /// Keeps the X and Z positions together with the deflection value; no Y coordinate is read.
        /// </summary>
        private FEMPoint GetPoint(RenteVio.FloorDeflection defl)
        {
            FEMPoint point = new FEMPoint((float)defl.pos_X, (float)defl.pos_Z, (float)defl.deflection);
            return point;
        }

        private FEMDiagnosticCode ConvertMessageTypeToDiagnosticCode(DesignNoteMessageType messageType)
        {
            FEMDiagnosticCode code = FEMDiagnosticCode.none;
            switch(messageType)
            {
                case DesignNoteMessageType.Failure: code = FEMDiagnosticCode.Error; break;
                case DesignNoteMessageType.Warning: code = FEMDiagnosticCode.Warning; break;
                default: break;
            }

            return code;
        }

        #region Floor Code

        /// <summary>
        /// Returns a list of notes... it doesn't make sense to build a builder but no solution to return as we need all of the controlling members...
        /// just return the notes on args and call it done.
        /// </summary>
        internal List<Note> DesignFloorImpl(SolutionBuilder builder, FloorPayload payloadDO, ReportDescriptionHeader reportHeader, IFEMSystem femSystem)
        {
            List<Note> notes = new List<Note>();

            PayloadHeader payloadHeader = new PayloadHeader();
            //analysisProblem
            payloadHeader.analysisProblem = new AlveRen.AnalysisProblems();

            FromFramer converter = new FromFramer();
            // The design method comes from the first linear element's building code, so femSystem
            // needs at least one linear element.
            payloadHeader.analysisProblem.designMethodEnum = converter.GetBCDesignMethod(femSystem.LinearElements[0].MemberPayload.BuildingCode.ToString());

            payloadHeader.analysisProblem.folderColl.Add(new AlveRen.AnalysisProblems.Folder());

            payloadHeader.analysisProblem.folderColl[0].floorPayload = payloadDO;

            if(reportHeader == null)
            {
                reportHeader = new ReportDescriptionHeader();
                reportHeader.source = SourceEnum.SourceLormenixFramer;
            }
            reportHeader.payloadHeader = payloadHeader;

            _Solution = null;
            // The floor call returns a solution header directly, unlike the byte array that
            // DesignMemberImpl parses.
            AlveRen.SolutionHeader solution = Facade.RunFloorAnalysis(reportHeader);

            // With a null builder, _Solution stays null and no notes are produced, even though the
            // analysis ran.
            if((builder != null) && (solution != null))
            {
                _Solution = solution.solutionColl[0];
                // Notes are collected when the solution is invalid or has no floor part; otherwise
                // the list stays empty.
                if(!_Solution.isValid || _Solution.floorSolution == null)
                {
                    // map validation errors to notes
                    _factory.ConvertValidationErrorsToNotes(_Solution.validationErrorColl, notes);
                    // overlay notes
                    foreach(RenteVio.Note note in _Solution.noteColl)
                    {
                        notes.Add(_factory.CreateNote(note));
                    }

                }
            }

            return notes;
        }

        #endregion

        #endregion
    }
}
