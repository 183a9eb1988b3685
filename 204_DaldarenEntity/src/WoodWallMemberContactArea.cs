/*
 * Holds where two modeled wall members touch, in a form exposed for XML: both members, a relative
 * position for each, optional notch positions for each, a contact line segment and a contact
 * depth. The six-argument constructor first resets every field through InitializeDefaultValues and
 * then assigns the values it was given. The eight-argument constructor chains to it and then sets
 * the notch positions, so notches stay RelativePosition.None unless that overload is used. Only
 * getters exist, so nothing changes after construction.
 */
namespace Daldaren.Entity
{
    #region namespaces

    using LormeNix.Foundation.Utilities.Xml.Attributes;
    using LormeNix.Geometry;
    using LormeNix.ModeledWall;

    #endregion

    [XmlRepresentable]
    public class WoodWallMemberContactArea : IMemberContactArea
    {
        #region member variables

        private IModeledWallMember member1;
        private IModeledWallMember member2;
        private RelativePosition member1RelativePosition;
        private RelativePosition member2RelativePosition;
        private RelativePosition member1RelativePositionNotch;
        private RelativePosition member2RelativePositionNotch;
        private LineSeg2D contactLineSeg;
        private float contactDepth;

        #endregion

        #region constructors

        public WoodWallMemberContactArea(IModeledWallMember woodMember1, IModeledWallMember woodMember2,
            RelativePosition relativePositionMember1, RelativePosition relativePositionMember2,
            LineSeg2D contactLineSegElevation, float contactDepthIntoWall)
        {
            // This has to run before the assignments below, because this constructor never sets
            // the notch fields and relies on the reset to leave them at None.
            this.InitializeDefaultValues();
            this.member1 = woodMember1;
            this.member2 = woodMember2;
            this.member1RelativePosition = relativePositionMember1;
            this.member2RelativePosition = relativePositionMember2;
            this.contactLineSeg = contactLineSegElevation;
            this.contactDepth = contactDepthIntoWall;
        }

        public WoodWallMemberContactArea(IModeledWallMember woodMember1, IModeledWallMember woodMember2,
            RelativePosition relativePositionMember1, RelativePosition relativePositionMember2,
            RelativePosition relativePositionMember1Notch, RelativePosition relativePositionMember2Notch,
            LineSeg2D contactLineSegElevation, float contactDepthIntoWall)
            : this(woodMember1, woodMember2, relativePositionMember1, relativePositionMember2,
                contactLineSegElevation, contactDepthIntoWall)
        {
            // These run after the chained constructor has finished, so they overwrite the None
            // values that its reset wrote.
            this.member1RelativePositionNotch = relativePositionMember1Notch;
            this.member2RelativePositionNotch = relativePositionMember2Notch;
        }

        #endregion

        #region methods

        /// <summary>
        /// These are the values a contact has when nothing is known: no members, no segment, None
        /// for all four positions and zero depth. Any field that a constructor does not assign
        /// keeps these values.
        /// </summary>
        private void InitializeDefaultValues()
        {
            this.member1 = null;
            this.member2 = null;
            this.member1RelativePosition = RelativePosition.None;
            this.member2RelativePosition = RelativePosition.None;
            this.member1RelativePositionNotch = RelativePosition.None;
            this.member2RelativePositionNotch = RelativePosition.None;
            this.contactLineSeg = null;
            this.contactDepth = 0;
        }

        #endregion

        #region Properties

        public IModeledWallMember Member1
        {
            // Each property has a getter and no setter, and XmlElement sits on the getter. As a
            // result, values are fixed at construction and are read-only for XML output.
            [XmlElement]
            get { return this.member1; }
        }

        public IModeledWallMember Member2
        {
            [XmlElement]
            get { return this.member2; }
        }

        public RelativePosition Member1RelativePosition
        {
            [XmlElement]
            get { return this.member1RelativePosition; }
        }

        public RelativePosition Member2RelativePosition
        {
            [XmlElement]
            get { return this.member2RelativePosition; }
        }

        public RelativePosition Member1RelativePositionNotch
        {
            [XmlElement]
            get { return this.member1RelativePositionNotch; }
        }

        public RelativePosition Member2RelativePositionNotch
        {
            [XmlElement]
            get { return this.member2RelativePositionNotch; }
        }

        public LineSeg2D ContactLineSeg
        {
            [XmlElement]
            get { return this.contactLineSeg; }
        }

        public float ContactDepth
        {
            [XmlElement]
            get { return this.contactDepth; }
        }

        #endregion
    }
}
