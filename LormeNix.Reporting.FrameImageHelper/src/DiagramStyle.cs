using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.Utilities.GraphicsHelper;

namespace LormeNix.Reporting.FrameImageHelper.Settings
{
    /// <summary>
    /// A diagram style: its own property values over those of the style it derives from, its
    /// dimension sets and the style overrides of its parts.
    /// </summary>
    public class DiagramStyle : SettingEntity
    {
        private DiagramStyle _parentStyle;

        public DiagramStyle(ISettingsDatabase owner)
            : base(owner)
        {
            StyleProperties = new CascadingPropertySet();
            StyleOverrides = new DimensionStyleOverrides();
            DimensionSets = new List<DimensionSet>();
        }

        public IList<DimensionSet> DimensionSets { get; set; }

        /// <summary>The style this one derives from; its properties are read where this style sets none.</summary>
        public DiagramStyle ParentStyle
        {
            get { return _parentStyle; }
            set
            {
                _parentStyle = value;
                StyleProperties.Parent = value?.StyleProperties;
            }
        }

        public DimensionStyleOverrides StyleOverrides { get; set; }
        public CascadingPropertySet StyleProperties { get; private set; }

        // Style properties, read with the defaults the renderer reads them with (the names are the
        // properties' names).
        public ShowMemberFilter ShowMemberText => StyleProperties.GetEnumPropertyValue(nameof(ShowMemberText), default(ShowMemberFilter));

        public PlateLabelLayoutMode PlateLabelLayoutMode => StyleProperties.GetEnumPropertyValue<PlateLabelLayoutMode>(nameof(PlateLabelLayoutMode));

        public PlateReferenceSymbol BlowupNodeSymbol => StyleProperties.GetEnumPropertyValue(nameof(BlowupNodeSymbol), PlateReferenceSymbol.Star);

        public PlateReferenceSymbol OffsetJointRefSymbol => StyleProperties.GetEnumPropertyValue(nameof(OffsetJointRefSymbol), default(PlateReferenceSymbol));

        /// <summary>The id of the member text style the style draws member text in.</summary>
        public Guid? MemberTextStyle => StyleProperties.GetEntityPropertyValue(nameof(MemberTextStyle));

        /// <summary>The id of the supplier's default diagram style, which every other style derives from.</summary>
        public static readonly Guid DefaultId = new Guid("6A3C1F0E-2B6D-4C5E-9E0A-7D3B2F1C4A10");

        public bool IsDefaultStyle => Id == DefaultId;

        public override SettingEntity Clone()
        {
            var clone = (DiagramStyle)base.Clone();
            clone.StyleProperties = StyleProperties.Clone();
            clone.StyleOverrides = new DimensionStyleOverrides(StyleOverrides?.ToXml());
            clone.DimensionSets = DimensionSets.Select(set => set.Clone(Owner)).ToList();
            return clone;
        }
    }
}
