/*
 * Business component for OrientationDefinition root entities, built on RootEntityBC with one
 * override for the parent-type lookup.
 */
using System;

using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.Infrastructure.Attributes;

using ENTITY = LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrientationDefinition;

namespace LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders
{
	public class OrientationDefinitionBC
		: RootEntityBC<ENTITY>
	{
		#region Child Entities



		#endregion

		#region Custom Functions

		#endregion

		#region Root Entity Overrides

		/// <summary>
		/// Unlike the child components beside it, this returns its own entity type as the parent
		/// type; masterContainerType is ignored and a new array is built on each call.
		/// </summary>
		public override Type[] GetParentTypesForChildrenOfMasterContainer( Type masterContainerType )
		{
			return new[] { typeof( LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrientationDefinition ) };
		}


		#endregion

		#region Child Entity Overrides


		#endregion
	}
}
