/*
 * Holds a junction template together with an ordered list of fabrication members, plus a mirroring
 * flag and a running shift. Each measurement (total coverage, Start, End, per-side coverage)
 * fabricates the simulator members, measures them, and then calls ResetTemplate, so the template
 * is left unfabricated after the query. PsuedoFabricate and UnFabricate expose those two halves
 * separately for callers that need the fabricated state to last across several calls. Several
 * methods cast the template to JunctionSimulatorTemplate and IDisplayInSimulatorContainer and
 * depend on it being both.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Daldaren.Shared;
using Daldaren.ServiceInterfaces;
using Daldaren.Materials;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
  public class JunctionFabricationTemplate
  {
    #region Public Properties

    public JunctionFabricationMember[] FabricationMembers
    {
      // Returns a new array on each call, so later AddMember or SortMembers calls do not change
      // arrays that were already handed out.
      get { return (fabricationMembers.ToArray (typeof (JunctionFabricationMember)) as JunctionFabricationMember[]); }
    }

    public IJunctionTemplate Template
    {
      get { return template; }
    }

    public bool MembersMirrored
    {
      get { return membersMirrored; }
      set { membersMirrored = value; }
    }

    public bool IsLadder
    {
      get { return (template.JunctionProperties.JunctionType == JunctionFabricationType.LadderLocation); }
    }

    public JunctionFabricationLocation TemplateLocation
    {
      get { return template.JunctionProperties.Location; }
    }

    public bool IsOddLadder
    {
      get { return (template.JunctionProperties.LadderType == LadderTypes.TopPlateIntersect ? true : false); }
    }

    #endregion

    #region Public Methods

    public JunctionFabricationTemplate(IJunctionTemplate templateToUse)
    {
      template = templateToUse;
      // The running shift starts from the template's current shift, so ShiftMembers adds onto it.
      shiftDistance = template.Shift;
    }

    public void AddMember(JunctionFabricationMember mbr)
    {
      fabricationMembers.Add(mbr);
    }

    public float TotalHorizontalCoverage()
    {
      ((IDisplayInSimulatorContainer)template).FabricateSimulatorMembers();
      // The length is read while the members are fabricated; the reset that follows undoes the
      // fabrication before returning.
      float start = (template as JunctionSimulatorTemplate).TotalFabricatedLength();
      (template as JunctionSimulatorTemplate).ResetTemplate();
      return start;
    }

    public void SortMembers(IComparer comparer)
    {
      fabricationMembers.Sort(comparer);
    }


    public void PsuedoFabricate()
    {
      ((IDisplayInSimulatorContainer)template).FabricateSimulatorMembers();
    }

    public void UnFabricate()
    {
      (template as JunctionSimulatorTemplate).ResetTemplate();
    }

    public float Start
    {
      get
      {
        ((IDisplayInSimulatorContainer)template).FabricateSimulatorMembers();
        // Passes an empty member list, whereas HorizontalCoverage passes a filtered one.
        float start = (template as JunctionSimulatorTemplate).StartMostX(new List<JunctionSimulatorTemplateMember>());
        (template as JunctionSimulatorTemplate).ResetTemplate();
        return start;      
      }
    }

    public float End
    {
      get
      {
        ((IDisplayInSimulatorContainer)template).FabricateSimulatorMembers();
        float end = (template as JunctionSimulatorTemplate).EndMostX(new List<JunctionSimulatorTemplateMember>());
        (template as JunctionSimulatorTemplate).ResetTemplate();
        return end;        
      }
    }

    public JunctionSimulatorTemplateMember CloneMember(JunctionSimulatorTemplateMember memToCopy)
    {
      JunctionSimulatorTemplate jst = template as JunctionSimulatorTemplate;
      // All existing temporary entities are removed first, so just after this call the new clone
      // is the only temporary entity on the template.
      jst.RemoveTemporaryEntities();
      JunctionSimulatorTemplateMember mbr = memToCopy.CloneMember() as JunctionSimulatorTemplateMember;
      jst.AddTemporaryEntity(mbr);
      return mbr;
    }

    public void ShiftMembers(float curShift)
    {
      // Shifts accumulate: starting at 10, ShiftMembers(2) then ShiftMembers(-5) leaves 7, and the
      // template's Shift is written with the running total each time.
      shiftDistance += curShift;
      template.Shift = shiftDistance;
    }

    public float CurrentShiftDistance
    {
      get { return shiftDistance; }
    }

    /// <summary>
    /// Only flat members count. The primary side takes every flat member whose side is not
    /// SecondaryOnly, and the secondary side takes only SecondaryOnly ones.
    /// </summary>
    public float HorizontalCoverage(bool primarySide, out float start, out float end)
    {
      List<JunctionSimulatorTemplateMember> membersToFabricate = new List<JunctionSimulatorTemplateMember>();
      JunctionSimulatorTemplate jst = template as JunctionSimulatorTemplate;
      foreach (JunctionFabricationMember member in FabricationMembers)
      {
        if (member.IsFlat)
        {
          if ((primarySide && member.WallSide != JunctionTemplateMemberWallSide.SecondaryOnly) ||
              (!primarySide && member.WallSide == JunctionTemplateMemberWallSide.SecondaryOnly))
            membersToFabricate.Add(member.TemplateMember);
        }
      }
      ((IDisplayInSimulatorContainer)template).FabricateSimulatorMembers();
      // The extents are measured over the selected members, between fabricating and resetting the
      // template.
      start = jst.StartMostX(membersToFabricate);
      end = jst.EndMostX(membersToFabricate);
      jst.ResetTemplate();
      // The width does not depend on which extent is larger: a start of 4 and an end of 1.5 give
      // 2.5.
      return Math.Abs(start - end);
    }

    internal bool HasMembersDefinedOffOf(JunctionFabricationMember memToCheck)
    {
      JunctionSimulatorTemplate jst = template as JunctionSimulatorTemplate;
      foreach (IDisplayInSimulatorMember member in EntityEnumerableUtilities.Filter(jst.Entities, false, typeof(IDisplayInSimulatorMember)))
      {
        // The member itself is skipped, so a member reporting a dependency on itself does not
        // count as having dependents.
        if (memToCheck.TemplateMember != member && member.DependsOn(memToCheck.TemplateMember))
          return true;
      }
      return false;//if we get to here then the member has no dependents.
    }
    #endregion

    #region Private variables

    readonly IJunctionTemplate template;

    /// <summary>
    /// Kept in insertion order until SortMembers reorders it with the given comparer.
    /// </summary>
    ArrayList fabricationMembers = new ArrayList();
    bool membersMirrored;
    float shiftDistance;

    #endregion

  }
}
