using LormeNix.Infrastructure.Entity;
using LormeNix.Utilities.Serialization;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Daldaren.Shared.Properties.Connectors
{
  /// <summary>
  /// Class that contains the schedule information of a selected connector
  /// </summary>
  [Serializable]
  public class ScheduleConnectorData : IPersist
  {
    #region Fields

    private string _connectorName;
    private Guid _connectorId;
    private ScheduleConnectorMaterialCategoryType _materialType;

    private int _schedulePriority;
    private string _scheduleName;
    private string _applicationTypeName;

    private Guid _scheduleId;
    private Guid _scheduleMaterialsId;
    private List<ConnectorSchedule> _scheduleValues;
    #endregion Fields

    #region Properties
    /// <summary>
    /// The name of the selected connector as it exist in moderate.csf
    /// </summary>
    public string ConnectorName => _connectorName;

    /// <summary>
    /// The unique identifier of the selected connector
    /// </summary>
    public Guid ConnectorId => _connectorId;

    /// <summary>
    /// The material type of the selected connector
    /// May not be the same as the defined material type for the connector.
    /// may have been redefined based on what is being referenced.
    /// i.e. a model with a fabricated design on the web which referenced the wood member by chords ans web will show much differently than 
    /// if the same connector was used to reference an I truss              
    /// </summary>
    public ScheduleConnectorMaterialCategoryType MaterialType => _materialType;

    /// <summary>
    /// The priority of the schedule
    /// Each Connector can have more ehan one schedule
    /// There is a single default schedule.
    /// </summary>
    public int SchedulePriority => _schedulePriority;

    /// <summary>
    /// The name of the schedule
    /// </summary>
    public string ScheduleName => _scheduleName;

    /// <summary>
    /// The name of the application with qualifiers
    /// This may be NULL indiciatingthis schedule is not defind in term of application type
    /// example "C-F(0.80)"
    /// "leFaSA(0.2) >=0.43"
    /// 
    /// </summary>
    public string ApplicationName => _applicationTypeName;

    /// <summary>
    /// The unique Id of the schedule.
    /// </summary>
    public Guid ScheduleId => _scheduleId;

    /// <summary>
    /// The identifier of hte record with in kupath containing the design values
    /// </summary>
    public Guid ScheduleMaterialsId => _scheduleMaterialsId;

    /// <summary>
    /// List of species values.
    /// </summary>
    public List<ConnectorSchedule> ScheduleValues => _scheduleValues;

    #endregion Properties

    #region Constructors
    /// <summary>
    /// Parameterless constructor fills every field with one fixed sample connector and two concrete
    /// schedule rows, so a default instance is never empty.
    /// </summary>
    public ScheduleConnectorData()
    {
      _connectorName = "LSTAD8";
      _connectorId = new Guid("5d56abeb-4921-4230-b603-b23ce67a9fec");
      _materialType = ScheduleConnectorMaterialCategoryType.Holdowns;
      _schedulePriority = 2;
      _scheduleName = "Typical";
      _applicationTypeName = $"SDC C-F, leFaSa(0.2) >= 0.35";
      _scheduleId = new Guid("7a6de4fb-ff60-4443-bdae-e63158b3f994");
      _scheduleMaterialsId = new Guid("5d56abeb-4921-4230-b603-b23ce67a9fec");
      _scheduleValues = new List<ConnectorSchedule>();
      _scheduleValues.Add(new ConnectorSchedule("Cracked Concrete", 1595f, 0.025f));
      _scheduleValues.Add(new ConnectorSchedule("Uncracked Concrete", 1995f, 0.025f));
    }

    /// <summary>
    /// Contructor for a ScheduleConnectorData specifying connector information and schedule values
    /// </summary>
    /// <param name="connectorName">The name from Moderate.csf of the connector</param>
    /// <param name="connectorId">The numeri Id of the connector from the connector material database</param>
    /// <param name="materialType">The material type of the connector</param>
    /// <param name="schedulePriority">The priority index of the schedule to leverage</param>
    /// <param name="scheduleName">The name of the schedule</param>
    /// <param name="applicationName">The name of the application to define the schedule values within</param>
    /// <param name="scheduleId">The Id of teh schedule</param>
    /// <param name="scheduleMaterialsId">identifier of the record containing the schedule materials</param>
    /// <param name="scheduleValues">collection of schedule values to leverage</param>
    public ScheduleConnectorData(string connectorName,
                                 Guid connectorId,
                                 ScheduleConnectorMaterialCategoryType materialType,

                                 int schedulePriority,
                                 string scheduleName,
                                 string applicationName,
                                 Guid scheduleId,
                                 Guid scheduleMaterialsId,
                                 List<ConnectorSchedule> scheduleValues)
    {
      _connectorName = connectorName;
      _connectorId = connectorId;
      _materialType = materialType;

      _schedulePriority = schedulePriority;
      _scheduleName = scheduleName;
      _applicationTypeName = applicationName;

      _scheduleId = scheduleId;
      _scheduleMaterialsId = scheduleMaterialsId;
      // Each schedule row is deep-copied, so later edits to the caller's rows do not reach this
      // instance; a null scheduleValues throws here.
      _scheduleValues =new List<ConnectorSchedule>();
      foreach(var schedule in scheduleValues)
      {
        _scheduleValues.Add(new ConnectorSchedule(schedule));
      }
    }

    /// <summary>
    /// Copy contructor.
    /// </summary>
    public ScheduleConnectorData(ScheduleConnectorData copy)
    {
      
      _connectorName = copy.ConnectorName;
      _connectorId = copy.ConnectorId;
      _materialType = copy.MaterialType;
      _schedulePriority = copy.SchedulePriority;
      _scheduleName = copy.ScheduleName;
      _applicationTypeName = copy.ApplicationName;
      _scheduleId = copy.ScheduleId;
      _scheduleMaterialsId = copy.ScheduleMaterialsId;
      // Rows are deep-copied, not shared, so the copy and the source can be edited independently.
      _scheduleValues = new List<ConnectorSchedule>();
      foreach (var schedule in copy.ScheduleValues)
      {
        _scheduleValues.Add(new ConnectorSchedule(schedule));
      }
    }

    /// <summary>
    /// Serialization contructor
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    private ScheduleConnectorData(SerializationInfo info, StreamingContext context)
    {
      // Fields are restored by the shared helper, so renaming a private field can change what
      // older saved data maps onto.
      SerializeHelper.DataIn(this, info, context);
    }
    #endregion Constructors

    #region Serialization Methods

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // Written through the same helper as the serialization constructor; the field names are the
      // stored format.
      SerializeHelper.DataOut(this, info, context);     
    }

    #endregion

    #region Public Functions

    /// <summary>
    /// Checks if another ScheduleConnectorData is the same as this one
    /// </summary>
    /// <param name="otherData">The other ScheduleConnectorData to compare to</param>
    /// <returns>true if the Schedule Connector Data is the same, false otherwise</returns>
    public bool IsSame(ScheduleConnectorData otherData)
    {
      //Check if the basic data is the same
      var isSame = ApplicationName == otherData.ApplicationName &&
        ConnectorId == otherData.ConnectorId &&
        MaterialType == otherData.MaterialType &&
        ConnectorName == otherData.ConnectorName &&
        ScheduleId == otherData.ScheduleId &&
        ScheduleMaterialsId == otherData.ScheduleMaterialsId &&
        ScheduleName == otherData.ScheduleName &&
        SchedulePriority == otherData.SchedulePriority &&
        ScheduleValues.Count == otherData.ScheduleValues.Count;

      //Basic data is the same, check if schedule values are the same
      if (isSame)
      {
        // Order does not matter: each row here only needs some equal row in the other list, and
        // the counts were already checked equal. Duplicates are not paired one-to-one, so two
        // identical rows match a list holding that row plus a different one of the same count.
        foreach (var schedule in ScheduleValues)
        {
          var hasMatch = false;
          foreach (var otherSchedule in otherData.ScheduleValues)
          {
            if (schedule.IsEqual(otherSchedule))
            {
              hasMatch = true;
              break;
            }
          }
          if (!hasMatch)
          {
            // One row with no match makes the whole data set differ.
            return false;
          }
        }
        return true;
      }
      else
      {
        return false;
      }
    }
    #endregion  Public Functions
  }
}
