/*
 * Wraps a gable-end bracing label settings object for display in the property views. Each
 * constructor places a new GableEndBracingLabelSettings in ContainedProps, and GetBaseProperties
 * hands that object back. The label category is fixed as on-truss. The entry is browsable only
 * when the current program configuration is TrussPV5 and the base class also allows it.
 */
using System;
using System.Drawing;
using System.ComponentModel;

using LormeNix.DisplayProperties;

using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.LocalizedStrings;
using Daldaren.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable()]
	public class DisplayGableEndBracingLabelSettings : DisplayLabelSettingsBase
	{
		public DisplayGableEndBracingLabelSettings():base()
		{
			this.ContainedProps = new GableEndBracingLabelSettings();
		}

		public DisplayGableEndBracingLabelSettings(GableEndBracingLabelSettings settings):base()
		{
			// Builds the settings from the caller's instance through its settings constructor,
			// rather than storing the caller's reference in ContainedProps.
			this.ContainedProps = new GableEndBracingLabelSettings(settings);
		}

		[Browsable(false)]
		public override LabelSettingCategory LabelCategory
		{
			get{ return LabelSettingCategory.OnTruss ;}
		}

		public override Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetImage("Properties.Images",typeof(GableEndBracingLabelSettings),"TrussFraming.GableEndBracing.ico") ;
		}

		[Browsable(false)]
		override public string DisplayPropertyTypeName
		{
			get{ return this.GetType().ToString() ;}
		}

		[Browsable(false)]
		override public string DisplayPropertyName
		{
			get{ return Strings.Text(Strings.ID.RULE_INSERT) ;}
		}
		public override PropertiesBase GetBaseProperties()
		{
			// The cast yields null if ContainedProps holds any other settings type.
			return ContainedProps as GableEndBracingLabelSettings;
		}

		[Browsable(false)]
		public override DisplayLabelTemplateBuilder DisplayTemplate
		{
			get { return base.DisplayTemplate;}
			set { base.DisplayTemplate = value; }
		}
		[Browsable(false)]
		public override bool Browsable
		{

			get
			{
				// Both conditions must hold, so in any other configuration the entry stays hidden
				// whatever the stored base flag says.
				return ProgramConfiguration.IsCurrentConfiguration( LormeNix.Settings.Configuration.TrussPV5 ) && base.Browsable;
			}
			set	{ base.Browsable = value; }
		}
	}
}
