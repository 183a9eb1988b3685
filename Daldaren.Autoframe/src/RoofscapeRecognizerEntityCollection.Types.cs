using System.Collections.Generic;

namespace Daldaren.Autoframe
{
    public partial class RoofscapeRecognizerEntityCollection
    {
        /// <summary>
        /// The kinds of line the recognizer's entities stand for, each once, in the order first met.
        /// </summary>
        public TrussEntityType[] UniqueTypes
        {
            get { return TypesOf(false); }
        }

        public int UniqueTypesCount
        {
            get { return UniqueTypes.Length; }
        }

        /// <summary>
        /// The same without the selectable lines (entities of kind Line, which the user picks rather
        /// than the recognizer finding them).
        /// </summary>
        public TrussEntityType[] UniqueTypesExcludingSelectableLines
        {
            get { return TypesOf(true); }
        }

        public int UniqueTypesExcludingSelectableLinesCount
        {
            get { return UniqueTypesExcludingSelectableLines.Length; }
        }

        private TrussEntityType[] TypesOf(bool excludeSelectableLines)
        {
            List<TrussEntityType> types = new List<TrussEntityType>();
            foreach (RoofscapeRecognizerEntity entity in List)
            {
                TrussEntityType type = entity.Properties.EntityType;
                if (excludeSelectableLines && type == TrussEntityType.Line)
                    continue;
                if (!types.Contains(type))
                    types.Add(type);
            }
            return types.ToArray();
        }
    }
}
