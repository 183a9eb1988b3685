/*
 * Extends the shared item data with a service item's unit of measure, hours, taxable flag and part
 * code dictionary. The full constructor passes the common item values, including pricing and
 * markup settings, to ItemBaseData and keeps the three service values in readonly fields. The
 * id-only constructor leaves those three at null, 0 and false.
 */
using System.Collections.Generic;
using LormeNix.Management.Reporting.Entities.Interfaces;

namespace LormeNix.Management.Reporting.Entities
{
    public class ServiceItemData : ItemBaseData, IPartCodes
    {
        #region Variables
        private readonly string _unitOfMeasure;
        private readonly double _hours;
        private readonly bool _taxable;
        private Dictionary<string, object> _partCodeFields;
        #endregion

        #region Constructors
        /// <summary>
        /// Forwards eighteen arguments to the base in the base's own order and adds null as the
        /// last base argument; only unitOfMeasure, hours and taxable are kept here.
        /// </summary>
        public ServiceItemData(long itemId, long? setId, long structureId, int quantity, int sortOrder, string note, string reference, string product,
                                string reportGroup, string reportHeader, string itemSettings, string organizingRule, string groupComposition, int? itemGroupOrder,
                                    PricingData pricingData, string unitOfMeasure, double hours, bool taxable, bool optionalFg, string markupCalculationMethod,
                                    int structurePricingMultiplier) :
            base(itemId, setId, structureId, quantity, sortOrder, note, reference, product, reportGroup, reportHeader, itemSettings, organizingRule, 
                        groupComposition, itemGroupOrder, pricingData, optionalFg, markupCalculationMethod, structurePricingMultiplier, null)
        {
            _unitOfMeasure = unitOfMeasure;
            _hours = hours;
            _taxable = taxable;
        }

        public ServiceItemData(long itemId) : base(itemId) { }
        #endregion Constructors

        #region Properties
        public string UnitOfMeasure
        {
            get { return _unitOfMeasure; }
        }

        public double Hours
        {
            get { return _hours; }
        }

        /// <summary>
        /// The property type is nullable but the backing field is a plain bool, so it never returns
        /// null; the id-only constructor yields false.
        /// </summary>
        public bool? Taxable
        {
            get { return _taxable; }
        }

        /// <summary>
        /// Neither constructor creates this dictionary, so it is null until assigned.
        /// </summary>
        public Dictionary<string, object> PartCodeFields
        {
            get { return _partCodeFields; }
            set { _partCodeFields = value; }
        }
        #endregion
    }
}
