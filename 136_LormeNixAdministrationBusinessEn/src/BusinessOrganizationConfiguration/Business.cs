/*
 * Represents a business node in the organization tree, holding tax, fiscal-year, logo and
 * rate-group settings along with child facilities and child businesses. Property setters write
 * through the inherited Set and OnPropertyChanged helpers. Each of the three rate groups is kept
 * both as a nullable id and as an associated object, and the object setters also write the id.
 * ChildOrganizations merges the two child collections into one list for the base Organization.
 * GetMarket and GetRegion climb the Parent chain through GetParentByBusinessType. ValidToBeMarket
 * and ValidToBeRegion combine that upward search with a depth-first search of descendant
 * businesses to decide whether this node may take the Market or Region type.
 */
using System;
using System.Data.SqlTypes;
using System.Linq;
using System.Linq.Expressions;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    [Serializable]
    [ReferencesEntityCache(typeof(Organization))]
    public class Business : Organization
    {
        #region Fields

        /// <summary>
        /// Marked NonSerialized, so after binary deserialization this logo object is null, while
        /// the BinaryOriginalLogo byte array is serialized with the rest of the fields.
        /// </summary>
        [NonSerialized]
        object _originalLogo;
        string _taxId;
        string _url;
        string _note;

        /// <summary>
        /// Each Associate attribute names the id field paired with its navigation object. The
        /// TaxGroup, DiscountGroup and MarkupGroup setters keep each pair in step, but the id
        /// setters change only the id.
        /// </summary>
        [Associate("_taxGroupId")]
        TaxRateGroup _taxGroup;

        [Associate("_discountGroupId")]
        RateGroup _discountGroup;

        [Associate("_markupGroupId")]
        RateGroup _markupGroup;

        string _businessID;
        byte[] _binaryOriginalLogo;
        /// <summary>
        /// Only the full constructor builds this from month and day. The default and id-only
        /// constructors leave it at DateTime.MinValue, with month and day at 0.
        /// </summary>
        DateTime _fiscalYearStart;
        byte _fiscalMonth;
        byte _fiscalDay;
        ActiveStatus _active;
        /// <summary>
        /// Neither child collection is reassigned anywhere in this class, so Facilities, Businesses
        /// and ChildOrganizations always start from a non-null collection.
        /// </summary>
        EntityCollection<Facility> _facilities = new EntityCollection<Facility>();
        EntityCollection<Business> _businesses = new EntityCollection<Business>();
        Guid? _discountGroupId;
        Guid? _markupGroupId;
        Guid? _taxGroupId;
        BusinessType _type;

        #endregion


        #region Constructors

        public Business()
        {

        }
        /// <summary>
        /// Chains to the empty constructor and sets only the inherited id, so every other field
        /// keeps its default.
        /// </summary>
        public Business(Guid id) : this()
        {
            _id = id;
        }

        /// <summary>
        /// Id, name and parentId go to Organization, and timeStamp and isOperatingCompany go to
        /// inherited properties. The rate-group ids are stored without their objects, so TaxGroup,
        /// DiscountGroup and MarkupGroup stay null until they are assigned.
        /// </summary>
        public Business(Guid id, string name, string taxId,
                 string url, string note, object originalLogo,
                 byte fiscalDay, byte fiscalMonth, ActiveStatus active,
                 bool isOperatingCompany, Guid? discountGroupId, Guid? markupGroupId, Guid? taxGroupId,
                 Guid parentId, SqlBinary timeStamp, string businessId, BusinessType type) : base(id, name, parentId)
        {
            _taxId = taxId;
            _url = url;
            _note = note;
            _fiscalDay = fiscalDay;
            _fiscalMonth = fiscalMonth;
            // Throws ArgumentOutOfRangeException when fiscalMonth is not 1 to 12 or fiscalDay is
            // 0; a day past the end of that month in the current year, such as month 2 and day 29
            // outside a leap year, is taken as the last day of the month. The current year is
            // taken when the object is built.
            int year = DateTime.Now.Year;
            _fiscalYearStart = new DateTime(year, _fiscalMonth, Math.Min((int)_fiscalDay, DateTime.DaysInMonth(year, _fiscalMonth)));
            _originalLogo = originalLogo;
            _active = active;
            IsOperatingCompany = isOperatingCompany;
            _discountGroupId = discountGroupId;
            _markupGroupId = markupGroupId;
            _taxGroupId = taxGroupId;
            TimeStamp = timeStamp;
            _businessID = businessId;
            _type=type;
        }

        #endregion


        #region Properties

        /// <summary>
        /// TaxId property of a Business
        /// </summary>
        public string TaxId
        {
            get
            {
                return _taxId;
            }
            set
            {
                Set(ref _taxId, value, "TaxId");
            }
        }

        /// <summary>
        /// Url property of a Business
        /// </summary>
        public string Url
        {
            get
            {
                return _url;
            }
            set
            {
                Set(ref _url, value, "Url");
            }
        }

        /// <summary>
        /// Note property of a Business
        /// </summary>
        public string Note
        {
            get
            {
                return _note;
            }
            set
            {
                Set(ref _note, value, "Note");
            }
        }

        /// <summary>
        /// BusinessID property of a Business
        /// </summary>
        public string BusinessID
        {
            get
            {
                return _businessID;
            }
            set
            {
                Set(ref _businessID, value, "BusinessID");
            }
        }

        public object OriginalLogo
        {
            get
            {
                return _originalLogo;

            }
            set
            {
                // Compares references with object !=, so assigning an equal but distinct object
                // still counts as a change. The notification goes through
                // OnPropertyChangedWithNoChangeType rather than OnPropertyChanged.
                if (_originalLogo != value)
                {
                    _originalLogo = value;
                    OnPropertyChangedWithNoChangeType("OriginalLogo");
                }
            }

        }

        public byte[] BinaryOriginalLogo
        {
            get
            {
                return _binaryOriginalLogo;

            }
            set
            {
                // Arrays compare by reference here, and no change notification is raised for this
                // property.
                if (_binaryOriginalLogo != value)
                {
                    _binaryOriginalLogo = value;
                }
            }

        }

        /// <summary>
        /// FiscalMonth property of a Business
        /// </summary>
        public byte FiscalMonth
        {
            get
            {
                return _fiscalMonth;
            }
            set
            {
                // Neither this setter nor the FiscalDay setter recomputes FiscalYearStart. That
                // date keeps its old value until it is set itself.
                Set(ref _fiscalMonth, value, "FiscalMonth");
            }
        }

        /// <summary>
        /// FiscalDay property of a Business
        /// </summary>
        public byte FiscalDay
        {
            get
            {
                return _fiscalDay;
            }
            set
            {
                Set(ref _fiscalDay, value, "FiscalDay");
            }
        }
        /// <summary>
        /// FiscalYearStart property of a Business
        /// </summary>
        public DateTime FiscalYearStart
        {
            get
            {
                return _fiscalYearStart;
            }
            set
            {
                if (_fiscalYearStart != value)
                {
                    _fiscalYearStart = value;
                    // Month and day are written straight to the fields, so only a FiscalYearStart
                    // notification is raised. For example, a date in April on day 15 gives
                    // FiscalMonth 4 and FiscalDay 15.
                    _fiscalMonth = (byte)_fiscalYearStart.Month;
                    _fiscalDay = (byte)_fiscalYearStart.Day;
                    OnPropertyChanged(() => FiscalYearStart);
                }
            }
        }

        public ActiveStatus Active
        {
            get
            {
                return _active;
            }
            set
            {
                if (_active != value)
                {
                    _active = value;
                    OnPropertyChanged(() => Active);
                }
            }
        }

        /// <summary>
        /// DiscountGroupId property of a Business
        /// </summary>
        public Guid? DiscountGroupId
        {
            get
            {
                return _discountGroupId;
            }
            set
            {
                // Changing the id leaves _discountGroup untouched, so DiscountGroup can still hold
                // an object with a different Id. MarkupGroupId and TaxGroupId behave the same way.
                if (_discountGroupId != value)
                {
                    _discountGroupId = value;
                    OnPropertyChanged(() => DiscountGroupId);
                }
            }
        }

        /// <summary>
        /// MarkupGroupId property of a Business
        /// </summary>
        public Guid? MarkupGroupId
        {
            get
            {
                return _markupGroupId;
            }
            set
            {
                if (_markupGroupId != value)
                {
                    _markupGroupId = value;
                    OnPropertyChanged(() => MarkupGroupId);
                }
            }
        }

        /// <summary>
        /// TaxGroupId property of a Business
        /// </summary>
        public Guid? TaxGroupId
        {
            get
            {
                return _taxGroupId;
            }
            set
            {
                if (_taxGroupId != value)
                {
                    _taxGroupId = value;
                    OnPropertyChanged(() => TaxGroupId);
                }
            }
        }

        /// <summary>
        /// This is a reference to an object and will update the foreign key
        /// </summary>
        public TaxRateGroup TaxGroup
        {
            get
            {
                return _taxGroup;
            }
            set
            {
                if (_taxGroup != value)
                {
                    // A null value, or a group whose Id is Guid.Empty, clears both the id and the
                    // object, so a group with an empty Id is never kept here. Only TaxGroup is
                    // notified, not TaxGroupId. DiscountGroup and MarkupGroup follow the same
                    // steps.
                    if (value != null && value.Id != Guid.Empty)
                    {
                        _taxGroupId = value.Id;
                        _taxGroup = value;
                    }
                    else
                    {
                        _taxGroupId = null;
                        _taxGroup = null;
                    }

                    OnPropertyChanged(() => TaxGroup);
                }
            }
        }

        /// <summary>
        /// This is a reference to an object and will update the foreign key
        /// </summary>
        public RateGroup DiscountGroup
        {
            get
            {
                return _discountGroup;
            }
            set
            {
                if (_discountGroup != value)
                {
                    if (value != null && value.Id != Guid.Empty)
                    {
                        _discountGroupId = value.Id;
                        _discountGroup = value;
                    }
                    else
                    {
                        _discountGroupId = null;
                        _discountGroup = null;
                    }

                    OnPropertyChanged(() => DiscountGroup);
                }
            }
        }

        /// <summary>
        /// This is a reference to an object and will update the foreign key
        /// </summary>
        public RateGroup MarkupGroup
        {
            get
            {
                return _markupGroup;
            }
            set
            {
                if (_markupGroup != value)
                {
                    if (value != null && value.Id != Guid.Empty)
                    {
                        _markupGroupId = value.Id;
                        _markupGroup = value;
                    }
                    else
                    {
                        _markupGroupId = null;
                        _markupGroup = null;
                    }

                    OnPropertyChanged(() => MarkupGroup);
                }
            }
        }

        /// <summary>
        /// Facilities property
        /// </summary>
        public System.Collections.Generic.IEnumerable<Facility> Facilities
        {
            // Hands out the live collection typed as IEnumerable, not a copy.
            get
            {
                return _facilities;
            }
        }

        /// <summary>
        /// Businesses property
        /// </summary>
        public System.Collections.Generic.IEnumerable<Business> Businesses
        {
            get
            {
                return _businesses;
            }
        }


        ///<summary>
        /// ChildOrganizations property. This property returns the Children Organizations.
        ///</summary>
        public override System.Collections.Generic.IList<IOrganization> ChildOrganizations
        {
            get
            {
                // A new collection is built on every read, with facilities first and then
                // businesses, so editing the returned list does not change this business's
                // children. For example, two facilities and one business give a list of three with
                // the business last.
                var list = new EntityCollection<IOrganization>();

                foreach (var facility in _facilities)
                {
                    list.Add((IOrganization)facility);
                }

                foreach (var business in _businesses)
                {
                    list.Add((IOrganization)business);
                }

                return list;
            }
        }

        /// <summary>
        /// Type property. Specifies the type of business
        /// </summary>
        public BusinessType Type
        {
            get
            {
                return _type;
            }
            set
            {
                Set(ref _type, value, "Type");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the Facilities in the current Business as an EntityCollection.
        /// </summary>
        /// <returns>An EntityCollection containing the Facilities in the current Business.</returns>
        internal EntityCollection<Facility> GetFacilities()
        {
            // Gives internal callers the live facility collection, so changes made through it
            // alter what Facilities returns.
            return _facilities;
        }

        /// <summary>
        /// ReplaceFacilityWithClone method
        /// </summary>
        /// <param name="clonedFacility">clonedFacility</param>
        /// <returns>A bool value indicating success</returns>
        internal bool ReplaceFacilityWithClone(Facility clonedFacility)
        {
            // Search through the local facilities for the one with the same Id and replace it.
            for (int i = 0; i < _facilities.Count; i++)
            {
                // Scans the list in order and matches on Id. Only the first match is replaced, and
                // the method then returns true. With no match or an empty list, nothing changes
                // and false is returned. A null clonedFacility throws here as soon as the list has
                // any item.
                if (_facilities[i].Id == clonedFacility.Id)
                {
                    _facilities[i] = clonedFacility;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Internal access to the same child-business collection that Businesses exposes as
        /// IEnumerable.
        /// </summary>
        internal EntityCollection<Business> BusinessCollection
        {
            get { return _businesses; }
        }

        /// <summary>
        /// Returns this business if it is a Market, otherwise the nearest Market ancestor, or null
        /// if there is none. For example, a Region whose parent is a Market returns that parent.
        /// </summary>
        public Business GetMarket()
        {
            return GetParentByBusinessType(BusinessType.Market);
        }

        /// <summary>
        /// Runs the same upward search as GetMarket, but for the Region type.
        /// </summary>
        public Business GetRegion()
        {
            return GetParentByBusinessType(BusinessType.Region);
        }

        /// <summary>
        /// True only when no descendant business is a Market and no ancestor is a Market. The Type
        /// check lets a business that already is a Market pass the upward test, since GetMarket
        /// would otherwise return the business itself. For example, a child of a Market gives
        /// false.
        /// </summary>
        public bool ValidToBeMarket()
        {
            return EnumerableUtilities.TraverseDepthFirst(Businesses, x => x.Businesses).FirstOrDefault(x => x.Type == BusinessType.Market) == null &&
                   (this.Type == BusinessType.Market || this.GetMarket() == null);
        }

        public bool ValidToBeRegion()
        {
            // Requires three things: no descendant Region, no Market at or above this node unless
            // this node is that Market, and no Region above unless this node is that Region. So a
            // business under a Market, or one with a Region below it, returns false.
            return EnumerableUtilities.TraverseDepthFirst(Businesses, x => x.Businesses).FirstOrDefault(x => x.Type == BusinessType.Region) == null &&
                   (this.Type == BusinessType.Market || this.GetMarket() == null) &&
                   (this.Type == BusinessType.Region || this.GetRegion() == null);
        }

        /// <summary>
        /// Checks this node's Type, then recurses into the parent. The search ends with null when
        /// Parent is null or is not a Business.
        /// </summary>
        private Business GetParentByBusinessType(BusinessType type)
        {
            Business result = (this.Type == type) ? this : null;
            if (result == null && (Parent as Business) != null)
            {
                result = (Parent as Business).GetParentByBusinessType(type);
            }

            return result;
        }


        #endregion
    }
}
