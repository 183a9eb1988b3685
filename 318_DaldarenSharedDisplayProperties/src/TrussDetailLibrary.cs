using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The library of custom truss details: templates kept per truss type and the end condition
    /// they are drawn for. The library starts empty; the custom detail pickers list what it holds.
    /// </summary>
    [Serializable]
    public class TrussDetailLibrary : PropertiesBase
    {
        private readonly List<Tuple<TrussType, CustomDetailCondition, TrussDetailTemplateProperties>> templates = new List<Tuple<TrussType, CustomDetailCondition, TrussDetailTemplateProperties>>();

        public override void InitializeDefaultValues()
        {
            templates.Clear();
        }

        public void AddDetailTemplate(TrussType trussType, CustomDetailCondition condition, TrussDetailTemplateProperties template)
        {
            templates.Add(Tuple.Create(trussType, condition, template));
        }

        /// <summary>The templates kept for the truss type and condition, in the order added.</summary>
        public IEnumerable<TrussDetailTemplateProperties> GetDetailTemplateProperties(TrussType trussType, CustomDetailCondition condition)
        {
            return templates.Where(t => t.Item1 == trussType && t.Item2 == condition).Select(t => t.Item3).ToList();
        }
    }

    /// <summary>The truss detail library's grid; its type names the library among the settings.</summary>
    public class DisplayTrussDetailLibrary : DisplayPropertiesBase
    {
        public DisplayTrussDetailLibrary(TrussDetailLibrary library)
        {
            ContainedProperties = library;
        }

        [Browsable(false)]
        public TrussDetailLibrary ContainedProperties { get; }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.TrussDetailLibrarySettingName); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().ToString(); }
        }
    }
}
