/*
 * Tree node for an individual item that adds length details to its label when the item is
 * stock-length material. The label starts from the base label. When the item manager reports
 * stock-length material, the piece's actual measurement is converted to a current-culture string
 * with the "Small" parameter and passed to FormatLabel, and the converted stock length is appended
 * in parentheses. Listeners on the piece's ActualMeasurement and StockLength properties raise a
 * Label change so the node refreshes. Disposal removes the listeners on the piece.
 */
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Units.UI;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using System;
using System.Globalization;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    public class IndividualItemViewModel : CompositeItemViewModel
    {
        #region Member Fields

        /// <summary>
        /// One converter instance is shared by every node of this type.
        /// </summary>
        private static readonly LengthConverter LengthConverter = new LengthConverter();
        private readonly IndividualItem _individualItem;
        /// <summary>
        /// Resolved once per instance during field initialization, before the constructor body
        /// runs.
        /// </summary>
        private readonly ItemManagerBC _itemMBC = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>(); 

        #endregion

        #region Constructors

        public IndividualItemViewModel(IndividualItem item, TreeViewModel parent, Guid shellId)
            : base(item, parent, shellId)
        {
            _individualItem = item;
        }

        #endregion

        #region Public Properties

        public override String Label
        {
            get
            {
                var label = base.Label;
                var measurement = GetActualMeasurement();
                // A null measurement means the item is not stock-length material, so the base
                // label is returned unchanged.
                if (measurement != null)
                {
                    label = FormatLabel(label, null, measurement);
                    var stockLength = GetStockLength();
                    // For example, a stock length that converts to "6000" appends " (6000)" to the
                    // formatted label.
                    if (stockLength != null)
                    {
                        label += " (" + stockLength + ")";
                    }
                }
                return label;
            }
        }

        #endregion

        #region Overridden Members

        protected override void InitializeEvents()
        {
            base.InitializeEvents();

            // With no piece there is nothing to listen to, so only the base listeners exist.
            if (_individualItem.Piece is not null)
            {
                EventManager.AddPropertyChangedListener(_individualItem.Piece, "ActualMeasurement", () => OnLabelChanged());
                EventManager.AddPropertyChangedListener(_individualItem.Piece, "StockLength", () => OnLabelChanged());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                EventManager.RemoveListeners(_individualItem.Piece);
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        private object GetActualMeasurement()
        {
            // Each call asks the manager again, so one Label read checks IsStockLengthMaterial
            // twice.
            return _itemMBC.IsStockLengthMaterial(_individualItem) ? LengthConverter.Convert(_individualItem.Piece.ActualMeasurement, typeof(string), "Small", CultureInfo.CurrentCulture) : null;
        }

        private object GetStockLength()
        {
            return _itemMBC.IsStockLengthMaterial(_individualItem) ? LengthConverter.Convert(_individualItem.Piece.StockLength, typeof(string), "Small", CultureInfo.CurrentCulture) : null;
        }
        #endregion
    }
}
