/*
 * Adapts ConcreteLabelSettings for display by holding an instance in ContainedProps and supplying
 * the concrete name, the default label category and the base properties. Both constructors create
 * their own ConcreteLabelSettings; the second one copies the given settings.
 */
using System;
using System.ComponentModel;

using LormeNix.DisplayProperties;
using LormeNix.AddIn.Resources;

using Daldaren;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class DisplayConcreteLabelSettings
		: DisplayLabelSettingsBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayConcreteLabelSettings"/> class.
		/// </summary>
	    public DisplayConcreteLabelSettings()
		{
			this.ContainedProps = new ConcreteLabelSettings();
		}

        public DisplayConcreteLabelSettings(ConcreteLabelSettings settings)
        {
            this.ContainedProps = new ConcreteLabelSettings(settings);
        }

        #region DisplayPropertiesBase Members

        [Browsable(false)]
        public override String DisplayPropertyName 
        {
            get
            {
                // The name and the type name both return the same localized concrete text.
                return AddInStrings.Text(ConcreteStrings.Concrete);
            }
        }

        [Browsable(false)]
        public override String DisplayPropertyTypeName
        {
            get
            {
                return AddInStrings.Text(ConcreteStrings.Concrete);
            }
        }

        #endregion

        [Browsable(false)]
        public override LabelSettingCategory LabelCategory
        {
            get
            {
                return LabelSettingCategory.Default;
            }
        }

		/// <summary>
		/// Gets the properties.
		/// </summary>
		/// <returns></returns>
		public override PropertiesBase GetBaseProperties()
		{
			// The as cast returns null if ContainedProps has been replaced with an object that is
			// not ConcreteLabelSettings.
			return ContainedProps as ConcreteLabelSettings;
		}
    }
}
