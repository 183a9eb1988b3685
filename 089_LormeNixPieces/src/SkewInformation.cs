/*
 * Holds a skew angle and its side. Both are set only by the constructor, which always replaces the
 * default true of _isToLeft.
 */
namespace LormeNix.Pieces
{
	public class SkewInformation
	{
		private float _skewAngle;

		public bool IsToLeft => _isToLeft;

		public float SkewAngle => _skewAngle;

		private bool _isToLeft = true;

		public SkewInformation(bool isToLeft, float skewAngle)
		{
			_isToLeft = isToLeft;
			_skewAngle = skewAngle;
		}
	}
}
