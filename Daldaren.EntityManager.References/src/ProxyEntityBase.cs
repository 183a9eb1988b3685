using System;
using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityManager.References
{
    /// <summary>
    /// An entity of a level reference that stands for an entity of the referenced job, by that
    /// entity's ID.
    /// </summary>
    [Serializable]
    public abstract partial class ProxyEntityBase : EntityBase
    {
        protected ProxyEntityBase(Guid proxiedEntityID)
        {
            ProxiedEntityID = proxiedEntityID;
        }

        public Guid ProxiedEntityID { get; }
    }

    /// <summary>
    /// The proxy of a model entity of the referenced job.
    /// </summary>
    [Serializable]
    public class ProxyDataEntity : ProxyEntityBase
    {
        public ProxyDataEntity(Guid proxiedEntityID) : base(proxiedEntityID)
        {
        }

        public override string EntityName
        {
            get { return ProxiedEntityID.ToString(); }
        }

        public override string EntityTypeName
        {
            get { return "Proxy"; }
        }
    }
}
