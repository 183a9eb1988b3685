/*
 * Declares pricing data access. It reads a priceable structure, settings, labor cost schemes, a
 * company profile and material cost categories. It also inserts a setting and deletes a
 * structure's delivery calculations.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Pricing
{
	using System;
	using System.Collections.Generic;
	using LormeNix.Management.Projects.EntityFramework.Models;
	using LormeNix.Management.Projects.EntityFramework.Models.JobInfo;
	using LormeNix.Management.Projects.EntityFramework.Models.Pricing;

	public interface IPricingRepository
	{
		StructureModel GetPriceableStructure(long structureDatabaseId);

		/// <summary>
		/// A setting is located by two Guids together, a view id and an owner id.
		/// </summary>
		SettingsModel GetSettingsModel(
			Guid viewId,
			Guid ownerId);

		IEnumerable<LaborCostSchemeModel> GetLaborCostSchemes();

		CompanyProfileModel GetCompanyProfileById(Guid companyProfileId);

		void InsertSetting(SettingsModel setting);

		void DeleteStructureDeliveryCalculations(StructureModel structure);

		IEnumerable<MaterialCostCategoryModel> GetMaterialCostCategoryByFacilityId(Guid facilityId);
	}
}
