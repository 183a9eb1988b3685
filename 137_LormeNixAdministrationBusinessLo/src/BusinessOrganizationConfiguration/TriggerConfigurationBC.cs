using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using Error = LormeNix.Foundation.Core.ErrorManager;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration
{
	/// <summary>
	/// Class that represents the business logic layer methods for TriggerConfiguration entity.
	/// </summary>
	public class TriggerConfigurationBC : RootEntityBC<TriggerConfiguration>
	{
		/// <summary>
		/// No overrides are made, so all behaviour comes from RootEntityBC for
		/// TriggerConfiguration, including validation and persistence.
		/// </summary>
		public TriggerConfigurationBC() { }
	}
}
