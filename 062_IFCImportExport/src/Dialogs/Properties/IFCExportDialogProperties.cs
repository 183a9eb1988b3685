/*
 * Holds the IFC export settings and wraps a working copy of them for display.
 * IFCExportDialogProperties keeps the schema version, units, truss and wall LOD, file path, filter
 * choice and the two selected schemes as plain get/set properties.
 * DisplayIFCExportDialogProperties copies a given settings object in its constructor and forwards
 * each setting property to that copy, so edits change the copy and not the caller's object until
 * the caller reads ContainedProperties back. It also carries the option lists supplied by the
 * caller, and every member it declares is marked Browsable(false).
 */
using System.ComponentModel;
using LormeNix.AddIn.Resources.IFC;
using LormeNix.DisplayProperties;
using Daldaren.ServiceInterfaces.IFCExporter.Enums;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties.Favorites;

namespace IFCImportExport.Dialogs.Properties
{
    public class IFCExportDialogProperties : PropertiesBase
    {
        private IFCVersion schemaVersion;
        private IFCExportUnits exportUnits;
        private IFCLOD trussLOD;
        private IFCLOD wallLOD;
        private string filePath;
        private AvailableIFCExportOptions availableOptions;
        private ExportFilterOptions exportFilterOptions;
        private ComboBoxDisplayWrapper<VisibilityChecker> selectedVisibilityScheme;
        private ComboBoxDisplayWrapper<FavoriteProperties> propertiesScheme;

        /// <summary>
        /// InitializeDefaultValues does nothing here, so a new instance keeps the CLR defaults:
        /// zero for each enum field (NoFilter for the filter choice) and null for the path and both
        /// selections.
        /// </summary>
        public IFCExportDialogProperties()
        {
            InitializeDefaultValues();
        }

        /// <summary>
        /// Copies field by field. The two selected wrappers are shared with src rather than cloned,
        /// but a wrapper's Name and WrappedObject cannot be reassigned. A null src throws
        /// NullReferenceException.
        /// </summary>
        public IFCExportDialogProperties(IFCExportDialogProperties src)
        {
            schemaVersion = src.schemaVersion;
            trussLOD = src.trussLOD;
            wallLOD = src.wallLOD;
            filePath = src.filePath;
            availableOptions = src.availableOptions;
            exportFilterOptions = src.exportFilterOptions;
            selectedVisibilityScheme = src.selectedVisibilityScheme;
            exportUnits = src.exportUnits;
            propertiesScheme = src.propertiesScheme;
        }

        public override void InitializeDefaultValues()
        {
            
        }

        public IFCVersion SchemaVersion
        {
            get { return schemaVersion; }
            set { schemaVersion = value; }
        }
        
        public IFCExportUnits ExportUnits
        {
            get { return exportUnits; }
            set { exportUnits = value; }
        }

        public IFCLOD TrussLOD
        {
            get { return trussLOD; }
            set { trussLOD = value; }
        }

        public IFCLOD WallLOD
        {
            get { return wallLOD; }
            set { wallLOD = value; }
        }
        
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }
        
        public ExportFilterOptions ExportFilterOptions
        {
            get { return exportFilterOptions; }
            set { exportFilterOptions = value; }
        }

        /// <summary>
        /// Null until assigned, because neither the default constructor nor InitializeDefaultValues
        /// sets it.
        /// </summary>
        public ComboBoxDisplayWrapper<VisibilityChecker> SelectedVisibilityScheme
        {
            get { return selectedVisibilityScheme; }
            set { selectedVisibilityScheme = value; }
        }
        
