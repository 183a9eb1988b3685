/*
 * Describes where the available values for a business property come from, in one of these forms: a
 * business object and property id pair, an application selection list category, both together, or
 * a column expression. Most public constructors funnel into one private constructor that stores
 * nullable values, so a lookup built one way leaves the other properties null. The column
 * expression constructor sets only ColumnExpression and rejects null.
 */
using System;

namespace LormeNix.Common.BusinessEntities
{

    public class BusinessPropertyAvailableValuesLookupInfo
    {
        public BusinessPropertyAvailableValuesLookupInfo(Guid businessObjectId, Guid businessPropertyId) : this(businessObjectId, businessPropertyId, null)
        { }

        public BusinessPropertyAvailableValuesLookupInfo(SystemConfiguration.ApplicationSelectionListCategoryType applicationSelectionListCategoryType) : this(null, null, applicationSelectionListCategoryType)
        { }

        /// <summary>
        /// The casts to nullable types make overload resolution pick the private constructor
        /// instead of this one, which would otherwise call itself.
        /// </summary>
        public BusinessPropertyAvailableValuesLookupInfo(Guid businessObjectId, Guid businessPropertyId, SystemConfiguration.ApplicationSelectionListCategoryType applicationSelectionListCategoryType) : this((Guid?)businessObjectId, (Guid?)businessPropertyId, (SystemConfiguration.ApplicationSelectionListCategoryType?)applicationSelectionListCategoryType)
        { }

        private BusinessPropertyAvailableValuesLookupInfo(Guid? businessObjectId, Guid? businessPropertyId, SystemConfiguration.ApplicationSelectionListCategoryType? applicationSelectionListCategoryType)
        {
            BusinessObjectId = businessObjectId;
            BusinessPropertyId = businessPropertyId;
            ApplicationSelectionListCategoryType = applicationSelectionListCategoryType;
        }

        public BusinessPropertyAvailableValuesLookupInfo(string columnExpression)
        {
            if (columnExpression == null)
            {
                throw new ArgumentNullException("columnExpression");
            }

            ColumnExpression = columnExpression;
        }

        public Guid? BusinessObjectId { get; private set; }

        public Guid? BusinessPropertyId { get; private set; }

        public SystemConfiguration.ApplicationSelectionListCategoryType? ApplicationSelectionListCategoryType { get; private set; }

        public string ColumnExpression { get; private set; }
    }
}
