/*
 * Wraps an existing split group panel. Visibility, location, name, size and tab order pass
 * straight through to it, and its initialization bracket is exposed. Nothing is copied: each
 * property reads or writes the wrapped panel itself.
 */
using System;
using System.Drawing;
using DevExpress.XtraEditors;
using System.ComponentModel;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExSplitGroupPanel
	{
		private SplitGroupPanel _wrappedSplitGroupPanel;
		internal SplitGroupPanel WrappedSplitGroupPanel { get { return _wrappedSplitGroupPanel; } }
		
		public LormeNixDevExSplitGroupPanel(SplitGroupPanel panel)
		{
			_wrappedSplitGroupPanel = panel;
		}

		public Boolean Visible { get { return _wrappedSplitGroupPanel.Visible; } set { _wrappedSplitGroupPanel.Visible = value; } }
		public Point Location { get { return _wrappedSplitGroupPanel.Location; } set { _wrappedSplitGroupPanel.Location = value; } }
		public String Name { get { return _wrappedSplitGroupPanel.Name; } set { _wrappedSplitGroupPanel.Name = value; } }
		public Size Size { get { return _wrappedSplitGroupPanel.Size; } set { _wrappedSplitGroupPanel.Size = value; } }
		public int TabIndex { get { return _wrappedSplitGroupPanel.TabIndex; } set { _wrappedSplitGroupPanel.TabIndex = value; } }

		/// <summary>
		/// BeginInit and EndInit go through the panel's ISupportInitialize. Call them as a pair,
		/// BeginInit first, around a batch of property changes.
		/// </summary>
		public void BeginInit()
		{
			((ISupportInitialize)_wrappedSplitGroupPanel).BeginInit();
		}

		public void EndInit()
		{
			((ISupportInitialize)_wrappedSplitGroupPanel).EndInit();
		}
	}
}
