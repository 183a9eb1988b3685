/*
 * Defines a dimension condition for hangers as minimum and maximum pairs for depth, thickness,
 * slope, skew, truss angle, span and gauge. It also holds a ReduceDepth flag and an array of
 * ElementType values. The defaults leave each range wide open: minimums start at 0 or
 * float.MinValue and maximums at float.MaxValue. The parameter constructor reads positional
 * strings: indices 1 to 12 as floats, with 7 and 8 each setting both a skew bound and a truss
 * angle bound, and index 13 as the ReduceDepth flag optionally followed by '+'-separated element
 * type names. DataEquals compares every field declared here, with the element type arrays compared
 * position by position.
 */
using LormeNix.ConnectionDesign.Objects;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LormeNix.ConnectionDesign.Data
{
	public class HangerDimensionCondition : HangerCondition
	{
		private float _minDepth;
		private float _maxDepth;
		private float _minThickness;
		private float _maxThickness;
		private float _minSlope;
		private float _maxSlope;
		private float _minSkew = float.MinValue;
		private float _maxSkew;
		private float _minTrussAngle;
		private float _maxTrussAngle;
		private float _minSpan;
		private float _maxSpan;
		private float _minGauge;
		private float _maxGauge;
		private bool _reduceDepth;
		/// <summary>
		/// Starts as an empty array rather than null. The parameter constructor stores it sorted,
		/// so the positional comparison in AreSame does not depend on the order the names were
		/// written.
		/// </summary>
		private ElementType[] _invalidElementTypes;

		public float MinDepth
		{
			get
			{
				return _minDepth;
			}
			set
			{
				_minDepth = value;
			}
		}

		public float MaxDepth
		{
			get
			{
				return _maxDepth;
			}
			set
			{
				_maxDepth = value;
			}
		}

		public float MinThickness
		{
			get
			{
				return _minThickness;
			}
			set
			{
				_minThickness = value;
			}
		}

		public float MaxThickness
		{
			get
			{
				return _maxThickness;
			}
			set
			{
				_maxThickness = value;
			}
		}

		public float MinSlope
		{
			get
			{
				return _minSlope;
			}
			set
			{
				_minSlope = value;
			}
		}

		public float MaxSlope
		{
			get
			{
				return _maxSlope;
			}
			set
			{
				_maxSlope = value;
			}
		}

		public float MinSkew
		{
			get
			{
				return _minSkew;
			}
			set
			{
				_minSkew = value;
			}
		}

		public float MaxSkew
		{
			get
			{
				return _maxSkew;
			}
			set
			{
				_maxSkew = value;
			}
		}

		public float MinTrussAngle
		{
			get
			{
				return _minTrussAngle;
			}
			set
			{
				_minTrussAngle = value;
			}
		}

		public float MaxTrussAngle
		{
			get
			{
				return _maxTrussAngle;
			}
			set
			{
				_maxTrussAngle = value;
			}
		}

		public float MinSpan
		{
			get
			{
				return _minSpan;
			}
			set
			{
				_minSpan = value;
			}
		}

		public float MaxSpan
		{
			get
			{
				return _maxSpan;
			}
			set
			{
				_maxSpan = value;
			}
		}

		public float MinGauge
		{
			get
			{
				return _minGauge;
			}
			set
			{
				_minGauge = value;
			}
		}

		public float MaxGauge
		{
			get
			{
				return _maxGauge;
			}
			set
			{
				_maxGauge = value;
			}
		}

		public bool ReduceDepth
		{
			get
			{
				return _reduceDepth;
			}
			set
			{
				_reduceDepth = value;
			}
		}

		public ElementType[] InvalidElementTypes
		{
			get
			{
				return _invalidElementTypes;
			}
			set
			{
				_invalidElementTypes = value;
			}
		}

		public HangerDimensionCondition()
		{
			ConditionType = HangerConditionType.Dimension;
			// The default Name is the enum member's text; the named constructors overwrite it.
			Name = HangerConditionType.Dimension.ToString();
			_minDepth = 0.0f;
			_maxDepth = float.MaxValue;
			_minThickness = 0.0f;
			_maxThickness = float.MaxValue;
			_minSlope = float.MinValue;
			_maxSlope = float.MaxValue;
			_minSkew = float.MinValue;
			_maxSkew = float.MaxValue;
			_minTrussAngle = float.MinValue;
			_maxTrussAngle = float.MaxValue;
			_minSpan = 0.0f;
			_maxSpan = float.MaxValue;
			_minGauge = 0.0f;
			_maxGauge = float.MaxValue;
			_reduceDepth = false;
			_invalidElementTypes = new ElementType[0];
		}

		internal HangerDimensionCondition(HangerConditionUsageType hangerConditionUsageType) : this()
		{
			this.ConditionUsageType = hangerConditionUsageType;
		}

		internal HangerDimensionCondition(string name, HangerConditionUsageType hangerConditionUsageType)
			: this(hangerConditionUsageType)
		{
			this.Name = name;
		}

		/// <summary>
		/// Every numeric slot is optional, and a missing or unparsable entry keeps its default. For
		/// example, {"n", "2.5", "", "1,000"} sets MinDepth to 2.5, keeps MaxDepth at
		/// float.MaxValue and sets MinThickness to 1000, because AllowThousands accepts the comma
		/// as a group separator.
		/// </summary>
		internal HangerDimensionCondition(string name, HangerConditionUsageType hangerConditionUsageType, string[] parameters)
			: this(name, hangerConditionUsageType)
		{
			if (parameters == null)
			{
				throw new ArgumentNullException("parameters");
			}

			ConditionType = HangerConditionType.Dimension;
			Name = name;
			float value;
			// Numbers are parsed with the invariant culture, so a dot is always the decimal
			// separator.
			if (parameters.Length > 1 && float.TryParse(parameters[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
			{
				MinDepth = value;
			}

			if (parameters.Length > 2 && float.TryParse(parameters[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
			{
				MaxDepth = value;
			}

			if (parameters.Length > 3 && float.TryParse(parameters[3], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
			{
				MinThickness = value;
			}

			if (parameters.Length > 4 && float.TryParse(parameters[4], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
			{
				MaxThickness = value;
			}

			if (parameters.Length > 5 && float.TryParse(parameters[5], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
			{
				MinSlope = value;
			}

			if (parameters.Length > 6 && float.TryParse(parameters[6], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
			{
				MaxSlope = value;
			}

			if (parameters.Length > 7 && float.TryParse(parameters[7], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
			{
				// One value fills two bounds: "-30" at index 7 sets both MinSkew and MinTrussAngle
				// to -30.
				MinSkew = value;
				MinTrussAngle = value;
			}

			if (parameters.Length > 8 && float.TryParse(parameters[8], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
			{
				MaxSkew = value;
				MaxTrussAngle = value;
			}

			if (parameters.Length > 9 && float.TryParse(parameters[9], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
			{
				MinSpan = value;
			}

			if (parameters.Length > 10 && float.TryParse(parameters[10], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
			{
				MaxSpan = value;
			}

			if (parameters.Length > 11 && float.TryParse(parameters[11], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
			{
				MinGauge = value;
			}

			if (parameters.Length > 12 && float.TryParse(parameters[12], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
			{
				MaxGauge = value;
			}

			if (parameters.Length > 13 && !string.IsNullOrEmpty(parameters[13].Trim()))
			{
				string reduceDepthParameter = parameters[13].Trim().ToLower();
				// The match is a lowercase prefix test, so "TRUE", "Yes" or "1+…" turn ReduceDepth
				// on. Anything else, such as "no" or "0", leaves it false and skips reading
				// element names.
				if (reduceDepthParameter.StartsWith("yes") || reduceDepthParameter.StartsWith("1") || reduceDepthParameter.StartsWith("true"))
				{
					this.ReduceDepth = true;

					// Splitting happens after lowercasing. The first piece is the flag word and
					// the rest are element type names.
					string[] reduceDepthParameterStrings = reduceDepthParameter.Split('+');
					if (reduceDepthParameterStrings.Length > 1)
					{
						ElementType[] elementTypes = (ElementType[])Enum.GetValues(typeof(ElementType));
						List<ElementType> invalidElementTypes = new List<ElementType>();
						for (int ind = 1; ind < reduceDepthParameterStrings.Length; ++ind)
						{
							string typeString = reduceDepthParameterStrings[ind].Trim().ToLower();
							if (typeString.Length > 0)
							{
								foreach (ElementType elementType in elementTypes)
								{
									// Names are compared case-insensitively. An unknown name is
									// ignored without any message, and a repeated name is added
									// only once.
									if (elementType.ToString().ToLower() == typeString)
									{
										if (invalidElementTypes.Contains(elementType))
										{
											break;
										}
										invalidElementTypes.Add(elementType);
										break;
									}
								}
							}
						}
						if (invalidElementTypes.Count > 0)
						{
							// Sorting orders by the enum's underlying value, so the names in any
							// order produce the same array.
							invalidElementTypes.Sort();
							this.InvalidElementTypes = invalidElementTypes.ToArray();
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns false when either sequence is null or the counts differ. Otherwise the elements
		/// must match at every index; for example, {A, B} against {B, A} is false. The loop keeps
		/// running after a mismatch, but the result stays false.
		/// </summary>
		private bool AreSame(IEnumerable<ElementType> types1, IEnumerable<ElementType> types2)
		{
			bool areSame = false;
			if (types1 != null && types2 != null && types1.Count() == types2.Count())
			{
				areSame = true;
				for (int ind = 0, count = types1.Count(); ind < count; ++ind)
				{
					if (types1.ElementAt(ind) != types2.ElementAt(ind))
					{
						areSame = false;
					}
				}
			}
			return areSame;
		}

		/// <summary>
		/// Name and ConditionUsageType are not compared; two conditions with different names but
		/// equal ranges count as equal.
		/// </summary>
		public override bool DataEquals(object obj)
		{
			if (this == null || obj == null)
			{
				return false;
			}

			if (GetType() != obj.GetType())
			{
				return false;
			}

			HangerDimensionCondition objCompared = (HangerDimensionCondition)obj;

			if (!this.MinDepth.Equals(objCompared.MinDepth)) return false;
			if (!this.MaxDepth.Equals(objCompared.MaxDepth)) return false;
			if (!this.MinThickness.Equals(objCompared.MinThickness)) return false;
			if (!this.MaxThickness.Equals(objCompared.MaxThickness)) return false;
			if (!this.MinSlope.Equals(objCompared.MinSlope)) return false;
			if (!this.MaxSlope.Equals(objCompared.MaxSlope)) return false;
			if (!this.MinSkew.Equals(objCompared.MinSkew)) return false;
			if (!this.MinTrussAngle.Equals(objCompared.MinTrussAngle)) return false;
			if (!this.MaxSkew.Equals(objCompared.MaxSkew)) return false;
			if (!this.MaxTrussAngle.Equals(objCompared.MaxTrussAngle)) return false;
			if (!this.MinSpan.Equals(objCompared.MinSpan)) return false;
			if (!this.MaxSpan.Equals(objCompared.MaxSpan)) return false;
			if (!this.MinGauge.Equals(objCompared.MinGauge)) return false;
			if (!this.MaxGauge.Equals(objCompared.MaxGauge)) return false;
			if (!(this.ReduceDepth == objCompared.ReduceDepth)) return false;
			if (!(AreSame(this.InvalidElementTypes, objCompared.InvalidElementTypes))) return false;

			return true;
		}
	}
}
