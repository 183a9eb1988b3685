namespace LormeNix.Materials.Common
{
	/// <summary>Enumeration of shear panel use types.
	/// Elements are hardcoded in schema so just define enum values to match.</summary>
	/// <remarks>These values are serialized (per region) in the packager configuration files.</remarks>
	public enum ShearPanelUseType
	{
		/// <summary>
		/// Values are serialized per region in the packager configuration, so the position numbers
		/// are stored: None 0, HFXSBracFrame 1 through HFXSBalloonPanel 6. New members go at the
		/// end.
		/// </summary>
		None,
		/// <summary>SW Panel Bracing which is not also sheathing. Example: T-Brace.</summary>
		HFXSBracFrame,
        /// <summary>SW Panel Bracing which is also sheathing. Example: OSB.</summary>
        HFXPanel,
		/// <summary>If this is true Portal frame rules apply. The default in packager.config regions is false.</summary>
		HFXPanelPortal,
		/// <summary>If this is true, Balloon Panel rules apply and has higher load calculations IBHS rules. 
		/// The default in packager.config regions is false. Please note, the packager config key 
		/// must be passed in before this can be used.
		/// </summary>
		HFXBalloonPanel,
		/// <summary>SW Panel Stabilizing Units.</summary>
        HFXSPanel,
        /// <summary>SW Panel Stabilizing Units designated as balloon.</summary>
        HFXSBalloonPanel,
    }
}
