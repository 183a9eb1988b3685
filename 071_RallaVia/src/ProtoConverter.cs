/*
 * Translates one design-engine member (loads, supports, holes) into an AlveRen analysis problem
 * made of a PayloadHeader with a single folder holding a single MemberPayload. The constructor
 * builds that structure around the caller's payload. GetXMLRepresentation then names the folder
 * and runs WriteMember, which sets the member length, writes every load, consolidates them, and
 * adds holes and a default end cut. WriteSupports is a separate call that appends bearings and may
 * synthesise end bearings for a fully supported member. Every writer mutates the payload reached
 * through _curFolder.memberPayloadColl[0], and load writers clamp positions against a length that
 * must already be set.
 */
using AlveRen;
using static AlveRen.AnalysisProblems;
using AlveRen.BCCalcAPIErrors;
using AlveRen.BoiseDesignEngine;
using QualaRio;
using QualaRio.FramerConverter;
using QualaRio.Utils;
using BCCalcResources;
using BCSendToBCCalcWeb;
using BCUnits;
using CSUtil;
using LormeNix.Foundation.Units;
using Lormenix.Design;
using LormeNix.Support;
using DataProtoBuffers;
using LormeNix.LoadingDefinitions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows;
using tool = RallaVia.ToolsParameters;

namespace RallaVia
{
    /// <summary>
    /// Each instance builds exactly one output payload; create a new converter for every member.
    /// </summary>
    class ProtoConverter
    {
        #region Fields

        const PressureMeasurementUnit _pressureUnits = PressureMeasurementUnit.PoundsForcePerSquareInch;
        /// <summary>
        /// Target length unit; GenerateFullySupportedFloorMemberBearings uses it to turn inches
        /// into metres.
        /// </summary>
        const LengthMeasurementUnit _lenghtUnits = LengthMeasurementUnit.Meters;
        const ForceMeasurementUnit _forceUnit = ForceMeasurementUnit.Newtons;
        /// <summary>
        /// Tolerance in metres, used when matching load start/end positions and when testing
        /// whether squash blocks fall inside a bearing.
        /// </summary>
        const float _lenghtTol = 0.0001f;
        System.Globalization.CultureInfo _formatProvider = null;

        PayloadHeader _payloadHeader;
        MemberPayload _memberPayload;
        /// <summary>
        /// Alias for folderColl[0], set in the constructor; all writers reach the payload through
        /// it.
        /// </summary>
        AnalysisProblems.Folder _curFolder;
        AnalysisProblems.DesignMethodologyEnum _designMethodology = AnalysisProblems.DesignMethodologyEnum.IBC;

        /// <summary>
        /// Static, so it is reassigned by every construction and shared by all instances.
        /// </summary>
        static Encoding _encoding;

        /// <summary>
        /// True for the listed methodologies only; passed to SetSupportMaterial when support
        /// materials are chosen.
        /// </summary>
        bool IsUS
        {
            get =>
                _designMethodology == AnalysisProblems.DesignMethodologyEnum.ASCE7_16_ASD_WOOD ||
                _designMethodology == AnalysisProblems.DesignMethodologyEnum.IBC ||
                _designMethodology == AnalysisProblems.DesignMethodologyEnum.NDS22 ||
                _designMethodology == AnalysisProblems.DesignMethodologyEnum.NDS22_NBCC15 ||
                _designMethodology == AnalysisProblems.DesignMethodologyEnum.NDS22_NFOPA_TJ11 ||
                _designMethodology == AnalysisProblems.DesignMethodologyEnum.SBCBC15_NBCC15 ||
                _designMethodology == AnalysisProblems.DesignMethodologyEnum.NDS22_NFOPA_TJ11_NBCC22 ||
                _designMethodology == AnalysisProblems.DesignMethodologyEnum.NDS22_NBCC20 ||
                _designMethodology == AnalysisProblems.DesignMethodologyEnum.BCBC19_NBCC20 ||
                _designMethodology == AnalysisProblems.DesignMethodologyEnum.NDS22_NFOPA_TJ11_NBCC20;
        }
        /// <summary>
        /// Selects whether the payload is cast to IHorizontalMemberPayload, and therefore whether
        /// end cuts, squash blocks and holes are written and whether full support skips support
        /// writing.
        /// </summary>
        bool _horizontal = true;
        bool IsHorizontal { get => _horizontal; }
        #endregion

