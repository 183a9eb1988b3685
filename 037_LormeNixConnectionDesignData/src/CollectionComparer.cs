using System;
using System.Collections;
using System.Reflection;

namespace LormeNix.ConnectionDesign.Data
{
  /// <summary>
  /// Results follow the order of checks in ListEquals, so reordering the type, collection and
  /// value-type tests changes which comparison a pair gets.
  /// </summary>
  public static class CollectionComparer
  {
    #region Public Methods

    /// <summary>
    /// This will compare two collections for equality. All objects in the first collection will be compared to the items
    ///   in the same positions in the second collection.
    /// </summary>
    /// <param name="list1">The first collection to compare.</param>
    /// <param name="list2">The second collection to compare.</param>
    /// <returns>true if all of the objects in both collections are equal; false if any object in either collection is not equal
    ///   to the corresponding object in the other collection or the collections don't have the same size.</returns>
    /// <seealso cref="PropertyEquals"/>
    public static bool ListEquals(IList list1, IList list2)
    {
      // Two null lists fall through every branch and return false.
      bool retVal = false;

      if (list1 != null && list2 != null)
      {
        if (list1.Count == list2.Count)
        {
          retVal = true;

          // Two empty lists stay true.
          if (list1.Count > 0)
          {
            // The loop stops at the first pair that does not match.
            for (int index = 0; retVal && index < list1.Count; index++)
            {
              object leftObject = list1[index];
              object rightobject = list2[index];

              // A pair where both items are null leaves retVal unchanged, so it counts as a match.
              if (leftObject != null && rightobject != null)
              {
                Type type1 = leftObject.GetType();
                Type type2 = rightobject.GetType();

                // Runtime types must be identical, so a derived instance never matches its base
                // type.
                if (type1 == type2)
                {
                  // The collection test runs before the value-type test, so nested lists are
                  // compared item by item rather than by Equals.
                  if (leftObject is ICollection)
                  {
                    IList list1SubCollection = leftObject as IList;
                    IList list2SubCollection = rightobject as IList;

                    if (list1SubCollection != null && list2SubCollection != null)
                    {
                      retVal = ListEquals(list1SubCollection, list2SubCollection);
                    }
                    else
                    {
                      retVal = Object.Equals(leftObject, rightobject);
                    }
                  }
                  else if (type1.IsValueType || leftObject is string)
                  {
                    retVal = leftObject.Equals(rightobject);
                  }
                  else
                  {
                    // reference type - not a colletion

                    PropertyInfo[] properties = type1.GetProperties();

                    // Only public properties are compared, one level deep, and the first mismatch
                    // stops the loop.
                    if (properties.Length > 0)
                    {
                      foreach (PropertyInfo property in properties)
                      {
                        retVal = PropertyEquals(leftObject, rightobject, property);

                        if (!retVal)
                        {
                          break;
                        }
                      }
                    }
                    else
                    {
                      // A type with no public properties falls back to its own Equals, which for
                      // most classes means reference identity.
                      retVal = Object.Equals(leftObject, rightobject);
                    }
                  }
                }
                else
                {
                  retVal = false;
                }
              }
              else if ((leftObject == null && rightobject != null) || (rightobject == null && leftObject != null))
              {
                retVal = false;
              }
            }
          }
        }
        else
        {
          retVal = false;
        }
      }
      else if ((list1 == null && list2 != null) || (list2 == null && list1 != null))
      {
        retVal = false;
      }

      return retVal;
    }

    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// A property holding an IList recurses into ListEquals; any other value is compared with
    /// Object.Equals, so nested objects are not walked.
    /// </summary>
    private static bool PropertyEquals(Object obj1, Object obj2, PropertyInfo property)
    {
      bool retVal;
      if (property.GetIndexParameters().Length > 0)
      {
        return true;
      }
      object left = property.GetValue(obj1, null);
      object right = property.GetValue(obj2, null);

      if (left is ICollection)
      {
        IList leftProperty = left as IList;
        IList rightProperty = right as IList;

        if (leftProperty != null && rightProperty != null)
        {
          retVal = ListEquals(leftProperty, rightProperty);
        }
        else
        {
          retVal = Object.Equals(left, right);
        }
      }
      else
      {
        retVal = Object.Equals(left, right);
      }

      return retVal;
    }

    #endregion Private Methods
  }
}
