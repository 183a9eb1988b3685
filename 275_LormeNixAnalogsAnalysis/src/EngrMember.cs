/*
 * Extends the generic engineering member with extra analysis values and carries them through Copy,
 * Clone, serialization and undo. GetObjectData writes the object with its large result lists
 * briefly nulled, unless the context is an IAdditionalCloneContext. OnDeserialization later fills
 * the null entries in whichever of those lists exist. SetupCrossStreamSerializationCollection,
 * called before writing, turns mpArray into indices into a shared collection, and
 * RepopulateCrossStreamReferences rebuilds mpArray from those indices after reading. Undo data is
 * queued after the base class's entries and read back in the same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.Pieces;
using LormeNix.Defaults;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Analogs.Analysis
{
  [Serializable]
  public class EngrMember : AlmedexEngrMember<EngrJoint, EngrAction, MbrLoads, MbrFailFlags, Scab>, ISerializable, IDeserializationCallback, ISpecializedUndoRedoMemento, ICrossStreamSerialization
  {
    private float _forceEvalue;
    private bool _platable;
    private bool _sheathed;
    private ChordType _chord;
    private float _endZoneFraction;
    private float _reducedDepth;
    private List<int> _numberOfMaxMoment;
    private int _numberPlies;
    private MbrLoads _totalLoadsLC;
    private List<MbrLoads> _totalLoadsOP;
    /// <summary>
    /// Holds one entry per mpArray slot: that member's index in the cross-stream collection, or
    /// null for a null slot. The whole array is null when no setup is pending.
    /// </summary>
    private int?[] mpArraySerializationLocation;

    public int Plies
    {
      get { return this._numberPlies; }
      set { this._numberPlies = value; }
    }

    public float ForceEvalue
    {
      get
      {
        return this._forceEvalue;
      }
      set
      {
        this._forceEvalue = value;
      }
    }

    public MbrLoads TotalLoadsLC
    {
      get
      {
        return this._totalLoadsLC;
      }
      set
      {
        this._totalLoadsLC = value;
      }
    }

    /// <summary>
    /// Lazily creates an empty list, so reading through the property never yields null. The setter
    /// still accepts null, and the serialization and undo code read the field directly.
    /// </summary>
    public List<MbrLoads> TotalLoadsOP
    {
      get
      {
        if (this._totalLoadsOP == null)
          this._totalLoadsOP = new List<MbrLoads>();
        return this._totalLoadsOP;
      }
      set
      {
        this._totalLoadsOP = value;
      }
    }

    public bool IsPlatable
    {
      get
      {
        return this._platable;
      }
      set
      {
        this._platable = value;
      }
    }

    public bool IsSheathed
    {
      get
      {
        return this._sheathed;
      }
      set
      {
        this._sheathed = value;
      }
    }

    public ChordType Chord
    {
      get
      {
        return this._chord;
      }
      set
      {
        this._chord = value;
      }
    }

    public float EndZoneFraction
    {
      get
      {
        return this._endZoneFraction;
      }
      set
      {
        this._endZoneFraction = value;
      }
    }

    public float ReducedDepth
    {
      get
      {
        return this._reducedDepth;
      }
      set
      {
        this._reducedDepth = value;
      }
    }

    public List<int> NumberOfMaxMoment
    {
      get
      {
        if (this._numberOfMaxMoment == null)
          this._numberOfMaxMoment = new List<int>();
        return this._numberOfMaxMoment;
      }
      set { this._numberOfMaxMoment = value; }
    }

    public EngrMember()
    {
    }

    /// <summary>
    /// Resets every member-specific value to its default and gives each fail-flag slot a fresh
    /// MbrFailFlags. Geometry is cleared, and a new material starts with a creep coefficient of 1.
    /// </summary>
    public override void Initialize()
    {
      base.Initialize();
      for (int index = 0; index < this.mbrFailFlags.Length; ++index)
        this.mbrFailFlags[index] = new MbrFailFlags();
      this.geomProp = null;
      this.matlProp = new MatlProp();
      this.matlProp.rCreepCoef = 1f;
      this.pScab = new Scab();
      this.ForceEvalue = 0.0f;
      this.TotalLoadsLC = new MbrLoads();
      this.TotalLoadsOP = new List<MbrLoads>();
      this.IsPlatable = false;
      this.IsSheathed = false;
      this.Chord = ChordType.CT_NULL_CHORD;
      this.EndZoneFraction = 0.0f;
      this.ReducedDepth = 0.0f;
      this.NumberOfMaxMoment = new List<int>();
      Plies = 0;
    }

    /// <summary>
    /// This is the deserialization constructor: the helper fills the fields, and null list entries
    /// are replaced later in OnDeserialization, once the whole object graph has been read.
    /// </summary>
    public EngrMember(SerializationInfo info, StreamingContext context)
    {
      SerializationHelper.SetFields(this, info, context);
    }

    /// <summary>
    /// Initialize runs before base.Copy, so when the source is a plain base member the extra values
    /// end up at their defaults rather than keeping this object's old ones.
    /// </summary>
    public override void Copy(AlmedexEngrMember<EngrJoint, EngrAction, MbrLoads, MbrFailFlags, Scab> from)
    {
      if (from == null || this == from)
        return;
      Initialize();
      base.Copy(from);
      EngrMember engrMember = from as EngrMember;
      if (engrMember != null)
      {
        this.ForceEvalue = engrMember.ForceEvalue;
        this.IsPlatable = engrMember.IsPlatable;
        this.IsSheathed = engrMember.IsSheathed;
        this.Chord = engrMember.Chord;
        this.EndZoneFraction = engrMember.EndZoneFraction;
        this.ReducedDepth = engrMember.ReducedDepth;
        // The list object itself is assigned, so both members then share one list.
        NumberOfMaxMoment = engrMember.NumberOfMaxMoment;

        // TotalLoadsLC is a fresh MbrLoads from Initialize, so copying into it leaves the source's
        // instance untouched; MbrLoads.Copy returns at once on a null source.
        TotalLoadsLC.Copy(engrMember.TotalLoadsLC);
        // The list gets its own contents, but its MbrLoads elements are the source's objects.
        TotalLoadsOP.Clear();
        TotalLoadsOP.AddRange(engrMember.TotalLoadsOP);
        Plies = engrMember.Plies;
      }
    }

    /// <summary>
    /// Starts from the base clone. It then replaces the copy's TotalLoadsLC with a clone from
    /// MbrLoads.Clone, which also clones the side load sets, and replaces its total load list with
    /// the result of CloneHelper.ShallowClone.
    /// </summary>
    public override object Clone()
    {
      EngrMember newEngrMember = (EngrMember)base.Clone();
      newEngrMember.TotalLoadsLC = this.TotalLoadsLC == null ? null : (MbrLoads)this.TotalLoadsLC.Clone();
      newEngrMember.TotalLoadsOP = this.TotalLoadsOP == null ? null : CloneHelper.ShallowClone(this.TotalLoadsOP);
      return newEngrMember;
    }

    /// <summary>
    /// In each of these lists, every null entry becomes a new, initialized object; a null list is
    /// left as it is.
    /// </summary>
    private void InflateLists()
    {
      InflateMbrLoadsList(_totalLoadsOP);
      InflateMbrLoadsList(loadsLC);
      InflateMbrLoadsList(loadsOP);
      InflateCSIList(csi);
      InflateEngrActionList(pActionStartOP);
      InflateEngrActionList(pActionEndOP);
    }

    private void InflateEngrActionList(List<EngrAction> engrActionList)
    {
      if (engrActionList == null)
        return;
      for (int i = 0; i < engrActionList.Count; i++)
      {
        if (engrActionList[i] == null)
        {
          EngrAction engrAction = new EngrAction();
          engrAction.Initialize();
          engrActionList[i] = engrAction;
        }
      }
    }

    private void InflateCSIList(List<CSI> csiList)
    {
      if (csiList == null)
        return;
      for (int i = 0; i < csiList.Count; i++)
      {
        if (csiList[i] == null)
        {
          CSI csi = new CSI();
          csi.Initialize();
          csiList[i] = csi;
        }
      }
    }

    /// <summary>
    /// The list length and every existing element are kept, and only null slots change. The
    /// EngrAction and CSI versions above follow the same pattern.
    /// </summary>
    private void InflateMbrLoadsList(List<MbrLoads> mbrLoadsList)
    {
      if (mbrLoadsList == null)
        return;
      for (int i = 0; i < mbrLoadsList.Count; i++)
      {
        if (mbrLoadsList[i] == null)
        {
          MbrLoads mbrLoads = new MbrLoads();
          mbrLoads.Initialize();
          mbrLoadsList[i] = mbrLoads;
        }
      }
    }

    /// <summary>
    /// Writes the fields through SerializationHelper. For a normal write, the result lists, loads,
    /// maximum moments and CSI list are held in locals, nulled so they are not written, and put
    /// back afterward. A context holding an IAdditionalCloneContext writes them all.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      List<int> localNumberOfMaxMoment = _numberOfMaxMoment;
      List<Locations> localZeroLoc = fZeroMomLoc;
      List<int> localSections = nSections;
      List<float> localStartMoment = fStartMoment;
      List<float> localMidMoment = fMidMoment;
      List<float> localEndMoment = fEndMoment;
      List<float> localShearForce = fShearForce;
      List<float> localStartForce = fStartForce;
      List<float> localMidForce = fMidForce;
      List<float> localEndForce = fEndForce;
      List<EngrAction> localpActionStartOP = pActionStartOP;
      List<EngrAction> localpActionEndOP = pActionEndOP;
      List<MbrLoads> localTotalloadsOP = _totalLoadsOP;
      List<MbrLoads> localLoadsOP = loadsOP;
      List<MbrLoads> localLoadsLC = loadsLC;
      List<MaxMomentCollection> localMaxMoments = maxMoments;
      List<CSI> localCSI = csi;
      MemberCollection localmpArray = mpArray;
      {
        bool shallowclone = false;
        if (null != context.Context && context.Context is IAdditionalCloneContext)
          shallowclone = true;
        if (!shallowclone)
        {
          _numberOfMaxMoment = null;
          fZeroMomLoc = null;
          nSections = null;
          fMidMoment = null;
          fStartMoment = null;
          fEndMoment = null;
          fShearForce = null;
          fMidForce = null;
          fStartForce = null;
          fEndForce = null;
          pActionStartOP = null;
          pActionEndOP = null;
          _totalLoadsOP = null;
          loadsOP = null;
          loadsLC = null;
          maxMoments = null;
          csi = null;
        }

        // Once SetupCrossStreamSerializationCollection has run, members are referenced by index,
        // so mpArray itself is nulled for the write.
        if (null != mpArraySerializationLocation)
          mpArray = null;

        SerializationHelper.GetFieldData(this, info, context);
        // Puts back every field nulled in the normal-write branch, mpArray included.
        if (!shallowclone)
        {
          _numberOfMaxMoment = localNumberOfMaxMoment;
          maxMoments = localMaxMoments;
          fZeroMomLoc = localZeroLoc;
          nSections = localSections;
          fStartMoment = localStartMoment;
          fMidMoment = localMidMoment;
          fEndMoment = localEndMoment;
          fShearForce = localShearForce;
          fStartForce = localStartForce;
          fMidForce = localMidForce;
          fEndForce = localEndForce;
          _totalLoadsOP = localTotalloadsOP;
          loadsOP = localLoadsOP;
          loadsLC = localLoadsLC;
          csi = localCSI;
          pActionStartOP = localpActionStartOP;
          pActionEndOP = localpActionEndOP;
          mpArray = localmpArray;
        }
        // Clearing the indices means any later write needs a fresh call to
        // SetupCrossStreamSerializationCollection.
        mpArraySerializationLocation = null;
      }
    }

    /// <summary>
    /// Registers the start and end joints' references, then records each mpArray member's index.
    /// For example, mpArray [m0, null, m2] gives indices [a, null, b], where a and b come from
    /// data.Add. While indices are pending, a repeated call adds no members.
    /// </summary>
    public void SetupCrossStreamSerializationCollection(
      CrossStreamSerializationCollection data)
    {
      if (null != jpStart)
        jpStart.SetupCrossStreamSerializationCollection(data);
      if (null != jpEnd)
        jpEnd.SetupCrossStreamSerializationCollection(data);
      if (null != mpArray && null == mpArraySerializationLocation)
      {
        mpArraySerializationLocation = new int?[mpArray.Count];
        for (int index = 0; index < mpArray.Count; ++index)
          if (null != mpArray[index])
            mpArraySerializationLocation[index] = data.Add(mpArray[index]);
      }
    }

    /// <summary>
    /// Reverses the setup. The joints restore their references, and indices [a, null, b] become a
    /// new MemberCollection [GetAt(a), null, GetAt(b)], with slot positions kept. When no indices
    /// are pending, mpArray is left alone.
    /// </summary>
    public void RepopulateCrossStreamReferences(
      CrossStreamSerializationCollection data)
    {
      if (null != jpStart)
        jpStart.RepopulateCrossStreamReferences(data);
      if (null != jpEnd)
        jpEnd.RepopulateCrossStreamReferences(data);
      if (null != mpArraySerializationLocation)
      {
        mpArray = new MemberCollection();
        for (int index2 = 0; index2 < mpArraySerializationLocation.Length; ++index2)
        {
          if (mpArraySerializationLocation[index2].HasValue)
            mpArray.Add((Member)data.GetAt(mpArraySerializationLocation[index2].Value));
          else
            mpArray.Add(null);
        }
        mpArraySerializationLocation = null;
      }
    }

    /// <summary>
    /// Runs after the full object graph is deserialized, so the list fields exist before their null
    /// entries are filled.
    /// </summary>
    public void OnDeserialization(object sender)
    {
      InflateLists();
    }

    /// <summary>
    /// The getter appends to the base queue. The setter removes the base entries first, then these
    /// two in the same order. The references themselves are queued, not copies.
    /// </summary>
    protected override Queue UndoReferenceTypeData
    {
      get
      {
        Queue queue = base.UndoReferenceTypeData;
        queue.Enqueue(_totalLoadsLC);
        queue.Enqueue(_totalLoadsOP);
        return queue;
      }

      set
      {
        base.UndoReferenceTypeData = value;
        _totalLoadsLC = (MbrLoads)value.Dequeue();
        _totalLoadsOP = (List<MbrLoads>)value.Dequeue();
      }
    }

    /// <summary>
    /// The value fields follow the base entries in a fixed order, and the setter's casts must match
    /// that order or unboxing throws. The max-moment list is stored as an array and rebuilt as a
    /// list on restore.
    /// </summary>
    protected override Queue UndoValueTypeData
    {
      get
      {
        var values = base.UndoValueTypeData;
        values.Enqueue(UndoRedoMemento.ToArraySafe(_numberOfMaxMoment));
        values.Enqueue(_forceEvalue);
        values.Enqueue(_platable);
        values.Enqueue(_sheathed);
        values.Enqueue(_chord);
        values.Enqueue(_endZoneFraction);
        values.Enqueue(_reducedDepth);
        values.Enqueue(_numberPlies);
        return values;
      }

      set
      {
        base.UndoValueTypeData = value;
        _numberOfMaxMoment = UndoRedoMemento.ToListSafe((int[])value.Dequeue());
        _forceEvalue = (float)value.Dequeue();
        _platable = (bool)value.Dequeue();
        _sheathed = (bool)value.Dequeue();
        _chord = (ChordType)value.Dequeue();
        _endZoneFraction = (float)value.Dequeue();
        _reducedDepth = (float)value.Dequeue();
        _numberPlies = (int)value.Dequeue();
      }
    }

    /// <summary>
    /// Both interface members forward to the inherited GetData and SetData.
    /// </summary>
    UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
    {
      return GetData();
    }

    void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
    {
      SetData(memento);
    }
  }
}
