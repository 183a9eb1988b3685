/*
 * Loads the dynamic attribute definitions for the requested business object types by running one
 * stored procedure and turning every row of every result set into a DynamicData object. Each row's
 * DynamicObjectType chooses the shape. Tracking points get TrackingPointDynamicData with their
 * display flags and group names. User-defined fields get UserDefinedDynamicData with their value
 * type and range. All other types get the plain base class. The caller passes the type list as one
 * string and receives the items in the order the rows arrive.
 */
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.DataAccess.UserDefinedFields;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.DataAccess.FilterConfiguration
{
    /// <summary>
    /// Holds only the data context given at construction; each GetDynamicData call creates its own
    /// database object and command from it.
    /// </summary>
    public class DynamicAttributesDAC
    {
        private readonly IDataContext _context;
        private const string GetBusinessObjectsDynamicDataStoredProcedure = "[LormeNix].[Get_BusinessObjectsDynamicData]";

        public DynamicAttributesDAC(IDataContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Returns an empty list when the procedure yields no rows; any exception from creating,
        /// running or reading the command reaches the caller unchanged.
        /// </summary>
        public List<DynamicData> GetDynamicData(string dynamicObjectsEnumValues)
        {
            var retVal = new List<DynamicData>();

            try
            {
                var storedProcedureName = GetBusinessObjectsDynamicDataStoredProcedure;
                // dbCommand holds the database object from the factory, not a command; it is
                // passed both to CreateCommand and, with the context, to ExecuteReader.
                var dbCommand = DatabaseFactoryWrapper.CreateDatabase(_context);
                using (var dbCmd = DACHelper.CreateCommand(dbCommand, storedProcedureName, true, 1))
                {
                    // The whole type list goes in as one string parameter, and how it is split is
                    // left to the procedure.
                    DACHelper.AddCommandParameter(dbCmd, "@DynamicBusinessObjectTypesList", System.Data.DbType.String, dynamicObjectsEnumValues);
                    var dblDr = DACHelper.ExecuteReader(_context, dbCommand, dbCmd);

                    using (var dataReader = new TypedDataReader(dblDr, false))
                    {
                        // The do-while reads every result set, not just the first, so rows from
                        // all sets end up in one list; an empty first set still lets later sets be
                        // read.
                        do
                        {
                            while (dataReader.Read())
                            {
                                var dynamicObjectType = dataReader.GetEnum<CommonBusinessObjectType>("DynamicObjectType");

                                var businessObjectType = dataReader.GetEnum<CommonBusinessObjectType>("BusinessObjectType");

                                var columnName = dataReader.GetString("DynamicId");

                                var displayName = dataReader.GetString("NAME");

                                DynamicData item;

                                // If this is a Tracking Point...
                                if (dynamicObjectType == CommonBusinessObjectType.TrackingPoint)
                                {
                                    var isDateShown = dataReader.GetBoolean("IsDateShown");
                                    var isTimeShown = dataReader.GetBoolean("IsTimeShown");
                                    var isUserAliasShown = dataReader.GetBoolean("IsUserAliasShown");
                                    var isTextEntryShown = dataReader.GetBoolean("IsTextEntryShown");
                                    var isSelectionListShown = dataReader.GetBoolean("IsSelectionListShown");
                                    var isCompletedShown = dataReader.GetBoolean("IsCompletedShown");
                                    var isReadOnly = dataReader.GetBoolean("IsReadOnly");
                                    var isWeekCommencingShown = dataReader.GetBoolean("IsWeekCommencingShown");
                                    var groupName = dataReader.GetString("GroupName");
                                    var subGroupName = dataReader.GetString("SubGroupName");

                                    // When a sub-group is present the two names trade places, so
                                    // the sub-group becomes the group: GroupName "A" with
                                    // SubGroupName "B" gives groupName "B" and subGroupName "A".
                                    // An empty or null sub-group leaves both as read.
                                    if (!string.IsNullOrEmpty(subGroupName))
                                    {
                                        var temp = groupName;
                                        groupName = subGroupName;
                                        subGroupName = temp;
                                    }

                                    item = new TrackingPointDynamicData(dynamicObjectType, businessObjectType, columnName, displayName, isDateShown,
                                        isTimeShown, isUserAliasShown, isTextEntryShown, isSelectionListShown, groupName, subGroupName,
                                        isCompletedShown, isReadOnly, isWeekCommencingShown);
                                }
                                else if (dynamicObjectType is CommonBusinessObjectType.UserDefinedField)
                                {
                                    if (dynamicObjectType == CommonBusinessObjectType.UserDefinedField)
                                    {
                                        // The BusinessObjectType column is read a second time, now
                                        // as a UserDefinedFieldLevel, and mapped onto the matching
                                        // CommonBusinessObjectType; a level with no arm keeps the
                                        // value read earlier as CommonBusinessObjectType.
                                        businessObjectType = dataReader.GetEnum<UserDefinedFieldLevel>("BusinessObjectType") switch
                                        {
                                            UserDefinedFieldLevel.OrderTransaction => CommonBusinessObjectType.OrderTransaction,
                                            UserDefinedFieldLevel.Structure => CommonBusinessObjectType.Structure,
                                            UserDefinedFieldLevel.Project => CommonBusinessObjectType.Project,
                                            UserDefinedFieldLevel.InvoiceGroup => CommonBusinessObjectType.InvoiceGroup,
                                            UserDefinedFieldLevel.DeliveryGroup => CommonBusinessObjectType.DeliveryGroup,
                                            UserDefinedFieldLevel.ProductionGroup => CommonBusinessObjectType.ProductionGroup,
                                            UserDefinedFieldLevel.Item => CommonBusinessObjectType.Item,
                                            UserDefinedFieldLevel.SupplierGroup => CommonBusinessObjectType.SupplierGroup,
                                            _ => businessObjectType
                                        };
                                    }

                                    var valueType = dataReader.GetEnum<DataType>("DataType");

                                    // Scale may be null, and stays null in the created item.
                                    var scale = dataReader.GetNullableInt32("Scale");

                                    var minValue = dataReader.GetString("MinRange");

                                    var maxValue = dataReader.GetString("MaxRange");
                                    
                                    // Only date-typed fields have their range strings converted;
                                    // other types keep the MinRange and MaxRange text as stored.
                                    if (valueType == DataType.Date)
                                    {
                                        minValue =
											UserDefinedValueDAC.ConvertDateTimeZoneAndFormat(minValue,true);
                                        maxValue =
											UserDefinedValueDAC.ConvertDateTimeZoneAndFormat(maxValue,true);
                                    }


                                    item = new UserDefinedDynamicData(dynamicObjectType, businessObjectType, columnName,
                                        displayName, valueType, scale, minValue, maxValue);
                                }
                                else
                                {
                                    // Any other object type reads only the four common columns, so
                                    // extra columns in its rows are ignored.
                                    item = new DynamicData(dynamicObjectType, businessObjectType, columnName, displayName);
                                }

                                retVal.Add(item);
                            }
                        } while (dataReader.NextResult());
                    }
                }
            }
            catch
            {
                // Do not handle.
                throw;
            }

            return retVal;
        }
    }
}
