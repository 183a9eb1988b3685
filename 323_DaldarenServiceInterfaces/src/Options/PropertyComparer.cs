using System;
using System.Collections;
using System.Collections.Generic;
using LormeNix.BuildingCode;
using LormeNix.DisplayProperties;
using LormeNix.Geometry.Objects;
using LormeNix.ModeledTruss.Enums;
using Daldaren.Materials;
using Daldaren.Reflection;

namespace Daldaren.ServiceInterfaces.Options
{
	/// <summary>
	/// This class is used to determine whether two properties are equal.
	/// PropertiesBase it is used to compare first by ID and then deep compares all of its items.
	/// If you ever need to compare two objects for equality, this is a good class to use
	/// instead of a normal Object.Equals type of comparison.
	/// This class is very helpful when trying to compare IEntity Objects (IWall,
	/// ILiveLoad etc...) because a normal Object.Equals will return fals most of the time with IEntity objects.
	/// </summary>
	public class PropertyComparer
	{
		/// <summary>
		/// Nesting counters; while either is above zero, mismatches are not recorded as field
		/// differences.
		/// </summary>
		private int           listDepth;
		private int           objDepth;

		private List<FieldComparison> differences = new List<FieldComparison>();
		/// <summary>
		/// Holds every PropertiesBase visited during the current Compare call. A repeat counts as
		/// equal only when it is paired with the same updated object, which stops endless
		/// recursion on cycles.
		/// </summary>
		private List<object>   comparedProperties = new List<object>();
		private List<object>   comparedUpdated = new List<object>();
		/// <summary>
		/// Names of the nested PropertiesBase fields currently being walked, used to build dotted
		/// names.
		/// </summary>
		private List<string> hierarchy = new List<string>();

		/// <summary>
		/// Constructor
		/// </summary>
		public PropertyComparer()
		{
		}

		/// <summary>
		/// All of the property values that differ between the baseline
		/// and updated objects are in this dictionary.  It will have an
		/// entry for both the entity identifier of the option and
		/// each property value that is different.
		/// </summary>
		public List<FieldComparison> FieldDifferences
		{
		    get { return differences; }
		}


		/// <summary>
		/// This contains a list of each object that was compared.  It
		/// can be used to debug why comparison states it finds identical
		/// when derived values are different.
		/// </summary>
		public List<object> ComparedProperties
		{
		    get { return comparedProperties;}
		}

		/// <summary>
		/// Compares two PropertiesBase to determine if updated is different
		/// and compatible with the baseline.
		/// </summary>
		/// <param name="baseline"></param>
		/// <param name="updated"></param>
		/// <returns></returns>
		public bool Compare(PropertiesBase baseline, PropertiesBase updated)
		{
			// Results from a previous call are dropped, so each call reports only its own
			// differences.
			FieldDifferences.Clear();
			ComparedProperties.Clear();
			comparedUpdated.Clear();
			return CompareObject(baseline, updated);
		}

		private bool CompareObject(object baseline, object updated)
		{
			if (baseline == null && updated == null)
			{
			    return true;
			}

			if (baseline == null || updated == null)
			{
				return false;
			}

			// Make sure that the types are the same for each object.
			Type t1 = baseline.GetType();
			Type t2 = updated.GetType();
			// Types must match exactly, so a derived instance never equals a base instance with
			// the same fields.
			if (t1 != t2)
			{
			    return false;
			}

			// Both are value types check to see if they are the the same reference.
			if (!t1.IsValueType && baseline == updated)
			{
				return true;
			}

			// No need to evaluate PropertiesBase options twice.
			if (baseline is PropertiesBase)
			{
				if (AlreadyCompared(baseline, updated))
				{
					return true;
				}
				comparedProperties.Add(baseline);
				comparedUpdated.Add(updated);
			}

			// Branch order matters: float and double are also primitive, so they must reach the
			// tolerance test before the simple-type test.
			Boolean obRtnValue = true;

			// Handle floating point super special.
			if (IsFloatingPointType(t1))
			{
				obRtnValue = CheckFloatingPointEquality(baseline, updated);
			}
			else if (IsSimpleType(t1))
			{
				obRtnValue = CheckSimpleTypeEquality(baseline, updated);
			}
			else if (baseline is MaterialSelectionBase)
			{
				obRtnValue = CheckMaterialEquality(baseline, updated);
			}
			else if (baseline is EntityBase)
			{
				obRtnValue = CheckEntityEquality(baseline, updated);
			}
			else if (baseline is PropertiesBase && updated is PropertiesBase)
			{
				obRtnValue = CheckPropertyBaseEquality(baseline, updated);
			}
			else if (baseline is IDictionary)
			{
				// The counters must be restored after each call, or later top-level differences
				// would go unrecorded.
				listDepth++;
				obRtnValue = CompareIDictionary(baseline, updated);
				listDepth--;
			}
			else if (baseline is IList)
			{
				listDepth++;
				obRtnValue = CompareIList(baseline, updated);
				listDepth--;
			}
			else
			{
				objDepth++;
				obRtnValue = CheckObjectEquality(baseline, updated);
				objDepth--;
			}

			return obRtnValue;
		}

