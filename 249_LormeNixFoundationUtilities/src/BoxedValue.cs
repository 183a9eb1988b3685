namespace LormeNix.Foundation.Utilities
{
    /// <summary>
    /// A value held by reference, so that it can be changed in place where it stands inside an
    /// immutable holder such as a tuple (the older materials API, part 079, counts in it).
    /// </summary>
    public class BoxedValue<T>
    {
        public BoxedValue()
        {
        }

        public BoxedValue(T value)
        {
            Value = value;
        }

        public T Value { get; set; }
    }
}
