/*
 * Display node for an app category in an accumulation group tree. It holds a fixed category id and
 * a parent group setting whose changes go through the inherited Set call.
 */
using System;

namespace LormeNix.Management.Common.UI.DisplayModels
{
	public sealed class DisplayAccumulationGroupAppCat : DisplayAccumulationGroupNode
	{
		private readonly Guid _appCatId;
		private DisplayAccumulationGroupSetting _parentGroup;
		
		public DisplayAccumulationGroupAppCat(Guid appCatId, string name) : base(name)
		{
			_appCatId = appCatId;
		}

		public Guid AppCatId
		{
			get => _appCatId;
		}

		public DisplayAccumulationGroupSetting ParentGroup
		{
			get => _parentGroup;
			set => Set(ref _parentGroup, value);
		}
	}
}
