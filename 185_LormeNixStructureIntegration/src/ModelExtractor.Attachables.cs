/*
 * Turns structure entities such as connectors, wall members, shear panel members and strip braces
 * into framing-model attachables with member pieces, and sets the connection state of model
 * trusses. CreateAttachable routes connectors through CreateConnector, which finds a parent from
 * the first bearing and may drop unattached parented connectors. Other management attachables go
 * straight to CreateGenericAttachable. CreateGenericAttachable fills the label, application
 * category, material and flags, adds attachment details, then adds member pieces, and may append
 * extra attachables such as straps and tensioners to the caller's list. Creation failures are
 * added to createInfo.BrokenRules and produce null instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Shared.DisplayProperties;
using Daldaren.SuiteHelpers;
using Daldaren.Utilities;
using System.Windows.Forms;
using Point = LormeNix.Geometry.Point2D;

namespace LormeNix.Structure.Integration
{
    using LormeNix.Infrastructure;
    using LormeNix.JobFileCopierService.Interface;
    using LormeNix.ConnectionDesignData.Interfaces;
    using Daldaren.Entity;
    using Daldaren.Entity.SheetZones;
    using LormeNix.BuildingCodes;
    using LormeNix.EntityTypes;

    using LormeNix.FabricatedItems;
    using LormeNix.Foundation.Validation;
    using LormeNix.Integration.FramingModel;
    using LormeNix.Integration.FramingModel.Implementation;
    using LormeNix.Integration.Utilities;
    using LormeNix.Materials.API;
    using LormeNix.Materials.ModelAccess;
    using LormeNix.MaterialManagement.BusinessInterfaces;
    using Daldaren.ModelItems;
    using Daldaren.Materials;
    using Daldaren.Member;
    using Daldaren.ServiceInterfaces;
    using Daldaren.ServiceManager;
    using Daldaren.Settings;
    using Daldaren.Shared;
    using Daldaren.SharedDisplayProperties;
    using Daldaren.Suite.SuiteAPIs.Members;
    using Daldaren.Suite.SuiteAPIs.TrussSets;
    using Daldaren.Suite.UIDesign;
    using Daldaren.SuiteHelpers;
    using LormeNix.Structure.Data.Initializer;
    using Daldaren.Geometry;
    using LormeNix.Infrastructure.Integration;
    using LormeNix.Structure.Integration.Core;
    using LormeNix.Structure.Integration.Services;
    using LormeNix.Engineering.Environment;
    using LormeNix.Common.Extensions;
    using Daldaren.Defaults;
    using LormeNix.Structure.Integration.ModelPersistence;
    using MaterialApplicationCategory = Daldaren.Materials.MaterialApplicationCategory;
    using IMaterial = LormeNix.MaterialManagement.BusinessInterfaces.IMaterial;
    using IWoodWall = Daldaren.Entity.IWoodWall;
    using IShearPanelWoodComponent = Daldaren.Entity.IShearPanelWoodComponent;
    using MemberType = Daldaren.Member.MemberType;

    /// <summary>
    /// Gets the models from the structure.
    /// </summary>
    public partial class ModelExtractor : IModelManager
    {
	    /// <summary>
	    /// Sets each model truss's ConnectionState from its design state. Trusses that are not
	    /// designed get a warning state when their name is shared by more than one truss that is
	    /// not the parent of a truss set.
	    /// </summary>
	    private void PostProcessModelTrusses(IList<(ModelTruss modelTruss, IExposesMemberProblemTruss truss)> postProcessModelTrusses)
	    {
		    // Groups every entry by truss name so the branches below can count how many non-parent
		    // trusses share the current name. For example, three entries named "T1", one of which
		    // is a set parent, give a count of 2 and therefore the warning state.
		    var result = postProcessModelTrusses.ToLookup(t => t.modelTruss.Name);
		    foreach (var (modelTruss, entity) in postProcessModelTrusses)
		    {
			    // This cast throws if the member problem is not a truss member problem, and
			    // nothing in this method catches it.
			    var mp = (IMemberProblemTruss)entity.MemberProblem;
			    switch (mp.TrussDesignData.TrussDesignState)
			    {
				    // Queued, multi-version queued, in-progress and designed trusses are all
				    // reported as Designed.
				    case TrussDesignStates.InQueue:
				    case TrussDesignStates.Designed:
				    case TrussDesignStates.DesignInProgress:
				    case TrussDesignStates.InMultiVersionQueue:
					    modelTruss.ConnectionState = DesignConnectionState.Designed;
					    break;

				    case TrussDesignStates.NotDesigned:
					    // The count includes the current truss itself when it is not a set parent,
					    // so only a real duplicate name pushes the count above 1.
					    if (result[modelTruss.Name].Where(t => !t.truss.IsParentTrussInSet).Count() > 1)
					    {
						    modelTruss.ConnectionState = DesignConnectionState.NotProcessedWarningOnMultiple;

					    }
					    else
					    {
						    modelTruss.ConnectionState = DesignConnectionState.Processed;
					    }
					    break;
				    // NONE and any unlisted state use the same duplicate check as NotDesigned, but
				    // fall back to NotProcessed instead of Processed.
				    case TrussDesignStates.NONE:
				    default:
					    if (result[modelTruss.Name].Where(t => !t.truss.IsParentTrussInSet).Count() > 1)
					    {
						    modelTruss.ConnectionState = DesignConnectionState.NotProcessedWarningOnMultiple;
					    }
					    else
					    {
						    modelTruss.ConnectionState = DesignConnectionState.NotProcessed;
					    }

					    break;
			    }
		    }
	    }
	    /// <summary>
	    /// Passes Guid.Empty as the parent, so connectors take their parent from their bearings.
	    /// </summary>
	    private IAttachable CreateAttachable(IEntity ent, bool attached, FramingModelCreationInfo createInfo, IList<Attachable> extraAttachables = null)
        {
            return this.CreateAttachable(ent, attached, createInfo, Guid.Empty, extraAttachables);
        }

        private IAttachable CreateAttachable(
	        IEntity ent,
	        bool attached,
	        FramingModelCreationInfo createInfo,
	        Guid parentID,
	        IList<Attachable> extraAttachables = null)
        {
			// Connectors are checked first, so an entity that is both a connector and a management
			// attachable always takes the connector path.
			if (ent is IConnectorGeom connectorGeom)
			{
				return this.CreateConnector(connectorGeom, attached, createInfo, parentID, extraAttachables: extraAttachables);
			}

            // Management attachables use their own ParentID. The parentID argument and the
            // attached flag are ignored here, and they are never treated as hold-downs.
            if (ent is IManagementAttachable mangement)
			{
				return this.CreateGenericAttachable(ent, mangement.ParentID, createInfo, false, extraAttachables: extraAttachables);
			}
            // Entities that match neither type give null, so callers must handle a null
            // attachable.
            return null;
        }
        /// <summary>
        /// Uses only the first bearing. For a hanger condition the parent is the supporting member,
        /// otherwise the supported member. Returns null when there is no connector or no bearing.
        /// </summary>
        private static IEntity ConnectorParent(IConnectorGeom cgm)
        {
            if (cgm != null)
            {
                if (cgm.MyBearings != null && cgm.MyBearings.Count > 0)
                {
                    if (cgm.MyBearings[0].HangerCondition)
                    {
                        return cgm.MyBearings[0].ISupporter;
                    }

                    return cgm.MyBearings[0].ISupported;
                }
            }

            return null;
        }
        /// <summary>
        /// Convenience overload with no explicit parent and no extra-attachable list.
        /// </summary>
        private IAttachable CreateConnector(IConnectorGeom cgm, bool attached, FramingModelCreationInfo createInfo)
        {
            return this.CreateConnector(cgm, attached, createInfo, Guid.Empty, null);
        }

        private IAttachable CreateConnector(IConnectorGeom cgm, bool attached, FramingModelCreationInfo createInfo, Guid parentID, IList<Attachable> extraAttachables = null)
        {
            try
            {
                // A parent is looked up from the bearings only when the caller supplied none.
                if (parentID == Guid.Empty)
                {
                    var bearingParent = ConnectorParent(cgm);
                    if (bearingParent != null)
                    {
                        parentID = bearingParent.ID;
                    }
                }

                // An unattached connector that has a parent is skipped. Unattached connectors are
                // only emitted when no parent could be found.
                if (!attached && parentID != Guid.Empty)
                {
                    return null;
                }
               // HangerTieHole connectors are flagged as hold-downs, which gives them the
               // hold-down application category. The cast to IEntity throws for a connector that
               // is not an entity, and the catch below records that.
               return this.CreateGenericAttachable((IEntity)cgm, parentID, createInfo, cgm.ConnectorType == ConnectorType.HangerTieHole, extraAttachables);

            }
            #region Catches

            catch (Exception e)
            {
                // The exception message is kept as the rule detail, and the method then returns
                // null.
                createInfo.BrokenRules.Add(new BrokenRule("Failed to Create Connector: " + cgm.EntityName, new[] { e.Message }));
            }

            #endregion

            return null;
        }

        /// <summary>
        /// Builds one attachable whose ID matches the entity. Straps and tensioners created along
        /// the way are appended to extraAttachables, so the list must be non-null for those
        /// entities. Otherwise the Add throws and the failure is recorded as a broken rule.
        /// </summary>
        private IAttachable CreateGenericAttachable(IEntity ent, Guid parentID, FramingModelCreationInfo createInfo, bool holdDown, IList<Attachable> extraAttachables = null)
        {
            try
            {
	            // Declare variables.
                Attachable attachable = new Attachable();
                // Cleared by the shear panel and strip brace branches once they have added their
                // own pieces, so the default AddMemberPieces call is skipped.
                bool addMemberPiece = true;
                attachable.ID = ent.ID;
                string label = null;
                // Label precedence: a non-null entity label's text, then a sheet member's parent
                // component name, then the entity name.
                if (ent is IEntityLabel labelEntity && labelEntity.Label != null)
                {
                    label = labelEntity.Label.Text;
                }
                else if (ent is ISheetMember sheetMemberEntity)
                {
                    label = sheetMemberEntity.ParentComponentName;
                }
                else
                {
                    label = ent.EntityName;
                }

                attachable.Name = label;
                // Throws for entities that are not management attachables, and the catch turns
                // that into a broken rule.
                var managementAttachable = (IManagementAttachable)ent;

                var entityMemberType = managementAttachable.EntityTypeMember;

                // When no member type is set, a wood wall member's structure type is mapped by
                // enum name. If there is no matching name, the type stays None.
                if (entityMemberType == EntityTypeMember.None)
				{
					if (ent is IWoodWallMember woodWallMember)
					{
						if (TryConvertStructureMemberType(woodWallMember.Type, out var memberType))
						{
							entityMemberType = memberType;
						}
					}
				}

                // Fasteners are reported as delivery inserts. The hold-down flag only applies when
                // the category is not Fasteners.
                if (managementAttachable.MaterialApplicationCategory == MaterialApplicationCategory.Fasteners)
                {
                    attachable.ApplicationCategoryId = MatCatMapper.MapApplicationCategory(MaterialApplicationCategory.DeliveryInsert);
                }
                else if (holdDown)
                {
                    attachable.ApplicationCategoryId = MatCatMapper.MapApplicationCategory(MaterialApplicationCategory.FramingConnectors_Holdown);
                }
                else
                {
                    attachable.ApplicationCategoryId = MatCatMapper.MapApplicationCategory(managementAttachable.MaterialApplicationCategory);
                }

                IMaterial mat = null;
                // An empty MaterialID means no material lookup, so the attachable and its default
                // pieces get a null material.
                if (managementAttachable.MaterialID != Guid.Empty)
                {
                    mat = Daldaren.SuiteHelpers.Materials.GetMaterialByID(managementAttachable.MaterialID);
                }

                // Factory fitting mirrors IsAttached, but may be turned off further down for
                // headers.
                attachable.IsFactoryFitted = managementAttachable.IsAttached;
                attachable.AttachedParentId = parentID;
                attachable.IsNailed = managementAttachable.IsNailed;
                attachable.Material = mat;
                attachable.IsFastenerOnly = managementAttachable.IsFastenerOnly;

                AddAttachmentDetails(ent, attachable);

                // Wall members also carry their fabricated type. A header in a field-framed wall
                // whose fabricated type maps to Specific is forced to unattached.
                if (ent is IWoodWallMember woodWallMemberEntity)
                {
                    var ft = woodWallMemberEntity.GetFabricatedType();
                    attachable.FabricatedType = MapFabricatedType(ft);

                    //Convert Generic Header to unAttached
                    if (woodWallMemberEntity.Parent is IHeader
                        && MapWallFabricationType(woodWallMemberEntity.ParentWall) == FabricatedType.FieldFramed
                        && (LormeNix.Integration.FramingModel.TrussType.FabricatedType)attachable.FabricatedType == LormeNix.Integration.FramingModel.TrussType.FabricatedType.Specific)
                    {
                        attachable.IsFactoryFitted = false;
                    }
                }


                // Only shear panel members whose parent is a wood shear panel component are
                // handled here. Other shear panel members fall through to the default piece path.
                if (ent is IShearPanelMember shearPanelMemberEntity)
                {
                    if (shearPanelMemberEntity.Parent is IShearPanelWoodComponent shearWood)
                    {
                        // Set the entity type member to shear panel strap.
                        entityMemberType = EntityTypeMember.ShearPanelStrap;

                        // Add strapping extra attachables when strapping attachment is strapping.
                        if (shearWood.Properties.StrappingAttachment.ToString().Equals(StrappingAttachment.Strapping.ToString()))
                        {
                            // Each strap becomes its own attachable in extraAttachables, not a
                            // piece of this one.
                            foreach (var shearPanelStrap in shearWood.Entities.Where(x => x is ShearPanelStrap))
                            {
                                AddShearPanelStrapping(attachable, shearPanelStrap as ShearPanelStrap, extraAttachables, false, shearPanelStrap.EntityName);
                            }
                        }

                        // When strapping attachment is sheathing. Add strapping directly to the shear panel.
                        if (shearWood.Properties.HFPanelTypeSelection == HFPanelType.Strap || shearWood.Properties.HFPanelTypeSelection == HFPanelType.HF)
                        {
                            // Only strap and HF panel types add a piece for the panel itself. With
                            // sheathing attachment, each strap is also added as a piece of this
                            // attachable. The attachment and panel checks compare enum names
                            // through ToString.
                            CreateMemberPiece(attachable, ent, entityMemberType, label);

                            if (shearWood.Properties.StrappingAttachment.ToString().Equals(StrappingAttachment.Sheathing.ToString()))
                            {
                                foreach (var shearPanelStrap in shearWood.Entities.Where(x => x is ShearPanelStrap).ToList())
                                {
                                    CreateMemberPiece(attachable, shearPanelStrap, entityMemberType, label);
                                }
                            }
                        }
	                    // Set flag to false since already added to attachable.
                        addMemberPiece = false;
                    }
                }

                // For strip braces, tensioners are added first, as separate extra attachables.
                var stripBraceMemberEntity = ent as IStripBraceMember;

                if (stripBraceMemberEntity != null)
                {
                    AddTensioners(attachable, ent as IStripBraceMember, extraAttachables);
                }

                if (stripBraceMemberEntity != null)
                {
                    // When the brace's own member type maps to a different entity member type,
                    // that type wins and a single piece is built for it, replacing the default
                    // piece path.
                    if (MemberTypeExtensions.ToEntityTypeMember(stripBraceMemberEntity.MemberType) != entityMemberType)
                    {
                        entityMemberType = MemberTypeExtensions.ToEntityTypeMember(stripBraceMemberEntity.MemberType);
                        CreateMemberPiece(attachable, ent, entityMemberType, label);
                        addMemberPiece = false;
                    }
                }


                // The default path hands the material, member type, label and entity to
                // AddMemberPieces, which may also use extraAttachables.
                if (addMemberPiece)
                {
                    AddMemberPieces(attachable, mat, entityMemberType, label, extraAttachables, ent);
                }
                return attachable;
            }
            #region Catches

            catch (Exception e)
            {
                // Any failure above drops the whole attachable. Extra attachables already added to
                // the caller's list stay there.
                createInfo.BrokenRules.Add(new BrokenRule("Failed to create Generic Attachable: " + ent.EntityName, new[] { e.Message }));
            }

            #endregion

            return null;
        }

        /// <summary>
        /// Maps a member type to the entity member type with the same enum name. Any parse failure
        /// is swallowed and gives false with None.
        /// </summary>
        private static bool TryConvertStructureMemberType(MemberType memberType, out EntityTypeMember entityMemberType)
        {
            entityMemberType = EntityTypeMember.None;
            try
            {
                entityMemberType = (EntityTypeMember)Enum.Parse(typeof(EntityTypeMember), memberType.ToString());
                return true;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Attachment details are only gathered in the Fastener configuration and only for concrete
        /// ConnectorGeom instances.
        /// </summary>
        private static void AddAttachmentDetails(IEntity ent, Attachable attachable)
        {
			#region Add Attachment Details

            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Fastener) && ent is ConnectorGeom connectorGeom)
            {
                var attachmentDetails = new AttachmentDetails();

                GetInternalAndExternalLabelsAndTheirPositions(connectorGeom, attachmentDetails);

                // Only the first supported structure is used. If it is not a SupportedStructure,
                // the as-cast yields null and FillAttachmentDetails leaves the attachable without
                // details.
                FillAttachmentDetails(attachable, attachmentDetails, connectorGeom.Supported[0] as SupportedStructure, connectorGeom.Supporter);
            }

			#endregion
        }

        /// <summary>
        /// Does nothing when both external labels are blank. Details are attached only when both a
        /// supported and a supporter structure exist, and the labels and connection face names are
        /// copied from them.
        /// </summary>
        private static void FillAttachmentDetails(Attachable attachable, AttachmentDetails attachmentDetails, SupportedStructure supported, SupporterStructure supporter)
        {
	        if (String.IsNullOrWhiteSpace(attachmentDetails.SupportedMemberExternalLabel) && String.IsNullOrWhiteSpace(attachmentDetails.SupportingMemberExternalLabel))
	        {
		        return;
	        }

	        if (supported != null && supporter != null)
	        {
		        attachmentDetails.SupportedEntity = supported.label;
		        attachmentDetails.SupportedConnectionFace = supported.ConnectionFace.ToString();
		        attachmentDetails.SupportingEntity = supporter.label;
		        attachmentDetails.SupportingConnectionFace = supporter.ConnectionFace.ToString();

		        attachable.AttachmentDetails = attachmentDetails as IAttachmentDetails;
	        }
        }

        private static void GetInternalAndExternalLabelsAndTheirPositions(IConnectorGeom connectorGeom, AttachmentDetails attachmentDetails)
        {
            // Labels and connection locations come only from the selected design of a design
            // connector that has at least one design and a non-empty solution list. Otherwise the
            // details stay empty, and the blank-label check in FillAttachmentDetails discards
            // them.
            if (connectorGeom is IDesignConnectorGeom designConnectorGeom && designConnectorGeom.DesignCount > 0)
            {
                var solutionList = connectorGeom.Properties.SolutionList;
                if (solutionList != null && solutionList.Any())
                {
                    var selectedDesign = solutionList.SelectedDesign;
                    if (selectedDesign != null)
                    {
                        attachmentDetails.SupportedMemberInternalLabel = selectedDesign.SupportedMemberInternalLabel;
                        attachmentDetails.SupportedMemberExternalLabel = selectedDesign.SupportedMemberExternalLabel;
                        FPoint supportedConnectionLocationFinal = selectedDesign.SupportedConnectionLocationFinal;
                        // Coordinates are converted with DistanceToSuite before being stored as a
                        // 2D point.
                        attachmentDetails.SupportedConnectionLocation = new Point(
	                        UnitsFactory.DefaultInstance.DistanceToSuite(supportedConnectionLocationFinal.X),
	                        UnitsFactory.DefaultInstance.DistanceToSuite(supportedConnectionLocationFinal.Y));
                        attachmentDetails.SupportingMemberInternalLabel = selectedDesign.SupportingMemberInternalLabel;
                        attachmentDetails.SupportingMemberExternalLabel = selectedDesign.SupportingMemberExternalLabel;
                        // The same local is reused here to hold the supporting member's location.
                        supportedConnectionLocationFinal = selectedDesign.SupportingConnectionLocationFinal;
                        attachmentDetails.SupportingConnectionLocation =  new Point(
	                        UnitsFactory.DefaultInstance.DistanceToSuite(supportedConnectionLocationFinal.X),
	                        UnitsFactory.DefaultInstance.DistanceToSuite(supportedConnectionLocationFinal.Y));
                    }
                }
            }
        }

        /// <summary>
        /// Builds one piece from the material selection and length, with the Undefined application
        /// category. It appends the piece to the attachable, then lets AddPieceInformation add
        /// entity-specific data.
        /// </summary>
        private void CreateMemberPiece(
	        Attachable attachable,
	        IEntity entity,
	        EntityTypeMember entityMemberType,
	        string label,
	        SingleMemberMaterialData smd)
        {
	        var piece = CreateSingleMaterialItemPiece(smd.materialSelection, entity.ID, label, smd.length, entityMemberType, MaterialApplicationCategory.Undefined);
	        attachable.MemberPieceList.Add(piece);
	        AddPieceInformation(entity, piece);
        }

        private void CreateMemberPiece(
	        Attachable attachable,
	        IEntity entity,
	        EntityTypeMember entityMemberType,
	        string label)
        {
	        // When no single-member material data is available for the entity, no piece is added
	        // and no error is reported.
	        if (TryGetSingleMemberMaterialData(entity, out var smd))
	        {
		        CreateMemberPiece(attachable, entity, entityMemberType, label, smd); 
	        }
        }

        /// <summary>
        /// The strap attachable inherits the parent ID and application category of the panel's
        /// attachable. It gets one ShearPanelStrap piece, but only if material data is found.
        /// </summary>
        private void AddShearPanelStrapping(Attachable attachable, ShearPanelStrap entity, IList<Attachable> extraAttachables, bool isFactoryFitted, string label)
        {
            var sheet = new Attachable { Name = label, IsFactoryFitted = isFactoryFitted, AttachedParentId = attachable.AttachedParentId, ApplicationCategoryId = attachable.ApplicationCategoryId, };
            CreateMemberPiece(sheet, entity, EntityTypeMember.ShearPanelStrap, label);
            extraAttachables.Add(sheet);
        }

        /// <summary>
        /// Only cross braces get tensioners. For each licensed tensioner material that resolves,
        /// the brace's Tensioners count of attachables is added. For example, two resolvable
        /// tensioners and a count of 2 give four attachables.
        /// </summary>
        private static void AddTensioners(Attachable a, IStripBraceMember ent, IList<Attachable> extraAttachables)
        {
	        IInventoryMaterial mat = null;

            if (!ent.Properties.IsCross())
            {
                return;
            }

            foreach (var tensioner in MaterialApi.Instance.DataHandle.MaterialCategoryCollection.FastenerLicensedMaterials.OfType<TensionerHandle>())
            {
	            // The lookup here only decides whether the tensioner is skipped. The piece's
	            // material comes from a separate FindIMaterial call.
	            if (!Daldaren.SuiteHelpers.Materials.TryGetMaterial(tensioner.Id, out mat))
	            {
		            continue;
	            }

                // Every tensioner shares the brace's attachment setting and its parent's attached
                // parent ID.
                var isAttached = ent.Properties.TensionerAttachment == Attachment.Attached;

                for (int i = 0; i < ent.Properties.Tensioners; i++)
                {
                    var attachable = new Attachable { Name = tensioner.Name, IsFactoryFitted = isAttached, ApplicationCategoryId = MatCatMapper.MapApplicationCategory(MaterialApplicationCategory.Tensioner), AttachedParentId = a.AttachedParentId,};
	                attachable.MemberPieceList.Add(new MemberPiece { ID = attachable.ID, Label = tensioner.Name, EntityMemberType = EntityTypeMember.None, Material = MaterialApi.Definitions.FindIMaterial(tensioner.Id) });

	                extraAttachables.Add(attachable);
                }

            }
        }

        /// <summary>
        /// Asks the parent wood wall for the member's cut-list label. Returns "?" when the entity
        /// does not fit the wall interfaces or the wall returns null.
        /// </summary>
        private string GetConsolidatedWallMemberLabel(IEntity entity)
        {
            var label = "?";
            if (entity is IDisplayInWallCutList entityInWall && entity is IMaterialEntity materialEntity && materialEntity is IBelongInWall belongInWall && belongInWall.ParentWall is IWoodWall parentWall)
            {
                var result = parentWall.GetCutListMemberLabel(entityInWall);
                if (result != null)
                {
                    label = result;
                }
            }
            return label;
        }

        /// <summary>
        /// Only beams have a frame location. Null or non-beam entities give NotSet.
        /// </summary>
        private FrameLocation GetFrameLocation(IEntity entity)
        {
            FrameLocation frameLocation = FrameLocation.NotSet;
            if (entity != null && entity is IBeam)
            {
                frameLocation = (entity as IBeam).GetBeamLocation;
            }
            return frameLocation;
        }
    }
}
