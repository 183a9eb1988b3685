/*
 * Business component for tracking point definitions created under a TrackingPointDefinitionGroup.
 * CreateEntityByParent builds new definitions. Database insert and update both run one
 * configuration check, which asks the TrackingPointDefinitionDAC whether the name and reporting
 * field are unique and also checks required values. Each failure becomes a BrokenRule in the
 * returned list, so an empty list means the entity passed.
 */
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Administration.DataAccess.TrackingPoints;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Administration.BusinessLogic.TrackingPoints
{
  public class TrackingPointDefinitionBC : RootEntityBC<TrackingPointDefinition>
  {
    #region Private Constants
    private const string TrackingPointDefinitionNameIsNotUnique = "TrackingPointDefinition_Name_Is_Not_Unique";
    private const string TrackingPointDefinitionNameIsRequired = "TrackingPointDefinition_Name_Is_Required";
    private const string TrackingPointReportingFieldIsNotUnique = "TrackingPointDefinition_ReportingField_Is_Not_Unique";
    private const string TrackingPointDefinitionFormatSelectionListIsRequired = "TrackingPointDefinition_Format_SelectionList_Is_Required";
    #endregion

    /// <summary>
    /// Matches by Id only and scans the whole list; an empty list gives false, and item must not be
    /// null because its Id is read on each pass.
    /// </summary>
    public static bool Contains(EntityCollection<TrackingPointDefinition> trackingPointDefinitionList, TrackingPointDefinition item)
    {
      foreach (var trackingPoint in trackingPointDefinitionList)
      {
        if (item.Id == trackingPoint.Id)
        {
          return true;
        }
      }
      return false;
    }

    public override List<BrokenRule> Insert(BaseEntity entity)
    {
      return base.Insert(entity);
    }

    public override List<BrokenRule> Update(BaseEntity entity)
    {
      return base.Update(entity);
    }

    /// <summary>
    /// Any parent that is not a TrackingPointDefinitionGroup gives null. The empty Name set here
    /// fails the required-name rule at save time unless it is changed first and the DAC reports it
    /// unique.
    /// </summary>
    public override BaseEntity CreateEntityByParent(BaseEntity parent)
    {
      TrackingPointDefinition newTrackingPointDefinition = null;
      if (parent is TrackingPointDefinitionGroup)
      {
        var trackingPointDefinitionGroup = (TrackingPointDefinitionGroup)parent;
        newTrackingPointDefinition = new TrackingPointDefinition();
        newTrackingPointDefinition.TrackingPointDefinitionGroupId = trackingPointDefinitionGroup.Id;
        newTrackingPointDefinition.Name = string.Empty;
        newTrackingPointDefinition.IsCompletedShown = true;
        newTrackingPointDefinition.IsDateShown = true;
        newTrackingPointDefinition.IsUserAliasShown = true;
        newTrackingPointDefinition.IsActive = true;
      }
      return newTrackingPointDefinition;
    }

    public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
    {
      return CheckForValidTrackingPointDefinitionConfiguration(entity);
    }

    public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
    {
      return CheckForValidTrackingPointDefinitionConfiguration(entity);
    }

    /// <summary>
    /// A null definition yields an empty list; the rule added here carries only its message key,
    /// with no entity, property or name argument.
    /// </summary>
    public List<BrokenRule> CheckForUniquenessOfReportingField(TrackingPointDefinition trackingPointDefinition)
    {
      var tempBrokenRules = new List<BrokenRule>();

      if (trackingPointDefinition != null)
      {
        if (!((TrackingPointDefinitionDAC)DAC).IsTrackingPointDefinitionReportingFieldUnique(trackingPointDefinition))
        {
          tempBrokenRules.Add(new BrokenRule(TrackingPointReportingFieldIsNotUnique));
        }
      }

      return tempBrokenRules;
    }

    private List<BrokenRule> CheckForValidTrackingPointDefinitionConfiguration(BaseEntity entity)
    {
      var tempBrokenRules = new List<BrokenRule>();

      // Any other entity type yields an empty list; the checks below don't stop at the first
      // failure, so several rules can come back together.
      var tpd = entity as TrackingPointDefinition;
      if(tpd != null)
      {
        // The required-name rule is reached only when the DAC reports the name unique, so a name
        // never gets both rules at once.
        if (!((TrackingPointDefinitionDAC)DAC).IsTrackingPointDefinitionNameUnique(tpd))
        {
          tempBrokenRules.Add(new BrokenRule(entity, "Name", TrackingPointDefinitionNameIsNotUnique, new string[] { tpd.Name }));
        }
        else if (string.IsNullOrWhiteSpace(tpd.Name))
        {
          tempBrokenRules.Add(new BrokenRule(entity, "Name", TrackingPointDefinitionNameIsRequired));
        }

        // Checked on its own, and its message argument is the definition's Name rather than the
        // reporting field value.
        if (!((TrackingPointDefinitionDAC)DAC).IsTrackingPointDefinitionReportingFieldUnique(tpd))
        {
          tempBrokenRules.Add(new BrokenRule(entity, "ReportingField", TrackingPointReportingFieldIsNotUnique, new string[] { tpd.Name }));
        }

        // With IsSelectionListShown true and SelectionListCategoryId null, one rule is added; with
        // it false, the category is not looked at.
        if (tpd.IsSelectionListShown)
        {
          if (!tpd.SelectionListCategoryId.HasValue)
          {
            tempBrokenRules.Add(new BrokenRule(entity, "SelectionListCategoryId", TrackingPointDefinitionFormatSelectionListIsRequired, new string[] { tpd.Name }));
          }
        }
      }

      return tempBrokenRules;
    }
  }
}
