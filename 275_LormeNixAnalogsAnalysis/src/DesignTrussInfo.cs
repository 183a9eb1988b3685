/*
 * Holds the design settings for one truss: whether existing material is reused, the girder flag,
 * span, quantity, frame type, load case count, a block of integer switches and a name. The
 * constructor calls Initialize to reset everything to defaults. Copy overwrites this instance's
 * values in place from another one. Clone returns a separate instance that gets its own switch
 * array.
 */
using LormeNix.Defaults;
using System;

namespace LormeNix.Analogs.Analysis
{
  [Serializable]
  public class DesignTrussInfo : ICloneable
  {
    #region Fields

    private bool _useExistingMaterial;
    private bool _girder;
    private float _span;
    private int _quantity;
    private LevelTypeEnum _frameType;
    private int _loadCases;
    private int[] _switches;
    private string _trussName;

    #endregion

    #region Properties

    public bool UseExistingMaterial
    {
      get { return _useExistingMaterial; }
      set { _useExistingMaterial = value; }
    }

    public bool IsGirder
    {
      get { return _girder; }
      set { _girder = value; }
    }

    public float Span
    {
      get { return _span; }
      set { _span = value; }
    }

    public int Quantity
    {
      get { return _quantity; }
      set { _quantity = value; }
    }

    public LevelTypeEnum FrameType
    {
      get { return _frameType; }
      set { _frameType = value; }
    }

    public int LoadCaseCount
    {
      get { return _loadCases; }
      set { _loadCases = value; }
    }

    public int[] Switches
    {
      get { return _switches; }
      set { _switches = value; }
    }

    public string TrussName
    {
      get { return _trussName; }
      set { _trussName = value; }
    }

    #endregion

    #region Constructors

    public DesignTrussInfo()
    {
      Initialize();
    }

    #endregion

    #region Methods

    public virtual void Initialize()
    {
      UseExistingMaterial = false;
      IsGirder = false;
      Span = 0.0f;
      Quantity = 0;
      FrameType = 0;
      LoadCaseCount = 0;
      // Switches is always replaced by a new 81-entry array here, and Copy depends on that length.
      Switches = new int[81];
      for (int iSwitch = 0; iSwitch < Switches.Length; ++iSwitch)
      {
        Switches[iSwitch] = 0;
      }
      TrussName = "";
    }

    public virtual void Copy(DesignTrussInfo from)
    {
      // A null or identical source leaves this instance unchanged.
      if (null == from || this == from)
        return;
      UseExistingMaterial = from.UseExistingMaterial;
      IsGirder = from.IsGirder;
      Span = from.Span;
      Quantity = from.Quantity;
      FrameType = from.FrameType;
      LoadCaseCount = from.LoadCaseCount;
      TrussName = from.TrussName;
      // Copies element by element into this instance's existing array, so the two objects never
      // share one array. The loop runs to this array's length, so the source array must be at
      // least that long.
      for (int iSwitch = 0; iSwitch < Switches.Length; ++iSwitch)
      {
        Switches[iSwitch] = from.Switches[iSwitch];
      }
    }

    public virtual object Clone()
    {
      DesignTrussInfo newInfo = (DesignTrussInfo)MemberwiseClone();
      // MemberwiseClone copies fields shallowly, so without this line the clone and the original
      // would share one switch array.
      newInfo.Switches = (int[])Switches.Clone();
      return newInfo;
    }
    #endregion
  }
}
