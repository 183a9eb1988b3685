/*
 * Declares an internal class with no fields, properties or methods beyond an empty public
 * constructor, so creating one does nothing beyond allocating the instance.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.Services;
using LormeNix.Common.Resources;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Resources;
using LormeNix.Materials.View.Composite;
using LormeNix.Materials.Validation;
using LormeNix.Materials.View.Material;
using Prism.Commands;
using Prism.Regions;
using LormeNix.Materials.Model;
using LormeNix.Materials.BusinessEntities.Material;

namespace LormeNix.Materials.View.Services
{
    internal class MaterialService
    {
        public MaterialService()
        {
        }
    }
}
