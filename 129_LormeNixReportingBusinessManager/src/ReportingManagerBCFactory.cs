using System;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Reporting.BusinessManagers
{
    /// <summary>
    /// Reporting specific implentation of the component factory. This will add the reporting business controller
    /// library to the business controller factory.
    /// </summary>
    public class ReportingManagerBCFactory : ManagerBCFactoryBase
    {
        /// <summary>
        /// Adds the manager business controllers in this component to business factory
        /// </summary>
        protected override void AddManagerBCTypesInAssembly()
        {
            // Only types in this assembly are scanned, and only those that pass IsManagerBCType
            // are mapped.
            AddTypesInAssemblyToMapping(GetType().Assembly, IsManagerBCType);
        }

        /// <summary>
        /// This will try to filter out most common manager business controller.
        /// </summary>
        /// <param name="type">The type to chech.</param>
        /// <returns>True if the type is a business controller.  False if it is not.</returns>
        private bool IsManagerBCType(Type type)
        {
            // we only want most common manager
            // IsPublic is set to avoid tagging deriving from internal manager as good candidate
            // Avoid BaseManagers as well
            if (type.IsAbstract || !type.IsPublic || !type.BaseType.IsGenericType)
            {
                // Abstract bases and non-public managers are skipped, as are types whose direct
                // base is not generic, such as a manager that derives from another concrete
                // manager.
                return false;
            }

            // Go through all hierarchy to see if one of the base class is known generic
            Type baseType = type.BaseType.GetGenericTypeDefinition();

            // Walks up the base chain comparing open generic definitions, so a type several levels
            // below a known base still counts.
            while (baseType != null && baseType != typeof(object))
            {
                if (baseType.IsGenericType)
                {
                    // A manager matches only if some ancestor is one of the three known manager
                    // bases.
                    if (ChildEntityManagerBCGenericTypeDefinition.Equals(baseType) || RootEntityManagerBCGenericTypeDefinition.Equals(baseType) || UncachedRootEntityManagerBCGenericTypeDefinition.Equals(baseType))
                    {
                        return true;
                    }
                }

                Type nextType = baseType.BaseType;
                // Generic bases are reduced to their open definitions so they can be compared with
                // the stored type definitions.
                baseType = (nextType != null && nextType.IsGenericType) ? nextType.GetGenericTypeDefinition() : nextType;
            }

            // The chain reached object without meeting a known manager base.
            return false;
        }
    }
}
