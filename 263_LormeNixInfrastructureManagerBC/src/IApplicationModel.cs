/*
 * Declares one lookup that returns a BaseEntity for a Guid id.
 */
using System;
using System.Linq;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.ManagerBC
{
    public interface IApplicationModel
    {
        BaseEntity Lookup(Guid id);
    }
}
