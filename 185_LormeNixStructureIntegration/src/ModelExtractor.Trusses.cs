/*
 * Builds framing-model truss objects from truss profiles and attaches their connectors and
 * fasteners. CreateTruss fills a ModelTruss with its ID, name, entity type, application category
 * and fabrication type. It then resolves the truss design from createInfo.TrussDesignLookup,
 * swapping in a library truss when one is found. Next it sets the connection state or queues the
 * truss for post-processing, and finally calls AddAttachablesToTruss. That method adds entries
 * from the shared attachableMap, turns the design's external connections into Attachables through
 * AddMemberPieces, and adds ply-to-ply fasteners. Failures are recorded in createInfo.BrokenRules
 * or logged, and processing of later items continues.
 */
using LormeNix.BuildingCode;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.Defaults.Internal;
using LormeNix.EntityTypes;
using LormeNix.Entity.BusinessEntities.Interfaces;
using LormeNix.FabricatedItems;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Validation;
using LormeNix.Integration.FramingModel;
using LormeNix.Integration.FramingModel.Implementation;
using LormeNix.Materials.API;
using LormeNix.ModeledTruss;
using LormeNix.Settings;
using LormeNix.Structure.Integration;
using LormeNix.TrussBase;
using LormeNix.TrussBase.Interfaces;
using LormeNix.TrussHelper;
using Daldaren.Engineering;
using Daldaren.Enums;
using Daldaren.Entity;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Properties.Containers;
using Daldaren.Repositories;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Connection;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Structure.Wood.Interfaces;
using Daldaren.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LormeNix.Persistence.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessEntities;
using static LormeNix.ProductionShared.Geometry.GenericUtilities;
using IFastener = LormeNix.MaterialManagement.BusinessInterfaces.IFastener;
using IMaterial = LormeNix.MaterialManagement.BusinessInterfaces.IMaterial;
using MaterialApplicationCategory = Daldaren.Materials.MaterialApplicationCategory;
using ITruss = LormeNix.TrussBase.ITruss;

namespace LormeNix.Structure.Integration
{
    // Inside the namespace, so that it comes before the namespace LormeNix.Configuration (part 303).
    using Configuration = LormeNix.Settings.Configuration;
	public partial class ModelExtractor : IModelManager
	{
		#region Private Methods

