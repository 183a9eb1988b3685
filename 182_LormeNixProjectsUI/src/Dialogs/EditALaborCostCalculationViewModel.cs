using System;
using System.ComponentModel;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// What the labour cost breakdown edit dialog shows and gives back: the breakdown's unit cost
    /// and work units as entered, and whether each differs from the breakdown's own figure.
    /// </summary>
    public class EditALaborCostCalculationViewModel : INotifyPropertyChanged
    {
        private ItemCostBreakdown _itemCostBreakdown;
        private decimal? _costIncreasedValue;
        private decimal? _workUnitIncreasedValue;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Takes the breakdown to edit: its unit cost and work units are the values to start from.
        /// </summary>
        public void Initialize(ItemCostBreakdown itemCostBreakdown)
        {
            _itemCostBreakdown = itemCostBreakdown ?? throw new ArgumentNullException(nameof(itemCostBreakdown));
            CostIncreasedValue = itemCostBreakdown.UnitCost;
            WorkUnitIncreasedValue = itemCostBreakdown.WorkUnits;
            OnPropertyChanged(nameof(LaborCostCategoryName));
        }

        public string LaborCostCategoryName => _itemCostBreakdown?.LaborCostCategoryName;

        /// <summary>
        /// The unit cost entered; null when the field is empty.
        /// </summary>
        public decimal? CostIncreasedValue
        {
            get { return _costIncreasedValue; }
            set { _costIncreasedValue = value; OnPropertyChanged(nameof(CostIncreasedValue)); OnPropertyChanged(nameof(IsCostChanged)); }
        }

        /// <summary>
        /// The work units entered; null when the field is empty.
        /// </summary>
        public decimal? WorkUnitIncreasedValue
        {
            get { return _workUnitIncreasedValue; }
            set { _workUnitIncreasedValue = value; OnPropertyChanged(nameof(WorkUnitIncreasedValue)); OnPropertyChanged(nameof(IsWorkUnitChanged)); }
        }

        public bool IsCostChanged => _itemCostBreakdown != null && _costIncreasedValue != _itemCostBreakdown.UnitCost;

        public bool IsWorkUnitChanged => _itemCostBreakdown != null && _workUnitIncreasedValue != _itemCostBreakdown.WorkUnits;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
