using System;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.UI
{
    /// <summary>
    /// The truss synchronization list's saved column layout (its widths, order and headers), kept
    /// through ProgramSettings under this type: the list saves it when it is cleared and applies it
    /// when it builds its columns.
    /// </summary>
    [Serializable]
    public class TrussSyncLayout : PropertiesBase, IOptionsProperties
    {
        /// <summary>The list's columns as last laid out; empty until first saved.</summary>
        public EntityListOptions Options { get; set; }

        public override void InitializeDefaultValues()
        {
            // No saved layout: the list measures its own column widths.
            Options = new EntityListOptions();
        }
    }
}
