/*
 * Turns one tract option of an elevation into a single flat item by extending the elevation
 * resource with the option's price, name, id and parent id. Price reads and writes straight
 * through to the wrapped option model. The option name is copied at construction and edited only
 * locally. MasterPlanName prefers the plan name given to the constructor and falls back to the
 * base PlanName when that was null.
 */
using LormeNix.Management.Projects.EntityFramework.Models.Tract;
using LormeNix.ProjectManagement.BusinessEntities.Annotations;
using LormeNix.ProjectManagement.BusinessEntities.Elevations;
using LormeNix.ProjectManagement.BusinessEntities.Elevations.Architectural;
using LormeNix.Projects.UI.Dialogs.TractBuilder.Resources;

namespace LormeNix.Projects.UI.Dialogs.TractBuilder
{
    public class TractOptionPivot : TractElevationResource
    {
        private readonly TractOptionElevationModel _tractOption;
        private string _planName;
        private string _tractOptionName;

        public TractOptionPivot(TractElevationModel tractElevationModel , TractOptionElevationModel tractOption , string planName) : base(tractElevationModel)
        {
            _tractOption = tractOption;
            _planName = planName;
            _tractOptionName = tractOption.TractOption.Name;
        }

        public decimal Price
        {
            get => _tractOption.Price;
            set => _tractOption.Price = value;
        }

        public string TractOptionName
        {
            get => _tractOptionName;
            set => _tractOptionName = value;
        }

        public string MasterPlanName
        {
            get => _planName ?? PlanName;
        }

        public long OptionId => _tractOption.TractOptionId;
        /// <summary>
        /// This is null for a root option that has no parent.
        /// </summary>
        public long? ParentOption => _tractOption.TractOption.ParentOptionId;
    }
}
