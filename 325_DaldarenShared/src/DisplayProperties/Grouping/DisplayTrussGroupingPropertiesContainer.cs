using System;
using System.ComponentModel;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties.Grouping
{
    /// <summary>
    /// The job's truss grouping settings as the job makes and keeps them
    /// (IJob.CreatePropertiesType): it holds the <see cref="TrussGroupingPropertiesContainer"/>
    /// that its callers read through GetBaseProperties (the option grouping switch of the file
    /// commands, part 020; the combining and order of the trusses handed to the framing model,
    /// part 185). The grouping dialog edits the same settings (DisplayOptionGroupCollectionParent).
    /// </summary>
    [Serializable]
    public class DisplayTrussGroupingPropertiesContainer : DisplayPropertiesBase
    {
        public DisplayTrussGroupingPropertiesContainer()
            : this(new TrussGroupingPropertiesContainer())
        {
        }

        public DisplayTrussGroupingPropertiesContainer(TrussGroupingPropertiesContainer properties)
        {
            ContainedProperties = properties;
        }

        [Browsable(false)]
        public TrussGroupingPropertiesContainer ContainedProperties { get; }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => Strings.Text(Strings.ID.optionGroupingPropsNameParent);

        [Browsable(false)]
        public override string DisplayPropertyTypeName => Strings.Text(Strings.ID.optionGroupingPropsNameParent);
    }
}
