using System;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class TimberGroupCell : IComparable<TimberGroupCell>, IComparable
	{
		private readonly string _name;
		private readonly bool _inInventory;
		private readonly SpecialNameComparer.SortData _sortData;
		private readonly string _species;
		private readonly SizeCell _size;
		private readonly GradeCell _grade;
		private readonly string _condition;
		private readonly string _treatment;
		private readonly string _groupingName;

		public string Text { get { return _name; } }

		public TimberGroupCell(bool inInventory, string name, SpecialNameComparer.SortData sortData, string species, SizeCell size, GradeCell grade, string condition, string treatment)
		{
			if (name == null) throw new ArgumentNullException("name");
			if (sortData == null) throw new ArgumentNullException("sortData");
			if (species == null) throw new ArgumentNullException("species");
			if (size == null) throw new ArgumentNullException("size");
			if (grade == null) throw new ArgumentNullException("grade");
			if (condition == null) throw new ArgumentNullException("condition");
			if (treatment == null) throw new ArgumentNullException("treatment");
			_inInventory = inInventory;
			_name = name;
			_sortData = sortData;
			_species = species;
			_size = size;
			_grade = grade;
			_condition = condition;
			_treatment = treatment;
			_groupingName = RemoveConditionAndTreatmentFromName();
		}

		private string RemoveConditionAndTreatmentFromName()
		{
			// Note: When a donor report has the Group By option selected, this grouping name is used for the annotation, which then appears on the factory reports.
			// To limit the risk of chaning behavior that cannot be tested completely, this method does not use TimberGroupSerializer.SliceTimberGroupName.  The main difference is
			// where the input uses and trims spaces which comes to this application as "EDI " or "NCC " strings.  This method must also deal with the inconsistency that sometimes
			// condition and treatment are separated with spaces and sometimes they are not.
			string condition = " " + _condition.Trim();
			string treatment = " " + _treatment.Trim();
			// Treatment is stripped both before and after condition, so either order is removed.
			// Example: "Pine 2x4 #2 Wet Kiln" with condition "Wet" and treatment "Kiln" becomes
			// "Pine 2x4 #2". An empty condition gives a suffix of " ", which never matches the
			// trimmed name.
			string name = RemoveSuffixFromName(RemoveSuffixFromName(RemoveSuffixFromName(_name.Trim(), treatment), condition), treatment);
			return name;
		}

		private string RemoveSuffixFromName(string name, string suffix)
		{
			// The match ignores case, and a name without the suffix comes back unchanged.
			if (!name.EndsWith(suffix, StringComparison.InvariantCultureIgnoreCase))
			{
				return name;
			}
			string slice = name.Substring(0, (name.Length - suffix.Length)).Trim();
			return slice;
		}

		public override string ToString()
		{
			return _groupingName;
		}

		public override int GetHashCode()
		{
			// Condition and treatment are hashed only for inventory items, in line with CompareTo,
			// which compares them only then.
			int result = (_species.GetHashCode() ^ _size.GetHashCode() ^ _grade.GetHashCode());
			if (_inInventory)
			{
				result = result ^ _condition.GetHashCode() ^ _treatment.GetHashCode();
			}
			return result;
		}

		public override bool Equals(object obj)
		{
			// Checking the type prevents crashes when searching all columns when there are filters and group by and using the special TimberGradeSizeComparer.  That comparer
			// can return zero when the greg strings differ and does return zero when the Name values differ but the GROUP BY prevents other false positives.
			TimberGroupCell other = obj as TimberGroupCell;
			if (other == null)
			{
				return false;
			}
			// Equality follows the ordering, so it has the same inventory-dependent rules as
			// CompareTo.
			return (CompareTo(other) == 0);
		}

		public static bool operator ==(TimberGroupCell a, TimberGroupCell b)
		{
			// If both are null, or both are same instance, return true.
			if (ReferenceEquals(a, b))
			{
				return true;
			}

			// If one is null, but not both, return false.
			if (((object)a == null) || ((object)b == null))
			{
				return false;
			}
			return a.Equals(b);
		}

		public static bool operator !=(TimberGroupCell a, TimberGroupCell b)
		{
			return !(a == b);
		}

		public int CompareTo(TimberGroupCell other)
		{
			// Inventory items always sort before items that are not in inventory.
			if (_inInventory != other._inInventory)
			{
				return (_inInventory ? -1 : 1);
			}
			int speciesResult = _species.CompareTo(other._species);
			if (speciesResult != 0)
			{
				return speciesResult;
			}
			// Size order comes from the sort data, not from the size cell's text.
			int sizeResult = SpecialNameComparer.CompareSize(_sortData, other._sortData);
			if (sizeResult != 0)
			{
				return sizeResult;
			}
			int gradeResult = _grade.CompareTo(other._grade);
			if (gradeResult != 0)
			{
				return gradeResult;
			}
			// Items not in inventory that differ only in condition or treatment compare as equal.
			if (_inInventory)
			{
				int conditionResult = _condition.CompareTo(other._condition);
				if (conditionResult != 0)
				{
					return conditionResult;
				}
				int treatmentResult = _treatment.CompareTo(other._treatment);
				if (treatmentResult != 0)
				{
					return treatmentResult;
				}
			}
			return 0;
		}

		public int CompareTo(object obj)
		{
			TimberGroupCell other = obj as TimberGroupCell;
			if (other == null)
			{
				// A null or a value of another type sorts ahead of every cell.
				return 1;
			}
			return CompareTo(other);
		}
	}
}
