using System;


namespace LormeNix.Administration.BusinessEntities.Proxies
{
    /// <summary>
    /// Immutable proxy for a rate group: the id, name and group type are fixed when it is built.
    /// </summary>
    [Serializable]
    public class RateGroupModel
    {
        /// <summary>
        /// Readonly fields with getters only, so an instance can be shared without copying.
        /// </summary>
        private readonly Guid _rateGroupId;
        /// <summary>
        /// Gets rate group id of the model
        /// </summary>
        public Guid RateGroupId { get { return _rateGroupId; } }

        private readonly string _rateGroupName;
        /// <summary>
        /// Gets rate group name of the model
        /// </summary>
        public string RateGroupName { get { return _rateGroupName; } }

        private readonly Guid _groupTypeId;
        /// <summary>
        /// Gets rate group type of the model
        /// </summary>
        public Guid GroupTypeId { get { return _groupTypeId; } }
        /// <summary>
        /// constructor of RateGroupModel
        /// </summary>
        /// <param name="rateGroupId">Id of the rate group proxy</param>
        /// <param name="rateGroupName">Name of the rate group proxy</param>
        public RateGroupModel(Guid rateGroupId, string rateGroupName, Guid groupTypeId)
        {
            _rateGroupId = rateGroupId;
            _rateGroupName = rateGroupName;
            _groupTypeId = groupTypeId;
        }
        
    }
}
