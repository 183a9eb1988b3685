/*
 * Manages the autoframe command set for roof framing, and is one part of a partial class. It holds
 * the current roofscape, recognizer and framing template selection, and lazily looks up the
 * sibling managers and the job-wide entity collections it needs, caching them until a job change
 * or a reinitialisation clears them. It registers its commands only when the autoframe licence
 * option is present, then adds several of them to the truss manager's navigation command. It also
 * listens for job entity changes. It uses these to drop its cached plane list and to track gable
 * trusses whose end-bracing ledgers are added or deleted. The associate-picture action runs in two
 * steps: the selection fields are set up first, and only then is the command routed to the 2D
 * view.
 */
using LormeNix.Settings;
using LormeNix.Settings.AppConfigurations;
using LormeNix.DisplayProperties;
using Daldaren.Autoframe;
using Daldaren.ComponentTestHarness;
using Daldaren.Drawing;
using Daldaren.EntityManager.Assistant;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.ExpressionParsing;
using Daldaren.Entity;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces.SchemedCommands;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.SettingsUpdate;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using static Daldaren.Autoframe.Helper_AreaIntersections;
using Editor.Plane;
using Daldaren.Outlookers;
using Daldaren.Autoframe.MissingTrussChecker;
using Daldaren.ManagerTruss;
using Daldaren.ManagerTruss.Gab;
using Daldaren.EntityTruss;
using Daldaren.Autoframe.Recognition.Model.Geometry;
using Daldaren.EntityAutoFrame;
using Daldaren.ServiceManager.SchemesTemplates;

