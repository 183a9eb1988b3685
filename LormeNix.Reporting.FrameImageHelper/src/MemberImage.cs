using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;

namespace LormeNix.Reporting.FrameImageHelper
{
    /// <summary>
    /// The shapes a member image tells apart by its end cuts; DefaultStyle stands for the style
    /// every shape starts from.
    /// </summary>
    public enum MemberShape
    {
        DefaultStyle,
        Normal,
        NegativeCut,
        NegativeCutSymmetrical,
        NegativeCutAsymmetrical,
        NegativeCutDouble,
        NegativeCutDoubleMatSpecific,
        NegativeCutDoubleAsymmetric,
        PositiveCut,
        PositiveNegative,
        PositiveNegativeSymmetrical,
        PositiveNegativeAsymmetrical,
        PositiveNegativeDouble,
        PositiveNegativeMatSpecific,
        PositiveNegativeAsymmetri,
        PositiveNegativeDoubleAsymmetric,
        PositiveNegativeDoubleAsymmetricOrWithTaperExtended,
        PositiveNegativeDoubleAsymmetricOrWithTaper,
        PositiveNegativeSymmetricalDoubleMatSpecific,
        PositiveNegativeSymmetricalDoubleAsymmetric,
        PositiveNegativeAsymmetricalDoubleMatSpecific,
        PositiveNegativeAsymmetricalNegativeDoubleMatSpecific,
        PositiveNegativeAsymmetricalDoubleAsymmetric,
        PositiveNegativeDouble2,
        PositiveNegativeDoubleAsymmetricOrWithTaperExtendedMatSpecific,
        PositiveNegativeDoubleMatSpecificTriangle,
        PositiveNegativeDoubleMatSpecificDoubleAsymmetric,
        PositiveNegativeDoubleAsymmetricDouble,
        TaperCutPositive,
        PositiveNegativeDoubleSymmetricalExtededOrWithTaperSymmetrical,
        PositiveNegativeDoubleAsymmetricExtendedOrWithTaperDoubleAsymmetric,
        PositiveNegativeDoubleAsymmetricSymmetrical,
        PositiveNegativeDoubleAsymmetricNegative,
        Joint,
    }

    /// <summary>The member a member image draws, with the length and height its drawing is scaled to.</summary>
    public class MemberSelection
    {
        public MemberSelection(IMember selectedMember)
        {
            SelectedMember = selectedMember;
            LongestLength = (selectedMember as IMemberExtra)?.OverallLength ?? 0.0;
        }

        public IMember SelectedMember { get; }

        /// <summary>The length the drawing is scaled to: the member's own, or the longest of those drawn together.</summary>
        public double LongestLength { get; set; }

        /// <summary>The most height the drawing may take; zero for no limit.</summary>
        public double MaximumHeight { get; set; }

        /// <summary>The reduction of the member whose blowup is drawn; none for the whole member.</summary>
        public IReduction SelectedReduction { get; set; }
    }
}

namespace LormeNix.Reporting.FrameImageHelper.Settings
{
    /// <summary>The style of one member shape in a member image style; its properties cascade from its parent's.</summary>
    public class MemberShapeStyle
    {
        public MemberShapeStyle(MemberShape shape, MemberShapeStyle parent)
        {
            Shape = shape;
            Style = new CascadingPropertySet { Parent = parent?.Style };
        }

        public MemberShape Shape { get; }

        public CascadingPropertySet Style { get; }
    }

    /// <summary>
    /// A member image style: its own properties, the style of every member shape (DefaultStyle first)
    /// and of the shapes it overrides.
    /// </summary>
    public class MemberDiagramStyle : SettingEntity
    {
        private List<MemberShapeStyle> _shapeStyles = new List<MemberShapeStyle>();

        public MemberDiagramStyle(ISettingsDatabase owner)
            : base(owner)
        {
            Id = System.Guid.NewGuid();
            StyleProperties = new CascadingPropertySet();
            DefaultShapeStyle = new MemberShapeStyle(MemberShape.DefaultStyle, null);
            _shapeStyles.Add(DefaultShapeStyle);
        }

        public string Description { get; set; }

        public CascadingPropertySet StyleProperties { get; private set; }

        public MemberShapeStyle DefaultShapeStyle { get; private set; }

        public IEnumerable<MemberShapeStyle> ShapeStyles => _shapeStyles;

        /// <summary>Keeps the given shape styles; the default one among them becomes the default shape style.</summary>
        public void UpdateShapeStyles(IEnumerable<MemberShapeStyle> shapeStyles)
        {
            _shapeStyles = shapeStyles.ToList();
            DefaultShapeStyle = _shapeStyles.FirstOrDefault(style => style.Shape == MemberShape.DefaultStyle) ?? DefaultShapeStyle;
        }

        /// <summary>Makes this style a new user-defined one, under a new id.</summary>
        public void SaveAs()
        {
            Id = System.Guid.NewGuid();
            IsUserDefined = true;
        }

        public override SettingEntity Clone()
        {
            var clone = (MemberDiagramStyle)base.Clone();
            clone.StyleProperties = StyleProperties.Clone();
            clone._shapeStyles = new List<MemberShapeStyle>(_shapeStyles);
            return clone;
        }

        /// <summary>The style as the stored row of the member image settings (its properties and shape styles in the definition XML).</summary>
        public static explicit operator LormeNix.Reporting.RawDataAccess.MemberImage.MemberDiagramStyleObject(MemberDiagramStyle style)
        {
            System.Xml.Linq.XElement definition = style.StyleProperties.ToXElement("Definition");
            foreach (MemberShapeStyle shapeStyle in style._shapeStyles)
            {
                System.Xml.Linq.XElement element = shapeStyle.Style.ToXElement("ShapeStyle");
                element.Add(new System.Xml.Linq.XAttribute("Shape", shapeStyle.Shape));
                definition.Add(element);
            }
            return new LormeNix.Reporting.RawDataAccess.MemberImage.MemberDiagramStyleObject(style.Id, style.DisplayName, style.Description, style.IsUserDefined,
                definition.ToString(System.Xml.Linq.SaveOptions.DisableFormatting));
        }
    }
}