		/// <summary>
		/// Adds any attachables to truss passing it to the model manager.
		/// </summary>
		/// <param name="truss">The truss.</param>
		/// <param name="attachableMap">The attachable map.</param>
		/// <param name="createInfo">The create information.</param>
        private void AddAttachablesToTruss(ModelTruss truss, Dictionary<System.Guid, List<IEntity>> attachableMap, FramingModelCreationInfo createInfo)
        {
            // A ModelTruss without a design gives null here, and hasTruss then chooses between the
            // design's external connections and the job-folder file lookup further down.
            ITruss modeledTruss = truss?.Truss;
            bool hasTruss = modeledTruss != null;
            List<IEntity> attachables;

            // attachableMap is keyed by truss ID, and a missing key simply means there are no
            // pre-collected attachables for this truss.
            if (attachableMap.TryGetValue(truss.ID, out attachables))
            {
                foreach (IEntity attachable in attachables)
                {
                    // When a design exists, connector entities from the map are kept only if they
                    // are metal, while non-connector entities are always kept. When there is no
                    // design, every entity in the map is kept. For example, a non-metal
                    // IConnectorGeom on a truss with a design is skipped here.
                    if (!hasTruss || !(attachable is IConnectorGeom) || (((IConnectorGeom)attachable).Properties.Type == Daldaren.Shared.DisplayProperties.ConnectorType.Metal))
                    {
                        var attachableItem = this.CreateAttachable(attachable, true, createInfo, null);
                        truss.AttachedObjects.Add(attachableItem);
                    }
                }
            }

            if (hasTruss)
            {
                // External connections are fetched from the design's pieces by this truss's ID,
                // and a null result skips the whole block.
                var externalConnections = modeledTruss.Pieces.GetExternalConnections(truss.ID);
                if (externalConnections != null)
                {
                    // Only connections that have a material and a usage other than None are turned
                    // into attachables.
                    foreach (var externalConn in externalConnections.AllExternalConnections().Where(c => c.Material != null && c.Used != LormeNix.Pieces.ExternalConnectorUsage.None))
                    {
                        // Both names are compared case-insensitively, so a connection named or
                        // made of "Nailed" or "nailed" is excluded as well.
                        if (string.Compare(externalConn.Name, "NAILED", true) != 0 && (externalConn.Material == null || string.Compare(externalConn.Material.Name, "NAILED", true) != 0)) //Filter out fake nail connections
                        {
                            try
                            {
                                // Connections default to the wood-to-wood category, and only the
                                // Angle usage switches them to the angled category.
                                MaterialApplicationCategory matcat = MaterialApplicationCategory.ConnectorWoodToWood;

                                if (externalConn.Used == LormeNix.Pieces.ExternalConnectorUsage.Angle)
                                {
                                    matcat = MaterialApplicationCategory.ConnectorWoodToWoodAngled;
                                }
                                // The attachable reuses the external connection's ID and takes the
                                // truss ID as its parent, which ties it to both.
                                var attachableItem = new Attachable
                                {
                                    Name = externalConn.Name,
                                    IsFactoryFitted = externalConn.IsFactoryFitted,
                                    IsFastenerOnly = externalConn.IsFastenerOnly,
                                    IsNailed = externalConn.IsNail,
                                    ApplicationCategoryId = MatCatMapper.MapApplicationCategory(matcat),
                                    AttachedParentId = truss.ID,
                                    ID = externalConn.ID,
                                };

                                // AddMemberPieces fills attachableItem from the first connector
                                // member and collects later members as separate attachables, which
                                // are added after the main item so it comes first in
                                // AttachedObjects.
                                List<Attachable> additionalAttachables = new List<Attachable>();
                                this.AddMemberPieces(attachableItem, externalConn.Material, EntityTypeMember.PostPlate, externalConn.Label, additionalAttachables);

                                truss.AttachedObjects.Add(attachableItem);
                                additionalAttachables.ForEach(delegate(Attachable attachable) { truss.AttachedObjects.Add(attachable); });
                            }
                            catch (Exception e)
                            {
                                // A failure on one connection is recorded as a broken rule, and
                                // the loop carries on with the next connection.
                                createInfo.BrokenRules.Add(new BrokenRule("Failed to create Connection:" + externalConn.Name, new[] { e.Message }));
                            }
                        }
                    }
                }
            }
            else
            {
                //its a placeholder truss lets look for a tre file from the nailing results
                var trussfile = Directory.GetFiles(createInfo.Job.Folder).FirstOrDefault(x => string.Equals(Path.GetFileNameWithoutExtension(x), truss.Name, StringComparison.OrdinalIgnoreCase));
                
                // The lookup matches a file's name without its extension against the truss name,
                // ignoring case, and takes only the first match. With no match the result is null
                // and nothing is read.
                if (!string.IsNullOrEmpty(trussfile))
                {
                    try
                    {
                        // The reader and the helper are created once and cached in fields for
                        // later calls. The reader is the first IReader<ITrussList> plugin from the
                        // named assembly, and if there is none, First throws and the catch below
                        // handles it.
                        if (this._trussReader == null)
                        {
                            this._trussReader = PluginsManager.GetPluginsFromAssembly<IReader<ITrussList>>("LormeNix.ReaderWriters.Utilities.dll", PluginsManager.SearchFolder.Programs).First();
                        }

                        if (this._trussHelper == null)
                        {
                            this._trussHelper = TrussHelperFactory.CreateTrussHelper();
                        }

                        // Data sections are skipped when reading. The first truss read becomes
                        // modeledTruss, which feeds only the ply-to-ply step below and is not
                        // assigned to truss.Truss.
                        modeledTruss = this._trussReader.Read(trussfile, TreSectionsToSkip.Data).FirstOrDefault();
                    }
                    catch (Exception e)
                    {
                        // Read errors are only logged, not added to BrokenRules. modeledTruss then
                        // stays null, so the ply-to-ply step is skipped.
                        SuiteLogger.Instance.WriteError(e.ToString());
                    }
                }
            }
            // Ply to ply attachables
            if (modeledTruss != null && modeledTruss.Plies > 1)
            {
                // Ply-to-ply fasteners are added only for trusses with more than one ply and at
                // least one non-null fastener set.
                if (modeledTruss.Pieces.PlyToPlyFasteners.Any(x => x != null))
                {
                    // Fastenings from all ply interfaces are grouped by FastenerID, giving one
                    // attachable per fastener. For example, two interfaces that each hold fastener
                    // F with quantity 10 yield one attachable carrying two pieces of 10.
                    var plyFastenings = modeledTruss.Pieces.PlyToPlyFasteners.Where(x => x != null).SelectMany(x => x.MemberFastenings).GroupBy(x => x.FastenerID).ToList();
                    var id = MatCatMapper.MapApplicationCategory(MaterialApplicationCategory.Fasteners);
                    foreach (var plyFastening in plyFastenings)
                    {
                        // The attachable's name, ID and piece material all come from the first
                        // fastening in the group.
                        var fastening = plyFastening.First();
                        var attachableItem = new Attachable
                        {
                            Name = fastening.Fastener.Name,
                            ApplicationCategoryId = id,
                            AttachedParentId = truss.ID,
                            ID = fastening.FastenerID,
                            IsFactoryFitted = true
                        };

                        foreach (var member in plyFastening)
                        {
                            // Each fastening in the group becomes its own piece with its own
                            // quantity, marked with true for the supported-member flag.
                            attachableItem.MemberPieceList.Add(new FastenerMemberPiece(member.Fastener, true, member.Quantity)
                            {
                                ID = member.FastenerID,
                                Label = attachableItem.Name,
                                EntityMemberType = EntityTypeMember.PostPlate,
                                Material = fastening.Material
                            });
                        }

                        truss.AttachedObjects.Add(attachableItem);
                    }
                }
            }
        }

