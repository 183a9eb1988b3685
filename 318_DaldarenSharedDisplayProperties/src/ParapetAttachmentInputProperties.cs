/*
 * Holds the input for a parapet attachment, with distances in internal units: the backspan, the
 * vertical member height and drop, the justification, and whether a box gutter is made and how
 * wide it is. Defaults come from static fields, and both the field initializers and
 * InitializeDefaultValues apply them. An instance is made with defaults, from a
 * ParapetAttachmentInfo that overrides the three distances, by copying another instance, or by
 * deserialization through SerializeHelper. IsEquivalent compares all six values, with distances
 * matched within Units.ToleranceDistance.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.ModeledTruss.Details;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using static Daldaren.Shared.Units;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class ParapetAttachmentInputProperties : PropertiesBase, IPersist, ISerializable
	{
		/// <summary>
		/// These values feed the EnumPicker in the display wrapper, and each carries its localized
		/// display name.
		/// </summary>
		public enum AttachmentJustification
		{
			[LocDisplayName(Strings.ID.Parapet_AttachmentJustification_Left)]
			Left,
			[LocDisplayName(Strings.ID.Parapet_AttachmentJustification_Right)]
			Right,
		}

		/// <summary>
		/// These instance initializers read the static defaults declared below. Static initializers
		/// finish before any instance exists, so the textual order causes no problem.
		/// </summary>
		private float _backspan = defaultBackSpan;
		private float _verticalMemberHeight = DefaultVerticalMemberHeight;
		private float _verticalMemberDropHeight = 0;
		private AttachmentJustification _attachementJustification = AttachmentJustification.Left;
		private bool _createBoxGutter = false;
		private float _boxGutterWidth = defaultBoxGutterWidth;

		private static float defaultBackSpan = UnitsFactory.DefaultInstance.DistanceToInternal(
																													 1200.0f,
																													 LengthUnits.Inches);
		/// <summary>
		/// Public and writable: assigning it changes the height that later instances and
		/// InitializeDefaultValues use.
		/// </summary>
		public static float DefaultVerticalMemberHeight = UnitsFactory.DefaultInstance.DistanceToInternal(
																													 600.0f,
																													 LengthUnits.Inches);
		private static float defaultBoxGutterWidth = UnitsFactory.DefaultInstance.DistanceToInternal(100.0f, LengthUnits.Inches);

		public ParapetAttachmentInputProperties() : base()
		{
			InitializeDefaultValues();
		}

		/// <summary>
		/// Only the backspan, height and drop come from parapetInfo; the justification and box
		/// gutter keep their defaults. A null parapetInfo leaves every default in place.
		/// </summary>
		public ParapetAttachmentInputProperties(ParapetAttachmentInfo parapetInfo) : base()
		{
			InitializeDefaultValues();

			if (parapetInfo != null)
			{
				_backspan = parapetInfo.BackSpan;
				_verticalMemberHeight = parapetInfo.ParapetHeight;
				_verticalMemberDropHeight = parapetInfo.ParapetDrop;
			}
		}

		/// <summary>
		/// Copies all six fields; it skips InitializeDefaultValues because every field is
		/// overwritten here.
		/// </summary>
		public ParapetAttachmentInputProperties(ParapetAttachmentInputProperties parapetProps) : base()
		{
			_backspan = parapetProps._backspan;
			_verticalMemberHeight = parapetProps._verticalMemberHeight;
			_verticalMemberDropHeight = parapetProps._verticalMemberDropHeight;
			_attachementJustification = parapetProps._attachementJustification;
			_createBoxGutter = parapetProps._createBoxGutter;
			_boxGutterWidth = parapetProps._boxGutterWidth;
		}

		public float Backspan { get { return _backspan; } set { _backspan = value; } }

		public float VerticalMemberHeight { get { return _verticalMemberHeight; } set { _verticalMemberHeight = value; } }

		public float VerticalMemberDropHeight { get { return _verticalMemberDropHeight; } set { _verticalMemberDropHeight = value; } }

		public AttachmentJustification Justification { get { return _attachementJustification; } set { _attachementJustification = value; } }

		public bool CreateBoxGutter { get { return _createBoxGutter; } set { _createBoxGutter = value; } }

		public float BoxGutterWidth { get { return _boxGutterWidth; } set { _boxGutterWidth = value; } }

		/// <summary>
		/// Each distance must match within Units.ToleranceDistance, and the justification and
		/// gutter flag must match exactly. A difference in box gutter width counts even while
		/// CreateBoxGutter is false.
		/// </summary>
		public bool IsEquivalent(ParapetAttachmentInputProperties comparedProperties)
		{
			if (_backspan.IsEqual(comparedProperties._backspan, Units.ToleranceDistance) &&
					_verticalMemberHeight.IsEqual(comparedProperties._verticalMemberHeight, Units.ToleranceDistance) &&
					_verticalMemberDropHeight.IsEqual(comparedProperties._verticalMemberDropHeight, Units.ToleranceDistance) &&
					_attachementJustification == comparedProperties._attachementJustification &&
					_createBoxGutter == comparedProperties._createBoxGutter &&
					_boxGutterWidth.IsEqual(comparedProperties._boxGutterWidth, Units.ToleranceDistance))  
			{
				return true;
			}
			return false;
		}
		#region ISerializable Members

		/// <summary>
		/// Field initializers have already applied the defaults before DataIn runs.
		/// </summary>
		protected ParapetAttachmentInputProperties(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		#endregion

		/// <summary>
		/// Resets every field to the static defaults, overwriting any values set earlier.
		/// </summary>
		public override void InitializeDefaultValues()
		{
			_backspan = defaultBackSpan;
			_verticalMemberHeight = DefaultVerticalMemberHeight;
			_verticalMemberDropHeight = 0;
			_attachementJustification = AttachmentJustification.Left;
			_createBoxGutter = false;
			_boxGutterWidth = defaultBoxGutterWidth;
		}
	}
}
