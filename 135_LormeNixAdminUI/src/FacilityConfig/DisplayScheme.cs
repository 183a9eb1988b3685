using LormeNix.Administration.BusinessEntities.Integration;

using LormeNix.Foundation.Utilities;

namespace LormeNix.Admin.UI.FacilityConfig
{
    /// <summary>
    /// Wraps a MgmtScheme for editing. Name, IsActive and XML write straight through to the wrapped
    /// template.
    /// </summary>
    public class DisplayScheme : ObservableObject
    {     
        private MgmtScheme _template;
        private bool _isEditingName;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayScheme"/> class.
        /// </summary>
        /// <param name="template">The template.</param>
        public DisplayScheme(MgmtScheme template)
        {
            _template = template;
            _isEditingName = false;
        }

        /// <summary>
        /// Replacing the template also raises notifications for every property read from it, so
        /// bound views refresh.
        /// </summary>
        public MgmtScheme Template
        {
            get { return _template; }
            set
            {
                if (_template != value)
                {
                    _template = value;
                    OnPropertyChanged(() => Template);
                    OnPropertyChanged(() => Id);
                    OnPropertyChanged(() => Name);
                    OnPropertyChanged(() => IsActive);
                    OnPropertyChanged(() => XML);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the name of this <see cref="DisplayScheme"/> is being edited.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the name is being edited; otherwise, <c>false</c>.
        /// </value>
        public bool IsEditingName
        {
            get { return _isEditingName; }
            set
            {
                Set(ref _isEditingName, value, () => IsEditingName);
            }
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public System.Guid Id
        {
            get
            {
                return _template.Id;
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get
            {
                return _template.Name;
            }
            set
            {
                // Stored trimmed, so names differing only in surrounding spaces count as equal. A
                // null value throws here.
                string newName = value.Trim();

                if (_template.Name != newName)
                {
                    _template.Name = newName;
                    OnPropertyChanged(() => Name);
                    // A real rename ends the name-editing state. An unchanged name leaves editing
                    // on.
                    IsEditingName = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the scheme is active.
        /// </summary>
        /// <value>
        ///   <c>true</c> if active; otherwise, <c>false</c>.
        /// </value>
        public bool IsActive
        {
            get
            {
                return _template.IsActive;
            }
            set
            {
                if (_template.IsActive != value)
                {
                    _template.IsActive = value;
                    OnPropertyChanged(() => IsActive);
                }
            }
        }

        /// <summary>
        /// Gets or sets the XML.
        /// </summary>
        /// <value>
        /// The XML.
        /// </value>
        public string XML
        {
            get
            {
                return _template.XML;
            }
            set
            {
                value = value.Trim();

                if (_template.XML != value)
                {
                    _template.XML = value;
                    OnPropertyChanged(() => XML);
                }
            }
        }
    }
}
