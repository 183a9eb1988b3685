using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of company profiles.
    /// </summary>
    public partial class CompanyProfileManagerBC : RootEntityManagerBC<CompanyProfile, CompanyProfileManagerBC>, ICompanyProfileManagerBC
    {
        protected override bool Realize(CompanyProfile entity)
        {
            return true;
        }

        /// <summary>
        /// Each company's default import pattern, from the database.
        /// </summary>
        public IEnumerable<CompanyDefaultImportPatternInfo> GetByDefaultImportPatternInfo()
        {
            return (IEnumerable<CompanyDefaultImportPatternInfo>)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                CompanyProfileBC.CustomFunction.GetDefaultImportPatternInfo, typeof(CompanyProfile));
        }

        /// <summary>
        /// Gives the profile the next company number of the database's sequence as its company id.
        /// </summary>
        public void GenerateNewCompanyId(CompanyProfile companyProfile)
        {
            int sequenceNumber = (int)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                CompanyProfileBC.CustomFunction.GenerateNewCompanyId, typeof(CompanyProfile));
            companyProfile.CompanyId = sequenceNumber.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Whether no other stored company has the profile's name (the database decides).
        /// </summary>
        public bool IsNameUnique(CompanyProfile companyProfile)
        {
            return (bool)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                CompanyProfileBC.CustomFunction.CheckCompanyProfileNameUnique, typeof(CompanyProfile), companyProfile);
        }

        /// <summary>
        /// A new active company profile with its default note.
        /// </summary>
        public static CompanyProfile CreateEntity()
        {
            var companyProfile = new CompanyProfile(Guid.NewGuid()) { IsActive = true };
            companyProfile.AddDefaultNote();
            return companyProfile;
        }

        /// <summary>
        /// Adds an empty entity to the list, the choice of none.
        /// </summary>
        public static void AddBlankEntity<T>(EntityCollection<T> entities) where T : BaseEntity, new()
        {
            entities.Add(new T());
        }

        /// <summary>
        /// Copies the profile's values into the row's columns that bear the name of one of its
        /// properties (a null value as DBNull); other columns keep theirs.
        /// </summary>
        public static DataRow CopyValueToDataRow(CompanyProfile companyProfile, DataRow dataRow)
        {
            foreach (DataColumn column in dataRow.Table.Columns)
            {
                PropertyInfo property = typeof(CompanyProfile).GetProperty(column.ColumnName,
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null || !property.CanRead || property.GetIndexParameters().Length > 0 || column.ReadOnly)
                {
                    continue;
                }

                object value = property.GetValue(companyProfile, null);
                if (value != null && !column.DataType.IsInstanceOfType(value))
                {
                    continue;
                }
                dataRow[column] = value ?? DBNull.Value;
            }
            return dataRow;
        }
    }
}
