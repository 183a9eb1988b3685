/*
 * Models the supported design standards as a fixed set of singleton objects, each carrying a
 * localized display name and a byte code cast from the matching engineering enum member. The
 * static constructor builds the United States and Canada instances once and puts them in a list,
 * and the static properties always hand out those same instances, so callers can compare standards
 * by reference. DefaultDesignStandard asks the engineering property manager for the configured
 * default and maps it onto one of the two singletons.
 */
using LormeNix.EngineeringInterfaces;
using LormeNix.EngineeringProperties;
using LormeNix.MaterialManagement.Resources;
using System.Collections.Generic;

namespace LormeNix.Materials.View
{
    public abstract class DesignStandard
    {
        private readonly string _name;

        #region Singleton members.
        static readonly UnitedStatesType _unitedStates;
        static readonly CanadaType _canada;
        /// <summary>
        /// Holds the United States instance first and Canada second, which is the order anyone
        /// enumerating List sees.
        /// </summary>
        static readonly DesignStandard[] _list;
        #endregion

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Each subclass returns the numeric value of its engineering enum member cast to byte, so
        /// the code can be handed back to engineering APIs.
        /// </summary>
        public abstract byte DesignCode { get;}

        public DesignStandard(string name)
        {
            _name = name;
        }

        #region Methods
        /// <summary>
        /// Runs once before any static member is first used, so UnitedStates, Canada and List never
        /// return null.
        /// </summary>
        static DesignStandard()
        {
            _unitedStates = new UnitedStatesType();
            _canada = new CanadaType();
            _list = new DesignStandard[]
                {
                    _unitedStates, 
                    _canada
                };
        }

        public static UnitedStatesType UnitedStates
        {
            get { return _unitedStates; }
        }

        public static CanadaType Canada
        {
            get { return _canada; }
        }

        public static IEnumerable<DesignStandard> List
        {
            get { return _list; }
        }

        public static DesignStandard DefaultDesignStandard
        {
            get
            {
                // United States is the fallback: a null result or any value other than Canada
                // keeps it, so null gives UnitedStates and Canada gives Canada. The manager is
                // queried again on every read.
                DesignStandard retVal = UnitedStates;
                LormeNix.EngineeringInterfaces.DesignStandard? engDesignStandard = EngPropManagerBC.GetDefaultDesignStandard();
                if (engDesignStandard.HasValue && engDesignStandard.Value == LormeNix.EngineeringInterfaces.DesignStandard.Canada)
                {
                    retVal = Canada;
                }
                return retVal;
            }
        }

        #endregion

        #region Object Overriddes
        public sealed class UnitedStatesType : DesignStandard
        {
            public override byte DesignCode
            {
                get { return (byte)EngineeringInterfaces.DesignStandard.UnitedStates; }
            }

            public UnitedStatesType()
                : base(Resource.DesignStandard_UnitedStates)
            {
            }
        }

        public sealed class CanadaType : DesignStandard
        {
            public override byte DesignCode
            {
                get { return (byte)EngineeringInterfaces.DesignStandard.Canada; }
            }

            public CanadaType()
                : base(Resource.DesignStandard_Canada)
            {
            }
        }
        #endregion
    }
}
