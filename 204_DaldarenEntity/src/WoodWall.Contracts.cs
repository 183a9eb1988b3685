using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Messages;
using Daldaren.Shared;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
    /// <summary>
    /// The wood wall's members of the structural, report, selection, modify, comparison and plan
    /// checker contracts that its class lists and no other partial of it holds: written from the
    /// wall's own data (its reference segment, faces, heights, stud material and weight). Its
    /// messages, design problem, status and tag are its common wall's.
    /// </summary>
    internal partial class WoodWall
    {
        /// <summary>
        /// Whether the wall takes no part in the engineering (IParticipateInEngineering): the
        /// engineering process leaves a passive wall out of its loads and analysis.
        /// </summary>
        public bool Passive { get; set; }

        #region IStructural, ILinearStructural

        /// <summary>The wall's top: the higher of its two ends' tops (a raked wall rises to one end).</summary>
        public float TopHeight
        {
            get { return Math.Max(TopHeightLocal(0f), TopHeightLocal(Length)); }
        }

        /// <summary>The wall's bottom: the lower of its two ends' bottoms.</summary>
        public float BottomHeight
        {
            get { return Math.Min(BottomHeightLocal(0f), BottomHeightLocal(Length)); }
        }

        /// <summary>The wall's reference segment at its bottom.</summary>
        public LineSeg3D ReferenceEdge
        {
            get
            {
                LineSeg reference = RefSegment;
                if (reference == null)
                    return null;
                float bottom = BottomHeight;
                return new LineSeg3D(new Point3D(reference.StartPoint.X, reference.StartPoint.Y, bottom),
                    new Point3D(reference.EndPoint.X, reference.EndPoint.Y, bottom));
            }
        }

        public LineSeg LeftSide
        {
            get { return LeftSegment; }
        }

        public LineSeg RightSide
        {
            get { return RightSegment; }
        }

        /// <summary>What the wall gives a member that bears across it: its thickness.</summary>
        public float SupportingWidth
        {
            get { return Thickness; }
        }

        /// <summary>The wall's largest deflections, as its last analysis set them.</summary>
        public Point3D MaxTotalLoadDeflection { get; set; }

        public Point3D MaxNodalDeflection { get; set; }

        /// <summary>A load bearing wall is structural, and carries a ceiling hung on it.</summary>
        public bool IsStructural
        {
            get { return IsLoadBearing; }
        }

        public bool CanProvideExternalCeilingSupport
        {
            get { return IsLoadBearing; }
        }

        /// <summary>The wall bears on the floor or framing below it, not on the ground as a
        /// foundation does.</summary>
        public bool Earthed
        {
            get { return false; }
        }

        /// <summary>Truss input that runs into a wall does not end at it.</summary>
        public IAllowTrussInput AutoEndTrussInputEntity
        {
            get { return null; }
        }

        public StructuralSubTypeFlag StructureSubTypeFlags
        {
            get { return StructuralSubTypeFlag.None; }
        }

        /// <summary>A wood wall has no personality (only the concrete entities have one).</summary>
        public Personality GetMyPersonality
        {
            get { return Personality.Null; }
        }

        public Personality GetMyPersonalityWithRefernceToEntity(IEntity otherEntity)
        {
            return GetMyPersonality;
        }

        /// <summary>The wall's material: its studs'.</summary>
        public Daldaren.Materials.IMaterial GetMaterial()
        {
            return Properties.StudMaterialSelector.SelectedInstanceMaterial;
        }

        /// <summary>The wall's weight, rounded: its shipping weight.</summary>
        public int Weight()
        {
            return (int)Math.Round(ShippingWeight);
        }

        /// <summary>The wall's label text, else its name.</summary>
        public string GetLabel()
        {
            return Label != null ? Label.Text : EntityName;
        }

        #endregion

        #region IMemberReportable

        public MemberProblemReportType MemberProblemReportType
        {
            get { return MemberProblemReportType.Wall; }
        }

        public MemberProblemType MemberProblemType
        {
            get { return MemberProblemType.Wall; }
        }

        /// <summary>The name the member problem reports give the wall.</summary>
        public string MemberProblemLabel
        {
            get { return GetLabel(); }
        }

        /// <summary>The report tables of the wall's design (none while it has no design problem).</summary>
        public ReportTableCollection GetMemberReportData(string id, IMemberReportArgs memberReportArgs)
        {
            return MemberProblem?.SetupReportTables(id, memberReportArgs);
        }

        /// <summary>The kinds of the wall's error and then warning messages, or null when it has none.</summary>
        public string[] GetReportMessages()
        {
            string[] texts = GetMessages(Severity.Error).Concat(GetMessages(Severity.Warning))
                .Select(message => message.Type.ID.ToString()).ToArray();
            return texts.Length > 0 ? texts : null;
        }

        #endregion

        #region ISelectable

        /// <summary>The wall is hit through its drawn lines: it sets no constraint of its own, and
        /// its line and rectangle tests leave the hit to them.</summary>
        public HitTestConstraintType HitTestConstraint
        {
            get { return HitTestConstraintType.None; }
        }

        public bool HitTestLine(ref HitTestDetail detail, LineSeg line)
        {
            return false;
        }

        public bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            return false;
        }

        #endregion

        #region IModify

        public IModify Copy()
        {
            return CreateCopy() as IModify;
        }

        /// <summary>A wall may be cut: its manager takes it and its components out of the level.</summary>
        public bool Cut()
        {
            return true;
        }

        /// <summary>A wall's heights follow its settings and level: it is not elevated.</summary>
        public bool Elevate(float distance)
        {
            return false;
        }

        #endregion

        #region IComparisonDataProvider

        public ComparableType EntityComparableType
        {
            get { return ComparableType.Wall; }
        }

        /// <summary>What two jobs' walls are compared by: the wall's length, thickness and heights.</summary>
        public IEnumerable<BaseComparableData> GetComparisonData()
        {
            float tolerance = Units.ToleranceDistance;
            return new List<BaseComparableData>
            {
                new ComparableDataWithTolerance("Length", Length, tolerance),
                new ComparableDataWithTolerance("Thickness", Thickness, tolerance),
                new ComparableDataWithTolerance("TopHeight", TopHeight, tolerance),
                new ComparableDataWithTolerance("BottomHeight", BottomHeight, tolerance),
            };
        }

        #endregion

        #region IPlanCheckerEntity

        /// <summary>The wall needs the plan checker when one of its components does.</summary>
        public bool NeedsValidation
        {
            get { return Entities.OfType<IPlanCheckerEntity>().Any(entity => entity.NeedsValidation); }
        }

        /// <summary>The plan checker's kinds of wall (none: a wall is one kind).</summary>
        public string[] PlanCheckerAvailableSubTypes
        {
            get { return new string[0]; }
        }

        public int PlanCheckerInstanceSubType
        {
            get { return 0; }
        }

        /// <summary>The segment the plan checker highlights: the wall's reference segment.</summary>
        public LineSeg RefSegForPlanCheckerHighlight
        {
            get { return RefSegment; }
        }

        /// <summary>The mask the plan checker draws the wall with: its plan lines'.</summary>
        public Mask UseEntityMask
        {
            get { return DrawingMaskCache.Wall(IsLoadBearing, IsFieldFramed); }
        }

        #endregion
    }
}
