using System;

using LormeNix.Geometry;
using LormeNix.Pieces;

using LormeNix.Persistence.Utilities;

namespace LormeNix.Parts
{
  [Serializable]
  public sealed class TurbOWeb : ITurboWeb, ICutEnd, ICloneable, ISpecializedUndoRedoMemento
  {
    #region Private Fields

    /// <summary>
    /// The Point2D fields are not cloned separately in Clone, so their sharing between copies
    /// depends on whether Point2D is a value type.
    /// </summary>
    bool _isManuallyTurbOWebbed;                //indicates that this TurbOWeb was inserted by Designer and not by Gateway
    bool _isVerticalCuttingCorrectedForTurboWeb;
    bool _isTurbOWebApexVertical;
    bool _isTurboWebCut;
    // This transfromation was done by FloorTrussFab/Gateway.
    // Possibly In Application potion of floor
    // trusses, points in the opti information of a truss are transformed
    // to align with the truss and put the origin to the center of the truss.
    // This is done in various sub routines.
    // so the Template coordinate suystem is not what I thought it was. The texy x y coordinates
    // are the untransforned points.
    Point2D _fptCentre;

    Point2D _fptUpper;                               //coordinates of apex ptr 1
    Point2D _fptLower;                               //coordinates of apex ptr 2
    bool _isSquare;
    bool _isCuttingCorrected;

    #endregion

    #region Properties

    public bool IsTurboWebCut
    {
      get { return _isTurboWebCut; }
      set { _isTurboWebCut = value; }
    }

    public Point2D FptOptiCentre			// x  y coordinates // in the FloorTrussFab routine CreateTurboWebLines.
    {
      get { return _fptCentre; }
      set { _fptCentre = value; }
    }

    //coordinates of apex ptr 1
    public Point2D FptUpper
    {
      get { return _fptUpper; }
      set { _fptUpper = value; }
    }

    //coordiantes of apex ptr 2
    public Point2D FptLower
    {
      get { return _fptLower; }
      set { _fptLower = value; }
    }

    public bool IsSquare
    {
      get { return _isSquare; }
      set { _isSquare = value; }
    }

    public bool TurboCuttingCorrected
    {
      get { return _isCuttingCorrected; }
      set { _isCuttingCorrected = value; }
    }

    public bool IsManuallyTurbOWebbed
    {
      get { return _isManuallyTurbOWebbed; }
      set { _isManuallyTurbOWebbed = value; }
    }

    public bool IsVerticalCuttingCorrectedForTurboWeb
    {
      get { return _isVerticalCuttingCorrectedForTurboWeb; }
      set { _isVerticalCuttingCorrectedForTurboWeb = value; }
    }
    public bool IsTurbOWebApexVertical
    {
      get { return _isTurbOWebApexVertical; }
      set { _isTurbOWebApexVertical = value; }
    }

    #endregion

    #region Constructor

    public TurbOWeb()
    {
      IsTurboWebCut = false;
      FptOptiCentre = new Point2D();
      FptUpper = new Point2D();
      FptLower = new Point2D();
      IsSquare = false;
      // The other flags and points start cleared or new. This flag is also reset here.
      TurboCuttingCorrected = false;         //ensures cuts are made only once.
      IsManuallyTurbOWebbed = false;
      IsVerticalCuttingCorrectedForTurboWeb = false;
      IsTurbOWebApexVertical = false;
    }

    #endregion

    #region ICloneable Members

    public object Clone()
    {
      return MemberwiseClone();
    }

    #endregion

    #region ISpecializedUndoRedoMemento Members

    UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
    {
      // The order of these flags is the memento layout. SetData reads them back by the same index,
      // 0 to 5, so the two methods must change together.
      var boolData = new bool[]
      {
        _isManuallyTurbOWebbed, _isVerticalCuttingCorrectedForTurboWeb, _isTurbOWebApexVertical,
        _isTurboWebCut, _isSquare, _isCuttingCorrected
      };

      // Six floats as x,y pairs: centre, upper, lower. For example, index 2 is upper x and index 5
      // is lower y.
      var floatData = new float[] {_fptCentre.x, _fptCentre.y, _fptUpper.x, _fptUpper.y, _fptLower.x, _fptLower.y};

      return new UndoRedoMemento(new object[] {boolData, floatData}, true);
    }

    void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
    {
      // Expects the exact layout from GetData: a bool[6] followed by a float[6]. Any other shape
      // fails on the casts or the index reads.
      var mementoStateData = (object[])memento.StateData;
      var boolData = (bool[])mementoStateData[0];
      _isManuallyTurbOWebbed = boolData[0];
      _isVerticalCuttingCorrectedForTurboWeb = boolData[1];
      _isTurbOWebApexVertical = boolData[2];
      _isTurboWebCut = boolData[3];
      _isSquare = boolData[4];
      _isCuttingCorrected = boolData[5];

      var floatData = (float[])mementoStateData[1];
      // New points are built, so the restored state shares no Point2D with the memento or the
      // earlier fields.
      _fptCentre = new Point2D(floatData[0], floatData[1]);
      _fptUpper = new Point2D(floatData[2], floatData[3]);
      _fptLower = new Point2D(floatData[4], floatData[5]);
    }

    #endregion
  }
}
