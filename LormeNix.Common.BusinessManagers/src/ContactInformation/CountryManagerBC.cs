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

        /// <summary>
        /// Every country stored, by name, as its id and name (the order screens of part 182 offer
        /// them as trading countries).
        /// </summary>
        public IEnumerable<LormeNix.Common.BusinessEntities.IdValuePair> GetCountryNames()
        {
            return GetAllItems().Cast<Country>().OrderBy(c => c.Name)
                .Select(c => new LormeNix.Common.BusinessEntities.IdValuePair(c.Id, c.Name)).ToList();
        }
    }
}
