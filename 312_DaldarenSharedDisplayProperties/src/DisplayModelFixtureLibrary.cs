using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A named library of model fixture templates in the grid: its children are the display
    /// templates, ContainedLibrary the templates they wrap.
    /// </summary>
    public class DisplayModelFixtureLibrary : DisplayPropertiesBase
    {
        private readonly string name;

        public DisplayModelFixtureLibrary(string name)
        {
            this.name = name;
        }

        [Browsable(false)]
        public List<ModelFixtureProperties> ContainedLibrary { get; } = new List<ModelFixtureProperties>();

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().ToString(); }
        }
    }

    /// <summary>
    /// The model fixture libraries in the grid; it hands its library settings accessor to the
    /// templates added under it.
    /// </summary>
    public class DisplayModelFixtureLibraryCollection : DisplayPropertiesBase, ILibrarySettingsAccessorConsumer
    {
        [Browsable(false)]
        public ILibrarySettingsAccessor LibrarySettingsAccessor { get; set; }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return GetType().Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().ToString(); }
        }
    }
}
