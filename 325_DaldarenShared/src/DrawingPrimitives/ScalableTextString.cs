namespace Daldaren.Shared.DrawingPrimitives
{
	using System.Drawing;
	using DisplayProperties;

	/// <summary>
	/// Class for text that can scale.  Where it anchors on the specified location is based on the
	/// justification properties.  Any primitives that are scaled based on location and not the actual
	/// primitive will inherit from this class.  Being scalable is important because text tracks
	/// and offsets joint primitives will be constantly scaling as more material is added.
	/// </summary>
	public class ScalableTextString : TextString
	{
		private ScaleTextTypes _scalableType = ScaleTextTypes.Other;
		private TextVerticalJustificationStyles _anchorVertical = TextVerticalJustificationStyles.Bottom;
		private TextJustificationStyles _anchorHorizontal = TextJustificationStyles.Center;
		private bool _fixedLocation = false;

		/// <summary>
		/// Set only through the constructors, so a string's scale type cannot change after it is
		/// made.
		/// </summary>
		public ScaleTextTypes ScalableType
		{
			get 
			{
				return _scalableType; 
			}
		}
		/// <summary>
		/// How the text is scaled when drawn (part 324's best fit sets it with the world unit scale).
		/// </summary>
		public ScaleDisplayType ScaleDisplayType { get; set; }
		public TextVerticalJustificationStyles AnchorVerticalJustification
		{
			get 
			{
				return _anchorVertical; 
			}
			set 
			{ 
				_anchorVertical = value; 
			}
		}
		public TextJustificationStyles AnchorHorizontalJustification
		{
			get 
			{
				return _anchorHorizontal; 
			}
			set 
			{
				_anchorHorizontal = value; 
			}
		}
		/// <summary>
		/// Set only through the constructors, so it is fixed for the life of the string.
		/// </summary>
		public bool FixedLocation
		{
			get
			{
				return _fixedLocation;
			}
		}

		/// <summary>
		/// Uses the given font name with the base's default vertical justification.
		/// </summary>
		public ScalableTextString(Mask mask, float height, PointF location, string text, 
			float angle, FontStyle fontStyle, TextJustificationStyles align, 
			bool useJustification, string fontName, 
			ScaleTextTypes scalableType, bool fixedLocation = false)
			: base(mask, height, location, text, angle, fontStyle, align, useJustification, fontName)
		{
			_scalableType = scalableType;
			_fixedLocation = fixedLocation;
		}

		/// <summary>
		/// Takes a vertical justification but leaves the font to the base default.
		/// </summary>
		public ScalableTextString(Mask maskTyp, float height, PointF location, 
			string text, float angle, FontStyle fontStyle, 
			TextJustificationStyles horizontalJust, bool useJustification, 
			TextVerticalJustificationStyles vertJust, ScaleTextTypes scalableType,
			bool fixedLocation = false)
			: base(maskTyp, height, location, text, angle, fontStyle, horizontalJust, useJustification, vertJust)
		{
			_scalableType = scalableType;
			_fixedLocation = fixedLocation;
		}

		/// <summary>
		/// Takes both a vertical justification and a font name.
		/// </summary>
		public ScalableTextString(Mask maskTyp, float height, PointF location, 
			string text, float angle, FontStyle fontStyle, 
			TextJustificationStyles horizontalJust, bool useJustification, 
			TextVerticalJustificationStyles vertJust, string fontName, ScaleTextTypes scalableType,
			bool useFixedLocation = false)
			: base(maskTyp, height, location, text, angle, fontStyle, horizontalJust, useJustification, vertJust, fontName)
		{
			_scalableType = scalableType;
			_fixedLocation = useFixedLocation;
		}
	}
}
