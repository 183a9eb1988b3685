/*
 * Chooses among the registered personnel detail builders by the input's business object type, then
 * hands wrapper creation to the builder that accepts it.
 */
using LormeNix.Projects.UI.Shared.PersonnelDetails;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Scheduling;

namespace LormeNix.Management.Projects.UI.Shell.PersonnelDetails
{
    public sealed class PersonnelDetailsFactory : IPersonnelDetailsFactory
    {
        #region Fields
        private readonly IEnumerable<IPersonnelDetailBuilder> _personnelDetailBuilders;
        #endregion

        #region Constructor(s)
        public PersonnelDetailsFactory(IEnumerable<IPersonnelDetailBuilder> personnelDetailBuilders)
        {
            _personnelDetailBuilders = personnelDetailBuilders;
        }
        #endregion

        #region Public Methods
        public IEnumerable<PersonnelDetailWrapper> Create(SimplePersonnelInput input)
        {
            // If two builders accept the same type, SingleOrDefault throws
            // InvalidOperationException, so each type must be claimed by at most one builder.
            var personnelDetailBuilder = _personnelDetailBuilders.SingleOrDefault(x => x.CanCreate(input.BusinessObjectType));

            if (personnelDetailBuilder == null)
            {
                // When no builder accepts the type, the call fails here and names the type in the
                // message.
                throw new NotSupportedException($"BusinessObjectType: {input.BusinessObjectType} is not supported for this operation.");
            }

            return personnelDetailBuilder.Create(input);
        }
        #endregion
    }
}