        /// <summary>
        /// The payload passed by ref is stored, not copied into a new object; the header, folder
        /// and project are created here so later writers never meet a missing container.
        /// </summary>
        internal ProtoConverter(ref MemberPayload memberPayload, bool bHorizontal, AnalysisProblems.DesignMethodologyEnum designMethodology = AnalysisProblems.DesignMethodologyEnum.IBC)
        {
            _encoding = System.Text.Encoding.GetEncoding(1252);
            // InvariantCulture is read-only, so it is cloned before its group separator can be
            // cleared.
            _formatProvider = System.Globalization.CultureInfo.InvariantCulture.Clone() as System.Globalization.CultureInfo;
            _formatProvider.NumberFormat.NumberGroupSeparator = "";

            _payloadHeader = new PayloadHeader();
            _memberPayload = memberPayload;
            _payloadHeader.analysisProblem = new AnalysisProblems();
            _payloadHeader.analysisProblem.folderColl.Add(new AnalysisProblems.Folder());
            _payloadHeader.analysisProblem.folderColl[0].memberPayloadColl.Add(new MemberPayload());
            // The placeholder added above is replaced at once, so the folder's only slot holds
            // _memberPayload.
            _payloadHeader.analysisProblem.folderColl[0].memberPayloadColl[0] = _memberPayload; 
            _payloadHeader.analysisProblem.project = new AnalysisProblems.Project();

            _curFolder = _payloadHeader.analysisProblem.folderColl[0];
            _designMethodology = designMethodology;
            _horizontal = bHorizontal;
        }

        #region Write
        /// <summary>
        /// Fills the payload in place and returns nothing; both arguments must be non-null.
        /// </summary>
        internal void GetXMLRepresentation(Lormenix.Design.IMemberPayload horizontalMemberPayload, Lormenix.Design.IProduct product)
        {
            if (horizontalMemberPayload == null)
                throw new System.ArgumentNullException("payload");

            if (product == null)
                throw new System.ArgumentNullException(nameof(product));

            // A plain cast, so it relies on the two usage-category enums sharing numeric values.
            _memberPayload.usageCategoryEnum = (AlveRen.MemberPayload.UsageCategoryEnum)horizontalMemberPayload.UsageCategory;
            _payloadHeader.analysisProblem.designMethodEnum = _designMethodology;
            // This name is overwritten straight away by WriteFloorContainer or WriteOtherMember.
            _payloadHeader.analysisProblem.folderColl[0].name = "a level";

            // Floor and Header members both get the "A floor" folder; only Floor also gets
            // spacing-scaled distributed loads in WriteMember.
            if (horizontalMemberPayload.MemberType == DesignEngineMemberType.Floor || horizontalMemberPayload.MemberType == DesignEngineMemberType.Header)
            {
                WriteFloorContainer(horizontalMemberPayload, product);
            }
            else
            {
                WriteOtherMember(horizontalMemberPayload, product);
            }
        }

        /// <summary>
        /// Runs both consolidation passes on loads already in the payload; the argument is only
        /// null-checked. Summing same-component duplicates must come before the merge pass, which
        /// only inspects each load's first component.
        /// </summary>
        internal void ConsoldidateVerticalLoads(Lormenix.Design.IMemberPayload verticalMemberPayload)
        {
            if (verticalMemberPayload == null)
                throw new System.ArgumentNullException("payload");

            ConsolidateLoads_SameComponent();
            ConsolidateLoads();
        }

        /// <summary>
        /// Throws when the converter was built for a non-horizontal member; the cast itself fails
        /// if the payload does not implement the horizontal interface.
        /// </summary>
        Lormenix.Design.IHorizontalMemberPayload GetHorizontal(Lormenix.Design.IMemberPayload payload)
        {
			if (!IsHorizontal)
				throw new ArgumentNullException(nameof(payload));

			return (Lormenix.Design.IHorizontalMemberPayload)(object)payload;
		}

