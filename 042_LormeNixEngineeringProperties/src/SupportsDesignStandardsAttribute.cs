using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.EngineeringInterfaces;

namespace LormeNix.EngineeringProperties
{
    /// <summary>
    /// An attribute that can be applied to an engineering property type to declare which design standard it supports.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class SupportsDesignStandardsAttribute : Attribute
    {
        /// <summary>
        /// A set, so repeated standards passed to the constructor collapse to one entry.
        /// </summary>
        private readonly HashSet<DesignStandard> _designStandards;

        /// <summary>
        /// Constructs the attribute used to declare which design standards a given engineering property type supports.
        /// </summary>
        /// <param name="designStandards">The set of design standards supported.</param>
        public SupportsDesignStandardsAttribute(params DesignStandard[] designStandards)
        {
            // Passing no arguments gives an empty set, meaning no standard is supported.
            _designStandards = new HashSet<DesignStandard>(designStandards);
        }

        /// <summary>
        /// A convenience constructor that allow specifying whether the associated class supports all standards. False creates an empty set, True creates a full one.
        /// </summary>
        /// <param name="supportsAllStandards">False to create an empty set of standards, True to create a full one.</param>
        public SupportsDesignStandardsAttribute(bool supportsAllStandards)
        {
            // True takes every value defined in DesignStandard when the attribute is constructed,
            // so standards added to the enum later are included automatically.
            IEnumerable<DesignStandard> standards = supportsAllStandards
                                                        ? Enum.GetValues(typeof(DesignStandard)).Cast<DesignStandard>()
                                                        : new DesignStandard[0];
            _designStandards = new HashSet<DesignStandard>(standards);
        }

        /// <summary>
        /// The designs standards supported by the associated class.
        /// </summary>
        public IEnumerable<DesignStandard> DesignStandards
        {
            get
            {
                // Returns the live set typed as an enumerable; a caller that casts it back can
                // change what the attribute reports.
                return _designStandards;
            }
        }

        /// <summary>
        /// Checks whether the given design standard is supported by the associated class.
        /// </summary>
        /// <param name="designStandard">The design standard to check for.</param>
        /// <returns>True is the given design standards is included, False otherwise.</returns>
        public bool SupportsDesignStandard(DesignStandard designStandard)
        {
            return _designStandards.Contains(designStandard);
        }
    }
}
