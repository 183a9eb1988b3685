using System;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;


namespace Daldaren.Entity
{
  /// <summary>
  /// Default <see cref="IOptionModifyState"/> implementation for trays.
  /// </summary>
  /// <remarks>
  /// Stores a serialized copy of an <see cref="ITray"/> and can
  /// restore it back into a target tray.
  /// </remarks>
  [Serializable]
  public class TrayOptionState : OptionModifyState, IPersist, ISerializable, IDeserializationCallback
  {
    #region ModificationIDs
    /// <summary>
    /// Identifiers for individual tray-related editable properties
    /// used during modify/undo operations.
    /// </summary>
    public enum ModificationID
    {
      /// <summary>
      /// Whole <see cref="PolygonTray"/> properties object.
      /// </summary>
      TrayProperties,

      /// <summary>
      /// Pivot point of the tray.
      /// </summary>
      PivotPoint,

      /// <summary>
      /// Outside points of the tray.
      /// </summary>
      OutsidePoints,

      /// <summary>
      /// Inside points of the tray.
      /// </summary>
      InsidePoints,

      /// <summary>
      /// Planes built from the outside points.
      /// </summary>
      OutsidePointsPlanes,

      /// <summary>
      /// Planes built from the inside points.
      /// </summary>
      InsidePointsPlanes,
    }
    #endregion

    #region Construction
    /// <summary>
    /// Internal protected contructor for deserialization, do not use.
    /// </summary>
    protected TrayOptionState() { }

    /// <summary>
    /// Creates the option state from a live tray, snapshotting its serialized data.
    /// </summary>
    /// <param name="entity">Tray to wrap.</param>
    public TrayOptionState(IOptionModify entity) : base(entity) { }
    #endregion

    #region IPersist Members
    /// <summary>
    /// Serializes the tray option state for persistence.
    /// </summary>
    /// <param name="info">Serialization information.</param>
    /// <param name="context">Streaming context.</param>
    public virtual void GetObjectData(SerializationInfo info, StreamingContext context) => SerializeHelper.DataOut(this, info, context);

    /// <summary>
    /// Deserialization constructor for the tray option state.
    /// </summary>
    /// <param name="info">Serialization information.</param>
    /// <param name="context">Streaming context.</param>
    protected TrayOptionState(SerializationInfo info, StreamingContext context) => SerializeHelper.DataIn(this, info, context);

    /// <summary>
    /// Callback invoked on deserialization; no additional work needed.
    /// </summary>
    /// <param name="sender">Deserializer sender.</param>
    public virtual void OnDeserialization(object sender) { }
    #endregion
  }
}
