using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// A named set of truss lumber defaults of a configuration block, one of which is the block's
    /// default.
    /// </summary>
    [Serializable]
    public class MaterialDefaultsScheme : CacheableEntity
    {
        private string _name;
        private Guid _configurationBlockId;
        private bool _isDefault;
        private IList<TrussLumberDefaults> _trussLumberDefaults;

        public MaterialDefaultsScheme(Guid id, Guid configurationBlockId, string name, bool isDefault, IList<TrussLumberDefaults> trussLumberDefaults)
            : base(id)
        {
            _configurationBlockId = configurationBlockId;
            _name = name;
            _isDefault = isDefault;
            _trussLumberDefaults = trussLumberDefaults ?? new List<TrussLumberDefaults>();
        }

        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value, "Name"); }
        }

        public Guid ConfigurationBlockID
        {
            get { return _configurationBlockId; }
            set { Set(ref _configurationBlockId, value, "ConfigurationBlockID"); }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set { Set(ref _isDefault, value, "IsDefault"); }
        }

        public IList<TrussLumberDefaults> TrussLumberDefaults
        {
            get { return _trussLumberDefaults; }
            set { _trussLumberDefaults = value ?? new List<TrussLumberDefaults>(); }
        }
    }
}