        /// <summary>
        /// Self-weight and near-zero loads (both ends under 0.001 lb/ft) are dropped. Positions are
        /// clamped to [0, member length], and a load that collapses to zero width is dropped. For
        /// example, on a 4 m member, a 3.5–6 m load becomes 3.5–4 m, and a −2 to −1 m load clamps
        /// to 0–0 and is skipped. Magnitudes are negated and scaled by fFactor, the floor spacing
        /// factor.
        /// </summary>
        void WriteDistributedLoad(LormeNix.LoadingDefinitions.IDistributedLoad load, AlveRen.SideLoadTypeEnum sideLoadType, float fFactor, ref int nLoadID)
        {
            if (load.LoadType == LormeNix.LoadingDefinitions.LoadType.SelfWeight)
                return;

            if (Math.Abs(load.StartMagnitude(ForceMeasurementUnit.Pounds, LengthMeasurementUnit.Feet)) < .001 && Math.Abs(load.EndMagnitude(ForceMeasurementUnit.Pounds, LengthMeasurementUnit.Feet)) < .001)
                return;

            double startLocation = load.Start(LengthMeasurementUnit.Meters),
                    endLocation = load.End(LengthMeasurementUnit.Meters);

            // Needs the member length already written; WriteMember sets it before any load is
            // written.
            double lenght = _curFolder.memberPayloadColl[0].horizontalMemberPayload.length;
			startLocation = Math.Min(Math.Max(0, startLocation), lenght);
			endLocation = Math.Min(Math.Max(0, endLocation), lenght);

			if (MathFunctions.ApproxEquals(startLocation, endLocation, 0.0001))
                return;

            var container = WriteLoad(load, sideLoadType, ref nLoadID);
            var pLoad = container.load;

            var startMagnitude = -load.StartMagnitude(ForceMeasurementUnit.Newtons, LengthMeasurementUnit.Meters) * fFactor;
            var endMagnitude = -load.EndMagnitude(ForceMeasurementUnit.Newtons, LengthMeasurementUnit.Meters) * fFactor;
            // Ends within 0.01 N/m of each other make a uniform load; otherwise it is trapezoidal.
            var bSameLoadValue = MathFunctions.ApproxEquals(startMagnitude, endMagnitude, 0.01);

            container.loadType = bSameLoadValue ? GenericLoadType.Distributed : GenericLoadType.TrapazoidalDown;

            // For sloped loads, except DecktopInfillWall, magnitudes are replaced by the
            // sloped-interface values after the uniform/trapezoidal choice was made from the plain
            // ones.
            var loadSloped = load as IDistributedLoadSloped;
            if (loadSloped != null && load.LoadType != LoadType.DecktopInfillWall)
            {
                startMagnitude = -loadSloped.StartMagnitudeProjected(ForceMeasurementUnit.Newtons, LengthMeasurementUnit.Meters) * fFactor;
                endMagnitude = -loadSloped.EndMagnitudeSlope(ForceMeasurementUnit.Newtons, LengthMeasurementUnit.Meters) * fFactor;
            }
            // WriteLoad adds exactly one component, so First is that component.
            var loadComp = pLoad.loadComponentColl.First();
            loadComp.startValue = startMagnitude;
            loadComp.endValue = endMagnitude;
            pLoad.start = startLocation;
            pLoad.end = endLocation;
        }

        /// <summary>
        /// Point loads under 0.001 lb are dropped, and no spacing factor is applied. The location
        /// is clamped to [0, member length], and start equals end to mark a point.
        /// </summary>
        void WriteConcentratedLoad(IConcentratedLoad load, AlveRen.SideLoadTypeEnum sideLoadType, ref int nLoadID)
        {
            if (Math.Abs(load.Magnitude(ForceMeasurementUnit.Pounds)) < .001)
                return;

            var container = WriteLoad(load, sideLoadType, ref nLoadID);
            var pLoad = container.load;

            container.loadType = GenericLoadType.PL;
            var loadComp = pLoad.loadComponentColl.First();
            loadComp.startValue = -load.Magnitude(ForceMeasurementUnit.Newtons);

            var pPayload = _curFolder.memberPayloadColl[0];
            pLoad.start = Math.Min(Math.Max((float)load.Location(LengthMeasurementUnit.Meters), 0), pPayload.horizontalMemberPayload.length);
            pLoad.end = pLoad.start;
        }

        /// <summary>
        /// Creates the load, appends it to the payload's load list and returns it; callers set
        /// magnitudes and positions afterwards. nLoadID is post-incremented, so ids follow write
        /// order until ConsolidateLoads renumbers them.
        /// </summary>
        AlveRen.GenericLoad WriteLoad(ILoad load, AlveRen.SideLoadTypeEnum sideLoadType, ref int nLoadID)
        {
            var container = new AlveRen.GenericLoad();
            // The GUID is stored only when SourceID parses; otherwise it stays unset.
            if (Guid.TryParse(load.SourceID, out Guid guid))
                container.GUID = guid.ToByteArray();

            var pLoad = new AlveRen.Load();
            container.load = pLoad;
            pLoad.loadID = nLoadID++;
            pLoad.description = load.Source;

            var userLoadName = load.UserLoadNote;
            // A user note replaces the source name unless it is empty or a lone "-".
            if (!String.IsNullOrEmpty(userLoadName) && userLoadName != "-")
                pLoad.description = userLoadName;

            pLoad.sideLoadTypeEnum = sideLoadType;
            pLoad.loadHistoryEnum = AlveRen.LoadSourceTypeEnum.ASTM;

            var loadComp = new AlveRen.LoadComponent();
            FromFramer converter = new FromFramer();
            loadComp.loadComponentTypeEnum = converter.GetLoadType(load.LoadType.ToString());
            pLoad.loadComponentColl.Add(loadComp);

            // The component list holds only the component just added, so the lookups below find
            // that component; unbalanced snow is checked before directional wind, and its special
            // description is appended after an underscore.
            if (LoadUtils.IsSnowUnbalanced(loadComp.loadComponentTypeEnum) || LoadUtils.IsDirectionalWind(loadComp.loadComponentTypeEnum))
            {
                var snowLoad = pLoad.loadComponentColl.FirstOrDefault(x => LoadUtils.IsSnowUnbalanced(x.loadComponentTypeEnum));
                var directWind = pLoad.loadComponentColl.FirstOrDefault(x => LoadUtils.IsDirectionalWind(x.loadComponentTypeEnum));

                if (snowLoad != null)
                    pLoad.description += "_" + LoadUtils.GetSnowOrWindLoadSpecialDescription(snowLoad.loadComponentTypeEnum);
                else if (directWind != null)
                    pLoad.description += "_" + LoadUtils.GetSnowOrWindLoadSpecialDescription(directWind.loadComponentTypeEnum);
            }

            var curPayload = _curFolder.memberPayloadColl[0];
            curPayload.loadColl.Add(container);
            return container;
        }

