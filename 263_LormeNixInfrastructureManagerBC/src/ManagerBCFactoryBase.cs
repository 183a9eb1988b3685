/*
 * Builds the mapping a business-controller factory uses by scanning an assembly for concrete
 * manager controller classes and keying each one by the name of its entity type. The constructor
 * fills the mapping through two virtual hooks, the assembly scan first and then manual additions,
 * so a derived factory can change either step.
 */
using System;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BC;
using LormeNix.Foundation.Utilities.Exceptions;

namespace LormeNix.Infrastructure.ManagerBC
{
    public abstract class ManagerBCFactoryBase : FactoryBase<IBusinessController>
    {
        #region Constructors

        protected ManagerBCFactoryBase()
        {
            // Overrides run from here before the derived constructor body, so they cannot depend
            // on state set in that body.
            AddManagerBCTypesInAssembly();
            AddTypesManually();
        }

        #endregion

        #region Poperties

        protected static readonly Type ChildEntityManagerBCGenericTypeDefinition = typeof(ChildEntityManagerBC<,>).GetGenericTypeDefinition();
        protected static readonly Type RootEntityManagerBCGenericTypeDefinition = typeof(RootEntityManagerBC<,>).GetGenericTypeDefinition();
        protected static readonly Type UncachedRootEntityManagerBCGenericTypeDefinition = typeof(UncachedRootEntityManagerBC<,>).GetGenericTypeDefinition();

        #endregion

        #region Methods
        private bool IsManagerBCType(Type type)
        {
            // Only public concrete classes qualify, and only when their direct base type is built
            // from one of the three generic definitions; a class whose base is a non-generic
            // subclass of those is not matched.
            if (type.IsAbstract || (!type.IsPublic))
            {
                return false;
            }

            if (type.BaseType.IsGenericType == false)
            {
                return false;
            }

            Type type1 = type.BaseType.GetGenericTypeDefinition();

            if (type1.IsGenericType)
            {
                if (ChildEntityManagerBCGenericTypeDefinition.Equals(type1) || RootEntityManagerBCGenericTypeDefinition.Equals(type1) || UncachedRootEntityManagerBCGenericTypeDefinition.Equals(type1))
                {
                    return true;
                }
            }

            return false;
        }

        protected override string GetKey(Type type)
        {
            if (type == null || type.BaseType.IsGenericType == false)
                throw new ArgumentException("Type passed has to be derive from a generic type.");

            // The key is the entity type's short Name, without namespace, which matches the lookup
            // ManagerBCMapper does by typeof(T).Name.
            Type entityType = ReflectionHelper.GetGenericArgumentType(type.BaseType);

            return entityType.Name;
        }

        protected virtual void AddManagerBCTypesInAssembly()
        {
            // GetType() gives the runtime type, so the derived factory's assembly is scanned, not
            // necessarily the one holding this class.
            AddTypesInAssemblyToMapping(GetType().Assembly, IsManagerBCType);
        }

        protected virtual void AddTypesManually()
        {
        }

        #endregion
    }
}
