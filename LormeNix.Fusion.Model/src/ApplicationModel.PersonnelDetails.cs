using LormeNix.Common.BusinessLogic.SystemConfiguration;

namespace LormeNix.Fusion.Model
{
    /// <summary>
    /// Whether the screens show personnel details (the scheduling details, the order and structure
    /// overviews): the database's setting, read through DataVersionsBC (the
    /// Check_DisplayPersonnelDetails procedure) the first time it is asked, then kept for the session.
    /// </summary>
    public sealed partial class ApplicationModel
    {
        private static bool? _displayPersonnelDetails;

        public static bool DisplayPersonnelDetails
        {
            get
            {
                if (!_displayPersonnelDetails.HasValue)
                {
                    _displayPersonnelDetails = new DataVersionsBC().DisplayPersonnelDetails();
                }

                return _displayPersonnelDetails.Value;
            }
        }
    }
}
