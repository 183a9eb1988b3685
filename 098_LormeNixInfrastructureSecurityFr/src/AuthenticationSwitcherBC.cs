/*
 * Sets stored password hashes for users without being tied to an entity type, and is reached
 * through ExecuteNonEntityBCMethod with a CustomFunction and its arguments. Each password is
 * hashed with LogonHelper.GenerateHashCode and written for a user id through an
 * AuthenticationSwitcherDAC. The password comes either from a supplied SecureString or from the
 * user's own name, which is looked up through the same DAC. The DAC is rebuilt whenever
 * DataContext is assigned, so it works in the current context.
 */
using System;
using System.Security;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.SecurityFramework.DAC;
using LormeNix.Infrastructure.Entity;
using System.Collections.Generic;

namespace LormeNix.Infrastructure.SecurityFramework.BC
{
	[NonEntityBC]
	public class AuthenticationSwitcherBC : BaseNonEntityBC
	{
		/// <summary>
		/// Recreated by ResetDAC in the constructor and on each DataContext assignment.
		/// </summary>
		private AuthenticationSwitcherDAC _dac;

		public enum CustomFunction
		{
			CreatePasswordForSingleUser,
			CreatePasswordAsUserNameForSingleUser,
			CreatePasswordForMultipleUsers,
			CreatePasswordAsUserNameForMultipleUsers,
			ForceUserToChangePassword,
		}

		public AuthenticationSwitcherBC()
		{
			ResetDAC();
		}

		/// <summary>
		/// Only the setter is overridden. After the base stores the new context the DAC is rebuilt;
		/// otherwise it would keep writing through the previous context.
		/// </summary>
		public override IDataContext DataContext
		{
			set
			{
				base.DataContext = value;
				ResetDAC();
			}
		}

		public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
		{
			ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
			CustomFunction function = (CustomFunction)customFunction;

			switch (function)
			{
				case CustomFunction.CreatePasswordForSingleUser:
					ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid, SecureString>(function, parameters);
					CreatePasswordForSingleUser((Guid)parameters[0], (SecureString)parameters[1]);
					break;
				case CustomFunction.CreatePasswordAsUserNameForSingleUser:
					ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(function, parameters);
					CreatePasswordAsUserNameForSingleUser((Guid)parameters[0]);
					break;
				case CustomFunction.CreatePasswordForMultipleUsers:
					ParameterVerifier.VerifyParametersEnum<CustomFunction, IEnumerable<Guid>, SecureString>(function, parameters);
					CreatePasswordForMultipleUsers((IEnumerable<Guid>)parameters[0], (SecureString)parameters[1]);
					break;
				case CustomFunction.CreatePasswordAsUserNameForMultipleUsers:
					ParameterVerifier.VerifyParametersEnum<CustomFunction, IEnumerable<Guid>>(function, parameters);
					CreatePasswordAsUserNameForMultipleUsers((IEnumerable<Guid>)parameters[0]);
					break;
				default:
					ParameterVerifier.VerifyNotImplementedFunction(function, this);
					break;
			}
			// Every case returns null; callers get no result from these writes.
			return null;
		}

		private void CreatePasswordForSingleUser(Guid userId, SecureString password)
		{
			string passwordHash = LogonHelper.GenerateHashCode(password);
			_dac.CreatePasswordForUserId(userId, passwordHash);
		}

		private void CreatePasswordAsUserNameForSingleUser(Guid userId)
		{
			// The user name read through the DAC becomes the password. It is turned into a
			// SecureString so the single-user path can hash it.
			SecureString plainPassword = _dac.SelectUserName(userId).MakeSecureString();
			CreatePasswordForSingleUser(userId, plainPassword);
		}

		private void CreatePasswordForMultipleUsers(IEnumerable<Guid> userIds, SecureString password)
		{
			// One hash outside the loop is enough because the same input always gives the same
			// hash, and every listed user receives it.
			string passwordHash = LogonHelper.GenerateHashCode(password);
			foreach (Guid userId in userIds)
			{
				_dac.CreatePasswordForUserId(userId, passwordHash);
			}
		}

		private void CreatePasswordAsUserNameForMultipleUsers(IEnumerable<Guid> userIds)
		{
			foreach (Guid userId in userIds)
			{
				// Each user gets a hash of their own name, so this loop does one lookup and one
				// hash per id.
				CreatePasswordAsUserNameForSingleUser(userId);
			}
		}

		private void ResetDAC()
		{
			_dac = new AuthenticationSwitcherDAC(DataContext);
		}
	}
}
