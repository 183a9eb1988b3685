using System;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Factory;

namespace LormeNix.Infrastructure.BC
{
    /// <summary>
    /// Registers every public, non-abstract business controller in the subclass's assembly, keyed
    /// by the entity type name it handles.
    /// </summary>
    public abstract class BaseBCFactory : FactoryBase<IBusinessController>
    {
        protected static readonly Type ChildEntityBCGenericTypeDefinition = typeof(ChildEntityBC<>).GetGenericTypeDefinition();
        protected static readonly Type RootEntityBCTypeDefinition = typeof(IRootEntityBC);

        protected BaseBCFactory() : base()
        {
            // Assembly scan runs first, so types added manually with the same key are registered
            // after it.
            AddBCTypesInAssembly();
            AddTypesManually();
        }
        protected virtual void AddBCTypesInAssembly()
        {
            AddTypesInAssemblyToMapping(this.GetType().Assembly, DoesTypeInheritFromChildOrRootEntityBC);
        }

        protected virtual void AddTypesManually()
        { 
        }

        protected override string GetKey(Type type)
        {
            // All the BCs passed in are derived from either a RootEntityBC or a ChildEntityBC.
            // We need to use the type that the respective BC is dealing with as the key
            // and not the BC itself.
            if (!type.BaseType.IsGenericType)
            {
                throw new ArgumentException("Type passed has to be derive from a generic type");
            }
            // The key is the entity type name, the generic argument of the direct base type, so
            // lookups by typeof(TEntity).Name find the controller.
            return ReflectionHelper.GetGenericArgumentType(type.BaseType).Name;
        }

        /// <summary>
        /// A bc will inherit from ChildEntityBC or a class which implements IRootEntityBC to
        /// to provide basic implements.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private bool DoesTypeInheritFromChildOrRootEntityBC(Type type)
        {
            // Walks up the base-type chain; stops with false at the first base that is not
            // generic.
            if (type.IsAbstract || !type.IsPublic || type.BaseType==null || !type.BaseType.IsGenericType)
            {
                return false;
            }
            Type genericTypeDef = type.BaseType.GetGenericTypeDefinition();
            if (ChildEntityBCGenericTypeDefinition.Equals(genericTypeDef) || typeof(IRootEntityBC).IsAssignableFrom(type))
            {
                return true;
            }
            else
            {
                return DoesBaseTypeInheritFromChildOrRootEntityBC(type.BaseType);
            }
        }

        private bool DoesBaseTypeInheritFromChildOrRootEntityBC(Type type)
        {
            if (type.BaseType == null || !type.BaseType.IsGenericType)
            {
                return false;
            }
            Type genericTypeDef = type.BaseType.GetGenericTypeDefinition();
            return ChildEntityBCGenericTypeDefinition.Equals(genericTypeDef) || typeof(IRootEntityBC).IsAssignableFrom(type)
                || DoesBaseTypeInheritFromChildOrRootEntityBC(type.BaseType);
        }
    }
}
