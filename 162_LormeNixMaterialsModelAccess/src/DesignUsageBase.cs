/*
 * Supplies three shared design-usage singletons (None, SingleMember and Truss), each reporting a
 * DesignUsageTypes value and a resource key. It also turns a flags value into a display string
 * built from their DisplayName properties. DisplayName can be set on each singleton, so
 * GetDisplayName reflects whatever has been assigned to them.
 */
using System;
using System.ComponentModel;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess
{
	public abstract class DesignUsageBase
	{
		private class NoneDesignUsage : DesignUsageBase
		{
			public override DesignUsageTypes Type { get { return DesignUsageTypes.None; } }
			public override string ResourceName { get { return "DesignUsage_None"; } }
		}

		private class SingleMemberDesignUsage : DesignUsageBase
		{
			public override DesignUsageTypes Type { get { return DesignUsageTypes.SingleMember; } }
			public override string ResourceName { get { return "DesignUsage_SingleMember"; } }
		}

		private class TrussDesignUsage : DesignUsageBase
		{
			public override DesignUsageTypes Type { get { return DesignUsageTypes.Truss; } }
			public override string ResourceName { get { return "DesignUsage_Truss"; } }
		}

		private static readonly NoneDesignUsage _none = new NoneDesignUsage();
		private static readonly SingleMemberDesignUsage _singleMember = new SingleMemberDesignUsage();
		private static readonly TrussDesignUsage _truss = new TrussDesignUsage();

		/// <summary>
		/// Stays null until a caller assigns it; GetDisplayName returns it as it stands.
		/// </summary>
		private string _displayName;

		public static DesignUsageBase None { get { return _none; } }
		public static DesignUsageBase SingleMember { get { return _singleMember; } }
		public static DesignUsageBase Truss { get { return _truss; } }
		public abstract DesignUsageTypes Type { get; }
		public abstract string ResourceName { get; }

		/// <summary>
		/// With both flags set, for example SingleMember | Truss, the result is the SingleMember
		/// name, a comma and space, then the Truss name. A value that is not None but has neither
		/// flag yields an empty string.
		/// </summary>
		public static string GetDisplayName(DesignUsageTypes type)
		{
			if (type == DesignUsageTypes.None)
				return _none.DisplayName;

			String s = String.Empty;
			if (type.HasFlag(DesignUsageTypes.SingleMember))
				s = _singleMember.DisplayName;
			if (type.HasFlag(DesignUsageTypes.Truss))
			{
				// The separator is added only when a SingleMember name is already present, so a
				// lone Truss gets no leading comma, and an empty SingleMember name is treated as
				// absent.
				if (!String.IsNullOrEmpty(s))
				{
					s += ", ";
					s += _truss.DisplayName;
				}
				else
				{
					s = _truss.DisplayName;
				}
			}

			return s;
		}

		public string DisplayName
		{
			get { return _displayName; }
			set { _displayName = value; }
		}
	}
}
