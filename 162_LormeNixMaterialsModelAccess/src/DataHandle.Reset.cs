using System;
using System.Data.SqlTypes;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// How the business model (part 105) learns that what the handle holds has changed: a stamp of
    /// the handle's materials data that moves on each commit, rollback and reload, and whether the
    /// handle's data is out of date with the store (a commit failed, so the handles hold edits the
    /// store lacks) until the next reload.
    /// </summary>
    public sealed partial class DataHandle
    {
        private long _materialsVersion = 1;

        public SqlBinary HandleMaterialsTimestamp => new SqlBinary(BitConverter.GetBytes(_materialsVersion));

        public bool DataOutOfDate { get; private set; }

        /// <summary>
        /// Reloads when the data is out of date; true when it did.
        /// </summary>
        public bool CheckForReset()
        {
            if (!DataOutOfDate)
                return false;
            Invalidate();
            return true;
        }

        /// <summary>
        /// The same check for a screen that holds the lock of a zone of an organization's data
        /// (null and Guid.Empty: none): the lock keeps others from changing that data, so only the
        /// handle's own state decides.
        /// </summary>
        public bool CheckForReset(MaterialSoftLock.LockingZone? lockZone, Guid lockOrgId)
        {
            return CheckForReset();
        }

        /// <summary>
        /// Drops every loaded part and the selection, so each part reads the store again on first
        /// use.
        /// </summary>
        public void Invalidate()
        {
            _businessCollection = null;
            _manufacturerCollection = null;
            _symbolCollection = null;
            _applicationCategoryCollection = null;
            _materialCategoryCollection = null;
            _propertyTypeCollection = null;
            _compositePropertyTypeCollection = null;
            _facilityCostingCollection = null;
            _aliasCollection = null;
            _partCodeMaterialCollection = null;
            _substitutionRuleCollection = null;
            _materialKeys = null;
            Select(Guid.Empty, null);
            DataOutOfDate = false;
            _materialsVersion++;
        }
    }
}
