/*
 * Holds the data for a dialog that compares entity properties: one baseline entry, the entries
 * compared against it, the job portal, and an undo-state callback. The baseline, the other entries
 * and the job portal are passed into the constructor and then read from the fields.
 * AnyPropertiesInCollection reports whether an entity from any of these entries appears in a given
 * collection.
 */
namespace Daldaren.EntityManager
{
    using System.Collections.Generic;
    using System.Linq;
    using Daldaren.ServiceInterfaces;
    using LormeNix.DisplayProperties;

    public class PropertyCompareDialogPropertes : DisplayPropertiesBase 
    {
        internal ComparePropertiesCommand.EntityProperties baseline;
        internal IEnumerable<ComparePropertiesCommand.EntityProperties> compareProperties;
        internal IJobPortalEx jobPortal;
        internal global::SaveUndoStateDelegate OnSaveUndoState;

        internal PropertyCompareDialogPropertes(ComparePropertiesCommand.EntityProperties baseline, IEnumerable<ComparePropertiesCommand.EntityProperties> others, IJobPortalEx portal, global::SaveUndoStateDelegate callback)
        {
            this.baseline = baseline;
            this.compareProperties = others;
            this.jobPortal = portal;
            this.OnSaveUndoState = callback;
        }
        public override string DisplayPropertyName
        {
            get
            {
                // The name and the type name return the same text.
                return "Properties Compare Properties";
            }
        }
        public override string DisplayPropertyTypeName
        {
            get
            {
                return "Properties Compare Properties";
            }
        }

        public bool AnyPropertiesInCollection(EntityCollection collection)
        {
            // The baseline is checked first, so a match on it returns without enumerating the
            // compared entries.
            if (collection.Contains(baseline.Entity))
                return true;

            // The compared entries are enumerated only until the first match. If there are none,
            // the result depends on the baseline alone. A null sequence would throw here.
            foreach (var entity in compareProperties.Select(p => p.Entity))
            {
                if (collection.Contains(entity))
                    return true;
            }                
            
            // Reached only when neither the baseline entity nor any compared entity is in the
            // collection.
            return false;
        }
    }
}
