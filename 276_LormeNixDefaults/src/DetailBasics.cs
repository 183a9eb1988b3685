/*
 * Extends the generic detail settings with a top-chord slope, three flags and an optional
 * TrimmableEnds object. Initialize resets them with TrimEnds null, and Clone and Copy give each
 * object its own TrimmableEnds instead of sharing the source's.
 */
using LormeNix.DisplayProperties;
using LormeNix.Geometry.Primitive;
using LormeNix.Geometry.Utilities;
using LormeNix.Objects;
using System;
using tpInterfaces;

namespace LormeNix.Defaults
{
	[Serializable]
	public class DetailBasics : AlmedexDetailBasics<DetailInfo>, ICloneable
	{
		private float _topChordSlope;

		private bool _useLormeNixAutomatedMachine;

		private bool _showTrimmableIcon;

		private bool _useFullMetalWebOnly;

		private TrimmableEnds _trimEnds;

		public float TopChordSlope
		{
			get
			{
				return _topChordSlope;
			}
			set
			{
				_topChordSlope = value;
			}
		}

		public bool UseLormeNixAutomatedMachine
		{
			get
			{
				return _useLormeNixAutomatedMachine;
			}
			set
			{
				_useLormeNixAutomatedMachine = value;
			}
		}

		public bool ShowTrimmableIcon
		{
			get
			{
				return _showTrimmableIcon;
			}
			set
			{
				_showTrimmableIcon = value;
			}
		}

		public bool UseFullMetalWebOnly
		{
			get
			{
				return _useFullMetalWebOnly;
			}
			set
			{
				_useFullMetalWebOnly = value;
			}
		}

		public TrimmableEnds TrimEnds
		{
			get
			{
				return _trimEnds;
			}
			set
			{
				_trimEnds = value;
			}
		}

		public DetailBasics()
		{
		}

		public override void Initialize()
		{
			base.Initialize();
			TopChordSlope = 0f;
			UseLormeNixAutomatedMachine = false;
			ShowTrimmableIcon = false;
			UseFullMetalWebOnly = false;
			TrimEnds = null;
		}

		/// <summary>
		/// After the base clone, TrimEnds is cloned so changes to one copy's trimmable ends do not
		/// reach the other.
		/// </summary>
		public override object Clone()
		{
			DetailBasics detailBasics = (DetailBasics)base.Clone();
			detailBasics.TrimEnds = ((TrimEnds == null) ? null : ((TrimmableEnds)TrimEnds.Clone()));
			return detailBasics;
		}

		/// <summary>
		/// A null source or itself is ignored; the extra members are copied only from a
		/// DetailBasics source.
		/// </summary>
		public override void Copy(AlmedexDetailBasics<DetailInfo> from)
		{
			if (from == null || this == from)
			{
				return;
			}
			base.Copy(from);
			DetailBasics obj = from as DetailBasics;
			if (obj != null)
			{
				TopChordSlope = obj.TopChordSlope;
				UseLormeNixAutomatedMachine = obj.UseLormeNixAutomatedMachine;
				ShowTrimmableIcon = obj.ShowTrimmableIcon;
				UseFullMetalWebOnly = obj.UseFullMetalWebOnly;
				if (obj.TrimEnds == null)
				{
					TrimEnds = null;
				}
				else if (TrimEnds == null)
				{
					TrimEnds = (TrimmableEnds)obj.TrimEnds.Clone();
				}
				else
				{
					TrimEnds.Copy(obj.TrimEnds);
				}
			}
		}
	}
}
