using LormeNix.Common.BusinessEntities;

using System;
using System.Collections.Generic;

namespace LormeNix.Management.Reporting.Entities
{
    /// <summary>
    /// This class represents project information for the Management Reporting module.
    /// </summary>
    public class ProjectData : IntData, IUserDefinedFields
    {
        /// <summary>
        /// Every field except the user defined fields is set only in the constructor, so a
        /// project's details do not change after it is created.
        /// </summary>
        private string _name;
        private string _facilityName;
        private PostalData _postalAddressData;
        private string _siteName;
        private string _reference;
        private Guid _facilityId;
        private NoteData _note;
        private string _category;
        private Dictionary<string, object> _userDefinedFields;
        private DirectoryPath _attachmentPath;
        private string _subdivision;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectData" /> class.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="facilityId">The facility id.</param>
        /// <param name="name">The name.</param>
        /// <param name="facilityName">Name of the facility.</param>
        /// <param name="formattedNote">The formatted note.</param>
        /// <param name="postalAddressData">The postal address data.</param>
        /// <param name="siteName">Name of the site.</param>
        /// <param name="reference">The reference.</param>
        /// <param name="category">The category.</param>
        /// <param name="attachmentPath">DirectoryPath to attachments location</param>
        /// <param name="subdivision">Name of the project subdivision</param>
        public ProjectData(long projectId, Guid facilityId, string name, string facilityName, string formattedNote, PostalData postalAddressData, string siteName, string reference, string category, DirectoryPath attachmentPath, string subdivision)
            : base(projectId)
        {
            _name = name;
            _facilityName = facilityName;
            _postalAddressData = postalAddressData;
            _siteName = siteName;
            _reference = reference;
            _facilityId = facilityId;
            // The formatted note is wrapped in a new NoteData when the project is built, so Note
            // always returns an object, even when formattedNote is null or empty.
            _note = new NoteData(formattedNote);
            _category = category;
            _attachmentPath = attachmentPath;
            _subdivision = subdivision;
            // The user defined fields start out as an empty dictionary. Callers can add to it, or
            // replace it through the setter.
            _userDefinedFields = new Dictionary<string, object>();
        }

        /// <summary>
        /// Gets the name of the facility.
        /// </summary>
        /// <value>The name of the facility.</value>
        public string FacilityName
        {
            get { return _facilityName; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets the note.
        /// </summary>
        public NoteData Note
        {
            get { return _note; }
        }

        /// <summary>
        /// Gets the postal address data.
        /// </summary>
        /// <value>The postal address data.</value>
        public PostalData PostalAddressData
        {
            get { return _postalAddressData; }
        }

        /// <summary>
        /// Gets the reference.
        /// </summary>
        /// <value>The reference.</value>
        public string Reference
        {
            get { return _reference; }
        }

        /// <summary>
        /// Gets the name of the site.
        /// </summary>
        /// <value>The name of the site.</value>
        public string SiteName
        {
            get { return _siteName; }
        }

        /// <summary>
        /// Gets the facility id.
        /// </summary>
        /// <value>The facility id.</value>
        public Guid FacilityId
        {
            get { return _facilityId; }
        }

        /// <summary>
        /// Gets the category.
        /// </summary>
        /// <value>The category.</value>
        public string Category
        {
            get { return _category; }
        }

        /// <summary>
        /// Gets the attachment path.
        /// </summary>
        /// <value>The attachment path.</value>
        public string AttachmentPath
        {
            // Concatenating with string.Empty turns the DirectoryPath into a string through its
            // ToString. When _attachmentPath is null the result is an empty string, not null.
            get { return _attachmentPath + string.Empty; }
        }

        /// <summary>
        /// Gets the name of the subdivision.
        /// </summary>
        /// <value>The name of the subdivision.</value>
        public string Subdivision
        {
            get { return _subdivision; }
        }

        /// <summary>
        /// Gets or sets the user defined fields.
        /// </summary>
        /// <value>The user defined fields.</value>
        public Dictionary<string, object> UserDefinedFields
        {
            // The getter hands back the live dictionary, not a copy, so report code that changes
            // it changes this project's data.
            get { return _userDefinedFields; }
            set { _userDefinedFields = value; }
        }
    }
}
