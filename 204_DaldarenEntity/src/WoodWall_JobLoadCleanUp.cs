/*
 * Brings a WoodWall read from a saved job up to the current serialized format, then supports the
 * header overlap check. CleanUpAfterJobLoad runs the base cleanup and then a series of independent
 * blocks, each gated on FileSerializedVersion. Each block may rewrite properties, replace child
 * entities or set refabricateWall, and the method ends by stamping the version to settingsVersion.
 * Header conversion for old files is deferred: a flag set here is consumed later by
 * CleanUpDelayedJobLoadChanges, which hands each header member to CleanUpOldHeaderMember.
 * CleanUpVTPPlateProperties rechecks the version itself, so it must run before the final stamp.
 * RunPDSChecks flags headers whose outlines overlap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using EntityWoodWall;
using LormeNix.Common.BusinessEntities;
using LormeNix.DisplayProperties;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.EntityType.BusinessManagers;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Member.Messages;
using LormeNix.ModeledTruss.Interface;
using LormeNix.ModeledWall.Interface;
using LormeNix.TrussBase.Interfaces;
using LormeNix.Settings;
using LormeNix.Utilities;

using Daldaren.Commonwall.Utilities;
using Daldaren.Entity.SheetZones;
using Daldaren.Entity.Wall.Blocking;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.Settings;
using Daldaren.Shared;
using Daldaren.Materials;
using Daldaren.Shared.DisplayProperties;
using Daldaren.DisplayProperties;
using Daldaren.Member;
using Daldaren.Member.OuterAssemblies;
using Daldaren.ServiceInterfaces.Messages;
using Daldaren.Utilities;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceManager.PanelLifting;
using ObjectJustification = Daldaren.Shared.DisplayProperties.ObjectJustification;

namespace Daldaren.Entity
{
    using SheetSeam = EntityWoodWall.SheetSeam;
    internal partial class WoodWall : CommonWall, ISelectableWithOthers, IWoodWall, ISimpleWall, IMergeableWall, IStackableWallPanel, IDragDropMove, IAutoDimensionable, IOptionableEntityHighlight, IWallGlobalStudReference, IProvideProductionNote, IWallPlanCheckerEntity, ILinkToEntity, ICanProvideCuttingList, IPanelMaterialEntity, IRebuildWall, IAttachToLayer, IToolWindowDisplay, IComplexStructuralMaterial, IAutomationTraceOutputEntity, IReviewable, IModelDataProvider, IValidBOMLicensing, IBeamPocketLocation, IElevationViewDisplayer, IModelDataComplexProvider, IModelDataSelectionProvider, IWoodWallShared, IProvideAdditionalBuildingEnvelopeSurfaces, IExposesWeight, IPanelLifting, IExposesEngineeredConstruct, IProvideNailingRegionComponents, IInteractiveWoodWall, IAutomationXmlWallOutput, IDrawOrthogonalConnections
    {

        #region ISave Implementation

        /// <summary>
        /// CleanUpAfterJobLoad writes this value into FileSerializedVersion once it finishes. Every
        /// migration block below is gated at 30 or lower, so a wall saved at 31 skips all of them.
        /// A new migration needs this number raised and its block gated below the new value.
        /// </summary>
        private const int settingsVersion = 31;

        /// <summary>
        /// Gets whether or not the JobLoading process has figured out that need to 
        /// map junctions as it had to map versions prior to serialization version 18.
        /// </summary>
        public bool NeedToDoJunctionMapping
        {
            // The backing field is set to true by CleanUpAfterJobLoad for file versions 17 and
            // below. None of the cleanup methods here reset it.
            get { return needToDoJunctionMapping; }
            set { needToDoJunctionMapping = value; }
        }


        /// <summary>
        /// The three out flags start from the base class result, and the blocks below only ever
        /// turn refabricateWall on, never off. The blocks are ordered, and later ones test
        /// refabricateWall to skip costly scans once a rebuild is already certain.
        /// </summary>
        public override void CleanUpAfterJobLoad(out bool delete, out bool changed, out bool refabricateWall)
        {
            base.CleanUpAfterJobLoad(out delete, out changed, out refabricateWall);
            // When the base marks the wall for deletion, no migration runs and
            // FileSerializedVersion is left unchanged.
            if (delete) 
                return;

            // Beam pocket cleanup runs on every load, whatever the file version.
            foreach (BeamPocket currentPocket in Daldaren.ServiceInterfaces.EntityEnumerableUtilities.Filter(Entities, false, typeof(Daldaren.Entity.BeamPocket)))
                currentPocket.CleanUpAfterJobLoad();
            
            // A rebuild request already recorded on the wall is carried into the out flag before
            // any version checks.
            if (CLEANUPONLY_NeedsRefab) refabricateWall = true;

            #region old code Expensive Method to Updating wood wall properties to reflect new version of DB

            // Only one of these three chained branches runs. A version below 1 forces a rebuild
            // and skips both later branches. Version 5 runs only the pitch-break check, and
            // version 6 runs only the holdback pass. The checks from version 8 onward are separate
            // ifs and run for every version below their gate.
            if (FileSerializedVersion < 1) //We are coming in from a previous version of the settings
                refabricateWall = true;
            else if (FileSerializedVersion < 6)
            {
                if (TopRakesHaveBeenModified || BtmRakesHaveBeenModified)
                {
                    // With modified top or bottom rakes, the first pitch break found with no
                    // internal entities forces a rebuild, and the scan stops there.
                    foreach (PitchBreak pb in EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof (PitchBreak)))
                    {
                        if (pb.InternalEntities.Count == 0)
                        {
                            refabricateWall = true;
                            break;
                        }
                    }
                }
            }
            else if (FileSerializedVersion < 7)
            {
                // Each of the four holdback values on every Plates entity is replaced by the
                // result of Plates.HoldBack.Intern.
                for (int i = this.InternalEntities.Count - 1; i >= 0; i--)
                {
                    if (this.InternalEntities[i] is Plates)
                    {
                        Plates thePlates = (Plates)this.InternalEntities[i];
                        thePlates.OuterPlateEndHoldback = Plates.HoldBack.Intern(thePlates.OuterPlateEndHoldback);
                        thePlates.OuterPlateStartHoldback = Plates.HoldBack.Intern(thePlates.OuterPlateStartHoldback);
                        thePlates.PlateEndHoldback = Plates.HoldBack.Intern(thePlates.PlateEndHoldback);
                        thePlates.PlateStartHoldback = Plates.HoldBack.Intern(thePlates.PlateStartHoldback);
                    }
                }
            }
            if (FileSerializedVersion < 8)
            {
                // Rebuilds the material properties from the default lists and keeps the stud
                // picker as the non-design selection. After this assignment, refabricateWall is
                // OR-ed with whether the wall contains an opening assembly, so a rebuild flag set
                // by the earlier version checks is kept.
                Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(
                    Properties.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.AllDefaultLists,
                    NonDesignMaterialSelection.NewInstance(Properties.MaterialProperties.StudMaterialPicker));
                refabricateWall = refabricateWall || EntityEnumerableUtilities.Contains(this.Entities, typeof(OpeningAssembly));
            }
            if (FileSerializedVersion < 10)
            {
                // Every manually input pocket forces a rebuild. Its offset is also mirrored when
                // the wall starts at its right end: with a reference length of 120 and an offset
                // of 30, the stored offset becomes 90.
                foreach (BeamPocket pocket in EntityEnumerableUtilities.GetAllEntitiesOfType(this.Entities, typeof(BeamPocket)))
                {
                    if (pocket.IsManuallyInputPocket)
                    {
                        if (StartsAtRightEnd == true)
                        {
                            pocket.Properties.PocketOffset = RefSegment.Length() - pocket.Properties.PocketOffset;
                        }
                        refabricateWall = true;
                    }
                }
            }
            if (FileSerializedVersion < 11)
            {
                // Resets the auto-stud materials to the wall's critical stud picker.
                Properties.AutoStudProps = AutoStudProperties.New_ResetAllMaterials(Properties.AutoStudProps, Properties.MaterialProperties.CriticalStudMaterialPicker);
            }

            // This gate uses <= 21, unlike the strict comparisons around it. Aligned walls get
            // their stud layout forced to TwoXFour and their layout direction to LongEdgeDown.
            if (FileSerializedVersion <= 21)
            {
                if (this.IsAligned == true)
                {
                    Properties.CommonStudProps = CommonStudProperties.New(Properties.CommonStudProps, CommonStudProperties.Property.StudLayout, CommonStudProperties.StudLayout.TwoXFour);
                    Properties.CommonStudProps = CommonStudProperties.New(Properties.CommonStudProps, CommonStudProperties.Property.StudLayoutDirection, CommonStudProperties.StudLayoutDirection.LongEdgeDown);
                }
            }
            if (FileSerializedVersion < 12)
            {
                // Window openings that had the sill turned off get it turned on. Openings of other
                // types keep their setting.
                foreach (OpeningAssembly oa in EntityEnumerableUtilities.Filter(Entities, false, typeof(OpeningAssembly))) //use this method since the child openings might not be on my Plane, so I don't want to limit to internal entities only
                {
                    if (oa.Properties.IncludeSill == false && oa.ContainedRoughOpening.Properties.Type == RoughOpeningProperties.OpeningType.Window)
                    {
                        oa.Properties.IncludeSill = true;
                    }
                }
            }

            if (FileSerializedVersion < 13)
            {
                // Any alignment other than StartAtLeftRightEnd is replaced. The check avoids
                // building a new properties instance when the value is already correct.
                if (Properties.CommonStudProps.Alignment != CommonStudProperties.StudAlignment.StartAtLeftRightEnd)
                    Properties.CommonStudProps = CommonStudProperties.New(Properties.CommonStudProps, CommonStudProperties.Property.Alignment, CommonStudProperties.StudAlignment.StartAtLeftRightEnd);
            }

            if (FileSerializedVersion < 14)
            {
                // Header conversion is not done here. CleanUpDelayedJobLoadChanges reads and
                // clears this flag.
                delayedCleanUpOldHeaderMembers = true;
            }

            if (FileSerializedVersion < 15)
            {
                // This scan is skipped once a rebuild is already set. Otherwise the first beam
                // pocket whose X span holds any opening material region forces a rebuild. The
                // inner break is followed by the outer one so that both loops stop.
                if (refabricateWall == false)
                {
                    foreach (BeamPocket pocket in EntityEnumerableUtilities.Filter(Entities, false, typeof(BeamPocket)))
                    {
                        foreach (OpeningAssembly oa in EntityEnumerableUtilities.Filter(Entities, false, typeof(OpeningAssembly)))
                        {
                            if (oa.MaterialRegions.GetEverythingBetween(pocket.StartMostX, pocket.EndMostX).IsEmpty() == false)
                            {
                                refabricateWall = true;
                                break;
                            }
                        }
                        if (refabricateWall == true) break;
                    }
                }
            }

            if (FileSerializedVersion < 15)
            {
                if (refabricateWall == false)
                {
                    // Any opening assembly that includes a header sill or a header cap forces a
                    // rebuild. Once the flag is true, the OR short-circuits for the remaining
                    // openings.
                    foreach (OpeningAssembly oa in EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(OpeningAssembly)))
                    {
                        refabricateWall = refabricateWall || oa.Properties.IncludeHeaderSill || oa.Properties.IncludeHeaderCap;
                    }
                }
            }

            if (FileSerializedVersion <= 28)
            {
                // All hold-down members are gathered into a list before any is removed. They are
                // then removed one at a time and regrouped under a single new external component
                // built with default HoldownComponentProperties. When the wall has none, nothing
                // changes.
                List<IExternalWoodWallMember> holdDownMembers = EntityEnumerableUtilities.Filter(Entities, false, delegate(IExternalWoodWallMember e) { return e is IHoldownEntity; }).ToList();
                if (EntityEnumerableUtilities.IsEmpty(holdDownMembers) == false)
                {
                    foreach (IExternalWoodWallMember eww in holdDownMembers)
                    {
                        this.RemoveEntity(eww);
                    }
                    this.AddEntity(CreateExternalWoodWallComponent(new HoldownComponentProperties(), holdDownMembers));
                }
            }

            if (FileSerializedVersion <= 17)
            {
                // This flag feeds NeedToDoJunctionMapping for junctions saved before mapping was
                // stored.
                needToDoJunctionMapping = true;
            }

            foreach (Junction currentJunction in EntityEnumerableUtilities.Filter(InternalEntities, false, typeof(Junction)))
            {
                // Only for files newer than 17, each junction whose template is a fixed ladder
                // adds one to numberOfFixedLadders, so 2 becomes 3. A null count stays null. Every
                // junction's own cleanup runs regardless of this check.
                if ((FileSerializedVersion > 17)
                    && currentJunction.Properties.Template != null 
                    && currentJunction.Properties.Template.IsFixedLadder)
                    this.numberOfFixedLadders = (this.numberOfFixedLadders == null ? null : (int?)(this.numberOfFixedLadders + 1));

                currentJunction.CleanUpAfterJobLoad();
            }

            // Reconciles the stacking record. A panel with no parent bundle is unstacked. A panel
            // pointing at a different entity is repointed to this wall and stacked again.
            if (stackedPanel != null)
            {
                if (stackedPanel.ParentBundleEx == null)
                {
                    ((IStackable)(this)).UnStack();
                }
                else if (stackedPanel.Entity != this)
                {
                    stackedPanel.Entity = this;
                    ((IStackable)(this)).Stack(stackedPanel);
                }
            }

            #endregion

            // Runs on every load and takes its defaults from the containing job.
            Properties.SetDefaultWallMaterialLoadingProperties(this.ContainingJob);

            // For versions 25 and below, every thin blocking piece inside accessory blocking is
            // checked. A piece is updated when its blocking width is the fixed side and its stored
            // thin width or depth differs beyond tolerance from the selected inventory material's
            // actual dimensions.
            if (FileSerializedVersion <= 25)
                foreach (var sas in EntityEnumerableUtilities.Filter(Entities, false, typeof(AccessoryBlocking)))
                    foreach (WoodWallMember member in EntityEnumerableUtilities.Filter(((AccessoryBlocking)sas).Entities, false, typeof(WoodWallMember)))
                        if (member.Type == Daldaren.Member.MemberType.ThinBlockingPiece 
                            && member.Properties.ThinWidthFixedSide == ThinWidthFixedSideType.WidthOfBlockingMaterialIsFixed  //Only do this for the members who really need it
                            && (member.Properties.MaterialPicker.SelectedInventoryMaterial.ActualWidth.IsNotEqual(member.Properties.ThinWidth, Units.ToleranceDistance) 
                            || member.Properties.MaterialPicker.SelectedInventoryMaterial.ActualDepth.IsNotEqual(member.Properties.ThinDepth, Units.ToleranceDistance)))
                        {
                            member.Properties = WallMemberProperties.UpdateThinWidthAndDepthFixedSideType(member.Properties); 
                        }


            if (FileSerializedVersion <= 19)
            {
                // The intersection properties come from the containing job.
                // CleanUpVTPPlateProperties reads FileSerializedVersion again, so this call has to
                // come before the version stamp at the end.
                IntersectionJobProperties intersectionProps = this.ContainingJob.CreatePropertiesType<DisplayIntersectionJobProperties>().Properties;

                CleanUpVTPPlateProperties(intersectionProps);
            }

            if (FileSerializedVersion <= 20)
            {
                if (refabricateWall == false)
                {
                    // Skipped if a rebuild is already set. Otherwise any member under a Plates
                    // entity shorter than the distance tolerance forces a rebuild. Both loops stop
                    // at the first such member.
                    IEnumerable<IEntity> plateMembers = EntityEnumerableUtilities.Filter(Components, false, typeof(Plates));
                    foreach (IEntity plateEntity in plateMembers)
                    {
                        foreach (IEntity memberEntity in EntityEnumerableUtilities.Filter(((Plates)plateEntity).Entities, true, typeof(IWoodWallMember)))
                        {
                            IWoodWallMember member = (IWoodWallMember)memberEntity;
                            if (member.LongestLength() < Units.ToleranceDistance)
                            {
                                refabricateWall = true;
                                break;
                            }
                        }
                        if (refabricateWall == true) break;
                    }
                }
            }
            // Every opening assembly runs its own cleanup on each load, and a true result forces a
            // rebuild.
            foreach (IEntity ent in EntityEnumerableUtilities.Filter(Entities, false, typeof(OpeningAssembly)))
            {
                if (((OpeningAssembly)ent).CleanUpAfterJobLoad() == true) refabricateWall = true;
            }

            // This check is not version gated. Layer data is only cleared, and a rebuild only
            // requested, when at least one layer count is above zero, so walls that already lack
            // layers are left alone.
            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.VeneerPanelization) && !SecurityChecker.IsOptionSelected(LicenseCategory.VeneerPanelization))
            {
                // unlicensed production user - remove layer data
                if (Properties.PrimaryMaterialLayerCount > 0 || Properties.SecondaryMaterialLayerCount > 0)
                {
                    Properties.PrimaryMaterialLayerCount = 0;
                    Properties.SecondaryMaterialLayerCount = 0;
                    Properties.MaterialLayersPropertiesList.Clear();
                    AutoSheetZone.Delete();
                    refabricateWall = true;
                }
            }
            if (FileSerializedVersion <= 22)
            {
                // The cached nailing-region collection is dropped before RefreshCollection is
                // called through the interface property. Every sheet member then has its nailing
                // lines set to null.
                _nailingRegionComponentsCollection = null;
                ((IProvideNailingRegionComponents)this).NailingRegionComponents.RefreshCollection();

                foreach (IEntity ent in EntityEnumerableUtilities.Filter(Entities, true, typeof(ISheetMember)))
                {
                    ((ISheetMember)ent).NailingLines = null;
                }
            }
            if (FileSerializedVersion <= 29)
            {
                // Each old vertical seam segment becomes a SheetSeam with NoChange lateral
                // position and the two flags false and true. The old list is then nulled. When
                // there was no old list, verticalSheetSeams is left as loaded.
                if (verticalSeams != null)
                {
                    verticalSheetSeams = new SheetSeam.SheetSeamArray();
                    foreach (LineSeg ls in verticalSeams)
                    {
                        verticalSheetSeams.Add(new SheetSeam.SheetSeam(ls,
                                                                       ObjectJustification.
                                                                           LateralPosition.
                                                                           NoChange, false, true));
                    }
                    verticalSeams = null;
                }
            }

            // Walls saved before the reference side was stored take the current program-wide
            // elevation view side.
            if (FileSerializedVersion <= 23)
                _currentWallReferenceSide = ProgramSettings.WallElevationViewSide;

            // Sheet members rebuild their nailing lines here, separate from the version 22 block
            // above that nulls them.
            if (FileSerializedVersion <= 24)
            {
                // we adjusted nailing lines that had a hole
                foreach (IEntity ent in EntityEnumerableUtilities.Filter(Entities, true, typeof(ISheetMember)))
                {
                    ((ISheetMember)ent).RefreshNailingLines();
                }        
            }

            // set component assembly group ids
            if (_assemblyGroups != null && _assemblyGroups.Count > 0)
            {
                // Group IDs are pushed onto members on every load. A member listed in more than
                // one group ends with the ID of the last group enumerated.
                foreach (IAssemblyGroup assemblyGroup in _assemblyGroups)
                {
                    foreach (IWoodWallMember member in assemblyGroup.Members.OfType<IWoodWallMember>())
                        member.AssemblyGroupID = assemblyGroup.GroupID;
                }
            }
            if (FileSerializedVersion <= 26)
            {
                // Recomputes the non-design groupings from the parent. Because of the as cast, the
                // groupings become null if the parent returns anything other than a List.
                IMemberProblemWall memberProblemWall = MemberProblem as IMemberProblemWall;
                if (memberProblemWall != null)
                {
                    IExposesMemberProblemWall parent = memberProblemWall.Parent as IExposesMemberProblemWall;
                    if (parent != null)
                    {
                        memberProblemWall.NonDesignGroupings = parent.CalculateGroupsNotRequiringDesign() as List<IWallDesignGroupingWithSolution>;
                    }
                }
            }
            if (FileSerializedVersion <= 27)
            {
                // The same recomputation runs for files up to 27, but only when the wall holds a
                // Subassembly. A file at 26 or below with subassemblies therefore recomputes
                // twice.
                if (EntityEnumerableUtilities.Filter<Subassembly>(Entities, false).Any())
                {
                    IMemberProblemWall memberProblemWall = MemberProblem as IMemberProblemWall;
                    if (memberProblemWall != null)
                    {
                        IExposesMemberProblemWall parent = memberProblemWall.Parent as IExposesMemberProblemWall;
                        if (parent != null)
                        {
                            memberProblemWall.NonDesignGroupings = parent.CalculateGroupsNotRequiringDesign() as List<IWallDesignGroupingWithSolution>;
                        }
                    }
                }
            }
            if (FileSerializedVersion <= 30)
            {
                if (EntityEnumerableUtilities.Filter<IShearPanelWoodComponent>(Entities, false).Any())
                {
                    foreach (IShearPanelWoodComponent panel in EntityEnumerableUtilities.Filter<IShearPanelWoodComponent>(Entities, false))
                    {
                        ShearPanelProperties props = panel.Properties;
                        if (props != null)
                        {
                            HFXProperties hfxProps = props.PanelSubTypeProperties as HFXProperties;
                            // A shear panel whose HFX base material reports IsObsolete is switched
                            // to HFX303P35. Panels with null properties or non-HFX subtypes are
                            // skipped.
                            if (hfxProps != null && hfxProps.BaseMaterial.IsObsolete())
                            {
                                hfxProps.BaseMaterial = HFXProperties.HFXMaterialType.HFX303P35;
                            }
                        }
                    }
                }
            }

            #region Update Serialized Version Number

            // Stamped last so that every gated block above, and CleanUpVTPPlateProperties, sees
            // the version as loaded.
            FileSerializedVersion = WoodWall.settingsVersion; //update serialization version number for the settings file we just loaded

            #endregion
        }

        /// <summary>
        /// Does nothing once the wall is past version 19, so it has no effect after
        /// CleanUpAfterJobLoad has stamped the version. It also requires the top plate properties
        /// themselves to be below version 1. Each New_TopPlateProperties call returns a new
        /// instance that feeds the next, mapping four contained properties from old connection
        /// types: CasedLapVertical from Gable, CasedLapHorizontal from Alcove, DoubleDiagonal from
        /// Corner and UncasedLapVertical from Hip.
        /// </summary>
        public void CleanUpVTPPlateProperties(IntersectionJobProperties intersectionProps)
        {
            if (FileSerializedVersion <= 19)
            {
                if (Properties.TopPlateProps.FileSerializedVersion < 1)
                {
                    Properties.TopPlateProps = TopPlateProperties.New_TopPlateProperties(Properties.TopPlateProps, TopPlateProperties.TopPlateProperties_ContainedProperties.CasedLapVertical, intersectionProps.VTP_JobProperties.GetOldConnectionType(OuterIntersectionJobProperties.CorneringType.Gable));
                    Properties.TopPlateProps = TopPlateProperties.New_TopPlateProperties(Properties.TopPlateProps, TopPlateProperties.TopPlateProperties_ContainedProperties.CasedLapHorizontal, intersectionProps.VTP_JobProperties.GetOldConnectionType(OuterIntersectionJobProperties.CorneringType.Alcove));
                    Properties.TopPlateProps = TopPlateProperties.New_TopPlateProperties(Properties.TopPlateProps, TopPlateProperties.TopPlateProperties_ContainedProperties.DoubleDiagonal, intersectionProps.VTP_JobProperties.GetOldConnectionType(OuterIntersectionJobProperties.CorneringType.Corner));
                    Properties.TopPlateProps = TopPlateProperties.New_TopPlateProperties(Properties.TopPlateProps, TopPlateProperties.TopPlateProperties_ContainedProperties.UncasedLapVertical, intersectionProps.VTP_JobProperties.GetOldConnectionType(OuterIntersectionJobProperties.CorneringType.Hip));
                }
            }
        }

        /// <summary>
        /// The flag is cleared before the conversion loop, so a second call does no header work.
        /// When the base reported no delete, change or rebuild, the parent is told of a member
        /// change first, because the headers below are about to be replaced. Only Header members
        /// whose parent is an IWoodWallComponent are converted.
        /// </summary>
        public override void CleanUpDelayedJobLoadChanges(out bool delete, out bool changed, out bool refabricateWall)
        {
            base.CleanUpDelayedJobLoadChanges(out delete, out changed, out refabricateWall);
            if (delayedCleanUpOldHeaderMembers)
            {
                delayedCleanUpOldHeaderMembers = false;
                if (!delete && !changed && !refabricateWall)
                {
                    Parent.EntityChanged(this, EntityChangeType.EntityMemberChange);
                }
                foreach (WoodWallMember member in EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(IWoodWallMember), true))
                {
                    if (member.Type == Daldaren.Member.MemberType.Header && member.Parent is IWoodWallComponent)
                        CleanUpOldHeaderMember(member, ref refabricateWall);
                }
            }
        }

        /// <summary>
        /// Check to see if the Header needs to be made into a StandaloneHeader
        /// </summary>
        /// <param name="wwm"></param>
        /// <param name="refabricateWall">true if the entire wall needs to be regenerated because the header
        /// is wrapped by a sheathing mapping</param>
        private void CleanUpOldHeaderMember(WoodWallMember wwm, ref bool refabricateWall)
        {
            // A header inside a Subassembly the user has not modified is not converted here. The
            // whole wall is flagged for rebuild instead, and the method returns.
            IWoodWallComponent parentComponent = wwm.ParentComponent;

            if (parentComponent is Subassembly)
            {
                Subassembly subassembly = (Subassembly)parentComponent;
                if (!subassembly.UserModified)
                {
                    refabricateWall = true;
                    return;
                }
            }
            HeaderProperties props = HeaderProperties.NewInstance(); 
            MaterialSelectionBase materialSelection = wwm.Properties.MaterialPicker;

            bool isFlat;
            // The flat setting is kept when ThinDepth matches the material width and ThinWidth
            // matches its actual depth within tolerance, and flipped otherwise. For a material 1.5
            // wide and 3.5 deep, a member with ThinDepth 1.5 and ThinWidth 3.5 keeps the picker's
            // setting. A member with ThinDepth 3.5 and ThinWidth 1.5 gets the opposite setting.
            if (Math.Abs(wwm.Properties.ThinDepth - CommonWallUtilities.GetMaterialWidth(wwm.Properties.MaterialPicker.SelectedInstanceMaterial)) < Units.ToleranceDistance
                && Math.Abs(wwm.Properties.ThinWidth - wwm.Properties.MaterialPicker.SelectedInstanceMaterial.ActualDepth) < Units.ToleranceDistance)
                isFlat = materialSelection.SelectedMaterialIsFlat;
            else
                isFlat = !materialSelection.SelectedMaterialIsFlat;
            materialSelection = materialSelection.Copy_SetFlat(isFlat);

            //The material we have is what was specified before and there is language in here that talks about trying to find a similar material but since
            //they shouldn't be picking from any list but the design list everything should work out just fine... shouldn't it?
            IMaterial material = materialSelection.SelectedInstanceMaterial;
            ConsiderList foundConsiderList = null;
            IMaterial foundConsiderListMaterial = null;
            // The first consider list holding a licensed material with the same ID wins, and both
            // the list and its material are used. If none matches, the design selection is built
            // from the member's material alone.
            foreach (ConsiderList list in props.HeaderMaterial.ConsiderLists)
            {
                IMaterial matInList = list.FindLicensedMaterial(material.ID);
                if (matInList != null)
                {
                    foundConsiderList = list;
                    foundConsiderListMaterial = matInList;
                    break;
                }
            }
            if (foundConsiderList != null && foundConsiderListMaterial != null)
            {
                props.HeaderMaterial = DesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers_Header, props.HeaderMaterial, foundConsiderList, foundConsiderListMaterial);
            } 
            else 
            {
                props.HeaderMaterial = DesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers_Header, props.HeaderMaterial, material);
            }
            // The header style is reset to defaults, and the cap and sill pickers come from the
            // wall's own materials.
            props.HeaderStyleProps = HeaderStylePropertiesFactory.CreateDefaultHeaderStyleProperty();
            props.HeaderCapMaterial = Materials.HeaderCapMaterialPicker;
            props.HeaderSillMaterial = Materials.HeaderSillMaterialPicker;

            // The header is placed along the member's right segment and bounded by lines
            // perpendicular to the member's right line at its start and end. It builds on the
            // primary side when the member fabricated from the primary side.
            StandaloneWoodWallHeader header = new StandaloneWoodWallHeader(props, wwm.RightSegment, wwm.RightLine.Perpendicular(wwm.Start), wwm.RightLine.Perpendicular(wwm.End));
            header.BuildOnPrimary = wwm.Properties.FabricateFromPrimarySide;
            // The old member is swapped for the header in the same component before fabrication.
            // The label is created afterwards, set to the secondary view and positioned there, and
            // finally reported through EntityAdded.
            parentComponent.RemoveEntity(wwm);
            parentComponent.AddEntity(header);
            header.Fabricate();
            header.Label = LabelFactory.NewInstance_Label(header, ContainingJob);
            header.Label.ViewTypeCreatedIn = ViewType.Secondary;
            header.SetLabelMasks();
            header.ResetLabelPositions(ViewType.Secondary);
            header.EntityAdded(header.Label);
        }

        ///<Summary>
        /// This only does one check... if two or more headers overlap.  that is the only check available for headers
        /// right now
        ///</Summary>
        public override void RunPDSChecks(IStructureCheckSettings structureSettings)
        {
            // Every header is compared with every other, so each pair is tested twice. The
            // Contains checks keep each header in the list once. If A overlaps B and C overlaps
            // neither, only A and B get one HeadersOverlap message each. With fewer than two
            // headers, nothing is checked.
            EntityCollection headerEntities = EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(IHeader), true);
            if (headerEntities.Count > 1)
            {
                List<IHeader> overlappingheaders = new List<IHeader>();
                foreach (IHeader header in headerEntities)
                {
                    PolygonN headerpoly = new PolygonN(header.HeaderPoly);
                    foreach (IHeader otherHdr in headerEntities)
                    {
                        if (header == otherHdr) continue;
                        PolygonN otherHeaderpoly = new PolygonN(otherHdr.HeaderPoly);
                        if (headerpoly.Overlaps(otherHeaderpoly))
                        {
                            if (overlappingheaders.Contains(header) == false)
                                overlappingheaders.Add(header);
                            if (overlappingheaders.Contains(otherHdr) == false)
                                overlappingheaders.Add(otherHdr);
                        }
                    }
                }
                foreach (IHeader memberInProblem in overlappingheaders)
                {
                    MessageType message = InternalMessageType.Create(MessageTypeID.HeadersOverlap);
                    memberInProblem.MemberProblem.AddMessage(Daldaren.ServiceInterfaces.Messages.
                        MessageFactory.CreateMessage(message));
                }
            }
        }

        /// <summary>
        /// Adds nothing to the base checks.
        /// </summary>
        public override void RunLDSChecks(IJobPortalEx jobPortal)
        {
            base.RunLDSChecks(jobPortal);
        }
        #endregion
    }
}
