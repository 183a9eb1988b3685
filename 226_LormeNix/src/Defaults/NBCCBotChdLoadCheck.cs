/*
 * Holds a bottom-chord load check as two flags, live and dead values, an NBCCDOL value and a
 * load-case index. Equals and both operators compare all six fields. Clone is a complete copy
 * because every field is a value, and Copy overwrites the fields from another instance.
 */
using System;

namespace LormeNix.Defaults;

[Serializable]
public class NBCCBotChdLoadCheck : ICloneable
{
	private bool isNBCCBotChdLoadCheck;

	private bool doNBCCBotChdLoadCheck;

	private double nbccBotChdLive;

	private double nbccBotChdDead;

	private double nbccDOL;

	private int lc;

	public bool IsNBCCBotChdLoadCheck
	{
		get
		{
			return isNBCCBotChdLoadCheck;
		}
		set
		{
			isNBCCBotChdLoadCheck = value;
		}
	}

	public bool DoNBCCBotChdLoadCheck
	{
		get
		{
			return doNBCCBotChdLoadCheck;
		}
		set
		{
			doNBCCBotChdLoadCheck = value;
		}
	}

	public double NBCCBotChdLive
	{
		get
		{
			return nbccBotChdLive;
		}
		set
		{
			nbccBotChdLive = value;
		}
	}

	public double NBCCBotChdDead
	{
		get
		{
			return nbccBotChdDead;
		}
		set
		{
			nbccBotChdDead = value;
		}
	}

	public double NBCCDOL
	{
		get
		{
			return nbccDOL;
		}
		set
		{
			nbccDOL = value;
		}
	}

	public int LC
	{
		get
		{
			return lc;
		}
		set
		{
			lc = value;
		}
	}

	/// <summary>
	/// No constructor calls this, so a new instance keeps LC at 0 until Initialize sets it to -1.
	/// </summary>
	public virtual void Initialize()
	{
		IsNBCCBotChdLoadCheck = false;
		DoNBCCBotChdLoadCheck = false;
		NBCCBotChdLive = 0.0;
		NBCCBotChdDead = 0.0;
		NBCCDOL = 0.0;
		LC = -1;
	}

	public override bool Equals(object obj)
	{
		if (obj == null || GetType() != obj.GetType())
		{
			return false;
		}
		NBCCBotChdLoadCheck nBCCBotChdLoadCheck = (NBCCBotChdLoadCheck)obj;
		if (isNBCCBotChdLoadCheck == nBCCBotChdLoadCheck.isNBCCBotChdLoadCheck && doNBCCBotChdLoadCheck == nBCCBotChdLoadCheck.doNBCCBotChdLoadCheck && nbccBotChdLive == nBCCBotChdLoadCheck.nbccBotChdLive && nbccBotChdDead == nBCCBotChdLoadCheck.nbccBotChdDead && nbccDOL == nBCCBotChdLoadCheck.nbccDOL && lc == nBCCBotChdLoadCheck.lc)
		{
			return true;
		}
		return false;
	}

	public static bool operator ==(NBCCBotChdLoadCheck c1, NBCCBotChdLoadCheck c2)
	{
		if ((object)c1 == c2)
		{
			return true;
		}
		return (object)c1 != null && c1.Equals(c2);
	}

	public static bool operator !=(NBCCBotChdLoadCheck c1, NBCCBotChdLoadCheck c2)
	{
		if ((object)c1 == c2)
		{
			return false;
		}
		return (object)c1 == null || !c1.Equals(c2);
	}

	public override int GetHashCode()
	{
		// Defers to the base object hash and reads none of the fields.
		return base.GetHashCode();
	}

	public virtual object Clone()
	{
		return MemberwiseClone();
	}

	/// <summary>
	/// There is no null or self check here, so from must not be null.
	/// </summary>
	public virtual void Copy(NBCCBotChdLoadCheck from)
	{
		IsNBCCBotChdLoadCheck = from.IsNBCCBotChdLoadCheck;
		DoNBCCBotChdLoadCheck = from.DoNBCCBotChdLoadCheck;
		NBCCBotChdLive = from.NBCCBotChdLive;
		NBCCBotChdDead = from.NBCCBotChdDead;
		NBCCDOL = from.NBCCDOL;
		LC = from.LC;
	}
}
