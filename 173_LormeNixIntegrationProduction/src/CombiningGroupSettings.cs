/*
 * Holds one named, Guid-identified set of combining options: two on/off flags and, for each of hip
 * sets, valley sets and gable ends, a SetCombinationOption paired with a list of entity-type
 * Guids. It only stores values and has no logic, so nothing here checks that a list matches its
 * option or that the flags agree with each other.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Integration.Production
{
    public class CombiningGroupSettings
    {
        private Guid _id;
        private string _name;
        private bool _combineMasterVariants;
        private bool _combineNonStructuralLooseRafters;
        private SetCombinationOption _hipSetCombination;
        private SetCombinationOption _valleySetCombination;
        private SetCombinationOption _gableEndCombination;
        /// <summary>
        /// Id stays Guid.Empty until a caller assigns it, because this class never generates an
        /// identifier itself.
        /// </summary>
        public Guid Id { get { return _id; } set { _id = value; } }

        public string Name { get { return _name; } set { _name = value; } }

        public bool CombineMasterVariants { get { return _combineMasterVariants; } set { _combineMasterVariants = value; } }
        public bool CombineNonStructuralLooseRafters { get { return _combineNonStructuralLooseRafters; } set { _combineNonStructuralLooseRafters = value; } }

        public SetCombinationOption HipSetCombination { get { return _hipSetCombination; } set { _hipSetCombination = value; } }

        /// <summary>
        /// The entity-type lists have getters only, so callers change them in place with Add,
        /// Remove or Clear rather than replacing them; each list is created with the object and
        /// never reassigned here, so it starts empty and is never null.
        /// </summary>
        public List<Guid> HipSetEntityTypes { get { return _hipSetEntityTypes; } }
        private List<Guid> _hipSetEntityTypes = new List<Guid>();

        public SetCombinationOption ValleySetCombination { get { return _valleySetCombination; } set { _valleySetCombination = value; } }
        public List<Guid> ValleySetEntityTypes { get { return _valleySetEntityTypes; } }
        private List<Guid> _valleySetEntityTypes = new List<Guid>();

        public SetCombinationOption GableEndCombination { get { return _gableEndCombination; } set { _gableEndCombination = value; } }
        public List<Guid> GableEndEntityTypes { get { return _gableEndEntityTypes; } }
        private List<Guid> _gableEndEntityTypes = new List<Guid>();
    }
}
