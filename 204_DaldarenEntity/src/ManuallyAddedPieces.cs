/*
 * A wood wall component entity that holds the wall members a user placed by hand; both normal
 * constructors mark it user-modified. When a wall breaks, members lying wholly past the source
 * wall's length move to the destination wall's component, which is created if needed, and are
 * shifted back by that length. When walls merge, each CommonWallMember is removed here and a
 * transformed copy is added to the destination's component. Option state records the center lines
 * of the held members, while ApplyStateModifications does nothing with a state.
 * ManuallyAddedOptionState is the matching state container, with a single modification key.
 */
using System;
using System.Collections.Generic;

using Daldaren;
using Daldaren.DisplayProperties;
using Daldaren.FabricatedItems;
using Daldaren.FabricatedItems.Interfaces;
using Daldaren.FramingModel.Interfaces;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ModeledWalls.Interfaces;
using Daldaren.PropertiesWoodWall;
using Daldaren.Serialization;
using Daldaren.Settings;
using Daldaren.Shared;
using Daldaren.Woodwall.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceManager;
using Daldaren.Materials;

namespace Daldaren.Entity
{
	[Serializable]
  public class ManuallyAddedPieces : WoodWallComponentEntity, IDistributableOnWoodWallBreak, IDistributableOnWoodWallMerge, IOptionModify
  {
    #region Constructors

    public ManuallyAddedPieces ()
      : base ()
    {
      // Both the default and copy constructors set UserModified.
      UserModified = true;
    }

    protected ManuallyAddedPieces(ManuallyAddedPieces piecesToCopy)
      : base(piecesToCopy)
    {
      UserModified = true;
    }

    #endregion

    #region Public Properties

    public override string EntityName
    {
      get { return "Manually Added Pieces"; }
    }

    public override string EntityTypeName
    {
      get { return "Manually Added Pieces"; }
    }

    #endregion


    #region Serialization Constructor

    /// <summary>
    /// Unlike the other constructors, this one does not set UserModified itself; the field values
    /// come from SerializeHelper.DataIn.
    /// </summary>
    private ManuallyAddedPieces(
       System.Runtime.Serialization.SerializationInfo info,
       System.Runtime.Serialization.StreamingContext context)
    {
      SerializeHelper.DataIn(this, info, context);
    }

    #endregion

    #region Optionable Entity Methods
    //generic methods that are common to (almost all) wood wall entities
    #region Entity Properties
    public override WoodWallComponent ComponentTypeName
    {
      get { return WoodWallComponent.ManuallyAddedPieces; }
    }

    public override int SortValue
    {
      get { return 2050; }
    }

    public override bool CanBeBroken
    {
      get { return true; }
    }

    public override bool CanBeAutoBroken
    {
      get { return true; }
    }
    #endregion
    #region Entity Methods

    public override void UpdateForWallStartChange(float extendLength)
    {
      // Moving the wall start shifts every held piece by the same extension length.
      Shift(extendLength);
    }

    public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
    {
    }

    protected override Mask GetMemberSwitchMask(bool loadBearing, bool fieldFramed)
    {
      return DrawingMaskCache.ManuallyAddedPieces(loadBearing, fieldFramed);
    }

    #region Optionable
    string _changedInOption;
    Daldaren.ServiceInterfaces.Options.OptionChangeType _changeTypeInOption;

    public string ChangedInOption
    {
      get { return _changedInOption; }
      set { _changedInOption = value; }
    }

    public Daldaren.ServiceInterfaces.Options.OptionChangeType ChangeTypeInOption
    {
      get { return _changeTypeInOption; }
      set { _changeTypeInOption = value; }
    }

    public override bool Optionable
    {
      get { return true; }
    }

    /// <summary>
    /// Collects the center line of each IWallMember the filter returns from this component's
    /// entities.
    /// </summary>
    public IOptionModifyState GetEntityState()
    {
      ManuallyAddedOptionState retState = new ManuallyAddedOptionState(this);
      List<LineEq> lines = new List<LineEq>();
      foreach (IWallMember member in EntityEnumerableUtilities.Filter<IWallMember>(this.Entities, false))
      {
        lines.Add(member.CenterLine);
      }
      // An empty component yields a state with no data entries rather than an entry holding an
      // empty list.
      if (lines.Count > 0)
        retState.Add(new OptionModifyData<List<LineEq>>((int)ManuallyAddedOptionState.ModificationID.MemberLines, lines));
      return retState;
    }

