/*
 * Builds the blocking placed behind horizontal sheathing seams of a wood wall. Fabricate gathers
 * sheet members from the wall's sheet zones and has SeamBlockingOperations extract, merge and
 * de-overlap their horizontal edges. It then hands each resulting seam to BlockFabricator. The
 * component keeps no settings of its own: it reads and writes the parent wall's SeamBlockingProps,
 * so the wall and the component share that state. Wall breaks and merges carry members over only
 * when UserModified is set; otherwise the distribution hooks just return true.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using Daldaren.Entity.SheetZones;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Serialization;
using Daldaren.Shared.DisplayProperties.Wall.Blocking;
using Daldaren.Woodwall.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.Interfaces;

namespace Daldaren.Entity.Wall.Blocking
{
    [Serializable]
    class SeamBlocking : WoodWallComponentEntity, ISeamBlockingComponent, IDistributableOnWoodWallBreak, IDistributableOnWoodWallMerge
    {
        public SeamBlocking()
        {
        }

        protected SeamBlocking(SeamBlocking blockingToCopy)
            : base(blockingToCopy)
        {
        }

        /// <summary>
        /// Because the settings live on the parent wall, a parentWall must be set before either
        /// accessor is used. The setter stores what SeamBlockingProperties.NewInstance returns for
        /// the value, not the value itself.
        /// </summary>
        public new IBlockingProperties Properties
        {
            get
            {
                return (IBlockingProperties) this.parentWall.Properties.SeamBlockingProps;
            }
            set
            {
                this.parentWall.Properties.SeamBlockingProps = SeamBlockingProperties.NewInstance(value);
            }
        }

        public bool SystemGenerated => true;

        public override void Fabricate()
        {
            // Members are cleared first, so that fabricating again rebuilds the blocks from the
            // current seams instead of adding to earlier ones.
            ClearMembers(true);

            List<ISheetMember> sheetMembers = new List<ISheetMember>();

            foreach (ISheetMember sheetMember in ParentWall.GetAllEntitiesOfType(typeof(ISheetZone), false).Filter(true, typeof(ISheetMember)))
            {
                sheetMembers.Add(sheetMember);
            }

            // Horizontal sheet sides are merged into continuous seams. Seams whose block stacks
            // would overlap are then merged or spread, using the selected material's actual width
            // and ply count.
            foreach (LineSeg seam in
                SeamBlockingOperations.FixHorizontalOverlappingSeams(
                    SeamBlockingOperations.GetAllHorizontalSheetSeams(sheetMembers, this.parentWall.Properties.MaterialLayersPropertiesList).MergeSegments(),
                    this.Properties.BlockingMaterialSelector.SelectedInventoryMaterial.ActualWidth,
                    this.Properties.BlockingMaterialSelector.SelectedMaterialPly,
                    this.Properties.ReferenceSide,
                    AvailableRegions))
            {
                 BlockFabricator.CreateBlocks(AvailableRegions, this, seam, this.Properties, false);
            }
        }

        public override string EntityName => EntityTypeName;
    
        public override string EntityTypeName => Strings.Text(Strings.ID.jobModeledItemEntityNameSeamBlocking);

        private SeamBlocking(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public override WoodWallComponent ComponentTypeName => WoodWallComponent.AccessoryBlocking;

        public override DisplayPropertiesBase ComponentDisplayProperties
        {
            get => this.Properties.CreateDisplayProps(this.parentWall.Thickness) as DisplayPropertiesBase;
            set
            {
                // Any value that is not IDisplayBlockingProperties is ignored and leaves the
                // settings unchanged.
                if (value is IDisplayBlockingProperties)
                {
                    this.Properties = (value as IDisplayBlockingProperties).Properties;
                }
            }
        }

        public override int SortValue => 2150;

        public override bool CanBeBroken => true;

        public override bool CanBeAutoBroken => true;

        public override void Mirror()
        {
            float xStart;
            float xEnd;
            // The mirror point is the middle of the X extents at Y 0, mapped through the plan view
            // transformer. For example, extents 10 to 30 give (20, 0).
            this.Extents(out xStart, out xEnd);
            // A mirror counts as a user edit, so break and merge distribution will carry these
            // members along.
            this.UserModified = true;
            FPoint fpoint = (FPoint)this.parentWall.PlanViewTransformer.Move(new FPoint((xStart + xEnd) / 2f, 0.0f));
            this.ApplyManualTransform(fpoint);
        }

        public override bool BuildOnPrimary
        {
            // The side comes from Properties.FaceIsPrimary, so assignments have no effect.
            get => this.Properties.FaceIsPrimary;
            set
            {
            }
        }

        public override void ReplaceMaterial(
          MemberType memberType,
          MaterialSelectionBase replacementMaterial)
        {
            // Nothing happens without a parent wall or for member types other than Double, Single
            // and Blocking. The new properties are built from the current selector, the
            // replacement's instance material and the wall's SelectedPlyIsZero flag.
            if (this.parentWall == null || memberType != MemberType.Double && memberType != MemberType.Single && memberType != MemberType.Blocking)
                return;
            this.Properties = (IBlockingProperties)SeamBlockingProperties.NewInstance(NonDesignMaterialSelection.NewInstance((MaterialSelectionBase)this.Properties.BlockingMaterialSelector, replacementMaterial.SelectedInstanceMaterial), this.parentWall.Properties.SeamBlockingProps.SelectedPlyIsZero);
        }

        protected override Daldaren.Shared.Mask GetMemberSwitchMask(
          bool loadBearing,
          bool fieldFramed)
        {
            return this.Properties.BlockingMaterialSelector.SelectedMaterialIsFlat ? DrawingMaskCache.FlatAccessoryBlocking(loadBearing, fieldFramed) : DrawingMaskCache.EdgeAccessoryBlocking(loadBearing, fieldFramed);
        }

        public override IEntity CreateCopy()
        {
            return (IEntity)new SeamBlocking(this);
        }

        public bool Delete()
        {
            return RemoveFromParentContainer();
        }

        bool IDistributableOnWoodWallBreak.DistributeOnWoodWallBreak(IWoodWall source, IWoodWall destination, WallBreakData breakData)
        {
            // Without UserModified nothing is moved, and the method returns true either way.
            if (this.UserModified)
            {
                // The destination gets a new seam blocking component if it has none. That
                // component is flagged user-modified so the moved members stay user edits there.
                ISeamBlockingComponent blocking = ((WoodWall)destination).SeamBlockingComponent;
                if (blocking == null)
                {
                    blocking = new SeamBlocking() as ISeamBlockingComponent;
                    destination.AddEntity(blocking);
                }
                blocking.UserModified = true;
                float sourceLength = source.RefSegment.Length();
                // Members starting past the source length belong to the destination and are
                // re-based to its origin. With a source length of 120, a member starting at 150
                // moves to 30.
                foreach (IWoodWallMember member in this.GetAllEntitiesOfType(typeof(IWoodWallMember), false))
                {
                    if (member.Regions.StartMostX > sourceLength)
                    {
                        RemoveEntity(member);
                        blocking.AddEntity(member);
                        member.ShiftHorizontally(-sourceLength);
                    }
                }
            }
            return true;
        }

        bool IDistributableOnWoodWallMerge.DistributeOnWoodWallMerge(
          IWoodWall destination,
          IWoodWall source,
          WallMergeData mergeData,
          bool reversed)
        {
            if (this.UserModified)
            {
                // The offset sign depends on which end the destination starts at. Members are
                // shifted in place before CreateCopy, so the copy carries the shifted positions.
                float num = destination.StartsAtRightEnd ? mergeData.offsetAdjustment : -mergeData.offsetAdjustment;
                foreach (CommonWallMember commonWallMember in this.Entities.Filter(false, typeof(CommonWallMember)))
                    commonWallMember.HorizontalTransform(num, reversed);
                IWallComponent wallComponent = this.CreateCopy() as IWallComponent;
                ISeamBlockingComponent seamBlockingComponent = ((WoodWall)destination).SeamBlockingComponent;
                // With no existing seam blocking the whole copy is added. Otherwise only the
                // copy's members move into the existing component, which is first marked
                // user-modified.
                if (seamBlockingComponent == null)
                {
                    destination.AddEntity(wallComponent);
                }
                else
                {
                    seamBlockingComponent.UserModified = true;
                    foreach (IWoodWallMember containableEntity in wallComponent.Entities.Filter(false, typeof(IWoodWallMember)))
                        seamBlockingComponent.AddEntity(containableEntity);
                }
            }
            return true;
        }
    }
}
