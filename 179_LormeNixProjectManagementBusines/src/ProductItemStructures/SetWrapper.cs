/*
 * Wraps a Set for a generic operation. It copies the set's database id, takes the facility id,
 * builds a reference text and marks the owner type as a set.
 */
using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

public class SetWrapper : GenericOperationWrapper
{
    public SetWrapper()
    {
    }

    public SetWrapper( Set set, Guid facilityId, string auditDescription )
    {
        _set = set;
        _databaseId = _set.DatabaseId;
        FacilityId = facilityId;

        // For example, a set named Roof with the description Saved gives "Roof - ", then the
        // resource text, a space, and "Saved".
        Reference = string.Format( "{0} - {1} {2}", _set.Name, Resource.ReferencePropertyName, auditDescription );
        OwnerType = (byte)GenericOwnerType.Set;
    }

    public string NoteValue
    {
        // Reads through the wrapped set, so it requires the constructor that takes a set. After
        // the parameterless constructor, _set is null and this throws NullReferenceException.
        get { return _set.NoteValue; }
    }

    private Set _set;
}
