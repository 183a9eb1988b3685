using LormeNix.EngineeringInterfaces;
using LormeNix.Objects.Defaults;
using LormeNix.Objects.EngineeringApp;
using LormeNix.Objects.JobManSettings;

namespace LormeNix.Utilities.Defaults
{
	/// <summary>
	/// Values are implicit and sequential, so new ids must be added just before MLI_LAST to keep
	/// the stored numbers stable. MLI_LAST serves as the count.
	/// </summary>
	public enum MILIMITS_ID
	{
		MLI_NONE,                   /* Value =  0. */
		MLI_PLIES,                  /* Value =  1. */
		MLI_SPAN,                   /* Value =  2. */
		MLI_SPAN_TO_DEPTH,          /* Value =  3. */
		MLI_ATTIC_BC_L_D,           /* Value =  4. */
		MLI_ATTIC_LL_DEFL,          /* Value =  5. */
		MLI_ROOF_TRUSS_LL_DEFL,     /* Value =  6. */
		MLI_FLAT_TRUSS_LL_DEFL,     /* Value =  7. */
		MLI_FLAT_TRUSS_LMBR_INCR,   /* Value =  8. */
		MLI_FLAT_TRUSS_PLATE_INCR,  /* Value =  9. */
		MLI_CONC_LOAD,              /* Value = 10. */
		MLI_CHORD_SIZE1,            /* Value = 11. */
		MLI_CHORD_SIZE2,            /* Value = 12. */
		MLI_UPLIFT_FIRST_LC,        /* Value = 13. */
		MLI_UPLIFT_ANY_LC,          /* Value = 14. */
		MLI_REACTION,				/* Value = 15. */
		MLI_CHORD_GRADE1,			/* Value = 16. */
		MLI_CHORD_GRADE2,			/* Value = 17. */
		MLI_FLAT_TRUSS_PNL_LEN,		/* Value = 18. */
		MLI_DUCT,					/* Value = 19. */
		MLI_SPACING,				/* Value = 20. */
		MLI_BC_DEAD_FIRST_LC,		/* Value = 21. */
		MLI_BC_DEAD_ANY_LC,			/* Value = 22. */
		MLI_TC_DEAD_FIRST_LC,		/* Value = 23. */
		MLI_TC_DEAD_ANY_LC,			/* Value = 24. */
		MLI_TC_LIVE_FIRST_LC,		/* Value = 25. */
		MLI_TC_LIVE_ANY_LC,			/* Value = 26. */
		MLI_OVH_LEN1,				/* Value = 27. */
		MLI_OVH_LEN2,				/* Value = 28. */
		MLI_MID_DEPTH_SPAN,			/* Value = 29. */
		MLI_VERT_REACTION,			/* Value = 30. */
		MLI_HORZ_REACTION,			/* Value = 31. */
		MLI_SUM_HORZ_REACTIONS,		/* Value = 32. */
		MLI_COUNT_HORZ_SUPPORTS,	/* Value = 33. */
		MLI_ANALOG_TEMPLATE_MATCH,	// Value = 34.
		MLI_PLIES_FLATWISE,			/* Value = 35. */

		MLI_LAST                    /* Value = 36. */
	};

	/// <summary>
	/// The numeric values are implicit; inserting a member shifts every value after it.
	/// </summary>
	public enum MILIMITS_RETURN_VALUE
	{
		MLR_PASSED, /* Value = 0 */
		MLR_FIX_ERROR,  /* Value = 1 */
		MLR_DONT_FIX_ERROR, /* Value = 2 */
		MLR_NOT_FOUND,  /* Value = 3 */
		MLR_FAILED  /* Value = 4 */
	};

	public enum LIMITS_REGION
	{
		CANADA,
		USA
	}
}
