/*
 * Pairs a category value of any type with an integer tally. The interface sees both values
 * read-only, while the public properties can read and write them; both paths use the same two
 * fields.
 */
using System;
using LormeNix.Integration.FramingModel;

namespace LormeNix.Integration.FramingModel
{
  [Serializable]
  public class CategorizedCount<T> : ICategorizedCount<T>
  {
    private T _category;

    private int _count;

    T ICategorizedCount<T>.Category
    {
      get { return _category; }
    }

    int ICategorizedCount<T>.Count
    {
      get { return _count; }
    }

    public T Category
    {
      get { return _category; }
      set { _category = value; }
    }
    public int Count
    {
      get { return _count; }
      set { _count = value; }
    }

    public override string ToString()
    {
      // The result is the category, an equals sign, then the count: category 24 with count 5 gives
      // "24 = 5".
      return _category.ToString() + " = " + _count.ToString();
    }
  }
}
