/*
 * Business component for tracking point definition groups. Insert and update validation each fetch
 * the group DAC from DACMapper for the current DataContext and report a not-unique or missing name
 * as a BrokenRule on Name. Two static helpers classify a group by its BusinessObjectType.
 */
using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.DataAccess.TrackingPoints;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Administration.BusinessLogic.TrackingPoints
{
  public class TrackingPointDefinitionGroupBC : RootEntityBC<TrackingPointDefinitionGroup>
  {
    #region Private Constants
    private const string TrackingPointDefinitionGroupNameNotUnique = "TrackingPointDefinition_Group_Name_Is_Not_Unique";
    private const string TrackingPointDefinitionGroupNameIsRequired = "TrackingPointDefinition_Group_Name_Is_Required";
    #endregion

    public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
    {
      var tempBrokenRules = new List<BrokenRule>();
      // The as-cast gives null when the mapper returns a different DAC, and then no rule is
      // checked and the list comes back empty.
      var dac = DACMapper.Instance.GetDAC(this.DataContext, typeof(TrackingPointDefinitionGroup).Name) as TrackingPointDefinitionGroupDAC;

      if (dac != null)
      {
        // The direct cast throws if the entity is not a TrackingPointDefinitionGroup.
        var theTrackingGroup = (TrackingPointDefinitionGroup)entity;
        // Required-name is tested only after the DAC reports the name unique, so at most one Name
        // rule is added.
        if (!dac.IsTrackingPointDefinitionGroupNameUnique(theTrackingGroup))
        {
          tempBrokenRules.Add(new BrokenRule(entity, "Name", TrackingPointDefinitionGroupNameNotUnique));
        }
        else if (string.IsNullOrWhiteSpace(theTrackingGroup.Name))
        {
          tempBrokenRules.Add(new BrokenRule(entity, "Name", TrackingPointDefinitionGroupNameIsRequired));
        }
      }
      return tempBrokenRules;
    }

    /// <summary>
    /// The parent type, id and database id are not used; insert runs the same two checks as update.
    /// </summary>
    protected override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity, Type parentType, Guid parentId, long? parentDatabaseId)
    {
      var tempBrokenRules = new List<BrokenRule>();
      var dac = DACMapper.Instance.GetDAC(this.DataContext, typeof(TrackingPointDefinitionGroup).Name) as TrackingPointDefinitionGroupDAC;

      if (dac != null)
      {
        var theTrackingGroup = (TrackingPointDefinitionGroup)entity;
        if (!dac.IsTrackingPointDefinitionGroupNameUnique(theTrackingGroup))
        {
          tempBrokenRules.Add(new BrokenRule(entity, "Name", TrackingPointDefinitionGroupNameNotUnique));
        }
        else if (string.IsNullOrWhiteSpace(theTrackingGroup.Name))
        {
          tempBrokenRules.Add(new BrokenRule(entity, "Name", TrackingPointDefinitionGroupNameIsRequired));
        }
      }
      return tempBrokenRules;
    }

    /// <summary>
    /// True for five business object types: ClientProject, Structure, Package, Unit and Outlailer;
    /// any other value gives false.
    /// </summary>
    public static bool IsGroupTrackingPointGroup(TrackingPointDefinitionGroup trackingPointDefinitionGroup)
    {
      return
              trackingPointDefinitionGroup.BusinessObjectType == BusinessObjectType.ClientProject ||
              trackingPointDefinitionGroup.BusinessObjectType == BusinessObjectType.Structure ||
              trackingPointDefinitionGroup.BusinessObjectType == BusinessObjectType.Package ||
              trackingPointDefinitionGroup.BusinessObjectType == BusinessObjectType.Unit ||
              trackingPointDefinitionGroup.BusinessObjectType == BusinessObjectType.Outlailer;
    }

    /// <summary>
    /// Covers only Structure and Outlailer, so every group this accepts is also accepted by
    /// IsGroupTrackingPointGroup.
    /// </summary>
    public static bool IsStructureGroupTrackingPointGroup(TrackingPointDefinitionGroup trackingPointDefinitionGroup)
    {
      return trackingPointDefinitionGroup.BusinessObjectType == BusinessObjectType.Structure || trackingPointDefinitionGroup.BusinessObjectType == BusinessObjectType.Outlailer;
    }
  }
}
