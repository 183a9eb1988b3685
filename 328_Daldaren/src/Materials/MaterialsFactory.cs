/*
 * Caches one shared instance material per inventory material, in two static dictionaries keyed by
 * inventory ID: one for rotated (flat) use and one for unrotated (edge) use.
 * CreateMaterialInstance asks FindMatchingMaterial for a cached match and creates and stores a new
 * instance only when none is found. The alternate-ID overload resolves an inventory material
 * through the material API and suite helpers, then hands it to the first overload.
 */
using LibMaterials;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.MaterialManagement.BusinessEntities;
using Daldaren.Conversion;
using Daldaren.SuiteHelpers;
using Daldaren.Shared;
using Daldaren.Versions;
using System;
using System.Collections.Generic;

namespace Daldaren.Materials
{
    public static class MaterialsFactory
    {
        /// <summary>
        /// Holds unrotated instances; its object also serves as the lock guarding both
        /// dictionaries.
        /// </summary>
        private static Dictionary<Guid, IMaterial> _instanceMaterialsEdge = new Dictionary<Guid, IMaterial>();
        private static Dictionary<Guid, IMaterial> _instanceMaterialsFlat = new Dictionary<Guid, IMaterial>();

        static MaterialsFactory()
        {
        }

        private static bool FindMatchingMaterial(IInventoryMaterial inventoryMaterial, bool isRotated, out IMaterial instanceMaterial)
        {
            instanceMaterial = null;
            // A rotated request searches only the flat cache, so one inventory material can have
            // one cached instance per orientation.
            var instanceMaterials = (isRotated) ? _instanceMaterialsFlat : _instanceMaterialsEdge;

            // Generic-manufacturer materials are matched by content, not by ID, so distinct
            // generic inventory materials with equal properties reuse one instance.
            if (inventoryMaterial.Manufacturer.ID == MaterialManufacturers.GenericManufacturer.ID)
            {
                // look for a material that matches dimensions as well as any other identifying parameters
                foreach (var mat in instanceMaterials.Values)
                {
                    if (mat.Manufacturer.ID        == inventoryMaterial.Manufacturer.ID &&
                        mat.MaterialCategory       == inventoryMaterial.MaterialCategory &&
                        Math.Abs(mat.ActualDepth - inventoryMaterial.ActualDepth) < Units.ToleranceDistance &&
                        Math.Abs(mat.ActualWidth - inventoryMaterial.ActualWidth) < Units.ToleranceDistance &&
                        mat.ProductName            == inventoryMaterial.Name)
                    {
                        var invMatCustom = inventoryMaterial as IInventoryUserDefinedMaterial;
                        var matCustom    = mat as IUserDefinedMaterial;

                        // A pair matches only if both are user-defined with equal ProductWeight or
                        // neither is user-defined; a mixed pair or a weight difference moves on to
                        // the next cached material.
                        if (invMatCustom != null && matCustom != null)
                        {
                            if (invMatCustom.ProductWeight != matCustom.ProductWeight)
                                continue;

                            instanceMaterial = mat;
                            return true;
                        }
                        else if(invMatCustom == null && matCustom == null)
                        {
                            instanceMaterial = mat;
                            return true;
                        }
                    }
                }
            }
            else if(instanceMaterials.TryGetValue(inventoryMaterial.ID, out instanceMaterial))
            {
                // Any other manufacturer is found only by an exact inventory ID key.
                return true;
            }

            return false;
        }

        public static IMaterial CreateMaterialInstance(IInventoryMaterial inventoryMaterial, bool isRotated = false)
        {
            IMaterial instanceMaterial;
            // The lookup and the insertion run under one lock, since the dictionaries may not be
            // read while another thread inserts.
            lock (_instanceMaterialsEdge)
            {
                if (!FindMatchingMaterial(inventoryMaterial, isRotated, out instanceMaterial))
                {
                    // create and store NEW instance
                    instanceMaterial = InstanceMaterial.NewInstance(inventoryMaterial, isRotated);
                    // The new instance is stored under the inventory ID, the key that later
                    // non-generic lookups use.
                    if(isRotated)
                        _instanceMaterialsFlat.Add(inventoryMaterial.ID, instanceMaterial);
                    else
                        _instanceMaterialsEdge.Add(inventoryMaterial.ID, instanceMaterial);
                }
            }

            return instanceMaterial;
        }

        public static IMaterial CreateMaterialInstance(string alternateID, Guid manufacturerID)
        {
            IMaterial matInstance = null;
            var manufacturer = MaterialApi.Instance.GetManufacturer(manufacturerID);            
            // A null result at any step of this lookup chain makes the method return null.
            var material = MaterialApi.Definitions.FindMaterialUsingAlternateID(alternateID, manufacturer);

            if (material != null)
            {
                var baseMaterial = SuiteHelpers.Materials.GetMaterialHandleByID(material.Id);

                if (baseMaterial != null)
                {
                    var matInv = SuiteHelpers.Materials.GetInventoryMaterial(baseMaterial);

                    if (matInv != null)
                    {
                        // Instances made by alternate ID are always the unrotated (edge) variant.
                        matInstance = CreateMaterialInstance(matInv, false);
                    }
                }
            }

            return matInstance;
        }
    }
}
