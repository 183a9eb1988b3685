/*
 * Holds two panel length warning flags, floor and roof, using the same reset, copy, clone and
 * undo/redo memento pattern as PnlFailFlags but with no combined flag.
 */
using System;
using LormeNix.Persistence.Utilities;


namespace LormeNix.Analogs.Analysis
{
  [Serializable]
  sealed public class PnlWarningFlags: ICloneable, ISpecializedUndoRedoMemento
  {
    private bool _pnlFloorLengthExcded;
    private bool _pnlRoofLengthExcded;

    public bool IsPnlFloorLengthExceeded
    {
      get { return _pnlFloorLengthExcded; }
      set { _pnlFloorLengthExcded = value; }
    }

    public bool IsPnlRoofLengthExceeded
    {
      get { return _pnlRoofLengthExcded; }
      set { _pnlRoofLengthExcded = value; }
    }

    public PnlWarningFlags()
    {
      Initialize();
    }

    public void Initialize()
    {
      IsPnlFloorLengthExceeded = false;
      IsPnlRoofLengthExceeded = false;
    }
    /// <summary>
    /// A null source or the same instance leaves this object unchanged.
    /// </summary>
    public void Copy( PnlWarningFlags from )
    {
      if ( from == null || this == from )
        return;

      IsPnlFloorLengthExceeded = from.IsPnlFloorLengthExceeded;
      IsPnlRoofLengthExceeded = from.IsPnlRoofLengthExceeded;
    }


    /// <summary>
    /// Every field is a bool, so the memberwise copy is fully independent.
    /// </summary>
    public Object Clone()
    {
      return MemberwiseClone();
    }

    #region ISpecializedUndoRedoMemento Implementation
    UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
    {
      // Index 0 is the floor flag and index 1 the roof flag; SetData reads them back at those
      // positions, so the order must stay aligned.
      bool[] fg = { _pnlFloorLengthExcded,
                   _pnlRoofLengthExcded
                 };
      return new UndoRedoMemento( new object[] { fg }, true );
    }

    void ISpecializedUndoRedoMemento.SetData( UndoRedoMemento memento )
    {
      bool[] fg = (bool[])((object[])memento.StateData)[0];
      _pnlFloorLengthExcded = fg[0];
      _pnlRoofLengthExcded = fg[1];
    }
    #endregion
  }
}