        /// <summary>
        /// Goes through the float's string form so the double carries its short decimal, e.g. 0.1f
        /// becomes 0.1 rather than 0.100000001490116; ToString and Parse both use the current
        /// culture.
        /// </summary>
        double GetDoubleFromFloat(float p)
        {
            return Double.Parse(p.ToString());
        }

        /// <summary>
        /// Picks the strength matching the support type, falls back to 0 for any other type, and
        /// converts it from kilopascals to psi.
        /// </summary>
        float GetMaterialStrength(float fMaterialStrengthWall, float fMaterialStrengthBeam, float fMaterialStrengthPost, AlveRen.Support.SupportTypeEnum eSupportType)
        {
            float fMaterialStrength = 0f;
            if (eSupportType == AlveRen.Support.SupportTypeEnum.Wall)                
                fMaterialStrength = fMaterialStrengthWall;
            else if (eSupportType == AlveRen.Support.SupportTypeEnum.Beam)
                fMaterialStrength = fMaterialStrengthBeam;
            else if (eSupportType == AlveRen.Support.SupportTypeEnum.Post)
                fMaterialStrength = fMaterialStrengthPost;

            return UnitsAPI.Convert(fMaterialStrength, PressureMeasurementUnit.KilopascalsAbsolute, PressureMeasurementUnit.PoundsForcePerSquareInch);
        }
        /// <summary>
        /// Builds one support, with start/end in metres, and appends it to the horizontal payload's
        /// support list; supportIndex is 1-based and becomes the name suffix.
        /// </summary>
        void WriteSupport(LormeNix.Support.ISupport support, Lormenix.Design.IMemberPayload payload, int supportIndex, bool ledger)
        {
			var newSupport = new Support();
            // Test data can force long-bearing analysis per support, keyed by index; it applies
            // only when the value is a bool.
            if (ExtraTestDataContainer.Instance.Data.TryGetValue($"LongBearingAnalysisSupport{supportIndex}", out var longBearingAnalysis))
            {
                if (longBearingAnalysis is bool lBA)
                {
                    newSupport.longBearingAnalysis = lBA;
                }
            }


            // A hanger model counts as a hanger only when not writing a ledger.
            bool hangerCase = (support.Condition == LormeNix.Support.SupportCondition.HangerModel && ledger == false);
			var start = support.Start(LengthMeasurementUnit.Meters);
			var end = support.End(LengthMeasurementUnit.Meters);

			if (hangerCase)
			{
				float nSeatLength = 0f;
				if (support.Connector != null)
					nSeatLength = support.Connector.SeatLength(LengthMeasurementUnit.Meters);

				// A missing or near-zero seat length defaults to 0.0508 m (2 in).
				if (nSeatLength <= 0.001)
					nSeatLength = 0.0508f;

				// A hanger at the member start keeps its start and ends at the seat length; any
				// other hanger keeps its end and starts one seat length before it, e.g. end 3.6 m
				// with a 0.0508 m seat gives start 3.5492 m.
				if (start <= 0.0001)
					end = nSeatLength;
				else
					start = end - nSeatLength;

				// Hanger data is built first, then its seat length is overwritten with the
				// resolved value.
				newSupport.hangerInformation = BCDesignUtils.GetHangerdata2(support.Connector, support.SeatLengthIsUserDefined);
				newSupport.hangerInformation.seatLength = nSeatLength;
				newSupport.hangerFilter = BCDesignUtils.GetHangerFilter(newSupport);
			}

			var converter = new FromFramer();
			// The length uses the start/end values after any hanger adjustment.
			var length = end - start;
			newSupport.supportLength = GetDoubleFromFloat(length);
			newSupport.end = end;
			newSupport.condition = converter.GetSupportCondition(support.Condition.ToString(), start, end);
			newSupport.configuration = converter.GetSupportConfiguration(support.Configuration.ToString());
			newSupport.notchingHeight = support.NotchingHeight(LengthMeasurementUnit.Meters);
			newSupport.start = start;
			newSupport.supportType = converter.GetSupportType(support.Type.ToString());
			newSupport.width = support.WallWidth(LengthMeasurementUnit.Meters);

			converter.SetSupportMaterial(ref newSupport, support.DesignOnSupporting, IsUS,
				support.SupportStrengthFromMaterial,
				support.MaterialType.ToString(),
				support.MaterialTypeDescription,
				support.Strength(PressureMeasurementUnit.PoundsForcePerSquareInch));

			newSupport.bearingLengthCondition = converter.GetBearingLengthCondition(support.BearingCondition.ToString());

			var payloadLength = payload.Length(LengthMeasurementUnit.Meters);
			// Exact float equality: only a support touching either member end counts as a full
			// reaction.
			var bFullReaction = start == 0 || end == payloadLength;

			if (IsHorizontal)
			{
                var horizontal = GetHorizontal(payload);
                
                // End-cut details apply only to a support starting exactly at 0 or ending exactly
                // at the member length; interior supports get none. A null detail passes zeros
                // with the flag set.
                if (start == 0)
				{
					var notchBevelInformation = horizontal.StartEndCutDetail == null;
					var notchLength = notchBevelInformation ? 0 : horizontal.StartEndCutDetail.NotchLength(LengthMeasurementUnit.Meters);
					var heelHeight = notchBevelInformation ? 0 : horizontal.StartEndCutDetail.HeelHeight(LengthMeasurementUnit.Meters);
					var notchHeight = notchBevelInformation ? 0 : horizontal.StartEndCutDetail.NotchHeight(LengthMeasurementUnit.Meters);
					converter.SetNotchBevelAndSupportConfiguration(ref newSupport, horizontal.StartEndCutCondition.ToString(), notchBevelInformation, notchLength, heelHeight, notchHeight);

				}
				else if (end == payload.Length(LengthMeasurementUnit.Meters))
				{
					var notchBevelInformation = horizontal.EndEndCutDetail == null;
					var notchLength = notchBevelInformation ? 0 : horizontal.EndEndCutDetail.NotchLength(LengthMeasurementUnit.Meters);
					var heelHeight = notchBevelInformation ? 0 : horizontal.EndEndCutDetail.HeelHeight(LengthMeasurementUnit.Meters);
					var notchHeight = notchBevelInformation ? 0 : horizontal.EndEndCutDetail.NotchHeight(LengthMeasurementUnit.Meters);
					converter.SetNotchBevelAndSupportConfiguration(ref newSupport, horizontal.EndEndCutCondition.ToString(), notchBevelInformation, notchLength, heelHeight, notchHeight);

				}

				var dTol = _lenghtTol;
				// Counts squash blocks lying within the bearing widened by the tolerance on each
				// side; e.g. a block at 0.0900 m counts for a support spanning 0–0.09 m.
				var nSquashBlockSides = horizontal.SquashBlockLocations(LengthMeasurementUnit.Meters).Where(x => newSupport.start < x + dTol && x - dTol < newSupport.end).Count();
				converter.SetSquashBlockSides(ref newSupport, nSquashBlockSides);
			}

			// A hanger at a member end on a horizontal member has its type and product id
			// replaced; otherwise a proprietary-strength material is replaced via the compressive
			// strength.
			if (hangerCase && bFullReaction)
			{
				if (IsHorizontal)
				{
					newSupport.supportType = AlveRen.Support.SupportTypeEnum.Flassbrace;
					newSupport.boiseSuiteProductID = 1007;

					UnitsAPI.Convert(1f, LengthMeasurementUnit.Inches, _lenghtUnits);
				}
			}
			else if (newSupport.material == AlveRen.Support.BearingMaterialTypeEnum.ProprietaryStrength)
			{
				newSupport.material = converter.GetCompressiveStrength(support.CompressiveStrength.ToString());
			}

			newSupport.name = String.Format("B{0}", supportIndex);
			_curFolder.memberPayloadColl[0].horizontalMemberPayload.supportColl.Add(newSupport);
		}

