/*
 * Interference detection, a stud-spacing check and opening-property building for a wood wall.
 * UpdateInterferences rebuilds all interference occurrences in the wall. It tests each pair of
 * eligible components once, then tests members against each other inside components of certain
 * kinds. UpdateInterferencesForMember redoes the same work for one member only and replaces just
 * that member's occurrences. Both clear each component's interference cache before and after
 * detection, so no cached result outlives a run. The opening methods copy wall-level settings into
 * opening properties and wrap them in display properties for input or for overriding an opening.
 */
namespace Daldaren.Entity
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Linq;

  using LormeNix.Settings;
  using Daldaren.Entity.SheetZones;
  using Daldaren.Interfaces;
  using Daldaren.Materials;
  using Daldaren.Member;
  using Daldaren.ServiceInterfaces;
  using Daldaren.ServiceInterfaces.AddIn_Interfaces;
  using Daldaren.ServiceInterfaces.AutoDimension;
  using Daldaren.ServiceInterfaces.Importing;
  using Daldaren.ServiceInterfaces.Options;
  using Daldaren.ServiceInterfaces.SearchAndView;
  using Daldaren.ServiceInterfaces.Stacking;
  using Daldaren.ServiceManager.PanelLifting;
  using Daldaren.Shared;
  using Daldaren.Shared.DisplayProperties;

  internal partial class WoodWall : CommonWall, IWoodWall, IWall, ISelectableWithOthers, ISelectable, IEntityID, ILinearEntityLabel, IEntityLabel, IEntityParent, ISharedWall, IEntityContainer, IMemberReportable, IMemberReportableBase, IExposesMemberProblem, IDesignTag, IDesignStatus, IEngErrorsAndWarnings, IParticipateInEngineering, IOptionsEntity, ISelectableEx, IDraw, ILinearStructural, IStructural, ICommonWall, IDimensionContainer, ICheck3DInterior, IElevationViewOffset, ILinearQuickLevelInput, IModify, IGeometricModifyBase, IElevationViewCommonWall, IComparisonDataProvider, IWallEntityLabel, IExposesMemberProblemDesignSettable, ISimpleWall, IContainCreationTagData, IExportTBK, IMergeableWall, IStackableWallPanel, IStackable, IEntity, ICloneable, IDragDropMove, IAutoDimensionable, IOptionableEntityHighlight, IWallGlobalStudReference, IProvideProductionNote, IWallPlanCheckerEntity, IPlanCheckerEntity, ILinkToEntity, ICanProvideCuttingList, IPanelMaterialEntity, IRebuildWall, IAttachToLayer, IToolWindowDisplay, IComplexStructuralMaterial, ISupportedModes, IAutomationTraceOutputEntity, IReviewable, IModelDataProvider, IValidBOMLicensing, IBeamPocketLocation, IElevationViewDisplayer, IModelDataComplexProvider, IModelDataSelectionProvider, IWoodWallShared, ICommonWallShared, IProvideAdditionalBuildingEnvelopeSurfaces, IExposesWeight, IPanelLifting, IExposesEngineeredConstruct, IProvideNailingRegionComponents, IInteractiveWoodWall, IAutomationXmlWallOutput, IDrawOrthogonalConnections
  {
    /// <summary>
    /// Rebuilds interference occurrences for the whole wall and adds each one found to the wall as
    /// a child entity.
    /// </summary>
    protected override void UpdateInterferences()
    {
      base.UpdateInterferences();
      // Members are sorted with the member-interference comparer before detection runs.
      this.InternalEntities.Sort((IComparer) new WoodWall.ComponentSorter(WoodWall.SortType.MemberInterference));
      EntityCollection collection1 = new EntityCollection((IEnumerable<IEntity>) this.Entities.Filter<WoodWallComponentEntity>(true));
      EntityCollection collection2 = new EntityCollection();
      foreach (IWoodWallComponent woodWallComponent in collection1)
      {
        woodWallComponent.ClearInterferenceDetectionCache();
        // Components with no parent, and components whose parent is strip bracing, are not checked
        // against other components. Their caches are still cleared by the loop above.
        if (woodWallComponent.Parent != null && !(woodWallComponent.Parent is IStripBracingComponent))
          collection2.Add((IEntity) woodWallComponent);
      }
      EntityCollection entityCollection1 = collection2;
      bool plateInterferenceColorCoding = ((IPropertiesContainer<ICommonJobSettings>) this.ContainingJob).CreatePropertiesType<DisplayPlateInterferenceSettings>().Properties.PlateInterferenceColorCoding;
      // Each component is compared only with components later in the list (index2 starts at index1
      // + 1), so every unordered pair is tested once. For example, four components give six
      // InterferesWith calls.
      for (int index1 = 0; index1 < entityCollection1.Count; ++index1)
      {
        IWoodWallComponent woodWallComponent1 = entityCollection1[index1] as IWoodWallComponent;
        for (int index2 = index1 + 1; index2 < entityCollection1.Count; ++index2)
        {
          IWoodWallComponent againstWoodWallComponent = entityCollection1[index2] as IWoodWallComponent;
          EntityCollection collection3;
          // InterferesWith returns the occurrences found between the two components through
          // collection3. Each occurrence is added to the wall.
          if (woodWallComponent1.InterferesWith(againstWoodWallComponent, out collection3))
          {
            foreach (ElevationInterferenceOccurrence occurrence in collection3)
              this.AddEntity((IEntity) occurrence);
          }
        }
        // Members inside a component are checked against each other only for these kinds:
        // user-modified components, manually added pieces, strip bracing, opening assemblies, beam
        // pockets, material layers and subassemblies. Other components get only the
        // cross-component test.
        bool flag = woodWallComponent1.UserModified || woodWallComponent1 is ManuallyAddedPieces || woodWallComponent1 is StripBracingComponent;
        if (!flag)
          flag = woodWallComponent1 is IOpeningAssembly || woodWallComponent1 is BeamPocket || woodWallComponent1 is MaterialLayer || woodWallComponent1 is Subassembly;
        if (flag)
        {
          // Collects the component's interference members and tests each pair once, using the same
          // i < j pattern as the component loop.
          EntityCollection allEntitiesOfType = EntityEnumerableUtilities.GetAllEntitiesOfType((IEntityParent) woodWallComponent1, typeof (IWoodWallInterferenceMember));
          for (int index3 = 0; index3 < allEntitiesOfType.Count; ++index3)
          {
            IWoodWallInterferenceMember memberToCheck = allEntitiesOfType[index3] as IWoodWallInterferenceMember;
            for (int index4 = index3 + 1; index4 < allEntitiesOfType.Count; ++index4)
            {
              IWoodWallInterferenceMember compareToMember = allEntitiesOfType[index4] as IWoodWallInterferenceMember;
              ElevationInterferenceOccurrence interferenceOccurrence;
              if (InterferenceDetector.Interferes(memberToCheck, compareToMember, out interferenceOccurrence))
                this.AddEntity((IEntity) interferenceOccurrence);
            }
          }
        }
      }
      // Clears the caches a second time so that results from this pass are not reused in a later
      // update.
      foreach (IWoodWallComponent claddingComponent in entityCollection1)
        claddingComponent.ClearInterferenceDetectionCache();
    }

    /// <summary>
    /// Refreshes only the occurrences that involve one member, without a full rebuild. It returns
    /// with no change if the member has no parent component or does not implement
    /// IWoodWallInterferenceMember.
    /// </summary>
    public void UpdateInterferencesForMember(IWoodWallMember member)
    {
      IWoodWallComponent parentComponent = member.ParentComponent;
      IWoodWallInterferenceMember memberToCheck = member as IWoodWallInterferenceMember;
      if (parentComponent == null || memberToCheck == null)
        return;
      // Removes every existing occurrence in the wall that names this member as either entity.
      // Occurrences between other members stay in place.
      foreach (IInterferenceOccurrence occurrence in EntityEnumerableUtilities.GetAllEntitiesOfType((IEntityParent) this, typeof (IInterferenceOccurrence), false))
      {
        if (occurrence.Entity1 == memberToCheck || occurrence.Entity2 == memberToCheck)
          this.RemoveEntity((IEntity) occurrence);
      }
      // Uses the same eligibility rule as the full update: the component has a parent, and that
      // parent is not strip bracing.
      List<WoodWallComponentEntity> list = this.InternalEntities.Filter<WoodWallComponentEntity>(true).Where<WoodWallComponentEntity>((Func<WoodWallComponentEntity, bool>) (entity => entity.Parent != null && !(entity.Parent is IStripBracingComponent))).ToList<WoodWallComponentEntity>();
      foreach (WoodWallComponentEntity woodWallComponentEntity in list)
        woodWallComponentEntity.ClearInterferenceDetectionCache();
      foreach (WoodWallComponentEntity claddingComponent in list)
      {
        // Inside the member's own component, the member is tested directly against its sibling
        // interference members, excluding itself.
        if (claddingComponent == parentComponent)
        {
          // This list of kinds also includes manually added pieces, which the full update also
          // checks internally.
          if (claddingComponent.UserModified || claddingComponent is ManuallyAddedPieces || claddingComponent is StripBracingComponent || claddingComponent is IOpeningAssembly || claddingComponent is BeamPocket || claddingComponent is MaterialLayer || claddingComponent is Subassembly)
          {
            foreach (IWoodWallInterferenceMember compareToMember in claddingComponent.InternalEntities.Filter<IWoodWallInterferenceMember>(true, (e => e != memberToCheck)))
            {
              ElevationInterferenceOccurrence interferenceOccurrence;
              if (InterferenceDetector.Interferes(memberToCheck, compareToMember, out interferenceOccurrence))
                this.AddEntity((IEntity) interferenceOccurrence);
            }
          }
        }
        else
        {
          EntityCollection collection;
          // Against every other component, the whole parent component is tested. Only occurrences
          // that involve this member are kept. The others were not removed above, so adding them
          // again would duplicate them.
          if (parentComponent.InterferesWith(claddingComponent, out collection))
          {
            foreach (ElevationInterferenceOccurrence occurrence in collection)
            {
              if (occurrence.Entity1 == memberToCheck || occurrence.Entity2 == memberToCheck)
                this.AddEntity((IEntity) occurrence);
            }
          }
        }
      }
      // Clears caches again after detection, matching the full update.
      foreach (WoodWallComponentEntity woodWallComponentEntity in list)
        woodWallComponentEntity.ClearInterferenceDetectionCache();
    }

    /// <summary>
    /// Returns true when two neighbouring studs are farther apart than the wall stud spacing plus
    /// the distance tolerance. Gaps that touch an overspan skip region are ignored.
    /// </summary>
    private bool IsStudSpacingOverspan()
    {
      // Only wall, WallII, in-band and long studs count. They are ordered by their left edge
      // (SmallestX), and duplicates are dropped.
      IList<WoodWallMember> list = (IList<WoodWallMember>) this.InternalEntities.Filter<WoodWallMember>(true).Where<WoodWallMember>((Func<WoodWallMember, bool>) (w =>
      {
        MemberType memberType = w.GetMemberType();
        return memberType == MemberType.Wall || memberType == MemberType.WallII || memberType == MemberType.InBandStud || memberType == MemberType.LongStud;
      })).OrderBy<WoodWallMember, float>((Func<WoodWallMember, float>) (w => w.SmallestX)).Distinct<WoodWallMember>().ToList<WoodWallMember>();
      IList<(float MinX, float MaxX)> overspanSkipRegions = this.GetOverspanSkipRegions();
      // For example, with WallStudSpacing 16 and a tolerance below 1, studs whose SmallestX values
      // are 0 and 17 are 17 apart. That exceeds the limit, so the method returns true.
      float num = this.WallStudSpacing + Units.ToleranceDistance;
      for (int index = 0; index < list.Count; ++index)
      {
        WoodWallMember woodWallMember1 = list.ElementAt<WoodWallMember>(index);
        // The first stud has no left neighbour and the last has no right neighbour, so the
        // matching checks are skipped for them.
        bool flag1 = woodWallMember1 != list.First<WoodWallMember>();
        bool flag2 = woodWallMember1 != list.Last<WoodWallMember>();
        if (flag1)
        {
          WoodWallMember woodWallMember2 = list.ElementAt<WoodWallMember>(index - 1);
          foreach ((float MinX, float MaxX) searchSpace in (IEnumerable<(float, float)>) overspanSkipRegions)
          {
            // The region tested runs from the left neighbour's SmallestX to this stud's GreatestX.
            // If any skip region overlaps it, this gap is not measured.
            if (this.RegionExtentsOverlap(searchSpace, (woodWallMember2.SmallestX, woodWallMember1.GreatestX)))
            {
              flag1 = false;
              break;
            }
          }
          // The spacing is measured left edge to left edge, not as the clear gap between studs.
          if (flag1 && woodWallMember1.SmallestX - woodWallMember2.SmallestX > num)
            return true;
        }
        if (flag2)
        {
          WoodWallMember woodWallMember3 = list.ElementAt<WoodWallMember>(index + 1);
          foreach ((float MinX, float MaxX) searchSpace in (IEnumerable<(float, float)>) overspanSkipRegions)
          {
            // Same test toward the right neighbour, over the range from this stud's SmallestX to
            // the neighbour's GreatestX.
            if (this.RegionExtentsOverlap(searchSpace, (woodWallMember1.SmallestX, woodWallMember3.GreatestX)))
            {
              flag2 = false;
              break;
            }
          }
          if (flag2 && woodWallMember3.SmallestX - woodWallMember1.SmallestX > num)
            return true;
        }
      }
      // Reached only when no measured gap exceeded the limit. This includes the case of an empty
      // list or a list with a single stud.
      return false;
    }

    /// <summary>
    /// Because of the Conditional attribute, calls to this method are compiled out unless the
    /// DEBUG_NOTCHING symbol is defined.
    /// </summary>
    [Conditional("DEBUG_NOTCHING")]
    private void WriteNotchingInfoToConsole()
    {
      List<Daldaren.ServiceInterfaces.WallNotching.NotchData> notchData;
      Daldaren.ServiceInterfaces.WallNotching.WallNotchingGenerator.GatherAllNotchData((IWoodWall) this, out notchData);
      foreach (Daldaren.ServiceInterfaces.WallNotching.NotchData notchData1 in notchData)
      {
      }
    }

    /// <summary>
    /// Returns overriding display properties only when three things hold: rough props are given,
    /// the rough opening does not ask for strap blocking, and the wall does. In all other cases it
    /// returns null, which means no override.
    /// </summary>
    public override IDisplayOpeningAssemblyProperties GetOpeningPropertiesWithWallOverrides(
      IDisplayOpeningAssemblyProperties currentDisplayOpeningProps,
      RoughOpeningProperties roughProps)
    {
      if (roughProps != null && !roughProps.OpeningStrapBlocking && this.Properties.WoodWallOpeningProperties.OpeningStrapBlocking)
      {
        // Also returns null when the current props are not the concrete display type or do not
        // contain concrete OpeningAssemblyProperties.
        if (!(currentDisplayOpeningProps is DisplayOpeningAssemblyProperties copyFromCurrentProps))
          return (IDisplayOpeningAssemblyProperties) null;
        if (!(currentDisplayOpeningProps.ContainedProps is OpeningAssemblyProperties containedProps))
          return (IDisplayOpeningAssemblyProperties) null;
        if (this.Properties.MaterialProperties.BlockMaterialPicker != null)
          containedProps.OpeningStrapBlockingProperties.StrapBlockingMaterialSelector = NonDesignMaterialSelection.NewInstance(this.Properties.MaterialProperties.BlockMaterialPicker);
        // Copies the wall's strap-blocking settings into the contained opening properties. This
        // happens before the clone below, so the clone is taken after these values are set.
        containedProps.OpeningStrapBlockingProperties.OpeningStrapBlocking = this.Properties.WoodWallOpeningProperties.OpeningStrapBlocking;
        containedProps.OpeningStrapBlockingProperties.StrapBlockingMaterialSelector = this.Properties.WoodWallOpeningProperties.StrapBlockingMaterialSelector;
        containedProps.OpeningStrapBlockingProperties.TopStrapBlockingLocation = this.Properties.WoodWallOpeningProperties.TopStrapBlockingLocation;
        containedProps.OpeningStrapBlockingProperties.TopStrapBlockingJustification = this.Properties.WoodWallOpeningProperties.TopStrapBlockingJustification;
        containedProps.OpeningStrapBlockingProperties.TopStrapVerticalOffset = this.Properties.WoodWallOpeningProperties.TopStrapVerticalOffset;
        containedProps.OpeningStrapBlockingProperties.MinimumTopStrapBlockingLength = this.Properties.WoodWallOpeningProperties.MinimumTopStrapBlockingLength;
        containedProps.OpeningStrapBlockingProperties.BottomStrapBlockingJustification = this.Properties.WoodWallOpeningProperties.BottomStrapBlockingJustification;
        containedProps.OpeningStrapBlockingProperties.MinimumBottomStrapBlockingLength = this.Properties.WoodWallOpeningProperties.MinimumBottomStrapBlockingLength;
        // The clone gets the wall's current load chart, and the clone is what the caller receives.
        DisplayOpeningAssemblyProperties clone = (DisplayOpeningAssemblyProperties) copyFromCurrentProps.Clone();
        clone.CurrentLoadChart = this.Properties.WoodWallOpeningProperties.CurrentLoadChart;
        return (IDisplayOpeningAssemblyProperties) clone;
      }
      return (IDisplayOpeningAssemblyProperties) null;
    }

    /// <summary>
    /// Builds display properties for entering a new opening, starting from the last input props and
    /// then applying the wall's settings.
    /// </summary>
    public IDisplayOpeningAssemblyProperties GetWallOpeningInputProperties(
      LastOpeningProps lastInputProps,
      RoughOpeningProperties props)
    {
      OpeningLibraryCollection openingLibraries = ((IPropertiesContainer<ICommonJobSettings>) this.ContainingJob).CreatePropertiesType<DisplayWallInputSettings>().Properties.GetFilteredOpeningLibraries((ILibrarySettingsContainer) this.ContainingJob);
      OpeningAssemblyProperties assemblyProperties = new OpeningAssemblyProperties(lastInputProps);
      // The wall's opening defaults are applied first. The backer material is set after that, so
      // it is read from the header properties those defaults produced.
      this.GetWallOpeningInputProperties(ref assemblyProperties);
      this.SetBackerMaterialFromWallProperties(ref assemblyProperties);
      // Trenching properties come from the wall through OpeningTrenchingProperties.New instead of
      // being shared with the wall object.
      assemblyProperties.TrenchingProps = OpeningTrenchingProperties.New(this.Properties.OpeningTrenchingProps);
      // Fills in the caller's rough props with the wall's production scheme only when none is set.
      // This changes the passed-in object.
      if (props.MemberProductionScheme == null)
        props.MemberProductionScheme = this.Properties.MemberProductionScheme;
      return (IDisplayOpeningAssemblyProperties) new DisplayOpeningAssemblyProperties(assemblyProperties, props, this.Thickness, false, false, false, false, this.GetWallElevViewTransformer(), openingLibraries, this.ContainingJob.EngineeringSetup.BuildingCode, this.Properties.MemberProductionScheme)
      {
        CurrentLoadChart = this.Properties.WoodWallOpeningProperties.CurrentLoadChart,
        DisplayedRoughProps = {
          ShowAdjustLocationForBrickwork = (this.AutoBrickwork != null)
        }
      };
    }

    /// <summary>
    /// Works like the overload above but starts from existing opening properties. It returns null
    /// unless they are the concrete OpeningAssemblyProperties type.
    /// </summary>
    public override IDisplayOpeningAssemblyProperties GetWallOpeningInputProperties(
      IOpeningAssemblyProperties openingAssemblyProps,
      RoughOpeningProperties roughProps,
      bool resetOpeningPropsFromWallProps)
    {
      if (!(openingAssemblyProps is OpeningAssemblyProperties))
        return (IDisplayOpeningAssemblyProperties) null;
      OpeningLibraryCollection openingLibraries = ((IPropertiesContainer<ICommonJobSettings>) this.ContainingJob).CreatePropertiesType<DisplayWallInputSettings>().Properties.GetFilteredOpeningLibraries((ILibrarySettingsContainer) this.ContainingJob);
      OpeningAssemblyProperties assemblyProperties = new OpeningAssemblyProperties(openingAssemblyProps as OpeningAssemblyProperties);
      // Wall opening defaults are applied only on request. The backer material, trenching and side
      // blocking below are always taken from the wall.
      if (resetOpeningPropsFromWallProps)
        this.GetWallOpeningInputProperties(ref assemblyProperties);
      this.SetBackerMaterialFromWallProperties(ref assemblyProperties);
      assemblyProperties.TrenchingProps = OpeningTrenchingProperties.New(this.Properties.OpeningTrenchingProps);
      assemblyProperties.SideBlockingProperties = Daldaren.Shared.DisplayProperties.Wall.Blocking.OpeningSideBlockingProperties.New(this.Properties.OpeningBlockingProps.SideBlockingProperties);
      if (roughProps.MemberProductionScheme == null)
        roughProps.MemberProductionScheme = this.Properties.MemberProductionScheme;
      return (IDisplayOpeningAssemblyProperties) new DisplayOpeningAssemblyProperties(assemblyProperties, roughProps, this.Thickness, false, false, false, false, this.GetWallElevViewTransformer(), openingLibraries, this.ContainingJob.EngineeringSetup.BuildingCode, this.Properties.MemberProductionScheme)
      {
        CurrentLoadChart = this.Properties.WoodWallOpeningProperties.CurrentLoadChart,
        DisplayedRoughProps = {
          ShowAdjustLocationForBrickwork = (this.AutoBrickwork != null)
        }
      };
    }

    /// <summary>
    /// For each header style that is a HeaderStyleMemberProperties with a Fixed material method and
    /// a Backer member type, sets a new material selection from the wall header backer material.
    /// All other header styles keep their material.
    /// </summary>
    private void SetBackerMaterialFromWallProperties(ref OpeningAssemblyProperties openingProps)
    {
      for (int index = 0; index < openingProps.HeaderStyleProps.Count; ++index)
      {
        if (openingProps.HeaderStyleProps[index] is HeaderStyleMemberProperties headerStyleProps && headerStyleProps.MaterialMethod == HeaderStyleMemberMaterialMethod.Fixed && headerStyleProps.HeaderMemberType == MemberType.Backer)
          headerStyleProps.Material = (NonDesignMaterialSelection) NonDesignMaterialSelection.NewInstance(openingProps.WallHeaderProperties.WallHeaderBackerMaterial);
      }
    }
  }
}
