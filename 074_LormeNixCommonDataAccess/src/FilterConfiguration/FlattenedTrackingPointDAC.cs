using System;
using System.Collections.Generic;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.DataAccess.FilterConfiguration
{
	/// <summary>
	/// Reads the configured tracking points with the name of their flattened field.
	/// </summary>
	public class FlattenedTrackingPointDAC
	{
		private readonly IDataContext _context;

		#region Sql Statemets
		//Sql Statements
		private const string GetFlattenedTrackingPointConfigrationsSql = "[LormeNix].[Get_FlattenedTrackingPoints]";
		#endregion 

		public FlattenedTrackingPointDAC(IDataContext context)
		{
			_context = context;
		}
		/// <summary>
		/// This method is used to retreive the Ids of the configured tracking points and their 
		/// flattenedtrackingpointname
		/// </summary>
		public IEnumerable<KeyValuePair<Guid, string>> GetFlattenedTrackingPointConfigurationIds()
		{
			var configureTrackingPointsAndFlattenedTrackingPoints = new List<KeyValuePair<Guid, string>>();
			try {
				var database = LormeNix.Infrastructure.DAC.DatabaseFactoryWrapper.CreateDatabase(_context);
				using (var cmd = LormeNix.Infrastructure.DAC.DACHelper.CreateCommand(database, GetFlattenedTrackingPointConfigrationsSql, true)) {
					using (var typedDataReader = new TypedDataReader(LormeNix.Infrastructure.DAC.DACHelper.ExecuteReader(_context, database, cmd))) {
						// Rows of every result set the procedure returns are gathered into one
						// list.
						do {
							while (typedDataReader.Read()) {
								configureTrackingPointsAndFlattenedTrackingPoints.Add(new KeyValuePair<Guid,string>(typedDataReader.GetGuid("ConfigureTrackingPointsId"), typedDataReader.GetString("FlattenedFieldName")));
							}
						} while (typedDataReader.NextResult());
					}
				}
			}
			catch (Exception ex) {
				throw;
			}
			// Any error is passed on to the caller, so only a fully read configuration is returned.
			return configureTrackingPointsAndFlattenedTrackingPoints;
		}
	}
}