		/// <summary>
		/// Wall maps to "BaseWall"; any type other than Beam, Wall or Post throws
		/// NotSupportedException.
		/// </summary>
		string ToString(LormeNix.Support.SupportType type)
        {
            switch (type)
            {
                case LormeNix.Support.SupportType.Beam:
                    return "Beam";
                case LormeNix.Support.SupportType.Wall:
                    return "BaseWall";
                case LormeNix.Support.SupportType.Post:
                    return "Post";
                default:
                    throw new System.NotSupportedException(type + " is not supported ");
            }
        }

        /// <summary>
        /// The hole id is its 1-based position, taken from the list count before adding; dimensions
        /// are in metres and the shape is chosen from width and height.
        /// </summary>
        void WriteHole(Lormenix.Design.IHole hole)
        {
            var pHoleBasic = new AlveRen.HorizontalMemberPayloadDTO.Hole();
            pHoleBasic.id = (_curFolder.memberPayloadColl[0].horizontalMemberPayload.holeColl.Count + 1).ToString();
            pHoleBasic.center = GetDoubleFromFloat(hole.X(LengthMeasurementUnit.Meters));
            pHoleBasic.width = GetDoubleFromFloat(hole.Width(LengthMeasurementUnit.Meters));
            pHoleBasic.Height = GetDoubleFromFloat(hole.Height(LengthMeasurementUnit.Meters));
            pHoleBasic.elevation = GetDoubleFromFloat(hole.Y(LengthMeasurementUnit.Meters));

            FromFramer converter = new FromFramer();
            pHoleBasic.shape = converter.GetHoleShape(hole.Shape.ToString(), pHoleBasic.width, pHoleBasic.Height);

            _curFolder.memberPayloadColl[0].horizontalMemberPayload.holeColl.Add(pHoleBasic);
        }

