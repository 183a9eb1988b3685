using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.ContactInformation
{
    /// <summary>
    /// The manager controller of countries.
    /// </summary>
    public class CountryManagerBC : RootEntityManagerBC<Country, CountryManagerBC>
    {
        protected override bool Realize(Country entity)
        {
            return true;
        }

        /// <summary>
        /// Every country stored.
        /// </summary>
        public static IList<Country> GetAllCountries()
        {
            return ManagerBCMapper.Instance.GetManagerBC<CountryManagerBC, Country>().GetAllItems().Cast<Country>().ToList();
        }

        /// <summary>
        /// Every country stored, by name.
        /// </summary>
        public IList GetOrderedList()
        {
            return GetAllItems().Cast<Country>().OrderBy(c => c.Name).ToList();
        }
    }
}
