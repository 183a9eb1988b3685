/*
 * Converts truss property values between typed objects and strings, and compares or hashes them
 * loosely. Floats and doubles are matched within a distance tolerance and rounded for hashing;
 * collections are compared element by element, with Point2D elements matched by distance.
 * ConvertFromString parses text according to a PropertyTypes value and falls back to default(T)
 * when parsing fails. ConvertToString picks an overload by runtime type, writes doubles with six
 * decimals and joins lists with commas, so a Point2D list becomes flat x,y pairs.
 */
using LormeNix.Defaults.Interfaces;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Libraries.BusinessEntities;
using LormeNix.TrussBase.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Libraries.BusinessLogic
{
	public static class TrussMetaDataAdapter
	{
		/// <summary>
		/// Generates a hash code for the value
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static int GenerateHashForValue(object value)
		{
			// Null and any type not listed below, such as decimal or char, hash to 0.
			int hash = 0;
			// yes, there are SO MANY TYPES.
			if (value is bool)
				hash = ((bool)value) ? 1 : 0;
			else if (value is byte || value is short || value is int || value is long) // all integer types
				hash = unchecked((int)Convert.ToInt64(value));
			else if (value is double || value is float)
			{
				// The value goes through text into a float and is then rounded, so nearby values
				// hash alike: 2.97 becomes 3 and 2.5 becomes 2.
				float fValue = float.Parse(value.ToString());
				hash = RoundValue(fValue, 0.95f);
			}
			else if (value is Guid || value is DateTime)
				hash = value.ToString().GetHashCode();
			else if (value is string)
				hash = value.GetHashCode();
			else if (value is IEnumerable)
			{
				// This is lame, but the only way to get the count of an IEnumerable object
				hash = 0;
				// The hash is just the element count, so any two collections of the same length
				// collide and SameValues must decide. Strings never reach here because they are
				// handled above.
				foreach (var item in value as IEnumerable)
				{
					++hash;
				}

				// A list of three points therefore hashes to 6.
				if (value is IEnumerable<Point2D>)
					hash *= 2;	// Doubling this for Point2Ds just for argument's sake
			}

			return hash;
		}

		/// <summary>
		/// Rounds the magnitude down unless its fractional part is at least remainderTol, then
		/// restores the sign. For -3.96: val is 3.96 and the remainder .96 is at least .95, so the
		/// result is 4, then -4. For 3.5 the result is 3.
		/// </summary>
		private static int RoundValue(float value, float remainderTol)
		{
			int result;

			float val = Math.Abs(value);
			float remainder = (float)(val - Math.Floor(val));
			if (remainder < remainderTol)
				result = (int)Math.Floor(val);
			else
				result = (int)Math.Ceiling(val);

			if (value < 0)
				result *= -1;

			return result;
		}

		/// <summary>
		/// Evaluates if the 2 values are the same, including special cases for collections
		/// </summary>
		/// <param name="value1"></param>
		/// <param name="value2"></param>
		/// <returns></returns>
		public static bool SameValues(object value1, object value2)
		{
			// SMASH COMPARE! lol :/
			if (value1 == value2)
				return true;
            else if (value1 == null || value2 == null)
                return false;
			else if (value1 is byte || value1 is int || value1 is short || value1 is bool || value1 is long || value1 is Guid || value1 is string || value1 is DateTime)
				return value1.Equals(value2);
			else if (value1 is float || value1 is double)
			{
				double d1 = Convert.ToDouble(value1);
				double d2 = Convert.ToDouble(value2);
				return Tolerance.IsNearEqual(d1, d2, ToleranceDistance);
			}
			else
			{
				// Other kinds need the exact same runtime type, so a List<float> never matches a
				// float[] with the same items.
				if (value1.GetType() != value2.GetType())
				{
					return false;
				}

				if (value1 is IEnumerable)
				{
					// Both sequences are materialized so their counts and indexes can be compared.
					// Order matters, and each element pair recurses through SameValues unless both
					// are Point2D.
					var val1set = new List<object>((value1 as IEnumerable).Cast<object>());
					var val2set = new List<object>((value2 as IEnumerable).Cast<object>());

					if (val1set.Count != val2set.Count)
						return false;

					for (int i = 0; i < val1set.Count; ++i)
					{
						var obj1 = val1set[i];
						var obj2 = val2set[i];
						if (obj1 is Point2D && obj2 is Point2D)
						{
							if (!TrussMetaDataAdapter.SamePoints((Point2D)obj1, (Point2D)obj2))
								return false;
						}
						else if (!TrussMetaDataAdapter.SameValues(obj1, obj2))
							return false;
					}

					return true;
				}
			}

			// A non-collection object of a type not listed above is unequal unless it is the same
			// reference as value2, caught by the first check.
			return false;
		}

		/// <summary>
		/// Determines whether these two points are the same identical point
		/// </summary>
		/// <param name="pt1">Point to check against</param>
		/// <param name="pt2">Point to check</param>
		/// <returns>True if the distance between these two points falls within the specified tolerance, otherwise false.</returns>
		public static bool SamePoints(Point2D pt1, Point2D pt2)
		{
			// Points count as the same when they are no farther apart than ToleranceDistance.
			return (Math.Abs(Point2DUtils.DistanceTo(pt1, pt2)) <= TrussMetaDataAdapter.ToleranceDistance);
		}

		/// <summary>
		/// One seventeenth of Constants.Length.Inch, shared by SamePoints and the float and double
		/// branch of SameValues.
		/// </summary>
		private static double ToleranceDistance = Constants.Length.Inch / 17;

		#region Strings to Values

		/// <summary>
		/// Returns default(T) for null or empty text, a parse failure, or a PropertyTypes value
		/// with no case. T must be the exact type produced, for example long for Long and
		/// List&lt;float&gt; for GenericFloatList, because the unboxing cast at the end sits
		/// outside the try.
		/// </summary>
		public static T ConvertFromString<T>(string stringVal, PropertyTypes propertyType)
		{
			object val = default(T);

			if (!String.IsNullOrEmpty(stringVal))
			{
				try
				{
					switch (propertyType)
					{
						case PropertyTypes.Long:
							{
								val = Convert.ToInt64(stringVal);
								break;
							}
						case PropertyTypes.Double:
							{
								val = Convert.ToDouble(stringVal);
								break;
							}
						case PropertyTypes.GenericFloatList:
							{
								// Empty pieces are skipped, so "1,,2" gives [1, 2]. One unparsable
								// piece makes the whole call return default(T).
								var delimitedParts = stringVal.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
								List<float> output = new List<float>();
								foreach (var val_out in delimitedParts)
								{
									float o = Convert.ToSingle(val_out);
									output.Add(o);
								}
								val = output;
								break;
							}
						case PropertyTypes.GUID:
							{
								val = new Guid(stringVal);
								break;
							}
						case PropertyTypes.Integer:
							{
								val = Convert.ToInt32(stringVal);
								break;
							}
						case PropertyTypes.Short:
							{
								val = Convert.ToInt16(stringVal);
								break;
							}
						case PropertyTypes.Single:
							{
								val = Convert.ToSingle(stringVal);
								break;
							}
						case PropertyTypes.String:
							{
								val = stringVal;
								break;
							}
						case PropertyTypes.Bool:
							{
								val = Convert.ToBoolean(stringVal);
								break;
							}
						case PropertyTypes.DateTime:
							{
								val = Convert.ToDateTime(stringVal);
								break;
							}
					}
				}
				catch (Exception)
				{
					// If there's an exception, just let it return a default value
					val = default(T);
				}
			}
			return (T)val;
		}

		#endregion
		#region Values to Strings

		/// <summary>
		/// Null and unlisted types give an empty string. IEnumerable&lt;double&gt; is not
		/// dispatched here, so a List&lt;double&gt; passed as object also gives an empty string.
		/// </summary>
		public static string ConvertToString(object value)
		{
			string strValue = string.Empty;

			if (value != null)
			{
				if (value is bool)
					strValue = ConvertToString((bool)value);
				else if (value is short)
					strValue = ConvertToString((short)value);
				else if (value is int)
					strValue = ConvertToString((int)value);
				else if (value is long)
					strValue = ConvertToString((long)value);
				else if (value is double)
					strValue = ConvertToString((double)value);
				else if (value is float)
					strValue = ConvertToString((float)value);
				else if (value is Guid)
					strValue = ConvertToString((Guid)value);
				else if (value is IEnumerable<float>)
					strValue = ConvertToString((IEnumerable<float>)value);
				else if (value is IEnumerable<Point2D>)
					strValue = ConvertToString((IEnumerable<Point2D>)value);
				else if (value is string)
					strValue = ConvertToString((string)value);
				else if (value is byte)
					strValue = ConvertToString((byte)value);
				else if (value is DateTime)
					strValue = ConvertToString((DateTime)value);
			}
			return strValue;
		}

		public static string ConvertToString(short s)
		{ return s.ToString(); }

		public static string ConvertToString(byte b)
		{ return b.ToString(); }

		public static string ConvertToString(int i)
		{ return i.ToString(); }

		public static string ConvertToString(bool b)
		{ return b.ToString(); }

		public static string ConvertToString(long l)
		{ return l.ToString(); }

		public static string ConvertToString(double d)
		{
			// Always six decimals in the current culture, for example 1.5 gives "1.500000".
			return string.Format("{0:0.000000}", d);
		}

		public static string ConvertToString(float f)
		{
			// The float is widened first, so 0.1f still prints as 0.100000.
			return ConvertToString((double)f);
		}

		public static string ConvertToString(Guid g)
		{ return g.ToString(); }

		public static string ConvertToString(string s)
		{ return s; }

		public static string ConvertToString(DateTime dT)
		{
			return dT.ToString();
		}

		public static string ConvertToString(IEnumerable<double> doubles)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			ConvertToString(doubles, sb);
			return sb.ToString();
		}

		private static void ConvertToString(IEnumerable<double> doubles, System.Text.StringBuilder sb)
		{
			if (doubles != null)
			{
				IEnumerable<string> strings = doubles.Select(d => ConvertToString(d));
				DelimitStrings(strings, sb);
			}
		}

		public static string ConvertToString(IEnumerable<float> floats)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			ConvertToString(floats, sb);
			return sb.ToString();
		}

		public static string ConvertToString(IEnumerable<Point2D> points)
		{
			string strVal = string.Empty;
			if (points != null)
			{
				// Each point contributes X then Y, so (0,1),(2,3) gives
				// "0.000000,1.000000,2.000000,3.000000".
				IEnumerable<double> doubles = points.SelectMany(p => new double[] { p.X, p.Y });
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				ConvertToString(doubles, sb);
				strVal = sb.ToString();
			}
			return strVal;
		}

		private static void ConvertToString(IEnumerable<float> floats, System.Text.StringBuilder sb)
		{
			if (floats != null)
			{
				IEnumerable<string> strings = floats.Select(f => ConvertToString(f));
				DelimitStrings(strings, sb);
			}
		}

		/// <summary>
		/// Commas go only between items. An empty sequence appends nothing, leaving the builder
		/// unchanged.
		/// </summary>
		private static void DelimitStrings(IEnumerable<string> strings, System.Text.StringBuilder sb)
		{
			bool first = true;
			foreach (string s in strings)
			{
				if (!first)
					sb.Append(",");

				first = false;
				sb.Append(s);
			}
		}
		#endregion
	}
}
