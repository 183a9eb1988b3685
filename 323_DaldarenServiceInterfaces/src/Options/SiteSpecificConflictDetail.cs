/*
 * Gathers conflicts for one modification identifier: modification data keyed by Guid, and a second
 * Guid map of ancestor entries that can chain to further ancestors through their Ancestor link.
 */
using System;
using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces.Options
{
	public class SiteSpecificConflictDetail
	{
		private Dictionary<Guid, IOptionModifyData> list = new Dictionary<Guid, IOptionModifyData>();
		private Dictionary<Guid, AncestorModificationData> ancestorData = new Dictionary<Guid, AncestorModificationData>();
		
		public SiteSpecificConflictDetail(ModificationIdentifier identifer)
		{
			Identifier = identifer;
		}

		public ModificationIdentifier Identifier { get; set; }

		public Dictionary<Guid, IOptionModifyData> ConflictList
		{
			get	{return list;}
		}

		public Dictionary<Guid, AncestorModificationData> AncestorData
		{
			get	{return ancestorData;}
		}

		/// <summary>
		/// Wraps one piece of modification data; Ancestor is set separately, and a null Ancestor
		/// ends the chain.
		/// </summary>
		public class AncestorModificationData
		{
			public AncestorModificationData(IOptionModifyData data)
			{
				Data = data;
			}

			public AncestorModificationData Ancestor { get; set; }

			public IOptionModifyData Data { get; private set; }			
		}
	}
}
