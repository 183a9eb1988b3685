/*
 * Pairs a production-level child type with whether it should be processed and which message
 * options apply, and raises change notifications through the base Set helper.
 */
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    public class DisplayChildTypeTemplate : BaseEntity
    {
        private ProductionLevelChildType _childType;
        private bool _shouldProcess;
        private ProductionMessageOptions _messageOptions;


        /// <summary>
        /// This is the only constructor, so every instance gets all three values. The messageOption
        /// argument fills the _messageOptions field behind MessageOption.
        /// </summary>
        public DisplayChildTypeTemplate(ProductionLevelChildType childType, bool shouldProcess, ProductionMessageOptions messageOption)
        {
            _childType = childType;
            _shouldProcess = shouldProcess;
            _messageOptions = messageOption;
        }
        #region Properties
        public ProductionLevelChildType ChildType
        {
            get { return _childType; }
            set { Set(ref _childType, value, "ChildType"); }
        }

        public bool ShouldProcess
        {
            get { return _shouldProcess; }
            set { Set(ref _shouldProcess, value, "ShouldProcess"); }
        }

        public ProductionMessageOptions MessageOption
        {
            get { return _messageOptions; }
            set { Set(ref _messageOptions, value, "MessageOption"); }
        }
        #endregion
    }
}
