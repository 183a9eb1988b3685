using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A justification choice: the value of its enumeration and its name.
    /// </summary>
    [Serializable]
    public class JustificationContainer
    {
        public JustificationContainer(int enumValue, string name)
        {
            EnumValue = enumValue;
            Name = name;
        }

        public int EnumValue { get; }

        public string Name { get; }
    }
}
