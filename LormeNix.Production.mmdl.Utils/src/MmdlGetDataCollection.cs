using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using LormeNix.Production.Output.ProductionItemObjects;

namespace LormeNix.Production.mmdl.Utils
{
    /// <summary>
    /// Gathers the job's entities of one kind (CollectionType: the name of the interface they
    /// implement, e.g. "IBeam") as rows of the dataset's dtItemObject, one member each, or, in
    /// material query mode, only the names of the materials they are made of.
    /// </summary>
    public class MmdlGetDataCollection
    {
        /// <summary>The name of the collection in progress messages.</summary>
        public string CollectionName { get; set; }

        public string CollectionType { get; set; }

        /// <summary>The place of this collection among those of one export; the items sort by it first.</summary>
        public int FetchSequence { get; set; }

        /// <summary>True: only CollectionMaterials is filled, the dataset is left alone.</summary>
        public bool MaterialQueryMode { get; set; }

        /// <summary>The materials to take; empty or null takes every material.</summary>
        public List<string> MaterialKeyList { get; set; }

        /// <summary>Progress: count, total count, status.</summary>
        public Func<int, int, string, int> FireFunc { get; set; }

        /// <summary>The progress callback under the name part 283 sets.</summary>
        public Func<int, int, string, int> f
        {
            get { return FireFunc; }
            set { FireFunc = value; }
        }

        /// <summary>The job's materials of this kind, each once, in the order first met.</summary>
        public List<string> CollectionMaterials { get; } = new List<string>();

        public void Run(DataSet dataset, IJob job)
        {
            List<IEntity> entities = job.Entities.GetAllEntitiesOfType(typeof(IEntity), true).Cast<IEntity>()
                .Where(e => e.GetType().GetInterface(CollectionType) != null).ToList();
            DataTable table = MaterialQueryMode ? null : ItemObjectDatabaseHelper.AddItemObjectTable(dataset, "dtItemObject");

            for (int i = 0; i < entities.Count; i++)
            {
                IEntity entity = entities[i];
                IMaterial material = (entity as IStructural)?.GetMaterial();
                var linear = entity as IReportInMaterialTakeoffLinear;
                string materialName = material?.ProductName ?? string.Empty;
                FireFunc?.Invoke(i + 1, entities.Count, CollectionName + " " + entity.EntityName);

                if (MaterialQueryMode)
                {
                    if (materialName.Length > 0 && !CollectionMaterials.Contains(materialName))
                        CollectionMaterials.Add(materialName);
                    continue;
                }
                if (MaterialKeyList != null && MaterialKeyList.Count > 0 && !MaterialKeyList.Contains(materialName))
                    continue;

                // Lumber sizes: the material's width is the member's thickness, its depth the
                // member's width (1.5 x 3.5 for a stud on edge).
                var item = new RectPrismObject
                {
                    EntityType = CollectionType,
                    PartLabel = entity.EntityName,
                    LevelName = entity.ContainingLevel?.Name,
                    MaterialCode = materialName,
                    MaterialID = material?.ID.ToString(),
                    ActualThickness = material?.ActualWidth ?? 0f,
                    ActualWidth = material?.ActualDepth ?? 0f,
                    Length = linear?.Length ?? 0f,
                    Profile = "Rectangular",
                    Plies = linear?.Ply ?? 1
                };
                // Members of one kind, label and material are one part: they share a match key,
                // and the consolidation adds up their plies.
                string matchKey = CollectionType + "|" + item.PartLabel + "|" + materialName;
                string sortKey = FetchSequence.ToString("D3") + "|" + item.PartLabel;
                table.Rows.Add(entity.ID, Guid.Empty, matchKey, sortKey, CollectionName, item);
            }
        }
    }
}
