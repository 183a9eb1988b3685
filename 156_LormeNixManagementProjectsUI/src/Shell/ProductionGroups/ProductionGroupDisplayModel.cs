/*
 * Wraps a production group model so its identifiers, references and progress can be bound for
 * display, passing most properties straight through to the model and computing totals from its
 * group items on every read. The volume, piece and work-unit totals count only Item-type entries
 * whose component is Floor, Wall or Truss, while truss and ply counts sum every entry. Built and
 * cut percentages use a GroupProductionInfo when one has been set, and otherwise are worked out
 * from each item's own tracking points. Computed values hold no cache, so views see model changes
 * only after CallPropertyChanges raises notifications. The two text views change only when
 * SetViewPercentages runs.
 */
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.IntegrationMessaging.Messages.SortEngine;
using LormeNix.Management.Projects.EntityFramework.Models.Batching;
using LormeNix.Management.Projects.EntityFramework.Models.BaseModels;
using LormeNix.Management.Projects.EntityFramework.Models.Tracking;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.ProjectManagement.BusinessEntities.Schedule;
using Prism.Common;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LormeNix.Management.Projects.UI.Shell.ProductionGroups
{
    /// <summary>
    /// Uses Set and OnPropertyChanged from ObservableObject; apart from ProductionStatus and
    /// GroupProductionInfo, no setter here raises a change for a derived value.
    /// </summary>
    public class  ProductionGroupDisplayModel : ObservableObject
    {
        #region Members
        /// <summary>
        /// Every pass-through getter and setter reads or writes this model directly.
        /// </summary>
        private readonly ProductionGroupModel       _productionGroup;
        /// <summary>
        /// Optional aggregated progress; while it is null the percentage getters fall back to the
        /// items' tracking points.
        /// </summary>
        private GroupProductionInfo                 _groupProductionInfo;
        /// <summary>
        /// Filled only by SetViewPercentages, and stays null until that runs with
        /// GroupProductionInfo set.
        /// </summary>
        private string                              _builtPercentageView;
        private string                              _cutPercentageView; 
        #endregion

        #region Static Prop...
        /// <summary>
        /// Matched against each item tracking point's ConfigureTrackingPointId in the fallback
        /// percentage calculations: this one for built, the next one for cut.
        /// </summary>
        static readonly Guid _itemBuiltConfigureTrackingPointId     = Guid.Parse("b28a86e1-2ecb-4f5c-8e65-9903b8ac73e2");
        static readonly Guid _itemCutConfigureTrackingPointId       = Guid.Parse("e5a8e554-d1bc-43ac-b9d8-95a6f9c5599c");
        /// <summary>
        /// Matched against LaborWorkType.WorkTypeId of item cost breakdowns to choose which work
        /// units count toward SawWorkUnits or TableWorkUnits.
        /// </summary>
        static readonly Guid _sawWorkType                           = Guid.Parse("65E73BE3-FDE4-49F7-A155-B13EBEC480C0");
        static readonly Guid _tableWorkType                         = Guid.Parse("ACC65D14-24E1-44F9-96FB-31BD09973EAA");
        #endregion

        #region Constructors
        /// <summary>
        /// productionGroup must be non-null, because BoardFeet, TrussCount, PlyCount and the
        /// pass-through properties dereference it without a check.
        /// </summary>
        public ProductionGroupDisplayModel(ProductionGroupModel productionGroup)
        {
            _productionGroup                                        = productionGroup;
            // Selection gets its own observable wrapper, so it is non-null after construction
            // unless replaced through the public setter.
            IsSelected                                              = new ObservableObject<bool>();
        }
        #endregion

        #region Properties..
        public float BoardFeet
        {
            get
            {
                // Sums NominalVolume × Quantity over the filtered items and then divides the total
                // by 144. For example, volumes 288 with quantity 1 and 288 with quantity 3 give
                // 1152 / 144 = 8. A null GroupItems yields 0.
                return ((_productionGroup.GroupItems?.Where(gi => gi.Item.ItemType == ProjectManagement.BusinessEntities.ProductItemStructures.ItemAndPieceType.Item &&
                                                                (gi.Item.Component.ProductType == ProjectManagement.BusinessEntities.ProductionProducts.ProductType.Floor ||
                                                                gi.Item.Component.ProductType == ProjectManagement.BusinessEntities.ProductionProducts.ProductType.Wall ||
                                                                gi.Item.Component.ProductType == ProjectManagement.BusinessEntities.ProductionProducts.ProductType.Truss))?.Sum(gi => gi.Item.NominalVolume * gi.Quantity) / 144F) ?? 0);
            }
        }

        public TrackingPointModel Built
        {
            // Returns the group-level tracking point for this definition id, or null when
            // TrackingPoints is null or has no match.
            get { return GetTrackingPoint(TrackingPointDefinitionIds.ProductionGroupTrackingPoint_Built_NA); }
        }

        public float BuiltPercentage
        {
            // We will use the nominal volume of the product items.
            get
            {
                // Without GroupProductionInfo, counts the volume of items whose tracking point
                // with the built id is completed.
                return GetBoardFootagePercentage(_itemBuiltConfigureTrackingPointId);
            }
        }

        public TrackingPointModel Cut
        {
            get { return GetTrackingPoint(TrackingPointDefinitionIds.ProductionGroupTrackingPoint_Cut_NA); }
        }

        public float CutPercentage
        {
            get
            {
                // Without GroupProductionInfo, counts the rectangular pieces of items whose
                // tracking point with the cut id is completed.
                return GetPiecesCutPercentage(_itemCutConfigureTrackingPointId);
            }
        }

        public Guid? CuttingSortsId
        {
            // ProductionDetails must be non-null; the setter writes to the model without raising a
            // change.
            get { return ProductionGroup.ProductionDetails.CuttingSortsId; }
            set { ProductionGroup.ProductionDetails.CuttingSortsId = value; }
        }

        public long DatabaseId
        {
            get { return ProductionGroup.DatabaseId; }
        }

        public IEnumerable<ProductionGroupItemWrapper> AssignedItems
        {
            // Builds new wrappers ordered by Order and materialized with ToList on every read.
            // Returns null, not an empty list, when GroupItems is null.
            get { return _productionGroup.GroupItems?.OrderBy(groupItem => groupItem.Order)?.Select(groupItem => new ProductionGroupItemWrapper(groupItem))?.ToList(); }
        }

        public Guid Id
        {
            get { return ProductionGroup.Id; }
        }

        public ObservableObject<bool> IsSelected { get; set; }

        public int PieceCount
        {
            // Only items with a non-null Pieces collection contribute, and they add
            // RectangularPieces × Quantity rather than the size of Pieces. For example, 12
            // rectangular pieces at quantity 3 add 36. A null group or GroupItems yields 0.
            get { return _productionGroup?.GroupItems?.Where(groupItem => groupItem.Item.ItemType == ProjectManagement.BusinessEntities.ProductItemStructures.ItemAndPieceType.Item &&
                                                                               (groupItem.Item.Component.ProductType == ProjectManagement.BusinessEntities.ProductionProducts.ProductType.Floor ||
                                                                                groupItem.Item.Component.ProductType == ProjectManagement.BusinessEntities.ProductionProducts.ProductType.Wall ||
                                                                                groupItem.Item.Component.ProductType == ProjectManagement.BusinessEntities.ProductionProducts.ProductType.Truss))
                                                                   .Sum(groupItem => groupItem.Item.Pieces != null ? (groupItem.Item.RectangularPieces * groupItem.Quantity)  : 0) ?? 0; }
        }

        public ProductionGroupModel ProductionGroup
        {
            get { return _productionGroup; }
        }

        public string ProductionProjectReference
        {
            get { return ProductionGroup.ProductionProjectReference; }
            set { ProductionGroup.ProductionProjectReference = value; }
        }

        public string ProductionReference
        {
            get { return ProductionGroup.ProductionReference; }
            set { ProductionGroup.ProductionReference = value; }
        }
      
        public ProductionStatus ProductionStatus
        {
            get { return ProductionGroup.ProductionStatus; }
            set
            {
                ProductionGroup.ProductionStatus = value;
                // This is the only pass-through setter that raises a change notification.
                OnPropertyChanged(nameof(ProductionStatus));
            }
        }

        public string Reference
        {
            get { return ProductionGroup.Reference; }
        }

        public decimal SawWorkUnits
        {
            get
            {
                // For each filtered item, adds the WorkUnits of cost breakdowns whose work type is
                // the saw id; an item with null ItemCostBreakdowns adds 0. For example, saw
                // breakdowns of 1.5 and 2.0 plus a table breakdown of 4 add 3.5.
                return _productionGroup?.GroupItems?.Where(groupItem => groupItem.Item.ItemType == ProjectManagement.BusinessEntities.ProductItemStructures.ItemAndPieceType.Item &&
                                                                        (groupItem.Item.Component.ProductType == ProjectManagement.BusinessEntities.ProductionProducts.ProductType.Floor ||
                                                                         groupItem.Item.Component.ProductType == ProjectManagement.BusinessEntities.ProductionProducts.ProductType.Wall ||
                                                                         groupItem.Item.Component.ProductType == ProjectManagement.BusinessEntities.ProductionProducts.ProductType.Truss))?.Sum(groupItem => groupItem.Item.ItemCostBreakdowns?.Where(itemCostBreakdown => itemCostBreakdown.LaborWorkType.WorkTypeId == _sawWorkType)?.Sum(icb => icb.WorkUnits) ?? 0) ?? 0;
            }
        }

        public Guid? SelectionListsId
        {
            get { return ProductionGroup.SelectionListsId; }
            set { ProductionGroup.SelectionListsId = value; }
        }

        public long StructureDatabaseId
        {
            get { return ProductionGroup.StructureDatabaseId; }
        }

        public decimal TableWorkUnits
        {
            get
            {
                // Same scheme as SawWorkUnits, but selecting breakdowns with the table work type
                // id.
                return _productionGroup?.GroupItems?.Where(groupItem => groupItem.Item.ItemType == ProjectManagement.BusinessEntities.ProductItemStructures.ItemAndPieceType.Item &&
                                                                        (groupItem.Item.Component.ProductType == ProjectManagement.BusinessEntities.ProductionProducts.ProductType.Floor ||
                                                                         groupItem.Item.Component.ProductType == ProjectManagement.BusinessEntities.ProductionProducts.ProductType.Wall ||
                                                                         groupItem.Item.Component.ProductType == ProjectManagement.BusinessEntities.ProductionProducts.ProductType.Truss))?.Sum(groupItem => groupItem.Item.ItemCostBreakdowns?.Where(itemCostBreakdown => itemCostBreakdown.LaborWorkType.WorkTypeId == _tableWorkType)?.Sum(itemCostBreakdown => itemCostBreakdown.WorkUnits) ?? 0) ?? 0;
            }
        }

        public EnhancedObservableCollection<TrackingPointModel> TrackingPoints
        {
            get { return ProductionGroup.TrackingPoints; }
            // Replaces the model's collection without a notification; CallPropertyChanges raises
            // it along with Cut, Built and TrackingPointStatus, which all read this collection.
            set { ProductionGroup.TrackingPoints = value; }
        }

        public string TrackingPointStatus
        {
            get
            {
                // Sorts completed points by ListOrder ascending and takes the last, so the
                // highest-ordered completed point names the status. For example, completed points
                // with orders 1 and 3 give the name of the one with order 3. A null collection or
                // no completed point gives an empty string.
                return TrackingPoints?.Where(trackingPoint => trackingPoint.IsCompleted)
                                      .OrderBy(trackingPoint => trackingPoint.ConfigureTrackingPoint.ListOrder)
                                      .Select(tp => tp.ConfigureTrackingPoint.Name)
                                      .LastOrDefault() ?? string.Empty;
            }
        }

        public int TrussCount
        {
            // Adds Quantity over every group item with no type filter, unlike the volume and piece
            // totals.
            get { return _productionGroup.GroupItems?.Sum(groupItem => groupItem.Quantity) ?? 0; }
        }

        public int PlyCount
        {
            // A null Ply counts as 0. For example, ply 2 at quantity 5 adds 10.
            get { return _productionGroup.GroupItems?.Sum(groupItem => groupItem.Item.Ply.GetValueOrDefault() * groupItem.Quantity) ?? 0; }
        }

        public Guid? WorkStationId
        {
            get { return ProductionGroup.ProductionDetails.WorkStationId; }
            set { ProductionGroup.ProductionDetails.WorkStationId = value; }
        }

        public GroupProductionInfo GroupProductionInfo
        {
            get { return _groupProductionInfo; }
            set
            {
                // Set raises the change for this property; the two extra notifications are needed
                // because both percentage getters read it. The view strings are not refreshed
                // here.
                Set(ref _groupProductionInfo, value);
                OnPropertyChanged(nameof(BuiltPercentage));
                OnPropertyChanged(nameof(CutPercentage));
            }
        }

        public string CutPercentageView
        {
            get { return _cutPercentageView; }
            set { Set(ref _cutPercentageView, value); }
        }

        public string BuiltPercentageView
        {
            get { return _builtPercentageView; }
            set { Set(ref _builtPercentageView, value); }
        }

        /// <summary>
        /// Call after the model's items or tracking points change, since the computed getters have
        /// no setter that could announce it. ProductionStatus and the view strings are not
        /// included.
        /// </summary>
        public void CallPropertyChanges()
        {
            OnPropertyChanged(nameof(this.PieceCount));       
            OnPropertyChanged(nameof(this.BoardFeet));
            OnPropertyChanged(nameof(this.TrussCount));
            OnPropertyChanged(nameof(this.PlyCount));
            OnPropertyChanged(nameof(this.SawWorkUnits));
            OnPropertyChanged(nameof(this.TableWorkUnits));
            OnPropertyChanged(nameof(this.TrackingPoints));
            OnPropertyChanged(nameof(this.TrackingPointStatus));
            OnPropertyChanged(nameof(this.Cut));
            OnPropertyChanged(nameof(this.Built));
            OnPropertyChanged(nameof(this.AssignedItems));
            OnPropertyChanged(nameof(this.BuiltPercentage));
            OnPropertyChanged(nameof(this.CutPercentage));
        }

        public void SetViewPercentages()
        {
            // When GroupProductionInfo is null, both view strings keep their previous values.
            if (GroupProductionInfo != null)
            {
                // Math.Round with zero digits uses round-half-to-even, so 2.5 shows as 2 and 3.5
                // as 4. Piece counts are formatted unrounded.
                BuiltPercentageView = string.Format("{0} nominal volume assembled out of {1}", Math.Round(GroupProductionInfo.NominalVolumeAssembled, 0), Math.Round(GroupProductionInfo.TotalNominalVolume, 0));
                CutPercentageView = string.Format("{0} pieces cut out of {1}", GroupProductionInfo.PiecesCut, GroupProductionInfo.TotalPieces);
            }
        }

        /// <summary>
        /// When GroupProductionInfo is set its totals are used. Otherwise the total is BoardFeet,
        /// and the done part is the board feet of the same items whose tracking point for the
        /// given id is completed. Either way 1 stands in for a zero total so the division stays
        /// finite. For example, 4 of 10 board feet done gives 40.
        /// </summary>
        private float GetBoardFootagePercentage(Guid itemConfigureTrackingPoint)
        {
            float totalFootage = 0.0f;
            float footageAccomplished = 0.0f;

            if (GroupProductionInfo != null)
            {
                footageAccomplished = GroupProductionInfo.NominalVolumeAssembled;
                // A zero total is replaced by 1, so nothing assembled out of nothing gives 0 / 1 =
                // 0 rather than NaN.
                totalFootage = GroupProductionInfo.TotalNominalVolume == 0 ? 1F : GroupProductionInfo.TotalNominalVolume;
            }
            else
            {
                totalFootage = BoardFeet == 0 ? 1F : BoardFeet;
                // Sums, item by item, the board feet of filtered items whose first tracking point
                // with the given id is completed. An item with no such point, or with null
                // TrackingPoints, counts as not done. Dividing each item by 144 here, instead of
                // the total as in BoardFeet, gives the same value up to float rounding.
                footageAccomplished = _productionGroup.GroupItems?.Where(groupItem => groupItem.Item.ItemType == ProjectManagement.BusinessEntities.ProductItemStructures.ItemAndPieceType.Item &&
                                                                                      (groupItem.Item.Component.ProductType == ProjectManagement.BusinessEntities.ProductionProducts.ProductType.Floor ||
                                                                                       groupItem.Item.Component.ProductType == ProjectManagement.BusinessEntities.ProductionProducts.ProductType.Wall ||
                                                                                       groupItem.Item.Component.ProductType == ProjectManagement.BusinessEntities.ProductionProducts.ProductType.Truss) &&
                                                                                      (groupItem.Item.TrackingPoints?.FirstOrDefault(itemTrackingPoint => itemTrackingPoint.ConfigureTrackingPointId == itemConfigureTrackingPoint)?.IsCompleted ?? false)).Sum(groupItem => (groupItem.Item.NominalVolume * groupItem.Quantity) / 144F) ?? 0;
            }

            // Returns a 0–100 scale, not a fraction, and applies no clamping to the result.
            return (footageAccomplished / totalFootage) * 100F;            
        }

        /// <summary>
        /// Same scheme as the board-foot percentage, but counting rectangular pieces. A total of
        /// zero is replaced by 1 so an empty group yields 0 rather than NaN. For example, 30 of 120
        /// pieces cut gives 25.
        /// </summary>
        private float GetPiecesCutPercentage(Guid itemConfigureTrackingPoint)
        {
            float totalPieces = 0.0f;
            float cutPieces = 0.0f;

            if (GroupProductionInfo != null)
            {
                cutPieces = GroupProductionInfo.PiecesCut;
                // Same zero-total guard as the board-foot percentage.
                totalPieces = GroupProductionInfo.TotalPieces == 0 ? 1F : GroupProductionInfo.TotalPieces;
            }
            else
            {
                totalPieces = PieceCount == 0 ? 1F : PieceCount;
                // Requires a non-null Pieces, like PieceCount, so the numerator is drawn from the
                // same items as the denominator.
                cutPieces = _productionGroup.GroupItems?.Where(groupItem => groupItem.Item.ItemType == ProjectManagement.BusinessEntities.ProductItemStructures.ItemAndPieceType.Item &&
                                                                            (groupItem.Item.Component.ProductType == ProjectManagement.BusinessEntities.ProductionProducts.ProductType.Floor ||
                                                                             groupItem.Item.Component.ProductType == ProjectManagement.BusinessEntities.ProductionProducts.ProductType.Wall ||
                                                                             groupItem.Item.Component.ProductType == ProjectManagement.BusinessEntities.ProductionProducts.ProductType.Truss) &&
                                                                            groupItem.Item.Pieces != null &&
                                                                            (groupItem.Item.TrackingPoints?.FirstOrDefault(itemTrackingPoint => itemTrackingPoint.ConfigureTrackingPointId == itemConfigureTrackingPoint)?.IsCompleted ?? false)).Sum(groupItem => groupItem.Item.RectangularPieces * groupItem.Quantity) ?? 0;
            }

            // For example, 30 cut of 120 gives 30 / 120 × 100 = 25.
            return (cutPieces / totalPieces) * 100F;  
        }

        private TrackingPointModel GetTrackingPoint(Guid configureTrackingPointsId)
        {
            // Only the first point with this id is returned; any later duplicates are ignored.
            return TrackingPoints?.FirstOrDefault(trackingPoint => trackingPoint.ConfigureTrackingPointId == configureTrackingPointsId);
        }
        #endregion
    }
}
