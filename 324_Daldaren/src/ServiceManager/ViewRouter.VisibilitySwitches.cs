using System.Collections.Generic;
using Daldaren.Interfaces;
using Daldaren.Shared;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// The visibility switches that the job keeps for the router's views: by view type, and as
    /// named schemes.
    /// </summary>
    public partial class ViewRouter
    {
        /// <summary>The switches the job keeps for the view type, or null.</summary>
        public SwitchInfoCollection GetJobVisibilitySwitches(ViewType viewType)
        {
            return (jobPortal.Job as JobBase)?.GetVisibilitySwitches(viewType, null);
        }

        /// <summary>The view's drawing data take the states of the job's switches.</summary>
        public void ApplyJobVisibilitySwitches(SwitchInfoCollection switches, ref RuntimeDrawingData[] lookupData)
        {
            switches.UpdateRuntimeDrawingData(lookupData);
        }

        /// <summary>The job keeps the view type's switches, as its own or under the scheme's name.</summary>
        public void SaveJobVisibilitySwitches(ViewType viewType, SwitchInfoCollection switches, string filterName)
        {
            (jobPortal.Job as JobBase)?.SaveVisibilitySwitches(viewType, switches, filterName);
        }

        /// <summary>The names of the view type's schemes that the job keeps (empty: none).</summary>
        public List<string> GetVisibilitySwitchSchemeNames(ViewType viewType)
        {
            return (jobPortal.Job as JobBase)?.GetVisibilitySwitchSchemeNames(viewType) ?? new List<string>();
        }

        /// <summary>
        /// The view takes the scheme's switches: its mask shows the lines of the switches that are
        /// not off (where the view is of the view type, not a layout sheet's viewport), and its switch tree their states.
        /// </summary>
        public void UpdateSwitchesToMatchScheme(ViewType viewType, string schemeName)
        {
            SwitchInfoCollection scheme = (jobPortal.Job as JobBase)?.GetVisibilitySwitches(viewType, schemeName);
            if (scheme == null)
                return;
            RuntimeDrawingData[] lookupData = GetLookupData(RuntimeDrawingDataManager.SwitchRuntimeDrawingData, viewType);
            ApplyJobVisibilitySwitches(scheme, ref lookupData);
            Mask mask = Mask.MinusOne;
            foreach (RuntimeDrawingData data in lookupData)
                data.FilterDrawingMask(ref mask);
            if (viewType == ViewType)
            {
                VisibiltyMask = mask;
                if (ViewVisibilityChecker != null)
                    ViewVisibilityChecker.OverallMask = mask;
            }
            (View as ISwitchesListener)?.UpdateSwitchTreeDataFromMask(mask);
        }
    }
}
