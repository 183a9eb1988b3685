/*
 * Holds the settings passed to a truss material view: lumber defaults, the usage category, a
 * starting entity type ID, the facility, a manufacturer-level flag, an owner handle and a
 * substitution flag. Each value is a plain get and set pair with no checks, so callers can
 * overwrite any default after construction.
 */
using System;
using LormeNix.Common;
using LormeNix.EntityTypes;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.Materials.TrussMaterial
{
    public class TrussMaterialViewParams
    {
        #region fields
        private TrussLumberDefaultsWrapper _trussLumberDefaults;
        private EntityTypeUsageCategory _defaultUsage;
        private Guid _initialEntityTypeId;
        private IOrganization _facility;
        private bool _isManufacturerLevel;
        /// <summary>
        /// Native handle, which stays IntPtr.Zero until a caller sets it.
        /// </summary>
        private IntPtr _owner;
        private bool _performSubstitution;
        #endregion

        #region properties
        public TrussLumberDefaultsWrapper TrussLumberDefaults
        {
            get { return _trussLumberDefaults; }
            set { _trussLumberDefaults = value; }
        }

        public EntityTypeUsageCategory DefaultUsage
        {
            get { return _defaultUsage; }
            set { _defaultUsage = value; }
        }

        public Guid InitialEntityTypeId
        {
            get { return _initialEntityTypeId; }
            set { _initialEntityTypeId = value; }
        }

        public IOrganization Facility
        {
            get { return _facility; }
            set { _facility = value; }
        }

        public bool IsManufacturerLevel
        {
            get { return _isManufacturerLevel; }
            set { _isManufacturerLevel = value; }
        }

        public IntPtr Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        public bool PerformSubstitution
        {
            get { return _performSubstitution; }
            set { _performSubstitution = value; }
        }

        #endregion

        #region constructors
        /// <summary>
        /// Defaults are a new TrussLumberDefaultsWrapper, Truss usage, Guid.Empty as the starting
        /// type, no facility, IsManufacturerLevel false, a zero owner handle and substitution
        /// turned on.
        /// </summary>
        public TrussMaterialViewParams()
        {
            _trussLumberDefaults = new TrussLumberDefaultsWrapper();
            _defaultUsage = EntityTypeUsageCategory.Truss;
            _initialEntityTypeId = Guid.Empty;
            _facility = null;
            _isManufacturerLevel = false;
            _owner = IntPtr.Zero;
            _performSubstitution = true;
        }
        #endregion
    }
}
