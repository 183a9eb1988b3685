/*
 * Narrows the specialty load page to the moving office category alone, and shows the page only
 * when a truss was supplied.
 */
using System.Collections.Generic;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.TrussBase;
using LormeNix.Engineering.BuildingCode;

namespace LormeNix.BuildingCode.NorthAmerica
{
	public class DisplayMovingOfficeLoadSettings : DisplaySpecialtyLoadSettings
	{
        public DisplayMovingOfficeLoadSettings() : this(null)
        {
        }

		public DisplayMovingOfficeLoadSettings(BuildingCodePropertiesNA data) : base(data)
		{

		}

		public DisplayMovingOfficeLoadSettings(BuildingCodePropertiesNA data, ITruss aTruss, bool allowUIMessages) : base(data, aTruss, allowUIMessages)
		{

		}
	
		public override bool Browsable
		{
			get { return _aTruss != null; }
		}


		/// <summary>
		/// Overridden because the base MakeDisplayCategories is not virtual; without this override
		/// the base version would run and add all three categories.
		/// </summary>
		public override IDisplaySettings GetDisplaySettings()
		{
			_displaySettings = DefaultDisplaySettings.Create<BuildingCodePropertiesNA>(false);
			MakeDisplayCategories(_displaySettings);
			return _displaySettings;
		}

		protected List<DisplayCategory> MakeDisplayCategories(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
			// GetDisplaySettings does not use this list; it returns displaySettings.
			return new List<DisplayCategory>() {
				SetupMovingOfficeLoading(displaySettings)
			};
		}
	}
}
