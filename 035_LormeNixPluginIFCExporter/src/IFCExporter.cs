using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Plugin.IFCExporter.Attributes;
using LormeNix.Plugin.IFCExporter.Factories;
using LormeNix.Plugin.IFCExporter.Helper_Classes;
using LormeNix.Plugin.IFCExporter.Interfaces;
using LormeNix.Settings;
using Daldaren;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.IFCExporter;
using Daldaren.ServiceInterfaces.IFCExporter.Beams;
using Daldaren.ServiceInterfaces.IFCExporter.Complex;
using Daldaren.ServiceInterfaces.IFCExporter.Decking;
using Daldaren.ServiceInterfaces.IFCExporter.Enums;
using Daldaren.ServiceInterfaces.IFCExporter.Floors;
using Daldaren.ServiceInterfaces.IFCExporter.GangBox;
using Daldaren.ServiceInterfaces.IFCExporter.Interfaces;
using Daldaren.ServiceInterfaces.IFCExporter.Obstructions;
using Daldaren.ServiceInterfaces.IFCExporter.Planes;
using Daldaren.ServiceInterfaces.IFCExporter.Posts;
using Daldaren.ServiceInterfaces.IFCExporter.Proxy;
using Daldaren.ServiceInterfaces.IFCExporter.Walls;
using Daldaren.Shared;
using static Daldaren.Shared.CommandStep;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Favorites;
using Daldaren.Shared.Logging;
using Daldaren.Shared.OPIReservedFields.FieldDefinitions;
using Daldaren.Shared.PropertyEditorController;
using Daldaren.Utilities;
using Daldaren.Xml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xbim.Ifc;
using Xbim.Ifc4.Interfaces;
using Xbim.IO;
using LormeNixFoundation = LormeNix.Foundation.Units;


namespace LormeNix.Plugin.IFCExporter
{

    /// <summary>
    /// Serves as a file exporter, an extended file exporter and a view exporter. The view-export
    /// path only narrows the output when the current view is an elevation.
    /// </summary>
    public class IFCExporter : IFileExporter, IFileExporterEx, IViewFileExporter
    {
        protected Units units;
        /// <summary>
        /// Set at the start of ExportFileBase and cleared at its end, so they are only meaningful
        /// while an export is running.
        /// </summary>
        private IIFCVisibilityChecker _visibilityChecker;
        private IFCExportFactoryBase _exportFactory;
        /// <summary>
        /// Collects error text from entity exports and from saving. It is replaced by a new list at
        /// the start of each export, so ErrorMessages reports only the latest run.
        /// </summary>
        private List<string> _errors;
        /// <summary>
        /// License options are read once in the constructor, so a license change after construction
        /// is not seen by this instance.
        /// </summary>
        private readonly bool trussLOD2Licensed;
        private readonly bool trussLOD3Licensed;
        private readonly bool trussLOD4Licensed;

        private readonly bool wallLOD2Licensed;
        private readonly bool wallLOD3Licensed;
        private readonly bool wallLOD4Licensed;

        #region Constructors
        public IFCExporter() : base()
        {
            units = UnitsFactory.DefaultInstance;
            trussLOD2Licensed = SecurityChecker.IsOptionSelected(LicenseCategory.IFCTrussLOD2);
            trussLOD3Licensed = SecurityChecker.IsOptionSelected(LicenseCategory.IFCTrussLOD3);
            trussLOD4Licensed = SecurityChecker.IsOptionSelected(LicenseCategory.IFCTrussLOD4);

            wallLOD2Licensed = SecurityChecker.IsOptionSelected(LicenseCategory.IFCWallLOD2);
            wallLOD3Licensed = SecurityChecker.IsOptionSelected(LicenseCategory.IFCWallLOD3);
            wallLOD4Licensed = SecurityChecker.IsOptionSelected(LicenseCategory.IFCWallLOD4);

            _errors = new List<string>();
        }
        #endregion

