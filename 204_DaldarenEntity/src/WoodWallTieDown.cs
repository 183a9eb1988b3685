/*
 * Records a tie-down between a supporting member and the member it supports, together with its 2D
 * polygon, exposed through XmlElement getters for XML. The constructor stores the three references
 * without checks, so null arguments are kept as they are.
 */
namespace Daldaren.Entity
{
    #region Usings

    using LormeNix.Foundation.Utilities.Xml.Attributes;
    using LormeNix.Geometry;
    using LormeNix.ModeledWall;

    #endregion

    [XmlRepresentable]
    public class WoodWallTieDown : IWallTieDown
    {
        #region Constructors

        public WoodWallTieDown(IModeledWallMember memberSupporting, IModeledWallMember memberSupported, Polygon2D tieDownPoly)
        {
            supportingMember = memberSupporting;
            supportedMember = memberSupported;
            polygon = tieDownPoly;
        }

        #endregion

        #region Member Variables

        /// <summary>
        /// These are assigned only in the constructor and have no setters, so a tie-down never
        /// changes once built.
        /// </summary>
        private IModeledWallMember supportingMember;
        private IModeledWallMember supportedMember;
        private Polygon2D polygon;

        #endregion

        #region Accessors

        public IModeledWallMember SupportingMember
        {
            [XmlElement]
            get { return this.supportingMember; }
        }

        public IModeledWallMember SupportedMember
        {
            [XmlElement]
            get { return this.supportedMember; }
        }

        public Polygon2D Polygon
        {
            [XmlElement]
            get { return this.polygon; }
        }

        #endregion
    }
}
