/*
 * Loads the grade-to-ranking table from a stored procedure into a new dictionary on each call,
 * keyed by Grade with Ranking as a short.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace LormeNix.Infrastructure.DAC
{
    internal sealed class GradeRankingsDAC
    {
        private readonly IDataContext _context;
        private const string GetGradeRankingsSproc = "[LormeNix].[Get_GradeRankings]";

        public GradeRankingsDAC(IDataContext context)
        {
            _context = context;
        }

        public IDictionary<string, short> GetGradeRankings()
        {
            Dictionary<string, short> result = new Dictionary<string, short>();
            try
            {
                var db = DatabaseFactoryWrapper.CreateDatabase(_context);
                using (DbCommand command = DACHelper.CreateCommand(db, GetGradeRankingsSproc, true))
                using (TypedDataReader reader = new TypedDataReader(db.ExecuteReader(command)))
                {
                    while (reader.Read())
                    {
                        var grade = reader.GetString("Grade");
                        var rank = reader.GetInt16("Ranking");
                        // Add throws on a repeated grade, and that exception is processed and
                        // rethrown below. The default comparer is case-sensitive, so grades that
                        // differ only in case become separate keys.
                        result.Add(grade, rank);
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }
            // With no rows the result is an empty dictionary, not null.
            return result;
        }
    }
}
