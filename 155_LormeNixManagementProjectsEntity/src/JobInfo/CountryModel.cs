/*
 * Maps a country with its culture, currency, phone prefix, optional exchange rate and default flag
 * for the ICountry contract, and lists the order transactions that trade in it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Common.BusinessEntities.Interfaces;

namespace LormeNix.Management.Projects.EntityFramework.Models.JobInfo
{
    /// <summary>
    /// Gives the schema through the Schema parameter rather than a dotted table name as the other
    /// models do.
    /// </summary>
    [Table("Countries", Schema = "BusinessMgmt")]
    public class CountryModel : ICountry
    {
        [InverseProperty("TradingCountry")]
        internal ICollection<OrderTransactionModel> OrderTransactions { get; } = new List<OrderTransactionModel>();


        [Column("CountriesId")]
        [Key]
        public Guid Id { get; internal set; }

        [Column("CultureId")]
        public string CultureId { get; set; }
        
        [Column("CountryName")]
        public string Name { get; set; }

        [Column("CurrencyCode")]
        public string CurrencyCode { get; set; }

        [Column("IsDefault")]
        public bool IsDefault { get; set; }

        [Column("ExchangeRate")]
        public decimal? ExchangeRate { get; set; }

        [Column("PhonePrefix")]
        public string PhoneNumberCode { get; set; }
    }
}
