using System;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The kinds of user layers: a layer of the user's, and the layer of what is shown in the model
    /// only (parts 088 and 185: the auto-frame's model-only members, left out of the structure's output).
    /// </summary>
    public enum LayeringType
    {
        Layer,
        ModelOnly
    }

    /// <summary>
    /// A user layer: its kind, name and whether it is shown and printed.
    /// </summary>
    [Serializable]
    public class LayeringProperties : PropertiesBase
    {
        public LayeringProperties(LayeringType layeringType, string name, bool isVisible, bool isPrintable)
        {
            LayeringType = layeringType;
            Name = name;
            IsVisible = isVisible;
            IsPrintable = isPrintable;
        }

        public LayeringProperties(LayeringProperties source)
            : this(source.LayeringType, source.Name, source.IsVisible, source.IsPrintable)
        {
        }

        public LayeringType LayeringType { get; }

        public string Name { get; set; }

        public bool IsVisible { get; set; }

        public bool IsPrintable { get; set; }

        public override void InitializeDefaultValues()
        {
        }
    }
}
