/*
 * Holds a set of truss lumber defaults in one of two shapes, or none: a list of
 * BusinessEntities.TrussLumberDefaults, or a sequence of TrussLumberDefaultHandle. The constructor
 * picks a private TrussLumberDefaultList subclass for the shape, and every public operation
 * delegates to it. FindScheme returns the first scheme whose truss types and member settings all
 * match the held defaults. CreateScheme fills a new named scheme from them. Update copies setting
 * values from a scheme into the held settings. Settings are paired by entity type member and by
 * the application category of their consider list, looked up in the dictionary passed to each
 * call.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.MaterialManagement.BusinessModel
{
  public class TrussLumberDefaultsWrapper
  {
    /// <summary>
    /// Works on the caller's own list of entity objects, not a copy, so Update changes those
    /// entities in place.
    /// </summary>
    private class V4TrussLumberDefaultList : TrussLumberDefaultList
    {
      #region Private Variables

      private readonly List<BusinessEntities.TrussLumberDefaults> _trussLumberDefaultList;

      #endregion Private Variables

      #region Constructors

      public V4TrussLumberDefaultList(List<BusinessEntities.TrussLumberDefaults> trussLumberDefaultList)
      {
        _trussLumberDefaultList = trussLumberDefaultList;
      }

      #endregion Constructors

      #region Properties

      public override int Count
      {
        get
        {
          return _trussLumberDefaultList.Count;
        }
      }

      public override IEnumerable<Guid> TrussTypeIds
      {
        get
        {
          return _trussLumberDefaultList.Select<BusinessEntities.TrussLumberDefaults, Guid>(t => t.TrussTypeId);
        }
      }

      #endregion Properties

      public override MaterialDefaultSchemeHandle FindScheme(IEnumerable<MaterialDefaultSchemeHandle> schemes, Dictionary<Guid, ConsiderGroupHandle> lookupConsiderLists)
      {
        // ToDictionary throws if two entries share a TrussTypeId, so truss type ids must be unique
        // in the held list.
        var lookupHeader = _trussLumberDefaultList.ToDictionary(d => d.TrussTypeId, d => d);
        var trussIdSet = new HashSet<Guid>(_trussLumberDefaultList.Select(t => t.TrussTypeId));

        foreach (var scheme in schemes)
        {
          // The scheme collection's own IsMatch acts as a first filter on truss type ids. Only
          // schemes that pass it are compared setting by setting.
          if (scheme.TrussLumberDefaultCollection.IsMatch(trussIdSet))
          {
            var result = true;

            // Every truss default in the scheme needs a counterpart here that matches. The first
            // failure abandons this scheme and moves on to the next.
            foreach (var trussDefaultSrc in scheme.TrussLumberDefaultCollection)
            {
              BusinessEntities.TrussLumberDefaults trussDefaultDst = null;

              if (lookupHeader.TryGetValue(trussDefaultSrc.TrussTypeID, out trussDefaultDst) == false)
              {
                result = false;
                break;
              }

              if (IsMatch(trussDefaultSrc, trussDefaultDst, lookupConsiderLists) == false)
              {
                result = false;
                break;
              }
            }

            if (result)
            {
              // The first qualifying scheme in enumeration order wins. Null is returned below when
              // none qualifies.
              return scheme;
            }
          }
        }

        return null;
      }

      private bool IsMatch(
        TrussLumberDefaultHandle td1,
        BusinessEntities.TrussLumberDefaults td2,
        Dictionary<Guid, ConsiderGroupHandle> lookupConsiderLists)
      {
        // A count mismatch rejects at once. Otherwise each source setting must find a paired
        // destination with equal values.
        if (td1.MemberLumberSettingCollection.Count != td2.MemberLumberSettings.Count)
        {
          return false;
        }

        foreach (var settingSrc in td1.MemberLumberSettingCollection)
        {
          var matchingSetting = FindDestinationSetting(td2, settingSrc, lookupConsiderLists);

          if (matchingSetting == null)
          {
            return false;
          }

          if (settingSrc.DefaultMaterialID != matchingSetting.DefaultMaterialsId)
          {
            return false;
          }

          if (settingSrc.ConsiderListID != matchingSetting.ConsiderListsId)
          {
            return false;
          }

          // The two OrientationOptionsEnum types are different, so they are compared by underlying
          // integer value.
          if ((int)settingSrc.Orientation != (int)matchingSetting.Orientation)
          {
            return false;
          }

          if (settingSrc.Fixity != matchingSetting.ImmutableFixity)
          {
            return false;
          }
        }

        return true;
      }

      public override void UpdateScheme(MaterialDefaultSchemeHandle customScheme, Dictionary<Guid, ConsiderGroupHandle> lookupConsiderLists)
      {
        foreach (var td in _trussLumberDefaultList)
        {
          // Each entity setting is converted through CreateMemberLumberSetting into a new handle
          // that is appended to the scheme.
          var trussDefaultHandle = new TrussLumberDefaultHandle(
          td.TrussTypeId,
          td.MemberLumberSettings.Select(s => CreateMemberLumberSetting(s)));
          customScheme.TrussLumberDefaultCollection.Add(trussDefaultHandle);
        }
      }

      public override void Update(TrussLumberDefaultHandle trussDefaultSrc, Dictionary<Guid, ConsiderGroupHandle> lookupConsiderLists)
      {
        // Only the first held entry with the source's truss type is updated. A source truss type
        // that is not held is ignored.
        var trussDefaultDst = _trussLumberDefaultList.FirstOrDefault(d => d.TrussTypeId == trussDefaultSrc.TrussTypeID);

        if (trussDefaultDst != null)
        {
          foreach (var settingSrc in trussDefaultSrc.MemberLumberSettingCollection)
          {
            var settingDst = FindDestinationSetting(trussDefaultDst, settingSrc, lookupConsiderLists);

            // Source settings with no paired destination are skipped; others get consider list,
            // material, fixity and orientation.
            if (settingDst != null)
            {
              settingDst.ConsiderListsId = settingSrc.ConsiderListID;

              // The referenced ConsiderList object is loaded from DataModel.Instance only when it
              // is null. An existing object is left in place after the id is set.
              if (settingDst.ConsiderList == null)
              {
                // The id is first resolved to a ConsiderGroupKey through the data handle, then the
                // cached entity is cast to IConsiderList.
                ConsiderGroupKey key = DataModel.Instance.DataHandle.FindConsiderGroupKey(settingDst.ConsiderListsId);
                settingDst.ConsiderList = (IConsiderList)DataModel.Instance.ConsiderListCache[key].Entity;
              }

              settingDst.DefaultMaterialsId = settingSrc.DefaultMaterialID;

              if (settingDst.DefaultMaterial == null)
              {
                settingDst.DefaultMaterial = DataModel.Instance.MaterialCache[settingDst.DefaultMaterialsId].Entity;
              }

              settingDst.ImmutableFixity = settingSrc.Fixity;
              // Converts between the two orientation enum types by underlying value.
              settingDst.Orientation = (LormeNix.MaterialManagement.BusinessEntities.OrientationOptionsEnum)settingSrc.Orientation;
            }
          }
        }
      }

      /// <summary>
      /// Pairs a source setting with a destination setting. The source's consider list must appear
      /// in lookupConsiderLists, or null is returned. The result is the first destination whose own
      /// consider list is also in the lookup, with the same entity type member and the same
      /// application category. For example, a source with member 3 and a list in category A pairs
      /// with a destination of member 3 whose list is in category A, even if the two consider list
      /// ids differ.
      /// </summary>
      private BusinessEntities.MemberLumberSetting FindDestinationSetting(
        BusinessEntities.TrussLumberDefaults trussDefaultDst,
        MemberLumberSettingHandle settingSrc,
        Dictionary<Guid, ConsiderGroupHandle> lookupConsiderLists)
      {
        ConsiderGroupHandle settingSrcList;

        var isValidSourceList = lookupConsiderLists.TryGetValue(settingSrc.ConsiderListID, out settingSrcList);

        if (isValidSourceList)
        {
          foreach (var settingDst in trussDefaultDst.MemberLumberSettings)
          {
            ConsiderGroupHandle settingDstList;

            var isValidDestList = lookupConsiderLists.TryGetValue(settingDst.ConsiderListsId, out settingDstList);

            if (isValidDestList
              && (settingSrc.EntityTypeMember == (int)settingDst.EntityTypeMember)
              && (settingSrcList.ApplicationCategoryID == settingDstList.ApplicationCategoryID))
            {
              return settingDst;
            }
          }
        }

        return null;
      }
    }

    /// <summary>
    /// Same matching and update logic as the entity-based list, applied to handles. ToList copies
    /// the sequence but not the handles, so Update mutates the caller's handle objects.
    /// </summary>
    private class V5TrussLumberDefaultList : TrussLumberDefaultList
    {
      #region Private Variables

      private readonly List<TrussLumberDefaultHandle> _trussLumberDefaultList;

      #endregion Private Variables

      #region Constructors

      public V5TrussLumberDefaultList(IEnumerable<TrussLumberDefaultHandle> trussLumberDefaultList)
      {
        _trussLumberDefaultList = trussLumberDefaultList.ToList();
      }

      #endregion Constructors

      public override int Count
      {
        get
        {
          return _trussLumberDefaultList.Count;
        }
      }

      public override IEnumerable<Guid> TrussTypeIds
      {
        get
        {
          return _trussLumberDefaultList.Select<TrussLumberDefaultHandle, Guid>(t => t.TrussTypeID);
        }
      }

      public override MaterialDefaultSchemeHandle FindScheme(IEnumerable<MaterialDefaultSchemeHandle> schemes, Dictionary<Guid, ConsiderGroupHandle> lookupConsiderLists)
      {
        var lookupHeader = _trussLumberDefaultList.ToDictionary(d => d.TrussTypeID, d => d);
        var trussIdSet = new HashSet<Guid>(_trussLumberDefaultList.Select(t => t.TrussTypeID));

        foreach (var scheme in schemes)
        {
          if (scheme.TrussLumberDefaultCollection.IsMatch(trussIdSet))
          {
            var result = true;

            foreach (var trussDefaultSrc in scheme.TrussLumberDefaultCollection)
            {
              TrussLumberDefaultHandle trussDefaultDst = null;

              if (lookupHeader.TryGetValue(trussDefaultSrc.TrussTypeID, out trussDefaultDst) == false)
              {
                result = false;
                break;
              }

              if (IsMatch(trussDefaultSrc, trussDefaultDst, lookupConsiderLists) == false)
              {
                result = false;
                break;
              }
            }

            if (result)
            {
              return scheme;
            }
          }
        }

        return null;
      }

      private bool IsMatch(
        TrussLumberDefaultHandle td1,
        TrussLumberDefaultHandle td2,
        Dictionary<Guid, ConsiderGroupHandle> lookupConsiderLists)
      {
        if (td1.MemberLumberSettingCollection.Count != td2.MemberLumberSettingCollection.Count)
        {
          return false;
        }

        foreach (var settingSrc in td1.MemberLumberSettingCollection)
        {
          var matchingSetting = FindDestinationSetting(td2, settingSrc, lookupConsiderLists);

          if (matchingSetting == null)
          {
            return false;
          }

          // Field-by-field equality is left to the handle's Same method.
          if (settingSrc.Same(matchingSetting) == false)
          {
            return false;
          }
        }

        return true;
      }

      public override void UpdateScheme(MaterialDefaultSchemeHandle customScheme, Dictionary<Guid, ConsiderGroupHandle> lookupConsiderLists)
      {
        // Appends one new handle per held handle, each constructed from it.
        customScheme.TrussLumberDefaultCollection.AddRange(_trussLumberDefaultList.Select(d=> new TrussLumberDefaultHandle(d)));
      }

      public override void Update(TrussLumberDefaultHandle trussDefaultSrc,
        Dictionary<Guid, ConsiderGroupHandle> lookupConsiderLists)
      {
        var trussDefaultDst = _trussLumberDefaultList
        .FirstOrDefault(d => d.TrussTypeID == trussDefaultSrc.TrussTypeID);

        if (trussDefaultDst != null)
        {
          foreach (var settingSrc in trussDefaultSrc.MemberLumberSettingCollection)
          {
            var settingDst = FindDestinationSetting(trussDefaultDst, settingSrc, lookupConsiderLists);

            if (settingDst != null)
            {
              // Only the ids and values are copied here; no entity references need loading.
              settingDst.ConsiderListID = settingSrc.ConsiderListID;
              settingDst.DefaultMaterialID = settingSrc.DefaultMaterialID;
              settingDst.Fixity = settingSrc.Fixity;
              settingDst.Orientation = settingSrc.Orientation;
            }
          }
        }
      }

      private MemberLumberSettingHandle FindDestinationSetting(
        TrussLumberDefaultHandle trussDefaultDst,
        MemberLumberSettingHandle settingSrc,
        Dictionary<Guid, ConsiderGroupHandle> lookupConsiderLists)
      {
        ConsiderGroupHandle settingSrcList;

        var isValidSourceList = lookupConsiderLists.TryGetValue(settingSrc.ConsiderListID, out settingSrcList);

        if (isValidSourceList)
        {
          foreach (var settingDst in trussDefaultDst.MemberLumberSettingCollection)
          {
            ConsiderGroupHandle settingDstList;

            var isValidDestList = lookupConsiderLists.TryGetValue(settingDst.ConsiderListID, out settingDstList);

            if (isValidDestList
              && (settingSrc.EntityTypeMember == settingDst.EntityTypeMember)
              && (settingSrcList.ApplicationCategoryID == settingDstList.ApplicationCategoryID))
            {
              return settingDst;
            }
          }
        }

        return null;
      }
    }

    /// <summary>
    /// Common contract for the three shapes. Count backs the wrapper's IsEmpty, and TrussTypeIds is
    /// exposed directly.
    /// </summary>
    private abstract class TrussLumberDefaultList
    {
      #region Constructors

      protected TrussLumberDefaultList() { }

      #endregion Constructors

      #region Public Methods

      public abstract MaterialDefaultSchemeHandle FindScheme(IEnumerable<MaterialDefaultSchemeHandle> schemes, Dictionary<Guid, ConsiderGroupHandle> lookupConsiderLists);

      public abstract void UpdateScheme(MaterialDefaultSchemeHandle customScheme, Dictionary<Guid, ConsiderGroupHandle> lookupConsiderLists);

      public abstract void Update(TrussLumberDefaultHandle trussDefaultSrc,
        Dictionary<Guid, ConsiderGroupHandle> lookupConsiderLists);

      #endregion Public Methods

      #region Properties

      public abstract int Count { get; }

      public abstract IEnumerable<Guid> TrussTypeIds { get; }

      #endregion Properties
    }

    /// <summary>
    /// Used by the parameterless constructor: FindScheme finds nothing, the update methods do
    /// nothing, and Count is 0.
    /// </summary>
    private class EmptyTrussLumberDefaultList : TrussLumberDefaultList
    {
      #region Public Methods

      public EmptyTrussLumberDefaultList()
      {
      }

      public override MaterialDefaultSchemeHandle FindScheme(IEnumerable<MaterialDefaultSchemeHandle> schemes, Dictionary<Guid, ConsiderGroupHandle> lookupConsiderLists)
      {
        return null;
      }

      public override void UpdateScheme(MaterialDefaultSchemeHandle customScheme, Dictionary<Guid, ConsiderGroupHandle> lookupConsiderLists)
      {
      }

      public override void Update(TrussLumberDefaultHandle trussDefaultSrc,
        Dictionary<Guid, ConsiderGroupHandle> lookupConsiderLists)
      {
      }

      #endregion Public Methods

      #region Properties

      public override int Count
      {
        get
        {
          return 0;
        }
      }

      public override IEnumerable<Guid> TrussTypeIds
      {
        get
        {
          return Enumerable.Empty<Guid>();
        }
      }

      #endregion Properties
    }

    #region Private Variables

    private readonly TrussLumberDefaultList _trussLumberDefaultList;

    /// <summary>
    /// Starts as an empty dictionary and is replaced by the caller's dictionary only in the
    /// handle-based constructor. The matching methods use the dictionary passed to each call
    /// instead.
    /// </summary>
    private readonly Dictionary<Guid, ConsiderGroupHandle> _considerListsStructureJob = new Dictionary<Guid, ConsiderGroupHandle>();

    #endregion Private Variables

    #region Constructors

    public TrussLumberDefaultsWrapper()
    {
      _trussLumberDefaultList = new EmptyTrussLumberDefaultList();
    }

    public TrussLumberDefaultsWrapper(List<BusinessEntities.TrussLumberDefaults> trussLumberDefaultList)
    {
      _trussLumberDefaultList = new V4TrussLumberDefaultList(trussLumberDefaultList);
    }

    public TrussLumberDefaultsWrapper(IEnumerable<TrussLumberDefaultHandle> trussLumberDefaultList, Dictionary<Guid, ConsiderGroupHandle> considerLists)
    {
      _considerListsStructureJob = considerLists;
      _trussLumberDefaultList = new V5TrussLumberDefaultList(trussLumberDefaultList);
    }

    #endregion Constructors

    #region Properties

    public IEnumerable<Guid> TrussTypeIds
    {
      get { return _trussLumberDefaultList.TrussTypeIds; }
    }

    public bool IsEmpty
    {
      // True for the parameterless constructor and also for either shape built from an empty list.
      get { return (_trussLumberDefaultList.Count == 0); }
    }

    public Dictionary<Guid, ConsiderGroupHandle> ConsiderListsStructureJob { get { return _considerListsStructureJob; } }

    #endregion Properties
    public MaterialDefaultSchemeHandle FindScheme(IEnumerable<MaterialDefaultSchemeHandle> schemes,
      Dictionary<Guid, ConsiderGroupHandle> lookupConsiderLists)
    {
      return _trussLumberDefaultList.FindScheme(schemes, lookupConsiderLists);
    }

    public MaterialDefaultSchemeHandle CreateScheme(String name, Dictionary<Guid, ConsiderGroupHandle> lookupConsiderLists)
    {
      var customScheme = new MaterialDefaultSchemeHandle();
      customScheme.Name = name;
      // The scheme is named before the held defaults are added to it.
      _trussLumberDefaultList.UpdateScheme(customScheme, lookupConsiderLists);
      return customScheme;
    }

    public void Update(MaterialDefaultSchemeHandle srcScheme, Dictionary<Guid, ConsiderGroupHandle> lookupConsiderLists)
    {
      // Source truss defaults are applied in order, so two entries with the same truss type leave
      // the later one's values on any setting both update.
      foreach (var trussDefaultSrc in srcScheme.TrussLumberDefaultCollection)
      {
        _trussLumberDefaultList.Update(trussDefaultSrc, lookupConsiderLists);
      }
    }

    #region Static
    /// <summary>
    /// Converts an entity setting to a handle. Orientation is cast by underlying value and entity
    /// type member by int, and null input gives null.
    /// </summary>
    public static MemberLumberSettingHandle CreateMemberLumberSetting(BusinessEntities.MemberLumberSetting v4)
    {
      if (v4 == null)
      {
        return null;
      }
      return new MemberLumberSettingHandle(v4.ImmutableFixity, v4.ConsiderListsId, v4.DefaultMaterialsId, (LormeNix.Materials.Common.Truss.Fixity.OrientationOptionsEnum)v4.Orientation, (int)v4.EntityTypeMember);
    }
    #endregion Static
  }
}
