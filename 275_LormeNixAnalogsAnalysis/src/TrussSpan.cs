/*
 * Represents one span of an analysed truss: its chords and panels, end joints, full and clear
 * lengths, span-to-depth ratio checks and deflection results. The constructor calls Initialize,
 * which sets empty lists, null joints and no-fail flags. For undo/redo the state is packed into a
 * memento as a fixed-order object array and unpacked by the same indexes, so GetData and SetData
 * must change together. For cross-stream serialization, setup and repopulation are passed on to
 * the end joints and chords, skipping nulls; panels are not visited.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Defaults;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Analogs.Analysis
{
  [Serializable]
  public sealed class TrussSpan : ISpecializedUndoRedoMemento, ICrossStreamSerialization
  {
    #region Fields

    private List<EngrChord> _chdPtr;
    private List<EngrPanel> _pnlPtr;
    private EngrJoint _jpLeft;
    private EngrJoint _jpRight;
    private float _length;
    private bool _spanDepthRatioFailed;
    private SpanType _spanType;
    private List<float> _maximumDeflections;
    private DeflectionConstant _pDeflConst;
    private float _lengthClear;
    private float _spanDepthRatio;
    private bool _spanDepthRatioWarn;
    private SpanFailureMode _loadCaseDeflectionsFailed;
    private SpanFailureMode _cumulativeDeflectionsFailed;

    #endregion

    #region Properties

    public List<EngrChord> chdPtr { get { return _chdPtr; } set { _chdPtr = value; } }
    public List<EngrPanel> pnlPtr { get { return _pnlPtr; } set { _pnlPtr = value; } }
    public EngrJoint jpLeft { get { return _jpLeft; } set { _jpLeft = value; } }
    public EngrJoint jpRight { get { return _jpRight; } set { _jpRight = value; } }
    public float Length { get { return _length; } set { _length = value; } }
    public bool SpanDepthRatioFailed { get { return _spanDepthRatioFailed; } set { _spanDepthRatioFailed = value; } }
    public SpanType SpanType { get { return _spanType; } set { _spanType = value; } }
    public List<float> MaximumDeflections { get { return _maximumDeflections; } set { _maximumDeflections = value; } }
    public SpanFailureMode IsLoadCaseDeflectionsFailed { get { return _loadCaseDeflectionsFailed; } set { _loadCaseDeflectionsFailed = value; } }
    public SpanFailureMode IsCumulativeDeflectionsFailed { get { return _cumulativeDeflectionsFailed; } set { _cumulativeDeflectionsFailed = value; } }
    public DeflectionConstant pDeflConst { get { return _pDeflConst; } set { _pDeflConst = value; } }
    public float LengthClear { get { return _lengthClear; } set { _lengthClear = value; } }
    public float SpanDepthRatio { get { return _spanDepthRatio; } set { _spanDepthRatio = value; } }
    public bool SpanDepthRatioWarn { get { return _spanDepthRatioWarn; } set { _spanDepthRatioWarn = value; } }

    #endregion

    #region Constructors

    public TrussSpan()
    {
      Initialize();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns true as soon as any chord in the span has the given type; an empty chord list gives
    /// false, and a null list throws.
    /// </summary>
    public bool IsSpanOfType(ChordType iType)
    {
      for (int pNum = 0; pNum < chdPtr.Count; pNum++)
      {
        if (chdPtr[pNum].iType == iType)
          return true;
      }
      return false;
    }

    public void Initialize()
    {
      chdPtr = new List<EngrChord>();
      pnlPtr = new List<EngrPanel>();
      jpLeft = null;
      jpRight = null;
      Length = 0;
      SpanDepthRatioFailed = false;
      SpanType = SpanType.ST_TRUSS;
      MaximumDeflections = new List<float>();
      IsLoadCaseDeflectionsFailed = SpanFailureMode.NO_FAIL;
      IsCumulativeDeflectionsFailed = SpanFailureMode.NO_FAIL;
      pDeflConst = DeflectionConstant.New();
      LengthClear = 0;
      SpanDepthRatio = 0;
      SpanDepthRatioWarn = false;
    }


    UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
    {
      // Slot layout: 0 chords, 1 panels, 2 left joint, 3 right joint, 4 deflection constant, 5
      // floats (length, clear length, ratio), 6 enums as ints (span type, load-case failure,
      // cumulative failure), 7 bools (ratio failed, ratio warn), 8 maximum deflections.
      var data = new UndoRedoMemento(
        new object[]
        {
          _chdPtr, _pnlPtr, _jpLeft, _jpRight, _pDeflConst, 
          new float[] {_length, _lengthClear, _spanDepthRatio}, 
          new int[] {(int)_spanType, (int)_loadCaseDeflectionsFailed, (int)_cumulativeDeflectionsFailed}, 
          new bool[] {_spanDepthRatioFailed, _spanDepthRatioWarn}, 
          (_maximumDeflections != null) ? _maximumDeflections.ToArray() : new float[0] // Want to have an entry even if null
        })
      {
        AllValueTypesFromIndex = 4,
      };
      return data;
    }

    void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
    {
      // These are plain casts, so the list and joint objects held in the memento themselves become
      // this span's state.
      _chdPtr = (List<EngrChord>)((object[])memento.StateData)[0];
      _pnlPtr = (List<EngrPanel>)((object[])memento.StateData)[1];
      _jpLeft = (EngrJoint)((object[])memento.StateData)[2];
      _jpRight = (EngrJoint)((object[])memento.StateData)[3];
      _pDeflConst = (DeflectionConstant)((object[])memento.StateData)[4];
      // Despite the variable name, this array has three entries in GetData order: length, clear
      // length, span-to-depth ratio.
      var twoFloats = (float[])((object[])memento.StateData)[5];
      _length = twoFloats[0];
      _lengthClear = twoFloats[1];
      _spanDepthRatio = twoFloats[2];
      // Three ints are cast back to their enums in GetData order: span type, load-case failure,
      // cumulative failure.
      var twoEnums = (int[])((object[])memento.StateData)[6];
      _spanType = (SpanType)twoEnums[0];
      _loadCaseDeflectionsFailed = (SpanFailureMode)twoEnums[1];
      _cumulativeDeflectionsFailed = (SpanFailureMode)twoEnums[2];
      // The two flags come back in GetData order: ratio failed, then ratio warn.
      var twoBools = (bool[])((object[])memento.StateData)[7];
      _spanDepthRatioFailed = twoBools[0];
      _spanDepthRatioWarn = twoBools[1];
      // ToList builds a new list, so a null list that was stored as an empty array comes back as
      // an empty list, not null.
      _maximumDeflections = ((float[])((object[])memento.StateData)[8]).ToList();// Count will be zero if null was stored
    }

    /// <summary>
    /// Registers the left joint, then the right joint, then each chord, skipping any that are null.
    /// </summary>
    public void SetupCrossStreamSerializationCollection(CrossStreamSerializationCollection data)
    {
      if (null != _jpLeft)
      {
        _jpLeft.SetupCrossStreamSerializationCollection(data);
      }
      if (null != _jpRight)
      {
        _jpRight.SetupCrossStreamSerializationCollection(data);
      }
      if (null != _chdPtr)
      {
        foreach (EngrChord Chord in _chdPtr)
        {
          if (null != Chord)
          {
            Chord.SetupCrossStreamSerializationCollection(data);
          }
        }
      }
    }

    /// <summary>
    /// Walks the same objects, in the same order and with the same null skips, as
    /// SetupCrossStreamSerializationCollection.
    /// </summary>
    public void RepopulateCrossStreamReferences(CrossStreamSerializationCollection data)
    {
      if (null != _jpLeft)
      {
        _jpLeft.RepopulateCrossStreamReferences(data);
      }
      if (null != _jpRight)
      {
        _jpRight.RepopulateCrossStreamReferences(data);
      }
      if (null != _chdPtr)
      {
        foreach (EngrChord Chord in _chdPtr)
        {
          if (null != Chord)
          {
            Chord.RepopulateCrossStreamReferences(data);
          }
        }
      }
    }
    #endregion
  }
}
