/*
 * Wraps one aggregate item together with its aggregate set and the individual items it gathers, so
 * they can be bound as one row. Name, quantity, piece and pricing are read through to the
 * aggregate item on every access. Only the selection flag is held by the model itself.
 */
using LormeNix.Foundation.Utilities;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System.Collections.Generic;

namespace LormeNix.Projects.UI.Dialogs
{
    public class AccumulationProductModel : ObservableObject
    {
        /// <summary>
        /// Starts selected, so every new model counts as chosen until the user clears it.
        /// </summary>
        private bool _isSelected = true;

        public AccumulationProductModel(AggregateSet accumulationSet, AggregateItem aggItem, IEnumerable<IndividualItem> accumulatedItems)
        {
            AccumulationSet = accumulationSet;
            AccumulationProduct = aggItem;
            AccumulatedItems = accumulatedItems;
        }
        public AggregateItem AccumulationProduct { get; }

        public AggregateSet AccumulationSet { get; }

        public IEnumerable<IndividualItem> AccumulatedItems { get; }

        public string Name
        {
            get { return AccumulationProduct.Name; }
            // Writing the name changes the wrapped aggregate item itself.
            set { AccumulationProduct.Name = value; }
        }

        public float TotalQuantity
        {
            get { return AccumulationProduct.TotalQuantity; }
        }

        public Piece Piece => AccumulationProduct.Piece;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
        public Pricing Pricing => AccumulationProduct.Pricing;

        public decimal TotalContractPrice => Pricing.GetContractPrice(AccumulationProduct);

        /// <summary>
        /// The float quantity is cast to decimal before multiplying; for example, 2.5 units at a
        /// unit cost of 4 give 10.
        /// </summary>
        public decimal TotalCost => (decimal)TotalQuantity * Pricing.GetUnitCost();
    }

}
