/*
 * Represents a group as an id plus a sorted set of application ids, with duplicates dropped on
 * construction. Same needs both the id and the set contents to match. IsMatch compares only the
 * sets, so two groups with different ids but the same members match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.Model
{
    public class ApplicationGroup
    {
        private readonly Guid _id;
        private readonly SortedSet<Guid> _applications;

        /// <summary>
        /// Shared instance with an empty id and no applications, built once in the static
        /// constructor; every caller of Empty gets this same object.
        /// </summary>
        private static readonly ApplicationGroup _empty;
        public static ApplicationGroup Empty => _empty;

        public Guid Id => _id;
        public IEnumerable<Guid> Applications => _applications;

        static ApplicationGroup()
        {
            _empty = new ApplicationGroup(Guid.Empty, Enumerable.Empty<Guid>());
        }
        private ApplicationGroup(Guid id, SortedSet<Guid> applications)
        {
            _id = id;
            _applications = applications;
        }

        public ApplicationGroup(Guid id, IEnumerable<Guid> applications)
        {
            _id = id;
            _applications = new SortedSet<Guid>(applications);
        }

        public ApplicationGroup(ApplicationGroup applicationGroup)
        {
            _id = applicationGroup._id;
            // The copy builds a new set, so the copy and the source do not share one collection.
            _applications = new SortedSet<Guid>(applicationGroup._applications);
        }

        public Boolean Contains(Guid appCatId) => _applications.Contains(appCatId);

        public Boolean Same(ApplicationGroup item)
        {
            if (this == item)
                return true;

            return _id == item._id
                && _applications.SetEquals(item._applications);
        }

        public Boolean IsMatch(ApplicationGroup item)
        {
            if(this == item)
                return true;

            return _applications.SetEquals(item._applications);
        }
    }
}
