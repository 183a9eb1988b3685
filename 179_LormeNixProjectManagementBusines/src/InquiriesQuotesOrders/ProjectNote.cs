/*
 * Holds a rich-text note attached to an owner entity given by id, database id and type, with a
 * note type picked from an application selection list. Changing Note also raises a change notice
 * for IsNoteContentNotEmpty, and setting NoteType keeps NoteTypeId in step. When the note is
 * copied, ResolveDependencies points it at the copied owner.
 */
#region using...

using System;
using System.Linq.Expressions;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Entity.Helpers;

#endregion using...

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
  [Serializable]
  public class ProjectNote : CacheableEntity, IParentId
  {
    #region Fields

    private Guid _ownerId;
    private CommonBusinessObjectType _ownerType;
    private long _ownerDbId;
    private string _note;

    private Guid _noteTypeId;
    /// <summary>
    /// Associate names _noteTypeId as the id field paired with this item.
    /// </summary>
    [Associate("_noteTypeId")]
    private ApplicationSelectionListItem _noteType;

    #endregion

    #region Constructors

    /// <summary>
    /// Default constructor required by Serializer
    /// </summary>
    public ProjectNote()
    {
    }

    /// <summary>
    /// Constructor used when loading data from the Data Layer
    /// </summary>
    public ProjectNote(Guid ownerId, long ownerDbId, CommonBusinessObjectType ownerType, string note, Guid noteTypeId)
    {
      _ownerId = ownerId;
      _ownerDbId = ownerDbId;
      _ownerType = ownerType;
      _note = note;
      _noteTypeId = noteTypeId;
    }

    #endregion

    #region Accessors/Mutators

    public Guid OwnerId
    {
      get { return _ownerId; }
      set { Set(ref _ownerId, value, () => OwnerId); }
    }

    public long OwnerDbId
    {
      get { return _ownerDbId; }
      set { Set(ref _ownerDbId, value, () => OwnerDbId); }
    }

    public CommonBusinessObjectType OwnerType
    {
      get { return _ownerType; }
      set { Set(ref _ownerType, value, () => OwnerType); }
    }

    public string Note
    {
      get { return _note; }
      set
      {
        // The derived property is announced only when Set reports a change. IsNoteContentNotEmpty
        // has no setter of its own and depends on _note.
        if (Set(ref _note, value, () => Note))
        {
          OnPropertyChanged(() => IsNoteContentNotEmpty);
        }
      }
    }

    public bool IsNoteContentNotEmpty
    {
      // False for null or whitespace, and also for rich text that FlowDocumentXmlHandler finds
      // empty, such as markup with no visible content.
      get { return !string.IsNullOrWhiteSpace(_note) && !FlowDocumentXmlHandler.IsContentEmpty(_note); }
    }

    public string NotePlainText
    {
      // Parsed from the rich text on each read. The Note setter raises no change notice for this
      // property.
      get { return FlowDocumentXmlHandler.ParsePlainTextFromRichText(_note); }
    }

    public Guid NoteTypeId
    {
      get { return _noteTypeId; }
      set { Set(ref _noteTypeId, value, () => NoteTypeId); }
    }

    public ApplicationSelectionListItem NoteType
    {
      get { return _noteType; }
      // NoteTypeId is kept in step with the chosen item. Assigning null here clears
      // NoteTypeId to Guid.Empty.
      set { if (Set(ref _noteType, value, () => NoteType)) { NoteTypeId = _noteType != null ? _noteType.Id : Guid.Empty; } }
    }

    #endregion

    #region IParentId Members

    public Guid ParentId
    {
      // The owner id serves as the parent for every note.
      get { return _ownerId; }
    }

    #endregion

    #region Methods

    protected override void ResolveDependencies(BaseEntity copy, System.Collections.Generic.IDictionary<Guid, Guid> idDictionary)
    {
      base.ResolveDependencies(copy, idDictionary);

      var projectNote = (ProjectNote)copy;
      // Throws if the owner's id has no entry, so the owner must be copied and registered first.
      projectNote._ownerId = idDictionary[_ownerId];

      // Reset the db id - this field is only necessary for queries in the database.
      projectNote.OwnerDbId = 0L;
    }

    #endregion
  }
}
