using System;
using System.Linq;
using System.Reflection;

using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;


namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    /// DAC specific helper to manage Custom Report Items.
    /// </summary>
    public static class EntityCustomReportItemHelper
    {
        #region Private Fields

        /// <summary>
        /// Definition section used when the new manager reports itself uninitialised, which gives
        /// it an empty set of definitions.
        /// </summary>
        private const string EmptyCustomReportItemsSection = "<CustomReportItems />";

        private static CriDefinitionManager _criManager;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// The CRI manager used within the current AppDomain.
        /// </summary>
        public static CriDefinitionManager CriManager
        {
            // Null until InitializeCriManager has run. CreateCustomReportItem(string) uses it
            // without a null check.
            get { return _criManager; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Used by the core components so we don't have to use a property in Chronos.
        /// </summary>
        public static void InitializeCriManager()
        {
            // Safe to call repeatedly, because the manager is only built once.
            LoadCriDefinitions();
        }

        /// <summary>
        /// Gets a custom item instance if the custom report item is implemented in the app domain.
        /// </summary>
        /// <param name="type">The RDL CriType to find in the custom report item configuration.</param>
        /// <returns>An ICustomReportItem</returns>
        public static ICustomReportItem CreateCustomReportItem(string type)
        {
            CustomReportItemEntry entry;
            // An unknown type throws instead of returning null.
            if (CriManager.TryGetCriByType(type, out entry))
            {
                return CreateInstance(entry);
            }
            throw new Exception(string.Format(System.Globalization.CultureInfo.InvariantCulture, ReportingResourceHelper.GetResourceString("RdlEngineConfig_CustomReportItemUnknown"), type));
        }

        /// <summary>
        /// Gets a custom item instance from the custom report item configuration section of the
        /// configuration file.
        /// </summary>
        /// <param name="criType">The full name of the cri class. Example:
        /// LormeNix.Reporting.ReportEngine.CustomReportItems.Parameters, LormeNix.Reporting.ReportEngine.CustomReportItems</param>
        /// <param name="criAssembly">The name of the assembly containing the cri.</param>
        /// <returns>
        /// An ICustomReportItem
        /// </returns>
        public static ICustomReportItem CreateCustomReportItem(string criType, string criAssembly)
        {
            Type typeToCreate = null;
            try
            {
                // The assembly name is resolved against the program folder before LoadFrom.
                string resolvedFileName = PathHelper.ResolveProgramFolderRelativePath(criAssembly);

                typeToCreate = Assembly.LoadFrom(resolvedFileName).GetType(criType);
                if (typeToCreate != null)
                {
                    // The entry is built directly from the loaded type, without going through the
                    // configured definitions.
                    CustomReportItemEntry entry = CustomReportItemEntry.CreateFromType(typeToCreate);
                    return CreateInstance(entry);
                }
            }
            catch (Exception ex)
            {
                // Any failure while resolving, loading or creating is rethrown with the same
                // "unknown" message, and the original exception is kept as the inner exception.
                throw new Exception(string.Format(System.Globalization.CultureInfo.InvariantCulture, ReportingResourceHelper.GetResourceString("RdlEngineConfig_CustomReportItemUnknown"), criType), ex);
            }

            // Reached when GetType finds no such type. It is outside the try, so this exception is
            // not wrapped a second time.
            if (typeToCreate == null)
            {
                throw new Exception(string.Format(System.Globalization.CultureInfo.InvariantCulture, ReportingResourceHelper.GetResourceString("RdlEngineConfig_CustomReportItemUnknown"), criType));
            }

            return null;
        }

        /// <summary>
        /// Fetches CRI data via the custom report items configuration and updates the CRI instance fields accordingly.
        /// Gallery image can be regenerated by using both image width and height.
        /// </summary>
        /// <param name="entry">CRI instance data that is updated.</param>
        /// <param name="imageWidth">Width of the frame containing the CRI's gallery image, optional.</param>
        /// <param name="imageHeight">Height of the frame containing the CRI's gallery image, optional.</param>
        /// <returns>True if successful retrieval of data, false otherwise.</returns>
        public static bool GetCriInstanceData(CustomReportItemEntry entry, double? imageWidth, double? imageHeight)
        {
            // Reset first, so a failure leaves empty display data rather than values from an
            // earlier call.
            entry.DisplayName = string.Empty;
            entry.Description = string.Empty;
            entry.GalleryImage = null;
            entry.IsConfigurable = false;

            try
            {
                // The instance exists only to read gallery data and is disposed afterwards.
                using (ICustomReportItem item = CreateInstance(entry))
                {
                    // See if the custom report item has designer interface.
                    ICriDesignerUiData criDesignerUi = item as ICriDesignerUiData;
                    if (criDesignerUi != null)
                    {
                        entry.DisplayName = criDesignerUi.GalleryName();
                        entry.Description = criDesignerUi.GalleryDescription();

                        // An image is only produced when both width and height are supplied.
                        if (imageWidth.HasValue && imageHeight.HasValue)
                        {
                            entry.GalleryImage = criDesignerUi.GalleryImage(imageWidth.Value, imageHeight.Value);
                        }
                    }

                    // If no gallery image defined in interface, try to create one via the design-time drawing interface.
                    if (entry.GalleryImage == null && imageWidth.HasValue && imageHeight.HasValue)
                    {
                        // Fallback used only when the designer interface gave no image.
                        IDesignTimeWPFDrawing designDrawing = item as IDesignTimeWPFDrawing;
                        if (designDrawing != null)
                        {
                            entry.GalleryImage = designDrawing.CreateGalleryImage(imageWidth.Value, imageHeight.Value);
                        }
                    }

                    // Configurability depends only on whether the item implements
                    // IConfigurableCri.
                    IConfigurableCri configurable = item as IConfigurableCri;
                    entry.IsConfigurable = (configurable != null);

                    return true;
                }
            }
            catch (Exception)
            {
                // Any failure, including creation failure, reports false. The entry keeps the
                // reset values, and CreateInstance may have recorded an ErrorMessage on it.
                return false;
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Loads the CRI definitions and installs them into the configuration section.
        /// </summary>
        private static void LoadCriDefinitions()
        {
            // Built once per AppDomain. Later calls keep the first manager.
            if (_criManager == null)
            {
                _criManager = new CriDefinitionManager();
                if (!_criManager.IsInitialised)
                {
                    _criManager.Initialise(EmptyCustomReportItemsSection);
                }
            }
        }

        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        private static ICustomReportItem CreateInstance(CustomReportItemEntry entry)
        {
            // A null assembly means the entry could not be resolved. A recorded ErrorMessage takes
            // precedence over the generic message.
            if (entry.CriAssembly == null)
            {
                if (string.IsNullOrWhiteSpace(entry.ErrorMessage))
                {
                    throw new Exception(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        ReportingResourceHelper.GetResourceString("RdlEngineConfig_CustomReportItemUnknown"), entry.CriType));
                }
                else 
                {
                    throw new Exception(entry.ErrorMessage);
                }
            }
            Assembly assembly = entry.CriAssembly;
            object newObject = null;
            try
            {
                // Case-sensitive class name, parameterless constructor. Constructor exceptions
                // arrive wrapped, which is why InnerException is inspected.
                newObject = assembly.CreateInstance(entry.CriClassName, false, BindingFlags.CreateInstance, null, null, null, null);
            }
            catch (Exception ex)
            {
                NotSupportedException notSupportedException = ex.InnerException as NotSupportedException;
                if (notSupportedException != null)
                {
                    // The message is recorded on the entry for later reporting. The
                    // NotSupportedException is rethrown without its wrapper.
                    entry.ErrorMessage = notSupportedException.Message;
                    throw new NotSupportedException(notSupportedException.Message);
                }
                entry.ErrorMessage = ErrorMessageHelper.BuildCompleteExceptionMessage(ex);
                throw;
            }
            // Null when the class name is not found in the assembly.
            if (newObject == null)
            {
                throw new Exception(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    ReportingResourceHelper.GetResourceString("RdlEngineConfig_CustomReportTypeException"),
                    entry.CriClassName, entry.CriType));
            }
            // An object that does not implement ICustomReportItem yields null here rather than an
            // exception.
            return newObject as ICustomReportItem;
        }

        #endregion Private Methods
    }
}
