/*
 * Holds a top stub value and two EndStub objects, one for each end, and serves the IStubData
 * values by reading them from those ends. Initialize leaves both ends present and reset, reusing
 * any that already exist. Clone gives the copy its own ends, and Copy writes into the ends this
 * object already has.
 */
using System;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Defaults
{
	[Serializable]
	public class StubData : IStubData, ICloneable
	{
		private float stubTop;
		private EndStub _endStubLeft;
		private EndStub _endStubRight;

		#region Properties 

		public float StubTop
		{
			get
			{
				return stubTop;
			}
			set
			{
				stubTop = value;
			}
		}
		public EndStub EndStubLeft
		{
			get
			{
				return _endStubLeft;
			}
			set
			{
				_endStubLeft = value;
			}
		}
		public EndStub EndStubRight
		{
			get
			{
				return _endStubRight;
			}
			set
			{
				_endStubRight = value;
			}
		}
		#endregion

		#region IStubData related

		public bool StubLegOptionRight 
		{ 
			// These read-through properties throw a NullReferenceException if the matching end has
			// been set to null.
			get { return EndStubRight.IsLegdown; }
		}
	
		public bool StubLegOptionLeft
		{
			get { return EndStubLeft.IsLegdown; }
		}

		public float StubLeft
		{
			get { return EndStubLeft.Distance; }
		}

		public float StubRight
		{
			get { return EndStubRight.Distance; }
		}
		
		public float StubLegRight
		{
			get { return EndStubRight.BearingHeight; }
		}
		
		public float StubLegLeft
		{
			get { return EndStubLeft.BearingHeight; }
		}
		#endregion

		#region Constructors

		public StubData()
		{
			Initialize();
		}

		public virtual void Initialize()
		{
			this.StubTop = 0.0F;
			
			// An existing end is reset rather than replaced, so references that callers hold to it
			// stay attached to this object.
			if (this.EndStubLeft == null)
			{
				this.EndStubLeft = new EndStub();
			}
			this.EndStubLeft.Initialize(); 
	
			if (this.EndStubRight == null)
			{
				this.EndStubRight = new EndStub();
			}
			this.EndStubRight.Initialize();
		}
		#endregion

		#region ICloneable Members

		public virtual object Clone()
		{
			StubData clone = (StubData)this.MemberwiseClone();

			// Both ends must be non-null here; each is cloned so the copy's ends change
			// independently of this object's.
			clone.EndStubLeft = (EndStub)this.EndStubLeft.Clone();
			
			clone.EndStubRight = (EndStub)this.EndStubRight.Clone();

			return clone;
		}
		#endregion

		#region Copy

		public virtual void Copy(StubData from)
		{
			if(from==null || this==from)
			{
				return;
			}

			this.StubTop = from.StubTop;
		
			// This writes into this object's existing ends, so both must be non-null; a null end
			// in the source is ignored by EndStub.Copy.
			this.EndStubLeft.Copy(from.EndStubLeft);
		
			this.EndStubRight.Copy(from.EndStubRight);
		}
		#endregion

	}
}
