using System;
using System.Globalization;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// The read-only text of one property value of a material, as a display list shows it. Two
    /// presentations of the same kind with the same text are equal, so a set of them holds each
    /// distinct value once (the filter lists rely on this).
    /// </summary>
    public abstract class PropertyPresentation
    {
        /// <summary>
        /// A presentation built empty and then filled with a value of TData.
        /// </summary>
        public interface IPropertyPresentation<TData>
        {
            void Initialize(TData value);
        }

        public abstract string Text { get; }

        public override string ToString() => Text;

        public override bool Equals(object obj) => obj != null && obj.GetType() == GetType() && ((PropertyPresentation)obj).Text == Text;

        public override int GetHashCode() => (Text ?? string.Empty).GetHashCode();

        public sealed class FloatPresentation : PropertyPresentation, IPropertyPresentation<float>
        {
            public float Value { get; private set; }

            public override string Text => Value.ToString(CultureInfo.InvariantCulture);

            public void Initialize(float value) => Value = value;
        }

        public class StringPresentation : PropertyPresentation, IPropertyPresentation<string>
        {
            private string _text = string.Empty;

            public override string Text => _text;

            public void Initialize(string value) => _text = value ?? string.Empty;
        }

        public sealed class SpeciesPresentation : StringPresentation
        {
        }

        public sealed class TreatmentPresentation : StringPresentation
        {
        }

        public sealed class ConditionPresentation : StringPresentation
        {
        }

        public abstract class EnumPresentation : PropertyPresentation
        {
            public abstract Enum Value { get; }

            public override string Text => Value == null ? string.Empty : Value.ToString();
        }

        public sealed class EnumPresentation<T> : EnumPresentation, IPropertyPresentation<T> where T : struct
        {
            private T _value;

            public override Enum Value => (Enum)(object)_value;

            public void Initialize(T value) => _value = value;
        }

        /// <summary>
        /// A yes/no value, kept as its localized text.
        /// </summary>
        public sealed class BooleanPresentation : StringPresentation
        {
            /// <summary>
            /// The localized yes or no for a value.
            /// </summary>
            public static string GetYesNo(bool value) => value ? Resource.Yes : Resource.No;
        }

        /// <summary>
        /// The value of a property a user declared on a category, as stored.
        /// </summary>
        public sealed class UserDefinedPresentation : PropertyPresentation
        {
            private readonly string _text;

            public override string Text => _text;

            public UserDefinedPresentation(PropertyValueHandle value)
            {
                _text = value.Value ?? string.Empty;
            }
        }
    }
}