        #region Virtual Functionality
        /// <summary>
        /// Subclasses can override this to save the model in another Xbim storage type; SaveModel
        /// passes it to SaveAs.
        /// </summary>
        protected virtual StorageType IfcFileType => StorageType.Ifc;
        #endregion

        #region Properties
        protected bool IsWallExportLicensed => wallLOD2Licensed || wallLOD3Licensed || wallLOD4Licensed;
        protected bool IsTrussExportLicensed => trussLOD2Licensed || trussLOD3Licensed || trussLOD4Licensed;

        public IEnumerable<string> ErrorMessages => _errors;

        /// <summary>
        /// Shows the dialog only when any LOD3 or LOD4 truss or wall option is licensed, and it
        /// shows it on every export with no way to suppress it. With only LOD2 options licensed, it
        /// returns true without prompting.
        /// </summary>
        private bool APAgreement()
        {
            if (trussLOD3Licensed || trussLOD4Licensed || wallLOD3Licensed || wallLOD4Licensed)
            {
                using (CopyrightWarning warning = new CopyrightWarning())
                {
                    return warning.ShowDialog() == System.Windows.Forms.DialogResult.OK;
                }
            }
            return true;
        }

        /// <summary>
        /// The notice can be silenced by the user. Its id is checked against the medium-priority
        /// filtered message list, and if the id is already there, agreement is assumed.
        /// </summary>
        private bool DefaultAgreement()
        {
            string id = Strings.ID.CopyrightWarning.ToString();
            if (!WarningProperties.FilteredMessages.GetValues(WarningProperties.PriorityLevel.Medium).Contains(id))
            {
                MessageSettings ms = new MessageSettings();
                ms.SetCustomWarningForm(Strings.Text(Strings.ID.CopyrightWarning), Strings.Text(Strings.ID.NoticeCaps),
                    Strings.Text(Strings.ID.CopyrightWarningText), Strings.Text(Strings.ID.AgreeToTerms), WarningProperties.PriorityLevel.Medium, id);
                ms.DontShowMessageAgainDisplayed = true; //make this message show the checkbox
                //display the warning form...it should stop any processing until it is closed
                CustomWarningForm warningForm = new CustomWarningForm(ms);
                warningForm.TopMost = true;
                DialogResult result = warningForm.ShowDialog();

                //if they selected ok and the user still wants to hide this message, disable it
                if ((result == DialogResult.OK) && (warningForm.Checked == true))
                {
                    WarningProperties.AddMessageID(WarningProperties.PriorityLevel.Medium, WarningProperties.GetCurrentWarningSettings, id);
                }
                return result == DialogResult.OK;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// A global suppress-all setting skips any prompt. Otherwise the DynamicSolutions
        /// configuration uses the license-based dialog and every other configuration uses the
        /// suppressible notice.
        /// </summary>
        protected virtual bool GetUserCopyrightAgreement()
        {
            if (WarningProperties.SuppressAllWarnings)
            {
                return true;
            }
            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.DynamicSolutions))
            {
                return APAgreement();
            }
            else
            {
                return DefaultAgreement();
            }
        }
        #endregion

        /// <summary>
        /// Exports with asView set to true and the default settings. The output is reduced to a
        /// single entity only when the current view is an elevation.
        /// </summary>
        public bool ExportViewFile(string fileName, IJobPortal jobPortal)
        {
            return ExportFileBase(fileName, jobPortal, true, GetDefaultExportSettings());

        }

        public virtual string SupportedFileExtension => Strings.Text(Strings.ID.IFCExten);

        public virtual string FileTypeDescription => Strings.Text(Strings.ID.IFCSName);


        public bool ExportFile(string fileName, IJobPortal jobPortal)
        {
            IFCExportCreationArgs defaultSettings = GetDefaultExportSettings();

            return ExportFileBase(fileName, jobPortal, false, defaultSettings);
        }

        /// <summary>
        /// True when any truss or wall level of detail, from LOD2 to LOD4, is licensed.
        /// </summary>
        public virtual bool IsLicensed => (IsTrussExportLicensed || IsWallExportLicensed);

