/*
 * Reads grade rankings as a map from string to short through GradeRankingsDAC. The parameterless
 * overload loads them once from the default data context, keeps them in a static field and returns
 * a fresh copy on each call.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.ManagerBC
{
    public static class GradeRankingsManagerBC
    {
        private static IDictionary<string, short> _currentGradeRankings;


        public static IDictionary<string, short> GetGradeRankings()
        {
            // Loads only while the field is still null; after that, changes in the store are not
            // seen through this overload.
            if (_currentGradeRankings == null)
            {
                _currentGradeRankings = GetGradeRankings(DataContextBuilder.DefaultContext);
            }

            // Returns a copy, so a caller can change the map without touching the cached one.
            return new Dictionary<string, short>(_currentGradeRankings);
        }

        /// <summary>
        /// This overload is not cached and queries on every call.
        /// </summary>
        public static IDictionary<string, short> GetGradeRankings(IDataContext context)
        {
            if (context is null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            GradeRankingsDAC gradeRankingsDac = new GradeRankingsDAC(context);

            return gradeRankingsDac.GetGradeRankings();
        }
    }
}
