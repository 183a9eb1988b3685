/*
 * A read-only design usage value; IDesignUsageMaterialHandle is the settable form.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasDesignUsage
    {
        DesignUsageTypes DesignUsage { get; }
    }
}
