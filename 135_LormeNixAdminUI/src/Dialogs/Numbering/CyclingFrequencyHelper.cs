/*
 * Pairs a CyclingFrequencyOwner with a CyclingFrequency so both can be passed around as one
 * object, with both values able to change later through public properties.
 */
using System.Diagnostics.CodeAnalysis;

using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Management.Diagnostics;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;

namespace LormeNix.Admin.UI.Dialogs.Numbering
{
    public class CyclingFrequencyHelper
    {
        private CyclingFrequencyOwner _cyclingFrequencyOwner;
        private CyclingFrequency _cyclingFrequency;

        /// <summary>
        /// Initializes a new CyclingFrequencyHelper.
        /// </summary>
        public CyclingFrequencyHelper(CyclingFrequencyOwner cyclingFrequencyOwner, CyclingFrequency cyclingFrequency)
        {
            // Both arguments are stored as given with no null check, so either property can start
            // out null.
            _cyclingFrequencyOwner = cyclingFrequencyOwner;
            _cyclingFrequency = cyclingFrequency;
        }       

        #region Properties

        /// <summary>
        /// Cycling Frequency Owner
        /// </summary>
        public CyclingFrequencyOwner CyclingFrequencyOwner
        {
            get { return _cyclingFrequencyOwner; }
            // Each setter replaces only its own value and raises no change notification, so a
            // bound view will not see the update.
            set { _cyclingFrequencyOwner = value; }
        }

        /// <summary>
        /// Cycling Frequency
        /// </summary>
        public CyclingFrequency CyclingFrequency
        {
            get { return _cyclingFrequency; }
            set { _cyclingFrequency = value; }
        }

        #endregion
    }
}
