namespace Daldaren.Entity
{
	using System;
	using Daldaren.ServiceInterfaces;
	using Daldaren.Shared;
	using Daldaren.Shared.DisplayProperties;
	using Daldaren.Serialization;
	using Daldaren.Materials;
	using Daldaren.Member;
	using Daldaren.LocalizedStrings;
	using System.Collections.Generic;
	using Daldaren.Woodwall.Utilities;
	using System.Runtime.Serialization;
	using Daldaren.Geometry;
	using EntityWoodWall.MetalTiePlates;

    /// <summary>
    /// Contains logic for determining the possible locations of Metal Tie Plates to the frame members
    /// </summary>
    [Serializable]
    public class MetalTiePlateComponent : WoodWallComponentEntity, IMetalTiePlateComponent
    {
        #region Properites and Fields

        /// <summary>
        /// Stays null until the getter first reads it, and a deserialized instance that lacks it
        /// also gets a default there.
        /// </summary>
        private MetalTiePlateProperties _metalTiePlateProps;
        private bool systemGenerated;
        /// <summary>
        /// The properties that define the look and behavior of Metal Tie Plates
        /// </summary>
        public MetalTiePlateProperties MetalTiePlateProps
        {
		    get 
		    {
                // Lazily creating default properties counts as a change to the job, so the job is
                // told only when this component belongs to one.
                if (_metalTiePlateProps == null)
                {
                    _metalTiePlateProps = new MetalTiePlateProperties();
                    if (ContainedInJob)
                        EntityChanged(this, EntityChangeType.Properties);
                }
                return _metalTiePlateProps;
		    }
            set { _metalTiePlateProps = value; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Initialize the metal tie plate component
        /// </summary>
        public MetalTiePlateComponent()
        {
            // A parameterless construction is treated as user-placed, not system generated.
            systemGenerated = false;
        }

        /// <summary>
        /// Initialize the metal tie plate component
        /// </summary>
        /// <param name="isSystemGenerated"></param>
        public MetalTiePlateComponent(bool isSystemGenerated)
        {
            systemGenerated = isSystemGenerated;
        }

        /// <summary>
        /// Copy constructor for use with CreateCopy()
        /// </summary>
        /// <param name="source"></param>
        protected MetalTiePlateComponent(MetalTiePlateComponent source)
            : base(source)
        {
            // The copy keeps the system-generated flag and plate properties of its source; the
            // base copy handles the rest.
            systemGenerated = source.SystemGenerated;
            _metalTiePlateProps = source._metalTiePlateProps;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates/added appropriate Metal Tie Plates to the passed parent member depending on the properties passed in
        /// </summary>
        /// <param name="component"></param>
        /// <param name="location"></param>
        /// <param name="parentMember"></param>
        /// <param name="parentRow"></param>
        /// <param name="inputProperties"></param>
        /// <param name="attachmentProps"></param>
        public static void AddMetalTiePlatesToMember(MetalTiePlateComponent component, FPoint location, IWoodWallMember parentMember, PlateRow parentRow, MetalTiePlateInputProperties inputProperties, PlateAttachmentProperties attachmentProps)
        {
            // Nothing is added when the attachment faces are None, since such a plate would be
            // deleted by the interference pass anyway.
            if (component == null || parentMember == null || attachmentProps.Application == PlateFaceApplication.None)
                return;

            // The list always has exactly one plate, built from the input and attachment
            // properties together.
            IList<IMetalTiePlateMember> metalTiePlatesForMember = component.GetMetalTiePlatesForMember(location, parentMember, parentRow, inputProperties, attachmentProps);

            foreach (IMetalTiePlateMember item in metalTiePlatesForMember)
            {
                component.AddEntity(item);
            }

            // Runs after every add so a new plate whose faces are all blocked by a header is
            // removed at once.
            component.FindAndFixHeaderInterference();
        }

        /// <summary>
        /// adds metal tieplates to a specific plate type(top or bottom)
        /// </summary>
        /// <param name="component"></param>
        /// <param name="members"></param>
        /// <param name="location"></param>
        /// <param name="inputProperties"></param>
        public static void AddMetalTiePlateToPlate(MemberType plateType, MetalTiePlateComponent component, EntityCollection members, FPoint location, MetalTiePlateInputProperties inputProperties)
        {
            // At most one member gets plates: the loop stops after the first match.
            foreach (IWoodWallMember item in members)
            {
                // Outside plan input mode the type check is skipped and the first member in the
                // collection is used whatever its type, even null.
                if ((item != null && plateType == item.Type) || !inputProperties.IsPlanInputMode)
                {
                    // The attachment properties are chosen by the requested plate type, not by the
                    // type of the member found.
                    AddMetalTiePlatesToMember(component, location, item, item.Parent as PlateRow, inputProperties, inputProperties.GetPlateAttachmentProperties(plateType));
                    break;
                }
            }
        }

        /// <summary>
        /// Gets a list of Metal Tie Plates that should be added to the member
        /// </summary>
        /// <param name="location"></param>
        /// <param name="parentMember"></param>
        /// <param name="parentRow"></param>
        /// <param name="inputProperties"></param>
        /// <param name="attachmentProps"></param>
        /// <returns></returns>
        public IList<IMetalTiePlateMember> GetMetalTiePlatesForMember(FPoint location, IWoodWallMember parentMember, PlateRow parentRow, MetalTiePlateInputProperties inputProperties, PlateAttachmentProperties attachmentProps)
        {
            List<IMetalTiePlateMember> returnVals = new List<IMetalTiePlateMember>();
            MetalTiePlateProperties props = new MetalTiePlateProperties(inputProperties, attachmentProps);
            returnVals.Add(MetalTiePlateFactory.NewMember(location, parentMember, parentRow, props, this));

            return returnVals;
        }

        /// <summary>
        /// Finds any orphaned metal tie plates and adopts them accordingly
        /// </summary>
        public void AdoptOrphanedMetalTiePlates()
        {
            // A plate with no parent member is re-attached by position; a plate whose parent has
            // left its wall is handed to FindParentMember.
            foreach (MetalTiePlateMember mtp in Entities.Filter<MetalTiePlateMember>(false))
            {
                if (mtp.ParentMember == null)
                {
                    // Assumes every orphaned plate still has a parent row; the first row member
                    // whose plan polygon holds the plate location wins.
                    foreach (IWoodWallMember curMember in mtp.ParentRow.Entities.Filter<IWoodWallMember>(true))
                    {
                        if (PolygonN.IsPointInside(mtp.Location, curMember.LocalPlanPolygon.Points))
                        {
                            mtp.ParentMember = curMember;
                            // The job is told of the new parent member so its geometry is
                            // refreshed.
                            mtp.ParentWall.ContainingJob.EntityChanged(mtp.ParentMember, EntityChangeType.Geometry);
                            break;
                        }
                    }
                }
                else if (mtp.ParentMember.ParentWall == null)
                {
                    FindParentMember(mtp);
                }
            }
        }

        /// <summary>
        /// Looks for the correct member to assign
        /// </summary>
        /// <param name="mtp"></param>
        void FindParentMember(MetalTiePlateMember mtp)
        {
            IWoodWallMember parmem = mtp.ParentMember;
            // Unreachable from AdoptOrphanedMetalTiePlates, which calls this only when the
            // parent's wall is null.
            if (parmem.ParentWall != null)
            {
                // A plate outside its parent's outline is moved onto the closest side of that
                // outline.
                if (!PolygonN.IsPointInside(mtp.Location, parmem.LocalPlanPolygon.Points))
                {
                    int sideNum;
                    parmem.LocalPlanPolygon.ClosestSideToPoint(mtp.Location, out sideNum);
                    LineSeg side = parmem.LocalPlanPolygon.Side(sideNum);
                    bool rconstrain = false;
                    // The constrain flag starts false here but true in the branch below; the point
                    // is moved only when ConstrainPoint reports true.
                    FPoint rref = side.ConstrainPoint(mtp.Location, ref rconstrain);
                    if (rconstrain)
                    {
                        mtp.Location = rref;
                    }
                }
            }
            else if (mtp.ParentWall != null)
            {
                // search for an appropriate member to assign
                float minDist = float.MaxValue;
                WoodWallMember foundMem = null;
                // Only members of the same type as the old parent qualify, and only single chords,
                // double chords, webs and top plates are matched; other types leave the plate
                // unchanged.
                foreach (IWoodWallMember possibleMem in mtp.ParentRow.Entities.Filter<IWoodWallMember>(true))
                {
                    if (parmem.Type == MemberType.SingleChord && possibleMem.Type == MemberType.SingleChord)
                    {
                        // Squared distance to the member's center midpoint, compared with itself,
                        // so no square root is needed.
                        if (mtp.Location.DistanceSq(possibleMem.CenterSegment.MidPoint) < minDist)
                        {
                            foundMem = possibleMem as WoodWallMember;
                            minDist = mtp.Location.DistanceSq(possibleMem.CenterSegment.MidPoint);
                        }
                    }
                    else if (parmem.Type == MemberType.DoubleChord && possibleMem.Type == MemberType.DoubleChord)
                    {
                        if (mtp.Location.DistanceSq(possibleMem.CenterSegment.MidPoint) < minDist)
                        {
                            foundMem = possibleMem as WoodWallMember;
                            minDist = mtp.Location.DistanceSq(possibleMem.CenterSegment.MidPoint);
                        }
                    }
                    else if (parmem.Type == MemberType.Web && possibleMem.Type == MemberType.Web)
                    {
                        if (mtp.Location.DistanceSq(possibleMem.CenterSegment.MidPoint) < minDist)
                        {
                            foundMem = possibleMem as WoodWallMember;
                            minDist = mtp.Location.DistanceSq(possibleMem.CenterSegment.MidPoint);
                        }
                    }
                    else if (parmem.Type == MemberType.TopPlate && possibleMem.Type == MemberType.TopPlate)
                    {
                        if (mtp.Location.DistanceSq(possibleMem.CenterSegment.MidPoint) < minDist)
                        {
                            foundMem = possibleMem as WoodWallMember;
                            minDist = mtp.Location.DistanceSq(possibleMem.CenterSegment.MidPoint);
                        }
                    }
                }
                // With no same-type member in the row the plate keeps its stale parent and no
                // change is raised.
                if (foundMem != null)
                {
                    mtp.ParentMember = foundMem;
                    // A convex-polygon point test is used here, unlike the general test above.
                    if (!foundMem.LocalPlanPolygon.IsPointInsideConvexPoly(mtp.Location))
                    {
                        int sideNum;
                        foundMem.LocalPlanPolygon.ClosestSideToPoint(mtp.Location, out sideNum);
                        LineSeg side = foundMem.LocalPlanPolygon.Side(sideNum);
                        bool rconstrain = true;
                        FPoint rref = side.ConstrainPoint(mtp.Location, ref rconstrain);
                        if (rconstrain)
                        {
                            mtp.Location = rref;
                        }
                    }
                    // Plate, new parent and owning component are each reported so every dependent
                    // view refreshes.
                    mtp.ParentWall.ContainingJob.EntityChanged(mtp, EntityChangeType.Geometry);
                    mtp.ParentWall.ContainingJob.EntityChanged(mtp.ParentMember, EntityChangeType.Geometry);
                    mtp.ParentWall.ContainingJob.EntityChanged(mtp.ParentComponent, EntityChangeType.Geometry);
                }
            }
        }

        /// <summary>
        /// Finds and Fixes metal tie plates that interfere with headers by updating their blocked applications
        /// </summary>
        public void FindAndFixHeaderInterference()
        {
            // Deleting inside this loop assumes Filter returns a separate collection from
            // Entities.
            foreach (MetalTiePlateMember mtp in Entities.Filter<MetalTiePlateMember>(false))
            {
                // Recomputes which faces headers block; if it leaves no faces the plate is removed
                // below.
                mtp.UpdateBlockedApplications();

                // if all faces are blocked, this metal tie plate does not need to exist and must be removed
                if (mtp.Properties.Application == PlateFaceApplication.None)
                    mtp.Delete();
            }
        }

        /// <summary>
        /// Clears the Metal Tie Plate members
        /// </summary>
        public void ClearMetalTiePlateMembers()
        {
            // The foreach casts each entity to MetalTiePlateMember, so any other entity type in
            // the collection throws.
            foreach (MetalTiePlateMember entity in Entities)
            {
                if (entity != null)
                {
                    entity.Delete();
                }
            }
        }

        #endregion

        #region Implements IEntity

        /// <summary>
        /// Gets the name of this instance
        /// </summary>
        public override string EntityName
        {
            get { return this.EntityTypeName; }
        }

        /// <summary>
        /// Gets the name of the type of this instance
        /// </summary>
        public override string EntityTypeName
        {
            get { return Strings.Text(Strings.ID.MetalTiePlateComponent_EntityTypeName); }
        }

        /// <summary>
        /// Initializes a new instance of a serialized publish object
        /// </summary>
        /// <param name="info">streaming information</param>
        /// <param name="context">The structure to write not to</param>
        private MetalTiePlateComponent(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion

        #region Implements WallComponentEntity

        /// <summary>
        /// Gets the entities highest priority for sorting purposes 
        /// </summary>
        public override int SortValue
        {
            // Fixed sort priority for this component among wall components.
            get { return 3300; }
        }

        /// <summary>
        /// Gets a value indicating whether the member can be automatically removed from the wall
        /// </summary>
        public override bool CanBeBroken
        {
            // Plates are never removed by automatic wall breaking.
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the entity can be automatically removed from its parent
        /// </summary>
        public override bool CanBeAutoBroken
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the component type
        /// </summary>
        public override WoodWallComponent ComponentTypeName
        {
            get { return WoodWallComponent.MetalTiePlate; }
        }
        #endregion

        #region Implements ICloneable
        /// <summary>
        /// Creates a copy of this instance
        /// </summary>
        /// <returns>The copy</returns>
        public override IEntity CreateCopy()
        {
            // Goes through the copy constructor so the system-generated flag is kept.
            return new MetalTiePlateComponent(this);
        }
        #endregion

        /// <summary>
        /// Replace the material property applied to all members of the current type with 
        /// replacementMaterial parameter for this component
        /// </summary>
        /// <param name="memberType">The members type that will have the matieral replaced with replacementMaterial</param>
        /// <param name="replacementMaterial">The Materail that will replace the current material applied to memberType.</param>
        public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
        {
        }

        /// <summary>
        /// System generated flag
        /// </summary>
        public bool SystemGenerated
        {
            get
            {
                return systemGenerated;
            }
        }

        /// <summary>
        /// Deletes the component from its parent
        /// </summary>
        /// <returns>true if the deletion is successful, false
        ///     otherwise</returns>
        public bool Delete()
        {
            // Returns the result of removal from the parent container, false when that fails.
            return RemoveFromParentContainer();
        }

        /// <summary>
        /// Gets the related selectables for this selectable.
        ///     For example, when selecting headers, this would
        ///     return the uplift connectors applied to the selected
        ///     header.
        /// </summary>
        /// <returns></returns>
        public EntityCollection GetRelatedSelectables()
        {
            var returnVal = new EntityCollection();
            // Every plate in this component is selected with it.
            foreach (MetalTiePlateMember mtpm in Entities.Filter<MetalTiePlateMember>(false))
            {
                returnVal.Add(mtpm);
            }
            return returnVal;
        }
    }
}
