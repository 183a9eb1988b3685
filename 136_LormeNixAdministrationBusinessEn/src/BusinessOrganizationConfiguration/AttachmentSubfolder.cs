/*
 * Holds a relative folder path with a facility identifier and a folder type, raising a change
 * notification only when the path changes and using the path as its display text.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.Common.EntityDefinitions;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    [Serializable]
    public class AttachmentSubfolder : Notifiable
    {
        private string _relativePath;
        private Guid _facilityId;
        private FolderType _folderType;

        public AttachmentSubfolder()
        { }

        public AttachmentSubfolder(string relativePath, Guid facilityId, FolderType folderType)
        {
            _relativePath = relativePath;
            _facilityId = facilityId;
            _folderType = folderType;
        }

        public string RelativePath
        {
            get { return _relativePath; }
            // Notifies only when the new path differs, so assigning the same path again raises no
            // event.
            set
            {
                if (_relativePath != value)
                {
                    _relativePath = value;
                    OnPropertyChanged("RelativePath");
                }
            }
        }

        /// <summary>
        /// With the parameterless constructor the path stays null until set, so this returns null
        /// in that case.
        /// </summary>
        public override string ToString()
        {
            return this.RelativePath;
        }

        public Guid FacilityId
        {
            get { return _facilityId; }
            // Unlike RelativePath, this setter and the FolderType setter raise no change
            // notification.
            set { _facilityId = value; }
        }

        public FolderType FolderType
        {
            get { return _folderType; }
            set { _folderType = value; }
        }
    }
}
