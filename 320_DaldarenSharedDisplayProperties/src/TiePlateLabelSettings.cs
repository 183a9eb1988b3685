using LormeNix.DisplayProperties;
using Daldaren.Interfaces;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Label settings for tie plates inputs
	/// </summary>
	[Serializable]
	public class TiePlateLabelSettings : WallComponentLabelSettings, IPersist
	{
		/// <summary>
		///  class constructor
		/// </summary>
		public TiePlateLabelSettings()
		{
			// Defaults come only from the base class, since this override adds no values of its
			// own.
			InitializeDefaultValues();
		}

		/// <summary>
		///  copy constructor
		/// </summary>
		public TiePlateLabelSettings(TiePlateLabelSettings props)
			: base(props)
		{
		}

		/// <summary>
		/// Restores the label settings object to its original state
		/// </summary>
		public override void InitializeDefaultValues()
		{
			base.InitializeDefaultValues();
		}

		// Constructor for serialization
		protected TiePlateLabelSettings(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// Container class that holds the tie plate label settings for display
	/// </summary>
	[Serializable]
	public class DisplayTiePlateLabelSettings : DisplayWallComponentLabelSettings
	{
		/// <summary>
		///  Use this container class to hold the label settings for tie plates
		/// </summary>
		public DisplayTiePlateLabelSettings()
		{
			// A fresh instance starts from the defaults set in the parameterless constructor.
			ContainedProps = new TiePlateLabelSettings();
		}

		/// <summary>
		///  Use this container class to hold the label settings for tie plates where the label settings are already assigned.
		/// </summary>
		public DisplayTiePlateLabelSettings(TiePlateLabelSettings props)
		{
			// The wrapper holds a copy built by the copy constructor, not the passed instance, so
			// dialog edits do not reach the caller's object until copied back.
			ContainedProps = new TiePlateLabelSettings(props);
		}

		/// <summary>
		/// Gets the display name of the label settings
		/// </summary>
		public override string DisplayPropertyName => DisplayPropertyTypeName;

		/// <summary>
		/// The display name returns this same text, so changing it renames both the type and each
		/// entry in the dialog.
		/// </summary>
		public override string DisplayPropertyTypeName => "Tie Plates";

		/// <summary>
		/// Method of getting label settings object without casting for cast safety.
		/// </summary>
		public override PropertiesBase GetBaseProperties()
		{
			return ContainedProps;
		}

		/// <summary>
		///  Returns the display image associated with this property type.
		/// </summary>
		public override Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetCommonImage("wall.inputMetalTiePlates.ico");
		}

		/// <summary>
		/// Gets the category of this group of label settings
		/// </summary>
		[Browsable(false)]
		public override LabelSettingCategory LabelCategory
		{
			// Groups these settings with the other wall component labels; hidden from the property
			// grid by Browsable(false).
			get { return LabelSettingCategory.WallComponent; }
		}
	}
}
