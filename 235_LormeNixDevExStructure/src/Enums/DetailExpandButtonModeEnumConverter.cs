/*
 * Extension methods map a DevExpress grid view's detail expand button mode to the LormeNix enum
 * and back. Both switches pair the four members Default, AlwaysEnabled, CheckDefaultDetail and
 * CheckAllDetails by name. Any unlisted value becomes Default in either direction, so no undefined
 * number crosses between the two enums.
 */
namespace LormeNix.DevEx.Structure.Enums
{
    /// <summary>
    /// Converts DevExpress.XtraGrid.Views.Grid.DetailExpandButtonMode to LormeNixDevExDetailExpandButtonMode and vice versa.
    /// </summary>
    internal static class DetailExpandButtonModeEnumConverter
    {
        /// <summary>
        /// Each of the four DevExpress modes returns its LormeNix namesake, so those four
        /// round-trip through ConvertFromLormeNix unchanged.
        /// </summary>
        internal static LormeNixDevExDetailExpandButtonMode ConvertFromDevExpress(this DevExpress.XtraGrid.Views.Grid.DetailExpandButtonMode toConvert)
        {
            switch (toConvert)
            {
                case (DevExpress.XtraGrid.Views.Grid.DetailExpandButtonMode.Default): return LormeNixDevExDetailExpandButtonMode.Default;
                case (DevExpress.XtraGrid.Views.Grid.DetailExpandButtonMode.AlwaysEnabled): return LormeNixDevExDetailExpandButtonMode.AlwaysEnabled;
                case (DevExpress.XtraGrid.Views.Grid.DetailExpandButtonMode.CheckDefaultDetail): return LormeNixDevExDetailExpandButtonMode.CheckDefaultDetail;
                case (DevExpress.XtraGrid.Views.Grid.DetailExpandButtonMode.CheckAllDetails): return LormeNixDevExDetailExpandButtonMode.CheckAllDetails;
            }

            // Default doubles as the fallback. An unlisted mode and a real Default both give
            // LormeNix Default, and converting back yields DevExpress Default.
            return LormeNixDevExDetailExpandButtonMode.Default;
        }


        internal static DevExpress.XtraGrid.Views.Grid.DetailExpandButtonMode ConvertFromLormeNix(this LormeNixDevExDetailExpandButtonMode toConvert)
        {
            switch (toConvert)
            {
                case (LormeNixDevExDetailExpandButtonMode.Default): return DevExpress.XtraGrid.Views.Grid.DetailExpandButtonMode.Default;
                case (LormeNixDevExDetailExpandButtonMode.AlwaysEnabled): return DevExpress.XtraGrid.Views.Grid.DetailExpandButtonMode.AlwaysEnabled;
                case (LormeNixDevExDetailExpandButtonMode.CheckDefaultDetail): return DevExpress.XtraGrid.Views.Grid.DetailExpandButtonMode.CheckDefaultDetail;
                case (LormeNixDevExDetailExpandButtonMode.CheckAllDetails): return DevExpress.XtraGrid.Views.Grid.DetailExpandButtonMode.CheckAllDetails;
            }

            // An unrecognised LormeNix mode reaches DevExpress as Default.
            return DevExpress.XtraGrid.Views.Grid.DetailExpandButtonMode.Default;
        }
    }
}
