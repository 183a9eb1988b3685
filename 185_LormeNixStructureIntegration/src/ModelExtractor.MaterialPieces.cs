/*
 * Turns one material-bearing entity into a framing-model item. It resolves the item's label,
 * member type, application category and fabricated type, then builds member pieces according to
 * which kind of material data the entity reports: single, area, multiple or actual quantity. Each
 * piece comes from CreateSingleMaterialItemPiece, which picks the piece class and fills in
 * material, length, plies and consider list; headers and adjustable posts have their own builders
 * that feed it. The code reads instance state shared across the partial class: attachableMap,
 * _additionalConnections, _modelCreationArgs and _facilityAccessor. A failure is recorded in
 * createInfo.BrokenRules instead of being thrown, and the caller gets null.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using LormeNix.EntityTypes;
using LormeNix.Common;
using LormeNix.Common.Entities;
using Materials = LormeNix.Materials;
using Geom = LormeNix.Geometry;
using LormeNix.ModelApp.IfsInitializer;
using LormeNix.ModelApp.Interfaces;
using LormeNix.Structure.ModelPersistence;
using LormeNix.Structure.Data.Initializer;
using LormeNix.Utilities;
using LormeNix.Integration.FramingModel;
using LormeNix.Structure.Utilities;
using LormeNix.Structure.Helper;
using LormeNix.Settings;
using LormeNix.TrussBase;
using Daldaren.Entity;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using LormeNix.FabricatedItems;
using Daldaren.Engineering;
using LormeNix.Foundation.Validation;
using MemberType = Daldaren.Member.MemberType;

namespace LormeNix.Structure.Integration
{
    public partial class ModelExtractor : IModelManager
    {
        #region Methods

        /// <summary>
        /// Returns the built item, or null when the entity reports no material data or when any
        /// step throws; in the throw case the exception message is added to createInfo.BrokenRules
        /// with the entity's ToString text.
        /// </summary>
        IModelEntityItem CreateMaterialEntity(IMaterialEntity materialEntity, FramingModelCreationInfo createInfo)
        {
            try
            {
                IEntity entity = materialEntity as IEntity;

                // Material data is requested with the entity's containing job cast to a
                // job-settings properties container; if the cast fails, the exception lands in the
                // catch at the end of the method.
                Daldaren.ServiceInterfaces.MemberMaterialData mmd = materialEntity.GetMaterialData((Daldaren.Shared.IPropertiesContainer<ICommonJobSettings>)entity.ContainingJob);
                if (mmd != null)
                {

                    // The material data's label text wins; a null or empty labelText falls back to
                    // the entity's own name.
                    string label = string.IsNullOrEmpty(mmd.labelText) ? entity.EntityName : mmd.labelText;

                    LormeNix.EntityTypes.EntityTypeMember entityTypeMember = MemberTypeExtensions.ToEntityTypeMember(mmd.memberType);
                    // When the direct member-type mapping yields None, two fallbacks apply: area
                    // data of member type Sweep becomes SweepArea, and otherwise
                    // TryConvertStructureMemberType is tried. If that also fails, the type stays
                    // None.
                    if (entityTypeMember == EntityTypeMember.None)
                    {
                        if (mmd is Daldaren.ServiceInterfaces.AreaMemberMaterialData && mmd.memberType == Daldaren.Member.MemberType.Sweep)
                        {
                            entityTypeMember = EntityTypeMember.SweepArea;
                        }
                        else
                        {
                            EntityTypeMember _etm;
                            if (TryConvertStructureMemberType(mmd.memberType, out _etm))
                            {
                                entityTypeMember = _etm;
                            }
                        }
                    }

                    ModelEntityItem mei = new ModelEntityItem();

                    mei.ID = entity.ID;
                    mei.Name = label;

                    // if roof, classify as RetailRoofJoist
                    Daldaren.Materials.MaterialApplicationCategory applicationCategory = Daldaren.Materials.MaterialApplicationCategory.Undefined;
                    // Roof joists in the RoofMembers category are reclassified as RetailRoofJoist.
                    // The new value is written back into mmd so the category mapping below sees
                    // it. The local copy is later passed to the single-piece builder, where it
                    // overrides the material selection's own category; it stays Undefined for
                    // everything else.
                    if ((materialEntity is Daldaren.Entity.IRoofJoist) && (mmd.ApplicationCategory == Daldaren.Materials.MaterialApplicationCategory.RoofMembers))
                    {
                        applicationCategory = Daldaren.Materials.MaterialApplicationCategory.RetailRoofJoist;
                        mmd.ApplicationCategory = applicationCategory;
                    }

                    // attachables need to reference the parent beam material
                    var attachable = materialEntity as ICustomLinearMember;
                    // Only custom linear members whose parent is a beam take the parent beam
                    // material's application category. The member type passed to the mapper is
                    // still this entity's.
                    var parentBeam = attachable != null ? attachable.Parent as Daldaren.Entity.IBeam : null;
                    if (parentBeam != null)
                    {
                        mei.ApplicationCategoryId = MatCatMapper.MapApplicationCategory(parentBeam.Properties.Material.ApplicationCategory, mmd.memberType);
                    }
                    else
                    {
                        mei.ApplicationCategoryId = MatCatMapper.MapApplicationCategory(mmd.ApplicationCategory, mmd.memberType);
                    }


                    // Attachables from the shared attachableMap are added to the item before its
                    // pieces are built.
                    AddAttachables(mei, this.attachableMap, createInfo);

                    // handle fabricated and field framed
                    if (entity is IManagementFieldFramed)
                    {
                        mei.FabricatedType = MapFabricatedType(((IManagementFieldFramed)entity).FabricatedType);
                    }
                    else if (entity.Parent != null
                        && entity.Parent is IManagementFieldFramed
                        && entity.Parent is Daldaren.Entity.IBeam)
                    {
                        mei.FabricatedType = MapFabricatedType(((IManagementFieldFramed)entity.Parent).FabricatedType);
                    }
                    else
                    {
                        // Fabricated type is taken from the entity itself if it is
                        // field-framed-managed, otherwise from a parent that is both
                        // field-framed-managed and a beam. Failing both, ShopBuilt or Undefined
                        // fabrication counts as Fabricated and any other fabrication type as
                        // FieldFramed.
                        mei.FabricatedType = MapFabricatedType((mmd.fabricationType == Daldaren.ServiceInterfaces.FabricationType.ShopBuilt || mmd.fabricationType == Daldaren.ServiceInterfaces.FabricationType.Undefined)
                            ? Daldaren.ServiceInterfaces.FabricatedType.Fabricated : Daldaren.ServiceInterfaces.FabricatedType.FieldFramed);
                    }

                    // piece information
                    var singleMmd = mmd as Daldaren.ServiceInterfaces.SingleMemberMaterialData;
                    // Piece creation depends on the concrete material data type, tried in the
                    // order single, area, multiple, actual quantity; data of any other type leaves
                    // the item with no pieces.
                    if (singleMmd != null)
                    {
                        // A header's pieces come from the studs inside it, each with its own
                        // length, rather than from singleMmd.length.
                        if (entity is Daldaren.Entity.IHeader)
                        {
                            foreach (IMemberPiece mp in CreateHeaderMaterialItemPieces(mei, entity, label, entityTypeMember))
                            {
                                mei.MemberPieceList.Add(mp);
                                AddPieceInformation(entity, mp);
                            }
                        }
                        else
                        {
                            var post = entity as IAddinPost;

                            // adjustable post
                            if (post != null
                                && post.IsAdjustable)
                            {
                                // An adjustable post yields a column piece plus optional cap
                                // pieces instead of one piece of the post's own material.
                                foreach (IMemberPiece mp in CreateAdjustablePostItemPieces(post, label, singleMmd))
                                {
                                    AddPieceInformation(post, mp);
                                    mei.MemberPieceList.Add(mp);
                                }
                            }
                            // create standard material pieces
                            else
                            {
                                // applicationCategory is Undefined here unless the roof-joist case
                                // above applied, so the builder normally falls back to the
                                // selection's category.
                                IMemberPiece mp1 = CreateSingleMaterialItemPiece(
                                    singleMmd.materialSelection, entity.ID, label, singleMmd.length, entityTypeMember, applicationCategory);
                                mei.MemberPieceList.Add(mp1);
                                AddPieceInformation(entity, mp1);
                            }
                        }
                    }
                    else
                    {
                        var areaMmd = mmd as Daldaren.ServiceInterfaces.AreaMemberMaterialData;
                        if (areaMmd != null)
                        {
                            Daldaren.Materials.MaterialApplicationCategory appCategory = Daldaren.Materials.MaterialApplicationCategory.Undefined;
                            // SweepArea forces the Sweep category; otherwise Undefined lets the
                            // selection's own category decide. The area value is passed in the
                            // length parameter.
                            if (entityTypeMember == EntityTypeMember.SweepArea)
                            {
                                appCategory = Daldaren.Materials.MaterialApplicationCategory.Sweep;
                            }

                            IMemberPiece mp1 = CreateSingleMaterialItemPiece(
                                areaMmd.materialSelection, entity.ID, label, areaMmd.area, entityTypeMember, appCategory);
                            mei.MemberPieceList.Add(mp1);
                            AddPieceInformation(entity, mp1);
                        }
                        else
                        {
                            var altMmd = mmd as Daldaren.ServiceInterfaces.MultipleMemberMaterialData;
                            if (altMmd != null)
                            {
                                // One piece per entry in lengths. When the IDs and labels lists
                                // are present they are indexed in parallel with lengths, so each
                                // needs at least as many entries; a null list falls back to the
                                // entity's ID or label. Example: lengths {96, 120} with IDs null
                                // gives two pieces that both carry entity.ID, with labels[0] and
                                // labels[1] when labels is set.
                                int i = 0;
                                foreach (var length in altMmd.lengths)
                                {
                                    IMemberPiece mp1 = CreateSingleMaterialItemPiece(
                                        altMmd.materialSelection,
                                        altMmd.IDs == null ? entity.ID : altMmd.IDs[i],
                                        altMmd.labels == null ? label : altMmd.labels[i],
                                        length, entityTypeMember);

                                    mei.MemberPieceList.Add(mp1);
                                    AddPieceInformation(entity, mp1);

                                    ++i;
                                }
                            }
                            else
                            {
                                var actualMmd = mmd as Daldaren.ServiceInterfaces.ActualQuantityMemberMaterialData;
                                if (actualMmd != null)
                                {
                                    IMemberPiece mp1 = CreateSingleMaterialItemPiece(
                                         actualMmd.materialSelection, entity.ID, label, actualMmd.length, entityTypeMember);
                                    mei.MemberPieceList.Add(mp1);
                                    AddPieceInformation(entity, mp1);
                                }
                            }
                        }
                    }

                    // Only entities that expose a member problem solid get a simple design status;
                    // for others it is left unset.
                    if (materialEntity is Daldaren.ServiceInterfaces.IExposesMemberProblemSolid)
                    {
                        Daldaren.ServiceInterfaces.IExposesMemberProblemSolid mps = (Daldaren.ServiceInterfaces.IExposesMemberProblemSolid)materialEntity;
                        mei.SimpleDesignStatus = ProblemStatusUtilities.GetSimpleDesignStatus(mps);
                    }


                    if (materialEntity is Daldaren.ServiceInterfaces.IEntityParent)
                    {
                        // Children are built recursively into the item's SubitemList. Extra
                        // connections are then looked up by entity ID, and a match is copied into
                        // a new list on the item.
                        CreateItemChildren(materialEntity as Daldaren.ServiceInterfaces.IEntityParent, mei.SubitemList, createInfo);

                        IEnumerable<ConnectionDetails> additionalConnectionDetails;
                        if (this._additionalConnections.Any() && this._additionalConnections.TryGetValue(entity.ID, out additionalConnectionDetails))
                        {
                            mei.ConnectingEntities = new List<ConnectionDetails>(additionalConnectionDetails);
                        }

                    }

                    // Holes are built only for entities that can contain holes, allow cassette
                    // association and currently have a parent cassette.
                    if ((materialEntity is Daldaren.ServiceInterfaces.Holes.IContainMemberHoles) && (materialEntity is Daldaren.ServiceInterfaces.IAllowCassetteAssociation) && ((Daldaren.ServiceInterfaces.IAllowCassetteAssociation)materialEntity).ParentCassette != null)
                    {
                        // Create member holes
                        mei.MemberHoles = CreateMemberHoles(materialEntity as Daldaren.ServiceInterfaces.Holes.IContainMemberHoles);
                    };
                    return mei;
                }
            }
            catch (Exception e)
            {
                createInfo.BrokenRules.Add(new BrokenRule("Failed to create Material Entity: " + materialEntity.ToString(), new[] { e.Message }));
            }

            // Reached both when the entity returned no material data and after an exception was
            // recorded.
            return null;
        }

        /// <summary>
        /// Applies the same rule as the fallback in CreateMaterialEntity, but to a wall's
        /// fabrication type: ShopBuilt or Undefined gives Fabricated, and anything else gives
        /// FieldFramed.
        /// </summary>
        private static Daldaren.ServiceInterfaces.FabricatedType MapWallFabricationType(Daldaren.Entity.IWall simpleWall)
        {
            if (simpleWall.WallFabricationType == Daldaren.ServiceInterfaces.FabricationType.ShopBuilt ||
                    simpleWall.WallFabricationType == Daldaren.ServiceInterfaces.FabricationType.Undefined)
            {
                return Daldaren.ServiceInterfaces.FabricatedType.Fabricated;
            }
            else
            {
                return Daldaren.ServiceInterfaces.FabricatedType.FieldFramed;
            }
        }

        /// <summary>
        /// Converts between the two FabricatedType enums; any value other than FieldFramed or
        /// Fabricated maps to Undefined.
        /// </summary>
        static LormeNix.Integration.FramingModel.TrussType.FabricatedType MapFabricatedType(Daldaren.ServiceInterfaces.FabricatedType fabricatedType)
        {
            if (fabricatedType == Daldaren.ServiceInterfaces.FabricatedType.FieldFramed)
            {
                return LormeNix.Integration.FramingModel.TrussType.FabricatedType.FieldFramed;
            }
            else if (fabricatedType == Daldaren.ServiceInterfaces.FabricatedType.Fabricated)
            {
                return LormeNix.Integration.FramingModel.TrussType.FabricatedType.Fabricated;
            }

            return LormeNix.Integration.FramingModel.TrussType.FabricatedType.Undefined;
        }

        /// <summary>
        /// Builds and fills one piece. An explicit application category overrides the selection's
        /// category only when it is not Undefined.
        /// </summary>
        IMemberPiece CreateSingleMaterialItemPiece(
            Daldaren.Materials.MaterialSelectionBase ms, Guid id,
            string label, float length, EntityTypeMember memberType,
            Daldaren.Materials.MaterialApplicationCategory daldarenApplicationCategory = Daldaren.Materials.MaterialApplicationCategory.Undefined)
        {
            // Example: a roof joist passes RetailRoofJoist, which is mapped directly; a header
            // stud passes nothing, so ms.ApplicationCategory is mapped instead.
            var appCategory = MatCatMapper.Map(daldarenApplicationCategory == Daldaren.Materials.MaterialApplicationCategory.Undefined
                ? ms.ApplicationCategory
                : daldarenApplicationCategory);

            // Create Member Piece instance
            MemberPiece mp;

            // Lumber-sheet category with sheet or user-defined flat inventory material gets an
            // area piece. Activator with nonPublic true permits a non-public parameterless
            // constructor.
            if (appCategory == MaterialApplicationCategory.LumberSheet
                && (ms.SelectedInventoryMaterial is Daldaren.Materials.IInventorySheetMaterial
                    || ms.SelectedInventoryMaterial is Daldaren.Materials.IInventoryUserDefinedFlatMaterial))
            {
                mp = (MemberPiece)Activator.CreateInstance(typeof(WoodWallAreaMemberPiece), true);
            }
            else if ((memberType == EntityTypeMember.MetalSheets || memberType == EntityTypeMember.MetalBrace)
                && ms.ApplicationCategory == Daldaren.Materials.MaterialApplicationCategory.WoodWallCrippleMetal)
            {
                // This branch tests the selection's raw category, not the override argument,
                // together with a metal sheet or brace member type.
                mp = (MemberPiece)Activator.CreateInstance(typeof(WoodWallMetalMemberPiece), true);
            }
            else
            {
                // All other cases let the factory choose the piece class from the mapped category.
                mp = ItemFactory.Create(appCategory);
            }

            // Initialize MemberPiece properties from arguments and from Material Selection object
            mp.Label = label;
            mp.ID = id;

            // Get the material from the broker if this is being created on an actual import
            if (this._modelCreationArgs != null && this._modelCreationArgs.IsProduction)
            {
                // When _modelCreationArgs is null or not production, the lookup-only GetMaterial
                // path below is used, so no material is created.
                mp.Material = Daldaren.SuiteHelpers.Materials.GetOrCreateMaterial(ms.SelectedInventoryMaterial);
            }
            else
            {
                mp.Material = Daldaren.SuiteHelpers.Materials.GetMaterial(ms.SelectedInventoryMaterial);
            }

            // Length is converted to suite units through the default units factory. EntityPiece
            // also takes plies, the on-flat flag and a consider list looked up by ID through
            // _facilityAccessor. WoodWallMetalMemberPiece takes only length, and pieces of other
            // types get no length here.
            if (mp is EntityPiece)
            {
                (mp as EntityPiece).Length = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToSuite(length);
                (mp as EntityPiece).Plies = ms.SelectedMaterialPly;
                (mp as EntityPiece).IsOnFlat = ms.SelectedMaterialIsFlat;
                (mp as EntityPiece).ConsiderList = Daldaren.SuiteHelpers.Materials.GetIConsiderList(
                    ms.SelectedInventoryConsiderList.ID, _facilityAccessor);
            }
            else if (mp is WoodWallMetalMemberPiece)
            {
                (mp as WoodWallMetalMemberPiece).Length = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToSuite(length);
            }
            // Member type is set after the type-specific fields, on every piece whatever its
            // class.
            mp.EntityMemberType = memberType;

            return mp;
        }

        /// <summary>
        /// For a header, builds one piece per stud among its internal wall members that is not
        /// ignored, using the stud's ID and material picker with the header's label. A non-header
        /// entity yields an empty list.
        /// </summary>
        IEnumerable<IMemberPiece> CreateHeaderMaterialItemPieces(ModelEntityItem materialEntityData, IEntity entity, string label, EntityTypeMember memberType)
        {
            List<IMemberPiece> memberPieceList = new List<IMemberPiece>();

            if (entity is Daldaren.Entity.IHeader)
            {
                Daldaren.Entity.IHeader header = (Daldaren.Entity.IHeader)entity;

                // Create member items for all the Y axis wall members
                foreach (IWallMember wallMember in ((IEntityContainer)header).InternalEntities.Filter(true, typeof(IWallMember)))
                {
                    if (!IgnoreEntity(wallMember)
                        && wallMember.Type == MemberType.Stud)
                    {
                        // The stud's longest length becomes the piece length, which the builder
                        // converts to suite units.
                        float length = wallMember.LongestLength();

                        var mp = CreateSingleMaterialItemPiece(
                            wallMember.Properties.MaterialPicker,
                            wallMember.ID,
                            label,
                            length,
                            MemberTypeExtensions.ToEntityTypeMember(wallMember.Type));
                        // Only EntityPiece results are kept, so a stud whose material resolves to
                        // another piece class contributes nothing.
                        if (mp is EntityPiece ep)
                        {
                            memberPieceList.Add(mp);
                        }
                    }
                }
            }
            return memberPieceList;
        }

        /// <summary>
        /// A post with no adjustable column material list yields an empty list. Otherwise the
        /// column piece uses the post's single length, PlywoodPost and the AdjustableColumn
        /// category.
        /// </summary>
        IEnumerable<IMemberPiece> CreateAdjustablePostItemPieces(IAddinPost post, string label, Daldaren.ServiceInterfaces.SingleMemberMaterialData smd)
        {
            List<IMemberPiece> memberPieceList = new List<IMemberPiece>();

            var msColumn = post.Properties.AdjustableColumnMaterialList;
            if (msColumn != null)
            {
                var mp = CreateSingleMaterialItemPiece(
                    msColumn,
                    post.ID,
                    label,
                    smd.length,
                    EntityTypeMember.PlywoodPost,
                    Daldaren.Materials.MaterialApplicationCategory.AdjustableColumn);

                memberPieceList.Add(mp);
                AddPieceInformation(post, mp);

                // A top-plate cap is added unless the column material is a cap-and-post item whose
                // series ships the top plate with the column.
                bool useTopPlate = true;
                var cpCap = msColumn.SelectedInventoryMaterial as Daldaren.Materials.IInventoryCapAndPost;
                if (cpCap != null)
                {
                    if (Daldaren.SuiteHelpers.AdjustableColumnDesignHelper.TopPlateShippedWithColumnSeries(cpCap.Series))
                    {
                        useTopPlate = false;
                    }
                }

                if (useTopPlate)
                {
                    var mseCap = post.Properties.AdjustableColumnTopPlateCapMaterialList;
                    if (mseCap != null)
                    {
                        // The cap piece has length 0 and uses PlywoodPostCap with the
                        // AdjustableColumnCap category; if the post has no cap material list, no
                        // cap piece is added.
                        var mpCap = CreateSingleMaterialItemPiece(
                            mseCap,
                            post.ID,
                            label,
                            0.0f,
                            EntityTypeMember.PlywoodPostCap,
                            Daldaren.Materials.MaterialApplicationCategory.AdjustableColumnCap);

                        memberPieceList.Add(mpCap);

                        // Column-cap series posts get an extra cap piece from the helper, built
                        // from the same cap material, label and post ID.
                        if (AdjustableColumnHelper.IsColumnCapSeries(post))
                        {
                            var mpCap2 = AdjustableColumnHelper.CreateAdditionalCapPiece(mseCap, label, post.ID);
                            memberPieceList.Add(mpCap2);
                        }
                    }
                }
            }
            return memberPieceList;
        }
        #endregion
    }
}
