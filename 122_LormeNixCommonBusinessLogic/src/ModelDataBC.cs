/*
 * Stores a model as binary sections that are written separately, plus child images and trusses,
 * each child kind handled by its own business component found through BCMapper. Loading pulls the
 * trusses and all image usages after the base entity, then marks them as persisted. Inserts and
 * updates write every section except creation data once the base save reports no rules. Deletes
 * remove the persisted children, and saves replace children by deleting the Old collections and
 * inserting the current ones. The ModelData entity carries state between these steps: its Old
 * collections hold what is stored and are cleared after each successful sync.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.DataAccess;
using LormeNix.Foundation.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessLogic
{
    public class ModelDataBC : RootEntityBC<ModelData>
    {
        /// <summary>
        /// Four members return one raw section as bytes and two return child collections.
        /// SetModelData writes the sections chosen by its flags and returns null.
        /// </summary>
        public enum CustomFunction
        {
            GetCreationData,
            GetModel,
            GetDefaults,
            GetAnnotations,
            GetModelImageData,
            GetModelTrussData,
            SetModelData
        }

        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);

            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// Runs only if the base delete produced no rules. Old collections are preferred when
        /// present because they hold the persisted children; otherwise the current ones are
        /// deleted. Each failure becomes a rule named after its step rather than an exception, so
        /// trusses are still attempted after an image failure. The Old collections are cleared only
        /// when both steps succeed.
        /// </summary>
        protected override IEnumerable<BrokenRule> AfterDatabaseDelete(BaseEntity entity)
        {
            var rules = new List<BrokenRule>();

            rules.AddRange(base.AfterDatabaseDelete(entity));

            if (!rules.Any())
            {
                ModelData data = (ModelData)entity;

                try
                {
                    if (data.OldImages != null)
                    {
                        DeleteImageData(data.OldImages);
                    }
                    else
                    {
                        DeleteImageData(data.Images);
                    }
                }
                catch (Exception error)
                {
                    rules.Add(new BrokenRule(entity, "DeleteImageData", error.Message));
                }

                try
                {
                    if (data.OldTrusses != null)
                    {
                        DeleteTrusses(data.OldTrusses);
                    }
                    else
                    {
                        DeleteTrusses(data.Trusses);
                    }
                }
                catch (Exception error)
                {
                    rules.Add(new BrokenRule(entity, "DeleteTrusses", error.Message));
                }

                if (!rules.Any())
                {
                    data.ClearOldImages();
                    data.ClearOldTrusses();
                }
            }

            return rules;
        }

        /// <summary>
        /// CreationData is left out of the flags here, so it is written only through the
        /// SetModelData custom function.
        /// </summary>
        protected override IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity entity)
        {
            IEnumerable<BrokenRule> warnings = base.AfterDatabaseInsert(entity);

            // Only save the stuff if the main object was saved
            if (!warnings.Any())
            {
                //Save everything except the creation data
                SetModelData((ModelData)entity, ModelDataTypes.Annotations | ModelDataTypes.Defaults
                    | ModelDataTypes.Model | ModelDataTypes.Images | ModelDataTypes.Trusses);
            }

            return warnings;
        }

        /// <summary>
        /// Mirrors the insert path; the same flags replace the children by deleting the Old
        /// collections and inserting the current ones.
        /// </summary>
        protected override IEnumerable<BrokenRule> AfterDatabaseUpdate(BaseEntity entity)
        {
            IEnumerable<BrokenRule> warnings = base.AfterDatabaseUpdate(entity);

            // Only save the stuff if the main object was saved
            if (!warnings.Any())
            {
                //Save everything except the creation data
                SetModelData((ModelData)entity, ModelDataTypes.Annotations | ModelDataTypes.Defaults
                    | ModelDataTypes.Model | ModelDataTypes.Images | ModelDataTypes.Trusses);
            }

            return warnings;
        }

        /// <summary>
        /// When the base lookup returns null, no children are loaded and null is returned. Trusses
        /// can still come back null if the truss component is not resolved.
        /// </summary>
        public override BaseEntity Get(Guid id, long? databaseId = null)
        {
            ModelData data = (ModelData)base.Get(id);

            if (data != null)
            {
                data.Trusses = GetModelTrussData(id);
                // Images of every usage are loaded. Clearing the Old collections afterwards marks
                // the freshly loaded children as the persisted state.
                data.Images = GetModelImageData(id, ImageUsages.All);
                data.ClearOldTrusses();
                data.ClearOldImages();
            }

            return data;
        }

        /// <summary>
        /// Each case checks parameter count and types with VerifyParameters before casting; unknown
        /// values go to VerifyNotImplementedFunction and the result stays null.
        /// </summary>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;

            switch (customFunction)
            {
                case CustomFunction.GetCreationData:
                    VerifyParameters<Guid>(customFunction, parameters);
                    result = GetModelDataSection((Guid)parameters[0], ModelDataTypes.CreationData);
                    break;
                case CustomFunction.GetModel:
                    VerifyParameters<Guid>(customFunction, parameters);
                    result = GetModelDataSection((Guid)parameters[0], ModelDataTypes.Model);
                    break;
                case CustomFunction.GetDefaults:
                    VerifyParameters<Guid>(customFunction, parameters);
                    result = GetModelDataSection((Guid)parameters[0], ModelDataTypes.Defaults);
                    break;
                case CustomFunction.GetAnnotations:
                    VerifyParameters<Guid>(customFunction, parameters);
                    result = GetModelDataSection((Guid)parameters[0], ModelDataTypes.Annotations);
                    break;
                case CustomFunction.GetModelImageData:
                    VerifyParameters<Guid, ImageUsages>(customFunction, parameters);
                    result = GetModelImageData((Guid)parameters[0], (ImageUsages)parameters[1]);
                    break;
                case CustomFunction.GetModelTrussData:
                    VerifyParameters<Guid>(customFunction, parameters);
                    result = GetModelTrussData((Guid)parameters[0]);
                    break;
                case CustomFunction.SetModelData:
                    VerifyParameters<ModelData, ModelDataTypes>(customFunction, parameters);
                    SetModelData((ModelData)parameters[0], (ModelDataTypes)parameters[1]);
                    break;
                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns the stored bytes of one section exactly as the DAC supplies them, without
        /// decoding.
        /// </summary>
        private byte[] GetModelDataSection(Guid modelId, ModelDataTypes dataType)
        {
            byte[] result = ((ModelDataDAC)DAC).GetModelDataComponent(modelId, dataType);

            return result;
        }

        /// <summary>
        /// Returns null when BCMapper yields no ModelImageDataBC for this data context. Otherwise
        /// the image component's own custom function runs the query, taking the id and usage
        /// through its params overload.
        /// </summary>
        private IEnumerable<ModelImageData> GetModelImageData(Guid modelId, ImageUsages usage)
        {
            IEnumerable<ModelImageData> images = null;

            ModelImageDataBC imageBC = BCMapper.Instance.GetBC(this.DataContext, typeof(ModelImageData).Name) as ModelImageDataBC;

            if (imageBC != null)
            {
                images = (IEnumerable<ModelImageData>)imageBC.ExecuteCustomFunction(ModelImageDataBC.CustomFunction.GetModelImageDataByModelIdAndUsage,
                    modelId, usage);
            }

            return images;
        }

        /// <summary>
        /// Returns null if the DAC gives no id list or the truss component is not resolved.
        /// Otherwise each id is loaded by a separate Get call, so three ids mean three lookups, and
        /// the results are copied into an array in id order.
        /// </summary>
        private IEnumerable<TrussData> GetModelTrussData(Guid modelId)
        {
            IEnumerable<TrussData> trusses = null;

            IEnumerable<Guid> trussIds = ((ModelDataDAC)DAC).GetModelTrussIds(modelId);

            if (trussIds != null)
            {
                TrussDataBC trussBC = BCMapper.Instance.GetBC(this.DataContext, typeof(TrussData).Name) as TrussDataBC;

                if (trussBC != null)
                {
                    List<TrussData> list = new List<TrussData>();
                    foreach (Guid trussId in trussIds)
                    {
                        list.Add((TrussData)trussBC.Get(trussId));
                    }

                    trusses = list.ToArray();
                }
            }

            return trusses;
        }

        /// <summary>
        /// Writes the sections in a fixed order, annotations, creation data, defaults, then model,
        /// each only if its flag is set; images and trusses follow. For Annotations | Model the DAC
        /// is called twice, the second call receiving the stamp returned by the first, and no
        /// children are touched. Old collections are cleared only for the child kinds requested, so
        /// a sections-only call keeps pending child deletions.
        /// </summary>
        private void SetModelData(ModelData data, ModelDataTypes modelDataType)
        {
            bool saveImages = false;
            bool saveTrusses = false;

            // Invalid has no section bits set, so it would write nothing and is rejected.
            if (modelDataType == ModelDataTypes.Invalid)
            {
                throw new ArgumentException("Invalid model data type", "modelDataType");
            }

            ModelDataDAC dac = (ModelDataDAC)DAC;

            // Every section write passes the stamp returned by the previous write, starting from
            // data.TimeStamp. Only the last returned stamp is kept.
            SqlBinary timeStamp = data.TimeStamp;

            if (modelDataType.HasFlag(ModelDataTypes.Annotations))
            {
                timeStamp = dac.SetModelData(data.Id, data.Description, ModelDataTypes.Annotations, data.Annotations,
                    timeStamp);
            }

            if (modelDataType.HasFlag(ModelDataTypes.CreationData))
            {
                timeStamp = dac.SetModelData(data.Id, data.Description, ModelDataTypes.CreationData, data.CreationData,
                    timeStamp);
            }

            if (modelDataType.HasFlag(ModelDataTypes.Defaults))
            {
                timeStamp = dac.SetModelData(data.Id, data.Description, ModelDataTypes.Defaults, data.Defaults,
                    timeStamp);
            }

            if (modelDataType.HasFlag(ModelDataTypes.Model))
            {
                timeStamp = dac.SetModelData(data.Id, data.Description, ModelDataTypes.Model, data.Model,
                    timeStamp);
            }

            // Stored before the children are written, so if a child insert throws, the entity
            // already holds the stamp of the sections written.
            data.TimeStamp = timeStamp;

            if (modelDataType.HasFlag(ModelDataTypes.Images))
            {
                // Old images are deleted before the current ones are inserted, so each current
                // image is inserted again even if it was loaded earlier.
                DeleteImageData(data.OldImages);
                saveImages = true;

                ModelImageDataBC imageBC = BCMapper.Instance.GetBC(this.DataContext, typeof(ModelImageData).Name) as ModelImageDataBC;

                if (imageBC != null)
                {
                    foreach (ModelImageData imageData in data.Images)
                    {
                        imageBC.Insert(imageData);
                    }
                }
            }

            if (modelDataType.HasFlag(ModelDataTypes.Trusses))
            {
                DeleteTrusses(data.OldTrusses);
                saveTrusses = true;

                TrussDataBC trussBC = BCMapper.Instance.GetBC(this.DataContext, typeof(TrussData).Name) as TrussDataBC;

                if (trussBC != null)
                {
                    foreach (TrussData truss in data.Trusses)
                    {
                        trussBC.Insert(truss);

                        // Component files are saved for each truss right after that truss is
                        // inserted, keyed by the model Id and the truss Id.
                        dac.SaveModelComponentFiles(data.Id, truss.Id);
                    }
                }
            }

            if (saveImages)
            {
                data.ClearOldImages();
            }

            if (saveTrusses)
            {
                data.ClearOldTrusses();
            }
        }

        /// <summary>
        /// Does nothing for a null collection or when no ModelImageDataBC is resolved. Otherwise it
        /// deletes images one call at a time; an exception leaves earlier deletions in place and
        /// propagates to the caller, which AfterDatabaseDelete turns into a rule.
        /// </summary>
        private void DeleteImageData(IEnumerable<ModelImageData> images)
        {
            if (images != null)
            {
                ModelImageDataBC imageBC = BCMapper.Instance.GetBC(this.DataContext, typeof(ModelImageData).Name) as ModelImageDataBC;

                if (imageBC != null)
                {
                    foreach (ModelImageData imageData in images)
                    {
                        imageBC.Delete(imageData);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as DeleteImageData, using the truss component.
        /// </summary>
        private void DeleteTrusses(IEnumerable<TrussData> trusses)
        {
            if (trusses != null)
            {
                TrussDataBC trussBC = BCMapper.Instance.GetBC(this.DataContext, typeof(TrussData).Name) as TrussDataBC;

                if (trussBC != null)
                {
                    foreach (TrussData truss in trusses)
                    {
                        trussBC.Delete(truss);
                    }
                }
            }
        }
    }
}
