/*
 * Represents one line of fasteners between two 2D points at a stored Z height. It can also carry
 * the fastener type, length, diameter, maximum spacing, and the labels of the members at the nail
 * head and tail. The short constructor sets only the endpoints and the loose-fasteners flag; the
 * full constructor fills every field and sets LooseFasteners to false. After construction, only
 * ZCoordinate can change.
 */
using System;
using LormeNix.Geometry;
using LormeNix.Materials.Common;

namespace LormeNix.Integration.FramingModel
{
  [Serializable]
  public class NailingLine : INailingLine
  {
    private Point2D _startPoint;
    private Point2D _endPoint;
    private bool _looseFasteners;
    private float _maximumNailSpacing;

    private FastenerType _nailingType;
    private float _nailingLength;
    private float _nailingDiameter;
    private string _labelOfMemberAtNailHead;
    private string _labelOfMemberAtNailTail;
    private float _zCoordinate;

    /// <summary>
    /// Endpoints-only form: spacing, length, diameter and ZCoordinate read 0, NailingType keeps its
    /// default, and both labels stay null.
    /// </summary>
    public NailingLine(Point2D startPoint, Point2D endPoint, bool looseFasteners)
    {
      StartPoint = startPoint;
      EndPoint = endPoint;
      LooseFasteners = looseFasteners;
    }

    public NailingLine(FastenerType nailType, float nailLength, float nailDiameter, Point2D startPoint, Point2D endPoint, float maximumNailSpacing, float zCoordinate, String labelOfMemberAtNailHead, String labelOfMemberAtNailTail)
    {
      StartPoint = startPoint;
      EndPoint = endPoint;
      MaximumNailSpacing = maximumNailSpacing;
      ZCoordinate = zCoordinate;

      NailingType = nailType;
      NailingLength = nailLength;
      NailingDiameter = nailDiameter;
      LabelOfMemberAtNailHead = labelOfMemberAtNailHead;
      LabelOfMemberAtNailTail = labelOfMemberAtNailTail;
      // A fully specified line always reports fixed fasteners, never loose ones.
      LooseFasteners = false;
    }

    public Point2D StartPoint
    {
      get { return _startPoint; }
      private set { _startPoint = value; }
    }

    public Point2D EndPoint
    {
      get { return _endPoint; }
      private set { _endPoint = value; }
    }

    public bool LooseFasteners
    {
      get { return _looseFasteners; }
      private set { _looseFasteners = value; }
    }

    public float MaximumNailSpacing
    {
      get { return _maximumNailSpacing; }
      private set { _maximumNailSpacing = value; }
    }

    public FastenerType NailingType
    {
      get { return _nailingType; }
      private set { _nailingType = value; }
    }

    public float NailingLength
    {
      get { return _nailingLength; }
      private set { _nailingLength = value; }
    }

    public float NailingDiameter
    {
      get { return _nailingDiameter; }
      private set { _nailingDiameter = value; }
    }

    public string LabelOfMemberAtNailHead
    {
      get { return _labelOfMemberAtNailHead; }
      private set { _labelOfMemberAtNailHead = value; }
    }

    public string LabelOfMemberAtNailTail
    {
      get { return _labelOfMemberAtNailTail; }
      private set { _labelOfMemberAtNailTail = value; }
    }

    /// <summary>
    /// This is the only public setter, so the line's height can be adjusted after the line is
    /// built.
    /// </summary>
    public float ZCoordinate
    {
      get { return _zCoordinate; }
      set { _zCoordinate = value; }
    }
  }
}
