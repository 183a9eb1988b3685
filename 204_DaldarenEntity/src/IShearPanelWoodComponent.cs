/*
 * Brings the shear, wall, break and merge distribution, header, material substitution and cut-list
 * contracts together for shear panels, and adds a factory for a sheet zone.
 */
using Daldaren.ConstructionXML.WallData;
using Daldaren.Entity.SheetZones;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    public partial interface IShearPanelWoodComponent : IShearPanelComponent, IShearComponent,IWoodWallComponent, IDistributableOnWoodWallBreak, IDistributableOnWoodWallMerge,IWallPlanViewEditComponent, IModify, IContainHeaderInfo,IMaterialSubstitutionShearComponent,IDisplayInWallCutList
    {
        ISheetZone CreateSheetZone();
    }
}
