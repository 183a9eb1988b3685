/*
 * Unity registration shortcuts. RegisterTypeByName registers TFrom to TTo under TTo's short class
 * name, so RegisterTypeByName<IFoo, Foo>() can be resolved with the name "Foo". RegisterEnumerable
 * maps IEnumerable<T> to T[], and Unity builds an array from the named registrations of T, so the
 * two together let a consumer receive every implementation registered by name.
 */
using System;
using System.Collections.Generic;
using Unity;
using Unity.Lifetime;
using Unity.Registration;
using Unity.Injection;

namespace LormeNix.Foundation.UI
{
	public static class UnityExtensions
	{
		public static IUnityContainer RegisterTypeByName<TFrom, TTo>(this IUnityContainer container, params InjectionMember[] injectionMembers)
			where TTo : TFrom
		{
			// The null lifetime manager is passed on as is, leaving the lifetime choice to Unity.
			return RegisterTypeByName<TFrom, TTo>(container, (LifetimeManager)null, injectionMembers);
		}

		public static IUnityContainer RegisterTypeByName<TFrom, TTo>(this IUnityContainer container, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers)
			where TTo : TFrom
		{
			if (container == null)
			{
				throw new ArgumentNullException("container");
			}

			return container.RegisterType<TFrom, TTo>(typeof(TTo).Name, (ITypeLifetimeManager)lifetimeManager, injectionMembers);
		}

		public static IUnityContainer RegisterEnumerable<T>(this IUnityContainer container)
		{
			if (container == null)
			{
				throw new ArgumentNullException("container");
			}

			return container.RegisterType<IEnumerable<T>, T[]>();
		}
	}
}
