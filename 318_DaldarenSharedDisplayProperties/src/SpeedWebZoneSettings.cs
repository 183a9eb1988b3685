using System;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;
using Daldaren.Common;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Shared;
using static Daldaren.Shared.Units;
using Strings = Daldaren.LocalizedStrings.Strings;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>SpeedWebZone properties.</summary>
	/// <purpose>Serves as the container for all the SpeedWebZone properties.  Also controls what properties are
	/// visible in the browser.</purpose>
	[ Serializable ]
	public class SpeedWebZoneSettings : PropertiesBase, IPersist, ISerializable
	{
		private WebPatternTypeEnum _webbingPattern;
		private LormeNix.ModeledTruss.WebbingDirectionEnum _webbingDirection;
		private WebStartLocationEnum _startLocation;
		private WebStartLocationEnum _endLocation;
		private float _minimumChaseWidth;
		private float _maximumChaseWidth;
		private bool _oppositeEndToBearing;
		private EqualPanelMethodEnum _equalPanelMethod;
		private float _horizontalWebLength;
		private int _numberOfWebs;

		/// <summary>Webbing Pattern used for SpeedWebZone</summary>
		public WebPatternTypeEnum WebbingPattern
		{
			get => _webbingPattern;
			set => _webbingPattern = value;
		}

		/// <summary>Webbing Direction for SpeedWebZone</summary>
		public LormeNix.ModeledTruss.WebbingDirectionEnum WebbingDirection
		{
			get => _webbingDirection;
			set => _webbingDirection = value;
		}

		/// <summary>Where the webbing layout starts in SpeedWebZone</summary>
		public WebStartLocationEnum StartLocation
		{
			get => _startLocation;
			set => _startLocation = value;
		}

		/// <summary>Where the webbing layout ends in SpeedWebZone</summary>
		public WebStartLocationEnum EndLocation
		{
			get => _endLocation;
			set => _endLocation = value;
		}

		/// <summary>
		/// Minimum Chase width for Partial/Full chase WebPatternType
		/// </summary>
		public float MinimumChaseWidth
		{
			get => _minimumChaseWidth;
			set => _minimumChaseWidth = value;
		}

		/// <summary> Maximum chase width for Partial/full chase WebPatternType</summary>
		public float MaximumChaseWidth
		{
			get => _maximumChaseWidth;
			set => _maximumChaseWidth = value;
		}

		/// <summary> Toggle the option to keep the webs parallel to the opposite bearings or same as bearing as in the existing drawing </summary>
		public bool IsOppositeEndToBearing
		{
			get => _oppositeEndToBearing;
			set => _oppositeEndToBearing = value;
		}

		public EqualPanelMethodEnum EqualPanelMethd
		{
			get => _equalPanelMethod;
			set => _equalPanelMethod = value;
		}

		public float HorizontalWebLength
		{
			get => _horizontalWebLength;
			set
			{
				_horizontalWebLength = value;
				// Assigning a web length also switches the method to estimate by length. Whichever
				// of this and NumberOfWebs was set last decides the method, unless EqualPanelMethd
				// is set afterwards.
				_equalPanelMethod = EqualPanelMethodEnum.ESTIMATE_WEB_LENGTH;
			}
		}

		public int NumberOfWebs
		{
			get => _numberOfWebs;
			set
			{
				_numberOfWebs = value;
				// Counterpart of HorizontalWebLength: assigning a count selects estimate by number
				// of webs.
				_equalPanelMethod = EqualPanelMethodEnum.ESTIMATE_NUMBER_OF_WEBS;
			}
		}

		/// <summary>Construct a default SpeedWebZone properties wrapper</summary>
		public SpeedWebZoneSettings()
		{
			InitializeDefaultValues();
		}

		/// <summary>Copy constructor.</summary>
		public SpeedWebZoneSettings( SpeedWebZoneSettings speedWebZoneSettings )
			: this()
		{
			// Fields are copied directly, so the property setters do not alter the source's panel
			// method. A null source throws NullReferenceException.
			_endLocation = speedWebZoneSettings._endLocation;
			_startLocation = speedWebZoneSettings._startLocation;
			_webbingDirection = speedWebZoneSettings._webbingDirection;
			_webbingPattern = speedWebZoneSettings._webbingPattern;
			_oppositeEndToBearing = speedWebZoneSettings._oppositeEndToBearing;
			_minimumChaseWidth = speedWebZoneSettings._minimumChaseWidth;
			_maximumChaseWidth = speedWebZoneSettings._maximumChaseWidth;
			_horizontalWebLength = speedWebZoneSettings._horizontalWebLength;
			_numberOfWebs = speedWebZoneSettings._numberOfWebs;
			_equalPanelMethod = speedWebZoneSettings._equalPanelMethod;
		}

		/// <summary>Initialize the properties to their defaults.</summary>
		override public void InitializeDefaultValues()
		{
			_endLocation = WebStartLocationEnum.USE_DEFAULT;
			_startLocation = WebStartLocationEnum.USE_DEFAULT;
			_webbingDirection = LormeNix.ModeledTruss.WebbingDirectionEnum.USE_DEFAULT;
			_webbingPattern = WebPatternTypeEnum.USE_DEFAULT;
			_oppositeEndToBearing = true;
			// Defaults are given in inches and converted to internal units: chase width 6 to 24
			// inches, web length 15 inches.
			_minimumChaseWidth = UnitsFactory.DefaultInstance
				.DistanceToInternal( 6.0F, LengthUnits.Inches );
			_maximumChaseWidth = UnitsFactory.DefaultInstance
				.DistanceToInternal( 24.0F, LengthUnits.Inches );
			_horizontalWebLength = UnitsFactory.DefaultInstance
				.DistanceToInternal( 15.0F, LengthUnits.Inches );
			_numberOfWebs = 5;
			// Matches the default count of 5 webs, and is the same method the NumberOfWebs setter
			// would choose.
			_equalPanelMethod = EqualPanelMethodEnum.ESTIMATE_NUMBER_OF_WEBS;
		}

		/// <summary>Deserialization constructor.</summary>
		protected SpeedWebZoneSettings( SerializationInfo info, StreamingContext context )
		{
			// InitializeDefaultValues is not called here, so any field DataIn leaves unset stays
			// zero, false or the enum's zero value.
			SerializeHelper.DataIn( this, info, context );
		}

		/// <summary>Serialization; serialize the entities data into the SerializationInfo passed to the method.</summary>
		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.DataOut( this, info, context );
		}
	}
}
