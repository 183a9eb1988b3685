/*
 * Lets a report order structural members by a configured ranking of eight localized categories:
 * joist, beam, block, closure, ledger, header, post and other. GetObjectName reads each member's
 * MemberProblemType and folds it into one category label. SelectableItems lists the same eight
 * labels for configuration. ListSorter wraps the configured label order in a comparer that ranks
 * listed labels by position and puts unlisted ones after them. The labels come from the same
 * string IDs in both places, so they compare equal by name.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities.Comparers;
using Daldaren.ServiceInterfaces;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Sorters
{
  public class MemberTypeSorter : BaseListSorter
  {
    #region Member Variables
    /// <summary>
    /// Static, so it can be passed to the base constructor, where instance fields cannot be read;
    /// it is also returned as ConfigurationName.
    /// </summary>
    private static string filterName = ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_MemberType_Name);
    #endregion

    #region Constructors
    public MemberTypeSorter() : 
      base(new Guid("31D15F7D-DF20-4BB7-882D-BFFB2F551998"),filterName,LormeNix.Reporting.ReportEngine.DataContext.DataContextType.Member)
    {
    }
    #endregion

    #region Protected Properties
    private List<ViewableObject> selectableItems;
    protected override List<ViewableObject> SelectableItems
    {
      get
      {
        // Filled on first read with all eight labels; afterwards the count is eight, so the list
        // is not rebuilt. Insertion order here is the order of the returned list.
        if (selectableItems == null || selectableItems.Count == 0)
        {
          this.selectableItems = new List<ViewableObject>();
          this.selectableItems.Add(new ViewableObject(joistType, Guid.Empty, null));
          this.selectableItems.Add(new ViewableObject(beamType, Guid.Empty, null));
          this.selectableItems.Add(new ViewableObject(blockType, Guid.Empty, null));
          this.selectableItems.Add(new ViewableObject(closureType, Guid.Empty, null));
          this.selectableItems.Add(new ViewableObject(ledgerType, Guid.Empty, null));
          this.selectableItems.Add(new ViewableObject(headerType, Guid.Empty, null));
          this.selectableItems.Add(new ViewableObject(postType, Guid.Empty, null));
          this.selectableItems.Add(new ViewableObject(otherType, Guid.Empty, null));
        }
        return selectableItems;
      }
    }
    protected override string ConfigurationName
    {
      get
      {
        return filterName;
      }
    }
    #endregion

    #region Protected Methods
    protected override IComparer<ViewableObject> ListSorter(List<string> configuredList)
    {
      return new MemberTypeViewableObjectSorter(configuredList);
    }
    /// <summary>
    /// Any object that is not IMemberReportable yields an empty string; for reportable members
    /// every problem type, listed or not, ends in one of the eight labels.
    /// </summary>
    protected override string GetObjectName(object applicationData)
    {
      string result = string.Empty;
      if(applicationData is IMemberReportable)
      {
        // The is check above guarantees this as cast is not null.
        Daldaren.Engineering.MemberProblemType problemType = (applicationData as IMemberReportable).MemberProblemType;
        switch (problemType)
        {
          // Joist web problem types count as joists.
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeJoistNomiWeb:
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeWebs:
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeLatWeb:
            result = joistType;
            break;

          // Solid chord, stacked, multi and layup types count as beams.
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeSolidChord:
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeStacked:
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeMulti:
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeLayupLots:
            result = beamType;
            break;

          case Daldaren.Engineering.MemberProblemType.Header:
            result = headerType;
            break;

          // Chords, cantilever and end vertical types count as closures.
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeChords:
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeCantilever:
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeEndVertical:
            result = closureType;
            break;

          // Post and over-ply types count as posts.
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypePost:
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeOverPly:
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypePostOverPly:
            result = postType;
            break;

          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeBearing:
            result = otherType;
            break;

          // ToWalker, Ledger and FrontLedger fall into the block category, not the ledger one;
          // only WallerLedger below maps to ledgerType.
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeToWalker:
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeLedger:
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeFrontLedger:
            result = blockType;
            break;

          // From here down to Drag every case gives other, the same result the default branch
          // would give.
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeBlockFraming:
            result = otherType;
            break;

          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeHangers:
            result = otherType;
            break;
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeBlockFramingCommon:
            result = otherType;
            break;
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeBlockFramingSkippy:
            result = otherType;
            break;
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeBlockFramingDiag:
            result = otherType;
            break;
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeFramingMember:
            result = otherType;
            break;
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeNoneBlocking:
            result = otherType;
            break;
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeNoneCutout:
            result = otherType;
            break;
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeNoneStrongback:
            result = otherType;
            break;
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeNoneFraming:
            result = otherType;
            break;
          // NoneLatWeb counts as other, while LatWeb above counts as joist.
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeNoneLatWeb:
            result = otherType;
            break;
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeNoneFix:
            result = otherType;
            break;
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeBandBoard:
            result = otherType;
            break;
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeBlockFramingMethod2:
            result = otherType;
            break;
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeDrag:
            result = otherType;
            break;
          // The only problem type mapped to the ledger label.
          case Daldaren.Engineering.MemberProblemType.MemberProblemTypeWallerLedger:
            result = ledgerType;
            break;
          // Any problem type not named above counts as other.
          default:
            result = otherType;
            break;
        }
      }
      return result;
    }
    #endregion

    #region Member Variables
    /// <summary>
    /// Instance fields set before the constructor body runs; each label is read once per instance,
    /// so SelectableItems and GetObjectName use identical strings.
    /// </summary>
    private readonly string joistType = ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_MemberType_JoistType);
    private readonly string beamType = ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_MemberType_BeamType);
    private readonly string blockType = ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_MemberType_BlockType);
    private readonly string closureType = ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_MemberType_ClosureType);
    private readonly string ledgerType = ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_MemberType_LedgerType);
    private readonly string headerType = ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_MemberType_HeaderType);
    private readonly string postType = ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_MemberType_PostType);
    private readonly string otherType = ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_MemberType_OtherType);
    #endregion

    #region Classes
    private class MemberTypeViewableObjectSorter : IComparer<ViewableObject>
    {
      private readonly List<string> existingConfig;
      private MemberTypeViewableObjectSorter()
      {
      }
      public MemberTypeViewableObjectSorter(List<string> config)
      {
        existingConfig = config;
      }
      #region IComparer<ViewableObject> Members

      /// <summary>
      /// Example with config ["Post", "Joist"]: Joist vs Post gives 1.CompareTo(0) = 1, so posts
      /// come first. Beam, which is unlisted, vs Post gives 1. Beam vs Other, both unlisted, gives
      /// 0, so unlisted labels keep no order among themselves. Matching is exact string equality.
      /// </summary>
      public int Compare(ViewableObject x, ViewableObject y)
      {
        if (existingConfig.Contains(x.Name))
        {
          if (existingConfig.Contains(y.Name))
          {
            return existingConfig.IndexOf(x.Name).CompareTo(existingConfig.IndexOf(y.Name));
          }
          return -1;
        }
        else
        {
          if (existingConfig.Contains(y.Name))
            return 1;
          return 0;
        }

      }

      #endregion
    }
    #endregion
  }
}
