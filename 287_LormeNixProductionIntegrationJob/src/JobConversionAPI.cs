/*
 * Builds one GroupDTO for each production group record and enriches it with data from a framing
 * model file. The model is opened through an IModelApp plugin. All of its model entity items are
 * gathered from every level group and subgroup, plus the non-model group, along with its delivery
 * bundles. Each group record then gets its job fields copied and is matched to a bundle by id or
 * by name. Its roof-truss, floor-truss and wall-panel items go through the matching transformers,
 * and null results are dropped. The stream overload writes the stream to a temporary file and then
 * runs the path overload. Protected virtual hooks let subclasses replace plugin loading and
 * file-system calls.
 */
using LormeNix.CommonData.Production;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Geometry.Objects;
using LormeNix.Integration.FramingModel;
using LormeNix.ModelApp.Interfaces;
using LormeNix.ProductionExtensions.Interfaces.Extensions;
using LormeNix.ProductionIntegration.JobConversionAPI.Interfaces;
using LormeNix.ProductionShared.DataTransferObjects;
using LormeNix.ProductionShared.DataTransferObjects.Details;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Guid = System.Guid;
using Level = LormeNix.Integration.FramingModel.BribeLio;
using ProductionGroupData = LormeNix.ManagementApp.Interfaces.Production.GroupData;
using ProductionItemData = LormeNix.ManagementApp.Interfaces.Production.ItemData;
using ProductionItemType = LormeNix.ManagementApp.Interfaces.Production.ItemType;

namespace LormeNix.ProductionIntegration.JobConversionAPI
{
    public class JobConversionAPI : IJobConversionAPI
    {
        private readonly IFloorTrussTransformer _floorTrussTransformer;
        private readonly IRoofTrussTransformer _roofTrussTransformer;
        private readonly IWallPanelTransformer _wallPanelTransformer;
        private Guid wallEntityTypeId = new Guid("eb83a180-06e1-2fc2-3691-28cd6e4ba748");

        /// <summary>
        /// Uses the transformers' parameterless constructors, so each transformer supplies its own
        /// reader and populator.
        /// </summary>
        public JobConversionAPI()
        {
            _floorTrussTransformer = new FloorTrussTransformer();
            _roofTrussTransformer = new RoofTrussTransformer();
            _wallPanelTransformer = new WallPanelTransformer();
        }

        /// <summary>
        /// The injected transformers are stored without null checks.
        /// </summary>
        public JobConversionAPI(
            IFloorTrussTransformer floorTrussTransformer,
            IRoofTrussTransformer roofTrussTransformer,
            IWallPanelTransformer wallPanelTransformer)
        {
            _floorTrussTransformer = floorTrussTransformer;
            _roofTrussTransformer = roofTrussTransformer;
            _wallPanelTransformer = wallPanelTransformer;
        }

