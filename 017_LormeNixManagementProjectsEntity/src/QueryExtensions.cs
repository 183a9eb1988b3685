/*
 * Applies several Include paths in one call by folding them over the query, with each Include
 * wrapping the previous result. An empty list returns the query unchanged.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess
{
    public static class QueryExtensions
    {
        public static IQueryable<T> ThenInclude<T>(this IQueryable<T> set, params Expression<Func<T, object>>[] includeProperties) 
        {
            return includeProperties.Aggregate(set.AsQueryable(), (current, includeProperty) => current.Include(includeProperty));
        }
    }
}