    public void ApplyStateModifications(IOptionModifyState newState)
    {
    }
    #endregion

    #endregion

    #region Other Interface Implementations

    public override IEntity CreateCopy()
    {
      return new ManuallyAddedPieces(this);
    }

    #region IDistributableOnWoodWallBreak Implementation

    public bool DistributeOnWoodWallBreak(
      IWoodWall source,
      IWoodWall destination,
      WallBreakData breakData)
    {
      // The source wall's reference length is the split point. A member is moved only when both
      // its start and end X lie past it: with a length of 120, a member from 130 to 150 moves and
      // becomes 10 to 30, while one from 110 to 130 stays.
      float sourceWallLength = source.RefSegment.Length ();
      foreach (IWoodWallMember member in EntityEnumerableUtilities.GetAllEntitiesOfType (Entities, typeof (IWoodWallMember), false))
      {
        if (member.End.X > sourceWallLength && member.Start.X > sourceWallLength)
        {
          // The destination component is looked up for each member and is created only when the
          // first member needs to move.
          ManuallyAddedPieces newComponent = destination.ManuallyAddedPiecesComponent;
          if (newComponent == null)
            newComponent = destination.CreateManuallyAddedPiecesComponent();
          // The member is detached here before it is added to the destination, so it belongs to
          // only one component, and it is shifted into the destination wall's coordinates
          // afterward.
          RemoveEntity (member);
          newComponent.AddEntity (member);
          member.ShiftHorizontally (-sourceWallLength);
        }
      }
      // Reports success whether or not any member moved.
      return true;
    }


    #endregion

    #region IDistributableOnWoodWallMerge Implementation

    public override bool DistributeOnWoodWallMerge(
      IWoodWall destination,
      IWoodWall source,
      WallMergeData mergeData,
      bool reversed)
    {
      // The destination component is created up front, even when there are no members to move.
      ManuallyAddedPieces newComponent = destination.ManuallyAddedPiecesComponent;
      if (newComponent == null)
          newComponent = destination.CreateManuallyAddedPiecesComponent();
      foreach (CommonWallMember member in EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(CommonWallMember), false))
      {
        RemoveEntity(member);
        // The destination receives a copy, while the original is removed from this component.
        CommonWallMember clonedEntity = member.CreateCopy() as CommonWallMember;
        newComponent.AddEntity(clonedEntity);
        // The copy is placed using the merge offset and is flipped when the merge is reversed.
        clonedEntity.HorizontalTransform(mergeData.offsetAdjustment, reversed);
      }
      return true;
    }
    #endregion

    #endregion
    #endregion

    #region Edit Mode-related
    #region IWallPlanViewEditComponent Members

    public override bool Cut()
    {
      // Reports success without removing or changing any members.
      return true;
    }

    public override IModify Copy()
    {
      // Does the same as CreateCopy: a new component built by the copy constructor.
      return new ManuallyAddedPieces(this);
    }

    #endregion

    #endregion
  }

  /// <summary>
  /// Option-modify state for ManuallyAddedPieces, keyed by ModificationID values cast to int and
  /// persisted through SerializeHelper.
  /// </summary>
  [Serializable]
  public class ManuallyAddedOptionState : OptionModifyState, Daldaren.Interfaces.IPersist
  {
    #region option modifications documentation
    //although this structure accomodates modifications for multiple data items, there is still a one-to-one relationship between option types
    //and entities - that is to say, this class doesn't do anything that OptionModifyState couldn't do by itself. the advantage is implicit
    //documentation
    #endregion
    #region option modification enumeration
    //information to record:
    //free-floating members
    public enum ModificationID
    {
      /// <summary>
      /// The key under which GetEntityState stores the list of member center lines.
      /// </summary>
      MemberLines
    };
    #endregion

    #region Constructors
    /// <summary>
    /// Has no owning entity; kept for use by derived types.
    /// </summary>
    protected ManuallyAddedOptionState() : base() {}

    public ManuallyAddedOptionState(IOptionModify entity) : base(entity)
    {
    }
    #endregion

    #region Serialization Section


    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
    public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        // Writes fields with SerializeHelper.DataOut; the protected serialization constructor
        // reads them back with DataIn.
        SerializeHelper.DataOut(this, info, context);
    }

    protected ManuallyAddedOptionState(
       System.Runtime.Serialization.SerializationInfo info,
       System.Runtime.Serialization.StreamingContext context)
    {
      SerializeHelper.DataIn(this, info, context);
    }
    #endregion
  }
}
