/*
 * Builds one SQL batch from several associate DACs, runs it, and returns a reader positioned over
 * the combined result sets. For each requested type, the DAC registered under the type's Name
 * supplies its statement for the owner type and adds its FillParameters to one delegate. That
 * delegate then fills the single shared command. The result sets arrive in the same order as
 * associateTypes, and the caller receives the open reader.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using System.Xml.Serialization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.DataAccess.ProjectsAssociatesProvider
{
	public class AssociatesProviderDAC
	{
		private readonly IDataContext _context;

		public AssociatesProviderDAC(IDataContext context)
		{
			if (context == null) {
				throw new ArgumentNullException("context");
			}
			_context = context;
		}

		/// <summary>
		/// The reader is created inside the using block and returned to the caller, so the caller
		/// reads every result set from it.
		/// </summary>
		public TypedDataReader ExecuteReader(Type[] associateTypes, ISupplyAssociatesParameter associatesParameter)
		{
			TypedDataReader typedDataReader = null;
			try {
				Action<Database, DbCommand, ISupplyAssociatesParameter> fillParameters;
				Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
				string sqlStatement = ConcatenateSqlStatements(associateTypes, associatesParameter, out fillParameters);
				using (DbCommand dbCommand = DACHelper.CreateCommand(database, sqlStatement)) {
					// With no associate types nothing is chained, so the delegate is still null
					// and this check skips it.
					if (fillParameters != null) {
						fillParameters(database, dbCommand, associatesParameter);
					}
					typedDataReader = new TypedDataReader(DACHelper.ExecuteReader(_context, database, dbCommand));
				}
			}
			catch (Exception ex) {
				LormeNix.Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}
			return typedDataReader;
		}

		/// <summary>
		/// Each mapped DAC must implement IAssociatesProviderDAC, or the cast or the following call
		/// fails.
		/// </summary>
		private string ConcatenateSqlStatements(IEnumerable<Type> associateTypes, ISupplyAssociatesParameter associatesParameterOwner, 
			out Action<Database, DbCommand, ISupplyAssociatesParameter> fillParameters)
		{
			fillParameters = null;
			var sql = new StringBuilder();

			foreach (Type associateType in associateTypes) {
				var svcDAC = DACMapper.Instance.GetDAC(_context, associateType.Name) as IEntityCreator;

				var associatesProviderEntityCreator = (IAssociatesProviderDAC)svcDAC;
				sql.Append(associatesProviderEntityCreator.GetAssociateSqlStatement(associatesParameterOwner.OwnerType));

				// Using += on a null delegate gives a single handler, and later additions are
				// called in type order against the same command.
				fillParameters += associatesProviderEntityCreator.FillParameters;
				sql.Append(";\n"); //to separate between select statements
			}
			return sql.ToString();
		}
	}
}
