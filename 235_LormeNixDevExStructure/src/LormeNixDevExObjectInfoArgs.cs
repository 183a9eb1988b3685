using DevExpress.Utils.Drawing;

namespace LormeNix.DevEx.Structure
{
	/// <summary>
	/// Opaque paint arguments passed to LormeNixDevExObjectPainter.DrawObject.
	/// </summary>
	public class LormeNixDevExObjectInfoArgs
	{
		private ObjectInfoArgs _wrappedObjectInfoArgs;
		internal ObjectInfoArgs WrappedArgs => _wrappedObjectInfoArgs;
		public LormeNixDevExObjectInfoArgs(ObjectInfoArgs args)
		{
			_wrappedObjectInfoArgs = args;

		}
	}
}
