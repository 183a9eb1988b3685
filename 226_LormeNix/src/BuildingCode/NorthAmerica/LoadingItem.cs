/*
 * Pairs a description string with a typed value, both settable after construction.
 */
namespace LormeNix.BuildingCode.NorthAmerica
{
    public class LoadingItem<T>
    {
        public string Description { get; set; }

        public T Value { get; set; }

        public LoadingItem(string description, T value)
        {
            this.Description = description;
            this.Value = value;
        }
    }
}