        public IEnumerable<GroupDTO> EnhanceProductionMetaDataWithModelInfo(IEnumerable<ProductionGroupData> metaDataCollection, string modelFilePath, SenderApplication senderApplication)
        {
            var groups = new List<GroupDTO>();
            var allMmdlItems = new List<IModelEntityItem>();

            var args = new FramingModelCreationArgs
            {
                IsProduction = true
            };

            IModelApp modelApplication = CreateModelApp();

            // If the file is missing or no model app is returned, modelInfo stays null; the item
            // list and bundles then remain empty, and the transformers get no model items.
            IModelInfo modelInfo = FileExists(modelFilePath) ? modelApplication?.GetModelInfo(modelFilePath, false, args) : null;
            // The directory passed to the truss transformers is where .tre files are looked up:
            // "C:/jobs/a.mmdl" gives "C:/jobs", while a path without an extension is taken as the
            // directory itself.
            var extension = Path.GetExtension(modelFilePath);
            var modelDirectory = modelFilePath;
            if (!string.IsNullOrEmpty(extension))
            {
                modelDirectory = GetDirectoryName(modelFilePath);
            }

            var modelBundles = new List<IFramingBundle>();
            if (modelInfo is not null)
            {
                IFramingModel framingModel = modelInfo.FramingModel;
                modelBundles = framingModel.DeliveryBundles;

                IEnumerable<IGroup> groupsToProcess = framingModel.Levels.SelectMany(l => l.Groups);
                // Sets Helper's member type aliases from the model app before any item in this
                // call is transformed; this happens only when a model was loaded.
                Helper.InitializeMemberTypeAlias(modelApplication.GetMemberTypeAlias());
                
                allMmdlItems.AddRange(groupsToProcess.SelectMany(GetAllModelEntityItems));
                allMmdlItems.AddRange(framingModel.NonModelGroup.EntityItems.OfType<IModelEntityItem>());
            }

            foreach (ProductionGroupData metaData in metaDataCollection)
            {
                var groupDto = new GroupDTO
                {
                    JobNumber = metaData.JobNumber,
                    JobName = metaData.ParentName,
                    CustomerName = metaData.CustomerName,
                    GroupId = metaData.Id,
                    GroupReference = metaData.Reference,
                    RequestedDeliveryDate = metaData.RequestedDeliveryDate,
                    ScheduledDeliveryDate = metaData.ScheduledDeliveryDate,
                    AssemblyWorkStationName = metaData.AssemblyWorkStationName,
                    CuttingSchemeName = metaData.CuttingSchemeName,
                    Application = senderApplication
                };

                // The bundle id is reduced to a long and compared with the group id; if no bundle
                // matches, the bundle name is compared with the group reference.
                var modelBundle = modelBundles.FirstOrDefault(bundle => ToLong(bundle.Id) == metaData.Id) ??
                                  modelBundles.FirstOrDefault(bundle => bundle.Name == metaData.Reference);
                if (modelBundle is not null)
                {
                    groupDto.BundleName = modelBundle.Name;
                    groupDto.BundleSequence = modelBundle.SequenceNum;
                    groupDto.BundleRows = modelBundle.BundleRows.Select(Helper.ConvertBundleRowDTO).ToList();
                }

                // ToList runs each transform at this point; items are added as all roof trusses,
                // then all floor trusses, then all wall panels, whatever their pack order.
                var roofTrusses = metaData.Packs.SelectMany(p => p.Items)
                    .Where(i => i.ItemType == ProductionItemType.RoofTruss).Select(rt => 
                        _roofTrussTransformer.Transform(rt, allMmdlItems, modelDirectory, senderApplication)).ToList();
                groupDto.Items.AddRange(roofTrusses.Where(rt => rt != null));

                var floorTrusses = metaData.Packs.SelectMany(p => p.Items)
                    .Where(i => i.ItemType == ProductionItemType.FloorTruss).Select(ft =>
                        _floorTrussTransformer.Transform(ft, allMmdlItems, modelDirectory, senderApplication)).ToList();
                groupDto.Items.AddRange(floorTrusses.Where(ft => ft != null));

                var wallPanels = metaData.Packs.SelectMany(p => p.Items)
                    .Where(i => i.ItemType == ProductionItemType.WallPanel).Select(wp =>
                        _wallPanelTransformer.Transform(wp, allMmdlItems, senderApplication)).ToList();
                groupDto.Items.AddRange(wallPanels.Where(wp => wp != null));

                groups.Add(groupDto);
            }

            return groups;
        }

        /// <summary>
        /// The stream is copied from its current position into a fixed file, which FileMode.Create
        /// truncates or creates on every call; if that file is then not found, an empty list is
        /// returned.
        /// </summary>
        public IEnumerable<GroupDTO> EnhanceProductionMetaDataWithModelInfo(IEnumerable<ProductionGroupData> metaDataCollection, FileStream modelFileStream, SenderApplication senderApplication)
        {
            IEnumerable<GroupDTO> groups = new List<GroupDTO>();
            var tempMmdlPath = "C:/";
            var tempMmdlName = "temp.mmdl";
            var path = Path.Combine(tempMmdlPath, tempMmdlName);

            using (var fileStream = new FileStream(path, FileMode.Create))
            {
                modelFileStream.CopyTo(fileStream);
            }

            if (FileExists(path))
            {
               groups = EnhanceProductionMetaDataWithModelInfo(metaDataCollection, path, senderApplication);
            }

            return groups;
        }

        protected virtual IModelApp CreateModelApp()
        {
            // First() throws when the plugin search finds no IModelApp.
            return PluginsManager.GetPluginsFromAssembly<IModelApp>("*structure.integration*.dll", PluginsManager.SearchFolder.CurrentDirectory).First();
        }

        protected virtual bool FileExists(string path)
        {
            return File.Exists(path);
        }

        protected virtual string GetDirectoryName(string path)
        {
            return Path.GetDirectoryName(path);
        }

        /// <summary>
        /// Walks the group tree depth-first, adding a group's own items before its subgroups' items
        /// and skipping null item or subgroup lists.
        /// </summary>
        private IEnumerable<IModelEntityItem> GetAllModelEntityItems(IGroup group)
        {
            var allItems = new List<IModelEntityItem>();

            if (group.ItemList != null)
            {
                allItems.AddRange(group.ItemList.OfType<IModelEntityItem>());
            }
            if (group.Subgroups != null)
            {
                foreach (var subgroup in group.Subgroups)
                {
                    allItems.AddRange(GetAllModelEntityItems(subgroup));
                }
            }

            return allItems;
        }

        private long ToLong(Guid guid)
        {
            // Reads the first eight bytes of Guid.ToByteArray as an Int64 in machine byte order;
            // the remaining eight bytes are ignored, so GUIDs that differ only there map to the
            // same value.
            var longValue = BitConverter.ToInt64(guid.ToByteArray(), 0);

            return longValue;
        }
    }
}
