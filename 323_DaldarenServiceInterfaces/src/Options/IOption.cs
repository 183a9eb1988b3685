namespace Daldaren.ServiceInterfaces.Options
{
    using System;
    using System.Collections.Generic;
    using Defaults;
    using Geometry;
    using LormeNix.Persistence.Utilities;
    using Materials.ModelAccess;
    using Shared;
    using Shared.DrawingPrimitives;
    using ServiceInterfaces.UniversalTrussGrouping;
    using BillOfMaterials;

    /// <summary>
    /// Enumeration of change types for option comparisons
    /// </summary>
    public enum OptionChangeType
    {
        /// <summary>
        /// Zero is the default value of the enum, so an uninitialized or freshly loaded change type
        /// reads as Unchanged; the later members count up from it as 1, 2 and 3.
        /// </summary>
        Unchanged = 0,
        Added,
        Modified,
        Replaced,
    }

    /// <summary>
    /// Reference information for assisting in Option Naming (including SubOptions)
    /// </summary>
    public struct NamingData
    {
        /// <summary>
        /// Option ID
        /// </summary>
        public Guid ID;
        /// <summary>
        /// Option Name
        /// </summary>
        public string Name;
        /// <summary>
        /// Option Abbreviation
        /// </summary>
        public string Abbreviation;
    }

    /// <summary>
    /// Common element between Modify and Replace options.  Provides mechanism for tracking whether Tag and NA3 of an element were changed
    /// when added to an option
    /// </summary>
    public interface IOptionBase : IEntity
    {
        /// <summary>
        /// The text of the properties that were modified in preparing for this substitution
        /// </summary>
        string ChangedInOption { get; set; }

        /// <summary>
        /// The entity change type associated with the act of adding this enitity to the option
        /// </summary>
        OptionChangeType ChangeTypeInOption { get; set; }
    }

    /// <summary>
    /// This interface is provided for custom entities that are associated with an Option container (i.e., entities that are attached to
    /// an option that are not stored by the job).  By providing this interface, these otherwise secondary drawing primitives will be
    /// added to the Option's graphical output.
    /// </summary>
    public interface IProvideOptionDrawingBuffer : IEntity
    {
        /// <summary>
        /// Get/Set the drawing buffer for this entity
        /// </summary>
        DrawingBuffer OptionDrawingBuffer { get; set; }
    }

    /// <summary>
    /// Enumeration indication either entity changes to be observed (for Add/Remove or Replace),
    /// or for differential lookups during a material list update that also includes replacements.
    /// </summary>
    [Flags]
    public enum OptionEntityEffectFlags
    {
        /// <summary>
        /// None is zero, so a test such as (flags &amp; None) == None is always true; test None by
        /// equality with the whole value instead.
        /// </summary>
        None        = 0x00000000,

        // Identify if these entities are affected by any options
        Any         = 0x00000001,

        // Entity changed with an Option, stated precisely
        Added       = 0x00000002 | Any,
        /// <summary>
        /// Added, Removed and Modified each carry the Any bit, so OR-ing any of them into a value
        /// also sets Any. For example, Removed is 0x04 | 0x01 = 0x05.
        /// </summary>
        Removed     = 0x00000004 | Any,
        /// <summary>
        /// Because of the shared Any bit, a test like (flags &amp; Modified) != 0 also succeeds
        /// when only Added or Removed is set. To test one effect exactly, use (flags &amp;
        /// Modified) == Modified.
        /// </summary>
        Modified    = 0x00000008 | Any,

        // Effects based on the direct or indirect relationship of which entities are affected by Options.
        Direct      = 0x00000010,
        /// <summary>
        /// Direct and Indirect do not include Any. A value that holds only Direct or Indirect
        /// therefore does not report Any, so combine one of them with an effect flag when the
        /// entity should count as affected.
        /// </summary>
        Indirect    = 0x00000020,
    }

    /// <summary>
    /// Interface presented for each option available on the job.  This includes work on material lists, as well as activation/deactivation
    /// of the option that modifies the job
    /// </summary>
    public interface IOption : IEntityContainer, IProvideOptionDrawingBuffer
    {
        #region Properties

        /// <summary>
        /// Display properties of this option
        /// </summary>
        Daldaren.Shared.DisplayProperties.Options.OptionProperties Properties { get; set; }

        /// <summary>
        /// Entity holding the visual representation of this option
        /// </summary>
        IEntity Elevation { get; }

        /// <summary>
        /// Property to return the name of the associated elevation, or null of there is no elevation.
        /// </summary>
        string ElevationName { get; }

        /// <summary>
        /// The owning container holds the site-specific properties to apply
        /// and also is the parent for undo/redo operations
        /// </summary>
        IOptionContainer OptionContainer { get; }

        /// <summary>
        /// Listing of instructions indicating what entities are part of the change
        /// </summary>
        List<IOptionInstruction> Instructions { get; }

        /// <summary>
        /// Optimization property that can be created when entering the 'reviewing' state consolidating
        /// each of the instructions into a single set of ID values.  The general index of each entity
        /// is stored with the entity ID, which can quickly be looked up, rather than iterating 
        /// over all instructions.
        /// </summary>
        List<Tuple<Guid, ConsolidationGroup>> ConsolidationGroups { get; set; }

        /// <summary>
        /// Returns a list of entities that will be <b><em>added</em></b> when this option is activated. This method does a scan of all of the instructions,
        /// so it should be reserved for reporting purposes.
        /// </summary>
        IEnumerable<IEntity> AssociatedEntities { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Assembles the list of dependent options that must be deactivated with this current one
        /// </summary>
        /// <param name="deactivationList">List where deactivations are collected</param>
        void AssembleDeactivationList(List<IOption> deactivationList);

        /// <summary>
        /// Assembles the list of dependent options that must be activated with this current one.  
        /// The order is significant as the association must occur in the correct sequence (in the order of the final list).
        /// </summary>
        /// <param name="activationList">List where activations are collected</param>
        void AssembleActivationList(List<IOption> activationList);

        /// <summary>
        /// Add or Remove the specified entity to the instruction list
        /// </summary>
        /// <param name="entity">Entity to potentially add/remove</param>
        /// <param name="jobPortal">Access to the loaded job</param>
        /// <returns>False if the entity is already in the list of added or removed entities,
        /// True if either the add or remove operation occured</returns>
        bool AddRemoveInstruction(IEntity entity, IJobPortalEx jobPortal);

        /// <summary>
        /// Provides a means to enumerate changes to the job given an option.  This method is used for populating the
        /// material lists with option replacement data.  A list of replace options is given, along with the desired
        /// changes associated with the option.  This method needs to:<br/>
        /// (a) Identify entities who are no longer affected, then remove their replace option from the list<br/>
        /// (b) Associate new entities that are now affected that have not been added to the change list<br/>
        /// (c) Compare the existing replace option's changes against the baselines made for this option.  For each changed entity,
        ///     the replace option's change must be revised to reflect what the relevant baseline states.  This function is probably
        ///     the most processor intensive portion of this work.
        /// </summary>
        /// <param name="changeList">Change list to which individual altered entities should be added</param>
        /// <param name="jobPortal">Loaded job that is altered</param>
        /// <returns>Returns true if the change list is retaining information.  False if no options are to be reported for this
        /// option.</returns>
        bool CompareToBaselineForReplace(List<IOptionReplace> changeList, IJobPortalEx jobPortal);

        /// <summary>
        /// Provides a means to enumerate changes to the job given an option.  This method is used for populating the
        /// material lists with option modify data.  A list of modify options is given, along with the desired
        /// parameter changes associated with the option.  This method needs to:<br/>
        /// (a) Identify entities who are no longer affected, then remove their modify option from the list<br/>
        /// (b) Comapere the parameter values of the modified entity with the state stored in the baseline.  Those parameters that
        /// were altered by external means OTHER than the option should also be altered on the modify option.
        /// </summary>
        /// <param name="changeList">Change list to which individual altered entities should be added</param>
        /// <param name="jobPortal">Loaded job that is altered</param>
        void CompareToBaseline(List<IOptionModify> changeList, IJobPortalEx jobPortal);

        /// <summary>
        /// Obsolete
        /// </summary>
        Dictionary<Guid, IOptionModifyState> Baselines { get; }

        /// <summary>
        /// Obsolete
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="jobPortal"></param>
        void CreateModifyInstruction(IOptionModify entity, IJobPortalEx jobPortal);

        /// <summary>
        /// Updates the job's connections when this option is activated
        /// </summary>
        /// <param name="jobConnTable">Connection table of the job</param>
        void UpdateConnectionsWhenActivating(ConnectionTable jobConnTable);

        /// <summary>
        /// Updates the job's connections when this option is deactivated
        /// </summary>
        /// <param name="jobConnTable">Connection table of the job</param>
        void UpdateConnectionsWhenDeactivating(ConnectionTable jobConnTable);

        /// <summary>
        /// Causes the activation of the options to run any associated instructions
        /// </summary>
        /// <param name="container">Container holding the options</param>
        /// <param name="jobPortal">Job Portal indicating where to apply the modifications</param>
        void RunActivationInstructions(IOptionContainer container, IJobPortalEx jobPortal);

        /// <summary>
        /// Runs the notifications that follow the activation of the option
        /// </summary>
        /// <param name="portal">Job Portal of the loaded job</param>
        void RunActivationLateNotifications(IJobPortalEx portal);

        /// <summary>
        /// Causes the deactivation of the options to run any associated instructions
        /// </summary>
        /// <param name="container">Container holding the options</param>
        /// <param name="jobPortal">Job Portal indicating where to apply the modifications</param>
        void RunDeactivationInstructions(IOptionContainer container, IJobPortalEx jobPortal);

        /// <summary>
        /// Optimization method that saves all entity states (for modified entities) during this
        /// option reviewing session.  After this is captured, a method is available to
        /// compare differences between the baseline state and any updates.
        /// </summary>
        /// <param name="jobPortal"></param>
        void CreateBaseline(IJobPortalEx jobPortal);

        /// <summary>
        /// Optimization method that saves all entity states (for modified entities) during this
        /// option reviewing session.  After this is captured, a method is available to
        /// compare differences between the baseline state and any updates.
        /// </summary>
        /// <param name="jobPortal"></param>
        void CreateReplaceBaseline(IJobPortalEx jobPortal);

        /// <summary>
        /// Whenever the option is in the activating state and an entity is 
        /// created for the option, this method is called for it instead of
        /// returning the new object to the job.  The old object is returned
        /// to remove and the new one will already be associated with the job.
        /// </summary>
        /// <param name="entity">New entity associated with the job</param>
        /// <returns>True if the old object was in the instruction list, false
        /// otherwise</returns>
        bool ReplaceEntityAddedInThisOption(IEntity entity);

        /// <summary>
        /// Populates 3 lists - one containing entities that were added with the Option (both as an AddRemove
        /// Instruction and going through ReplaceEntityAddedInThisOption), the second containing entities that
        /// were removed with either AddRemove or substituted with ReplaceEntityAddedInThisOption, and a third
        /// containing entities where there was a Modify Instruction and the differences are present there.
        /// </summary>
        /// <param name="addedEntities">Entities added with the option</param>
        /// <param name="removedEntities">Entities removed with the option</param>
        /// <param name="modifiedEntities">Entities modified with the option</param>
        void QueryAddRemoveEntities(out List<IEntity> addedEntities, out List<IEntity> removedEntities, out List<IEntity> modifiedEntities);

        /// <summary>
        /// Returns the added, removed and modified entities for the given activation change type.
        /// All three lists are out parameters, so the implementation must assign each of them
        /// before returning.
        /// </summary>
        void GetChangedEntitiesForType(ActivationChangeType type, out List<IEntity> entitiesAdded, out List<IEntity> entitiesRemoved, out List<IEntity> entitiesModified);

        /// <summary>
        /// Fetches the graphical representation of the option (images and geometry).  This should include any
        /// child options as well.
        /// </summary>
        /// <param name="viewType">The type of the graphics to fetch for this option</param>
        /// <param name="args">Drawing buffer args</param>
        /// <returns>A drawing buffer containing the geometry associated with this option.  Note that this should never
        /// be null</returns>
        DrawingBuffer GetOptionEntitiesDrawingBuffer(ViewType viewType, DrawingBufferArgs args);

        /// <summary>
        /// This method is used to fetch the current state of a couple different entity types:<br/>
        /// (a) TrussMembers, General members - for changes made at the entity level<br/>
        /// (b) DesignSideProfile - for changes made at the profile level<br/>
        /// (c) CoordFixedVariableSideProfile - same as above<br/>
        /// (d) Vertex - for changes made at the vertex level<br/>
        /// (e) Operable - Doors & Windows, for changes made at the operable level<br/>
        /// (f) ConstructionLayer<br/>
        /// (g) ModeledPermanentBeam
        /// (h) Bearing
        /// (i) Opening
        /// 
        /// Implementation of these types must also be able to "re-apply" these states to the original entity to its
        /// current interface.  That work is not implemented here.
        /// </summary>
        /// <param name="ent"></param>
        /// <param name="jobPortal"></param>
        /// <returns></returns>
        IOptionModifyState GetCurrentState(IOptionModify ent, IJobPortalEx jobPortal);

        /// <summary>
        /// Grouping of the option's trusses. It is settable, so callers should not assume it stays
        /// the same instance for the life of the option.
        /// </summary>
        IOptionGroupCollection TrussOptionGrouping { get; set; }

        /// <summary>
        /// Whether the option holds sub-options (a top-level option); the framing model export
        /// (part 185) lets the user select only the options that do not.
        /// </summary>
        bool AcceptsChildren { get; }

        #endregion
    }

    /// <summary>
    /// Interface presented for each option available on the job.  This includes work on material lists, as well as activation/deactivation
    /// of the option that modifies the job
    /// </summary>
    public interface IOptionModify : IOptionBase
    {
        /// <summary>
        /// Fetches the state of all modifications that have been applied to this
        /// implementation.
        /// </summary>
        /// <returns>A state of all modifications that have been applied to this
        /// implementation</returns>
        IOptionModifyState GetEntityState();

        /// <summary>
        /// Applies the state modifications (i.e., modified properties) of the
        /// given state
        /// </summary>
        /// <param name="newState">The state to apply, which contains the
        /// updated modification properties</param>
        void ApplyStateModifications(IOptionModifyState newState);
    }

    /// <summary>
    /// Called when columns are present for additions from options made to the bill of materials due to this option being active
    /// </summary>
    public interface IOptionReplace : IOptionBase
    {
        /// <summary>
        /// Fetches the unique identifying for this replacement
        /// </summary>
        /// <returns>The unique identifying for this replacement</returns>
        IOptionReplaceState GetEntityState();

        /// <summary>
        /// Since this implementation has potentially persistable properties, this method
        /// restores the object state based on the match
        /// </summary>
        /// <param name="previousState">The matching object to restore this instance's properties with</param>
        void RestoreState(IOptionReplaceState previousState);

        /// <summary>
        /// Description of what was altered on an Entity that warranted coloring in the new color
        /// </summary>
        bool WasRelabeled { get; set; }

        /// <summary>
        /// Whether the option should use the ID already on the entity or one the option provides
        /// </summary>
        /// <remarks>TrussMember instances will always retain their ID on relabel.</remarks>
        bool KeepLabelOnRelabel { get; }
    }

    /// <summary>
    /// Interface for defining data that represents a specific modification made to an
    /// entity defined in an option
    /// </summary>
    public interface IOptionModifyData
    {
        /// <summary>
        /// Unique identifying within the entity where the data is for
        /// </summary>
        int ID { get; }

        /// <summary>
        /// Returns the stored value
        /// </summary>
        /// <returns>The stored value</returns>
        object GetValue();

        /// <summary>
        /// Compares the stored data with that of another distinct instance
        /// </summary>
        /// <param name="other">The distinct instance to compare</param>
        /// <returns>True if the data is equal, false otherwise</returns>
        bool CompareContents(IOptionModifyData other);

        /// <summary>
        /// Integrates the inner workings of one instance with that of another
        /// </summary>
        /// <param name="data">The object to integrate</param>
        void Integrate(IOptionModifyData data);
    }

    /// <summary>
    /// Interface for defining an entity associated with an option
    /// </summary>
    public interface IOptionModifyState
    {
        /// <summary>
        /// Gets the entity associated with this object
        /// </summary>
        IEntity Entity { get; }

        /// <summary>
        /// Gets/Sets the parent entity to keep the association with objects during undo/redo actions
        /// </summary>
        IEntityParent Parent { get; set; }

        /// <summary>
        /// Adds a data instance to this entity
        /// </summary>
        /// <param name="value">The data instance to add</param>
        void Add(IOptionModifyData value);

        /// <summary>
        /// Returns the data instance for the given value
        /// </summary>
        IOptionModifyData this[int index] { get; set; }

        /// <summary>
        /// Returns the collection of data instances associated with the state
        /// </summary>
        IEnumerable<IOptionModifyData> Updates { get; }

        /// <summary>
        /// Compares the current state with modifications made to an entity
        /// and identify these differences using the command object
        /// </summary>
        /// <param name="currentState">Current state of the entity</param>
        bool IdentifyModifications(IOptionModifyState currentState);

        /// <summary>
        /// Check For any updated Index conflicting with an baseline or 
        /// active option index
        /// </summary>
        /// <param name="index">Index (member identifier) to check for</param>
        /// <returns>True if the state for the given index conflicts with 
        /// the current entity state</returns>
        bool CheckForConflicts(int index);
    }

    /// <summary>
    /// Interface for objects that are associated with a given instruction (Modify/Replace)
    /// </summary>
    public interface IOptionReplaceData
    {
        /// <summary>
        /// The unique identifying for the equivalent part
        /// </summary>
        int ID { get; }

        /// <summary>
        /// The value of the stored state
        /// </summary>
        /// <returns></returns>
        object GetValue();

        /// <summary>
        /// Compares the values of two instances
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        bool CompareContents(IOptionReplaceData other);

        /// <summary>
        /// Indication of whether the data should be used at data state comparison
        /// </summary>
        bool UseForComparison { get; }
    }

    /// <summary>
    /// Interface for objects that can be compared to their baseline counterpart to
    /// determine whether such entities are still equal or not.
    /// </summary>
    public interface IOptionReplaceState
    {
        /// <summary>
        /// The unique identification for the equivalent object
        /// </summary>
        IEntity Entity { get; }

        /// <summary>
        /// Adds a data value to this state
        /// </summary>
        /// <param name="value">The data value to add</param>
        void Add(IOptionReplaceData value);

        /// <summary>
        /// Returns the data instance at the given index
        /// </summary>
        IOptionReplaceData this[int index] { get; set; }

        /// <summary>
        /// Tests whether the states match
        /// </summary>
        /// <param name="currentState"></param>
        /// <returns></returns>
        bool DoStatesMatch(IOptionReplaceState currentState);
    }

    /// <summary>
    /// Interface for defining all the individual operations associated with applying an option to the job - both
    /// by activating and deactivating the option.  These tasks include the addition/removal of entities to the
    /// loaded job, as well as the modification of existing entities.
    /// </summary>
    public interface IOptionInstruction
    {
        /// <summary>
        /// Returns the individual entities affected by this instruction
        /// </summary>
        IEnumerable<IEntity> OptionableEntities { get; }

        /// <summary>
        /// Called on all instructions after the option is loaded from the job.
        /// </summary>
        /// <param name="optionContainer"></param>
        void FixupParentFields(IOptionContainer optionContainer);

        /// <summary>
        /// Called when an option is deactivated to update the loaded objects with
        /// instruction data - presumably removing all the added entities, and replacing
        /// modified entities with their previous (original) object, and replacing the
        /// original object "in-place", preserving the ID/Label and also retaining attached
        /// drawings.
        /// </summary>
        /// <param name="optionContainer">Option to save instruction data</param>
        /// <param name="jobPortal">Active connection to the loaded job to alter</param>
        /// <returns>True if the instruction altered the job, false otherwise</returns>
        bool DeactivateInstruction(IOptionContainer optionContainer, IJobPortalEx jobPortal);

        /// <summary>
        /// When the option is activated, this method is called to add perform the required steps
        /// to have the appropriate entities added and/or modified.
        /// </summary>
        /// <param name="optionContainer">Option to save instruction data</param>
        /// <param name="jobPortal">Active connection to the loaded job to alter</param>
        /// <returns>True if the instruction altered the job, false otherwise</returns>
        bool ActivateInstruction(IOptionContainer optionContainer, IJobPortalEx jobPortal);
    }

    /// <summary>
    /// Enumeration of highlighting options that can be applied to any object that implements <see cref="IOptionableEntityHighlight" />.
    /// </summary>
    public enum OptionHighlightMode
    {
        /// <summary>
        /// Default is zero, so any highlight value that is never set behaves as Default. Exclude is
        /// 1.
        /// </summary>
        Default = 0,
        Exclude,
    }

    /// <summary>
    /// A highlighting requirement for options.  The ProcessOptionMaterialListArgs indicates if options should be consider.  When options
    /// are processed, this structure defines drawing/material highlighting features associated with an option.
    /// </summary>
    public interface IOptionableEntityHighlight
    {
        /// <summary>
        /// Returns the type of highlight associated with the entity
        /// </summary>
        OptionHighlightMode OptionHighlighting { get; }
    }

    /// <summary>
    /// Portal for the option page to manage the options and employ the functions to activate them
    /// </summary>
    public interface IOptionsPortal
    {
        /// <summary>
        /// Fetches the options list - usually with the option details themselves.  Should be what is in the job's options container, not the "activate-change".
        /// </summary>
        /// <returns>The options list</returns>
        List<OptionDetail> GetOptionDetails();

        /// <summary>
        /// Activate/Deactivate the specified option
        /// </summary>
        /// <param name="optionID">The option to activate (or potentially deactivate)</param>
        void ActivateOption(Guid optionID);

        /// <summary>
        /// Activate/deactivate the specified option
        /// </summary>
        /// <param name="optionDetail">The option to activate/deactivate</param>
        void ActivateOption(OptionDetail optionDetail);

        /// <summary>
        /// Provides options that are to updated if they are not active at the moment.  If they are active, the costs are also stored
        /// in the differential costs instances.
        /// </summary>
        void UpdateOptions(List<OptionDetail> optionDetails);
    }

    /// <summary>
    /// Requirements for Options to process material list changes belonging to replacement options
    /// </summary>
    [Flags]
    public enum OptionMaterialDifferentialFlags
    {
        /// <summary>
        /// These are distinct bits, so an option can request both raw and consolidated material
        /// data at once as 0x03.
        /// </summary>
        RawMemberMaterials = 0x00000001,
        ConsolidatedMaterialData = 0x00000002,
    }

    /// <summary>
    /// Portal for options to provide differential cost information against the overall material list ("single row" for option).
    /// </summary>
    public interface IOptionsMaterialListPortal : IOptionsPortal
    {
        /// <summary>
        /// Starts the process of checking each option for differential material data
        /// </summary>
        void BeginOptionMaterialDifferentials();

        /// <summary>
        /// Should be called for each available option.  This method selects the type of 
        /// differential requests to generate - raw members or consolidated.
        /// 
        /// Both values are requested for an option.  While consolidated material data is typically
        /// easier to determine, both values are captured for "differential pricing" where the price
        /// for a single member may be less than a set of members that consolidate into a single
        /// material line.
        
        /// </summary>
        /// <param name="optionDetail">Option detail to update</param>
        /// <param name="optionMaterialDifferentialArgs">Container holding each of the args - one for raw members, one for 
        /// consolidated</param>
        /// <returns></returns>
        OptionMaterialDifferential GetOptionMaterialDifferential(OptionDetail optionDetail, OptionMaterialDifferentialArgs optionMaterialDifferentialArgs);

        /// <summary>
        /// Signals the completion of the differential examination.
        /// </summary>
        void EndOptionMaterialDifferentials();

        /// <summary>
        /// Returns entities that are associated with a groupedtruss as well as an entity identifier that core material list
        /// generation should not use.  This is mostly applicable with options in place.  Trusses are assumed to be grouped;
        /// trusses that are not are not presented (is created in a different module with a sized length).  The exclusion
        /// is primarily responsible on trusses, and the potential addition of materials for parts that are distinct to the
        /// truss object (i.e., changed pitch, changed cuts, changed members).  This also excludes parts that have a distinct
        /// widths in options (such as doors and windows).
        /// </summary>
        /// <param name="optionDetail">Option to retrieve excluded entities</param>
        /// <returns>List of materials that are excluded from underlying building materials</returns>
        List<IEntity> GetExcludedEntities(OptionDetail optionDetail);
    }
}
