/*
 * Holds a material-list entry that owns a callout label, a member label string and optional
 * repeating callout labels, and a collection that groups such entries. The item derives its
 * material data from MaterialListItem. It exposes its labels as child entities through
 * IEntityParent, forwarding child notifications upward only when a parent exists. Its undo/redo
 * snapshot is a fixed-position object array, so GetData and SetData must stay in the same slot
 * order. The collection finds entries by content, by contained entity ID or by base-item equality,
 * always taking the first match in list order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Utilities.AttributedStringEngine;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;
using LormeNix.Utilities;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.SuiteHelpers;
using static Daldaren.SuiteHelpers.Costing;
using Daldaren.FramingModel;
using Daldaren.Serialization;

namespace Daldaren.Entity {
	#region Class ConsolidatedMaterialListItem

	[Serializable]
	public sealed class ConsolidatedMaterialListItem : MaterialListItem,
		IEntityLabel, ISupportedModes, IEntity, ICloneable, IEntityID, IEntityParent,
		ISpecializedUndoRedoMemento, IDeserializationCallback {

		#region Members

		private Label label;
		private List<ILabel> repeatingCalloutLabels;
		private string memberLabel;
		private LineSeg mirroredLabelLineSeg;
		[NonSerialized]
		private static bool inactiveManager = false;
		#endregion

		#region Implementation of ISpecializedUndoRedoMemement

		/// <summary>
		/// Slot order is the contract with SetData: 0 label, 1 an always-null placeholder, 2
		/// segment, 3 member label, 4 repeating labels, then 5 to 20 the material fields. Inserting
		/// a slot shifts every later index. AllValueTypesFromIndex is set to 5, where the type
		/// field begins.
		/// </summary>
		UndoRedoMemento ISpecializedUndoRedoMemento.GetData() {
			return new UndoRedoMemento(new object[] {label,
				null,		// Obsolete
				labelLineSegment,
				memberLabel,
				repeatingCalloutLabels,
				type,
				reductions,
				length,
				width,
				depth,
				orientation,
				startBevelCuts,
				endBevelCuts,
				material,
				quantity,
				headerPly,
				MirroredLabelLineSeg,
				startAngleCuts,
				endAngleCuts,
				attachment,
				IsLoose}) { AllValueTypesFromIndex = 5 };
		}

		/// <summary>
		/// Reads slots back by the indices GetData writes, skipping the placeholder at slot 1. Each
		/// cast must match the stored type; for example, slot 14 is unboxed as int for quantity.
		/// </summary>
		void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento) {
			label = (Label) ((object[])memento.StateData)[0];
			labelLineSegment = (LineSeg) ((object[])memento.StateData)[2];
			memberLabel = (string) ((object[])memento.StateData)[3];
			repeatingCalloutLabels = (List<ILabel>) ((object[])memento.StateData)[4];
			type = (MemberType) ((object[])memento.StateData)[5];
			reductions = (MemberReduction) ((object[])memento.StateData)[6];
			length = (float) ((object[])memento.StateData)[7];
			width = (float) ((object[])memento.StateData)[8];
			depth = (float) ((object[])memento.StateData)[9];
			orientation = (MemberOrientation) ((object[])memento.StateData)[10];
			startBevelCuts = (string) ((object[])memento.StateData)[11];
			endBevelCuts = (string) ((object[])memento.StateData)[12];
			material = (string) ((object[])memento.StateData)[13];
			quantity = (int) ((object[])memento.StateData)[14];
			headerPly = (int) ((object[])memento.StateData)[15];
			MirroredLabelLineSeg = (LineSeg) ((object[])memento.StateData)[16];
			startAngleCuts = (string) ((object[])memento.StateData)[17];
			endAngleCuts = (string) ((object[])memento.StateData)[18];
			attachment = (Attachment) ((object[])memento.StateData)[19];
			IsLoose = (bool) ((object[])memento.StateData)[20];
		}
		#endregion

		#region Properties

		public IUsedInFindVacantMaterialLabelLocation LabelInLocation {
			get {
				return Label as IUsedInFindVacantMaterialLabelLocation;
			}
		}

		#region ICalloutLabel Interface

		/// <summary>
		/// The setter keeps the value only if it is the concrete Label type; any other ILabel
		/// leaves the field null. A kept label is flagged to force its initial placement relative
		/// to its parent.
		/// </summary>
		public ILabel Label {
			get {
				return label;
			}
			set {
				label = value as Label;
				if (label != null) {
					label.ForceInitialParentPlacement = true;
				}
			}
		}
		#endregion

		#region IAnchoredLabels Properties

		/// <summary>
		/// Creates the list on first read, so callers never see null here even after
		/// deserialization or an undo has cleared the field.
		/// </summary>
		public List<ILabel> RepeatingCalloutLabels {
			get {
				if (repeatingCalloutLabels == null) {
					repeatingCalloutLabels = new List<ILabel>();
				}
				return repeatingCalloutLabels;
			}
		}
		#endregion

		public string MemberLabel {
			get {
				return memberLabel;
			}
			set {
				memberLabel = value;
			}
		}

		public LineSeg MirroredLabelLineSeg {
			get {
				return mirroredLabelLineSeg;
			}
			set {
				mirroredLabelLineSeg = value; 
			}
		}
		#endregion

		#region Construction/Destruction

		public ConsolidatedMaterialListItem(MaterialListItem mli)
			: base(mli) {
		}

		/// <summary>
		/// Deep-copies the source's labels, with each copy created against this new item. Only the
		/// main label is then reparented to the given parent. The source must have a non-null
		/// Label. The mirrored segment is copied into a new LineSeg rather than shared.
		/// </summary>
		public ConsolidatedMaterialListItem(ConsolidatedMaterialListItem cmli, IEntityParent parent)
			: base(cmli) {
			Label = cmli.Label.CreateCopy(this);
			Label.Parent = parent;
			MemberLabel = cmli.MemberLabel;
			MirroredLabelLineSeg = (cmli.MirroredLabelLineSeg == null) ? null : new LineSeg(cmli.MirroredLabelLineSeg);
			foreach (ILabel repeatingCalloutLabel in cmli.RepeatingCalloutLabels) {
				RepeatingCalloutLabels.Add(repeatingCalloutLabel.CreateCopy(this));
			}
		}

		/// <summary>
		/// Tells each label's own parent that the label was removed, skipping null entries in the
		/// repeating list. The labels themselves are not cleared from this item.
		/// </summary>
		public void Delete() {
			if (Label != null) {
				Label.Parent.EntityRemoved(Label);
			}
			foreach (ILabel repeatingLabel in RepeatingCalloutLabels) {
				if (repeatingLabel != null) {
					repeatingLabel.Parent.EntityRemoved(repeatingLabel);
				}
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Compares the two consolidatedmaterialListItems to determine if they contain logically the same information.
		/// </summary>
		public bool SameContents(ConsolidatedMaterialListItem cmli, bool compareLabelText) {
			// A null argument gives false. With compareLabelText false, only the base Equal(cmli,
			// true) comparison decides the result. With compareLabelText true, both the label text
			// and the member label must also match.
			if (cmli != null) {
				if ((!compareLabelText || Label.Text.Equals(cmli.Label.Text)) &&
					(!compareLabelText || MemberLabel.Equals(cmli.MemberLabel)) &&
					Equal(cmli, true)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Method to serialize this instance of the class.
		/// </summary>
		/// <param name="info">SerializationInfo for this instance.</param>
		/// <param name="context">StreamingContext for this instance.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			// Clean-up 
			if (repeatingCalloutLabels != null && repeatingCalloutLabels.Count == 0) {
				// An empty list is written as null, so no empty list is stored. This must run
				// before the base call writes the fields. The lazy getter recreates the list when
				// it is read again.
				repeatingCalloutLabels = null;
			}
			base.GetObjectData(info, context);
		}

		/// <summary>
		/// Method to deserialize this instance of the class.
		/// </summary>
		/// <param name="info">SerializationInfo for this instance.</param>
		/// <param name="context">StreamingContext for this instance.</param>
		private ConsolidatedMaterialListItem(SerializationInfo info, StreamingContext context) {
			// Deserialization constructor used by the formatter. Fields are restored by
			// SerializeHelper, and OnDeserialization runs after the whole graph is rebuilt.
			SerializeHelper.DataIn(this, info, context);
		}
		#endregion

		#region Implementation of IDeserializationCallback

		/// <summary>
		/// Fills a missing member label from the main label's text once deserialization completes.
		/// For example, if the label text is "A" and memberLabel is empty, memberLabel becomes "A".
		/// An existing non-empty value is kept.
		/// </summary>
		public void OnDeserialization(object sender) {
			if (String.IsNullOrEmpty(memberLabel) && label != null) {
				memberLabel = label.Text;
			}
		}
		#endregion
		#region ILabelProduct

		public string Description {
			get {
				return string.Empty;
			}
		}

		public ConsolidationGroupEnum LabelConsolidationGroup {
			get {
				return ConsolidationGroupEnum.None;
			}
		}

		public string LabelConsolidationCode(Daldaren.ServiceInterfaces.IConsolidationCodeSettings settings) {
			return string.Empty;
		}

		/// <summary>
		/// Returns the same inherited segment for every label and view type, so all labels of this
		/// item share one constraint segment.
		/// </summary>
		public LineSeg GetLabelPositionConstraintSegment(ILabel label, ViewType vt) {
			return labelLineSegment;
		}

		public Type LabelSettingsType {
			get { 
				return typeof(DisplayPartLabelSettings); 
			}
		}

		public string EntityLabelType {
			get {
				return string.Empty;
			}
		}

		public IMaterial LabelProduct {
			get {
				return null;
			}
		}

		public string LabelProductName {
			get {
				return string.Empty;
			}
		}

		public MidfixGroupEnum LabelMidfixGroup {
			get {
				return MidfixGroupEnum.Nothing;
			}
		}

		public int LabelPly {
			get { 
				return 1; //Ply is 0 based. Intended to return a 1 based value.
			}
		}

		public float LabelLength(Daldaren.ServiceInterfaces.IConsolidationCodeSettings settings) {
			return 0.0f;
		}

		/// <summary>
		/// Matches by reference against the Entities sequence, so the main label and the repeating
		/// labels count as this item's, while an equal copy of one does not.
		/// </summary>
		public bool IsMyLabel(ILabel labelArg) {
			foreach (ILabel lbl in ((IEntityParent) this).Entities) {
				if (ReferenceEquals(labelArg, lbl)) {
					return true;
				}
			}
			return false;
		}

		public LocationLabel GetDefaultLabelLocation(ILabel labelArg) {
			return new LocationLabel();
		}

		public EntityLabelAppCat LabelApplicationCategory {
			get {
				return EntityLabelAppCat.MemberConsolidatedMaterialLabel;
			}
		}
		#endregion

		#region IEntityParent Members
		public void EntityAdded(IEntity entity) {
			// ContainedInJob always returns true while Parent always returns null, so each of
			// these forwards only when Parent is set.
			if (ContainedInJob && Parent != null) {
				Parent.EntityAdded(entity);
			}
		}

		public void EntityRemoved(IEntity entity) {
			if (ContainedInJob && Parent != null) {
				Parent.EntityRemoved(entity);
			}
		}

		public void EntityChanged(IEntity entity) {
			if (ContainedInJob && Parent != null) {
				Parent.EntityChanged(entity);
			}
		}

		public void EntityChanged(IEntity entity, EntityChangeType changeType) {
			if (ContainedInJob && Parent != null) {
				Parent.EntityChanged(entity, changeType);
			}
		}

		public void EntitySelected(IEntity entity) {
			if (ContainedInJob && Parent != null) {
				Parent.EntitySelected(entity);
			}
		}
		
		public void EntityReplaced(IEntity entityBeingReplaced, IEntity entityToReplaceWith) {
			if (ContainedInJob && Parent != null) {
				Parent.EntityReplaced(entityBeingReplaced, entityToReplaceWith);
			}
		}

		/// <summary>
		/// Delegates only when a parent exists, and the parent's answer becomes the result.
		/// </summary>
		public bool InitiateEntityDelete(IEntity e) {
			// With Parent always null, this returns false.
			return ContainedInJob && Parent != null && Parent.InitiateEntityDelete(e);
		}

		public void EntityCopied(IEntity entityBeingCopied, IEntity copyOfEntity) {
			if (ContainedInJob && Parent != null) {
				Parent.EntityCopied(entityBeingCopied, copyOfEntity);
			}
		}
		
		/// <summary>
		/// Do no use in any production code. Used only for debugging, this root, inactive
		/// manager allows you to work with individual colleciton objects and take advantage 
		/// of buffers and other collection level functionality.
		/// </summary>
		public bool InactiveManager
		{
			// Backed by a static field, so setting it on one item changes it for every instance of
			// this class.
			get { return inactiveManager; }
			set { inactiveManager = value; }
		}
		#endregion

		#region IEntity Members

		public BribeLio ContainingLevel {
			get {
				return null;
			}
		}

		public bool ContainedInJob {
			get {
				return true;
			}
		}

		public IJob ContainingJob {
			get {
				return null;
			}
		}

		BribeLioReferenceEntity IEntity.ContainingReferenceUnit {
			get { throw new NotImplementedException(); }
		}

		bool IEntity.ContainedInReferenceUnit {
			get { throw new NotImplementedException(); }
		}

		public EntityInfo EntityInfo {
			get { return null; }
		}

		public Daldaren.Interfaces.EntityInfo GetEntityInfo(EntityInfoContext infoContext) {
			return null;
		}

		public string EntityTypeName {
			get { return string.Empty; }
		}

		/// <summary>
		/// Explicit implementation that exposes the inherited ID.
		/// </summary>
		Guid IEntityID.ID { 
			get {
				return ID;
			}
		}

		public string EntityName {
			get { return string.Empty; }
		}

		public RuntimeResourceBuffer GetResources() {
			return null;
		}

		public bool RegisterLocalMaskEnums() {
			return false;
		}

		/// <summary>
		/// Reads always return ViewType.Junk, and assignments are discarded.
		/// </summary>
		public ViewType ViewTypeCreatedIn {
			get {
				return ViewType.Junk;
			}
			set {
				// overriden to prevent circular calls
			}
		}

		/// <summary>
		/// Reads always return null, and assignments are discarded. Because of this, every
		/// forwarding method above does nothing, and FindParent and RemoveFromParentContainer find
		/// no parent.
		/// </summary>
		public IEntityParent Parent {
			get {
				return null;
			}
			set {
				// overriden to prevent circular calls
			}
		}

		public T FindParent<T>() {
			return default(T);
		}

		public IEntityParent FindParent(System.Type T) {
			return null;
		}

		public T FindTopMostParent<T>() {
			return default(T);
		}
		#endregion

		#region ISupportedModes Members

		public UserMode SupportedUserModes {
			get { 
				return UserMode.AllUserModesSupported;
			}
		}

		public InputMode SupportedInputModes {
			get {
				return InputMode.Standard | StructureInputMode.ReleaseGrouping;
			}
		}

		#endregion
		#region IEntity Members

		int IEntity.HierarchicalLevel {
			get {
				return -1;
			}
		}

		bool IEntity.IsDescendantOf(IEntity possibleParent) {
			return false;
		}

		bool IEntity.RemoveFromParentContainer() {
			// Parent is null here, so the type test fails and the call returns false without
			// touching any container.
			return Parent is IEntityContainer && ((IEntityContainer) Parent).RemoveEntity(this);
		}
		#endregion

		#region IEntityParent Members

		/// <summary>
		/// Yields the main label first, even when it is null, then each repeating label in list
		/// order. Reading RepeatingCalloutLabels creates the list if it is absent.
		/// </summary>
		IEnumerable<IEntity> IEntityParent.Entities {
			get {
				yield return Label;
				foreach (ILabel label in RepeatingCalloutLabels) {
					yield return label;
				}
			}
		}
		#endregion

		#region IEntity Members

		public bool Optionable {
			get { return false; }
		}

		public bool IsEditable {
			get {
				// Both this property and EntityBottomElevation delegate to the main label and need
				// it to be set.
				return Label.IsEditable;
			}
		}

		public float EntityBottomElevation {
			get {
				return Label.EntityBottomElevation;
			}
		}

		public void FixReversedEntityDependencies(ILinearCheckDefiningEnd lcde) {
			//Nothing to do
		}
		#endregion

		#region IProduct implementation

		public MaterialProductType ProductType {
			get {
				return MaterialProductType.Item;
			}
		}

		public IFacilityAccessor FacilityAccessor {
			get {
				// Builds a new accessor for the root organization's Id on every read.
				return (new FacilityAccessor(SuiteHelpers.Facilities.RootOrganization.Id));
			}
		}
		#endregion
		#region ICloneable Members

		public object Clone() {
			// The argument is typed as this class but only one argument is passed, so the
			// single-argument base-copy constructor is chosen. The clone carries what
			// MaterialListItem's copy constructor copies, with none of the label fields of this
			// class.
			return new ConsolidatedMaterialListItem(this);
		} 
		#endregion
	}
	#endregion
	#region Class ConsolidatedMaterialListItemCollection

	[Serializable]
	public class ConsolidatedMaterialListItemCollection : System.Collections.CollectionBase,
		IPersist,
		ISerializable, ISpecializedMMDLSimpleCollection {

		#region Construction / Destruction

		public ConsolidatedMaterialListItemCollection() {
		}

		/// <summary>
		/// Each item is deep-copied through the item copy constructor, so the new collection shares
		/// no labels with src. Every main-label copy gets the given parent.
		/// </summary>
		public ConsolidatedMaterialListItemCollection(ConsolidatedMaterialListItemCollection src, IEntityParent parent) {
			foreach (ConsolidatedMaterialListItem item in src.List) {
				Add(new ConsolidatedMaterialListItem(item, parent));
			}
		}
		#endregion

		#region Methods

		public int Add(ConsolidatedMaterialListItem cmli) {
			// Returns the index where the item was placed, as CollectionBase's List.Add reports
			// it.
			return List.Add(cmli);
		}

		public ConsolidatedMaterialListItem GetItem(int index) {
			return (ConsolidatedMaterialListItem) List[index];
		}

		/// <summary>
		/// Returns the first item whose ID list contains the entity's ID, or null when there is no
		/// match or the entity is null.
		/// </summary>
		public ConsolidatedMaterialListItem GetItem(IDisplayInWallCutList entity) {
			if (entity != null) {
				foreach (ConsolidatedMaterialListItem item in this) {
					if (item.IDList.Contains(entity.ID)) {
						return item;
					}
				}
			}
			return null;
		}

		public ConsolidatedMaterialListItem this[int index] {
			get {
				return GetItem(index);
			}
		}

		/// <summary>
		/// Remove the input ConsolidatedMaterialListItem from this collection
		/// </summary>
		/// <param name="cmli">ConsolidatedMaterialListItem to remove</param>
		public bool Remove(ConsolidatedMaterialListItem cmli) {
			// Removes only the first item whose contents match, including label and member-label
			// text. The counter tracks the enumeration position for RemoveAt. The method returns
			// right after removal, so enumeration never continues over the changed list.
			int i=0;
			foreach (ConsolidatedMaterialListItem singeComparisonCmli in this) {
				if (singeComparisonCmli.SameContents(cmli, true)) {
					RemoveAt(i);
					return true;
				}
				i++;
			}

			return false;
		}

		/// <summary>
		/// The out item is set to the first match, or stays null when nothing matches; the return
		/// value reflects that.
		/// </summary>
		public bool Contains(ConsolidatedMaterialListItem cmli, bool compareLabelText, out ConsolidatedMaterialListItem item) {
			item = null;
			foreach (ConsolidatedMaterialListItem singleComparisonCmli in this) {
				if (singleComparisonCmli.SameContents(cmli, compareLabelText)) {
					item = singleComparisonCmli;
					break;
				}
			}
			return item != null;
		}

		/// <summary>
		/// Equality is asked of the argument item against each collection item, not the other way
		/// round. The first match supplies the label, and the label stays null with a false result
		/// when none match.
		/// </summary>
		public bool GetLabel(MaterialListItem item, out ILabel label) {
			bool retVal;

			label = null;
			retVal = false;

			foreach (ConsolidatedMaterialListItem singleComparisonItem in this) {
				if (item.Equal(singleComparisonItem, true)) {
					label = singleComparisonItem.Label;
					retVal = true;
					break;
				}
			}

			return retVal;
		}
		#endregion

		#region Implementation of ISerializable

		/// <summary>
		/// Both directions go through SerializeHelper. The private constructor below is the one the
		/// formatter calls to read the data back in.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			SerializeHelper.DataOut(this, info, context);
		}

		private ConsolidatedMaterialListItemCollection(SerializationInfo info, StreamingContext context) {
			SerializeHelper.DataIn(this, info, context);
		}
		#endregion
	}
	#endregion
}
