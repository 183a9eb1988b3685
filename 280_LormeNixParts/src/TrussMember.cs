/*
 * Represents a wood truss member on top of WoodMember, adding end-cut, posi and overlap data. It
 * builds the member's display label from the program's labeling settings and from its wood
 * material's size, grade, species and treatment. It measures the member's length either along its
 * outline polygon or from its turboweb ends. Clone and Copy carry the added fields, duplicating
 * the posi data but sharing the overlapped member. For serialization,
 * SetupCrossStreamSerializationCollection can record the from/to joints in a shared collection so
 * GetObjectData leaves them out of the base data, and RepopulateCrossStreamReferences rebuilds
 * them from that collection.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.Analogs;
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.PartTypes;
using LormeNix.Pieces;

namespace LormeNix.Parts
{
    [Serializable]
    public class TrussMember: WoodMember, ISerializable , ICrossStreamSerialization
    {
        #region Data Members
        private EndCutTypeEnum endCutType;
        private PosiInfo posiInfo;
        /// <summary>
        /// Reference to another member; Clone and Copy share it rather than copying it.
        /// </summary>
        private Member overlapsPosi;
        private int whichEnd;
        private bool trimmableEnd;

        /// <summary>
        /// Holds the position in the shared collection of each joint in pFromToJts, slot for slot.
        /// The array is null when no positions are recorded, and an entry is null where its joint
        /// is null.
        /// </summary>
        private int?[] pFromToJntsSerializationLocation; 
        #endregion

        #region Properties

        public EndCutTypeEnum iEndCutType
        {
            get { return this.endCutType; }
            set { this.endCutType = value; }
        }

        public PosiInfo posi
        {
            get { return this.posiInfo; }
            set { this.posiInfo = value; }
        }

        public Member mpOverlapsPosi
        {
            get { return this.overlapsPosi; }
            set { this.overlapsPosi = value; }
        }

        public int iWhichEnd
        {
            get { return this.whichEnd; }
            set { this.whichEnd = value; }
        }

        public bool bTrimmableEnd
        {
            get { return this.trimmableEnd; }
            set { this.trimmableEnd = value; }
        }

        /// <summary>
        /// The label is computed on every read from the current labeling settings and material;
        /// nothing is stored.
        /// </summary>
        public override string Label
        {
            get
            {
                return GetMemberLabel();
            }
        }

        public string GetMemberSize()
        {
            string sizeString = "";

            // A material that is the NullMaterial or is not an IWoodMaterial yields an empty
            // string; the grade, condition, treatment and species getters below use the same
            // guard.
            if (Material != MaterialCategory.NullMaterial && Material is IWoodMaterial)
            {
                sizeString = ((IWoodMaterial)Material).Size;
            }

            return sizeString;
        }

        public string GetMemberGrade()
        {
            string gradeString = "";

            if (Material != MaterialCategory.NullMaterial && Material is IWoodMaterial)
            {
                gradeString = ((IWoodMaterial)Material).Grade;
            }
            return gradeString;
        }

        public string GetMemberCondition()
        {
            string conditionString = "";

            if (Material != MaterialCategory.NullMaterial && Material is IWoodMaterial)
            {
                IWoodMaterial woodMaterial = (IWoodMaterial)Material;
                // The condition is prefixed with a dash so it can follow another value. Without a
                // wood material the result is empty, with no dash.
                conditionString = "-" + woodMaterial.Condition;
            }
            
            return conditionString;
        }

        public string GetMemberTreatment()
        {
            string treatmentString = "";

            if (Material != MaterialCategory.NullMaterial && Material is IWoodMaterial)
            {
                treatmentString = ((IWoodMaterial)Material).Treatment;
            }

            return treatmentString;
        }

        public string GetMemberSpecies()
        {
            string speciesString = "";

            if (Material != MaterialCategory.NullMaterial && Material is IWoodMaterial)
            {
                speciesString = ((IWoodMaterial)Material).Species;
            }
            
            return speciesString;
        }
        #endregion

        private string GetMemberLabel()
        {
            string label = "";

            // Settings are looked up on every call, so a change to them shows on the next read of
            // Label.
            MemberJointLabelingSettings mbrJntLabelingSettings =
                ((EngineeringOutputCollectionSettings)
                    ProgramSettings.GetProgramSetting(typeof (EngineeringOutputCollectionSettings)))
                    .MemberJointLabelingSettings;

            int lth = 0;

            // LABEL_NONE produces an empty label; only LABEL_WITHOUT_SIZE falls back to the internal or external
            // label chosen by LabelType.
            if (mbrJntLabelingSettings.LabelOption == MemberLabelingOptions.LABEL_NONE
                    || mbrJntLabelingSettings.LabelOption == MemberLabelingOptions.LABEL_WITHOUT_SIZE)
            {
                if (mbrJntLabelingSettings.LabelOption == MemberLabelingOptions.LABEL_WITHOUT_SIZE)
                {
                    if (mbrJntLabelingSettings.LabelType == MemberLabelingType.LABEL_INTERNAL)
                    {
                        label = this.InternalLabel;
                    }
                    else
                    {
                        label = this.ExternalLabel;
                    }
                }

            }
            else if (this.PosiStyle != PosiStyle.NO_POSI)
            {
                // Posi members are labelled by depth truncated to an integer. A depth of 11.9
                // gives "11" for LABEL_SIZE_ONLY and ExternalLabel + "=11" for every other option,
                // LABEL_CUSTOM included.
                lth = (int)this.MemberDepth;

                if (mbrJntLabelingSettings.LabelOption == MemberLabelingOptions.LABEL_SIZE_ONLY)
                {
                    label = lth.ToString();
                }
                else
                {
                    label = this.ExternalLabel + "=" + lth.ToString();
                }
            }
            else
            {
                // Members without posi use the wood size string. Only in this branch does
                // LABEL_CUSTOM build a template label, and any other option gives ExternalLabel,
                // "=" and the size.
                string mbrSzStr = this.GetMemberSize();

                if (mbrJntLabelingSettings.LabelOption == MemberLabelingOptions.LABEL_SIZE_ONLY)
                {
                    label = mbrSzStr;
                }
                else if (mbrJntLabelingSettings.LabelOption == MemberLabelingOptions.LABEL_CUSTOM)
                {
                    label = this.GetCustomMemberLabel(mbrJntLabelingSettings);
                }
                else
                {
                    label = this.ExternalLabel + "=" + mbrSzStr;
                }
            }

            return label;
        }

        public float GetTurbowebLength()
        {
            // The depth contribution depends on both ends: the full depth when both are turboweb
            // cut and not square, nothing when both are square, and half for any other mix. With
            // depth 10 and one square end, the result is 5 plus the distance between the two
            // FptOptiCentre points.
            float lth = MemberDepth, result = 0f;

            ITurboWeb[] turboweb = TurboWeb;
            if (turboweb[0] != null && turboweb[0].IsTurboWebCut &&
                !turboweb[0].IsSquare && turboweb[1] != null &&
                turboweb[1].IsTurboWebCut && !turboweb[1].IsSquare)
            {
                result = lth;
            }
            else if (turboweb[0] != null && turboweb[0].IsSquare &&
                    turboweb[1] != null && turboweb[1].IsSquare)
            {
                result = 0;
            }
            else
            {
                result = lth / 2.0f;
            }

            return result + Point2DUtils.GetDistPointPoint(turboweb[0].FptOptiCentre,
                             turboweb[1].FptOptiCentre);
        }

        public float GetMemberLength()
        {
            Polygon2D polygon = Polygon;
            int i;

            // An outline with fewer than 3 points, or a nonzero InfiniteEnd, returns 0.
            // Turboweb-cut members are measured by GetTurbowebLength instead.
            if (polygon.Count < 3 || this.InfiniteEnd != 0)
            {
                return 0.0f;
            }
            if (IsTurbowebCut)
            {
                return GetTurbowebLength();
            }

            /* Get the vector that lays on the member length. */

            int iSides = polygon.Count;
            // The member direction is taken from the edge that joins the last outline point back
            // to the first.
            Point2D lastPoint = polygon[iSides - 1];
            Point2D firstPoint = polygon[0];
            float deltaX = lastPoint.X - firstPoint.X;
            float deltaY = lastPoint.Y - firstPoint.Y;
            float lengthSquared = deltaX*deltaX + deltaY*deltaY;

            // If that edge is below the tolerance (compared as a squared length), the edge ending
            // at index PointsOnEnd0 is used instead. If that edge is also degenerate, the length
            // is 0.
            if (lengthSquared < Tolerance.ExtraSmallDistance)
            {
                lastPoint = polygon[PointsOnEnd0];
                firstPoint = polygon[PointsOnEnd0 - 1];
                deltaX = lastPoint.X - firstPoint.X;
                deltaY = lastPoint.Y - firstPoint.Y;
                lengthSquared = (deltaX * deltaX) + (deltaY * deltaY);

                if (lengthSquared < Tolerance.ExtraSmallDistance)
                {
                    return 0;
                }
            }
            // Normalising makes each dot product below a distance along the member direction.
            float length = (float) Math.Sqrt(lengthSquared);
            float normX = deltaX/length;
            float normY = deltaY/length;

            /* Project the polygon points onto that vector to determine the magnitude */
            Point2D p = polygon[0];
            // The length is the spread of the projections. For the outline (0,0), (0,1.5),
            // (10,1.5), (10,0), the direction is (1,0), the projections are 0, 0, 10 and 10, and
            // the result is 10.
            float tmpVal = p.x * normX + p.y * normY;
            float maxDp = tmpVal, minDp = tmpVal;

            for (i = 1; i < iSides; i++)
            {
                p = polygon[i];
                tmpVal = p.x * normX + p.y * normY;

                if (tmpVal < minDp)
                {
                    minDp = tmpVal;
                }

                if (tmpVal > maxDp)
                {
                    maxDp = tmpVal;
                }
            }

            return maxDp - minDp;
        }

        private float DEBUG_GetMemberLengthPart2Old()
        {
            bool foundStart = false, foundEnd = false;
            float minLength = float.MaxValue, maxLength = float.MaxValue;
            Line memberLine = null;

            int iRes = Lines.iCalcLinePointPoint(out memberLine, Polygon[0], Polygon[Polygon.Count - 1], 0f);
            if (iRes != 1)
            {
                iRes = Lines.iCalcLinePointPoint(out memberLine, Polygon[PointsOnEnd0 - 1], Polygon[PointsOnEnd0], 0f);
            }

            for (int iPt = 0; iPt < Polygon.Count && iRes > 0; iPt++)
            {
                Line perpLine = Lines.CalcLinePerpPoint(memberLine, Polygon[iPt], 0f);

                if (!foundStart || (foundStart && perpLine.C < minLength))
                {
                    minLength = perpLine.C;
                    foundStart = true;
                }

                if (!foundEnd || (foundEnd && perpLine.C > maxLength))
                {
                    maxLength = perpLine.C;
                    foundEnd = true;
                }
            }

            return (maxLength - minLength);
        }

        private string GetCustomMemberLabel(MemberJointLabelingSettings mbrJntLabelingSettings)
        {
            string label = "";
            int template = 0;

            // The template is the first one that applies and is nonzero: the turboweb template
            // when either end is turboweb cut, then the wood template for non-posi members, then
            // the metal web template. If none qualifies, template stays 0 and the label is empty.
            if ((this.TurboWeb[0].IsTurboWebCut || this.TurboWeb[1].IsTurboWebCut)
                && mbrJntLabelingSettings.TurboWebMemberLabelTemplate != 0)
            {
                template = mbrJntLabelingSettings.TurboWebMemberLabelTemplate;
            }
            else if (this.PosiStyle == PosiStyle.NO_POSI && mbrJntLabelingSettings.WoodMemberLabelTemplate != 0)
            {
                template = mbrJntLabelingSettings.WoodMemberLabelTemplate;
            }
            else if (mbrJntLabelingSettings.MetalWebMemberLabelTemplate != 0)
            {
                template = mbrJntLabelingSettings.MetalWebMemberLabelTemplate;
            }

            // Each bit set in the template appends one field and a space, in this fixed order, so
            // a non-empty label ends with a space. For example, External_Label plus Size gives the
            // external label, a space, the size and a space.
            if ((template & (int)MemberLabelTemplateOptions.Internal_Label) > 0)
            {
                label = label + this.InternalLabel + " ";
            }

            if ((template & (int)MemberLabelTemplateOptions.External_Label) > 0)
            {
                label = label + this.ExternalLabel + " ";
            }

            if ((template & (int)MemberLabelTemplateOptions.Size) > 0)
            {
                label = label + this.GetMemberSize() + " ";
            }

            if ((template & (int)MemberLabelTemplateOptions.Depth) > 0)
            {
                label = label + ((int)(this.MemberDepth)).ToString() + " ";
            }

            if ((template & (int)MemberLabelTemplateOptions.Thickness) > 0)
            {
                // Thickness is shown with two decimals, so 1.5 becomes "1.50".
                label = label + string.Format("{0:0.00}", this.MemberThickness) + " ";
            }

            if ((template & (int)MemberLabelTemplateOptions.Species) > 0)
            {
                label = label + this.GetMemberSpecies() + " ";
            }

            if ((template & (int)MemberLabelTemplateOptions.Grade) > 0)
            {
                label = label + this.GetMemberGrade() + " ";
            }

            if ((template & (int)MemberLabelTemplateOptions.Treatment) > 0)
            {
                label = label + this.GetMemberTreatment() + " ";
            }

            if ((template & (int)MemberLabelTemplateOptions.Length) > 0)
            {
                // The member length is treated as an internal value and converted to the display
                // unit before it is appended.
                Distance mbrLth = new Distance(GetMemberLength());
                label = label + mbrLth.ConvertFromInternalToDisplay(mbrLth.Value) + " ";
            }

            return label;
        }

        #region Constructors
        public TrussMember() : base()
        {
        }
        #endregion

        #region Methods
        public override void Initialize()
        {
            // This is set before base.Initialize, so base initialization sees the default member
            // type.
            MemberType = default(FabricatedItems.MemberType);

            base.Initialize();
            // These are applied after base.Initialize, so they replace whatever the base set for
            // them.
            IsStructural = false;
            base.Exist = false;
            base.RemovalState = default(Pieces.RemovalState);

            this.posi = null;
            this.mpOverlapsPosi = null;
            bTrimmableEnd = false;
            iWhichEnd = 0;
            iEndCutType = EndCutTypeEnum.NONE;
        }

        public override object Clone()
        {
            TrussMember clone = (TrussMember) base.Clone();

            // The overlapped member is shared by reference while the posi data is cloned, so
            // editing the clone's posi leaves this member's untouched.
            clone.mpOverlapsPosi = this.mpOverlapsPosi;

            clone.posi = (this.posi != null) ? (PosiInfo)this.posi.Clone() : null;

            return clone;
        }

        public override void Copy(Member from)
        {
            if (from == null || ReferenceEquals(this, from)) return;

            base.Copy(from);

            TrussMember fromTrussMem = from as TrussMember;

            this.bTrimmableEnd = fromTrussMem.bTrimmableEnd;
            this.iWhichEnd = fromTrussMem.iWhichEnd;
            this.iEndCutType = fromTrussMem.iEndCutType;
            this.mpOverlapsPosi = fromTrussMem.mpOverlapsPosi;

            // This reuses this member's PosiInfo when present, creates one when needed, or sets
            // null to match a source without posi; in that last case the ?. call copies nothing.
            this.posi = fromTrussMem.posi == null ? null : this.posi ?? new PosiInfo();
            this.posi?.Copy(fromTrussMem.posi);
        }
        #endregion

        #region ISerializable

        /// <summary>
        /// Serialization constructor. Plugs in the base constructor.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public TrussMember(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Serialization code
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // When SetupCrossStreamSerializationCollection has recorded joint positions,
            // pFromToJts is set to null during the base call and then restored. The recorded
            // positions are cleared afterwards, so each serialization needs a fresh setup call to
            // leave the joints out again.
            IJoint2[] oldValues = this.pFromToJts;
            if (pFromToJntsSerializationLocation != null)
            {
                this.pFromToJts = null;
            }
            base.GetObjectData(info, context);
            this.pFromToJts = oldValues;
            pFromToJntsSerializationLocation = null;
        }

        public void ForceResetJntsSerializationLocation()
        {
            // Drops the recorded positions, so the next GetObjectData passes the joints to the
            // base data and the next setup call records them again.
            pFromToJntsSerializationLocation = null;
        }
        #endregion

        #region ICrossStreamSerialization Members
        /// <summary>
        /// Sets up the serialization collection for sharing information across serialized streams.
        /// </summary>
        /// <param name="data">The serialization collection that holds information so nothing is
        /// serialized more than once.</param>
        public void SetupCrossStreamSerializationCollection(CrossStreamSerializationCollection data)
        {
            // Acts only when joints exist and no positions are recorded yet. Each non-null joint
            // is added to the collection and the value returned by Add is kept for GetAt; null
            // joints leave a null entry.
            if (pFromToJts != null && pFromToJntsSerializationLocation == null)
            {
                pFromToJntsSerializationLocation = new int?[pFromToJts.Length];

                for (int i = 0; i < pFromToJts.Length; i++)
                {
                    if (pFromToJts[i] != null)
                    {
                        pFromToJntsSerializationLocation[i] = data.Add(pFromToJts[i]);
                    }
                }
            }
        }

        public void RepopulateCrossStreamReferences(CrossStreamSerializationCollection data)
        {
            // Acts only when positions are present. The joint array is rebuilt at the recorded
            // length, each slot is fetched by its position or set to null, and the positions are
            // then cleared so a second call changes nothing.
            if (pFromToJntsSerializationLocation != null)
            {
                pFromToJts = new IJoint2[pFromToJntsSerializationLocation.Length];
                for (int i = 0; i < pFromToJntsSerializationLocation.Length; i++)
                {
                    if (pFromToJntsSerializationLocation[i].HasValue)
                    {
                        pFromToJts[i] = (IJoint2)data.GetAt(pFromToJntsSerializationLocation[i].Value);
                    }
                    else
                    {
                        pFromToJts[i] = null;
                    }
                }
                pFromToJntsSerializationLocation = null;
            }
        }
        #endregion
    }
}
