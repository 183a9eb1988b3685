/*
 * Builds a lookup from entity type name to business controller type by scanning the executing
 * assembly with reflection, then uses it to create controllers on demand. The constructor fills
 * the map, Supports answers whether a name is in it, and Create instantiates the mapped type or
 * returns null for an unknown name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BC;
using System.Reflection;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Libraries.BusinessLogic
{
    public class LibrariesBCFactory : IFactory<IBusinessController>
    {
        public LibrariesBCFactory()
        {
            InitializeBCMap();
        }



        public IBusinessController Create(string entityName)
        {
            if (_mapping.ContainsKey(entityName))
            {
                Type type = _mapping[entityName];
                // Activator.CreateInstance needs a public parameterless constructor on the mapped
                // type, and each call returns a new controller instance.
                return (IBusinessController)Activator.CreateInstance(type);
            }
            return null;
        }

        public bool Supports(string name)
        {
            return _mapping.ContainsKey(name);
        }

        private void InitializeBCMap()
        {
            Assembly businessLogicAssembly = Assembly.GetExecutingAssembly();
            // get list of types derived from ChildEntityBC<T> or RootEntityBC<T>
            Type childEntityBcType = typeof(ChildEntityBC<>).GetGenericTypeDefinition();
            Type rootEntityBcType = typeof(RootEntityBC<>).GetGenericTypeDefinition();
            // Only a type's direct base is examined. A public concrete class qualifies only when
            // its immediate base is a constructed ChildEntityBC<T> or RootEntityBC<T>, so a class
            // two levels below those bases is not mapped.
            foreach (Type bcType in businessLogicAssembly.GetTypes())
            {
                if (bcType.IsAbstract || !bcType.IsPublic)
                {
                    continue;
                }
                if (!bcType.BaseType.IsGenericType)
                {
                    continue;
                }
                Type bcOpenGenericType = bcType.BaseType.GetGenericTypeDefinition();
                if (!bcOpenGenericType.IsGenericType)
                {
                    continue;
                }
                if (bcOpenGenericType == childEntityBcType || bcOpenGenericType == rootEntityBcType)
                {
                    Type entityType = ReflectionHelper.GetGenericArgumentType(bcType.BaseType);
                    // Keys are the entity type's simple Name. Two controllers for the same entity
                    // name make Dictionary.Add throw, and the constructor fails.
                    _mapping.Add(entityType.Name, bcType);
                }
            }
        }

        IDictionary<string, Type> _mapping = new Dictionary<string, Type>();
    }
}
