/*
 * Registers the data access controllers found in an assembly with a factory, keyed by entity type
 * name. The constructor scans the assembly of the runtime factory type, keeps only public concrete
 * classes that reach one of four generic DAC bases, and then lets subclasses add more types by
 * hand. A type qualifies only while every class from it up to the matching generic base is public
 * and generic-based.
 */
using System;
using System.Linq;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Factory;

namespace LormeNix.Infrastructure.DAC
{
    public class BaseDACFactory : FactoryBase<IDataAccessController>
    {
        /// <summary>
        /// Open generic definitions that candidate base types are compared against after
        /// GetGenericTypeDefinition.
        /// </summary>
        protected static readonly Type ChildEntityDACGenericTypeDefinition = typeof(ChildEntityDAC<>).GetGenericTypeDefinition();
        protected static readonly Type ChildEntitySPDACGenericTypeDefinition = typeof(ChildEntitySPDAC<>).GetGenericTypeDefinition();
        protected static readonly Type RootEntityDACGenericTypeDefinition = typeof(RootEntityDAC<>).GetGenericTypeDefinition();
        protected static readonly Type RootEntitySPDACGenericTypeDefinition = typeof(RootEntitySPDAC<>).GetGenericTypeDefinition();

        /// <summary>
        /// Both calls are virtual calls made from the constructor, so a subclass's overrides run
        /// before that subclass's own constructor body has set any fields.
        /// </summary>
        public BaseDACFactory()
        {
            AddDACTypesInAssembly();
            AddTypesManually();
        }

        protected virtual void AddDACTypesInAssembly()
        {
            // GetType returns the runtime type, so a derived factory scans its own assembly rather
            // than this one.
            AddTypesInAssemblyToMapping(this.GetType().Assembly, IsDACType);
        }

        protected virtual void AddTypesManually()
        { }

        /// <summary>
        /// Keys a DAC by the Name of the type taken from its base type's generic argument; a type
        /// whose base is not generic is rejected with an exception.
        /// </summary>
        protected override string GetKey(Type type)
        {
            if (!type.BaseType.IsGenericType)
            {
                throw new ArgumentException("Type passed has to be derive from a generic type");
            }

            var entityType = ReflectionHelper.GetGenericArgumentType(type.BaseType);

            return entityType.Name;

        }

        private bool IsDerivedDACType(Type type)
        {
            if (!type.IsPublic || type.BaseType == null || !type.BaseType.IsGenericType)
            {
                return false;
            }

            Type baseType = type.BaseType; 
            Type baseConstructedType = baseType.GetGenericTypeDefinition();

            // true if the type derives directly from one of the generic DAC base types
            if (ChildEntityDACGenericTypeDefinition.Equals(baseConstructedType) ||
                ChildEntitySPDACGenericTypeDefinition.Equals(baseConstructedType) ||
                RootEntityDACGenericTypeDefinition.Equals(baseConstructedType) ||
                RootEntitySPDACGenericTypeDefinition.Equals(baseConstructedType))
            {
                return true;
            }

            // Walks up the chain: for A : B<X> with B<X> : RootEntityDAC<X>, A fails the match,
            // then B<X> matches and true is returned.
            return IsDerivedDACType(baseType); 
        }

        private bool IsDACType(Type type)
        { 
            // Abstract DAC bases are excluded here; IsDerivedDACType still accepts them as
            // intermediate steps.
            if (type.IsAbstract || !type.IsPublic || type.BaseType == null || !type.BaseType.IsGenericType)
            {
                return false;
            }
          
            return IsDerivedDACType(type);
        }
    }
}
