/*
 * Contract for objects that announce their disposal through a Disposed event.
 */
using System;

namespace LormeNix.Foundation.Utilities
{
	public interface IDisposableEvent
  {
		event EventHandler Disposed;
	}
}
