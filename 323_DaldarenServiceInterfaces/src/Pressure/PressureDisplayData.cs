using System.Collections.Generic;
using Daldaren.LocalizedStrings;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// How a kind of pressure is shown: its string id, colour index and texts. One instance is kept
    /// for each set of values; a later GetInstance with the same values hands back the first one.
    /// </summary>
    public sealed class PressureDisplayData
    {
        private static readonly Dictionary<System.Tuple<Strings.ID, int, string, string, string, string>, PressureDisplayData> instances = new Dictionary<System.Tuple<Strings.ID, int, string, string, string, string>, PressureDisplayData>();

        public static PressureDisplayData GetInstance(Strings.ID id, int colorIndex, string name, string description, string abbreviation, string helpText)
        {
            lock (instances)
            {
                var key = System.Tuple.Create(id, colorIndex, name, description, abbreviation, helpText);
                PressureDisplayData data;
                if (!instances.TryGetValue(key, out data))
                {
                    data = new PressureDisplayData(id, colorIndex, name, description, abbreviation, helpText);
                    instances.Add(key, data);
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
