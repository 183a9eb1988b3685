/*
 * Holds the CAD settings that concrete property types share: a manager flag, a color and line
 * style, an elevation reference side, a base Z elevation and an elevation mode. The flag, the
 * style and the side are readonly. A change to one of them goes through a derived class's
 * NewColorLineStyle or NewReferenceSide, which builds a new object with the copy-and-override
 * constructors here. Elevation and mode are plain settable fields. Hashing uses only the three
 * readonly fields.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Persistence.Utilities;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Logging;
using LormeNix.Settings;
using Daldaren.Serialization;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.CADTools;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.DisplayCommands;
using Daldaren.Shared.DisplayProperties.ElementLibrary;
using Daldaren.Shared.DisplayProperties.Preferences;
using Daldaren.Shared.DisplayProperties.Toolbox;
using Daldaren.Shared.LongBow.LocalizeDisplay;
using static Daldaren.Shared.Units;
using Daldaren.Shared.Logging;
using Daldaren.Shared.Properties.CADTools;
using Daldaren.Shared.Services;
using Daldaren.Shared.Services.OSGrip;

namespace Properties
{
	[Serializable]
	public abstract class CADBaseProperties : PropertiesBase, ICadProperties
	{		
		private readonly bool _lormenixManaged;
		private readonly CadElevationReferenceSide _referenceSide;

		private float baseZElevation;
		private CADElevationMode elevationMode;

		private readonly ColorLineStyle _colorLineStyle;


		public abstract void GetObjectData(SerializationInfo info, StreamingContext context);

		public abstract CADBaseProperties Copy();		
		internal abstract CADBaseProperties NewColorLineStyle(ColorLineStyle colorLineStyle);
		internal abstract CADBaseProperties NewReferenceSide(CadElevationReferenceSide referenceSide);

		/// <summary>
		/// Defaults are not managed, the primary reference side, and a solid black line on a
		/// transparent fill at scale 1 and weight 0. baseZElevation and elevationMode keep their
		/// zero values.
		/// </summary>
		protected CADBaseProperties()
			: base()
		{
			_lormenixManaged = false;
			_referenceSide = CadElevationReferenceSide.Primary;
			_colorLineStyle = new ColorLineStyle
			{					
				DashStyle = OptiDashStyle.Solid,
				FillColor = OptiColor.NewInstance(System.Drawing.Color.Transparent),
				LineColor = OptiColor.NewInstance(System.Drawing.Color.Black),
				LineScale = 1.0f,
				LineWeight = 0
			};
		}

		/// <summary>
		/// The style object is stored as given, and elevation and mode stay at their zero values.
		/// </summary>
		protected CADBaseProperties(bool lormenixManaged, ColorLineStyle colorLineStyle, CadElevationReferenceSide referenceSide)
			: base()
		{
			_lormenixManaged = lormenixManaged;
			_colorLineStyle = colorLineStyle;
			_referenceSide = referenceSide;
		}

		/// <summary>
		/// Copies all five fields. The style reference is shared with otherProps rather than
		/// rebuilt.
		/// </summary>
		protected CADBaseProperties(CADBaseProperties otherProps)
			: base()
		{
			_lormenixManaged = otherProps._lormenixManaged;
			_colorLineStyle = otherProps._colorLineStyle;
			_referenceSide = otherProps._referenceSide;
			baseZElevation = otherProps.baseZElevation;
			elevationMode = otherProps.elevationMode;
		}

		/// <summary>
		/// Runs the full copy first and then overwrites one field, so every other setting matches
		/// otherProps; the overloads below follow the same pattern.
		/// </summary>
		protected CADBaseProperties(CADBaseProperties otherProps, bool lormenixManaged)
			: this(otherProps)
		{
			_lormenixManaged = lormenixManaged;
		}

		protected CADBaseProperties(CADBaseProperties otherProps, ColorLineStyle colorLineStyle)
			: this(otherProps)
		{
			_colorLineStyle = colorLineStyle;
		}

		protected CADBaseProperties(CADBaseProperties otherProps, CadElevationReferenceSide referenceSide)
			: this(otherProps)
		{
			_referenceSide = referenceSide;
		}

		protected CADBaseProperties(CADBaseProperties otherProps, Single zElevation)
			: this(otherProps)
		{
			baseZElevation = zElevation;
		}

		/// <summary>
		/// Field values come only from SerializeHelper.DataIn, so none of the defaults set by the
		/// parameterless constructor are applied here.
		/// </summary>
		protected CADBaseProperties(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base()
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public bool IsLormeNixManaged
		{
			get { return _lormenixManaged; }
		}

		public CadElevationReferenceSide ReferenceSide
		{
			get { return _referenceSide; }
		}

		public Single BaseZElevation
		{
			get { return baseZElevation; }
			set { baseZElevation = value; }
		}

		public CADElevationMode ElevationMode
		{
			get { return elevationMode; }
			set { elevationMode = value; }
		}

		public ColorLineStyle ColorLineStyle
		{
			// Hands out a ColorLineStyle built from the stored one, not the stored instance
			// itself.
			get { return new ColorLineStyle(_colorLineStyle); }
		}

		#region FlyWeight Interface
		#region Factory
		/// <summary>
		/// XORs the manager flag, the style and the side only. Objects that differ only in
		/// elevation or mode therefore hash alike, which fits a comparer that matches elevations
		/// within a tolerance.
		/// </summary>
		public override int GetHashCode()
		{
			return _lormenixManaged.GetHashCode() ^
				_colorLineStyle.GetHashCode() ^
				_referenceSide.GetHashCode();
		}

		#endregion
		#endregion
	}
}
