/*
 * Plugs into Unity's build pipeline so that resolving a sequence type yields every registration of
 * its element type: Register installs the policy, and BuildUp fills the build context with
 * ResolveAll's result unless an object is already present.
 */
namespace LormeNix.Foundation.UI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Unity;
    using Unity.Builder;
    using Unity.Extension;
    using Unity.ObjectBuilder.BuildPlan.DynamicMethod.Creation;
    using Unity.Policy;

    public class EnumerableBuildPlanPolicy : IBuildPlanPolicy
    {
        public static void Register(ExtensionContext context)
        {
            if (context == null) throw new ArgumentNullException("context");
            // Keyed on the open IEnumerable<> definition so this one policy serves each closed
            // IEnumerable<T> request.
            context.Policies.Set<IBuildPlanPolicy>(new EnumerableBuildPlanPolicy(), typeof(IEnumerable<>));
        }

        public void BuildUp(IBuilderContext context)
        {
            // If an earlier step already supplied the object, it is kept and nothing is resolved.
            if (context.Existing != null) return;

            context.NewBuildUp(typeof(UnityContainer), "UnityContainer");

            var elementType = GetElementType(context.BuildKey.Type);
            context.Existing = context.Container.ResolveAll(elementType);

            DynamicMethodConstructorStrategy.SetPerBuildSingleton(context);
        }

        private Type GetElementType(Type t)
        {
            if (t.IsArray)
                return t.GetElementType();

            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                return t.GenericTypeArguments[0];

            // Otherwise the first implemented IEnumerable<> gives the element type, for example
            // List<int> gives int; with none, null reaches ResolveAll.
            return (from i in t.GetInterfaces() where i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>) select i.GenericTypeArguments[0]).FirstOrDefault();
        }
    }
}
