/*
 * Supplies a sheet zone's material list record and the data behind its material label tokens.
 * GetMaterialData builds an area record from the zone polygon, taking its material picker
 * according to the zone type, or returns null when nothing is selected.
 * PopulateMaterialLabelTokenData calls it through the interface and copies the inventory
 * material's name, size, length and, for some zone types, a sheet count into the token data.
 */
using System.Linq;

using LormeNix.Settings;

using Daldaren.Fabrication;
using Daldaren.Geometry;

using Daldaren.Entity;
using Daldaren.FramingModel.Interfaces;
using Daldaren.Material;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Restorable;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.LicensingAndPermissions;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity.SheetZones
{
  partial class SheetZone : WoodWallComponentEntity, ISheetZone
  {
    #region Serialization
    // Note: This is a serialize helper enum, not a bitflag
    private enum SerializedVersion : byte
    {
      MaterialLayersChangedToWoodWallComponentEntity = 1,
      MaterialLayersCornerOptionsAdded = 2,

      /// <summary>
      /// Current aliases the newest member, value 2.
      /// </summary>
      Current = MaterialLayersCornerOptionsAdded
    }
    #endregion

    #region Material data support
    MemberMaterialData IMaterialEntity.GetMaterialData(IPropertiesContainer<ICommonJobSettings> propertiesAccessor)
    {
      AreaMemberMaterialData materialData = null;

      //if the user has the none material selected, and no material layers, then there is no material data.
      if (!this.Properties.SelectedPrimaryMaterialIsNone || (this.PrimaryMaterialLayers != null && this.PrimaryMaterialLayers.Any()))
      {
        materialData = new AreaMemberMaterialData();
        materialData.area = this.ZonePolygon.Area();
        materialData.labelText = this.EntityName;
        materialData.materialListType = MaterialEntityType.SheetZone;
        // Bracing zones take their sheathing material from the bracing assembly properties; every
        // other zone type uses the primary material picker.
        if (this.Properties.ZoneType == SheetZoneType.Bracing)
        {
          materialData.materialSelection = this.Properties.SheetBracingAssemblyProps.Primary_SheathingMaterial;
        }
        else
        {
          materialData.materialSelection = this.Properties.PrimaryMaterialPicker;
        }
        materialData.memberCategory = MaterialMemberCategory.Sheathing;
        materialData.fabricationType = this.ParentWall.WallFabricationType;
        // Only FullSheet maps to MemberType.FullSheet; Bracing, RandomLength and any other type
        // count as PartialSheet.
        materialData.memberType = this.Properties.ZoneType == SheetZoneType.FullSheet ? MemberType.FullSheet : MemberType.PartialSheet;
        materialData.includeInMaterialList = false;
      }

      return materialData;
    }
    #endregion

    #region MaterialLabelToken support
    public MaterialLabelTokenTemplateData PopulateMaterialLabelTokenData()
    {
      var tokenData = new MaterialLabelTokenTemplateData(this.ContainingJob, this);

      // Exact length is the horizontal extent of the zone polygon, right edge minus left, so a
      // zone spanning 0 to 96 gives 96; it is set even when no job is attached.
      tokenData.LabelTokenExactLengthValue = this.ZonePolygon.Right() - this.ZonePolygon.Left();

      if (this.ContainingJob != null)
      {
        // The job is passed as the properties accessor; a null result or no material selection
        // leaves only the exact length set.
        MemberMaterialData mData = ((IMaterialEntity)this).GetMaterialData(this.ContainingJob);
        if (mData != null && mData.materialSelection != null)
        {
          IInventoryMaterial material = mData.materialSelection.SelectedInventoryMaterial;
          if (material != null)
          {
            tokenData.LabelTokenMaterialName = material.Name;

            // A material that implements both the sheet and the user-defined interfaces goes
            // through both blocks, and the second block overwrites size, length and species.
            IInventorySheetMaterial sheetMaterial = material as IInventorySheetMaterial;
            if (sheetMaterial != null)
            {
              // Size reads width x length, each formatted by the default units factory as a
              // distance.
              tokenData.LabelTokenSize = UnitsFactory.DefaultInstance.InternalToDisplayString(sheetMaterial.ActualWidth, Units.Type.Distance, false)
                + "x" + UnitsFactory.DefaultInstance.InternalToDisplayString(sheetMaterial.Length,
                Units.Type.Distance, false);
              tokenData.LabelTokenLengthValue = sheetMaterial.Length;
              tokenData.LabelTokenSpecies = material.Name;
            }

            IInventoryUserDefinedFlatMaterial userDefinedMaterial = material as IInventoryUserDefinedFlatMaterial;
            if (userDefinedMaterial != null)
            {
              tokenData.LabelTokenSize = UnitsFactory.DefaultInstance.InternalToDisplayString(userDefinedMaterial.ActualWidth, Units.Type.Distance, false)
                + "x" + UnitsFactory.DefaultInstance.InternalToDisplayString(userDefinedMaterial.Length,
                Units.Type.Distance, false);
              tokenData.LabelTokenLengthValue = userDefinedMaterial.Length;
              tokenData.LabelTokenSpecies = userDefinedMaterial.Type.ToString();
              tokenData.LabelTokenGrade = userDefinedMaterial.Grade;
            }

            // The sheet count is filled only for RandomLength and Bracing zones, and only once an
            // inventory material was found; it is the number of ISheetMember entities the zone
            // returns.
            if(this.Properties.ZoneType == SheetZoneType.RandomLength || this.Properties.ZoneType == SheetZoneType.Bracing)
            {
              //set the quantity as the number of sheets that get created from this zone
              var AllPanelsCreatedInThisZone = this.GetAllEntitiesOfType(typeof(ISheetMember),true);
              string quantity = AllPanelsCreatedInThisZone.Count.ToString();
              tokenData.LabelTokenQuantity = quantity;
            }
          }
        }
      }

      return tokenData;
    }
    #endregion
  }
}
