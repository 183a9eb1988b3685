using System.ComponentModel;
using System.Runtime.CompilerServices;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI
{
    /// <summary>
    /// The pricing details of an item or service, as the add materials and service selection
    /// dialogs and the item list show them: a copy of the item's pricing taken when the model is
    /// made, each value under the name of the pricing field that edits it (the dialogs find the
    /// edited value by that name and hand it to the pricing engine, then make the model again).
    /// </summary>
    public class PricingItemDetailsModel : INotifyPropertyChanged
    {
        private decimal _materialCost;
        private decimal _laborCost;
        private decimal _deliveryCost;
        private decimal _discountPercent;
        private decimal _discount;
        private decimal _markupPercent;
        private decimal _markup;
        private decimal _marginPercent;
        private decimal _margin;
        private decimal _markupAmountPerWorkUnit;
        private decimal _unitPrice;
        private decimal _quantity;
        private decimal _totalCost;

        public PricingItemDetailsModel(Item item)
        {
            Item = item;
            Pricing pricing = item?.Pricing;
            if (pricing != null)
            {
                _materialCost = pricing.MaterialCost;
                _laborCost = pricing.LaborCost;
                _deliveryCost = pricing.DeliveryCost;
                _discountPercent = pricing.DiscountPercent;
                _discount = pricing.Discount;
                _markupPercent = pricing.MarkupPercent;
                _markup = pricing.Markup;
                _marginPercent = pricing.MarginPercent;
                _margin = pricing.Margin;
                _markupAmountPerWorkUnit = pricing.MarkupAmountPerWorkUnit;
                _unitPrice = pricing.UnitSellingPrice;
                _totalCost = pricing.TotalCost;
            }

            _quantity = item == null ? 0 : (decimal)item.UserQuantity;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The item or service the pricing is of.</summary>
        public Item Item { get; }

        public decimal MaterialCost { get => _materialCost; set => Set(ref _materialCost, value); }

        public decimal LaborCost { get => _laborCost; set => Set(ref _laborCost, value); }

        public decimal DeliveryCost { get => _deliveryCost; set => Set(ref _deliveryCost, value); }

        public decimal DiscountPercent { get => _discountPercent; set => Set(ref _discountPercent, value); }

        public decimal Discount { get => _discount; set => Set(ref _discount, value); }

        public decimal MarkupPercent { get => _markupPercent; set => Set(ref _markupPercent, value); }

        public decimal Markup { get => _markup; set => Set(ref _markup, value); }

        public decimal MarginPercent { get => _marginPercent; set => Set(ref _marginPercent, value); }

        public decimal Margin { get => _margin; set => Set(ref _margin, value); }

        public decimal MarkupAmountPerWorkUnit { get => _markupAmountPerWorkUnit; set => Set(ref _markupAmountPerWorkUnit, value); }

        /// <summary>The selling price of one unit.</summary>
        public decimal UnitPrice
        {
            get => _unitPrice;
            set
            {
                if (Set(ref _unitPrice, value))
                {
                    OnPropertyChanged(nameof(TotalPrice));
                }
            }
        }

        public decimal Quantity
        {
            get => _quantity;
            set
            {
                if (Set(ref _quantity, value))
                {
                    OnPropertyChanged(nameof(TotalPrice));
                }
            }
        }

        public decimal TotalCost { get => _totalCost; set => Set(ref _totalCost, value); }

        /// <summary>The unit price times the quantity.</summary>
        public decimal TotalPrice => _unitPrice * _quantity;

        /// <summary>The total cost over the quantity (nothing for no quantity).</summary>
        public decimal UnitCost => _quantity == 0 ? 0 : _totalCost / _quantity;

        private bool Set(ref decimal field, decimal value, [CallerMemberName] string propertyName = null)
        {
            if (field == value)
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
