/*
 * Models one row of a two-level checklist: a fixed id, parent id, configurable flag and name, plus
 * a mutable IsCalculated flag. Setting IsCalculated stores the value through ObservableObject's
 * Set. Only when Set returns true is the stored value passed to the callback given at
 * construction, so the row writes back into the object that built it.
 */
using System;

using LormeNix.Foundation.Utilities;

namespace LormeNix.Admin.UI.SystemConfig
{
    public class ItemSummaryValueConfigurationNode : ObservableObject
    {
        private readonly int _id = default;
        private readonly int _parentId = default;
        private readonly bool _isConfigurable = default;
        private readonly string _name = default;
        private bool _isCalculated = default;

        private Action<bool> _isCalculatedUpdater = default;

        public ItemSummaryValueConfigurationNode(int id, int parentId, bool isConfigurable, string name, bool isCalculated,
            Action<bool> isCalculatedUpdater)
        {
            _id = id;
            _parentId = parentId;
            _isConfigurable = isConfigurable;
            _name = name;
            _isCalculated = isCalculated;
            _isCalculatedUpdater = isCalculatedUpdater;
        }

        public int Id => _id;
        public int ParentId => _parentId;
        public bool IsConfigurable => _isConfigurable;
        public string Name => _name;

        public bool IsCalculated
        {
            get => _isCalculated;

            set
            {
                if (Set(ref _isCalculated, value))
                {
                    // A null updater, which header rows pass, keeps the change local to the row.
                    _isCalculatedUpdater?.Invoke(_isCalculated);
                }
            }
        }
    }
}
