using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.Utilities.GraphicsHelper;

namespace LormeNix.Reporting.FrameImageHelper.Settings
{
    /// <summary>A colour scheme: the colour definition (a name or a colour value) of each diagram item.</summary>
    public class ColourScheme : SettingEntity
    {
        public ColourScheme(ISettingsDatabase owner, string displayName = null)
            : base(owner)
        {
            DisplayName = displayName;
            IsUserDefined = false;
        }

        public IDictionary<ColourEntity, string> Colours { get; private set; } = new Dictionary<ColourEntity, string>();

        public bool TryGetEntityColour(ColourEntity id, out string value) => Colours.TryGetValue(id, out value);

        /// <summary>The colour definitions the scheme sets, by item.</summary>
        public IEnumerable<KeyValuePair<ColourEntity, string>> DefinedColours => Colours;

        public void Clear() => Colours.Clear();

        public void AddEntityColour(ColourEntity entity, string colourDefinition) => Colours[entity] = colourDefinition;

        public override SettingEntity Clone()
        {
            var clone = (ColourScheme)base.Clone();
            clone.Colours = new Dictionary<ColourEntity, string>(Colours);
            return clone;
        }
    }
}
