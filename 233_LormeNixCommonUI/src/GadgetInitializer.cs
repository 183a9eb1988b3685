/*
 * Fills in the dependencies of an existing gadget, then of its view, using the Unity container
 * given to the constructor.
 */
using System;

using Unity;

using LormeNix.Common.UI.Shared;

namespace LormeNix.Common.UI
{
	public class GadgetInitializer : IGadgetInitializer
	{
		private readonly IUnityContainer _container;

		public GadgetInitializer(IUnityContainer container)
		{
			if (null == container) throw new ArgumentNullException("container");

			_container = container;
		}

		/// <see cref="IGadgetInitializer"/>
		public void Initialize(IGadget gadget)
		{
			if (null == gadget) throw new ArgumentNullException("gadget");

            // Passing the runtime type makes BuildUp inject the concrete class's members rather
            // than only those of the interface.
            _container.BuildUp(gadget.GetType(), gadget);
            _container.BuildUp(gadget.View.GetType(), gadget.View);
		}
	}
}
