using System;
using System.Collections.Generic;
using System.Globalization;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// The editable text of one property value of a material. The text is edited freely; Apply
    /// parses it and writes the value back to the material.
    /// </summary>
    public abstract class PropertySetter
    {
        /// <summary>
        /// A setter built empty and then given the current value and the write-back.
        /// </summary>
        public interface IPropertySetter<TData>
        {
            void Initialize(TData value, Action<TData> setter);
        }

        public abstract string Text { get; set; }

        /// <summary>
        /// Writes the edited value back. Only a user-declared value keeps isModifiable.
        /// </summary>
        public abstract void Apply(bool isModifiable);

        public override string ToString() => Text;

        /// <summary>
        /// A setter over a value of TData kept as text.
        /// </summary>
        public abstract class TypedSetter<TData> : PropertySetter, IPropertySetter<TData>
        {
            private Action<TData> _setter;

            public override string Text { get; set; }

            public void Initialize(TData value, Action<TData> setter)
            {
                Text = Format(value);
                _setter = setter;
            }

            public override void Apply(bool isModifiable) => _setter(Parse(Text));

            protected abstract string Format(TData value);

            protected abstract TData Parse(string text);
        }

        public sealed class FloatSetter : TypedSetter<float>
        {
            protected override string Format(float value) => value.ToString(CultureInfo.InvariantCulture);

            protected override float Parse(string text) => float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public class StringSetter : TypedSetter<string>
        {
            protected override string Format(string value) => value ?? string.Empty;

            protected override string Parse(string text) => text ?? string.Empty;
        }

        public sealed class SpeciesSetter : StringSetter
        {
        }

        public sealed class TreatmentSetter : StringSetter
        {
        }

        public sealed class ConditionSetter : StringSetter
        {
        }

        /// <summary>
        /// A yes/no value, edited as its localized text.
        /// </summary>
        public sealed class BooleanSetter : StandardSetter
        {
            public override IEnumerable<string> StandardValues => new[] { Resource.Yes, Resource.No };
        }

        public abstract class EnumSetter : PropertySetter
        {
            public abstract Type EnumForm { get; }
        }

        public sealed class EnumSetter<T> : EnumSetter, IPropertySetter<T> where T : struct
        {
            private Action<T> _setter;

            public override Type EnumForm => typeof(T);

            public override string Text { get; set; }

            public void Initialize(T value, Action<T> setter)
            {
                Text = value.ToString();
                _setter = setter;
            }

            public override void Apply(bool isModifiable) => _setter((T)Enum.Parse(typeof(T), Text));
        }

        /// <summary>
        /// The value of a property a user declared on a category: its text and whether a consumer
        /// may change it are both written back.
        /// </summary>
        public sealed class UserDefinedSetter : PropertySetter
        {
            private readonly PropertyValueHandle _value;

            public override string Text { get; set; }

            public UserDefinedSetter(PropertyValueHandle value)
            {
                _value = value;
                Text = value.Value;
            }

            public UserDefinedSetter(UserDefinedSetter source)
            {
                _value = source._value;
                Text = source.Text;
            }

            public override void Apply(bool isModifiable)
            {
                _value.Value = Text;
                _value.IsModifiable = isModifiable;
            }
        }

        /// <summary>
        /// A text value picked from a fixed list: the editors offer StandardValues as its choices.
        /// </summary>
        public abstract class StandardSetter : StringSetter
        {
            public abstract IEnumerable<string> StandardValues { get; }
        }
    }
}
