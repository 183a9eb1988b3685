/*
 * Stores Method entities through stored procedures for the RootEntitySPDAC base class. Each Method
 * is serialized as a whole with XmlSerializer into the Condition XML column. Name, DataType and
 * Context are also written as separate columns, and when a row is read those columns overwrite the
 * values that came from the XML. The validation helpers run check procedures that return a scalar
 * and turn a positive count into a BrokenRule. The usage lookup walks a multi-result-set reader in
 * a fixed order. Each database call passes any exception to ExceptionHelper and then rethrows it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.Methods;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.DataAccess.Formulas;
using LormeNix.Common.Resources;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.DAC;
using System.Data.SqlTypes;
using System.IO;
using System.Xml.Serialization;
using FilterType = LormeNix.Common.BusinessEntities.FilterConfiguration.FilterType;

namespace LormeNix.Common.DataAccess.Methods
{
	public sealed class MethodDAC : RootEntitySPDAC<Method>
	{
		#region Constants

		// Resource strings
		private const string Method_MethodCanNotBeDeletedMsgId = "Method_MethodCanNotBeDeletedMsg";
		/// <summary>
		/// These are resource keys given to BrokenRule. They are not message text.
		/// </summary>
		private const string Method_NameUniqueMsg = "Method_NameUniqueMsg";
		internal const string Method_NameBlankMsg = "Method_NameBlankMsg";

		//columns
		private const string IdColumnName = "MethodsID";

		//Stored procedures
		private const string GetStoredProcedureSql = "[LormeNix].[Get_MethodsById]";
		private const string InsertStoredProcedureSql = "[LormeNix].[Insert_Methods]";
		private const string UpdateStoredProcedureSql = "[LormeNix].[Update_Methods]";
		private const string DeleteStoredProcedure = "[LormeNix].[Del_Methods]";
		private const string SelectAllMethodsSql = "[LormeNix].[Get_Methods]";

		// Dynamic Property in use check sp
		private const string CheckDynamicPropertyInUse = "[LormeNix].[Check_DynamicPropertyInUse]";

		// Method name check
		private const string CheckUniqueNamePerLevel = "[LormeNix].[Check_MethodNameUniquePerLevel]";

		/// <summary>
		/// This procedure returns nine result sets, and GetMethodUsageInformation reads them in
		/// that exact order.
		/// </summary>
		private const string GetMethodReferencesSql = "[LormeNix].[Get_MethodReferences]";

		#endregion

		#region RootEntitySPDAC Overrides

		protected override string DeleteStoredProcedureName
		{
			get { return DeleteStoredProcedure; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// An empty list means the check procedure reported no use of dynamicId. If it did report a
		/// use, one broken rule tells the caller the method cannot be deleted.
		/// </summary>
		internal List<BrokenRule> IsMethodUsedInQueries(Guid dynamicId)
		{
			var brokenRules = new List<BrokenRule>();
			try {
				Database db = CreateDatabase();
				using (DbCommand dbCommand = DACHelper.CreateCommand(db, CheckDynamicPropertyInUse, true)) {
					DACHelper.AddCommandParameter(dbCommand, "@DynamicId", DbType.Guid, dynamicId);
					// Any positive count causes the rule to be added. For example, a count of 3
					// still yields just one BrokenRule.
					var exists = (int)ExecuteScalar(db, dbCommand);
					if (exists > 0) {
						brokenRules.Add(new BrokenRule(Method_MethodCanNotBeDeletedMsgId));
					}
				}
			}
			catch (Exception ex) {
				// throw with no argument rethrows the same exception after it has been processed,
				// so callers still see the original exception and stack trace.
				LormeNix.Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}
			return brokenRules;
		}

		/// <summary>
		/// Sends the method's own id together with the name and level. A scalar count above zero
		/// adds Method_NameUniqueMsg, and a count of zero returns an empty list.
		/// </summary>
		internal List<BrokenRule> IsMethodNameUniquePerLevel(string name, MethodContext level, Guid methodId)
		{
			var brokenRules = new List<BrokenRule>();

			try {
				Database db = CreateDatabase();

				using (DbCommand dbCommand = DACHelper.CreateCommand(db, CheckUniqueNamePerLevel, true)) {
					//IN
					DACHelper.AddCommandParameter(dbCommand, "@MethodsId", DbType.Guid, methodId);
					// MethodContext is passed as a byte, in the same way
					// FillInsertOrUpdateCommandParams sends Context.
					DACHelper.AddCommandParameter(dbCommand, "@BusinessObjectType", DbType.Byte, level);
					DACHelper.AddCommandParameter(dbCommand, "@Name", DbType.String, name);

					var count = (int)ExecuteScalar(db, dbCommand);

					if (count > 0) {
						brokenRules.Add(new BrokenRule(Method_NameUniqueMsg));
					}
				}
			}
			catch (Exception ex) {
				LormeNix.Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}
			return brokenRules;
		}
		#endregion

		#region RootEntitySPDAC Implementation

		protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
		{
			DACHelper.AddCommandParameter(dbCommand, "@MethodsID", DbType.Guid, id);
		}

		protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
		{
			DACHelper.AddCommandParameter(dbCommand, "@MethodsID", DbType.Guid, id);
			DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
		}

		/// <summary>
		/// Methods have no owner, so parentType is ignored and one procedure returns all of them.
		/// </summary>
		public override string GetAllItemsStatement(Type parentType)
		{
			return SelectAllMethodsSql;
		}

		/// <summary>
		/// Lookups of ids by parent are not supported, so any base-class path that reaches this
		/// method throws NotSupportedException.
		/// </summary>
		protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
		{
			throw new NotSupportedException();
		}


		/// <summary>
		/// Insert and update share one parameter builder, so the Insert_Methods and Update_Methods
		/// procedures must take the same parameter set.
		/// </summary>
		protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Method entity)
		{
			FillInsertOrUpdateCommandParams(dbCommand, entity);
		}

		protected override string GetEntityQueryStatement()
		{
			return GetStoredProcedureSql;
		}

		protected override string GetIdColumnName()
		{
			return IdColumnName;
		}

		protected override string GetIdsQueryStatement(Type parentType)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The whole Method is rebuilt from the Condition XML first. The column values are applied
		/// afterwards, so when the XML and the columns differ for Name, TimeStamp, DataType or
		/// Context, the columns take precedence.
		/// </summary>
		protected override Method CreateEntity(TypedDataReader dataReader)
		{
			Guid methodId = dataReader.GetGuid(IdColumnName);
			string name = dataReader.GetString("Name");

			SqlBinary timeStamp = dataReader.GetTimeStamp("RecordVersion");
			// GetValue followed by as string turns a database NULL into null. StringReader rejects
			// null, so Condition must hold XML.
			var xmlData = dataReader.GetValue("Condition") as string;

			DataType dataType = dataReader.GetEnum<DataType>("DataType");
			MethodContext context = dataReader.GetEnum<MethodContext>("BusinessObjectType");

			Method method = DeserializeConditions(methodId, xmlData);
			method.Name = name;
			method.TimeStamp = timeStamp;
			method.DataType = dataType;
			method.Context = context;

			return method;
		}

		protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Method entity)
		{
			FillInsertOrUpdateCommandParams(dbCommand, entity);
		}

		protected override string GetInsertStatement()
		{
			return InsertStoredProcedureSql;
		}

		protected override string GetUpdateStatement()
		{
			return UpdateStoredProcedureSql;
		}

		private static void FillInsertOrUpdateCommandParams(DbCommand dbCommand, Method entity)
		{
			string xmlData = SerializeConditions(entity);

			DACHelper.AddCommandParameter(dbCommand, "@MethodsID", DbType.Guid, entity.Id);
			DACHelper.AddCommandParameter(dbCommand, "@Name", DbType.String, entity.Name);
			DACHelper.AddCommandParameter(dbCommand, "@Condition", DbType.Xml, xmlData);
			DACHelper.AddCommandParameter(dbCommand, "@DataType", DbType.Byte, entity.DataType);
			DACHelper.AddCommandParameter(dbCommand, "@BusinessObjectType", DbType.Byte, entity.Context);
		}

		/// <summary>
		/// XmlSerializer writes the public state of Method. A StringWriter reports UTF-16, so the
		/// XML declaration it produces names UTF-16, which fits a .NET string sent as an Xml
		/// parameter.
		/// </summary>
		private static string SerializeConditions(Method method)
		{
			var xmlData = string.Empty;
			var s = new XmlSerializer(typeof(Method));

			using (var writer = new StringWriter()) {
				s.Serialize(writer, method);
				xmlData = writer.ToString();
			}

			return xmlData;
		}

		/// <summary>
		/// The id stored in the XML is not relied on. It is replaced with methodId from the row or
		/// the caller, so the database key always decides which method this is.
		/// </summary>
		private static Method DeserializeConditions(Guid methodId, string xml)
		{
			var method = new Method(methodId);
			var s = new XmlSerializer(typeof(Method));

			using (var reader = new StringReader(xml)) {
				method = s.Deserialize(reader) as Method;
				method.Id = methodId;
			}

			return method;
		}

		/// <summary>
		/// Each pair holds a method and the replacement XML for that method. The XML becomes the
		/// new entity, and Name, DataType and Context are copied from the key. Each method is
		/// updated with its own command in list order, so an exception ends the loop and later
		/// pairs are not sent.
		/// </summary>
		public void UpdateEntity(List<KeyValuePair<Method, string>> modifiedXmlMethods)
		{
			foreach (KeyValuePair<Method, string> modifiedMethod in modifiedXmlMethods) {
				var method = DeserializeConditions(modifiedMethod.Key.Id, modifiedMethod.Value);
				method.Name = modifiedMethod.Key.Name;
				method.DataType = modifiedMethod.Key.DataType;
				method.Context = modifiedMethod.Key.Context;

				try {
					Database db = CreateDatabase();
					using (DbCommand dbCommand = DACHelper.CreateCommand(db, UpdateStoredProcedureSql, true)) {

						FillInsertOrUpdateCommandParams(dbCommand, method);
						// ExecuteScalar is used only to run the update, and its result is
						// discarded.
						ExecuteScalar(db, dbCommand);
					}
				}
				catch (Exception ex) {
					LormeNix.Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
					throw;
				}
			}
		}

		/// <summary>
		/// A null method returns an empty list without calling the database. Otherwise the reader's
		/// result sets are read in procedure order, and each NextResult moves to the next reference
		/// kind. Rows are turned into usage entries with localized descriptions.
		/// </summary>
		public IEnumerable<CalculationUsageInformation> GetMethodUsageInformation(Method method)
		{
			var result = new List<CalculationUsageInformation>();

			if (method != null) {
				try {
					Database db = CreateDatabase();
					using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetMethodReferencesSql, true)) {
						DACHelper.AddCommandParameter(dbCommand, "@MethodsId", DbType.Guid, method.Id);

						using (var methodUsageInformation = new TypedDataReader(ExecuteReader(db, dbCommand))) {
							// QueryReferences
							while (methodUsageInformation.Read()) {
								var queryName = methodUsageInformation.GetString("QueryName");
								var filterType = methodUsageInformation.GetEnum<FilterType>("FilterType");
								// Flags are tested in this order, so a filter with several flags
								// gets the first match; with none it stays Search.
								var calculationUsageType = CalculationUsageType.Search;

								if (filterType.HasFlag(FilterType.Query)) {
									calculationUsageType = CalculationUsageType.Search;
								}
								else if (filterType.HasFlag(FilterType.Gadget)) {
									calculationUsageType = CalculationUsageType.Gadget;
								}
								else if (filterType.HasFlag(FilterType.Navigational)) {
									calculationUsageType = CalculationUsageType.NavigationalFilter;
								}
								else if (filterType.HasFlag(FilterType.Reporting)) {
									calculationUsageType = CalculationUsageType.ReportingGadget;
								}
								else if (filterType.HasFlag(FilterType.Mobile)) {
									calculationUsageType = CalculationUsageType.MobileGadget;
								}
								else if (filterType.HasFlag(FilterType.Portal)) {
									calculationUsageType = CalculationUsageType.PortalGadget;
								}

								result.Add(new CalculationUsageInformation(calculationUsageType,
									string.Format(Resource.CalculationUsageType_QueryGeneralFormat, queryName)));
							}

							// ScheduledEventReferences
							methodUsageInformation.NextResult();
							// The second result set is scheduled events, and every row becomes a
							// ScheduledEvent entry.
							while (methodUsageInformation.Read()) {
								var scheduledEventName = methodUsageInformation.GetString("ScheduledEventName");
								result.Add(new CalculationUsageInformation(CalculationUsageType.ScheduledEvent,
									string.Format(Resource.CalculationUsageType_ScheduledEventFormat,
										scheduledEventName)));
							}

							// FormulaReferences
							methodUsageInformation.NextResult();
							while (methodUsageInformation.Read()) {
								var formulaName = methodUsageInformation.GetString("FormulaName");
								// A null byte array or a null instruction leaves the formula text
								// empty, so that row can never match.
								var instructionBytes = methodUsageInformation.GetValue("Instruction") as byte[];
								var instruction = FormulaDAC.DeserializeInstruction(instructionBytes);
								var instructionFormulaString = instruction == null
									? string.Empty
									: instruction.FormulaString;

								// A formula counts only if its text contains the method name as a
								// substring. For example, the name "Rate" matches "TotalRate + 1".
								// A blank name never matches, so no formula entry is added for it.
								if (!string.IsNullOrWhiteSpace(method.Name) &&
									instructionFormulaString.Contains(method.Name)) {
									result.Add(new CalculationUsageInformation(CalculationUsageType.Formula,
										string.Format(Resource.CalculationUsageType_FormulaFormat, formulaName)));
								}
							}

							// ShortcutReferences
							methodUsageInformation.NextResult();
							while (methodUsageInformation.Read()) {
								var shortcutName = methodUsageInformation.GetString("ShortcutName");
								// Private shortcuts are described with their owner's user name.
								// Public shortcuts use only the shortcut name.
								var isPrivate = methodUsageInformation.GetBoolean("IsPrivate");
								var userName = methodUsageInformation.GetString("UserName");

								if (isPrivate) {
									result.Add(new CalculationUsageInformation(CalculationUsageType.Shortcut,
										string.Format(Resource.CalculationUsageType_PrivateShortcutFormat, shortcutName,
											userName)));
								}
								else {
									result.Add(new CalculationUsageInformation(CalculationUsageType.Shortcut,
										string.Format(Resource.CalculationUsageType_PublicShortcutFormat,
											shortcutName)));
								}
							}

							// CalendarReferences
							methodUsageInformation.NextResult();
							// Calendar references from work order or scheduling levels are
							// reported as Calendar entries.
							while (methodUsageInformation.Read()) {
								var calendarName = methodUsageInformation.GetString("CalendarName");
								result.Add(new CalculationUsageInformation(
									CalculationUsageType.Calendar,
									string.Format(
										Resource.CalculationUsageType_CalendarWorkOrderOrSchedulingLevelFormat,
										calendarName)));
							}

							// WorkStationAutoAssignRuleReferences
							methodUsageInformation.NextResult();
							// Workstation auto-assign rules are also reported as Calendar usage,
							// and the message names only the calendar.
							while (methodUsageInformation.Read()) {
								var calendarName = methodUsageInformation.GetString("CalendarName");
								var workStationName = methodUsageInformation.GetString("WorkStationName");
								result.Add(new CalculationUsageInformation(
									CalculationUsageType.Calendar,
									string.Format(
										Resource
											.CalculationUsageType_CalendarWorkstationAutoAssignRulesFormat,
										calendarName)));
							}

							// AutoScheduleConditionReferences
							methodUsageInformation.NextResult();
							// Auto-schedule conditions are reported as Calendar usage too, each
							// with its own message format.
							while (methodUsageInformation.Read()) {
								var calendarName = methodUsageInformation.GetString("CalendarName");
								result.Add(new CalculationUsageInformation(
									CalculationUsageType.Calendar,
									string.Format(
										Resource
											.CalculationUsageType_CalendarAutoScheduleConditionsFormat,
										calendarName)));
							}

							//SalesDeliveryAreasExceptionDateReferences
							methodUsageInformation.NextResult();
							while (methodUsageInformation.Read()) {
								var salesDeliveryAreaName = methodUsageInformation.GetString("SaleDeliveryAreaName");
								var restrictionDate = methodUsageInformation.GetDateTime("RestrictionDate");
								// The byte is compared against the integer values of
								// UserDefinedFieldLevel. A level that matches none of them leaves
								// the level text empty in the message.
								var businessObjectLevelIntValue = methodUsageInformation.GetByte("BusinessObjectLevel");

								var businessObjectLevel = string.Empty;
								if (businessObjectLevelIntValue == (int)UserDefinedFieldLevel.OrderTransaction) {
									businessObjectLevel = Resource.CommonBusinessObjectType_OrderTransaction;
								}
								else if (businessObjectLevelIntValue == (int)UserDefinedFieldLevel.Structure) {
									businessObjectLevel = Resource.CommonBusinessObjectType_Structure;
								}
								else if (businessObjectLevelIntValue == (int)UserDefinedFieldLevel.DeliveryGroup) {
									businessObjectLevel = Resource.CommonBusinessObjectType_DeliveryGroup;
								}
								else if (businessObjectLevelIntValue == (int)UserDefinedFieldLevel.ProductionGroup) {
									businessObjectLevel = Resource.CommonBusinessObjectType_ProductionGroup;
								}
								else if (businessObjectLevelIntValue == (int)UserDefinedFieldLevel.Item) {
									businessObjectLevel = Resource.CommonBusinessObjectType_Item;
								}

								// ToShortDateString formats the restriction date using the current
								// culture.
								result.Add(new CalculationUsageInformation(
									CalculationUsageType.SalesDeliveryArea,
									string.Format(
										Resource
												.CalculationUsageType_SalesDeliveryAreaExceptionDateRuleFormat,
										salesDeliveryAreaName,
										restrictionDate.ToShortDateString(),
										businessObjectLevel)));
							}

							// EventActionReferences
							methodUsageInformation.NextResult();
							// The last result set is event actions, and each trigger name becomes
							// a Trigger entry.
							while (methodUsageInformation.Read()) {
								var triggerName = methodUsageInformation.GetString("TriggerName");
								result.Add(new CalculationUsageInformation(
									CalculationUsageType.Trigger,
									string.Format(
										Resource
											.CalculationUsageType_TriggerNotifyUsersConditionsFormat,
										triggerName)));
							}
						}
					}
				}
				catch (Exception ex) {
					LormeNix.Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
					throw;
				}
			}

			return result;
		}

		#endregion Methods
	}
}
