using System; using LormeNix.Foundation.Core;
using LormeNix.Foundation.Utilities.Factory;

namespace LormeNix.Infrastructure.BC
{
	/// <summary>
	/// This class maps non entity BC class to the class name.
	/// </summary>
	public abstract class NonEntityBCFactoryBase : FactoryBase<IBusinessController>
	{
        /// <summary>
        /// Constructor
        /// </summary>
        protected NonEntityBCFactoryBase()
            : base()
        {
            // GetType() is the concrete subclass, so a derived factory scans its own assembly for
            // types marked [NonEntityBC].
            AddTypesInAssemblyToMapping(this.GetType().Assembly, IsNonEntityBCType);
        }

        private bool IsNonEntityBCType(Type type)
        {
            // inherit is false, so a subclass of a marked class is registered only if it carries
            // the attribute itself.
            return type.GetCustomAttributes(typeof(NonEntityBCAttribute), false).Length > 0; 
        }
    }
}
