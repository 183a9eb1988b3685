namespace LormeNix.Loading
{
	/// <summary>
	/// Each member has a fixed number. Dead is 0, and the implicit members count up to IBCLoad =
	/// 52, which sits just before the explicit ExternalWind = 53.
	/// </summary>
	public enum LoadCaseType
	{
		/// <summary>
		/// Adding a member anywhere before IBCLoad pushes IBCLoad to 53, the same value as
		/// ExternalWind. C# allows this without any error, and the two names would then be equal.
		/// </summary>
		Dead,
		Live_Floor,
		Live_Roof_Attic,
		Live_Roof,
		Snow_Balanced,
		Snow_Unbalanced_PlanNorth,
		Snow_Unbalanced_PlanSouth,
		Snow_Unbalanced_PlanEast,
		Snow_Unbalanced_PlanWest,
		Snow_Overhang,
		/// <summary>
		/// Wind primary runs over 8 plan directions with 4 pressure sign pairs each, 32 members
		/// numbered 10 through 41.
		/// </summary>
		Wind_Primary_PlanNorth_ExtPos_IntPos,
		Wind_Primary_PlanNorth_ExtPos_IntNeg,
		Wind_Primary_PlanNorth_ExtNeg_IntPos,
		Wind_Primary_PlanNorth_ExtNeg_IntNeg,
		Wind_Primary_PlanSouth_ExtPos_IntPos,
		Wind_Primary_PlanSouth_ExtPos_IntNeg,
		Wind_Primary_PlanSouth_ExtNeg_IntPos,
		Wind_Primary_PlanSouth_ExtNeg_IntNeg,
		Wind_Primary_PlanEast_ExtPos_IntPos,
		Wind_Primary_PlanEast_ExtPos_IntNeg,
		Wind_Primary_PlanEast_ExtNeg_IntPos,
		Wind_Primary_PlanEast_ExtNeg_IntNeg,
		Wind_Primary_PlanWest_ExtPos_IntPos,
		Wind_Primary_PlanWest_ExtPos_IntNeg,
		Wind_Primary_PlanWest_ExtNeg_IntPos,
		Wind_Primary_PlanWest_ExtNeg_IntNeg,
		Wind_Primary_PlanNorthEast_ExtPos_IntPos,
		Wind_Primary_PlanNorthEast_ExtPos_IntNeg,
		Wind_Primary_PlanNorthEast_ExtNeg_IntPos,
		Wind_Primary_PlanNorthEast_ExtNeg_IntNeg,
		Wind_Primary_PlanSouthEast_ExtPos_IntPos,
		Wind_Primary_PlanSouthEast_ExtPos_IntNeg,
		Wind_Primary_PlanSouthEast_ExtNeg_IntPos,
		Wind_Primary_PlanSouthEast_ExtNeg_IntNeg,
		Wind_Primary_PlanSouthWest_ExtPos_IntPos,
		Wind_Primary_PlanSouthWest_ExtPos_IntNeg,
		Wind_Primary_PlanSouthWest_ExtNeg_IntPos,
		Wind_Primary_PlanSouthWest_ExtNeg_IntNeg,
		Wind_Primary_PlanNorthWest_ExtPos_IntPos,
		Wind_Primary_PlanNorthWest_ExtPos_IntNeg,
		Wind_Primary_PlanNorthWest_ExtNeg_IntPos,
		Wind_Primary_PlanNorthWest_ExtNeg_IntNeg,
		/// <summary>
		/// The two wind envelope groups take 42–45 and 46–49. Snow_Obstructed is 50 and Snow_Drift
		/// is 51.
		/// </summary>
		Wind_Secondary_Envelope_ExtPos_IntPos,
		Wind_Secondary_Envelope_ExtPos_IntNeg,
		Wind_Secondary_Envelope_ExtNeg_IntPos,
		Wind_Secondary_Envelope_ExtNeg_IntNeg,
		Wind_Secondary_LT_Envelope_ExtPos_IntPos,
		Wind_Secondary_LT_Envelope_ExtPos_IntNeg,
		Wind_Secondary_LT_Envelope_ExtNeg_IntPos,
		Wind_Secondary_LT_Envelope_ExtNeg_IntNeg,
		Snow_Obstructed,
		Snow_Drift,
		IBCLoad,
		/// <summary>
		/// Fixed at 53, so InternalWind is 54 and DragLoad is 55.
		/// </summary>
		ExternalWind = 53,
		InternalWind,
		DragLoad,
		/// <summary>
		/// Tornado starts again at 130, leaving a gap after 55. ExternalTornado is 130 and
		/// InternalTornado is 131.
		/// </summary>
		ExternalTornado = 130,
		InternalTornado,
		/// <summary>
		/// Tornado primary follows the same 8×4 pattern as wind, numbered 132 through 163. The
		/// envelopes take 164–167 and 168–171.
		/// </summary>
		Tornado_Primary_PlanNorth_ExtPos_IntPos,
		Tornado_Primary_PlanNorth_ExtPos_IntNeg,
		Tornado_Primary_PlanNorth_ExtNeg_IntPos,
		Tornado_Primary_PlanNorth_ExtNeg_IntNeg,
		Tornado_Primary_PlanSouth_ExtPos_IntPos,
		Tornado_Primary_PlanSouth_ExtPos_IntNeg,
		Tornado_Primary_PlanSouth_ExtNeg_IntPos,
		Tornado_Primary_PlanSouth_ExtNeg_IntNeg,
		Tornado_Primary_PlanEast_ExtPos_IntPos,
		Tornado_Primary_PlanEast_ExtPos_IntNeg,
		Tornado_Primary_PlanEast_ExtNeg_IntPos,
		Tornado_Primary_PlanEast_ExtNeg_IntNeg,
		Tornado_Primary_PlanWest_ExtPos_IntPos,
		Tornado_Primary_PlanWest_ExtPos_IntNeg,
		Tornado_Primary_PlanWest_ExtNeg_IntPos,
		Tornado_Primary_PlanWest_ExtNeg_IntNeg,
		Tornado_Primary_PlanNorthEast_ExtPos_IntPos,
		Tornado_Primary_PlanNorthEast_ExtPos_IntNeg,
		Tornado_Primary_PlanNorthEast_ExtNeg_IntPos,
		Tornado_Primary_PlanNorthEast_ExtNeg_IntNeg,
		Tornado_Primary_PlanSouthEast_ExtPos_IntPos,
		Tornado_Primary_PlanSouthEast_ExtPos_IntNeg,
		Tornado_Primary_PlanSouthEast_ExtNeg_IntPos,
		Tornado_Primary_PlanSouthEast_ExtNeg_IntNeg,
		Tornado_Primary_PlanSouthWest_ExtPos_IntPos,
		Tornado_Primary_PlanSouthWest_ExtPos_IntNeg,
		Tornado_Primary_PlanSouthWest_ExtNeg_IntPos,
		Tornado_Primary_PlanSouthWest_ExtNeg_IntNeg,
		Tornado_Primary_PlanNorthWest_ExtPos_IntPos,
		Tornado_Primary_PlanNorthWest_ExtPos_IntNeg,
		Tornado_Primary_PlanNorthWest_ExtNeg_IntPos,
		Tornado_Primary_PlanNorthWest_ExtNeg_IntNeg,
		Tornado_Secondary_Envelope_ExtPos_IntPos,
		Tornado_Secondary_Envelope_ExtPos_IntNeg,
		Tornado_Secondary_Envelope_ExtNeg_IntPos,
		Tornado_Secondary_Envelope_ExtNeg_IntNeg,
		Tornado_Secondary_LT_Envelope_ExtPos_IntPos,
		Tornado_Secondary_LT_Envelope_ExtPos_IntNeg,
		Tornado_Secondary_LT_Envelope_ExtNeg_IntPos,
		Tornado_Secondary_LT_Envelope_ExtNeg_IntNeg,
		// Part 189's names (the North American truss helper's customer and tornado cases), new values after the ones above.
		Customer5, Customer6, Customer7, Customer8, LC10CustomerWindNegNet, LC11CustomerWindPosNet,
		LC120TornadoPositive, LC121TornadoNegative, LC12CustomerWindNegOpen, LC13CustomerWindPosOpen,
		LC14CustomerDLNet, LC15CustomerLLNet, LC16CustomerDLOpen, LC17CustomerLLOpen,
		LC18FloorCustomerNet, LC19FloorCustomerOpen, LC20RoofCustomerNet, LC21CustomerOpen,
		LC22CustomerLLNet, LC23CustomerLLOpen, LC24CustomerRHNet, LC25CustomerRHOpen, LC26CustomerDLNet,
		LC27CustomerLLNet, LC28CustomerDLOpen, LC29CustomerLLOpen, LC30CustomerEarthQuakeUpNet,
		LC31CustomerEarthQuakeDownNet, LC32CustomerEarthQuakeUpOpen, LC33CustomerEarthQuakeDownOpen,
		LC34CustomerDLNet, LC35CustomerDLOpen, LC36CustomerSpecialCaseNet, LC37CustomerSpecialCaseOpen,
		LC38CustomerNet, LC39CustomerWSDNet, LC40CustomerOpen, LC41CustomerWSDOpen, LC42CustomerDLNet,
		LC43CustomerCLNet, LC44CustomerDLOpen, LC45CustomerCLOpen, LC46CustomerLLRNet,
		LC47CustomerMDRNet, LC48CustomerLLROpen, LC49CustomerMDROpen,
	}
	/// <summary>
	/// Tells system, user, transfer and self-weight loads apart. System is the default, value 0.
	/// </summary>
	public enum LoadOrigin
	{
		System,
		UserInput,
		Transfer,
		SelfWeight,
		// The origins of a reaction that the single member design engine (part 184) tells apart:
		// from the loads on the member, from a lateral (horizontal deflection) load, or passed on
		// by a member it carries.
		Primary,
		Secondary,
		Reactant,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		MZONE_ENGINE = 7,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		Above = 8,
		Below = 9,
		Between = 10,
		// Part 204's wall loads: carried from an opening, the loading standard's, through a strap,
		// and through a welded transfer.
		Opening = 11,
		Standard = 12,
		Strap = 13,
		WeldedTransfer = 14,
	}
}
