/*
 * Stores one load combination: its number and code, the check type, the dominant load, four DOL
 * values, a text field, and an array of factors read through two indexers. The indexers take an
 * int or a LoadSubSetEnum. Copy and Clone give the target its own copy of the factor array, so
 * changing factors on one instance does not affect the other.
 */
using System;
using System.Linq;
using LormeNix.Analogs.Analysis;
using LormeNix.Loading;

namespace LormeNix.DesignData
{
	[Serializable()]
	public class LoadCombination : ICloneable
	{
		#region Internal data

		private int	_lCombNo;
		private int	_loadCombinationCode;
		private CheckTypeEnum _checkType;
		private int	_dominLoad;
		private double	_dOLWoodDry;
		private double	_dOLWoodWet;
		private double	_dOLNail;
		private double	_dOLPlate;
		private string	_testsOn;
		/// <summary>
		/// Factor per index, read by the indexers. It can be null after Copy or Clone from an
		/// instance with no array, and the indexers then throw for indexes 0 to 33.
		/// </summary>
		private double[]	_lCombFactor;
        #endregion

		#region Public data
		public int	LCombNo	{	get { return _lCombNo;	}
			set { _lCombNo = value; } }
		public int	LoadCombinationCode	{	get { return _loadCombinationCode;	}
			set { _loadCombinationCode = value; } }
		public CheckTypeEnum CheckType	{	get { return _checkType;}
			set { _checkType = value; }	}
		public int	DominLoad	{	get { return _dominLoad; }
			set { _dominLoad = value; } }
		public double	DOLWoodDry	{ get { return _dOLWoodDry; }
			set { _dOLWoodDry = value; } }
		public double	DOLWoodWet	{ get { return _dOLWoodWet; }
			set { _dOLWoodWet = value; } }
		public double	DOLNail	{ get { return _dOLNail; }
			set { _dOLNail = value; } }
		public double	DOLPlate	{ get { return _dOLPlate	; }
			set { _dOLPlate = value; } }
		public string	TestsOn	{ get { return _testsOn; }
			set { _testsOn = value; } }
		public double[]	LCombFact	{ get { return _lCombFactor; }
			set { _lCombFactor = value;} }
		public double this[int i]
		{
			// Any index outside 0 to 33 reads as 0.0. An index inside that range still needs the
			// factor array to be long enough, and after Initialize the array holds 34 zero factors.
			get { return (i< 0 || i >= 34)? 0.0: LCombFact[i]; } 
		}
		/// <summary>
		/// Casts the enum to its integer value and reuses the int indexer, so the same 0 to 33
		/// range and zero default apply.
		/// </summary>
		public double this[LoadSubSetEnum loadSubset]
		{
			get { return this[(int)loadSubset]; } 
		}
		#endregion

		#region Construction

		public LoadCombination()
		{
			Initialize();
		}

		public virtual void Initialize()
		{
			LCombNo = 0;
			LoadCombinationCode = 0;
			CheckType = CheckTypeEnum.CheckAll;
			DominLoad = 0;
			DOLWoodDry = 0;
			DOLWoodWet = 0;
			DOLNail = 0;
			DOLPlate = 0;
			TestsOn = "";
			// The factor array starts with 34 zero factors, so the indexer can read indexes 0 to 33
			// before a full array is assigned.
			this.LCombFact = new double[34];
		}
		#endregion

		#region Flow

		public virtual void Copy(LoadCombination from)
		{
			if (from == null || this == from)
			{
				return;
			}
			this.LCombNo = from.LCombNo;
			this.LoadCombinationCode = from.LoadCombinationCode;
			this.CheckType = from.CheckType;
			this.DominLoad = from.DominLoad;
			this.DOLWoodDry = from.DOLWoodDry;
			this.DOLWoodWet = from.DOLWoodWet;
			this.DOLNail = from.DOLNail;
			this.DOLPlate = from.DOLPlate;
			this.TestsOn = from.TestsOn;
			// ToArray creates a new array, so the two instances never share factors, and a null
			// source array stays null.
			this.LCombFact = from.LCombFact != null ? from.LCombFact.ToArray() : null;
		}

		public virtual object Clone()
		{
			// MemberwiseClone copies every field, including the array reference, so the array is
			// replaced with its own copy just below.
			LoadCombination v = (LoadCombination)this.MemberwiseClone();
			v.LCombFact = this.LCombFact != null ? this.LCombFact.ToArray() : null;
			return v; 
		}

		#endregion
	}
}