		/// <summary>
		/// Adds the member pieces for an attachable.
		/// </summary>
		/// <param name="theAttachable">The attachable.</param>
		/// <param name="material">The material.</param>
		/// <param name="entityMemberType">Type of the entity member.</param>
		/// <param name="label">The label.</param>
		/// <param name="extraAttachables">The extra attachables.</param>
		private void AddMemberPieces(Attachable theAttachable, IMaterial material, EntityTypeMember entityMemberType, string label, IList<Attachable> extraAttachables = null, IEntity entity = null)
		{
			// The material type picks the expansion: a Connector, a WallBracingAssembly, or a
			// RolledStripBracing whose entity has single-member data each get their own handling.
			// Anything else gets one generic piece.
			if (material != null && material is Connector)
			{
				// Set connector members
				var members = new List<IConnectorPiece>((material as Connector).ConnectorPieces);
                // In the Wood configuration, when the first member's material name is not a prefix
                // of the attachable name, the member whose material name is a prefix is moved to
                // index 0. For example, attachable "ABC-2" with members "XYZ" and "ABC" ends up
                // with "ABC" first.
                if (ProgramConfiguration.IsCurrentConfiguration(Configuration.Wood) && members.Count > 1 && members[0].MemberMaterial != null && !members[0].MemberMaterial.Name.StartsWith(theAttachable.Name))
                {
                    //only allow the correct connector member to be the first member
                    var memberPiece2 = members.Find(x => x.MemberMaterial != null && theAttachable.Name.StartsWith(x.MemberMaterial.Name));
                    if (memberPiece2 != null)
                    {
                        members.Move(x => x == memberPiece2, 0);
                    }
                }
                // Member 0 fills theAttachable itself, while every later member gets a new
                // Attachable that copies its factory-fitted flag, category and parent.
                for (int memberIndex = 0; memberIndex < members.Count; memberIndex++)
				{
					//for 2+ member connectors we need to create an attachableid per member
					Attachable attachable;
					if (memberIndex != 0)
					{
						attachable = new Attachable();
					    attachable.IsFactoryFitted = theAttachable.IsFactoryFitted;
						attachable.ApplicationCategoryId = theAttachable.ApplicationCategoryId;
						attachable.AttachedParentId = theAttachable.AttachedParentId;
					}
					else
					{
						attachable = theAttachable;
					}
					var attachableConnectorPiece = members[memberIndex];
					// The attachable takes the member material's name when there is one and
					// otherwise keeps its current name.
					attachable.Name = attachableConnectorPiece.MemberMaterial?.Name ?? attachable.Name;
					// One MemberPiece is added per unit of ConnectorQuantity, so a quantity of
					// zero adds no connector piece.
					for (int s = 0; s < attachableConnectorPiece.ConnectorQuantity; s++)
					{
						attachable.MemberPieceList.Add(new MemberPiece
						{
							ID = attachable.ID,
							Label = attachableConnectorPiece.MemberMaterial?.Name,
							EntityMemberType = EntityTypeMember.PostPlate,
							Material = attachableConnectorPiece.MemberMaterial
						});
					}

					// Create fastener pieces if any

					// if fastening qty is zero replace with 1 so we still get a piece
					var connectorQuantity = Math.Max(attachableConnectorPiece.ConnectorQuantity, 1);
					// Supporting-member fasteners are flagged false and supported-member fasteners
					// true, with each count multiplied by the clamped quantity. For example, 2
					// connectors with 4 supporting nails each give one piece of 8.
					var memberFastenerPieces = ModelExtractor.CreateFastenerMemberPieces(false, connectorQuantity, attachable.ID, MaterialApi.Definitions.GetSupportingMemberFasteners(attachableConnectorPiece));
					memberFastenerPieces.AddRange(ModelExtractor.CreateFastenerMemberPieces(true, connectorQuantity, attachable.ID, MaterialApi.Definitions.GetSupportedMemberFasteners(attachableConnectorPiece)));
					foreach (var fastenerMemberPiece in memberFastenerPieces)
					{
						attachable.MemberPieceList.Add(fastenerMemberPiece);
					}

					// If there is an extra attachable add it to the list.
					if (memberIndex > 0 && extraAttachables != null)
					{
						// Only members after the first are handed back through extraAttachables.
						// When the list is null, those attachables are built but never reach the
						// caller.
						extraAttachables.Add(attachable);
					}
				}
			}
			else if (material != null && material is WallBracingAssembly)
			{
				// The assembly's bracing member becomes the single piece of theAttachable, and
				// each fixing is split out into separate attachables below.
				var wallBracingAssembly = material as WallBracingAssembly;
				theAttachable.Name = wallBracingAssembly.MemberWallBracing.Name;
				theAttachable.MemberPieceList.Add(new MemberPiece
				{
					ID = theAttachable.ID,
					Label = wallBracingAssembly.MemberWallBracing.Name,
					EntityMemberType = entityMemberType,
					Material = wallBracingAssembly.MemberWallBracing
				});
				Array.ForEach(wallBracingAssembly.Fixings.ToArray(), fixing =>
				{
					for (var i = 0; i < fixing.Count; i++)
					{
						// A fixing with Count 3 produces three attachables, each holding one piece
						// of that fastener and copying the parent's flags.
						var attachable = new Attachable
						{
							Name = fixing.Fastener.Name,
							IsFactoryFitted = theAttachable.IsFactoryFitted,
							ApplicationCategoryId = theAttachable.ApplicationCategoryId,
							AttachedParentId = theAttachable.AttachedParentId
						};
						attachable.MemberPieceList.Add(new MemberPiece
						{
							ID = attachable.ID,
							Label = fixing.Fastener.Name,
							EntityMemberType = entityMemberType,
							Material = fixing.Fastener
						});
						extraAttachables.Add(attachable);
					}
				});
			}
			else if (material is RolledStripBracing && TryGetSingleMemberMaterialData(entity, out SingleMemberMaterialData singleMemberMaterialData))
			{
				// Add piece based on bracing length.
				CreateMemberPiece(theAttachable, entity, entityMemberType, label, singleMemberMaterialData);
			}
            else
			{
				// Otherwise add single generic member piece
                theAttachable.MemberPieceList.Add(new MemberPiece
                {
                    ID = theAttachable.ID,
                    Label = label,
                    EntityMemberType = entityMemberType,
                    Material = material
                });
            }

			//if name is empty for whatever reason set to material name
			if (string.IsNullOrWhiteSpace(theAttachable.Name) && material != null)
			{
				// This fallback also covers the generic branch, where the piece label may differ
				// from the material name.
				theAttachable.Name = material.Name;
			}
		}

