using System;
using Daldaren.Member;
using Lormenix.Design;
using LormeNix.DisplayProperties;
using LormeNix.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How an object is set for design: its state, the member type it is designed as, whether the
    /// setting may be changed, and whether the object has a material that can be designed.
    /// </summary>
    [Serializable]
    public class SetForDesignProperties : PropertiesBase
    {
        public SetForDesignProperties(DesignableEntityStatus setForDesignState, MemberType designMemberType, bool isReadOnly, bool isDesignable)
        {
            SetForDesignState = setForDesignState;
            DesignMemberType = designMemberType;
            IsReadOnly = isReadOnly;
            IsDesignable = isDesignable;
        }

        public DesignableEntityStatus SetForDesignState { get; set; }

        public MemberType DesignMemberType { get; }

        public bool IsReadOnly { get; }

        public bool IsDesignable { get; }

        public override void InitializeDefaultValues()
        {
            SetForDesignState = DesignableEntityStatus.Design;
        }
    }

    public partial class DisplaySetForDesignProperties
    {
        /// <summary>
        /// The settings shown, with the state they had when shown, the design results and the
        /// facility the materials come from, under the given category.
        /// </summary>
        public DisplaySetForDesignProperties(SetForDesignProperties properties, DesignableEntityStatus originalState, IDesignStatusResults results,
            IFacilityAccessor facilityAccessor, string categoryName, ushort? categorySortHint, ushort? sortHint)
        {
            ContainedProps = properties;
            OriginalState = originalState;
            Results = results;
            CategoryName = categoryName;
            CategorySortHint = categorySortHint;
            SortHint = sortHint;
            if (facilityAccessor != null)
                RecursivelySetFacilityAccessor(facilityAccessor);
        }

        [System.ComponentModel.Browsable(false)]
        public SetForDesignProperties ContainedProps { get; private set; }

        [System.ComponentModel.Browsable(false)]
        public DesignableEntityStatus OriginalState { get; }

        [System.ComponentModel.Browsable(false)]
        public IDesignStatusResults Results { get; }

        [System.ComponentModel.Browsable(false)]
        public string CategoryName { get; }

        [System.ComponentModel.Browsable(false)]
        public ushort? CategorySortHint { get; }

        [System.ComponentModel.Browsable(false)]
        public ushort? SortHint { get; }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProps;
        }
    }
}
