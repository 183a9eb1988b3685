/*
 * A country's culture, name, currency, optional exchange rate, phone code and default flag; only
 * Id is read-only.
 */
using System;

namespace LormeNix.Common.BusinessEntities.Interfaces
{
   public interface ICountry
   {
      Guid Id { get; }
      string CultureId { get; set; }
      string Name { get; set; }
      string CurrencyCode { get; set; }
      bool IsDefault { get; set; }
      decimal? ExchangeRate { get; set; }
      string PhoneNumberCode { get; set; }
   }
}
