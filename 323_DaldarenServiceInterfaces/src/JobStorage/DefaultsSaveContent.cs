using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;
using LormeNix.TrussBase;
using static Daldaren.Serialization.SerializeHelper;

namespace Daldaren.ServiceInterfaces.JobStorage
{
    /// <summary>
    /// What a save of a job's defaults alone writes (part 185 rewrites a job file's settings with
    /// it): the job and its settings container; the other sections of the file are not part of it.
    /// </summary>
    public class DefaultsSaveContent : IStructureJobSaveContent
    {
        public DefaultsSaveContent(IJob job, ISettingsContainer<ICommonJobSettings> defaults, PersistType persistType, bool autoSaving)
        {
            Job = job;
            Defaults = defaults;
            PersistType = persistType;
            AutoSaving = autoSaving;
            ModelID = job != null ? job.ID : Guid.Empty;
        }

        public Guid ModelID { get; }
        public IModel Model { get; }
        public IEnumerable<ITrussList> Trusses { get; }
        public IEnumerable<IModelImage> Images { get; }
        public IEnumerable<IAnnotation> Annotations { get; }
        public ISettingsContainer<ICommonJobSettings> Defaults { get; }
        public IModelTemplate CreationData { get; }
        public IBCCModelData BCCSection { get; }
        public IUserEngineeringSettings UserEngineeringSettings { get; }
        public ITrussDesignsResults DesignsResults { get; }
        public IJob Job { get; }
        public PersistType PersistType { get; }
        public string OriginalFileName { get; }
        public bool AutoSaving { get; }
    }
}
