/*
 * Business component for Active Directory user entities with one extra operation, reached through
 * ExecuteCustomFunction, that replaces the set of AD groups linked to a user. The dispatcher
 * checks for a Guid and an IEnumerable<Guid>. The private method then deletes the user's existing
 * associations through the DAC before recording the new ones.
 */
using System;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.DAC;
using System.Collections.Generic;

namespace LormeNix.Infrastructure.SecurityFramework.BC
{
	public class ActiveDirectoryUserBC : RootEntityBC<ActiveDirectoryUser>
	{
		protected ActiveDirectoryUserDAC LocalDAC
		{
			get { return (ActiveDirectoryUserDAC)DAC; }
		}

		public enum CustomFunction
		{
			RecordADGroupAssociationWithDomainUser
		}

		public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
		{
			ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
			CustomFunction function = (CustomFunction)customFunction;
			object result = null;

			switch (function)
			{
				case CustomFunction.RecordADGroupAssociationWithDomainUser:
					ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid, IEnumerable<Guid>>(function, parameters);
					RecordADGroupAssociationWithDomainUser((Guid)parameters[0],(IEnumerable<Guid>)parameters[1]);
					break;
				default:
					ParameterVerifier.VerifyNotImplementedFunction(function, this);
					break;
			}
			return result;
		}

		private void RecordADGroupAssociationWithDomainUser(Guid userId,IEnumerable<Guid> groupIds)
		{
			// The null check runs before anything is deleted, so a null list leaves the stored
			// associations untouched.
			if(groupIds==null)
				throw new ArgumentException("Group Ids can't be null");
			// Deleting first gives replace semantics. An empty groupIds still clears every
			// association for the user.
			LocalDAC.DeleteAllAssociationsByUserId(userId);
			LocalDAC.RecordAssociations(userId,groupIds);	
		}
	}
}
