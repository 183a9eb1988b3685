/*
 * Holds one postal address and, when built from its parts, a ready-made multi-line text version in
 * FullAddress. Two seven-argument constructors add either an address type or a billing address
 * Guid and then chain to the six-part constructor, which stores the parts and builds the text, so
 * no instance gets both a type and a billing id. The parameterless constructor leaves every string
 * null, including FullAddress, and the billing id at Guid.Empty.
 */
using System;
using System.Text;
using LormeNix.Reporting;

namespace LormeNix.Management.Reporting.Entities
{
    #region Public Classes

    /// <summary>
    /// Provides postal data i.e. address data
    /// </summary>
    public class PostalData
    {
        #region Private Fields
        private string _line1;
        private string _line2;
        private string _city;
        private string _state;
        private string _code;
        private string _country;
        private string _type;
        private Guid _billingAddressId;
        private string _fullAddress = null;
        #endregion

        #region Constructors
        public PostalData(string line1, string line2, string city, string state, string code, string country, string type) :
                 this(line1, line2, city, state, code, country)
        {           
            this._type = type;           
        }
        public PostalData(string line1, string line2, string city, string state, string code, string country, Guid billingAddressId) :
                 this(line1, line2, city, state, code, country )
        {           
            this._billingAddressId = billingAddressId;           
        }
        /// <summary>
        /// Builds FullAddress as line one, then line two on its own line only when non-empty, then
        /// city, state and code separated by single spaces; the country is stored but left out. For
        /// example, parts A, null, B, C, D give A, a line break, then B C D.
        /// </summary>
        public PostalData(string line1, string line2, string city, string state, string code, string country)
        {
            this._line1 = line1;
            this._line2 = line2;
            this._city = city;
            this._state = state;
            this._code = code;
            this._country = country;
            //build the complete postal address string
            var lines = new System.Text.StringBuilder(this._line1);
            if (!string.IsNullOrEmpty(this._line2))
            {
                // AppendLine adds Environment.NewLine, so the line break in FullAddress follows
                // the platform.
                lines.AppendLine();
                lines.Append(this._line2);
            }
            lines.AppendLine();
            lines.AppendFormat("{0} {1} {2}", city, state, code);
            // The field is still null here, and adding a string to null in C# yields just that
            // string.
            this._fullAddress += lines.ToString();
        } 
        public PostalData()
        {
        }
        #endregion

        #region Properties

        public string Line1
        {
            get { return this._line1; }
        }

        public string Line2
        {
            get { return this._line2; }
        }

        public string City
        {
            get { return this._city; }
        }

        public string State
        {
            get { return this._state; }
        }

        public string Code
        {
            get { return this._code; }
        }


        public string Country
        {
            get { return this._country; }
        }

        public string Type
        {
            get { return this._type; }
        }

        public Guid BillingAddressId
        {
            get { return this._billingAddressId; }
        }

        public string FullAddress
        {
            get { return this._fullAddress; }
        }
        #endregion
    }

    #endregion
    

}
