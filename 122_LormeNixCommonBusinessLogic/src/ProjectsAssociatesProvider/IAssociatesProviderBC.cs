/*
 * Contract for components that read an associate's properties from a typed data reader, given an
 * owner type.
 */
using System;
using LormeNix.Common.BusinessEntities.Organization;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessLogic.ProjectsAssociatesProvider
{
    public interface IAssociatesProviderBC
    {
        object GetPropertiesOfAssociate( TypedDataReader dataReader, Type ownerType);
    }
}
