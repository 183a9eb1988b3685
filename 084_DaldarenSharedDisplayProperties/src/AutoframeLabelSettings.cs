using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The label settings of auto-framed roof areas, which no part declares (the auto-frame entity of
    /// part 004 names their display type), in the form of the fill-gap label settings beside them.
    /// </summary>
    [Serializable]
    public class AutoframeLabelSettings : LabelSettingsBase, IPersist
    {
        public AutoframeLabelSettings()
        {
        }

        private AutoframeLabelSettings(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class DisplayAutoframeLabelSettings : DisplayLabelSettingsBase
    {
        public DisplayAutoframeLabelSettings()
        {
            ContainedProps = new AutoframeLabelSettings();
        }

        public override Image GetDisplayImage()
        {
            return ImageArchiveCustom.GetImage("Properties.Images", typeof(AutoFrameProperties), "autoframe.inputFramingTemplates.ico");
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().ToString(); }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.Framing_Label); }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProps as AutoframeLabelSettings;
        }
    }
}