        void WriteFloorContainer(Lormenix.Design.IMemberPayload payload, Lormenix.Design.IProduct product)
        {
            // WriteMember appends a backslash and a fresh GUID, so each call gives a distinct
            // folder name.
            _curFolder.name = String.Format("A floor");
            WriteMember(payload, product);
        }

        void WriteOtherMember(Lormenix.Design.IMemberPayload payload, Lormenix.Design.IProduct product)
        {
            _curFolder.name = String.Format("Other");
            WriteMember(payload, product);
        }

        /// <summary>
        /// Writes length, then loads, test overrides, holes and a default end cut onto the shared
        /// payload.
        /// </summary>
        void WriteMember(Lormenix.Design.IMemberPayload payload, Lormenix.Design.IProduct product)
        {
            var memoryAccessOffice = _memberPayload.horizontalMemberPayload;
            // A new GUID per call keeps folder names unique even for identical members.
            string guid = Guid.NewGuid().ToString();
            _curFolder.name += "\\" + guid;
            

            // Set before loads because the load writers clamp positions against this length.
            memoryAccessOffice.length = payload.Length(LengthMeasurementUnit.Meters);

            if (payload.Loads != null)
            {
                // Floor loads are scaled by product spacing over default spacing, e.g. 2 ft on
                // centre over a 1.333 ft default gives 1.5; concentrated loads ignore this factor.
                var spacingFactor = 1f;
                if (payload.MemberType == DesignEngineMemberType.Floor)
                {
                    var onCenterSpacing = product.OnCenterSpacing(LengthMeasurementUnit.Feet);
                    var defaultSpacing = payload.Loads.DefaultSpacing(LengthMeasurementUnit.Feet);

                    spacingFactor = onCenterSpacing / defaultSpacing;
                }

                var fromFramer = new FromFramer();
                // One counter shared by all four loops, so provisional ids are unique across load
                // kinds.
                int nLoadId = 1;
				foreach (var load in payload.Loads.GetDistributedLoads())
                {
                    WriteDistributedLoad(load, fromFramer.GetSideLoadType(load.LoadApplication.LoadLocation.ToString()), spacingFactor, ref nLoadId);
                }

				foreach (var load in payload.Loads.GetConcentratedLoads())
                {
                    WriteConcentratedLoad(load, fromFramer.GetSideLoadType(load.LoadApplication.LoadLocation.ToString()), ref nLoadId);
                }

                foreach (var load in payload.Loads.GetAlternateAxisDistributedLoads())
                {
                    WriteDistributedLoad(load, fromFramer.GetSideLoadType(load.LoadApplication.LoadLocation.ToString()), spacingFactor, ref nLoadId);
                }

                foreach (var load in payload.Loads.GetAlternateAxisConcentratedLoads())
                {
                    WriteConcentratedLoad(load, fromFramer.GetSideLoadType(load.LoadApplication.LoadLocation.ToString()), ref nLoadId);
                }

                // Same-component sums first, then the merge into multi-component loads; the merge
                // only looks at each load's first component.
                ConsolidateLoads_SameComponent();
                ConsolidateLoads();
            }

            memoryAccessOffice.length = payload.Length(LengthMeasurementUnit.Meters);

            // Test-data overrides apply only when the stored value has the expected type.
            if (ExtraTestDataContainer.Instance.Data.TryGetValue("LongBearing", out object longBearings))
            {
                if (longBearings is bool longBearing)
                {
                    memoryAccessOffice.hasLongBearing = longBearing;
                }
            }

            if (ExtraTestDataContainer.Instance.Data.TryGetValue("connection", out object connection))
            {
                if (connection is ConnectionInput conn)
                {
                    _memberPayload.connectionsInput = conn;
                }
            }

            // Holes are written only for horizontal members.
            if (IsHorizontal && GetHorizontal(payload).Holes != null)
            {
                foreach (var holes in GetHorizontal(payload).Holes)
                    WriteHole(holes);
            }

            // The end cut is always reset to no square and no birdsmouth cut.
            memoryAccessOffice.endCut = new AlveRen.HorizontalMemberPayloadDTO.EndCut();
            memoryAccessOffice.endCut.SquareCut = AlveRen.HorizontalMemberPayloadDTO.EndCut.SquareCutEnum.None;
            memoryAccessOffice.endCut.BirdsMouthCut = AlveRen.HorizontalMemberPayloadDTO.EndCut.BirdsMouthCutEnum.None;
        }

