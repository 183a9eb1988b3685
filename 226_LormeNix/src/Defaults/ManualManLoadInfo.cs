/*
 * Describes one manually placed load by the end it is measured from, the chord it sits on and the
 * distance from that end to the load's centre. Equals, the hash and both operators use all three
 * fields, so equal instances hash alike. Flip switches the end the load is measured from and keeps
 * the distance.
 */
using System;

namespace LormeNix.Defaults;

[Serializable]
public class ManualManLoadInfo : ICloneable
{
	private bool fromLeft;

	private ChordType chordType;

	private double distFromEndToLoadCtr;

	public bool FromLeft
	{
		get
		{
			return fromLeft;
		}
		set
		{
			fromLeft = value;
		}
	}

	public ChordType ChordType
	{
		get
		{
			return chordType;
		}
		set
		{
			chordType = value;
		}
	}

	public double DistFromEndToLoadCtr
	{
		get
		{
			return distFromEndToLoadCtr;
		}
		set
		{
			distFromEndToLoadCtr = value;
		}
	}

	public ManualManLoadInfo()
	{
		Initialize();
	}

	public virtual void Initialize()
	{
		FromLeft = true;
		// A new load defaults to the bottom chord, measured from the left end at distance 0.
		ChordType = ChordType.CT_BOT_CHORD;
		DistFromEndToLoadCtr = 0.0;
	}

	public override bool Equals(object obj)
	{
		if (obj == null || GetType() != obj.GetType())
		{
			return false;
		}
		ManualManLoadInfo manualManLoadInfo = (ManualManLoadInfo)obj;
		if (fromLeft == manualManLoadInfo.fromLeft && chordType == manualManLoadInfo.chordType && distFromEndToLoadCtr == manualManLoadInfo.distFromEndToLoadCtr)
		{
			return true;
		}
		return false;
	}

	public static bool operator ==(ManualManLoadInfo m1, ManualManLoadInfo m2)
	{
		if ((object)m1 == m2)
		{
			return true;
		}
		if ((object)m1 == null)
		{
			return false;
		}
		return m1.Equals(m2);
	}

	public static bool operator !=(ManualManLoadInfo m1, ManualManLoadInfo m2)
	{
		if ((object)m1 == m2)
		{
			return false;
		}
		if ((object)m1 == null)
		{
			return true;
		}
		return !m1.Equals(m2);
	}

	public override int GetHashCode()
	{
		return fromLeft.GetHashCode() ^ chordType.GetHashCode() ^ distFromEndToLoadCtr.GetHashCode();
	}

	public void Flip()
	{
		fromLeft = !fromLeft;
	}

	public virtual object Clone()
	{
		// A shallow copy is complete here, because all three fields are values.
		return MemberwiseClone();
	}

	public virtual void Copy(ManualManLoadInfo from)
	{
		if (from != null && (object)this != from)
		{
			FromLeft = from.FromLeft;
			ChordType = from.ChordType;
			DistFromEndToLoadCtr = from.DistFromEndToLoadCtr;
		}
	}
}
