using LormeNix.ConnectionDesign.Engine.ExternalAPI;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectorSelectionEngine.Design;
using LormeNix.ConnectorSelectionEngine.Interfaces;
using LormeNix.Configuration;
using LormeNix.Foundation.Units;
using System.Web.Hosting;

namespace LormeNix.ConnectorSelectionEngine.Factory
{
    /// <summary>
    /// Entry point for callers. The static constructor runs once before first use, so every engine
    /// shares the same unit and config settings.
    /// </summary>
    public static class ConnectionSelectionEngineFactory
    {
        static ConnectionSelectionEngineFactory()
        {
            // Under ASP.NET hosting the config override step is skipped. Outside a web host it
            // still applies.
            if (HostingEnvironment.IsHosted)
                ConfigLibraryHelper.Instance.IsSkippingConfigOverride = true;

			// Sets imperial internal units for the whole process. The width and depth passed to
			// the member factories are read in those units.
			UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
		}

		/// <summary>
		/// Creates a new instance of the Connector Selection Engine
        /// </summary>
        /// <returns>IConnectorSelectionEngine</returns>
        public static IConnectorSelectionEngine NewInstance()
        {
			// A new engine is built on each call, but all of them share
			// ConnectionDesignAPI.Instance.
			return new LormeNix.ConnectorSelectionEngine.Design.ConnectorSelectionEngine();
        }

		/// <summary>
		/// Creates a new Input Design Problem
        /// </summary>
		/// <param name="methodology"></param>
		/// <param name="region"></param>
		/// <param name="type"></param>
        /// <returns>IInputDesignProblem</returns>
		public static IInputDesignProblem NewInputDesignProblem(DesignMethodology methodology
																, Region region
																, ConnectorType type)
		{
			return ConnectionSelectionPayloadObjectFactory.NewInputDesignProblem(methodology, region, type);
		}

		/// <summary>
		/// Creates a new Supported Member
		/// </summary>
		/// <param name="type"></param>
		/// <param name="shape"></param>
		/// <param name="materialType"></param>
		/// <param name="width"></param>
		/// <param name="depth"></param>
		/// <returns>ISupportedMember</returns>
		public static ISupportedMember NewSupportedMember(SupportedMemberType type
														, SupportedMemberShape shape
														, SupportedMaterialType materialType
														, float width
														, float depth)
		{
			return ConnectionSelectionPayloadObjectFactory.NewSupportedMember(type, shape, materialType, width, depth);
		}

		/// <summary>
		/// Creates a new Supporting Member
		/// </summary>
		/// <param name="type"></param>
		/// <param name="shape"></param>
		/// <param name="materialType"></param>
		/// <param name="width"></param>
		/// <param name="depth"></param>
		/// <returns>ISupportingMember</returns>
		public static ISupportingMember NewSupportingMember(SupportingMemberType type
															, SupportingMemberShape shape
															, SupportingMaterialType materialType
															, float width
															, float depth)
		{
			return ConnectionSelectionPayloadObjectFactory.NewSupportingMember(type, shape, materialType, width, depth);
		}
	}
}
