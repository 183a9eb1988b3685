/*
 * Holds one data-synchronization record: an organization id, a data provider id and a data id
 * string, filled from query rows by the sync event manager.
 */
using System;



namespace LormeNix.Common.DataTransferLib
{

    public sealed class DataSyncEvent
    {

        private System.Guid _organizationId;
        private System.Guid _dataProviderId;
        private string _dataId = string.Empty;



        public System.Guid OrganizationId {
            get
            {
                return this._organizationId;
            }
            set
            {
                this._organizationId = value;
            }
        }
        
        public System.Guid DataProviderId {
            get
            {
                return this._dataProviderId;
            }
            set
            {
                this._dataProviderId = value;
            }
        }
        
        public string DataId {
            get
            {
                return this._dataId;
            }
            set
            {
                // Assigning null stores an empty string, so DataId never reads back as null.
                this._dataId = (value == null ? string.Empty : value);
            }
        }
    }
}
