namespace Daldaren.Shared.DisplayProperties
{
    using System;
    using System.Collections.Generic;
    using LormeNix.DisplayProperties;

    /// <summary>
    /// The plane grid's picker of the heel offset method: only the methods the plane offers
    /// (a roof: heel height, energy heel or offset, member depth; another plane: its vertical
    /// offset; the pitch with the member depth where the grid allows it).
    /// </summary>
    [Serializable]
    public class VerticalOffsetHelper : EnumPicker
    {
        public VerticalOffsetHelper(eHeelOffsetMethod method, bool heelHeight, bool energyHeel, bool verticalOffset, bool pitchMemberDepth, bool memberDepth)
            : base(method, Options(heelHeight, energyHeel, verticalOffset, pitchMemberDepth, memberDepth))
        {
        }

        public VerticalOffsetHelper(VerticalOffsetHelper source)
            : base(source)
        {
        }

        /// <summary>
        /// The method picked; a method the picker does not offer is not taken.
        /// </summary>
        public eHeelOffsetMethod Value
        {
            get { return (eHeelOffsetMethod)CurrentData; }
            set
            {
                int index = IndexOf(value);
                if (index >= 0)
                    CurrentIndex = index;
            }
        }

        private static Enum[] Options(bool heelHeight, bool energyHeel, bool verticalOffset, bool pitchMemberDepth, bool memberDepth)
        {
            List<Enum> options = new List<Enum>();
            if (heelHeight)
                options.Add(eHeelOffsetMethod.ConstantHeight);
            if (energyHeel)
            {
                options.Add(eHeelOffsetMethod.AutomaticSoffit);
                options.Add(eHeelOffsetMethod.SpecifiedOffset);
            }
            if (verticalOffset)
                options.Add(eHeelOffsetMethod.AutomaticNoSoffit);
            if (pitchMemberDepth)
                options.Add(eHeelOffsetMethod.SpecifiedPitchMemberDepth);
            if (memberDepth)
                options.Add(eHeelOffsetMethod.SpecifiedMemberDepth);
            return options.ToArray();
        }
    }
}
