/*
 * Holds the automatic strut settings for a truss: an enable option, where the strut symbol is
 * placed, and the font for its text. The font starts as a Verdana font 120 points high, converted
 * to internal units. Deserialization reads the fields through SerializeHelper. An
 * autoStrutCreation flag in the stream, if present, overrides the option.
 */
using System;
using System.Runtime.Serialization;

using Daldaren.Serialization;
using Daldaren.Interfaces;
using Daldaren.Shared;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class TrussAutoStrutProperties : LormeNix.DisplayProperties.PropertiesBase, IPersist, ISerializable
	{
		private AutoStrutOptions _autoStrutOption;		
		private AutoStrutSymbolLocationOptions _symbolLocation = AutoStrutSymbolLocationOptions.Center;
		/// <summary>
		/// GetDefaultFont runs once for each instance, so every object starts with its own new font
		/// object.
		/// </summary>
		private OptiFont _font = GetDefaultFont();

		/// <summary>
		/// _autoStrutOption keeps its zero enum value here, while the symbol location and font get
		/// their field initializer values.
		/// </summary>
		public TrussAutoStrutProperties()
		{
		}

		public TrussAutoStrutProperties(TrussAutoStrutProperties p) 
		{
			_autoStrutOption = p._autoStrutOption;
			_symbolLocation = p._symbolLocation;
			// The font reference is shared with the source and is not passed through
			// OptiFont.Intern.
			_font = p._font;
		}

		public AutoStrutOptions AutoStrutOption
		{
			get{ return _autoStrutOption; }
			set{ _autoStrutOption = value; }
		}

		public AutoStrutSymbolLocationOptions AutoStrutSymbolLocation
		{
			get{ return _symbolLocation; }
			set{ _symbolLocation = value; }
		}

		public OptiFont Font
		{
			get{ return _font; }
			// The value is passed through OptiFont.Intern, so the object stored is whatever Intern
			// returns, not necessarily the caller's instance.
			set { _font = OptiFont.Intern(value); }
		}

		public static OptiFont GetDefaultFont()
		{
			return new OptiFont("Verdana", UnitsFactory.DefaultInstance.DistanceToInternal(120, Units.LengthUnits.Points));
		}

		private  TrussAutoStrutProperties(SerializationInfo info, StreamingContext context)
		{
            SerializeHelper.DataIn(this, info, context);
			// Runs after DataIn so that the flag overrides any option DataIn read: true becomes
			// Enable and false becomes Disable.
			if (info.Contains("autoStrutCreation"))
			{
				if ((bool)info.GetValue("autoStrutCreation",typeof(bool)))
					_autoStrutOption = AutoStrutOptions.Enable;
				else
					_autoStrutOption = AutoStrutOptions.Disable;
			}

		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		/// <summary>
		/// Resets the option to Disable and the font to Verdana at 120 points, but leaves
		/// _symbolLocation unchanged.
		/// </summary>
		public override void InitializeDefaultValues()
		{
			_autoStrutOption = AutoStrutOptions.Disable;
			_font = new OptiFont("Verdana", UnitsFactory.DefaultInstance.DistanceToInternal(120,Units.LengthUnits.Points));
		}

	}
}