        /// <summary>
        /// The IFC file holds the whole job, so it may be chosen as a "save as" format.
        /// </summary>
        public virtual bool IsValidForSaveAs => true;

        /// <summary>
        /// Picks the highest licensed level of detail for trusses and for walls. The later checks
        /// override the earlier ones, so holding both LOD3 and LOD4 gives LOD4. LOD2 is the
        /// fallback even when no LOD2 option is licensed.
        /// </summary>
        protected virtual IFCExportCreationArgs GetDefaultExportSettings()
        {
            //max trusss lod license
            var trussLOD = IFCLOD.LOD2;
            if (trussLOD3Licensed)
                trussLOD = IFCLOD.LOD3;
            if (trussLOD4Licensed)
                trussLOD = IFCLOD.LOD4;

            //max wall lod license
            var wallLOD = IFCLOD.LOD2;
            if (wallLOD3Licensed)
                wallLOD = IFCLOD.LOD3;
            if (wallLOD4Licensed)
                wallLOD = IFCLOD.LOD4;

            // Imperial is the default, and only the AmericanHoist configuration switches the
            // export to metric.
            var units = IFCExportUnits.Imperial;
            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AmericanHoist))
            {
                units =  IFCExportUnits.Metric;
            }
            
        return new IFCExportCreationArgs(IFCVersion.IFC4, trussLOD, wallLOD, units, null, null);
        }

        /// <summary>
        /// Handles only the IFC4 schema and returns null for any other version. The suite version
        /// string is passed on to the factory.
        /// </summary>
        protected virtual IFCExportFactoryBase CreateExportFactory(IFCExportCreationArgs args, string version)
        {

            if (args.SchemaVersion == IFCVersion.IFC4)
            {
                var unitConverter = new Ifc4UnitsExportConverter(UnitsFactory.DefaultInstance);
                IntializeUnitConverterValues(unitConverter, args.ExportUnits);
                return new IFC4ExportFactory(unitConverter, version);
            }
            return null;
        }
        protected virtual IIFCVisibilityChecker CreateVisibilityChecker(IFCExportCreationArgs args, ILayeringContainer layeringContainer, IReleaseGroupingContainer releaseContainer)
        {
            return new IFCExportVisibilityChecker(args.SelectedVisibilityChecker, layeringContainer, releaseContainer);
        }

        /// <summary>
        /// Configures the same kind of converter for both geometry and properties, so property
        /// values are written in the same units as the model.
        /// </summary>
        private void IntializeUnitConverterValues(IfcUnitsExportConverterBase unitConverter, IFCExportUnits exportUnits)
        {
            // Any other units value leaves the converter's own defaults in place. Areas and volumes
            // are in the units the converter declares: square and cubic inches, or metres.
            switch (exportUnits)
            {
                case IFCExportUnits.Metric:
                    unitConverter.DistanceExportUnit = LormeNixFoundation.LengthMeasurementUnit.Millimeter;
                    unitConverter.AreaExportUnit = LormeNixFoundation.AreaMeasurementUnit.MeterSquare;
                    unitConverter.VolumeExportUnit = LormeNixFoundation.VolumeMeasurementUnit.MeterCube;
                    // Metric exports write angles in degrees, while imperial exports write them in
                    // radians.
                    unitConverter.AngleExportUnit = LormeNixFoundation.AngleMeasurementUnit.Degree;
                    unitConverter.MassExportUnit = LormeNixFoundation.MassMeasurementUnit.Kilogram;
                    break;
                case IFCExportUnits.Imperial:
                    unitConverter.DistanceExportUnit = LormeNixFoundation.LengthMeasurementUnit.Inch;
                    unitConverter.AreaExportUnit = LormeNixFoundation.AreaMeasurementUnit.SquareInch;
                    unitConverter.VolumeExportUnit = LormeNixFoundation.VolumeMeasurementUnit.CubicInch;
                    unitConverter.AngleExportUnit = LormeNixFoundation.AngleMeasurementUnit.Radian;
                    unitConverter.MassExportUnit = LormeNixFoundation.MassMeasurementUnit.Pound;
                    break;
            }
        }

        /// <summary>
        /// Returns null when no property filter is selected or the schema is not IFC4. That null is
        /// passed on to every factory call as the property exporter. The favorite filter dictionary
        /// of the selected filter decides which properties are written.
        /// </summary>
        private IIFCPropertyExportFactory CreatePropertyExporter(IJobPortalEx jobPortalEx, IEnumerable<IEntity> entities, IFCExportCreationArgs creationArgs)
        {
            IIFCPropertyExportFactory propertyExporter = null;
            if (creationArgs.SelectedPropertyFilter != null)
            {
                if (creationArgs.SchemaVersion == IFCVersion.IFC4)
                {
                    var unitConverter = new Ifc4UnitsExportConverter(UnitsFactory.DefaultInstance);
                    IntializeUnitConverterValues(unitConverter, creationArgs.ExportUnits);
                    propertyExporter = new IFC4PropertyExportFactory(jobPortalEx.Managers, entities, creationArgs.SelectedPropertyFilter.FavoriteFilterDictionary, unitConverter, jobPortalEx.Job.FacilityAccessor, jobPortalEx.Job.LibrarySettingsAccessor);
                }
            }
            return propertyExporter;
        }

        #region Core Export Methods
        /// <summary>
        /// Steps run in a fixed order: agreement, error reset, visibility checker, factory, job
        /// processing, save, error publishing and cleanup. The checker and factory must exist
        /// before ProcessJob, because every processing method reads them. Declining the agreement
        /// returns false before any state is touched. The cast to IJobPortalEx assumes the portal
        /// implements that interface.
        /// </summary>
        public bool ExportFileBase(string fileName, IJobPortal jobPortal, bool asView, IFCExportCreationArgs args)
        {
            if (!GetUserCopyrightAgreement())
            {
                return false;
            }

            var results = false;
            _errors = new List<string>();

            var jobPortalEx = (IJobPortalEx)jobPortal;
            var layeringContainer = jobPortalEx.Job.LayeringContainer;
            var releaseContainer = jobPortalEx.Job.ReleaseGroupingContainer;
            _visibilityChecker = CreateVisibilityChecker(args, layeringContainer, releaseContainer);
            var version = LormeNixProductInformation.Instance.SuiteVersion.ToString();
            _exportFactory = CreateExportFactory(args, version);
            // ProcessJob always returns true, so saving follows whenever processing does not
            // throw.
            if (ProcessJob(jobPortalEx, asView, args))
            {
                // The count is taken before saving so that only an error added by SaveModel makes
                // the result false. Per-entity errors from ProcessLevel do not change the return
                // value; they are only published.
                var errorCount = _errors.Count;
                SaveModel(_exportFactory.Model, fileName);
                results = _errors.Count == errorCount;
            }

            // GetFileName drops the directory but keeps the extension, so "C:\jobs\a.ifc" is shown
            // as "a.ifc".
            var fileNameNoExt = System.IO.Path.GetFileName(fileName);
            foreach (var errMsg in ErrorMessages)
            {
                AppMessageService.Publish_ErrorMessage_WithDescription(ErrorLevel.MinorError, "Error while exporting file: "
                    + fileNameNoExt, errMsg);
            }
            // The checker and factory are cleared and the Xbim model is disposed, so the next
            // export starts with new ones.
            _visibilityChecker = null;
            _exportFactory.Model?.Dispose();
            _exportFactory = null;

            return results;
        }

        /// <summary>
        /// Builds the IFC spatial hierarchy first. The project is named after the job, and the
        /// building after the portal name and placed in the site. Everything exported later hangs
        /// below that building.
        /// </summary>
        private bool ProcessJob(IJobPortalEx jobPortalEx, bool asView, IFCExportCreationArgs creationArgs)
        {
            AppMessageService.Publish_ProgressUpdate(15, "Exporting IFC...");
            var project = _exportFactory.CreateAndAdd_Project(jobPortalEx.Job.Name);
            var site = _exportFactory.CreateAndAdd_Site(project);
            var building = _exportFactory.CreateAndAdd_Building(jobPortalEx.Name, site);

            // Only an elevation view exported as a view goes down to a single entity. Plan views,
            // other views and ordinary exports all process the whole job.
            if (asView && jobPortalEx.CurrentView.ViewType == ViewType.Elevation)
            {
                ProcessElevationView(jobPortalEx, building, creationArgs);
            }
            else
            {
                ProcessEntireJob(jobPortalEx, building, creationArgs);
            }
            AppMessageService.Publish_ProgressUpdate_Finished();

            return true;
        }

        /// <summary>
        /// Splits 80 percent of the progress bar evenly across the levels using integer division.
        /// With 3 levels each step is 26, so progress ends at 15 + 78 = 93 before the finished
        /// message.
        /// </summary>
        private void ProcessEntireJob(IJobPortalEx jobPortalEx, IIfcBuilding ifcBuilding, IFCExportCreationArgs creationArgs)
        {
            var progress = 15;
            var levelProgress = 80 / jobPortalEx.Job.GetLevels.Count();
            foreach (var level in jobPortalEx.Job.GetLevels)
            {
                // Mask.MinusOne with the level ID checks whether the level as a whole is visible.
                // Hidden levels export nothing but still advance the progress bar.
                if (_visibilityChecker == null || _visibilityChecker.IsVisible(Mask.MinusOne, level.ID, false))
                {
                    var propertyExporter = CreatePropertyExporter(jobPortalEx, level.Entities, creationArgs);
                    var ifcEntities = EntityEnumerableUtilities.GetAllEntitiesOfType(level, typeof(IExportIFC), true);

                    IIfcBuildingStorey ifcStorey = null;
                    // A storey is created only when the level has exportable entities. Otherwise
                    // null is passed to ProcessPlanes, which creates the storey itself if it finds
                    // planes.
                    if (ifcEntities.Count > 0)
                    {
                        ifcStorey = _exportFactory.CreateAndAdd_BuildingStorey(ifcBuilding, level.Name, level.EntityBottomElevation);

                        ProcessLevel(ifcEntities, ifcStorey, creationArgs, propertyExporter);
                    }

                    ProcessPlanes(level, ifcStorey, ifcBuilding, propertyExporter);
                }
                progress += levelProgress;
                AppMessageService.Publish_ProgressUpdate(progress, "Exporting IFC...");
            }
        }

        /// <summary>
        /// Exports only the viewed entity, and only when it is an IEntity that implements
        /// IExportIFC and belongs to a level. In any other case nothing is added below the
        /// building, yet the model is still saved.
        /// </summary>
        private void ProcessElevationView(IJobPortalEx jobPortalEx, IIfcBuilding ifcBuilding, IFCExportCreationArgs creationArgs)
        {
            if (jobPortalEx.CurrentView.ViewedEntity is IEntity entity && entity is IExportIFC)
            {
                var levelOfView = entity.ContainingLevel;
                if (levelOfView != null)
                {
                    // The property exporter is built from all entities on the level, even though
                    // only the one viewed entity is exported.
                    var propertyExporter = CreatePropertyExporter(jobPortalEx, levelOfView.Entities, creationArgs);
                    var ifcStorey = _exportFactory.CreateAndAdd_BuildingStorey(ifcBuilding, levelOfView.Name, levelOfView.EntityBottomElevation);
                    var ifcEntities = new EntityCollection { entity };
                    ProcessLevel(ifcEntities, ifcStorey, creationArgs, propertyExporter);
                }
            }
        }

        private void ProcessLevel(EntityCollection ifcExportEntities, IIfcBuildingStorey ifcStorey, IFCExportCreationArgs creationArgs, IIFCPropertyExportFactory propertyExporter)
        {
            //Need to make sure that floor panels are exported first so we have the appropriate slab that the decking can be imbedded into
            ifcExportEntities.Sort((ent1, ent2) =>
            {
                if (ent1 is IFloorPanel && !(ent2 is IFloorPanel))
                {
                    return -1;
                }
                else if (!(ent1 is IFloorPanel) && ent2 is IFloorPanel)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            });

            // The branches below are tested in order and the first match wins. Wall arguments
            // without a wall license fall through every other branch and export nothing.
            foreach (IExportIFC exportIFC in ifcExportEntities)
            {
                try
                {
                    var args = exportIFC.GetIFCExportArgs(creationArgs);
                    // Entities whose own mask and ID are hidden are skipped before any factory
                    // call.
                    if (!_visibilityChecker.IsVisible(args.Mask, args.ID, args.VisibleFullMask))
                    {
                        continue;
                    }

                    //walls
                    if (args is WallCollectionIFCExportArgs wallArgs && IsWallExportLicensed)
                    {
                        _exportFactory.CreateAndAdd_Wall(wallArgs, ifcStorey, _visibilityChecker, propertyExporter);
                        _errors.AddRange(wallArgs.Errors);
                    }
                    //beams
                    else if (args is BeamCollectionIFCExportArgs beamArgs)
                    {
                        _exportFactory.CreateAndAdd_Beam(beamArgs, ifcStorey, _visibilityChecker, propertyExporter);
                        _errors.AddRange(beamArgs.Errors);
                    }
                    else if (args is BeamIFCExportArgs singleBeamArgs)
                    {
                        // Single beams and proxies add no errors of their own; only their
                        // exceptions are recorded, through the catch below.
                        _exportFactory.CreateAndAdd_Beam(singleBeamArgs, ifcStorey, _visibilityChecker, propertyExporter);
                    }
                    //trusses
                    else if (args is ComplexIfcExportArgs complexArgs)
                    {
                        if (IsComplexAllowed(complexArgs))
                        {
                            _exportFactory.CreateAndAdd_ComplexSystem(complexArgs, ifcStorey, !trussLOD3Licensed, _visibilityChecker, propertyExporter);
                            _errors.AddRange(complexArgs.Errors);
                        }
                    }
                    //post(including post boots, bearings)
                    else if (args is PostCollectionIfcExportArgs postArgs)
                    {
                        _exportFactory.CreateAndAdd_Post(postArgs, ifcStorey, _visibilityChecker, propertyExporter);
                        _errors.AddRange(postArgs.Errors);
                    }
                    //Connectors
                    else if (args is ConnectorIfcExportArgs connectorArgs && (creationArgs.TrussLOD == IFCLOD.LOD4 || creationArgs.WallLOD == IFCLOD.LOD4))
                    {
                        _exportFactory.CreateAndAdd_Connectors(connectorArgs, ifcStorey, _visibilityChecker, propertyExporter);
                        _errors.AddRange(connectorArgs.Errors);
                    }
                    //flooring
                    else if (args is FloorPanelCollectionIfcExportArgs floorArgs)
                    {
                        _exportFactory.CreateAndAdd_FloorPanel(floorArgs, ifcStorey, !trussLOD3Licensed, _visibilityChecker, propertyExporter);
                        _errors.AddRange(floorArgs.Errors);
                    }
                    //floor replacement decking
                    else if (args is DeckingCollectionIfcExportArgs deckingArgs && deckingArgs.Type == DeckingType.FloorReplacementDecking)
                    {
                        _exportFactory.CreateAndAdd_FloorReplacementDecking(deckingArgs, ifcStorey, _visibilityChecker, propertyExporter);
                        _errors.AddRange(deckingArgs.Errors);
                    }
                    //notches/cutouts
                    else if (args is ObstructionsIFCExportArgs obstructionArgs)
                    {
                        // Notches and cutouts need any LOD3 or LOD4 license for trusses or walls.
                        if (trussLOD3Licensed || trussLOD4Licensed || wallLOD3Licensed || wallLOD4Licensed)
                        {
                            _exportFactory.CreateAndAdd_Obstruction(obstructionArgs, ifcStorey, _visibilityChecker, propertyExporter);
                            _errors.AddRange(obstructionArgs.Errors);
                        }
                    }
                    //proxy
                    else if (args is ProxyIfcExportArgs proxyArgs)
                    {
                        _exportFactory.CreateAndAdd_BuildingElementProxy(proxyArgs, ifcStorey, _visibilityChecker, propertyExporter);
                    }
                    //Floor 'level'
                    else if (args is FloorContainerCollectionIFCExportArgs floorContainerArgs)
                    {
                        _exportFactory.CreateAndAdd_FloorContainer(floorContainerArgs, ifcStorey, !trussLOD3Licensed, _visibilityChecker, propertyExporter);
                        _errors.AddRange(floorContainerArgs.Errors);
                    }
                    // gang box
                    else if (args is GangBoxIFCExportArgs gangBoxArgs)
                    {
                        _exportFactory.CreateAndAdd_GangBox(gangBoxArgs, ifcStorey, _visibilityChecker, propertyExporter);
                        _errors.AddRange(gangBoxArgs.Errors);
                    }
                }
                catch
                {
                    if (exportIFC is IEntity exportEntity)
                    {
                        _errors.Add(exportEntity.EntityName + " (" + exportEntity.EntityTypeName + ")");
                    }
                    else
                    {
                        _errors.Add(exportIFC.ToString());
                    }
                }
            }

        }

        /// <summary>
        /// Trusses are allowed only with a truss export license. Every other complex type is always
        /// allowed, and subclasses may change this rule.
        /// </summary>
        protected virtual bool IsComplexAllowed(ComplexIfcExportArgs complexArgs)
        {
            if (complexArgs.Type == ComplexType.Truss && IsTrussExportLicensed)
                return true; //only allow if user has truss export turned on
            if (complexArgs.Type == ComplexType.Truss)
                return false;
            return true;
        }

        /// <summary>
        /// Collects every plane on the level and keeps those that return arguments and are visible.
        /// It then hands them to the factory in one call, together with both the storey and the
        /// building.
        /// </summary>
        protected void ProcessPlanes(BribeLio level, IIfcBuildingStorey story, IIfcBuilding building, IIFCPropertyExportFactory propertyExporter)
        {
            var planes = EntityEnumerableUtilities.GetAllEntitiesOfType(level, typeof(IExportPlaneIFC), false);
            if (planes.Count > 0)
            {
                // The storey is created as soon as planes exist, even if none of them turns out to
                // be visible.
                if (story == null) //create the storey if it wasn't created earlier
                {
                    story = _exportFactory.CreateAndAdd_BuildingStorey(building, level.Name, level.EntityBottomElevation);
                }
                var exportArgs = new List<PlaneIFCExportArgs>();
                foreach (var plane in planes)
                {
                    var args = ((IExportPlaneIFC)plane).GetPlaneIFCExportArgs();
                    if (args != null && _visibilityChecker.IsVisible(args.Mask, args.ID, false))
                    {
                        exportArgs.Add(args);
                    }
                }
                if (exportArgs.Any())
                {
                    _exportFactory.CreateAndAdd_Planes(exportArgs, level.Name, story, building, _visibilityChecker, propertyExporter);
                }
            }
        }

        /// <summary>
        /// A save failure does not throw. Its message goes into the error list, and ExportFileBase
        /// detects it by the change in the error count.
        /// </summary>
        protected virtual void SaveModel(IfcStore ifcStore, string fileName)
        {
            try
            {
                ifcStore.SaveAs(fileName, IfcFileType);
            }
            catch (Exception ex)
            {
                _errors.Add(ex.Message);
            }
        }
        #endregion
    }
}
