using System;
using LormeNix.Common.BusinessEntities.ContactInformation;
using System.Text;
using LormeNix.Foundation.Utilities;
using System.Globalization;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.BusinessEntities.Organization;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Common.BusinessLogic.ContactInformation
{
    public static class PostalAddressHelper
    {        
        /// <summary>
        /// Format the address for Display Address in cases when the address is not part of a form.
        /// </summary>
        /// <param name="address">The PostalAddress</param>
        public static void FormatPostalAddressDisplay(PostalAddress address)
        {
            //if there's no address, get out of dodge
            if (address == null)
                return;

            if ((address.Street != null && address.Street.Trim().Length > 0) ||
                (address.Street2 != null && address.Street2.Trim().Length > 0) ||
                (address.City != null && address.City.Trim().Length > 0) ||
                (address.State != null && address.State.Trim().Length > 0) ||
                (address.PostalCode != null && address.PostalCode.Trim().Length > 0))
            {
                //figure out how to format this thing
                StringBuilder streetAddress = new StringBuilder(address.Street ?? string.Empty);
                if (!string.IsNullOrEmpty(streetAddress.ToString()))
                    streetAddress.Append("\n");
                streetAddress.Append(address.Street2 ?? string.Empty);
                if (!string.IsNullOrEmpty(address.Street2))
                    streetAddress.Append("\n");

                CultureInfo ci = CultureInfo.CurrentCulture;

                string country = address.Country == null ? string.Empty : CountryCodeToDisplayNameHelper.ConvertCountryCodeToDisplayName(address.Country.Name, ci);
                       
                //format based on street \n city state \n country (having a really odd format as well) city, state, postalcode, country
                address.Description = string.Format(ci, "{0}{1} {2} {3}\n{4}", streetAddress, address.City, address.State, address.PostalCode, country);
            }
            else
            {
                address.Street = null;
                address.Street2 = null;
                address.City = null;
                address.State = null;
                address.PostalCode = null;
                address.Country = null;
                address.Description = null;
            }
        }
    }
 }
