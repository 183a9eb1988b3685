using System;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessLogic.ContactInformation
{
    public static class PhoneNumberHelper
    {
        /// <summary>
        /// Format the phone number for Display Phone in cases that the phone number
        /// is not part of a form.
        /// </summary>
        /// <param name="phone">The phone</param>
        public static void FormatPhoneNumberDisplay(PhoneNumber phone)
        {
            //if there's no phone, get out of dodge
            if (phone == null)
                return;

            //format based on (area code) number
            if ((phone.AreaCode != null && phone.AreaCode.Trim().Length > 0) || (phone.Number != null && phone.Number.Trim().Length > 0))
                phone.DisplayPhone = $"({phone.AreaCode}) {phone.Number}";
            else
            {
                phone.CountryCode = null;
                phone.AreaCode = null;
                phone.Number = null;
                phone.DisplayPhone = null;
            }

            //write extension, if it exists
            if (phone.Extension != null && phone.Extension.Trim().Length > 0)
                phone.DisplayPhone = $"{phone.DisplayPhone}-Ext:{phone.Extension}";
        }
    }
}
