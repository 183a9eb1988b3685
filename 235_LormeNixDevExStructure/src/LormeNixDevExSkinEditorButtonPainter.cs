/*
 * Holds a skin editor button painter, built at construction from the default look-and-feel's
 * active settings. Other code in the assembly reads it through the internal property.
 */
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Drawing;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExSkinEditorButtonPainter
	{
		private SkinEditorButtonPainter _wrappedSkinEditorButtonPainter;
		internal SkinEditorButtonPainter WrappedSkinEditor { get { return _wrappedSkinEditorButtonPainter; } }

		public LormeNixDevExSkinEditorButtonPainter()
		{
			_wrappedSkinEditorButtonPainter = new SkinEditorButtonPainter(UserLookAndFeel.Default.ActiveLookAndFeel);
		}
	}
}
