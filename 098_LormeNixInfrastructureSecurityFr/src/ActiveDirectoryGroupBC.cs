/*
 * Business component for Active Directory group entities that adds two queries on top of the
 * inherited root-entity operations. Callers reach them through ExecuteCustomFunction with a
 * CustomFunction value and an object array. Each case checks the argument types, casts them, and
 * hands the call to the ActiveDirectoryGroupDAC obtained by casting the inherited DAC.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.DAC;
using System.Security;
using LormeNix.Foundation.Utilities;


namespace LormeNix.Infrastructure.SecurityFramework.BC
{
	public class ActiveDirectoryGroupBC : RootEntityBC<ActiveDirectoryGroup>
	{
		/// <summary>
		/// The cast works only when the inherited DAC is an ActiveDirectoryGroupDAC; any other type
		/// throws InvalidCastException on first use.
		/// </summary>
		protected ActiveDirectoryGroupDAC LocalDAC
		{
			get { return (ActiveDirectoryGroupDAC)DAC; }
		}

		public enum CustomFunction
		{
			GetApplicationGroupIdsAssociatedWithADGroups,
			IsActiveDirectoryGroupInUse
		}

		/// <summary>
		/// The enum type is verified before the cast, so a value from another enum is rejected
		/// rather than misread. The list query takes one IEnumerable&lt;Guid&gt; and returns a list
		/// of ids, while the in-use query takes no arguments and returns a boxed bool.
		/// </summary>
		public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
		{
			ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
			CustomFunction function = (CustomFunction)customFunction;
			object result = null;

			switch (function)
			{
				case CustomFunction.GetApplicationGroupIdsAssociatedWithADGroups:
					ParameterVerifier.VerifyParametersEnum<CustomFunction, IEnumerable<Guid>>(function, parameters);
					result = GetApplicationGroupIdsAssociatedWithADGroups((IEnumerable<Guid>)parameters[0]);
					break;
				case CustomFunction.IsActiveDirectoryGroupInUse:
					ParameterVerifier.VerifyNoParameters<CustomFunction>(function, parameters);
					result = IsActiveDirectoryGroupInUse();
					break;
				default:
					ParameterVerifier.VerifyNotImplementedFunction(function, this);
					break;
			}
			return result;
		}

		private IList<Guid> GetApplicationGroupIdsAssociatedWithADGroups(IEnumerable<Guid> ActiveDirectoryIds)
		{
			return LocalDAC.GetApplicationGroupIdsAssociatedWithADGroups(ActiveDirectoryIds);
		}

		private bool IsActiveDirectoryGroupInUse()
		{
			return LocalDAC.IsActiveDirectoryGroupInUse();
		}
	}
}
