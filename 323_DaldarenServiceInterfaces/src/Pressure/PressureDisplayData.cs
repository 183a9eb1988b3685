using System.Collections.Generic;
using Daldaren.LocalizedStrings;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// How a kind of pressure is shown: its string id, colour index and texts. One instance is kept
    /// per id; a later GetInstance of the same id hands back the first one.
    /// </summary>
    public sealed class PressureDisplayData
    {
        private static readonly Dictionary<Strings.ID, PressureDisplayData> instances = new Dictionary<Strings.ID, PressureDisplayData>();

        public static PressureDisplayData GetInstance(Strings.ID id, int colorIndex, string name, string description, string abbreviation, string helpText)
        {
            lock (instances)
            {
                PressureDisplayData data;
                if (!instances.TryGetValue(id, out data))
                {
                    data = new PressureDisplayData(id, colorIndex, name, description, abbreviation, helpText);
                    instances.Add(id, data);
                }
                return data;
            }
        }

        private PressureDisplayData(Strings.ID id, int colorIndex, string name, string description, string abbreviation, string helpText)
        {
            ID = id;
            ColorIndex = colorIndex;
            Name = name;
            Description = description;
            Abbreviation = abbreviation;
            HelpText = helpText;
        }

        public Strings.ID ID { get; }

        public int ColorIndex { get; }

        public string Name { get; }

        public string Description { get; }

        public string Abbreviation { get; }

        public string HelpText { get; }
    }
}
