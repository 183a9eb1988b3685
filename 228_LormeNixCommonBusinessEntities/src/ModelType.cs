using System;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities
{
    /// <summary>
    /// Type of model
    /// </summary>
	[PersistentlySerializable]
    public enum ModelType
    {
		/// <summary>
		/// Indicates that the model type hasn't been defined yet
		/// </summary>
		NoModel = 0,

    	/// <summary>
    	/// Indicates a standalone engineering model
    	/// </summary>
    	StandaloneEngineering,
		/// <summary>
		/// Indicates an integrated Sapphire engineering model
		/// </summary>
        IntegratedSapphireEngineering,
		Engineering2020,
		SapphireDesign,
		NONE,
		NonMMDLModel,
		None,
		Panel,
		Sapphire,
		TrussMaster,
		// Part 182's import names: a model of no known kind, and a framing model that is not
		// Sapphire's; new values after the ones above.
		Unknown,
		Classic
    }
}
