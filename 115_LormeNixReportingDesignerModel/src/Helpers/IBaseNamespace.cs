/*
 * Declares a set of names that can be linked with other namespaces and have its restrictions
 * suspended.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
	public interface IBaseNamespace
	{
		IEnumerable<string> Names { get; }
		bool AreNameRestrictionsSuspended { get; set; }
		
		bool ContainsInternal(string name);
		void AddLinkedNamespace(IBaseNamespace linkedNamespace);
		IDisposable SuspendNamespaceRestrictions();
	}
}
