using System;
using System.Collections.Concurrent;
using Daldaren.Materials;
using Daldaren.Settings;
using Daldaren.SuiteHelpers;
using Daldaren.Serialization;
using Daldaren.Localization;
using Daldaren.Materials.DAL.Events;
using Daldaren.Shared;
using Daldaren.Materials.DAL;
using LormeNix.Materials.ModelAccess;

namespace Daldaren.Materials
{
	/// <summary>
	/// return objects based on application category, as needed
	/// </summary>
	static public class DefaultMaterials
	{
		private static readonly ConcurrentDictionary<Tuple<MaterialApplicationCategory, Guid>, InventoryMaterial> _defaultMaterials;
		private static readonly InventoryUserDefinedRectangleMaterial defaultMaterial;

		static DefaultMaterials()
		{
			// This is the shared fallback for every category; it is created once and handed out as
			// the same instance.
			defaultMaterial = new InventoryUserDefinedRectangleMaterial(
				new Guid("cf0aed18-1b6b-41d0-ae84-651e171550c8"), 
				"Default", 
				1, 1, Repository.UnknownManufacturer, false, "", Repository.UnknownDataSource, false, new ProductTags(), false);

			_defaultMaterials = new ConcurrentDictionary<Tuple<MaterialApplicationCategory, Guid>, InventoryMaterial>();
		}

		/// <summary>
		/// With sheathing changes, the app cat is strictly an abstraction of how the material will be used. Thus we want to
		/// create stronger links between the cost cat that a suite engine or UI will query on and the material app cat
		/// used in Daldaren.
		/// </summary>
		public static IInventoryMaterial DefaultDeckingMaterial( Guid facilityId )
		{
			return GetDefaultMaterial(MaterialApplicationCategory.Sheathing_RoofSheathing, facilityId);
		}

        internal static InventoryMaterial DefaultMaterial
        {
            get { return defaultMaterial; }
        }

        internal static InventoryMaterial GetDefaultMaterial(MaterialApplicationCategory applicationCategory, Guid facilityId)
        {
            // The result is cached per category and facility on first use; under a race the
            // factory may run twice.
            return _defaultMaterials.GetOrAdd(Tuple.Create(applicationCategory, facilityId), (Tuple<MaterialApplicationCategory, Guid> key) =>
            {
                if (Daldaren.Configuration.ConfigurationRouter.ReadFromDB)
                {
			        foreach (var cl in DataMap.GetConsiderLists(key.Item2).GetConsiderLists(key.Item1))
			        {
						foreach (var mat in cl.AllMaterials)
				        {
							// User-defined materials are skipped; the first other material in the
							// category's lists is chosen, otherwise the shared default.
							if (!(mat is InventoryUserDefinedMaterial))
								return mat;
						}
			        }
                }

				return DefaultMaterial;
            });
        }
    }
}
