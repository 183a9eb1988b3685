/*
 * Declares a generic selected item: a value plus an IsExplicit flag.
 */
using System;

namespace LormeNix.Common.DataTransferLib
{
	public interface ISelectedItem<T>
	{
		T Item { get; } 
		Boolean IsExplicit { get; }
	}
}
