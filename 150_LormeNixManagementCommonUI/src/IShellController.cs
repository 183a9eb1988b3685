/*
 * Exposes a single read-only ShellId Guid for a shell controller.
 */
namespace LormeNix.Management.Common.UI
{
	using System;

	public interface IShellController
	{
		Guid ShellId { get; }
	}
}
