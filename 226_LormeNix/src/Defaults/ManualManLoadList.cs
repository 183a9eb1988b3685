/*
 * A list of ManualManLoadInfo items that also carries three span limits and a message flag.
 * Equality compares the items position by position with their == operator and ignores those extra
 * fields, while Copy replaces the items and copies the fields as well.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Defaults;

[Serializable]
public class ManualManLoadList : List<ManualManLoadInfo>, ICloneable
{
	private float _spanLimit;

	private float _tcSpanLimitMin;

	private float _tcSpanLimitMax;

	private bool _allowMessages;

	public float SpanLimit
	{
		get
		{
			return _spanLimit;
		}
		set
		{
			_spanLimit = value;
		}
	}

	public float TCSpanLimitMin
	{
		get
		{
			return _tcSpanLimitMin;
		}
		set
		{
			_tcSpanLimitMin = value;
		}
	}

	public float TCSpanLimitMax
	{
		get
		{
			return _tcSpanLimitMax;
		}
		set
		{
			_tcSpanLimitMax = value;
		}
	}

	public bool AllowMessages
	{
		get
		{
			return _allowMessages;
		}
		set
		{
			_allowMessages = value;
		}
	}

	public override bool Equals(object obj)
	{
		if (obj == null || GetType() != obj.GetType())
		{
			return false;
		}
		ManualManLoadList manualManLoadList = (ManualManLoadList)obj;
		if (Count != manualManLoadList.Count)
		{
			return false;
		}
		for (int i = 0; i < manualManLoadList.Count; i++)
		{
			if (this[i] != manualManLoadList[i])
			{
				return false;
			}
		}
		return true;
	}

	public static bool operator ==(ManualManLoadList m1, ManualManLoadList m2)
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

	public static bool operator !=(ManualManLoadList m1, ManualManLoadList m2)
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
		// Hashes by count alone, so lists that compare equal always hash alike.
		return Count;
	}

	/// <summary>
	/// Returns the index of the first item that equals m by value, or -1; for a null m every item
	/// compares unequal, so the result is -1.
	/// </summary>
	public int Find(ManualManLoadInfo m)
	{
		int num = 0;
		foreach (ManualManLoadInfo item in this)
		{
			if (item.Equals(m))
			{
				return num;
			}
			num++;
		}
		return -1;
	}

	public void Flip()
	{
		// Flips each item in place, so any list that shares these item objects sees the change.
		foreach (ManualManLoadInfo item in this)
		{
			item.Flip();
		}
	}

	public object Clone()
	{
		ManualManLoadList manualManLoadList = new ManualManLoadList();
		// Adds the same item objects, not copies of them.
		manualManLoadList.AddRange(this);
		return manualManLoadList;
	}

	public void Copy(ManualManLoadList from)
	{
		if (from != null && (object)this != from)
		{
			// Clearing first makes the items match the source's order and count exactly.
			Clear();
			AddRange(from);
			_spanLimit = from._spanLimit;
			_tcSpanLimitMin = from._tcSpanLimitMin;
			_tcSpanLimitMax = from._tcSpanLimitMax;
			_allowMessages = from._allowMessages;
		}
	}
}
