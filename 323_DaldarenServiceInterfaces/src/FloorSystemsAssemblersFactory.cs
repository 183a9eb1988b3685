using System;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Actively holds a reference to the FEMSystemAssembler and OAFSystemAssembler.
    /// </summary>
    public static class FloorSystemsAssemblersFactory
    {
        /// <summary>
        /// Each assembler is created at most once and then reused; these fields are not locked, so
        /// concurrent first calls may each create one.
        /// </summary>
        private static IFEMSystemsAssembler femSystemAssembler = null;
        private static IOAFSystemAssembler oafSystemAssembler = null;

        /// <summary>
        /// Factory for centralizing the repetitive instantiation of the FEM assembler.
        /// </summary>
        public static IFEMSystemsAssembler GetFEMAssembler
        {
            get
            {
                if (femSystemAssembler == null)
                {                  
                    // The type is resolved by name at run time so this assembly needs no reference
                    // to FloorSystems; when it cannot be found null is returned instead of an
                    // exception, and the lookup is retried on the next call.
                    Type t = Type.GetType("FloorSystems.FloorSystemAssemblers.FEMSystemsAssembler, FloorSystems", false);

                    if (t != null)
                        femSystemAssembler = Activator.CreateInstance(t) as IFEMSystemsAssembler;
                }
                return femSystemAssembler;
            }
        }

        /// <summary>
        /// Factory for centralizing the repetitive instantiation of the OAF assembler.
        /// </summary>
        public static IOAFSystemAssembler GetOAFAssembler
        {
            get
            {
                if (oafSystemAssembler == null)
                {
                    // Same lazy lookup as the FEM assembler; null is returned when the
                    // FloorSystems assembly or type is absent.
                    Type t = Type.GetType("FloorSystems.FloorSystemAssemblers.OAFSystemAssembler, FloorSystems", false);

                    if (t != null)
                        oafSystemAssembler = Activator.CreateInstance(t) as IOAFSystemAssembler;
                }
                return oafSystemAssembler;
            }
        }
    }
}
