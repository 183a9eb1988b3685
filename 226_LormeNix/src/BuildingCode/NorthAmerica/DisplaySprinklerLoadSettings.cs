/*
 * Narrows the specialty load page to the sprinkler category alone, and shows the page only when a
 * truss was supplied.
 */
using System.Collections.Generic;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.TrussBase;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Engineering.BuildingCode;

namespace LormeNix.BuildingCode.NorthAmerica
{
	public class DisplaySprinklerLoadSettings : DisplaySpecialtyLoadSettings
	{
        public DisplaySprinklerLoadSettings() : this(null)
        {
        }

		public DisplaySprinklerLoadSettings(BuildingCodePropertiesNA data) : base(data)
		{

		}
		public DisplaySprinklerLoadSettings(BuildingCodePropertiesNA data, ITruss aTruss, bool allowUIMessages) : base(data, aTruss, allowUIMessages)
		{
			
		}

		public override bool Browsable
		{
			get { return _aTruss != null; }
		}


		/// <summary>
		/// Redeclared so that this class's MakeDisplayCategories is called; the base one is not
		/// virtual and would build the sprinkler, moving office and AC categories.
		/// </summary>
		public override IDisplaySettings GetDisplaySettings()
		{
			_displaySettings = DefaultDisplaySettings.Create<BuildingCodePropertiesNA>(false);
			MakeDisplayCategories(_displaySettings);
			return _displaySettings;
		}

		protected List<DisplayCategory> MakeDisplayCategories(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
			// With a truss, building this category also writes span limits into the IBC loading
			// options.
			return new List<DisplayCategory>() {
				SetupSprinklerLoading(displaySettings)
			};
		}
	}
}
