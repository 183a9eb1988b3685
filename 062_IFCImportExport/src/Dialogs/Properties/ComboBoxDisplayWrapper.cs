/*
 * Pairs a display name with any value, so a combo box shows the name through ToString while
 * equality and hashing depend on the name alone.
 */
namespace IFCImportExport.Dialogs.Properties
{
    public class ComboBoxDisplayWrapper<T>
    {
        public ComboBoxDisplayWrapper(string name, T obj)
        {
            Name = name;
            WrappedObject = obj;
        }

        /// <summary>
        /// An entry that wraps nothing, such as "no property export".
        /// </summary>
        public ComboBoxDisplayWrapper(string name) : this(name, default(T))
        {
        }

        public string Name { get; }
        public T WrappedObject { get; }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Two wrappers match only when both are ComboBoxDisplayWrapper&lt;T&gt; and their names
        /// are equal by ordinal comparison. The wrapped values are ignored, so entries with
        /// different objects but the same name count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var type = obj as ComboBoxDisplayWrapper<T>;
            return type != null && string.Equals(Name, type.Name);
        }

        public override int GetHashCode()
        {
            return 539060726 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(Name);

        }
    }
}
