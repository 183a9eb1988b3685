/*
 * Creates objects of a runtime type. A parameterless constructor is called through Activator; for
 * one to three arguments, a compiled expression-tree delegate calls a matching public constructor.
 * The nested generic cache keeps one dictionary per delegate signature, keyed by target type, so
 * each constructor is located and compiled once. Later calls only do a dictionary lookup and a
 * delegate call.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace LormeNix.Foundation.Core
{
    public static class TypeFactory
    {
        public static object CreateInstance(Type type)
        {
            return Activator.CreateInstance(type);
        }
        public static object CreateInstance<TArg>(Type type, TArg arg)
        {
            // The constructor is chosen by the generic argument types, not by the runtime types of
            // the values. Passing a string typed as object looks for a constructor that takes
            // object.
            var ctor = ConstructorCache<Func<TArg, object>>.GetConstructor(type, () => new[] { typeof(TArg) });
            return ctor(arg);
        }
        public static object CreateInstance<TArg1, TArg2>(Type type, TArg1 arg1, TArg2 arg2)
        {
            var ctor = ConstructorCache<Func<TArg1, TArg2, object>>.GetConstructor(type, () => new[] { typeof(TArg1), typeof(TArg2) });
            return ctor(arg1, arg2);
        }
        public static object CreateInstance<TArg1, TArg2, TArg3>(Type type, TArg1 arg1, TArg2 arg2, TArg3 arg3)
        {
            var ctor = ConstructorCache<Func<TArg1, TArg2, TArg3, object>>.GetConstructor(type, () => new[] { typeof(TArg1), typeof(TArg2), typeof(TArg3) });
            return ctor(arg1, arg2, arg3);
        }
        
        private static class ConstructorCache<TFunc>
        {
            private static readonly ConcurrentDictionary<Type, TFunc> _constructingMethods = new ConcurrentDictionary<Type, TFunc>();

            public static TFunc GetConstructor(Type type, Func<Type[]> paramTypeFunc)
            {
                TFunc ctorFunc;
                // On a cache hit, paramTypeFunc is never called, so its array is built only on a
                // miss. A type without a matching constructor throws on every call, because
                // nothing is cached for it.
                if (!_constructingMethods.TryGetValue(type, out ctorFunc))
                {
                    var paramTypes = paramTypeFunc.Invoke();
                    var ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.Instance, null, CallingConventions.HasThis, paramTypes, new ParameterModifier[0]);
                    if (ctor == null) { throw new ArgumentException("No constructor '" + type.Name + "(" + string.Join(", ", paramTypes.Select(t => t.Name)) + ")' exists for class '" + type.FullName + "'."); }

                    var parameterizedExpressions = new ParameterExpression[paramTypes.Length];
                    for (int iLoop = 0; iLoop < paramTypes.Length; iLoop++)
                    {
                        parameterizedExpressions[iLoop] = Expression.Parameter(paramTypes[iLoop], string.Format("param{0}", iLoop));
                    }
                    ctorFunc = Expression.Lambda<TFunc>(Expression.New(ctor, parameterizedExpressions), parameters: parameterizedExpressions).Compile();

                    // Two threads that miss at the same time may both compile a delegate. The
                    // first one added is kept, and the other thread still uses its own equivalent
                    // delegate.
                    _constructingMethods.TryAdd(type, ctorFunc); // noop if duplicate
                }
                return ctorFunc;
            }
        }
    }
}
