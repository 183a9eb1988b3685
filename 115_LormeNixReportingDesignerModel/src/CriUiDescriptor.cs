using System;
using System.Windows.Media;

using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.BusinessManagers.Helpers;
using System.Windows;
using LormeNix.Reporting.Resources;
using System.IO;
using LormeNix.Foundation.Core.Exceptions;

namespace LormeNix.Reporting.DesignerModel
{
    /// <summary>
    /// Holds the extra details about a CRI that may be presented to the user, particularlity via the CRI gallery.
    /// </summary>
    public class CriUiDescriptor
    {
        /// <summary>
        /// Gallery images are requested at this fixed size, 63 by 47.
        /// </summary>
        const double _galleryImageWidth = 63;
        const double _galleryImageHeight = 47;

        string _criType;
        string _displayName;
        string _description;
        Drawing _criImage;
        string _assembly;
        string _className;
        bool _isCriAvailable;
        bool _isConfigurable;
        bool _isLormeNixCri;

        /// <summary>
        /// The CRI Type (GUID) of the CRI that this descriptor represents.
        /// </summary>
        public string CriType
        {
            get
            {
                return _criType;
            }
            set
            {
                _criType = value;
            }
        }

        /// <summary>
        /// The display name of the CRI that this descriptor represents.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
            }
        }

        /// <summary>
        /// The description of the CRI that this descriptor represents.
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        /// <summary>
        /// Indicates whether the associated CRI supports a gallery image.
        /// </summary>
        public bool HasGalleryImage
        {
            get
            {
                return _criImage != null;
            }
        }

        /// <summary>
        /// Indicates whether corresponding to the CRI Type is available.
        /// </summary>
        public bool IsCriAvailable
        {
            get
            {
                return _isCriAvailable;
            }
        }

        /// <summary>
        /// Indicates whether configuration of the CRI Type is supported.
        /// </summary>
        public bool IsConfigurable
        {
            get
            {
                return _isConfigurable;
            }
        }

        /// <summary>
        /// Indicates whether the CRI is a 1st party LormeNix CRI.
        /// </summary>
        public bool IsLormeNixCri
        {
            get
            {
                return _isLormeNixCri;
            }
            set
            {
                _isLormeNixCri = value;
            }
        }

        /// <summary>
        /// The gallery image.
        /// </summary>
        public Drawing CriImage
        {
            get
            {
                return _criImage;
            }
        }

        /// <summary>
        /// The filename for the CRI Assembly.
        /// </summary>
        public string CriAssembly
        {
            get
            {
                return _assembly;
            }
            set
            {
                _assembly = value;
            }
        }

        /// <summary>
        /// The fully qualified name of the class that implementes the corresponding CRI Type interface.
        /// </summary>
        public string CriClass
        {
            get
            {
                return _className;
            }
            set
            {
                _className = value;
            }
        }

        private CriUiDescriptor(string type, string displayName, string description, bool isCriAvailable, bool isConfigurable, Drawing criImage)
        {
            _criType = type;
            _criImage = criImage;
            _displayName = displayName;
            _description = description;
            _isCriAvailable = isCriAvailable;
            _isConfigurable = isConfigurable;
            _isLormeNixCri = false;
        }

        /// <summary>
        /// Generates a CriUiDescriptor for the specified CRI Type.
        /// </summary>
        /// <param name="criType">The CRI Type.</param>
        public static CriUiDescriptor CreateCriDescriptor(string criType)
        {
            CustomReportItemEntry criEntry;
            if (EntityCustomReportItemHelper.CriManager.TryGetCriByType(criType, out criEntry))
            {
                return CreateCriDescriptor(criEntry);
            }
            else
            {
                // An unknown type still gets a descriptor, with the type used as its display name,
                // not available, and not configurable, so the gallery can still show it.
                return new CriUiDescriptor(criType, criType, string.Empty, false, false, null);
            }
        }

        /// <summary>
        /// Generates a CriUiDescriptor for the specified CRI Entry.
        /// </summary>
        /// <param name="criEntry">The CRI Entry.</param>
        public static CriUiDescriptor CreateCriDescriptor(CustomReportItemEntry criEntry)
        {
            // Instance data is loaded into a clone, so the registered entry is left as it was.
            CustomReportItemEntry clonedEntry = criEntry.CreateClone();
            Drawing criImage = null;
            // Falls back to the CRI type as display name and an empty description when instance
            // data cannot be loaded or the entry's values are blank.
            string displayName = criEntry.CriType;
            string description = string.Empty;
            bool isCriAvailable = false;
            bool isConfigurable = false;

            if (EntityCustomReportItemHelper.GetCriInstanceData(clonedEntry, _galleryImageWidth, _galleryImageHeight))
            {
                isCriAvailable = true;

                if (!string.IsNullOrWhiteSpace(clonedEntry.DisplayName))
                {
                    displayName = clonedEntry.DisplayName;
                }
                if (!string.IsNullOrWhiteSpace(clonedEntry.Description))
                {
                    description = clonedEntry.Description;
                }
                criImage = clonedEntry.GalleryImage;
                isConfigurable = clonedEntry.IsConfigurable;
            }

            // The assembly is stored as a file name only, without its directory.
            return new CriUiDescriptor(criEntry.CriType, displayName, description, isCriAvailable, isConfigurable, criImage) { CriAssembly = Path.GetFileName(criEntry.CriFileName), CriClass = criEntry.CriClassName, IsLormeNixCri = criEntry.IsLormeNix };
        }

        /// <summary>
        /// Generates a CriUiDescriptor for the specified assembly type, typically used when instantiating for the gallery to display a downloadable CRI.
        /// </summary>
        /// <param name="assemblyType">The type from an unloaded CRI assembly.</param>
        public static CriUiDescriptor CreateCriDescriptor(Type assemblyType)
        {
            Drawing criImage = null;
            string displayName = assemblyType.Name;
            string description = string.Empty;
            bool isCriAvailable = false;
            bool isConfigurable = false;

            CustomReportItemEntry criEntry =
                CustomReportItemEntry.CreateFromType(assemblyType);

            if (EntityCustomReportItemHelper.GetCriInstanceData(criEntry, _galleryImageWidth, _galleryImageHeight))
            {
                isCriAvailable = true;

                // Unlike the entry overload, the display name is taken as given, even when it is
                // blank.
                displayName = criEntry.EntityDisplayName;

                if (!string.IsNullOrWhiteSpace(criEntry.Description))
                {
                    description = criEntry.Description;
                }
                isConfigurable = criEntry.IsConfigurable;
                criImage = criEntry.GalleryImage;
            }

            // The CRI type here is the short type name, while CriClass holds the full name.
            return new CriUiDescriptor(assemblyType.Name, displayName, description, isCriAvailable, isConfigurable, criImage) { CriClass = assemblyType.FullName, CriAssembly = Path.GetFileName(assemblyType.Assembly.Location) };
        }

        /// <summary>
        /// Launches the CRI configuration dialog for the specified CRI, if available.
        /// </summary>
        /// <param name="configurableCri">The CRI to be configured by the user.</param>
        /// <param name="ownerWindow">The owning window that should be used for any dialog Owner property.</param>
        /// <returns>True if the client should continue further processing, false otherwise.</returns>
        public static bool ConfigureCri(CriUiDescriptor configurableCri, Window ownerWindow)
        {
            // Returns true when there is nothing to configure, so the caller goes on; an exception
            // also leaves it true after the warning is shown.
            bool retVal = true;
            if (configurableCri != null && configurableCri.IsCriAvailable && configurableCri.IsConfigurable)
            {
                try
                {
                    // The CRI instance exists only while its dialog runs and is disposed
                    // afterwards.
                    using (ICustomReportItem cri = 
                        EntityCustomReportItemHelper.CreateCustomReportItem(configurableCri.CriType))
                    {
                        retVal = CriUiDescriptor.LaunchCriConfiguration(cri, ownerWindow);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                    String.Format(ReportingResourceHelper.GetResourceString("MessageBox_Error_CriConfigDialogError"), configurableCri.CriType, ex),
                    ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                    ExceptionHelper.Instance.ProcessException(ex);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Launches the CRI configuration dialog for the specified CRI type allocated to the specified assembly, if available.
        /// </summary>
        /// <param name="criType">The CRI to be configured by the user.</param>
        /// <param name="criAssembly">The Assembly from which the CRI was obtained by the user.</param>
        /// <param name="ownerWindow">The owning window that should be used for any dialog Owner property.</param>
        /// <returns>True if the CRI was configured, false if the CRI was not configurable.</returns>
        public static bool ConfigureCriByType(string criType, string criAssembly, Window ownerWindow)
        {
            // Returns false when either argument is blank, when the CRI is not configurable, or
            // after a failure has been reported.
            if (!string.IsNullOrWhiteSpace(criType) && !string.IsNullOrWhiteSpace(criAssembly))
            {
                try
                {
                    using (ICustomReportItem cri =
                              EntityCustomReportItemHelper.CreateCustomReportItem(criType, criAssembly))
                    {
                        return CriUiDescriptor.LaunchCriConfiguration(cri, ownerWindow);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                    String.Format(ReportingResourceHelper.GetResourceString("MessageBox_Error_CriConfigDialogError"), criType, ex),
                    ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                    ExceptionHelper.Instance.ProcessException(ex);
                }
            }
            return false;
        }

        static void LoadCriUiData(
            ICustomReportItem cri,
            ref Drawing criImage,
            ref string displayName,
            ref string description,
            ref bool isConfigurable)
        {
            ICriDesignerUiData germaneCriData = cri as ICriDesignerUiData;
            if (germaneCriData != null)
            {
                criImage = germaneCriData.GalleryImage(_galleryImageWidth, _galleryImageHeight);
                displayName = germaneCriData.GalleryName();
                description = germaneCriData.GalleryDescription();
            }
            else
            {
                IDesignTimeWPFDrawing imageWriter = cri as IDesignTimeWPFDrawing;
                if (imageWriter != null)
                {
                    criImage = imageWriter.CreateGalleryImage(_galleryImageWidth, _galleryImageHeight);
                }
            }

            if (cri is IConfigurableCri)
            {
                isConfigurable = true;
            }

            // Freezing makes the drawing read-only and lets it be used on other threads; an image
            // that is already frozen is skipped.
            if (criImage != null && !criImage.IsFrozen)
            {
                criImage.Freeze();
            }
        }

        /// <summary>
        /// Launch configuration of the specified CRI, if it is available.
        /// </summary>
        /// <param name="customReportItem">The CRI to be configured by the user.</param>
        /// <param name="ownerWindow">The owning window that should be used for any dialog Owner property.</param>
        /// <returns>True if the CRI could be configured, false otherwise.</returns>
        static bool LaunchCriConfiguration(ICustomReportItem customReportItem, Window ownerWindow)
        {
            IConfigurableCri configurableCriCast = customReportItem as IConfigurableCri;
            if (configurableCriCast != null)
            {
                configurableCriCast.ShowConfiguration(ownerWindow);
                return true;
            }
            return false;
        }
    }
}
