using System;
using System.Collections.Generic;

using System.Text;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.DataContext
{
	public class DataTraversalPath : ICloneable
	{
		static public readonly DataTraversalPath EmptyPath = new DataTraversalPath();

		/// <summary>
		/// EmptyPath is a shared static instance, so SetPath on it changes it for every user.
		/// </summary>
		public DataTraversalPath()
		{
			_path = new List<TypeAssociation>();
		}

		public int Weight
		{
			get
			{
				return _weight;
			}
			set
			{
				_weight = value;
			}
		}

		/// <summary>
		/// Counts types, not links: a path A=&gt;B=&gt;C holds two associations and has length 3.
		/// </summary>
		public int Length
		{
			get
			{
				return _path.Count + 1;
			}
		}

		/// <summary>
		/// Sets the data context types describing this path. types[0] will not be strongly associated
		/// with the contexts that are to the right in the list.
		/// </summary>
		/// <param name="types">A list of types that were traversed to get here.</param>
		public void SetPath(DataContextType[] types)
		{
			if (types == null || types.Length < 2)
			{
				throw new ArgumentOutOfRangeException(EngineResourceHelper.GetResourceString("DataTraversalPath_InvalidSuppliedTypes"));
			}

			_path.Clear();
			for (int i = 1; i < types.Length; i++)
			{
				_path.Add(new TypeAssociation(types[i-1], types[i]));
			}
		}

		public bool Contains(DataContextType type)
		{
			return (IndexOf(type) != -1);
		}

		/// <summary>
		/// With path A=&gt;B=&gt;C, indexes are A=0, B=1 and C=2, which is one past the last link;
		/// the end index is pulled back to the last link so that the range stays inside the list.
		/// </summary>
		public List<TypeAssociation> GetAssociationsFromAToB(DataContextType typeA, DataContextType typeB)
		{
			List<TypeAssociation> result = new List<TypeAssociation>();

			int indexA = IndexOf(typeA);
			int indexB = IndexOf(typeB);
			if (indexA >= 0 && indexB >= 0 && indexA != indexB)
			{
				// Is B earlier in the list than A? If so our list must be backward - no association here.
				if (indexA > indexB)
				{
					return result;
				}

				// If indexB is one past the end then we came in by the end association, so strongly associate
				// the last association with A.
				if (indexB == (_path.Count))
				{
					indexB = _path.Count - 1;
				}
				for (int i = indexA; i <= indexB; i++)
				{
					result.Add(_path[i]);
				}

				// If we are at an end association, take the association that is closest to A.
				if (result.Count > 1)
				{
					if (result[0].End2 == typeA || result[0].End2 == typeA)
					{
						result.RemoveAt(0);
					}
					else if (result[result.Count - 1].End1 == typeA || result[result.Count - 1].End1 == typeB)
					{
						result.RemoveAt(result.Count - 1);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Needs at least one association; on an empty path the index is -1 and the lookup throws.
		/// </summary>
		public List<TypeAssociation> GetAssociationsFromTypeToEnd(DataContextType partType)
		{
			return GetAssociationsFromAToB(partType, _path[_path.Count - 1].End2);
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (TypeAssociation type in _path)
			{
				if (sb.Length == 0)
				{
					sb.Append(type.End1.ToString());
					sb.Append("=>");
					sb.Append(type.End2.ToString());
				}
				else
				{
					sb.Append("=>");
					sb.Append(type.End2.ToString());
				}
			}
			return sb.ToString();
		}

		#region ICloneable Members

		public object Clone()
		{
			DataTraversalPath result = new DataTraversalPath();

			// Copies the list so that changing the clone's path leaves this one alone; the
			// associations themselves are shared.
			result._path = new List<TypeAssociation>(_path);
			result._weight = _weight;
			return result;
		}

		#endregion

		/// <summary>
		/// Returns the link that starts at the type, or Count for the final end type, so a type
		/// that appears twice is found at its first place.
		/// </summary>
		private int IndexOf(DataContextType type)
		{
			if (_path.Count == 0)
			{
				return -1;
			}

			for (int i = 0; i < _path.Count; i += 1)
			{
				if (_path[i].End1 == type)
				{
					return i;
				}
			}
			if (_path[_path.Count - 1].End2 == type)
			{
				return _path.Count;
			}
			return -1;
		}

		private List<TypeAssociation> _path;

		private int _weight;
	}
}
