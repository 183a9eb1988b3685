/*
 * Business component for permission entities whose one custom function registers a batch of
 * permissions. ExecuteCustomFunction checks the enum, and the typed overload then checks that the
 * parameter array is itself a PermissionEntity array. Each entity is passed to
 * PermissionDAC.RegisterPermission in order.
 */
using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.DAC;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Infrastructure.SecurityFramework.BC
{
	public class PermissionBC : RootEntityBC<PermissionEntity>
	{
		public enum CustomFunction
		{
			RegisterPermissions
		}

		protected PermissionDAC DAC
		{
			get { return (PermissionDAC)base.DAC; }
		}

		private void VerifyRegisterPermissionsParameters(object[] param)
		{
			// The test is on the array's runtime type. A PermissionEntity[] passed as object[]
			// passes, while an object[] holding PermissionEntity items, or null, throws
			// ArgumentException.
			if (!(param is PermissionEntity[]))
			{
				throw new ArgumentException("Parameter has to be an array of PermissionEntities", "param");
			}
		}

		public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
		{
			VerifyCustomFunction<CustomFunction>(customFunction);
			return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
		}

		public object ExecuteCustomFunction(CustomFunction customFunction, object[] param)
		{
			object result = null;
			switch (customFunction)
			{
				case CustomFunction.RegisterPermissions:
					VerifyRegisterPermissionsParameters(param);
					RegisterPermissions((PermissionEntity[])param);
					break;
				default:
					ParameterVerifier.VerifyNotImplementedFunction(customFunction, this);
					break;
			}
			return result;
		}

		private void RegisterPermissions(IEnumerable<PermissionEntity> permissionEntities)
		{
			// One DAC call is made per entity; an empty array registers nothing.
			foreach (PermissionEntity permissionEntity in permissionEntities)
			{
				DAC.RegisterPermission(permissionEntity);
			}
		}
	}
}
