/*
 * Stores the settings for one end stub: two flags that start on, two that start off, and a bearing
 * height and a distance that both start at zero. It supports reset through Initialize, a shallow
 * clone and a field-by-field copy.
 */
using System;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Defaults
{
	[Serializable]
	public class EndStub : ICloneable
	{
		/// <summary>
		/// These initializers give the same values that Initialize sets, so the object is already
		/// in its default state before Initialize runs.
		/// </summary>
		private bool _isByDistance = true;
		private bool _isMaintainSeatCut = true;
		private bool _isLegdown = false;
		private bool _isMaintainOverhangs = false;
		private float _bearingHeight = 0.0F;
		private float _distance = 0.0F;

		public bool IsByDistance
		{
			get { return _isByDistance; }
			set { _isByDistance = value; }
		}

		public bool IsMaintainSeatCut
		{
			get { return _isMaintainSeatCut; }
			set { _isMaintainSeatCut = value; }
		}
	
		public bool IsLegdown
		{
			get { return _isLegdown; }
			set { _isLegdown = value; }
		}
	
		public bool IsMaintainOverhangs
		{
			get { return _isMaintainOverhangs; }
			set { _isMaintainOverhangs = value; }
		}
	
		public float BearingHeight
		{
			get { return _bearingHeight; }
			set { _bearingHeight = value; }
		}
	
		public float Distance
		{
			get { return _distance; }
			set { _distance = value; }
		}

		#region Initialize

		public EndStub()
		{
			Initialize();
		}

		public virtual void Initialize()
		{
			this.IsByDistance = true;
			this.IsMaintainSeatCut = true;
			this.IsLegdown = false;
			this.IsMaintainOverhangs = false;
			this.BearingHeight = 0.0F;
			this.Distance = 0.0F;
		}

		#endregion

		#region ICloneable Members

		public virtual object Clone()
		{
			// Every field is a bool or a float, so MemberwiseClone already gives an independent
			// copy unless a derived class adds reference fields.
			return this.MemberwiseClone();
		}

		#endregion

		#region Copy
		public virtual void Copy(EndStub from)
		{
			// Null or self is ignored; otherwise all six values are taken from the source.
			if(from==null || this==from)
			{
				return;
			}

			this.IsByDistance = from.IsByDistance;
			this.IsMaintainSeatCut = from.IsMaintainSeatCut;
			this.IsLegdown = from.IsLegdown;
			this.IsMaintainOverhangs = from.IsMaintainOverhangs;
			this.BearingHeight = from.BearingHeight;
			this.Distance = from.Distance;
		}
		#endregion

	}
}