		/// <summary>
		/// Tries to get the Single Member material data of the entity.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="singleMemberMaterialData">The single member material data.</param>
		/// <returns>
		/// The success of finding the member material data.
		/// </returns>
		private bool TryGetSingleMemberMaterialData(IEntity entity, out SingleMemberMaterialData singleMemberMaterialData)
		{
            // The out value is cleared first so that every false return leaves it null. Success
            // requires the entity to be an IMaterialEntity whose material data for its containing
            // job is SingleMemberMaterialData.
            singleMemberMaterialData = null;
			if (entity != null)
			{
				var singleMemberMaterialDataTemp = (entity as IMaterialEntity)?.GetMaterialData(entity.ContainingJob) as SingleMemberMaterialData;
				if (singleMemberMaterialDataTemp != null)
				{
					singleMemberMaterialData = singleMemberMaterialDataTemp;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Builds one piece per dictionary entry, with quantity equal to the per-connector count
		/// times connectorQuantity. Every piece takes the attachable's ID, the fastener's name as
		/// label, and the PostPlate type, and an empty dictionary gives an empty list.
		/// </summary>
		private static List<FastenerMemberPiece> CreateFastenerMemberPieces(bool isAttachingSupportedMember, int connectorQuantity, Guid attachableID, Dictionary<IFastener, int> memberFasteners)
		{
			var retVal = new List<FastenerMemberPiece>();
			foreach (var memberFastener in memberFasteners)
			{
				var piece = memberFastener.Key;
				// For each count of connector per single connector qty,
				var fastenerQty = memberFastener.Value * connectorQuantity;
				retVal.Add(new FastenerMemberPiece(piece, isAttachingSupportedMember, fastenerQty)
				{
					ID = attachableID,
					Label = memberFastener.Key.Name,
					EntityMemberType = EntityTypeMember.PostPlate
				});
			}

			return retVal;
		}

		/// <summary>
		/// Prefers the member-problem truss's own entity type, then that of the modeled frame's
		/// design. Otherwise it returns Guid.Empty, which CreateTruss replaces with a default.
		/// </summary>
		private Guid GetEntityTypeID(ITrussProfile truss)
		{
			if (truss is IExposesMemberProblemTruss)
			{
				return ((IExposesMemberProblemTruss)truss).EntityTypeID;
			}

			var modelTruss = truss.ModeledTrussFrame().TrussDesign;

			if (modelTruss != null)
			{
				return modelTruss.EntityTypeId;
			}

			return Guid.Empty;
		}

		/// <summary>
		/// Any exception while building is recorded as a broken rule naming the truss, and the
		/// method then returns null instead of a truss.
		/// </summary>
		private IModelTruss CreateTruss(ITrussProfile truss, FramingModelCreationInfo createInfo)
		{
			try
			{
				var modelTruss = new ModelTruss
				{
					ID = truss.ID,
					Name = truss.EntityName,
					EntityTypeId = GetEntityTypeID(truss),
					ApplicationCategoryId = MatCatMapper.MapApplicationCategory(truss is IRoofJoist ? MaterialApplicationCategory.JackTruss : MaterialApplicationCategory.Truss),
					FabricatedType = GetTrussFabricationType(truss)
				};

				// With no resolved entity type, floor trusses get the floor default and roof truss
				// bases the roof default. Any other kind keeps Guid.Empty.
				if (modelTruss.EntityTypeId == Guid.Empty)
				{
					if (truss is IBasicFloorTruss)
					{
						modelTruss.EntityTypeId = EntityTypingUtility.GetDefaultEntityTypeID(EntityTypeUsageCategory.Floor);
					}
					else if (truss is IRoofTrussBase)
					{
						modelTruss.EntityTypeId = EntityTypingUtility.GetDefaultEntityTypeID(EntityTypeUsageCategory.Roof);
					}
				}

				// Basic member typing, used by truss plot renderer
				modelTruss.MemberPieceList.Add(new MemberPiece
				{
					ID = truss.ID,
					Label = truss.EntityName,
					PolygonZLocation = ProgramConfiguration.IsCurrentConfiguration(Configuration.Wood) ? UnitsFactory.DefaultInstance.DistanceToSuite((truss is IStructural ? ((IStructural)truss).BottomHeight : truss.ModeledTrussFrame()?.TrussProfile()?.MessyOffset.Y) ?? 0) : 0
				});

				// The piece added above gets a Z location only in the Wood configuration, taken
				// from the bottom height or the profile offset converted to suite units, or 0 when
				// both are null. Only basic trusses get a plan polygon, converted to suite
				// coordinates.
				if (truss is IBasicTruss)
				{
					modelTruss.PlanPolygon = ToSuiteCoordinates(((IStructural)(truss as IBasicTruss)).PlanPolygon);
				}

				// Create the truss part
				if (createInfo.TrussDesignLookup.TryGetValue(truss.ID, out ITruss design) ||
					(truss.ModeledTrussFrame().TrussDesign != null && createInfo.TrussDesignLookup.TryGetValue(truss.ModeledTrussFrame().TrussDesign.ID, out design)))
				{
					// The design is looked up first by the truss ID, then by the modeled frame
					// design's ID.
					modelTruss.Truss = design;
                    modelTruss.LibraryTrussID = TrussDesignEngineUtility.LibraryTrussID(design as IDesignTruss);

                    // When a library truss is found, it replaces the design and is given the
                    // design's model quantity, which is written into the library truss's own
                    // defaults.
                    if (modelTruss.LibraryTrussID != Guid.Empty && createInfo.TryGetLibraryTruss(modelTruss.LibraryTrussID, out ITruss libraryTruss))
                    {
                        libraryTruss.Defaults.Basics.ModelQuantity = design.ModelQuantity;
                        modelTruss.Truss = libraryTruss;
                    }
				}

				// Design status and design-by-others are copied only when the truss has defaults
				// with basics. Otherwise they keep the ModelTruss initial values.
				if (modelTruss.Truss != null && modelTruss.Truss.Defaults != null && modelTruss.Truss.Defaults.Basics != null)
				{
					modelTruss.SimpleDesignStatus = modelTruss.Truss.Defaults.Basics.SimpleDesignStatus;
					modelTruss.DesignByOthers = modelTruss.Truss.Defaults.Basics.IsDesignByOthers;
				}

                // Trusses with an engineering truss are Valid outside the Roof configuration.
                // Otherwise member-problem trusses are queued in PostProcessModelTrusses with no
                // state set here, and all other trusses are NotApplicable.
                if (truss.HasEngineeringTruss() && !ProgramConfiguration.IsCurrentConfiguration(Configuration.Roof))
                {
                    modelTruss.ConnectionState = DesignConnectionState.Valid;
                }
                else
                {
                    if (truss is IExposesMemberProblemTruss exposesMemberProblemTruss)
                    {
                        // Walls collected in _additionalConnections for this truss ID become the
                        // design's ConnectingWalls, but only when the member problem is a truss
                        // problem.
                        if (modelTruss.Truss != null && exposesMemberProblemTruss.MemberProblem is IMemberProblemTruss && _additionalConnections.Any() && _additionalConnections.ContainsKey(truss.ID))
                        {
                            modelTruss.Truss.ConnectingWalls = _additionalConnections[truss.ID];
                        }
                        createInfo.PostProcessModelTrusses.Add(new ValueTuple<ModelTruss, IExposesMemberProblemTruss>(modelTruss, exposesMemberProblemTruss));
                    }
                    else
                    {
                        modelTruss.ConnectionState = DesignConnectionState.NotApplicable;
                    }
                }



                // Attachables are added last because AddAttachablesToTruss reads modelTruss.Truss,
                // which by now may hold the library truss.
                this.AddAttachablesToTruss(modelTruss, this.attachableMap, createInfo);
				return modelTruss;
			}
			catch (Exception ex)
			{
				createInfo.BrokenRules.Add(new BrokenRule("Failed to create Truss: " + truss.EntityName, new[] { ex.Message }));
			}

			return null;
		}

        private LormeNix.Integration.FramingModel.TrussType.FabricatedType GetTrussFabricationType(ITrussProfile truss)
		{
            // The fabrication type comes from the first matching interface, and TrussDesignITruss
            // is always treated as Builtup. Builtup and Solid map to the framing-model enum, while
            // any other value or no match gives None.
            FabricatedType? fabType = null;

            if (truss is IBasicTruss basicTruss) 
			{ 
				fabType = basicTruss.FabricationType; 
			}
            else if (truss is IOutlookerInfill outlookerInfill) 
			{ 
				fabType = outlookerInfill.FabricationType; 
			}
            else if (truss is IAddinRoofSolid addinRoofSolid) 
			{ 
				fabType = addinRoofSolid.FabricationType; 
			}
            else if (truss is TrussDesignITruss)
            {
                fabType = FabricatedType.Builtup;
            }

            if (fabType.HasValue)
            {
                switch(fabType.Value)
                {
                    case FabricatedType.Builtup: 
                        return LormeNix.Integration.FramingModel.TrussType.FabricatedType.Builtup;
                    case FabricatedType.Solid: 
                        return LormeNix.Integration.FramingModel.TrussType.FabricatedType.Solid;
                }
            }

            return LormeNix.Integration.FramingModel.TrussType.FabricatedType.None;
        }

        #endregion Private Methods
    }
}