        /// <summary>
        /// Supports are written unless a horizontal member is fully supported. A support whose
        /// start and end equal the previous element's is skipped. With exactly two supports the
        /// skip uses no index; otherwise it consumes one, so supports A, A-duplicate, C are named
        /// B1 and B3.
        /// </summary>
        public void WriteSupports(IEnumerable<LormeNix.Support.ISupport> supports, Lormenix.Design.IMemberPayload payload, bool ledger)
        {
            var memoryAccessOfficePayload = _memberPayload.horizontalMemberPayload;
            int nSupportCount = 0;
            if (!IsHorizontal || !GetHorizontal(payload).FullySupported)
            {
                if (supports != null)
                {
                    // Set only when supports are actually iterated.
                    _memberPayload.bConsiderBearingLength = true;
                    foreach (var support in supports)
                    {
                        if (nSupportCount > 0)
                        {
                            var prevSupport = supports.ElementAt(nSupportCount - 1);
                            var prevStart = prevSupport.Start(LengthMeasurementUnit.Meters);
                            var prevEnd = prevSupport.End(LengthMeasurementUnit.Meters);

                            var curStart = support.Start(LengthMeasurementUnit.Meters);
                            var curEnd = support.End(LengthMeasurementUnit.Meters);

                            if (prevStart == curStart && prevEnd == curEnd)
                            {
                                if (supports.Count() == 2)
                                    continue;
                                else
                                {
                                    nSupportCount++;
                                    continue;
                                }
                            }
                        }

                        WriteSupport(support, payload, nSupportCount + 1, ledger);
                        nSupportCount++;
                    }
                }
            }

            var payLoadLength = payload.Length(LengthMeasurementUnit.Meters);
            // A non-horizontal member with one written support spanning its whole length (within
            // 0.001 m) gets end bearings generated; the count check runs first, so supportColl[0]
            // is read only when a support was written.
            if (!IsHorizontal && nSupportCount == 1 && MathFunctions.ApproxEquals(memoryAccessOfficePayload.supportColl[0].supportLength, payLoadLength, 0.001))
                GenerateFullySupportedFloorMemberBearings(memoryAccessOfficePayload, payLoadLength);
        }

        void GenerateFullySupportedFloorMemberBearings(HorizontalMemberPayloadDTO horizontalMember, float dMemberLength)
        {
            /*
            When no design work has been performed (bearings still acts as a vertical member with no specified
            bearing locations), BC CALC shall insert two 2.5" bearing plates at each end of the member. When the
            member length is between 3" and 19", BCCALC will insert a single bearing plate the same length as the member itself.
            Since we are only generating this behavior when the member length is greater than 3", there will always be enough space for these bearings.

            If these minimum values don't apply, then the member will have its reactions calculated as if the member is a beam
            */

            List<Support> supports = horizontalMember.supportColl;

            // Clones are taken from this support before any edits, so every generated bearing
            // inherits its material and other settings.
            var support1 = supports[0];

            var oneInch = UnitsAPI.Convert(1f, LengthMeasurementUnit.Inches, _lenghtUnits);
            var bearing = 2.5f * oneInch;
            // With 2.5 in bearings and a 14 in joist head, the two-versus-three split happens at
            // 19 in (0.4826 m).
            var joistHeadSize = 14f * oneInch;

            float threeInches = oneInch * 3f;

            // Members under 3 in are lengthened to 3 in, and the payload length is updated to
            // match.
            if (dMemberLength < threeInches)
            {
                horizontalMember.length = threeInches;
                dMemberLength = threeInches;
            }

            // Below 19 in the member is split into two equal halves, e.g. 10 in gives 0–5 in and
            // 5–10 in.
            if (dMemberLength < bearing * 2 + joistHeadSize)
            {
                supports.Add(BCDesignUtils.CloneSupport(supports[0]));

                supports[0].start = 0;
                supports[0].end = dMemberLength / 2;
                supports[0].supportLength = dMemberLength / 2;
                supports[1].start = supports[0].end;
                supports[1].end = dMemberLength;
                supports[1].supportLength = dMemberLength / 2;
            }
            else
            {
                supports.Add(BCDesignUtils.CloneSupport(supports[0]));
                supports.Add(BCDesignUtils.CloneSupport(supports[0]));

                // The middle bearing fills the gap between the end plates, e.g. 48 in gives 0–2.5,
                // 2.5–45.5 and 45.5–48 in.
                var brng = dMemberLength - bearing * 2;

                supports[0].start = 0f;
                supports[0].end = bearing;
                supports[0].supportLength = bearing;
                supports[1].start = supports[0].end;
                supports[1].end = supports[1].start + brng;
                supports[1].supportLength = brng;
                supports[2].start = supports[1].end;
                supports[2].end = dMemberLength;
                supports[2].supportLength = bearing;
            }
        }

