/*
 * Exposes the image index and drawing state of a DevExpress indicator's paint arguments, and
 * writes through to the wrapped object.
 */
using DevExpress.Utils.Drawing;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExIndicatorObjectInfoArgs
	{
		private IndicatorObjectInfoArgs _wrappedIndicatorObjectInfoArgs;
		internal IndicatorObjectInfoArgs WrappedIndicatorObjectInfoArgs => _wrappedIndicatorObjectInfoArgs;
		public LormeNixDevExIndicatorObjectInfoArgs(IndicatorObjectInfoArgs args)
		{
			_wrappedIndicatorObjectInfoArgs = args;

		}

		public int ImageIndex
		{
			get => _wrappedIndicatorObjectInfoArgs.ImageIndex;
			set => _wrappedIndicatorObjectInfoArgs.ImageIndex = value;
		}
		/// <summary>
		/// State goes through ObjectStateConverter, so a DevExpress state outside its five cases
		/// reads as Normal.
		/// </summary>
		public LormeNixDevExObjectState State
		{
			get => _wrappedIndicatorObjectInfoArgs.State.ConvertFromDevExpress();
			set => _wrappedIndicatorObjectInfoArgs.State = value.ConvertFromLormeNix();
		}
	}
}
