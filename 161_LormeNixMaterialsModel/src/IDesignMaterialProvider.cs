/*
 * Exposes a material's design data as a list of per-record providers.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IDesignMaterialProvider
    {
        List<IDesignDataProvider> GetDesignDataList();
    }
}
