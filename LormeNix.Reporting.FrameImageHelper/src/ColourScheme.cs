using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.Utilities.GraphicsHelper;

namespace LormeNix.Reporting.FrameImageHelper
{
    /// <summary>A colour scheme: the colour definition (a name or a colour value) of each diagram item.</summary>
    public class ColourScheme : SettingEntity
    {
        private readonly string _displayName;

        public ColourScheme(ISettingsDatabase owner, string displayName)
            : base(owner)
        {
            _displayName = displayName;
        }

        public override string DisplayName => _displayName;
        public override bool IsUserDefined => false;

        public IDictionary<ColourEntity, string> Colours { get; } = new Dictionary<ColourEntity, string>();

        public bool TryGetEntityColour(ColourEntity id, out string value) => Colours.TryGetValue(id, out value);
    }
}