        public ComboBoxDisplayWrapper<FavoriteProperties> SelectedPropertiesScheme
        {
            get { return propertiesScheme; }
            set { propertiesScheme = value; }
        }
    }

    [System.Serializable]
    public class DisplayIFCExportDialogProperties : DisplayPropertiesBase
    {
        private IFCExportDialogProperties _containedProperties;
        private System.Collections.Generic.List<ComboBoxDisplayWrapper<VisibilityChecker>> _availableVisibilitySchemes;
        private AvailableIFCExportOptions _availableIFCOptions;
        private System.Collections.Generic.List<ComboBoxDisplayWrapper<FavoriteProperties>> _availablePropertySchemes;

        /// <summary>
        /// The settings are copied through the copy constructor, but the options object and both
        /// lists are stored by reference. Later changes the caller makes to those lists show
        /// through the Available* properties. Nothing checks that the selected wrappers appear in
        /// the lists. Because wrappers compare by name, a selection matches any list entry with the
        /// same name even when it is a different instance.
        /// </summary>
        public DisplayIFCExportDialogProperties(IFCExportDialogProperties props, AvailableIFCExportOptions availableIFCOptions, System.Collections.Generic.List<ComboBoxDisplayWrapper<VisibilityChecker>> availableVisibilitySchemes, System.Collections.Generic.List<ComboBoxDisplayWrapper<FavoriteProperties>> availablePropertySchemes)
        {
            _containedProperties = new IFCExportDialogProperties(props);
            _availableIFCOptions = availableIFCOptions;
            _availableVisibilitySchemes = availableVisibilitySchemes;
            _availablePropertySchemes = availablePropertySchemes;
        }

        /// <summary>
        /// Returns the live working copy itself, not another copy, so edits made later through this
        /// object also show up in what was read here.
        /// </summary>
        [Browsable(false)]
        public IFCExportDialogProperties ContainedProperties
        {
            get { return _containedProperties; }
        }

        /// <summary>
        /// Uses the same localized text as the type name.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return DisplayPropertyTypeName; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                // Looks up the localized text by key on every read rather than caching it.
                return AddInStrings.Text(IFCStrings.ExportIFCv4Options);
            }
        }

        /// <summary>
        /// This property and each one below it through SelectedPropertiesScheme only read and write
        /// the matching property of the contained copy and keep no state of their own.
        /// </summary>
        [Browsable(false)]
        public IFCVersion SchemaVersion
        {
            get { return _containedProperties.SchemaVersion; }
            set { _containedProperties.SchemaVersion = value; }
        }
        
        [Browsable(false)]
        public IFCExportUnits ExportUnits
        {
            get { return _containedProperties.ExportUnits; }
            set { _containedProperties.ExportUnits = value; }
        }

        [Browsable(false)]
        public IFCLOD TrussLOD
        {
            get { return _containedProperties.TrussLOD; }
            set { _containedProperties.TrussLOD = value; }
        }

        [Browsable(false)]
        public IFCLOD WallLOD
        {
            get { return _containedProperties.WallLOD; }
            set { _containedProperties.WallLOD = value; }
        }
        
        [Browsable(false)]
        public string FilePath
        {
            get { return _containedProperties.FilePath; }
            set { _containedProperties.FilePath = value; }
        }
        
        [Browsable(false)]
        public ExportFilterOptions ExportFilterOptions
        {
            get { return _containedProperties.ExportFilterOptions; }
            set { _containedProperties.ExportFilterOptions = value; }
        }
        
        [Browsable(false)]
        public ComboBoxDisplayWrapper<VisibilityChecker> SelectedVisibilityScheme
        {
            get { return _containedProperties.SelectedVisibilityScheme; }
            set { _containedProperties.SelectedVisibilityScheme = value; }
        }
        
        [Browsable(false)]
        public ComboBoxDisplayWrapper<FavoriteProperties> SelectedPropertiesScheme
        {
            get { return _containedProperties.SelectedPropertiesScheme; }
            set { _containedProperties.SelectedPropertiesScheme = value; }
        }

        /// <summary>
        /// Returns the options passed to this constructor. This is separate from the copy's own
        /// availableOptions field, which the copy constructor filled from the source settings.
        /// </summary>
        [Browsable(false)]
        public AvailableIFCExportOptions AvailableOptions
        {
            get { return _availableIFCOptions; }
        }

        /// <summary>
        /// Returns the caller's list as given, so it is null if null was passed, and changes made
        /// through it also reach the caller's list.
        /// </summary>
        [Browsable(false)]
        public System.Collections.Generic.List<ComboBoxDisplayWrapper<VisibilityChecker>> AvailableVisibilitySchemes
        {
            get { return _availableVisibilitySchemes; }
        }
        [Browsable(false)]
        public System.Collections.Generic.List<ComboBoxDisplayWrapper<FavoriteProperties>> AvailablePropertySchemes
        {
            get { return _availablePropertySchemes; }
        }
    }
}
