using System;
using System.ComponentModel;
using Daldaren.Commonwall.Utilities;
using LormeNix.DisplayProperties;

// The beam pocket templates of the job's library and a beam pocket's settings as the grid shows
// them. Written from their callers (part 204's beam pockets, wood walls and portals, which take a
// template by its name from the library's container).
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The library's beam pocket templates: a settings collection whose items are the
    /// <see cref="BeamPocketTemplate"/>s, each found by its name.
    /// </summary>
    [Serializable]
    public class BeamPocketTemplateContainer : PropertiesBase
    {
        public BeamPocketTemplateContainer()
        {
        }

        public BeamPocketTemplateContainer(BeamPocketTemplateContainer source)
            : base(source)
        {
        }

        public override void InitializeDefaultValues()
        {
        }
    }

    /// <summary>The library's beam pocket templates as the library and the grid hold them.</summary>
    [Serializable]
    public class DisplayLibraryBeamPocketTemplateContainer : DisplayPropertiesBase
    {
        public DisplayLibraryBeamPocketTemplateContainer()
            : this(new BeamPocketTemplateContainer())
        {
        }

        public DisplayLibraryBeamPocketTemplateContainer(BeamPocketTemplateContainer container)
        {
            ContainedProps = container ?? new BeamPocketTemplateContainer();
        }

        [Browsable(false)]
        public BeamPocketTemplateContainer ContainedProps { get; }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProps;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }

    /// <summary>
    /// A beam pocket's settings as the grid shows them (a copy of its template), with what the
    /// grid needs of the pocket: whether it was put in by hand, whether its wall bears load, the
    /// wall's elevation transform and settings, whether it starts or ends its wall's framing,
    /// whether it is being edited, and whether the pocket may be taken up to the beam (not when a
    /// floor beam rests on it).
    /// </summary>
    [Serializable]
    public class DisplayBeamPocketTemplate : DisplayPropertiesBase
    {
        public DisplayBeamPocketTemplate()
            : this(new BeamPocketTemplate(), false, false)
        {
        }

        public DisplayBeamPocketTemplate(BeamPocketTemplate template, bool isManuallyInputPocket, bool isLoadBearing)
        {
            Properties = template == null ? new BeamPocketTemplate() : new BeamPocketTemplate(template);
            IsManuallyInputPocket = isManuallyInputPocket;
            IsLoadBearing = isLoadBearing;
            AllowExtendPocketToBeam = true;
        }

        [Browsable(false)]
        public BeamPocketTemplate Properties { get; }

        [Browsable(false)]
        public bool IsManuallyInputPocket { get; }

        [Browsable(false)]
        public bool IsLoadBearing { get; }

        [Browsable(false)]
        public ElevViewTransformer Transformer { get; set; }

        [Browsable(false)]
        public bool IsStartComponent { get; set; }

        [Browsable(false)]
        public bool IsEndComponent { get; set; }

        [Browsable(false)]
        public WoodWallProperties ParentWoodWallProperties { get; set; }

        [Browsable(false)]
        public bool IsEditingBeamPocket { get; set; }

        [Browsable(false)]
        public bool AllowExtendPocketToBeam { get; set; }

        /// <summary>True when the grid shows none of the settings (the wall conceals its settings).</summary>
        [Browsable(false)]
        public bool ConcealProperties { get; set; }

        protected override bool IsDisplayPropertyFiltered(PropertyDescriptor descriptor)
        {
            return ConcealProperties || base.IsDisplayPropertyFiltered(descriptor);
        }

        public override PropertiesBase GetBaseProperties()
        {
            return Properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
