/*
 * Stores a named report style sheet as an owned entity: its XML text, an optional shared image and
 * an optional block id. Each setter raises its change notification only when the value actually
 * differs. The SharedImage setter also keeps SharedImageId in step with the assigned image.
 */
using System;
using System.Data.SqlTypes;
using System.Xml;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessEntities.ReportDefinitions
{
    [Serializable]
    public class ReportStyleSheet : BaseLormeNixOwnedEntity
    {
        private string _name;
        private string _description;
        private Guid? _sharedImageId;
        /// <summary>
        /// Binds this object field to _sharedImageId through AssociateAttribute.
        /// </summary>
        [LormeNix.Infrastructure.Entity.AssociateAttribute("_sharedImageId", true)]
        private SharedImage _sharedImage;
        private string _styleSheetXml;
        private Guid? _blockId;

        #region properties

        public string Name
        {
            get { return _name; }

            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public string Description
        {
            get { return _description; }

            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        public Guid? SharedImageId
        {
            get { return _sharedImageId; }

            // Setting the id alone leaves any assigned SharedImage object as it is.
            set
            {
                if (_sharedImageId != value)
                {
                    _sharedImageId = value;
                    OnPropertyChanged("SharedImageId");
                }
            }
        }

        public SharedImage SharedImage
        {
            get
            {
                return _sharedImage;
            }

            // Assigning an image copies its Id into _sharedImageId, and null clears it; only the
            // SharedImage change is raised.
            set
            {
                if (_sharedImage != value)
                {
                    _sharedImage = value;
                    if (value != null)
                    {
                        _sharedImageId = value.Id;
                    }
                    else
                    {
                        _sharedImageId = null;
                    }

                    OnPropertyChanged("SharedImage");
                }
            }
        }

        public string StyleSheetXml
        {
            get { return _styleSheetXml; }

            // The change notification is raised under the name Xml, so listeners for this property
            // must watch that name.
            set
            {
                if (_styleSheetXml != value)
                {
                    _styleSheetXml = value;
                    OnPropertyChanged("Xml");
                }
            }
        }

        public Guid? BlockId
        {
            get { return _blockId; }
            set
            {
                if (_blockId != value)
                {
                    _blockId = value;
                    OnPropertyChanged("BlockId");
                }
            }
        }

        #endregion

        #region construction

        public ReportStyleSheet()
        {
        }

        /// <summary>
        /// Fields are set directly, so no change notifications are raised while the object is
        /// built.
        /// </summary>
        public ReportStyleSheet(Guid id, string name, string description, Guid? sharedImageId, string xml, Guid? blockId, SqlBinary timestamp, bool isUserDefined, bool isActive)
            : base(id, isUserDefined, isActive)
        {
            _name = name;
            _description = description;
            _sharedImageId = sharedImageId;
            _styleSheetXml = xml;
            _blockId = blockId;

            TimeStamp = timestamp;
        }

        #endregion
    }
}