namespace Daldaren.EntityManager
{
    using Configuration = LormeNix.Settings.Configuration; // namespace Daldaren.Configuration would hide the enum here
    using IUserInput = Daldaren.Interfaces.IUserInput; // the view's input handler (the file imports no Daldaren.Interfaces)
    public partial class AutoFrameManager : EntityManagerBase, IManageSimpleModify, ICanOverrideCommandState, IManageLabels, IManageDependOnOthers,
                                            IManageSmartMove, IManageModify, IManageAdjustRoofMember, IManagePropertyActions, IManageCustomSelectionFilters, 
                                            IManageSelectionFilters, 
											IManageRecognizeRoofscapes, IManageEntitiesWithReportSorting, IAutoFrameManager, 
											IManageSchemedInputCommands, IManagePropertiesChanged, IManagePropertiesUpdate, IOverrideLibraryFavorites
    {
        #region members
        /// <summary>
        /// Untyped list kept in the same non-generic ArrayList style as the roofscape queue below;
        /// entries are cast when read.
        /// </summary>
        ArrayList autoframeRoofLines = new ArrayList();

        /// <summary>
        /// Display properties of the item picked for the associate-picture command; written by
        /// SetupForAssociatePictureCommand even when that method then returns false.
        /// </summary>
        private DisplayPropertiesBase selectedProps = null;

        /// <summary>
        /// The current roofscape selection. SetupForAssociatePictureCommand sets this together with
        /// the recognizer and template fields below, as one unit.
        /// </summary>
        private Roofscape selectedRoofscape = null;
        private RoofscapeRecognizer selectedRecognizer = null;
        private int numberOfLinePermutations = 0;
        private int currentLinePermutation = 0;
        private FramingTemplate selectedTemplate = null;
        private int currentEntityCount = 0;
        private RoofscapeEntity currentEntity = null;
        private RoofscapeRecognizerEntity currentRecognizerEntity = null;
        private TrussSetGeometricLineCollection currentLineCollection = null;

        /// <summary>
        /// Not a separate object: it returns the interactive selection manager cast to its
        /// highlight interface, so it stays null until AddSubEntityManagers has run.
        /// </summary>
        private IInteractiveHighlightManager interactiveHighlightManager => interactiveSelectionManager;
        private IInteractiveSelectionManager interactiveSelectionManager = null;
        private IReferenceLineManager _referenceLineManager = null;
        private PointF start;
        private PointF end;
        private CommonVariableCollection defaultVariableCollection = new CommonVariableCollection();
        private AutoFrameProgramSettings programSettings = null;
        private bool _requestLibrarySetupUponCmdCompletion = false;
        /// <summary>
        /// Plain wrapper over the backing field, with no side effect on set.
        /// </summary>
        private bool RequestLibrarySetupUponCmdCompletion { get { return _requestLibrarySetupUponCmdCompletion; } set { _requestLibrarySetupUponCmdCompletion = value; } }
        /// <summary>
        /// Fetched from the global program settings on first read and then kept. A missing setting
        /// leaves the field null, so the lookup is repeated on the next read.
        /// </summary>
        private AutoFrameProgramSettings AFProgramSettings
        {
            get
            {
                if (programSettings == null)
                    programSettings = (AutoFrameProgramSettings)ProgramSettings.GetProgramSetting(typeof(AutoFrameProgramSettings));
                return programSettings;
            }
        }
        private DisplayRemoveMemberSettings removeMemberSettings = new DisplayRemoveMemberSettings();

        private List<TrussSetGeometricLine> currentSetRakedOverhangs = new List<TrussSetGeometricLine>();
        private List<OutlookerFraming> currentOutlookers = new List<OutlookerFraming>();

        /// <summary>
        /// Gable trusses that lost a bracing ledger while no autoframe command (or only an abort)
        /// was running. HashSet membership means a truss is held at most once, whatever AddUnique
        /// does.
        /// </summary>
        private readonly HashSet<IAllowGableEndBracing> _gableTrussesToBeBraced = new HashSet<IAllowGableEndBracing>();
        /// <summary>
        /// Gable trusses whose bracing is being rebuilt right now. When a ledger is added to a
        /// truss in this set, JobEntityChanged leaves it in place instead of stripping the
        /// diagonals.
        /// </summary>
        private readonly HashSet<IAllowGableEndBracing> _gableTrussesBeingBraced = new HashSet<IAllowGableEndBracing>();
        #region Daldaren.EntityManager.IAutoFrameManager Members
        private bool roofscapeOnly = false;
        private IInteractiveAutoFrame currentInteractiveEntity = null;

        /// <summary>
        /// Simple accessor over the non-serialized inAutoMode field declared below, so the flag
        /// does not survive serialization of the manager.
        /// </summary>
        public bool InAutoMode
        {
            get
            {
                return inAutoMode;
            }
            set
            {
                inAutoMode = value;
            }
        }

        AutoFrameInteractionAggregator autoframeInteractionAggregator = null;

        /// <summary>
        /// Created on first read and cached. ResetAutoframeInteractionAggregator nulls it, so the
        /// next read after a reset builds a fresh instance.
        /// </summary>
        internal AutoFrameInteractionAggregator AutoframeInteractionAggregator
        {
            get
            {
                if (autoframeInteractionAggregator == null)
                {
                    autoframeInteractionAggregator = new AutoFrameInteractionAggregator();
                }
                return autoframeInteractionAggregator;
            }
        }

        /// <summary>
        /// Drops the aggregator and rewinds the selection location to 0 together, so that a new
        /// aggregator never starts with an old index.
        /// </summary>
        private void ResetAutoframeInteractionAggregator()
        {
            autoframeInteractionAggregator = null;
            LocationOfAutoFrameSelection = 0;
        }
        /// <summary>
        /// The setter replaces the list reference itself, so any caller still holding the previous
        /// list no longer sees what this manager adds.
        /// </summary>
        internal List<OutlookerFraming> CurrentOutlookers { get => currentOutlookers; set => currentOutlookers = value; }

        int locationOfAutoFrameSelection = 0;
        internal int LocationOfAutoFrameSelection { get => locationOfAutoFrameSelection; set => locationOfAutoFrameSelection = value; }
        public bool isInteractiveAutoFrameComplete = false;
        private bool hideNextAutoframeButton = false;
        bool isOutlookersComplete = false;
        /// <summary>
        /// NonSerialized applies only to fields, which is why these flags are plain fields and not
        /// auto-properties.
        /// </summary>
        [NonSerialized]
        public bool shouldDisplayInvalidOverhangMessage = false;
        [NonSerialized]
        private bool inAutoMode = false;


        private EntityCollection allPlanesInJob = null;


        private readonly List<IComplexPlane> _childPlanesWithTempData = new List<IComplexPlane>();

        bool _useReversePlanes = false;
        private Guid _dynamicSchemeID;
        private ViewType _viewType;
        /// <summary>
        /// Job-wide list of IComplexPlane entities, built on first read. JobEntityChanged nulls the
        /// cache when a plane change is anything other than a deletion, and the next read rebuilds
        /// it.
        /// </summary>
        private EntityCollection AllPlanesInJob => allPlanesInJob ?? (allPlanesInJob = JobPortal.Job.GetAllEntitiesOfType(typeof(IComplexPlane), true));

        private ArrayList autoframeRoofscapesToProcess = null;
        private float roofscapeToProcessProgressPercentage;
        private float currentRoofscapeToProcessProgressPercentage;

        /// <summary>
        /// Reading this property the first time, or after the backing field is set to null,
        /// triggers the full variable reset and rebuild in InitialiseAutoframeRoofscapesToProcess,
        /// not just an allocation.
        /// </summary>
        private ArrayList AutoframeRoofscapesToProcess
        {
            get
            {
                if (autoframeRoofscapesToProcess == null)
                {
                    InitialiseAutoframeRoofscapesToProcess();
                }
                return autoframeRoofscapesToProcess;
            }
        }

        /// <summary>
        /// Rebuilds the processing queue from scratch. Variables on the selected roofscape,
        /// recognizer and template are reset first, and then those of every container roofscape
        /// with all of its recognizers, templates and licensed templates. Each container roofscape
        /// is queued in container order. Points and entities are re-read from the job on next use,
        /// and the global expression-parser helper is replaced, which affects every later parse and
        /// not just this manager's.
        /// </summary>
        private void InitialiseAutoframeRoofscapesToProcess()
        {
            autoframeRoofscapesToProcess = new ArrayList();
            if (selectedRoofscape != null)
            {
                ResetVariables(selectedRoofscape.Variables, true, true);
            }

            if (selectedRecognizer != null)
            {
                ResetVariables(selectedRecognizer.Variables, true, true);
            }

            if (selectedTemplate != null)
            {
                ResetVariables(selectedTemplate.Variables, true, true);
            }

            foreach (Roofscape aRoofscape in RoofscapeContainer.Roofscapes)
            {
                ResetVariables(aRoofscape.Variables, true, true);
                foreach (RoofscapeRecognizer aRecognizer in aRoofscape.Recognizers)
                {
                    ResetVariables(aRecognizer.Variables, true, true);
                }
                foreach (FramingTemplate aTemplate in aRoofscape.Templates)
                {
                    ResetVariables(aTemplate.Variables, true, true);
                }

                foreach (FramingTemplate aTemplate in aRoofscape.LicensedTemplates)
                {
                    ResetVariables(aTemplate.Variables, true, true);
                }
                autoframeRoofscapesToProcess.Add(aRoofscape);
            }
            // Clearing both caches here makes AllAutoframePoints and ExistingAutoframeEntities
            // re-query the job, so each processing run starts from the job's current state.
            allAutoframePoints = null;
            allAutoframeEntities = null;
            const float fullCompletion = 100f;
            // Progress share per roofscape: with 4 queued, each is worth 100 / 4 = 25 percent.
            // With none queued the share is the full 100, which avoids a division by zero.
            if (autoframeRoofscapesToProcess.Count > 0)
            {
                roofscapeToProcessProgressPercentage = fullCompletion / autoframeRoofscapesToProcess.Count;
            }
            else
            {
                roofscapeToProcessProgressPercentage = fullCompletion;
            }
            ExpressionParser.Helper = new FramingTemplateParserHelper();
        }

        PointContainerCollection allAutoframePoints = null;

        /// <summary>
        /// The jobPortal argument is used only when the cache is empty. Once points are cached,
        /// later calls return them whatever portal is passed, until
        /// InitialiseAutoframeRoofscapesToProcess clears the cache.
        /// </summary>
        private PointContainerCollection AllAutoframePoints(IJobPortalEx jobPortal)
        {
            if (allAutoframePoints == null)
            {
                allAutoframePoints = GetPoints(AutoFrameHelper.LevelLines(jobPortal));
            }
            // GetPoints may return null; an empty collection is stored instead so callers can
            // iterate without a null check.
            if (allAutoframePoints == null)
            {
                allAutoframePoints = new PointContainerCollection();
            }
            return allAutoframePoints;
        }

        private EntityCollection allAutoframeEntities = null;

        /// <summary>
        /// Every IAutoFrame entity in the job, fetched once per processing run. A null query result
        /// is replaced by an empty collection, so callers never get null.
        /// </summary>
        private EntityCollection ExistingAutoframeEntities
        {
            get
            {
                if (allAutoframeEntities == null)
                {
                    allAutoframeEntities = JobPortal.Job.GetAllEntitiesOfType(typeof(IAutoFrame), true);
                }

                if (allAutoframeEntities == null)
                {
                    allAutoframeEntities = new EntityCollection();
                }

                return allAutoframeEntities;
            }
        }

        /// <summary>
        /// Internal relay so other autoframe types in the assembly can change the hardware cursor
        /// through this manager.
        /// </summary>
        internal void SetHardwareCursorExt(InteractiveCursorPrimitive.HardwareCursorType hardwareCursor)
        {
            SetHardwareCursor(hardwareCursor);
        }
        #endregion
        #endregion



        #region Daldaren.ServiceInterfaces.IManageModify Members
        /// <summary>
        /// Handles only the associate-trusses-to-job action, matched by its localized name, and
        /// only when exactly one item is selected. Every other action or selection count returns
        /// false and does nothing. The roofscape, recognizer and template are built fresh from the
        /// display properties. For a recognizer or template, the roofscape comes from its parent's
        /// properties, so SetupForAssociatePictureCommand always receives a roofscape in those two
        /// cases.
        /// </summary>
        public bool ExecuteAction(ObjectAction action, object[] selectedPropsArray, IDisplayProperties parentProps)
        {
            if (selectedPropsArray.Length == 1)
            {
                if (action.Name.Equals(Strings.Text(Strings.ID.eAssociateTrussesToJob)))
                {
                    DisplayPropertiesBase selProps = selectedPropsArray[0] as DisplayPropertiesBase;
                    // These locals have the same names as the selection fields but are separate
                    // variables; the fields change only inside SetupForAssociatePictureCommand.
                    Roofscape selectedRoofscape = null;
                    RoofscapeRecognizer selectedRecognizer = null;
                    FramingTemplate selectedFramingTemplate = null;
                    if (selProps is DisplayRoofscapeProperties)
                    {
                        selectedRoofscape = new Roofscape(selProps as DisplayRoofscapeProperties);
                    }
                    else if (selProps is DisplayRoofscapeRecognizerProperties)
                    {
                        DisplayRoofscapeRecognizerProperties displayRoofscapeRecognizerProperties = selProps as DisplayRoofscapeRecognizerProperties;
                        selectedRecognizer = new RoofscapeRecognizer(displayRoofscapeRecognizerProperties);
                        selectedRoofscape = new Roofscape(displayRoofscapeRecognizerProperties.ParentRoofscapeProps);
                    }
                    else if (selProps is DisplayFramingTemplateProperties)
                    {
                        DisplayFramingTemplateProperties displayFramingTemplate = selProps as DisplayFramingTemplateProperties;
                        selectedFramingTemplate = new FramingTemplate(displayFramingTemplate);
                        selectedRoofscape = new Roofscape(displayFramingTemplate.ParentRoofscapeProps);
                    }

                    // The fields must be set before routing, because the routed command reads the
                    // selection this call leaves behind.
                    SetupForAssociatePictureCommand(selProps, parentProps as DisplayPropertiesBase, selectedRoofscape, selectedRecognizer, selectedFramingTemplate);
                    ((IUserInput)JobPortal.CurrentView).RouteCommand(FindCommand(AssociatePicCommandID), ViewType.eView2D);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Looks up the command registered for AssociateJobToTemplate and returns its CommandID.
        /// ExecuteAction then passes that ID back to FindCommand to get the Command to route.
        /// </summary>
        private int AssociatePicCommandID { get { return FindCommand((int)AutoFrameCommand.AssociateJobToTemplate).CommandID; } }
        #endregion

        #region SetupForCommands
        /// <summary>
        /// The checks run in priority order: template, then recognizer, then roofscape alone. A
        /// template always replaces the recognizer with the roofscape's default recognizer. A
        /// recognizer clears the template. A roofscape alone clears both. Without a roofscape it
        /// returns false and leaves the three selection fields unchanged.
        /// </summary>
        private bool SetupForAssociatePictureCommand(DisplayPropertiesBase selectedProperties, DisplayPropertiesBase selectedParentProperties, Roofscape roofscape, RoofscapeRecognizer recognizer, FramingTemplate framingTemplate)
        {
            selectedProps = selectedProperties;
            if (framingTemplate != null && roofscape != null)
            {
                selectedTemplate = framingTemplate;
                selectedRoofscape = roofscape;
                selectedRecognizer = GetDefaultRecognizer(selectedRoofscape);
                return true;
            }
            else if (recognizer != null && roofscape != null)
            {
                selectedRecognizer = recognizer;
                selectedRoofscape = roofscape;
                selectedTemplate = null;
                return true;
            }
            else if (roofscape != null)
            {
                selectedRoofscape = roofscape;
                selectedTemplate = null;
                selectedRecognizer = null;
                return true;
            }
            return false;
        }

        #endregion
        #region Managers
        private TrussManager trussMgr;
        /// <summary>
        /// Looked up on first read and cached. A null lookup result is not cached, so later reads
        /// search again. The direct cast throws if the manager found is not a TrussManager.
        /// </summary>
        public TrussManager TrussMgr
        {
            get
            {
                if (trussMgr != null)
                {
                    return trussMgr;
                }
                trussMgr = (TrussManager)JobPortal.Managers.FindManager(typeof(ITrussManager));
                return trussMgr;
            }
        }

        private IManageFasciaCreation fasciaMgr;
        /// <summary>
        /// Takes the first manager of this type; if none exists the field stays null and every read
        /// repeats the search.
        /// </summary>
        public IManageFasciaCreation FasciaMgr
        {
            get
            {
                if (fasciaMgr == null)
                {
                    foreach (IManageFasciaCreation aFasciaMgr in JobPortal.Managers.AllManagersOfType(typeof(IManageFasciaCreation)))
                    {
                        fasciaMgr = aFasciaMgr;
                        break;
                    }
                }
                return fasciaMgr;
            }
        }

        private IManageBeamCreation beamMgr;
        /// <summary>
        /// Uses as, so a manager of another type yields null instead of an exception, and a null
        /// result is looked up again on the next read.
        /// </summary>
        public IManageBeamCreation BeamMgr
        {
            get
            {
                if (beamMgr == null)
                {
                    beamMgr = JobPortal.Managers.FindManager(typeof(IManageBeamCreation)) as IManageBeamCreation;
                }
                return beamMgr;
            }
        }

        private IManageRoofBeamCreation roofBeamMgr;
        public IManageRoofBeamCreation RoofBeamMgr
        {
            get
            {
                if (roofBeamMgr == null)
                {
                    roofBeamMgr = JobPortal.Managers.FindManager(typeof(IManageRoofBeamCreation)) as IManageRoofBeamCreation;
                }
                return roofBeamMgr;
            }
        }

        private IManageLedgerCreation ledgerMgr;
        /// <summary>
        /// Same first-match lookup as FasciaMgr: the first registered ledger-creation manager wins,
        /// and null means a fresh search on each read.
        /// </summary>
        public IManageLedgerCreation LedgerMgr
        {
            get
            {
                if (ledgerMgr == null)
                {
                    foreach (IManageLedgerCreation aLedgerMgr in JobPortal.Managers.AllManagersOfType(typeof(IManageLedgerCreation)))
                    {
                        ledgerMgr = aLedgerMgr;
                        break;
                    }
                }
                return ledgerMgr;
            }
        }

        private IWorklineManager workLineMgr;
        public IWorklineManager WorkLineMgr
        {
            get
            {
                if (workLineMgr == null)
                {
                    workLineMgr = JobPortal.Managers.FindManager(typeof(IWorklineManager)) as IWorklineManager;
                }
                return workLineMgr;
            }
        }
        #endregion
        #region CurrentCommand
        /// <summary>
        /// The command in progress. JobEntityChanged treats NoCommand and AbortAutoFrame as idle
        /// when deciding whether a deleted bracing ledger should queue its truss for bracing.
        /// </summary>
        private AutoFrameCommand currentCommand = AutoFrameCommand.NoCommand;
        private AutoFrameInputState inputState = AutoFrameInputState.Done;
        private BaseCommand currentCommandObject = null;
        /// <summary>
        /// Never returns null: an unset or nulled value is replaced by a NoCommand with ID 0, so
        /// assigning null works as a reset to that idle command.
        /// </summary>
        private BaseCommand CurrentCommandObject
        {
            get
            {
                if (currentCommandObject == null)
                {
                    currentCommandObject = new NoCommand(0, JobPortal);
                }
                return currentCommandObject;
            }
            set { currentCommandObject = value; }
        }
        #endregion

        private Dictionary<string, int> layoutOneTrussSorter;
        private AutoFrameProperties propertiesAutoFrame = new AutoFrameProperties();
        ArrayList entitiesToBeUpdated = new ArrayList();
        /// <summary>
        /// Default values are set on the autoframe properties at construction, before any command
        /// can read them.
        /// </summary>
        public AutoFrameManager(IJobPortalEx jobPortal) : base(jobPortal)
        {
            propertiesAutoFrame.InitializeDefaultValues();
        }
        #region Overrides of DesignEntityEditor

        /// <summary>
        /// The base defaults are set up first; the change handler is registered only after that, so
        /// the manager is ready before any entity event reaches it.
        /// </summary>
        public override void InitializeManagerDefaults()
        {
            base.InitializeManagerDefaults();
            JobPortal.AddEntityChangedHandler(JobEntityChanged);
        }

        /// <summary>
        /// Called for every job entity change. It clears the plane cache for any plane change
        /// except a deletion. Under the Structure configuration only, it also reacts when a
        /// gable-end bracing ledger is added to or removed from its parent truss.
        /// </summary>
        private void JobEntityChanged(IEntityChangeToken changedToken)
        {
            if(changedToken.ActionChanged != EntityAction.Deleted && changedToken.EntityChanged is IPlane)
            {
                allPlanesInJob = null;
            }

            if (ProgramConfiguration.IsCurrentConfiguration(Configuration.Structure) && changedToken.ChangeType == EntityChangeType.ChildModified && changedToken.EntityChanged is IGableEndBracingLedger)
            {
                // The ledger's parent is cast directly, so a parent that does not implement
                // IAllowGableEndBracing throws here.
                var trussWithGableEndDiagonals = (IAllowGableEndBracing)changedToken.EntityChanged.Parent;

                switch (changedToken.ActionChanged)
                {
                    // An added ledger on a truss that is not being braced right now has its
                    // diagonal bracing removed. Trusses in _gableTrussesBeingBraced keep what was
                    // just added.
                    case EntityAction.Add:
                        if (!_gableTrussesBeingBraced.Contains(trussWithGableEndDiagonals))
                        {
                            GableEndBracingHelper.RemoveGableEndDiagonalBracing(trussWithGableEndDiagonals);
                        }
                        break;
                    // A deletion while no command runs, or during an abort, queues the truss to be
                    // braced again. Deletions during any other command are ignored here, and so
                    // are actions other than Add and Deleted.
                    case EntityAction.Deleted:
                        if (currentCommand == AutoFrameCommand.NoCommand || currentCommand == AutoFrameCommand.AbortAutoFrame)
                        {
                            _gableTrussesToBeBraced.AddUnique(trussWithGableEndDiagonals);
                        }
                        break;
                }
            }

        }
        #region Overrides of EntityManagerBase

        #region Commands
        /// <summary>
        /// Nothing is registered without the commercial autoframe licence option, so FindCommand
        /// finds none of these commands and AddInjectedCommands adds nothing. The last two numbers
        /// passed to each Command are given in a rising sequence on the roof-laying bar.
        /// </summary>
        public override void AddCommands()
        {
            if (SecurityChecker.IsOptionSelected(LicenseCategory.COMMERCIAL_AUTOFRAME))
            {
                CommandDefinition newCommandDefinition = new CommandDefinition((int)AutoFrameCommand.AutoFrame, AutoFrameCommand.AutoFrame.ToString(), new Guid("0E421DBC-5289-4A44-8561-9D89B84CFC12"), (Strings.ID)11238, "autoframe.autoFrame.ico");
                Command autoframeCommand = new Command(newCommandDefinition, ViewType.eView2D, MenuCategories.Roofscape, BarCategories.TrussAssembly, 75, 5);

                // Explode-template and recalculate-gap are hidden context commands of the autoframe command.
                // They are reached through it, not through the menus.
                Command abortFramingCommand = new Command(new CommandDefinition((int)AutoFrameCommand.ExplodeTemplate, AutoFrameCommand.ExplodeTemplate.ToString(), new Guid("5DF73D59-316B-43FB-8FB8-62B9BBFCFEC3"), (Strings.ID)11244, ""), ViewType.eView2D, MenuCategories.Roofscape | MenuCategories.QuickCommand, BarCategories.None);
                // Hidden so it only shows as a context command under autoframe, as the comment
                // above says.
                abortFramingCommand.AllowCommandToBeDisplayed = false;
                autoframeCommand.ContextCommands.Add(abortFramingCommand);
                
                Command recalculateGapCommand = new Command(new CommandDefinition((int)AutoFrameCommand.RecalculateGap, AutoFrameCommand.RecalculateGap.ToString(), new Guid("12CE8AFA-CBF9-4A99-941C-E93E8546EEB9"), (Strings.ID)11245, ""), ViewType.eView2D, MenuCategories.Roofscape | MenuCategories.QuickCommand, BarCategories.None);
                recalculateGapCommand.AllowCommandToBeDisplayed = false;
                autoframeCommand.ContextCommands.Add(recalculateGapCommand);

                AllValidCommands.Add(autoframeCommand);

                CommandDefinition identifySetTypesCommandDefinition = new CommandDefinition((int)AutoFrameCommand.IdentifySetTypes, AutoFrameCommand.IdentifySetTypes.ToString(), new Guid("FC3F1046-8D18-45ca-B515-296D44C2A3B9"), (Strings.ID)11235, "autoframe.autoFrame.ico");
                Command identifySetTypesCommand = new Command(identifySetTypesCommandDefinition, ViewType.eView2D, MenuCategories.Edit | MenuCategories.Roofscape, BarCategories.RoofLayingBar, 1, 1);
                AllValidCommands.Add(identifySetTypesCommand);

                CommandDefinition previousCommandDefinition = new CommandDefinition((int)AutoFrameCommand.PreviousAutoFrame, AutoFrameCommand.PreviousAutoFrame.ToString(), new Guid("A70420B5-D288-487b-8AB7-388E310A57D4"), (Strings.ID)11236, "general.previous.ico");
                Command previousCommand = new Command(previousCommandDefinition, ViewType.eView2D, MenuCategories.Edit | MenuCategories.Roofscape, BarCategories.RoofLayingBar, 1, 2);
                // Previous and Next are registered but hidden, so they do not appear as visible
                // commands on their own.
                previousCommand.AllowCommandToBeDisplayed = false;
                AllValidCommands.Add(previousCommand);

                CommandDefinition nextCommandDefinition = new CommandDefinition((int)AutoFrameCommand.NextAutoFrame, AutoFrameCommand.NextAutoFrame.ToString(), new Guid("2568EDBA-0887-4955-80ED-1A47BD63108F"), (Strings.ID)11237, "general.next.ico");
                Command nextCommand = new Command(nextCommandDefinition, ViewType.eView2D, MenuCategories.Edit | MenuCategories.Roofscape, BarCategories.RoofLayingBar, 1, 3);
                nextCommand.AllowCommandToBeDisplayed = false;
                AllValidCommands.Add(nextCommand);

                CommandDefinition autoframeManualDefinition = new CommandDefinition((int)AutoFrameCommand.InputRoofscapeManual, AutoFrameCommand.InputRoofscapeManual.ToString(), new Guid("F08D3928-571E-4e10-98E3-0A52C737A41B"), (Strings.ID)11243, "autoframe.inputFramingTemplates.ico");
                Command autoframeManualCommand = new Command(autoframeManualDefinition, ViewType.eView2D, MenuCategories.Edit | MenuCategories.Roofscape, BarCategories.RoofLayingBar, 1, 4);
                AllValidCommands.Add(autoframeManualCommand);

                // The autoframe command serves as the parent for quick input; schemed commands
                // created below are tied to this manager.
                parentQuickInputCommand = autoframeCommand;
                #region Schemed Input Commands
                // Schemed commands are created only under the BRCommercial configuration, while
                // the schemed framing-set GUID is registered for quick command in every licensed
                // configuration.
                if (ProgramConfiguration.IsCurrentConfiguration(Configuration.BRCommercial))
                {
                    ManageSchemedInputCommandsHelper.CreateSchemedCommands(this);
                }
                CommandTree.RegisterCommandForQuickCommand(new Guid(schemedFramingSetCommandID));
                #endregion

                CommandDefinition fillGapCommandDefinition = new CommandDefinition((int)AutoFrameCommand.FillGaps, AutoFrameCommand.FillGaps.ToString(), new Guid("F64A9835-FBA9-49ad-952B-E7243F4BE874"), (Strings.ID)11322, "truss.fillGaps.ico");
                Command fillGapsCommand = new Command(fillGapCommandDefinition, ViewType.eView2D, MenuCategories.Edit | MenuCategories.Roofscape, BarCategories.RoofLayingBar, 1, 5);
                AllValidCommands.Add(fillGapsCommand);

                CommandDefinition selectFillGapCommandDefinition = new CommandDefinition((int)AutoFrameCommand.SelectFramingGap, AutoFrameCommand.SelectFramingGap.ToString(), new Guid("C2BA60C5-6EF0-45E0-9B08-075CBD360962"), (Strings.ID)11323, "truss.SelectFramingGap.ico");
                Command selectFramingGapCommand = new Command(selectFillGapCommandDefinition, ViewType.eView2D, MenuCategories.Edit | MenuCategories.Roofscape, BarCategories.RoofLayingBar, 1, 6);
                AllValidCommands.Add(selectFramingGapCommand);

                var inputOutlookersCommandDefinition = new CommandDefinition((int)AutoFrameCommand.InputOutlookers, AutoFrameCommand.InputOutlookers.ToString(), new Guid("F8921BD8-B927-410a-8837-16004462944E"), (Strings.ID)14369, "OutlookerInputAuto.ico");
                Command inputOutlookersAutoframeCommand = new Command(inputOutlookersCommandDefinition, ViewType.eView2D, MenuCategories.Edit | MenuCategories.Roofscape, BarCategories.RoofLayingBar, 1, 7);
                // LicensedAdd ties this command to the outlooker licence category as well as the
                // outer autoframe check.
                AllValidCommands.LicensedAdd(LicenseCategory.STRUCTURAL_AF_OUTLOOKER, inputOutlookersAutoframeCommand);

                var inputFlatRoofTrussesCommandDefinition = new CommandDefinition((int)AutoFrameCommand.InputFlatRoofTrusses, AutoFrameCommand.InputFlatRoofTrusses.ToString(), new Guid("56480CC2-AA3A-49ED-AC17-DCBB27E0797F"), (Strings.ID)5427, "InputFlatRoof.ico");
                Command inputFlatRoofTrussesCommand = new Command(inputFlatRoofTrussesCommandDefinition, ViewType.eView2D, MenuCategories.Edit | MenuCategories.Roofscape, BarCategories.RoofLayingBar, 1, 8);
                AllValidCommands.Add(inputFlatRoofTrussesCommand);

                // Valley blocking exists only under BRCommercial, and it is gated by the outlooker
                // licence category like the outlooker command above.
                if (ProgramConfiguration.IsCurrentConfiguration(Configuration.BRCommercial))
                {
                    CommandDefinition autoValleyBlockingCommandDefinition = new CommandDefinition((int)AutoFrameCommand.AutoValleyBlocking, AutoFrameCommand.AutoValleyBlocking.ToString(), new Guid("14AEFC0D-DED1-46CD-886D-4DC2DF108F6A"), (Strings.ID)11324, "autoframe.AutoValleyBlocking.ico");
                    Command autoValleyBlockingCommand = new Command(autoValleyBlockingCommandDefinition, ViewType.eView2D, MenuCategories.Edit | MenuCategories.Roofscape, BarCategories.RoofLayingBar, 1, 9);
                    AllValidCommands.LicensedAdd(LicenseCategory.STRUCTURAL_AF_OUTLOOKER, autoValleyBlockingCommand);
                }

                // Hidden and placed only in the roofscape context menu; it is normally reached
                // through ExecuteAction, which routes it by ID.
                CommandDefinition associateTrussesToRoofscapeCommandDefinition = new CommandDefinition((int)AutoFrameCommand.AssociateJobToTemplate, AutoFrameCommand.AssociateJobToTemplate.ToString(), new Guid("77DD2CCB-93CD-42F6-9A72-F443DE8EBC6A"), (Strings.ID)13094, "");
                Command associateTrussesToRoofscapeCommand = new Command(associateTrussesToRoofscapeCommandDefinition, ViewType.eView2D, MenuCategories.RoofscapeContextMenu, BarCategories.None);
                associateTrussesToRoofscapeCommand.AllowCommandToBeDisplayed = false;
                AllValidCommands.Add(associateTrussesToRoofscapeCommand);
               
            }
        }

        private const string schemedFramingSetCommandID = "BC38F3CF-3080-4CF5-ABB5-BD60B9F77D36";

        private Command parentQuickInputCommand = null;
        private List<Guid> commandsToRegenerate;

        /// <summary>
        /// Adds the registered autoframe commands as sub-commands of the truss manager's navigation
        /// command, in this order: manual input, identify set types, fill gaps, next, previous,
        /// associate, outlookers, valley blocking. Each is added only if FindCommand returned it,
        /// so commands skipped by licence or configuration in AddCommands are left out. Fill-gap
        /// selection, flat-roof trusses and autoframe itself are not injected.
        /// </summary>
        public override void AddInjectedCommands()
        {
            if (SecurityChecker.IsOptionSelected(LicenseCategory.COMMERCIAL_AUTOFRAME))
            {
                IEntityManager truss = JobPortal.AllManagers.ManagerTruss;
                
                Command identifySetTypesCommands = FindCommand((int)AutoFrameCommand.IdentifySetTypes);
                Command autoframePreviousCommands = FindCommand((int)AutoFrameCommand.PreviousAutoFrame);
                Command autoframeNextCommands = FindCommand((int)AutoFrameCommand.NextAutoFrame);
                Command autoframeManualCommands = FindCommand((int)AutoFrameCommand.InputRoofscapeManual);
                Command fillGapsCommands = FindCommand((int)AutoFrameCommand.FillGaps);
                Command inputOutlookersCommands = FindCommand((int)AutoFrameCommand.InputOutlookers);
                Command autoOutlookBlockCommands = FindCommand((int)AutoFrameCommand.AutoValleyBlocking);
                Command associatePicCommands = FindCommand((int)AutoFrameCommand.AssociateJobToTemplate);

                // Nothing is injected unless the truss manager, its navigation command and that
                // command's sub-command list all exist.
                if (truss != null && truss.NavigationCommand != null && truss.NavigationCommand.SubCommands != null)
                {
                    Command trussNavigationCommand = truss.NavigationCommand;

                    if (autoframeManualCommands != null)
                    {
                        trussNavigationCommand.SubCommands.Add(autoframeManualCommands);
                    }
                    if (identifySetTypesCommands != null)
                    {
                        trussNavigationCommand.SubCommands.Add(identifySetTypesCommands);
                    }
                    if (fillGapsCommands != null)
                    {
                        trussNavigationCommand.SubCommands.Add(fillGapsCommands);
                    }
                    if (autoframeNextCommands != null)
                    {
                        trussNavigationCommand.SubCommands.Add(autoframeNextCommands);
                    }

                    if (autoframePreviousCommands != null)
                    {
                        trussNavigationCommand.SubCommands.Add(autoframePreviousCommands);
                    }

                    if (associatePicCommands != null)
                    {
                        trussNavigationCommand.SubCommands.Add(associatePicCommands);
                    }

                    if (inputOutlookersCommands != null)
                    {
                        trussNavigationCommand.SubCommands.Add(inputOutlookersCommands);
                    }

                    if (autoOutlookBlockCommands != null)
                    {
                        trussNavigationCommand.SubCommands.Add(autoOutlookBlockCommands);
                    }

                }
            }
        }


        #endregion

        #region Sub Managers

        /// <summary>
        /// Builds the interactive selection manager and the reference line manager and registers
        /// both as assistants. interactiveHighlightManager reads the same selection object, so
        /// highlighting works only after this has run.
        /// </summary>
        public override void AddSubEntityManagers()
        {

            interactiveSelectionManager = InteractiveSelectionFactory.NewInstance(JobPortal);
            AssistantManagers.Add(interactiveSelectionManager);

            _referenceLineManager = ReferenceLineManagerFactory.NewInstance(JobPortal);
            AssistantManagers.Add(_referenceLineManager);
        }
        #endregion
        #region ComponentTestHarness
        /// <param name="log">Use this TestLog to log test results</param>
        public void RunComponentTest(TestLog log)
        {
            const string autoFrameManagerTestName = "AutoFrameManager";
            log.StartComponentTest(autoFrameManagerTestName);

            log.LogTestDetail("Unimplemented Test", false);
            log.EndComponentTest();
        }

        #endregion
        #endregion

        #endregion



    }
}
