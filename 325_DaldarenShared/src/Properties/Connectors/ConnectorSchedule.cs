using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Utilities.Serialization;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.Properties.Connectors
{
  [Serializable]
  public class ConnectorSchedule : IPersist
  {
    #region Fields

    private string _speciesName;
    private float _tensionAtCapacity;
    private float _deflectionAtCapacity;
    #endregion Fields

    #region Properties
    /// <summary>
    /// A Name of the material applicable to the design references.
    /// </summary>
    public string SpeciesName { get => _speciesName; set => _speciesName = value; }

    /// <summary>
    /// The load per unit length that is applicable to the material and design
    /// </summary>
    public float TensionAtCapacity { get => _tensionAtCapacity; set => _tensionAtCapacity = value; }

    /// <summary>
    /// The degree to which deflection is acceptable for the design.
    /// </summary>
    public float DeflectionAtCapacity { get => _deflectionAtCapacity; set => _deflectionAtCapacity = value; }

    #endregion Properties

    #region Serialization
    /// <summary>
    /// Version stamp stored with each row; data saved before it existed has no such entry.
    /// </summary>
    private static short currentSerializationVersion = 1001;
    /// <summary>
    /// Written out through the helper so that later loads can tell new data from old.
    /// </summary>
    private short serializationVersion = currentSerializationVersion;
    #endregion Serialization


    #region Constructors
    /// <summary>
    /// Parameterless contructor
    /// </summary>
    public ConnectorSchedule()
    {
      serializationVersion = currentSerializationVersion;
    }

    /// <summary>
    /// Constructor for a specified ConnectorSchedule
    /// </summary>
    /// <param name="speciesName">The name of the material applicalbe to the design values</param>
    /// <param name="tensionAtCapacity">The load per unit length that is applicable to the material and design</param>
    /// <param name="deflectionAtCapacity">The degree to which deflection is acceptable for the design.</param>
    public ConnectorSchedule(string speciesName, float tensionAtCapacity, float deflectionAtCapacity)
    {
      _speciesName = speciesName;
      _tensionAtCapacity = tensionAtCapacity;
      _deflectionAtCapacity = deflectionAtCapacity;
      serializationVersion = currentSerializationVersion;
    }

    /// <summary>
    /// Copy Constructor
    /// </summary>
    /// <param name="copy">The schedule to copy</param>
    public ConnectorSchedule(ConnectorSchedule copy)
    {
      // The serialization version is not set here, so it keeps its field initializer value.
      _speciesName = copy.SpeciesName;
      _tensionAtCapacity = copy.TensionAtCapacity;
      _deflectionAtCapacity = copy.DeflectionAtCapacity;
    }

    /// <summary>
    /// Constructor for serialization
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    private ConnectorSchedule(SerializationInfo info, StreamingContext context)
    {
      SerializeHelper.DataIn(this, info, context);
      // Data with a version entry is taken as stored; the value read is not used yet.
      if (info.ContainsName("serializationVersion"))
      {

        int version = info.GetInt32("serializationVersion");
      }
      else 
      {
        // Older data without a version could lack a deflection; a near-zero value is replaced with
        // the 0.025 used by the default rows.
        if (_deflectionAtCapacity.IsZero(0.001f))
        {
          _deflectionAtCapacity = 0.025f;
        }
      }
      // After loading, the object is tagged with the current version so it saves in the current
      // form.
      serializationVersion = currentSerializationVersion;
    }
    #endregion Constructors

    #region Serialization Methods

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      SerializeHelper.DataOut(this, info, context);
    }

    #endregion
    #region Public Functions

    /// <summary>
    /// Check if another ConnectorSchedule is the same as this ConnectorSchedule
    /// </summary>
    /// <param name="otherSchedule">The other ConnectorSchedule to compare to</param>
    /// <returns>true if the Connector Schedules are the same, false otherwise</returns>
    public bool IsEqual(ConnectorSchedule otherSchedule)
    {
      // Floats are compared within unit tolerances, so values differing only by rounding count as
      // equal; the species name must match exactly, case included.
      return _deflectionAtCapacity.IsEqual(otherSchedule.DeflectionAtCapacity, Units.ToleranceDistance) &&
        _speciesName == otherSchedule.SpeciesName &&
        _tensionAtCapacity.IsEqual(otherSchedule.TensionAtCapacity, Units.ToleranceForcePerUnitLength);
    }
    #endregion  Public Functions
  }
}
