using System.ComponentModel;
using Daldaren.Commonwall.Utilities;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The grid's settings of a shear panel in a wall (part 204's wall makes it for the panel's
    /// form): the settings edited and the wall they are placed in, whose elevation outline bounds
    /// the panel's place.
    /// </summary>
    public class DisplayShearPanelPropertiesBase : DisplayPropertiesBase
    {
        public DisplayShearPanelPropertiesBase(ShearPanelProperties props, bool inputProps, bool inWall,
            PolygonN wallPolygon, float wallThickness, bool wholeWallFabrication, bool startsAtRightEnd)
        {
            Properties = props;
            InputProps = inputProps;
            InWall = inWall;
            WallPolygon = wallPolygon;
            WallThickness = wallThickness;
            WholeWallFabrication = wholeWallFabrication;
            StartsAtRightEnd = startsAtRightEnd;
        }

        [Browsable(false)]
        public ShearPanelProperties Properties { get; }

        /// <summary>True while the settings are those of a panel about to be input.</summary>
        [Browsable(false)]
        public bool InputProps { get; }

        [Browsable(false)]
        public bool InWall { get; }

        /// <summary>The wall's outline in its own elevation frame.</summary>
        [Browsable(false)]
        public PolygonN WallPolygon { get; }

        [Browsable(false)]
        public float WallThickness { get; }

        [Browsable(false)]
        public bool WholeWallFabrication { get; }

        [Browsable(false)]
        public bool StartsAtRightEnd { get; }

        /// <summary>True when the panel's settings place it within the wall's outline.</summary>
        [Browsable(false)]
        public bool LocationIsValid => WallPolygon == null || Properties.ValidateLocation(WallPolygon, StartsAtRightEnd);

        public override PropertiesBase GetBaseProperties()
        {
            return Properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => Strings.Text(Strings.ID.MM_Text_ShearPanels);

        [Browsable(false)]
        public override string DisplayPropertyTypeName => Strings.Text(Strings.ID.MM_Text_ShearPanels);
    }

    /// <summary>
    /// The grid's settings of a portal in a wall (part 204's wall makes it for the portal's form):
    /// the settings edited, the design results of its header, and the wall it is placed in (its
    /// elevation frame and outline, plate and wall thickness).
    /// </summary>
    public class DisplayPortalProperties : DisplayPropertiesBase
    {
        public DisplayPortalProperties(PortalProperties props, Lormenix.Design.IDesignStatusResults headerResults, bool inputProps,
            ElevViewTransformer transformer, bool inWall, PolygonN wallPolygon, float plateThickness, float wallThickness,
            bool wholeWallFabrication)
        {
            Properties = props;
            HeaderResults = headerResults;
            InputProps = inputProps;
            Transformer = transformer;
            InWall = inWall;
            WallPolygon = wallPolygon;
            PlateThickness = plateThickness;
            WallThickness = wallThickness;
            WholeWallFabrication = wholeWallFabrication;
        }

        [Browsable(false)]
        public PortalProperties Properties { get; }

        [Browsable(false)]
        public Lormenix.Design.IDesignStatusResults HeaderResults { get; }

        [Browsable(false)]
        public bool InputProps { get; }

        [Browsable(false)]
        public ElevViewTransformer Transformer { get; }

        [Browsable(false)]
        public bool InWall { get; }

        [Browsable(false)]
        public PolygonN WallPolygon { get; }

        [Browsable(false)]
        public float PlateThickness { get; }

        [Browsable(false)]
        public float WallThickness { get; }

        [Browsable(false)]
        public bool WholeWallFabrication { get; }

        public override PropertiesBase GetBaseProperties()
        {
            return Properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => Strings.Text(Strings.ID.MM_Text_PortalPanels);

        [Browsable(false)]
        public override string DisplayPropertyTypeName => Strings.Text(Strings.ID.MM_Text_PortalPanels);
    }
}
