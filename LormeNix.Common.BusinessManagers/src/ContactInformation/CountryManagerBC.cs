using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Infrastructure.Entity;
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
        /// Every country stored, as a view a selector binds to.
        /// </summary>
        public static ICollectionView GetAllCountries()
        {
            return new ListCollectionView(ManagerBCMapper.Instance.GetManagerBC<CountryManagerBC, Country>().GetAllItems().Cast<Country>().ToList());
        }

        /// <summary>
        /// Every country stored, by name.
        /// </summary>
        public EntityCollection<Country> GetOrderedList()
        {
            return new EntityCollection<Country>(GetAllItems().Cast<Country>().OrderBy(c => c.Name).ToList());
        }
    }
}
