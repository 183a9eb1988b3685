/*
 * Holds one user-placed dimension: its start and end points, an orientation decoded from an
 * integer code, its joint and plate ids, and a unit override. A caller builds it with a source
 * object, fills it through InitialiseData, may move it with Transform, and can copy it through
 * Clone. RefId is set from outside and is used to form the log id. Through ILoggable its state can
 * be written to a Log, with the secondary fields shown only in verbose output.
 */
using System;
using System.Globalization;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.FrameDataLoader;
using LormeNix.Reporting.Utilities.MathHelper;
using static LormeNix.Reporting.Utilities.MathHelper.Legacy;

namespace LormeNix.Reporting.FrameImageRenderer
{
  internal class UserDimension : ILoggable, ICloneable
  {
    /// <summary>
    /// Both points start at the origin, the joint and plate ids start at -1, and units follow the
    /// global input setting until InitialiseData or the UnitOverride setter changes them.
    /// </summary>
    public UserDimension(Object source)
    {
      _source = source;
      _start = Vector2.Origin;
      _end = Vector2.Origin;
      _jointId = -1;
      _orientation = DimensionOrientation.Vertical;
      _isAngle = false;
      _plateId = -1;
      _unitOverride = DimensionMeasureType.UseGlobalInputSetting;
    }

    private UserDimension(UserDimension dimension)
    {
      _start = dimension._start;
      _end = dimension._end;
      _orientation = dimension._orientation;
      _jointId = dimension._jointId;
      _isAngle = dimension._isAngle;
      _plateId = dimension._plateId;
      _unitOverride = dimension._unitOverride;
    }

    public void InitialiseData(Vector2 start,
                               Vector2 end,
                               Int32 orientation,
                               Int32 jointId,
                               Int32 plateId)
    {
      _start = start;
      _end = end;
      _jointId = jointId;
      _plateId = plateId;

      // Each pair of codes maps to one orientation. For example, 12 or 22 gives Horizontal and 13
      // or 23 gives Angle. Only code 19 also sets _isAngle, and any code not listed falls through
      // to Aligned.
      switch (orientation)
      {
        case 11:
        case 21:
          _orientation = DimensionOrientation.Vertical;
          break;

        case 12:
        case 22:
          _orientation = DimensionOrientation.Horizontal;
          break;

        case 13:
        case 23:
          _orientation = DimensionOrientation.Angle;
          break;

        case 19:
          _orientation = DimensionOrientation.Angle;
          _isAngle = true;
          break;

        default:
          _orientation = DimensionOrientation.Aligned;
          break;
      }
    }

    public void Transform(TransformationMatrix2 transform)
    {
      _start = transform.Transform(_start);

      // For a dimension marked by code 19, only the start point is moved and End keeps the value
      // it had before the transform.
      if (!_isAngle)
      {
        _end = transform.Transform(_end);
      }
    }

    #region Implementation of ICloneable

    /// <summary>
    /// Clone builds its copy through the private copy constructor.
    /// </summary>
    public Object Clone()
    {
      return new UserDimension(this);
    }

    #endregion

    public Int32 RefId
    {
      get => _refId;
      set => _refId = value;
    }

    public Object Source => _source;

    public Vector2 Start => _start;

    public Vector2 End => _end;

    public DimensionOrientation Orientation => _orientation;

    public Int32 JointId => _jointId;

    public Int32 PlateId => _plateId;

    public Boolean IsAngle => _isAngle;

    public DimensionMeasureType UnitOverride
    {
      get => _unitOverride;
      set => _unitOverride = value;
    }

    private Int32 _refId;
    private readonly Object _source;
    private Vector2 _start;
    private Vector2 _end;
    private DimensionOrientation _orientation;
    private Int32 _jointId;
    private Boolean _isAngle;
    private Int32 _plateId;
    private DimensionMeasureType _unitOverride;

    #region ILoggable Members

    /// <summary>
    /// D2 pads the id to at least two digits, so 7 gives "#07" while 123 gives "#123".
    /// </summary>
    public String LogId => String.Format(CultureInfo.InvariantCulture,
                                         "#{0:D2}",
                                         _refId);

    public String ObjectType => "User Dimension";

    public void DumpState(Log output)
    {
      // Start, End and Orientation are always written to the log.
      output.WritePositionField("Start",
                                _start);
      output.WritePositionField("End",
                                _end);
      output.WriteEnumField("Orientation",
                            _orientation);

      // The angle flag, both ids and the unit override are written only when the log options ask
      // for verbose output.
      if (output.Options.IsVerbose)
      {
        output.WriteBoolField("Is Angle",
                              _isAngle);
        output.WriteIntField("Joint ID",
                             _jointId);
        output.WriteIntField("Plate ID",
                             _plateId);
        output.WriteEnumField("Unit Override",
                              _unitOverride);
      }
    }

    #endregion
  }
}
