/*
 * Wraps DevExpress tree-list bands and their collection. A band wrapper holds only a reference to
 * its TreeListBand. The collection builds a new band wrapper on every index, enumeration or Add,
 * so several wrappers can share one band's state.
 */
using System.Collections.Generic;
using DevExpress.XtraTreeList.Columns;
using System.Collections;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExTreeViewBand
	{
		private TreeListBand _wrappedTreeListBand;

		/// <summary>
		/// This is internal so that Add can hand the real band to the DevExpress collection.
		/// </summary>
		internal TreeListBand WrappedTreeListBand
		{
			get
			{
				return _wrappedTreeListBand;
			}
		}

		public LormeNixDevExTreeViewBand(TreeListBand band)
		{
			_wrappedTreeListBand = band;
		}

		/// <summary>
		/// Creates a band that no collection holds yet. Pass it to LormeNixDevExTreeViewBands.Add
		/// to attach it.
		/// </summary>
		public LormeNixDevExTreeViewBand()
		{
			_wrappedTreeListBand = new TreeListBand();
		}

		/// <summary>
		/// Builds a new wrapper on every read, so two reads give two distinct objects.
		/// </summary>
		public LormeNixDevExAppearanceObject AppearanceHeader
		{
			get
			{
				return new LormeNixDevExAppearanceObject(_wrappedTreeListBand.AppearanceHeader);
			}
		}

		public string Caption
		{
			get
			{
				return _wrappedTreeListBand.Caption;
			}
			set
			{
				_wrappedTreeListBand.Caption = value;
			}
		}

		public bool Visible
		{
			get
			{
				return _wrappedTreeListBand.Visible;
			}
			set
			{
				_wrappedTreeListBand.Visible = value;
			}
		}

		public int Width
		{
			get
			{
				return _wrappedTreeListBand.Width;
			}
			set
			{
				_wrappedTreeListBand.Width = value;
			}
		}
		public string Name
		{
			get
			{
				return _wrappedTreeListBand.Name;
			}
			set
			{
				_wrappedTreeListBand.Name = value;
			}
		}
	}

	public class LormeNixDevExTreeViewBands : IEnumerable<LormeNixDevExTreeViewBand>
	{
		private TreeListBandCollection _wrappedTreeListBandCollection;

		internal TreeListBandCollection WrappedTreeListBandCollection
		{
			get
			{
				return _wrappedTreeListBandCollection;
			}
		}

		public LormeNixDevExTreeViewBands(TreeListBandCollection bands)
		{
			_wrappedTreeListBandCollection = bands;
		}

		/// <summary>
		/// Returns a new wrapper around the band the collection's Add returned, not the argument
		/// itself. Because of this, reference comparison with the passed wrapper fails.
		/// </summary>
		public LormeNixDevExTreeViewBand Add(LormeNixDevExTreeViewBand band)
		{
			return new LormeNixDevExTreeViewBand(_wrappedTreeListBandCollection.Add(band.WrappedTreeListBand));
		}

		public int Count
		{
			get { return _wrappedTreeListBandCollection.Count; }
		}

		public LormeNixDevExTreeViewBand this[int index]
		{
			get
			{
				return new LormeNixDevExTreeViewBand(_wrappedTreeListBandCollection[index]);
			}
		}

		public void Clear()
		{
			_wrappedTreeListBandCollection.Clear();
		}

		#region IEnumerable<LormeNixDevExTreeViewBand> Members

		public IEnumerator<LormeNixDevExTreeViewBand> GetEnumerator()
		{
			foreach (TreeListBand band in _wrappedTreeListBandCollection)
			{
				yield return new LormeNixDevExTreeViewBand(band);
			}
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
	}
}
