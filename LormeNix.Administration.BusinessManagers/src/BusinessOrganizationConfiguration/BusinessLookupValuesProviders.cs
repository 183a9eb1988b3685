using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration
{
    /// <summary>
    /// The markets and regions a facility may be in: the businesses of the market kind for the
    /// facility's market, of the region kind for its region (at any depth of the organization), by
    /// name, as a table with Id and Value columns; null for other properties.
    /// </summary>
    public class BusinessLookupValuesProvider : IBusinessPropertyLookupValuesProvider
    {
        public object GetLookupValues(BusinessPropertyMetadata property)
        {
            BusinessType type;
            if (property != null && property.Id == Metadata.FacilityMarket)
            {
                type = BusinessType.Market;
            }
            else if (property != null && property.Id == Metadata.FacilityRegion)
            {
                type = BusinessType.Region;
            }
            else
            {
                return null;
            }

            var businesses = new List<Business>();
            var pending = new Stack<Business>(ManagerBCMapper.Instance.GetManagerBC<BusinessManagerBC, Business>().GetAllBusinesses());
            var seen = new HashSet<Guid>();
            while (pending.Count > 0)
            {
                var business = pending.Pop();
                if (business == null || !seen.Add(business.Id))
                {
                    continue;
                }

                businesses.Add(business);
                foreach (var child in business.Businesses ?? Enumerable.Empty<Business>())
                {
                    pending.Push(child);
                }
            }

            var table = new DataTable();
            table.Columns.Add("Id", typeof(Guid));
            table.Columns.Add("Value", typeof(string));
            foreach (var business in businesses.Where(b => b.Type == type).OrderBy(b => b.Name, StringComparer.CurrentCultureIgnoreCase))
            {
                table.Rows.Add(business.Id, business.Name);
            }

            return table;
        }
    }

    /// <summary>
    /// The facilities a design, manufacturing or shipping facility property may name: every
    /// facility, by name, as a table with Id and Value columns.
    /// </summary>
    public class FacilityLookupValuesProvider : IBusinessPropertyLookupValuesProvider
    {
        public object GetLookupValues(BusinessPropertyMetadata property)
        {
            if (property == null)
            {
                return null;
            }

            var table = new DataTable();
            table.Columns.Add("Id", typeof(Guid));
            table.Columns.Add("Value", typeof(string));
            foreach (var facility in ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().GetAllFacilities().OrderBy(f => f.Name, StringComparer.CurrentCultureIgnoreCase))
            {
                table.Rows.Add(facility.Id, facility.Name);
            }

            return table;
        }
    }
}
