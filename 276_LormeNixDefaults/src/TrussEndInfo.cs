/*
 * Adds a cantilever, end condition, heel drop distance, locked-heel flag and cantilever web option
 * to the generic truss end. Initialize zeroes them after the base defaults, and Copy transfers
 * them only from another TrussEndInfo after the base copy.
 */
using LormeNix.Foundation.Units;
using LormeNix.Objects;
using System;

namespace LormeNix.Defaults
{
	[Serializable]
	public class TrussEndInfo : AlmedexTrussEndInfo
	{
		private int _cantileverWebOption;

		private double _cantilever;

		private byte _endCondition;

		private float _heelDropTopDistance;

		private bool _lockedHeel;

		public override double Cantilever
		{
			get
			{
				return _cantilever;
			}
			set
			{
				_cantilever = value;
			}
		}

		public override byte EndCondition
		{
			get
			{
				return _endCondition;
			}
			set
			{
				_endCondition = value;
			}
		}

		public bool LockedHeel
		{
			get
			{
				return _lockedHeel;
			}
			set
			{
				_lockedHeel = value;
			}
		}

		public int CantileverWebOption
		{
			get
			{
				return _cantileverWebOption;
			}
			set
			{
				_cantileverWebOption = value;
			}
		}

		public float HeelDropTopDistance
		{
			get
			{
				return _heelDropTopDistance;
			}
			set
			{
				_heelDropTopDistance = value;
			}
		}

		public override void Initialize()
		{
			base.Initialize();
			CantileverWebOption = 0;
			Cantilever = 0.0;
			EndCondition = 0;
			HeelDropTopDistance = 0f;
			LockedHeel = false;
		}

		/// <summary>
		/// Parses the text as a number of feet and converts it to internal length units, so "2.5"
		/// means 2.5 feet; double.Parse uses the current culture and throws on null or non-numeric
		/// text. The result is returned, not stored in Cantilever.
		/// </summary>
		public double GetCantilever(string cantileverString)
		{
			return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(double.Parse(cantileverString), LengthMeasurementUnit.Feet);
		}

		public override void Copy(AlmedexTrussEndInfo from)
		{
			if (from == null || this == from)
			{
				return;
			}
			base.Copy(from);
			TrussEndInfo trussEndInfo = from as TrussEndInfo;
			if (trussEndInfo != null)
			{
				CantileverWebOption = trussEndInfo.CantileverWebOption;
				Cantilever = trussEndInfo.Cantilever;
				EndCondition = trussEndInfo.EndCondition;
				HeelDropTopDistance = trussEndInfo.HeelDropTopDistance;
				LockedHeel = trussEndInfo.LockedHeel;
			}
		}
	}
}
