/*
 * Identifies option review lines. Its one member is set to 1, so default(OptionReviewLineID)
 * matches no named member, and attributes tie it to a table view and a localized name.
 */
using Daldaren.ServiceInterfaces;
using DaldarenInterfaces = Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.LocalizedStrings;
using Daldaren.Interfaces;
using LormeNix.DisplayProperties;

namespace Daldaren.ServiceManager.Options
{
    public enum OptionReviewLineID
    {
        [ValidViewType(ViewType.TABLE)]
        [LocDisplayName(Strings.ID.LocPrintSetupCtrl_LocTabDrawingsSortGrp)]
        OptionReviewGrid = 1
    }
}
