/*
 * Wraps one tract elevation model and exposes its fields as properties for the tract builder
 * dialog. Nothing is copied or cached, so each read goes straight to the wrapped model.
 */
using LormeNix.Management.Projects.EntityFramework.Models.Tract;
using System;

namespace LormeNix.Projects.UI.Dialogs.TractBuilder.Resources
{
    public class TractElevationResource
    {
        private readonly TractElevationModel _tractElevationModel;

        public TractElevationResource(TractElevationModel tractElevationModel)
        {
            _tractElevationModel = tractElevationModel;
        }
        public string ElevationName => _tractElevationModel.Elevation;
        public string JobName => _tractElevationModel.JobName;
        public string PlanName => _tractElevationModel?.PlanModel.PlanName;
        public string StructureName => _tractElevationModel.StructureName;
        public string StructureReferenceNumber => _tractElevationModel.StructureReference;
        public string TransactionReferenceNumber => _tractElevationModel?.PlanModel.TransactionReference;
        /// <summary>
        /// Surfaces the elevation model's DatabaseId under the name StructuresId.
        /// </summary>
        public long StructuresId => _tractElevationModel.DatabaseId;
        internal Guid? ModelId => _tractElevationModel.ModelId;
        internal TractPlanModel TractPlanModel => _tractElevationModel.PlanModel;
    }
}
