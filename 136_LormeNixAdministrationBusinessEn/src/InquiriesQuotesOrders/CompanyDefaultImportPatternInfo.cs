/*
 * Immutable pairing of a company profile's ID and name with a nullable default import-pattern ID.
 * All three values are set once in the constructor and are only exposed through getters.
 */
using System;

namespace LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders
{
    public class CompanyDefaultImportPatternInfo
    {
        private readonly Guid _companyProfileId;
        private readonly string _name;
        private readonly Guid? _defaultImportPatternId;


        public CompanyDefaultImportPatternInfo(Guid companyProfileId, string name, Guid? defaultImportPatternId)
        {
            _companyProfileId = companyProfileId;
            _name = name;
            _defaultImportPatternId = defaultImportPatternId;
        }

        public Guid CompanyProfileId { get { return _companyProfileId; } }

        public string Name { get { return _name; } }

        public Guid? DefaultImportPatternId { get { return _defaultImportPatternId; } }

        /// <summary>
        /// Returns a new instance with the same profile ID and name and the given pattern ID, which
        /// may be null; this instance is left unchanged.
        /// </summary>
        public CompanyDefaultImportPatternInfo DefaultTo(Guid? importPatternId)
        {
            return new CompanyDefaultImportPatternInfo(_companyProfileId, _name, importPatternId);
        }
    }
}
