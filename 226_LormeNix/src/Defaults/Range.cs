/*
 * A numeric interval whose Check counts the left end as inside and the right end as outside.
 */
using System;

namespace LormeNix.Defaults;

[Serializable]
public class Range : ICloneable
{
	private double left;

	private double right;

	public double Left
	{
		get
		{
			return left;
		}
		set
		{
			left = value;
		}
	}

	public double Right
	{
		get
		{
			return right;
		}
		set
		{
			right = value;
		}
	}

	public Range()
	{
		Initialize();
	}

	public virtual void Initialize()
	{
		Left = 0.0;
		Right = 0.0;
	}

	/// <summary>
	/// Example: with Left 2 and Right 5, 2 passes and 5 fails; when Left equals Right, no value
	/// passes.
	/// </summary>
	public bool Check(double x)
	{
		if (x >= left && x < right)
		{
			return true;
		}
		return false;
	}

	public virtual object Clone()
	{
		return MemberwiseClone();
	}

	public virtual void Copy(Range from)
	{
		Left = from.left;
		Right = from.Right;
	}
}
