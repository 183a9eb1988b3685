/*
 * Holds the program-wide default elevations for new worklines: a same-elevation flag that starts
 * as true, and start and end elevations that start at 0. The copy constructor and Update both go
 * through Initialize to copy all three fields. Update accepts only a
 * DisplayWorklineProgramSettings and copies from its ContainedProps. Serialization in both
 * directions is handed to SerializeHelper.
 */
using System;
using LormeNix.DisplayProperties;
using System.Runtime.Serialization;
using Daldaren.Shared;
using LormeNix.Settings;
using System.Drawing.Design;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using LormeNix.AddIn.Resources;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class WorklineProgramSettings : PropertiesBase, IPersist, ISerializable
	{
		private float defaultStartElevation;

		private float defaultEndElevation;

		/// <summary>
		/// Starts as true, which matches InitializeDefaultValues.
		/// </summary>
		private bool defaultSameElevation = true;

		public bool DefaultSameElevation
		{
			get
			{
				return this.defaultSameElevation;
			}
			set
			{
				this.defaultSameElevation = value;
			}
		}

		public float DefaultStartElevation
		{
			get
			{
				return this.defaultStartElevation;
			}
			set
			{
				this.defaultStartElevation = value;
			}
		}

		public float DefaultEndElevation
		{
			get
			{
				return this.defaultEndElevation;
			}
			set
			{
				this.defaultEndElevation = value;
			}
		}

		public WorklineProgramSettings()
		{
		}

		public WorklineProgramSettings(WorklineProgramSettings settings)
		{
			this.Initialize(settings);
		}

		/// <summary>
		/// Copies all three fields. A null argument throws, because its fields are read directly.
		/// </summary>
		private void Initialize(WorklineProgramSettings settings)
		{
			this.defaultSameElevation = settings.defaultSameElevation;
			this.defaultStartElevation = settings.defaultStartElevation;
			this.defaultEndElevation = settings.defaultEndElevation;
		}

		public override void Update(IDisplayPropertiesBase idp)
		{
			// Any other type, or null, is ignored, and the current values stay.
			DisplayWorklineProgramSettings displayWorklineProgramSetting = idp as DisplayWorklineProgramSettings;
			if (displayWorklineProgramSetting != null)
			{
				this.Initialize(displayWorklineProgramSetting.ContainedProps);
			}
		}

		public override void InitializeDefaultValues()
		{
			this.defaultSameElevation = true;
            // Zero is written as a raw float, with no unit conversion.
            this.defaultStartElevation = 0.0f;
			this.defaultEndElevation = 0.0f;
		}

		/// <summary>
		/// Private constructor that the formatter calls for ISerializable types. SerializeHelper
		/// fills the fields from info.
		/// </summary>
		private WorklineProgramSettings(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}
	}
}
