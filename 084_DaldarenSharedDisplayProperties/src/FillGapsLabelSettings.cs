/*
 * Holds serializable label settings for the fill-gaps feature and a display wrapper around them.
 * FillGapsLabelSettings adds no state of its own; each of its constructors only forwards to the
 * base. DisplayFillGapsLabelSettings keeps an instance in ContainedProps, supplies an icon and a
 * localized caption, and returns that instance through GetBaseProperties.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Drawing;

using LormeNix.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
	#region FillGapsLabelSettings
	[Serializable]
	public class FillGapsLabelSettings : LabelSettingsBase, IPersist
	{
        public FillGapsLabelSettings()
            : base()
		{
		}

		public FillGapsLabelSettings(FillGapsLabelSettings settings)
            : base(settings)
		{
        }

        /// <summary>
        /// Called by the serialization framework when deserializing; the base constructor reads the
        /// stored state.
        /// </summary>
        private FillGapsLabelSettings(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
	}
	#endregion

	#region DisplayLabelSettings
	[Serializable]
    public class DisplayFillGapsLabelSettings : DisplayLabelSettingsBase
    {
        public DisplayFillGapsLabelSettings()
        {
            ContainedProps = new FillGapsLabelSettings();
        }

        public DisplayFillGapsLabelSettings(FillGapsLabelSettings settings)
        {
            // Wraps a new instance built by the copy constructor rather than the passed object
            // itself.
            ContainedProps = new FillGapsLabelSettings(settings);
        }

        public override Image GetDisplayImage()
        {
            return ImageArchiveCustom.GetImage("Properties.Images", typeof(FillGapsProperties), "autoframe.inputFramingTemplates.ico");
        }

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
                // base.GetType() still returns the runtime type, so this gives the full name of
                // the most derived class.
                return base.GetType().ToString();
			}
		}

		[Browsable(false)]
        public override string DisplayPropertyName
		{
			get
			{
                return Strings.Text(Strings.ID.Framing_Label);
            }
		}

        public override PropertiesBase GetBaseProperties()
        {
            // The as cast yields null if ContainedProps holds some other type.
            return this.ContainedProps as FillGapsLabelSettings;
        }
    }
	#endregion
}
