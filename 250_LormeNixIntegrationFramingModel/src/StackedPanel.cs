/*
 * Records a panel's placement within a bundle: bundle name and number, row, position in the row,
 * rotation angle, and X and Y offsets. Objects are built empty, from every value, or as a
 * field-by-field copy of another StackedPanel.
 */
using System;

namespace LormeNix.Integration.FramingModel
{
  [Serializable]
  public class StackedPanel : IStackedPanel
  {
    #region Private Memebrs

    string _bundleName;
    int _bundleNo;
    int _bundleRow;
    int _positionInBundleRow;
    float _rotatedAngleInBundle;
    float _offsetXInBundle;
    float _offsetYInBundle;

    #endregion

    #region Constructor

    /// <summary>
    /// Numeric fields start at 0 and BundleName starts null.
    /// </summary>
    public StackedPanel()
    {
    }

    public StackedPanel(string bundleName, int bundleNo, int row, int pos, float rotatedAngle, float xOffset, float yOffset)
    {
      BundleName = bundleName;
      BundleNo = bundleNo;
      BundleRow = row;
      PositionInBundleRow = pos;
      RotatedAngleInBundle = rotatedAngle;
      OffsetXInBundle = xOffset;
      OffsetYInBundle = yOffset;
    }
    /// <summary>
    /// Copy Constructor
    /// </summary>
    /// <param name="src">Source Instance</param>
    public StackedPanel(StackedPanel src)
    {
      // A null source is allowed and gives the same state as the parameterless constructor.
      if (src != null)
      {
        BundleName = src.BundleName;
        BundleNo = src.BundleNo;
        BundleRow = src.BundleRow;
        PositionInBundleRow = src.PositionInBundleRow;
        RotatedAngleInBundle = src.RotatedAngleInBundle;
        OffsetXInBundle = src.OffsetXInBundle;
        OffsetYInBundle = src.OffsetYInBundle;
      }
    }

    #endregion

    #region Public Properties
    public string BundleName
    {
      get { return _bundleName; }
      set { _bundleName = value; }
    }

    public int BundleNo
    {
      get { return _bundleNo; }
      set { _bundleNo = value; }
    }

    public int BundleRow
    {
      get { return _bundleRow; }
      set { _bundleRow = value; }
    }

    public int PositionInBundleRow
    {
      get { return _positionInBundleRow; }
      set { _positionInBundleRow = value; }
    }

    public float RotatedAngleInBundle
    {
      get { return _rotatedAngleInBundle; }
      set { _rotatedAngleInBundle = value; }
    }

    public float OffsetXInBundle
    {
      get { return _offsetXInBundle; }
      set { _offsetXInBundle = value; }
    }

    public float OffsetYInBundle
    {
      get { return _offsetYInBundle; }
      set { _offsetYInBundle = value; }
    }

    public bool IsRotatedInBundle
    {
      // Any nonzero angle counts as rotated. An angle of -90 gives Abs 90 > 0, which is true, and
      // a tiny leftover such as 1e-7 also reads as rotated. A NaN angle compares false, so it
      // reads as not rotated.
      get { return Math.Abs(this.RotatedAngleInBundle) > 0; }
    }
    #endregion
  };
}