		private bool AlreadyCompared(object baseline, object updated)
		{
			for (int i = 0; i < comparedProperties.Count && i < comparedUpdated.Count; i++)
			{
				if (Equals(comparedProperties[i], baseline) && ReferenceEquals(comparedUpdated[i], updated))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Tests if a type is a floating point type.
		/// </summary>
		/// <param name="t"> Type to test</param>
		/// <returns> True if the type is a floating point type.</returns>
		private bool IsFloatingPointType(Type t)
		{
			return t == typeof(float) || t == typeof(double);
		}

		/// <summary>
		/// Tests if a type is a simple type.
		/// </summary>
		/// <param name="t">Type to test</param>
		/// <returns>True if the type is a simple type</returns>
		private bool IsSimpleType(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Guid);
		}

		/// <summary>
		/// Performs a complex comparison of two objects assumed to be floating point
		/// values.
		/// </summary>
		/// <param name="baseline">The baseline floating point object</param>
		/// <param name="updated">The updated floating point object</param>
		/// <returns>True if two floats are equalish</returns>
		private bool CheckFloatingPointEquality(object baseline, object updated)
		{
			double base64 = Convert.ToDouble(baseline);
			double cmp64 = Convert.ToDouble(updated);
			// The tolerance is 1e-5 after widening to double. 1.000001 and 1.000009 differ by
			// 0.000008 and count as equal; 1.0 and 1.00002 do not.
			return Math.Abs(base64 - cmp64) < 0.00001f;
		}

		/// <summary>
		/// Performs a basic Object.Equals call to compare the baseline to updated.
		/// </summary>
		/// <param name="baseline"></param>
		/// <param name="updated"></param>
		/// <returns> True if Baseline.Equals(updated) returns true</returns>
		private bool CheckSimpleTypeEquality(object baseline, object updated)
		{
			// Guid and string compare by value here, not by reference.
			return baseline.Equals(updated);
		}

		/// <summary>
		/// Performs a special comparison of two material objects to determine if they
		/// are the same by using the SameContents method.
		/// </summary>
		/// <param name="baseline">Material option</param>
		/// <param name="updated">Material option</param>
		/// <returns> True if both materials are the same.</returns>
		private bool CheckMaterialEquality(object baseline, object updated)
		{
			MaterialSelectionBase first = baseline as MaterialSelectionBase;
			MaterialSelectionBase second = updated as MaterialSelectionBase;
			
			// Decided entirely by SameContents on the baseline material.
			return first.SameContents(second);
		}

		/// <summary>
		/// Performs an equality call on both entities to determine whether both are the
		/// same object or carry the same identifier.
		/// </summary>
		/// <param name="baseline">Baseline entity to check</param>
		/// <param name="updated">Updated entity to check with</param>
		/// <returns> True when the objects are the same.</returns>
		private bool CheckEntityEquality(object baseline, object updated)
		{
			EntityBase first = baseline as EntityBase;
			EntityBase second = updated as EntityBase;

			return ReferenceEquals(first, second) || first.ID == second.ID;
		}
		
		/// <summary>
		/// helper function to compare two IList's
		/// </summary>
		/// <param name="object1"></param>
		/// <param name="object2"></param>
		/// <returns></returns>
		private bool CompareIList(object object1, object object2)
		{
			IList list1 = object1 as IList;
			IList list2 = object2 as IList;

			// make sure they are both the same length
			if (list1.Count != list2.Count)
			{
				return false;
			}

			// Counts are already equal, so both enumerators end together and items are compared in
			// position order.
			IEnumerator enumerator1 = list1.GetEnumerator();
			IEnumerator enumerator2 = list2.GetEnumerator();

			// loop through each one and compare
			while (enumerator1.MoveNext() && enumerator2.MoveNext())
			{
				if (!CompareObject(enumerator1.Current, enumerator2.Current))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// helper function to compare two IDictionaryList's
		/// </summary>
		/// <param name="object1"></param>
		/// <param name="object2"></param>
		/// <returns></returns>
		private bool CompareIDictionary(object object1, object object2)
		{
			IDictionary dict1 = object1 as IDictionary;
			IDictionary dict2 = object2 as IDictionary;

			// Needs equal counts and a match for every key in the first dictionary. Each key is
			// found by a linear search through the second, using the same comparison as the
			// values.
			if (dict1.Count != dict2.Count)
			{
				return false;
			}

			foreach (object key in dict1.Keys)
			{
				bool foundMatchingKey = false;
				
				foreach (object otherKey in dict2.Keys)
				{
					// compare entry by entry, no deep comparison for keys
					if (CompareObject(key, otherKey))
					{
						foundMatchingKey = true;
						// found a matching entry, compare the values
						if (!CompareObject(dict1[key], dict2[otherKey]))
						{
							// there is a mismatch, don't bother continuing
							return false;
						}
						// Only the first matching key in the second dictionary is used.
						break;
					}
				}

				// if we couldn't find a matching entry, fail out
				if (!foundMatchingKey)
				{
					return false;
				}
			}
			// they match our requirements
			return true;
		}
		
		/// <summary>
		/// helper function to compare the PropertiesBase
		/// </summary>
		/// <param name="baseline"></param>
		/// <param name="updated"></param>
		/// <returns></returns>
		private bool CheckPropertyBaseEquality(object baseline, object updated)
		{
			// Unlike CheckObjectEquality, this keeps going after a mismatch so that every
			// differing field is recorded.
			bool isEqual = true;
			
            foreach (System.Reflection.MemberInfo t1MemInfo in Reflector.GetSerializedMembers(baseline.GetType()))
            {
                System.Reflection.FieldInfo fieldInfo1 = t1MemInfo as System.Reflection.FieldInfo;

				OptionPropertyComparisonAttribute opca = Attribute.GetCustomAttribute(fieldInfo1, typeof(OptionPropertyComparisonAttribute)) as OptionPropertyComparisonAttribute;

				// Fields without the attribute are compared; fields with it are compared only when
				// UseForOptionPropertyComparison is true.
				if (opca == null || opca.UseForOptionPropertyComparison)
				{
					if (fieldInfo1 != null)
					{
						object o1 = fieldInfo1.GetValue(baseline);
						object o2 = fieldInfo1.GetValue(updated);

						string[] separator = fieldInfo1.Name.Split('+');
						// Only the part after the last '+' is kept, so "Outer+Width" is reported
						// as "Width".
						string name = separator[separator.Length - 1];

                        // if this is a nested property, add it to the hierarchy
						bool isNested = o1 is IPropertiesBase;
						if (isNested)
						{
							hierarchy.Add(name);
						}
                       
						if (!CompareObject(o1, o2))
						{
							// A nested PropertiesBase field is not recorded itself, because its
							// own differing fields are recorded under a dotted name. A field
							// holding a list or plain object is recorded as a whole, since the
							// depth counters are back to zero when control returns here.
							if (!isNested && !EmbeddedInListOrObject)
							{
                                string builtName = BuildNestedName(name);
								differences.Add(new FieldComparison(builtName, o1, o2));
							}
							isEqual = false;
						}

						// remove from the hierarchy
						if (isNested)
						{
							// Must pop what was pushed above, or later names would keep a stale
							// prefix.
							hierarchy.RemoveAt(hierarchy.Count - 1);
						}
					}
				}
			}
			return isEqual;
		}

		/// <summary>
		/// helper function to compare the PropertiesBase
		/// </summary>
		/// <param name="baseline"></param>
		/// <param name="updated"></param>
		/// <returns></returns>
		private bool CheckObjectEquality(object baseline, object updated)
		{
			// Stops at the first differing field and records nothing, because the object depth
			// counter is raised during this walk.
			foreach (System.Reflection.MemberInfo t1MemInfo in Reflector.GetSerializedMembers(baseline.GetType()))
			{
                System.Reflection.FieldInfo fieldInfo1 = t1MemInfo as System.Reflection.FieldInfo;
				if (fieldInfo1 != null)
				{
					object o1 = fieldInfo1.GetValue(baseline);
					object o2 = fieldInfo1.GetValue(updated);

					if (!CompareObject(o1, o2))
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Example: hierarchy "Loads", "Roof" and property "Dead" give "Loads.Roof.Dead".
		/// </summary>
		private string BuildNestedName(string propName)
		{
            var sb = new System.Text.StringBuilder();
			foreach (string name in hierarchy)
			{
				sb.Append(name + ".");
			}
			sb.Append(propName);
			return sb.ToString();
		}

		private bool EmbeddedInListOrObject
		{
			get { return listDepth > 0 || objDepth > 0; }
		}
	}
}
