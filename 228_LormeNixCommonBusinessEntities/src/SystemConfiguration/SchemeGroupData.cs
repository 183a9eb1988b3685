/*
 * Tree node of scheme data: a named group holding schemes and child groups, which can nest further
 * groups. Both arrays may be null, since nothing assigns defaults.
 */
using System;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.SystemConfiguration
{
	[Serializable]
	[PersistentlySerializable]
	public sealed class SchemeGroupData
	{
		private string _name;
		private SchemeGroupData[] _childGroups;
		private SchemeData[] _schemes;

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public SchemeGroupData[] ChildGroups
		{
			get { return _childGroups; }
			set { _childGroups = value; }
		}

		public SchemeData[] Schemes
		{
			get { return _schemes; }
			set { _schemes = value; }
		}
	}
}