        /// <summary>
        /// Loads with the same description, load type, side, and start/end within tolerance, whose
        /// first start values share a sign, are folded into one load with several components. For
        /// example, Dead and Live "Floor load" entries over 0–4 m, both negative, become one load
        /// with two components. A component type already present is not added again, but the load
        /// is still absorbed.
        /// </summary>
        void ConsolidateLoads()
        {
            var payload = _curFolder.memberPayloadColl[0];
            var toBeAdded = new List<GenericLoad>();
            float nTol = _lenghtTol;
            for (int i = 0; i < payload.loadColl.Count; i++)
            {
                var container = payload.loadColl[i];
                var loadCurrent = container.load;
                var curLoadComp = loadCurrent.loadComponentColl[0];
                var needToBeAdded = false;
                ///Snow unbalanced and directional wind loads can't be combined in any capacity.
                if (!LoadUtils.IsSnowUnbalanced(curLoadComp.loadComponentTypeEnum) && !LoadUtils.IsDirectionalWind(curLoadComp.loadComponentTypeEnum))
                {
                    for (int j = 0; j < toBeAdded.Count; j++)
                    {
                        var containerPrevious = toBeAdded[j];
                        var loadPrevious = containerPrevious.load;

                        ///Snow unbalanced and directional wind loads can't be combined in any capacity.
                        if (!LoadUtils.IsSnowUnbalanced(loadPrevious.loadComponentColl[0].loadComponentTypeEnum) && !LoadUtils.IsDirectionalWind(loadPrevious.loadComponentColl[0].loadComponentTypeEnum))
                        {
                            if (loadPrevious.description == loadCurrent.description && containerPrevious.loadType == container.loadType && loadPrevious.sideLoadTypeEnum == loadCurrent.sideLoadTypeEnum && MathFunctions.ApproxEquals(loadPrevious.start, loadCurrent.start, nTol) && MathFunctions.ApproxEquals(loadPrevious.end, loadCurrent.end, nTol))
                            {
                                // Zero start values are neither negative nor positive, so such
                                // loads never merge.
                                if ((loadPrevious.loadComponentColl[0].startValue < 0 && curLoadComp.startValue < 0) || (loadPrevious.loadComponentColl[0].startValue > 0 && curLoadComp.startValue > 0))
                                {
                                    needToBeAdded = true;
                                    if (loadPrevious.loadComponentColl.FirstOrDefault(x => x.loadComponentTypeEnum == curLoadComp.loadComponentTypeEnum) == null)
                                    {
                                        loadPrevious.loadComponentColl.Add(curLoadComp);
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }

                if (!needToBeAdded)
                {
                    toBeAdded.Add(container);
                }
            }

            int nViewLoadId = 0;
            payload.loadColl.Clear();
            // Sorted by start rounded to 4 places, then description, then first component type;
            // ids are renumbered from 1 in that order.
            payload.loadColl.AddRange(toBeAdded.OrderBy(x => Math.Round(x.load.start, 4)).ThenBy(x => x.load.description).ThenBy(x => x.load.loadComponentColl[0].loadComponentTypeEnum).ToList().ConvertAll(x => { x.load.loadID = ++nViewLoadId; return x; }));
        }

        /// <summary>
        /// Sums start and end values of loads that match on description, load type, side, positions
        /// within tolerance and component type, with same-signed start values. For example, two
        /// Live "Floor load" entries of −100 and −50 N/m over 0–4 m become one −150 N/m load.
        /// </summary>
        void ConsolidateLoads_SameComponent()
        {
            var payload = _curFolder.memberPayloadColl[0];
            float nTol = _lenghtTol;

            var toBeAdded = new List<GenericLoad>();

            for (int i = 0; i < payload.loadColl.Count; i++)
            {
                var container = payload.loadColl[i];
                var loadCurrent = container.load;
                var curLoadComp = loadCurrent.loadComponentColl[0];
                // Loads described exactly "Self Weight" are left out of the rebuilt list, so this
                // pass removes them.
                if (loadCurrent.description != "Self Weight")
                {
                    var needToBeAdded = false;
                    for (int j = 0; j < toBeAdded.Count; j++)
                    {
                        var containerPrevious = toBeAdded[j];
                        var loadPrevious = containerPrevious.load;
                        var previousLoadComp = loadPrevious.loadComponentColl[0];
                        if (loadPrevious.description == loadCurrent.description && containerPrevious.loadType == container.loadType && loadPrevious.sideLoadTypeEnum == loadCurrent.sideLoadTypeEnum
                            && MathFunctions.ApproxEquals(loadPrevious.start, loadCurrent.start, nTol) && MathFunctions.ApproxEquals(loadPrevious.end, loadCurrent.end, nTol) && previousLoadComp.loadComponentTypeEnum == curLoadComp.loadComponentTypeEnum)
                        {
                            if ((previousLoadComp.startValue < 0 && curLoadComp.startValue < 0) || (previousLoadComp.startValue > 0 && curLoadComp.startValue > 0))
                            {
                                previousLoadComp.startValue += curLoadComp.startValue;
                                previousLoadComp.endValue += curLoadComp.endValue;
                                needToBeAdded = true;
                                break;
                            }
                        }
                    }

                    if (!needToBeAdded)
                        toBeAdded.Add(container);
                }
            }

            payload.loadColl.Clear();
            payload.loadColl.AddRange(toBeAdded);
        }
        #endregion
    }
}
