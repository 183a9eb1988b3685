using System;
using System.Collections.Generic;
using LormeNix.DataContracts;

namespace LormeNix.Loading
{
	/// <summary>
	/// Contains extension methods for <see cref="LoadCaseType"/>.
	/// </summary>
	public static class LoadCaseTypeUtilities
	{
		#region Exposed Methods



		/// <summary>
		/// This is the cache behind LoadCaseTypes. It stays null until the first read of the
		/// property and is reused after that.
		/// </summary>
		private static IList<LoadCaseType> loadCaseTypes;

		/// <summary>
		/// Lists every LoadCaseType member that IsObsolete reports as current, in ascending numeric
		/// order.
		/// </summary>
		public static IEnumerable<LoadCaseType> LoadCaseTypes
		{
			get
			{
				// The list is built once, on first access, and the same instance is returned on
				// every later call. Marking a member obsolete therefore takes effect only on a
				// fresh process.
				if (loadCaseTypes == null)
				{
					loadCaseTypes = new List<LoadCaseType>();

					// Enum.GetValues returns members in ascending numeric order, so the cached
					// list keeps the declaration order minus obsolete members. If two members
					// share a numeric value, that value appears once per member.
					foreach (LoadCaseType type in Enum.GetValues(typeof(LoadCaseType)))

						if (!type.IsObsolete())

							loadCaseTypes.Add(type);
				}

				// The returned object is the cached List itself exposed as IEnumerable. A caller
				// that casts it back to a list and edits it changes what every later caller sees.
				return loadCaseTypes;
			}
		}

		/// <summary>
		/// Returns a value indicating whether the specified <paramref name="loadCaseType"/> contains any <see cref="LoadCaseComponent"/>s using pattern loading.
		/// </summary>
		/// <param name="loadCaseType">The <see cref="LoadCaseType"/> being tested.</param>
		/// <returns><c>true</c> if the specified <paramref name="loadCaseType"/> contains any <see cref="LoadCaseComponent"/>s using pattern loading; <c>false</c> otherwise.</returns>
		/// <exception cref="System.Exception">Unhandled case in switch statement! Have you added a new load case type?</exception>
		public static bool UsesPatternLoading(this LoadCaseType loadCaseType)
		{
			// The loop returns on the first component that uses pattern loading, so any later
			// components are not enumerated. A type whose components are all checked and none
			// qualifies gives false. An unhandled type throws from the enumeration rather than
			// returning false.
			foreach (LoadCaseComponent component in loadCaseType.GetLoadCaseComponentTypes())

				if (component.UsesPatternLoading())

					return true;

			// Reached only when every component has been checked without a match. With Dead, for
			// example, the single Dead component decides the result.
			return false;
		}

		public static bool IsStandardLoadCaseType(this LoadCaseType type)
		{
			// The standard types are exactly the dead type and the three live types. Snow, wind
			// and tornado types all return false here.
			return (type == LoadCaseType.Dead
				|| type == LoadCaseType.Live_Roof_Attic
				|| type == LoadCaseType.Live_Roof
				|| type == LoadCaseType.Live_Floor);
		}

		/// <summary>
		/// Returns a value indicating whether the specified <paramref name="type"/> is a snow load case type.
		/// </summary>
		/// <param name="type">The <see cref="LoadCaseType"/> being tested.</param>
		/// <returns><c>true</c> if the specified <paramref name="type"/> is a snow load case type; <c>false</c> otherwise.</returns>
		public static bool IsSnowLoadCaseType(this LoadCaseType type)
		{
			// This check names each snow member explicitly, so a new snow member must be added
			// here as well as in GetLoadCaseComponentTypes.
			return (type == LoadCaseType.Snow_Balanced
				|| type == LoadCaseType.Snow_Unbalanced_PlanEast
				|| type == LoadCaseType.Snow_Unbalanced_PlanNorth
				|| type == LoadCaseType.Snow_Unbalanced_PlanSouth
				|| type == LoadCaseType.Snow_Unbalanced_PlanWest
				|| type == LoadCaseType.Snow_Overhang
				|| type == LoadCaseType.Snow_Obstructed
				|| type == LoadCaseType.Snow_Drift);
		}
	/// <summary>
	/// Returns a value indicating whether the specified <paramref name="type"/> is a wind load case type.
	/// </summary>
	/// <param name="type">The <see cref="LoadCaseType"/> being tested.</param>
	/// <returns><c>true</c> if the specified <paramref name="type"/> is a wind load case type; <c>false</c> otherwise.</returns>
	public static bool IsWindLoadCaseType(this LoadCaseType type)
		{
			// A type is wind when it is either primary or secondary. The transfer types count as
			// wind through IsSecondaryWindLoadCaseType.
			return type.IsPrimaryWindLoadCaseType()
				|| type.IsSecondaryWindLoadCaseType();
		}

		/// <summary>
		/// Returns a value indicating whether the specified <paramref name="type"/> is a Tornado load case type.
		/// </summary>
		/// <param name="type">The <see cref="LoadCaseType"/> being tested.</param>
		/// <returns><c>true</c> if the specified <paramref name="type"/> is a tornado load case type; <c>false</c> otherwise.</returns>
		public static bool IsTornadoLoadCaseType(this LoadCaseType type)
		{
			// A type is tornado when it is either primary or secondary. The transfer types count
			// as tornado through IsSecondaryTornadoLoadCaseType.
			return type.IsPrimaryTornadoLoadCaseType()
				|| type.IsSecondaryTornadoLoadCaseType();
		}

		/// <summary>
		/// Returns a value indicating whether the specified <paramref name="type"/> is a primary wind load case type.
		/// </summary>
		/// <param name="type">The <see cref="LoadCaseType"/> being tested.</param>
		/// <returns><c>true</c> if the specified <paramref name="type"/> is a primary wind load case type; <c>false</c> otherwise.</returns>
		public static bool IsPrimaryWindLoadCaseType(this LoadCaseType type)
		{
			// Primary wind is the union of the two ordered ranges below, cardinal and
			// intercardinal.
			return type.IsPrimaryWindCardinalLoadCaseType()
				|| type.IsPrimaryWindIntercardinalLoadCaseType();
		}

		/// <summary>
		/// Returns a value indicating whether the specified <paramref name="type"/> is a primary tornado load case type.
		/// </summary>
		/// <param name="type">The <see cref="LoadCaseType"/> being tested.</param>
		/// <returns><c>true</c> if the specified <paramref name="type"/> is a primary tornado load case type; <c>false</c> otherwise.</returns>
		public static bool IsPrimaryTornadoLoadCaseType(this LoadCaseType type)
		{
			// Primary tornado is the union of the cardinal and intercardinal tornado ranges.
			return type.IsPrimaryTornadoCardinalLoadCaseType()
				|| type.IsPrimaryTornadoIntercardinalLoadCaseType();
		}

		/// <summary>
		/// Returns a value indicating whether the specified <paramref name="type"/> is a secondary wind load case type.
		/// </summary>
		/// <param name="type">The <see cref="LoadCaseType"/> being tested.</param>
		/// <returns><c>true</c> if the specified <paramref name="type"/> is a secondary wind load case type; <c>false</c> otherwise.</returns>
		public static bool IsSecondaryWindLoadCaseType(this LoadCaseType type)
		{
			// Secondary wind covers the four LT envelope types through the transfer check, plus
			// the four plain envelope types listed here.
			return type.IsTransferWindLoadCaseType()
				|| type == LoadCaseType.Wind_Secondary_Envelope_ExtPos_IntPos
				|| type == LoadCaseType.Wind_Secondary_Envelope_ExtPos_IntNeg
				|| type == LoadCaseType.Wind_Secondary_Envelope_ExtNeg_IntPos
				|| type == LoadCaseType.Wind_Secondary_Envelope_ExtNeg_IntNeg;
		}

		/// <summary>
		/// Returns a value indicating whether the specified <paramref name="type"/> is a secondary tornado load case type.
		/// </summary>
		/// <param name="type">The <see cref="LoadCaseType"/> being tested.</param>
		/// <returns><c>true</c> if the specified <paramref name="type"/> is a secondary tornado load case type; <c>false</c> otherwise.</returns>
		public static bool IsSecondaryTornadoLoadCaseType(this LoadCaseType type)
		{
			// Secondary tornado covers the four tornado LT envelope types through the transfer
			// check, plus the four plain tornado envelope types.
			return type.IsTransferTornadoLoadCaseType()
				|| type == LoadCaseType.Tornado_Secondary_Envelope_ExtPos_IntPos
				|| type == LoadCaseType.Tornado_Secondary_Envelope_ExtPos_IntNeg
				|| type == LoadCaseType.Tornado_Secondary_Envelope_ExtNeg_IntPos
				|| type == LoadCaseType.Tornado_Secondary_Envelope_ExtNeg_IntNeg;
		}

		/// <summary>
		/// Returns a value indicating whether the specified <paramref name="type"/> is a transfer wind load case type.
		/// </summary>
		/// <param name="type">The <see cref="LoadCaseType"/> being tested.</param>
		/// <returns><c>true</c> if the specified <paramref name="type"/> is a transfer wind load case type; <c>false</c> otherwise.</returns>
		public static bool IsTransferWindLoadCaseType(this LoadCaseType type)
		{
			// Transfer here means exactly the four Wind_Secondary_LT_Envelope members, one for
			// each external and internal sign pair.
			return type == LoadCaseType.Wind_Secondary_LT_Envelope_ExtPos_IntPos
				|| type == LoadCaseType.Wind_Secondary_LT_Envelope_ExtPos_IntNeg
				|| type == LoadCaseType.Wind_Secondary_LT_Envelope_ExtNeg_IntPos
				|| type == LoadCaseType.Wind_Secondary_LT_Envelope_ExtNeg_IntNeg;
		}

		/// <summary>
		/// Returns a value indicating whether the specified <paramref name="type"/> is a transfer tornado load case type.
		/// </summary>
		/// <param name="type">The <see cref="LoadCaseType"/> being tested.</param>
		/// <returns><c>true</c> if the specified <paramref name="type"/> is a transfer tornado load case type; <c>false</c> otherwise.</returns>
		public static bool IsTransferTornadoLoadCaseType(this LoadCaseType type)
		{
			// Transfer here means exactly the four Tornado_Secondary_LT_Envelope members.
			return type == LoadCaseType.Tornado_Secondary_LT_Envelope_ExtPos_IntPos
				|| type == LoadCaseType.Tornado_Secondary_LT_Envelope_ExtPos_IntNeg
				|| type == LoadCaseType.Tornado_Secondary_LT_Envelope_ExtNeg_IntPos
				|| type == LoadCaseType.Tornado_Secondary_LT_Envelope_ExtNeg_IntNeg;
		}

		/// <summary>
		/// Returns a value indicating whether the specified <paramref name="type"/> is a primary cardinal wind load case type.
		/// </summary>
		/// <param name="type">The <see cref="LoadCaseType"/> being tested.</param>
		/// <returns><c>true</c> if the specified <paramref name="type"/> is a cardinal wind load case type; <c>false</c> otherwise.</returns>
		public static bool IsPrimaryWindCardinalLoadCaseType(this LoadCaseType type)
		{
			// This range test depends on the numeric order of LoadCaseType. Every primary cardinal
			// wind member must sit between Wind_Primary_PlanNorth_ExtPos_IntPos and
			// Wind_Primary_PlanWest_ExtNeg_IntNeg in the enum declaration. A member inserted
			// between them is counted as cardinal wind whatever its name, and one moved outside is
			// dropped.
			return type >= LoadCaseType.Wind_Primary_PlanNorth_ExtPos_IntPos
				&& type <= LoadCaseType.Wind_Primary_PlanWest_ExtNeg_IntNeg;
		}

		/// <summary>
		/// Returns a value indicating whether the specified <paramref name="type"/> is a primary cardinal tornado load case type.
		/// </summary>
		/// <param name="type">The <see cref="LoadCaseType"/> being tested.</param>
		/// <returns><c>true</c> if the specified <paramref name="type"/> is a cardinal tornado load case type; <c>false</c> otherwise.</returns>
		public static bool IsPrimaryTornadoCardinalLoadCaseType(this LoadCaseType type)
		{
			// This range test depends on the declared order of the tornado cardinal members, from
			// Tornado_Primary_PlanNorth_ExtPos_IntPos to Tornado_Primary_PlanWest_ExtNeg_IntNeg.
			// Any member inserted inside that span becomes a primary tornado type without further
			// edits.
			return type >= LoadCaseType.Tornado_Primary_PlanNorth_ExtPos_IntPos
				&& type <= LoadCaseType.Tornado_Primary_PlanWest_ExtNeg_IntNeg;
		}

		/// <summary>
		/// Returns a value indicating whether the specified <paramref name="type"/> is a primary intercardinal wind load case type.
		/// </summary>
		/// <param name="type">The <see cref="LoadCaseType"/> being tested.</param>
		/// <returns><c>true</c> if the specified <paramref name="type"/> is a intercardinal wind load case type; <c>false</c> otherwise.</returns>
		public static bool IsPrimaryWindIntercardinalLoadCaseType(this LoadCaseType type)
		{
			// This range test depends on the enum order in the same way. The intercardinal wind
			// members must stay between the NorthEast first member and the NorthWest last member.
			// Reordering or inserting members inside that span changes the result of
			// IsPrimaryWindLoadCaseType and IsWindLoadCaseType too, since both build on this
			// check.
			return type >= LoadCaseType.Wind_Primary_PlanNorthEast_ExtPos_IntPos
				&& type <= LoadCaseType.Wind_Primary_PlanNorthWest_ExtNeg_IntNeg;
		}

		/// <summary>
		/// Returns a value indicating whether the specified <paramref name="type"/> is a primary intercardinal tornado load case type.
		/// </summary>
		/// <param name="type">The <see cref="LoadCaseType"/> being tested.</param>
		/// <returns><c>true</c> if the specified <paramref name="type"/> is a intercardinal tornado load case type; <c>false</c> otherwise.</returns>
		public static bool IsPrimaryTornadoIntercardinalLoadCaseType(this LoadCaseType type)
		{
			// This range test depends on the intercardinal tornado members staying between the
			// NorthEast first member and the NorthWest last member in the enum. It feeds
			// IsPrimaryTornadoLoadCaseType and IsTornadoLoadCaseType, so a reordering there
			// reaches both.
			return type >= LoadCaseType.Tornado_Primary_PlanNorthEast_ExtPos_IntPos
				&& type <= LoadCaseType.Tornado_Primary_PlanNorthWest_ExtNeg_IntNeg;
		}


		/// <summary>
		/// Returns a value indicating whether the specified <paramref name="type"/> is an internal positive wind load case type.
		/// </summary>
		/// <param name="type">The <see cref="LoadCaseType"/> being tested.</param>
		/// <returns><c>true</c> if the specified <paramref name="type"/> is an internal positive wind load case type; <c>false</c> otherwise.</returns>
		public static bool IsInternalPositiveWindLoadCaseType(this LoadCaseType type)
		{
			// This switch selects the IntPos members among primary, envelope and LT envelope wind
			// types, 20 members in all. Every other type, including non-wind types, returns false.
			// A new wind member must be listed here by hand, because no range check is used.
			switch (type)
			{
				case LoadCaseType.Wind_Primary_PlanNorth_ExtPos_IntPos:
				case LoadCaseType.Wind_Primary_PlanNorth_ExtNeg_IntPos:
				case LoadCaseType.Wind_Primary_PlanSouth_ExtPos_IntPos:
				case LoadCaseType.Wind_Primary_PlanSouth_ExtNeg_IntPos:
				case LoadCaseType.Wind_Primary_PlanEast_ExtPos_IntPos:
				case LoadCaseType.Wind_Primary_PlanEast_ExtNeg_IntPos:
				case LoadCaseType.Wind_Primary_PlanWest_ExtPos_IntPos:
				case LoadCaseType.Wind_Primary_PlanWest_ExtNeg_IntPos:
				case LoadCaseType.Wind_Primary_PlanNorthEast_ExtPos_IntPos:
				case LoadCaseType.Wind_Primary_PlanNorthEast_ExtNeg_IntPos:
				case LoadCaseType.Wind_Primary_PlanSouthEast_ExtPos_IntPos:
				case LoadCaseType.Wind_Primary_PlanSouthEast_ExtNeg_IntPos:
				case LoadCaseType.Wind_Primary_PlanSouthWest_ExtPos_IntPos:
				case LoadCaseType.Wind_Primary_PlanSouthWest_ExtNeg_IntPos:
				case LoadCaseType.Wind_Primary_PlanNorthWest_ExtPos_IntPos:
				case LoadCaseType.Wind_Primary_PlanNorthWest_ExtNeg_IntPos:
				case LoadCaseType.Wind_Secondary_Envelope_ExtPos_IntPos:
				case LoadCaseType.Wind_Secondary_Envelope_ExtNeg_IntPos:
				case LoadCaseType.Wind_Secondary_LT_Envelope_ExtPos_IntPos:
				case LoadCaseType.Wind_Secondary_LT_Envelope_ExtNeg_IntPos:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Returns a value indicating whether the specified <paramref name="type"/> is an internal positive Tornado load case type.
		/// </summary>
		/// <param name="type">The <see cref="LoadCaseType"/> being tested.</param>
		/// <returns><c>true</c> if the specified <paramref name="type"/> is an internal positive Tornado load case type; <c>false</c> otherwise.</returns>
		public static bool IsInternalPositiveTornadoLoadCaseType(this LoadCaseType type)
		{
			// This switch selects the 20 IntPos tornado members. Non-tornado types return false.
			switch (type)
			{
				case LoadCaseType.Tornado_Primary_PlanNorth_ExtPos_IntPos:
				case LoadCaseType.Tornado_Primary_PlanNorth_ExtNeg_IntPos:
				case LoadCaseType.Tornado_Primary_PlanSouth_ExtPos_IntPos:
				case LoadCaseType.Tornado_Primary_PlanSouth_ExtNeg_IntPos:
				case LoadCaseType.Tornado_Primary_PlanEast_ExtPos_IntPos:
				case LoadCaseType.Tornado_Primary_PlanEast_ExtNeg_IntPos:
				case LoadCaseType.Tornado_Primary_PlanWest_ExtPos_IntPos:
				case LoadCaseType.Tornado_Primary_PlanWest_ExtNeg_IntPos:
				case LoadCaseType.Tornado_Primary_PlanNorthEast_ExtPos_IntPos:
				case LoadCaseType.Tornado_Primary_PlanNorthEast_ExtNeg_IntPos:
				case LoadCaseType.Tornado_Primary_PlanSouthEast_ExtPos_IntPos:
				case LoadCaseType.Tornado_Primary_PlanSouthEast_ExtNeg_IntPos:
				case LoadCaseType.Tornado_Primary_PlanSouthWest_ExtPos_IntPos:
				case LoadCaseType.Tornado_Primary_PlanSouthWest_ExtNeg_IntPos:
				case LoadCaseType.Tornado_Primary_PlanNorthWest_ExtPos_IntPos:
				case LoadCaseType.Tornado_Primary_PlanNorthWest_ExtNeg_IntPos:
				case LoadCaseType.Tornado_Secondary_Envelope_ExtPos_IntPos:
				case LoadCaseType.Tornado_Secondary_Envelope_ExtNeg_IntPos:
				case LoadCaseType.Tornado_Secondary_LT_Envelope_ExtPos_IntPos:
				case LoadCaseType.Tornado_Secondary_LT_Envelope_ExtNeg_IntPos:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Returns a value indicating whether the specified <paramref name="type"/> is an internal negative wind load case type.
		/// </summary>
		/// <param name="type">The <see cref="LoadCaseType"/> being tested.</param>
		/// <returns><c>true</c> if the specified <paramref name="type"/> is an internal negative wind load case type; <c>false</c> otherwise.</returns>
		public static bool IsInternalNegativeWindLoadCaseType(this LoadCaseType type)
		{
			// This switch selects the 20 IntNeg wind members. For any wind type exactly one of
			// this check and the IntPos check holds.
			switch (type)
			{
				case LoadCaseType.Wind_Primary_PlanNorth_ExtPos_IntNeg:
				case LoadCaseType.Wind_Primary_PlanNorth_ExtNeg_IntNeg:
				case LoadCaseType.Wind_Primary_PlanSouth_ExtPos_IntNeg:
				case LoadCaseType.Wind_Primary_PlanSouth_ExtNeg_IntNeg:
				case LoadCaseType.Wind_Primary_PlanEast_ExtPos_IntNeg:
				case LoadCaseType.Wind_Primary_PlanEast_ExtNeg_IntNeg:
				case LoadCaseType.Wind_Primary_PlanWest_ExtPos_IntNeg:
				case LoadCaseType.Wind_Primary_PlanWest_ExtNeg_IntNeg:
				case LoadCaseType.Wind_Primary_PlanNorthEast_ExtPos_IntNeg:
				case LoadCaseType.Wind_Primary_PlanNorthEast_ExtNeg_IntNeg:
				case LoadCaseType.Wind_Primary_PlanSouthEast_ExtPos_IntNeg:
				case LoadCaseType.Wind_Primary_PlanSouthEast_ExtNeg_IntNeg:
				case LoadCaseType.Wind_Primary_PlanSouthWest_ExtPos_IntNeg:
				case LoadCaseType.Wind_Primary_PlanSouthWest_ExtNeg_IntNeg:
				case LoadCaseType.Wind_Primary_PlanNorthWest_ExtPos_IntNeg:
				case LoadCaseType.Wind_Primary_PlanNorthWest_ExtNeg_IntNeg:
				case LoadCaseType.Wind_Secondary_Envelope_ExtPos_IntNeg:
				case LoadCaseType.Wind_Secondary_Envelope_ExtNeg_IntNeg:
				case LoadCaseType.Wind_Secondary_LT_Envelope_ExtPos_IntNeg:
				case LoadCaseType.Wind_Secondary_LT_Envelope_ExtNeg_IntNeg:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Returns a value indicating whether the specified <paramref name="type"/> is an Internal negative tornado wind load case type.
		/// </summary>
		/// <param name="type">The <see cref="LoadCaseType"/> being tested.</param>
		/// <returns><c>true</c> if the specified <paramref name="type"/> is an Internal negative tornado load case type; <c>false</c> otherwise.</returns>
		public static bool IsInternalNegativeTornadoLoadCaseType(this LoadCaseType type)
		{
			// This switch selects the 20 IntNeg tornado members. It is the counterpart of the
			// tornado IntPos check.
			switch (type)
			{
				case LoadCaseType.Tornado_Primary_PlanNorth_ExtPos_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanNorth_ExtNeg_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanSouth_ExtPos_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanSouth_ExtNeg_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanEast_ExtPos_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanEast_ExtNeg_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanWest_ExtPos_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanWest_ExtNeg_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanNorthEast_ExtPos_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanNorthEast_ExtNeg_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanSouthEast_ExtPos_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanSouthEast_ExtNeg_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanSouthWest_ExtPos_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanSouthWest_ExtNeg_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanNorthWest_ExtPos_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanNorthWest_ExtNeg_IntNeg:
				case LoadCaseType.Tornado_Secondary_Envelope_ExtPos_IntNeg:
				case LoadCaseType.Tornado_Secondary_Envelope_ExtNeg_IntNeg:
				case LoadCaseType.Tornado_Secondary_LT_Envelope_ExtPos_IntNeg:
				case LoadCaseType.Tornado_Secondary_LT_Envelope_ExtNeg_IntNeg:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Returns a value indicating whether the specified <paramref name="type"/> is an external positive wind load case type.
		/// </summary>
		/// <param name="type">The <see cref="LoadCaseType"/> being tested.</param>
		/// <returns><c>true</c> if the specified <paramref name="type"/> is an external positive wind load case type; <c>false</c> otherwise.</returns>
		public static bool IsExternalPositiveWindLoadCaseType(this LoadCaseType type)
		{
			// This switch selects the 20 ExtPos wind members, regardless of the internal sign.
			switch (type)
			{
				case LoadCaseType.Wind_Primary_PlanNorth_ExtPos_IntPos:
				case LoadCaseType.Wind_Primary_PlanNorth_ExtPos_IntNeg:
				case LoadCaseType.Wind_Primary_PlanSouth_ExtPos_IntPos:
				case LoadCaseType.Wind_Primary_PlanSouth_ExtPos_IntNeg:
				case LoadCaseType.Wind_Primary_PlanEast_ExtPos_IntPos:
				case LoadCaseType.Wind_Primary_PlanEast_ExtPos_IntNeg:
				case LoadCaseType.Wind_Primary_PlanWest_ExtPos_IntPos:
				case LoadCaseType.Wind_Primary_PlanWest_ExtPos_IntNeg:
				case LoadCaseType.Wind_Primary_PlanNorthEast_ExtPos_IntPos:
				case LoadCaseType.Wind_Primary_PlanNorthEast_ExtPos_IntNeg:
				case LoadCaseType.Wind_Primary_PlanSouthEast_ExtPos_IntPos:
				case LoadCaseType.Wind_Primary_PlanSouthEast_ExtPos_IntNeg:
				case LoadCaseType.Wind_Primary_PlanSouthWest_ExtPos_IntPos:
				case LoadCaseType.Wind_Primary_PlanSouthWest_ExtPos_IntNeg:
				case LoadCaseType.Wind_Primary_PlanNorthWest_ExtPos_IntPos:
				case LoadCaseType.Wind_Primary_PlanNorthWest_ExtPos_IntNeg:
				case LoadCaseType.Wind_Secondary_Envelope_ExtPos_IntPos:
				case LoadCaseType.Wind_Secondary_Envelope_ExtPos_IntNeg:
				case LoadCaseType.Wind_Secondary_LT_Envelope_ExtPos_IntPos:
				case LoadCaseType.Wind_Secondary_LT_Envelope_ExtPos_IntNeg:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Returns a value indicating whether the specified <paramref name="type"/> is an external positive tornado load case type.
		/// </summary>
		/// <param name="type">The <see cref="LoadCaseType"/> being tested.</param>
		/// <returns><c>true</c> if the specified <paramref name="type"/> is an external positive tornado load case type; <c>false</c> otherwise.</returns>
		public static bool IsExternalPositiveTornadoLoadCaseType(this LoadCaseType type)
		{
			// This switch selects the 20 ExtPos tornado members, regardless of the internal sign.
			switch (type)
			{
				case LoadCaseType.Tornado_Primary_PlanNorth_ExtPos_IntPos:
				case LoadCaseType.Tornado_Primary_PlanNorth_ExtPos_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanSouth_ExtPos_IntPos:
				case LoadCaseType.Tornado_Primary_PlanSouth_ExtPos_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanEast_ExtPos_IntPos:
				case LoadCaseType.Tornado_Primary_PlanEast_ExtPos_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanWest_ExtPos_IntPos:
				case LoadCaseType.Tornado_Primary_PlanWest_ExtPos_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanNorthEast_ExtPos_IntPos:
				case LoadCaseType.Tornado_Primary_PlanNorthEast_ExtPos_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanSouthEast_ExtPos_IntPos:
				case LoadCaseType.Tornado_Primary_PlanSouthEast_ExtPos_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanSouthWest_ExtPos_IntPos:
				case LoadCaseType.Tornado_Primary_PlanSouthWest_ExtPos_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanNorthWest_ExtPos_IntPos:
				case LoadCaseType.Tornado_Primary_PlanNorthWest_ExtPos_IntNeg:
				case LoadCaseType.Tornado_Secondary_Envelope_ExtPos_IntPos:
				case LoadCaseType.Tornado_Secondary_Envelope_ExtPos_IntNeg:
				case LoadCaseType.Tornado_Secondary_LT_Envelope_ExtPos_IntPos:
				case LoadCaseType.Tornado_Secondary_LT_Envelope_ExtPos_IntNeg:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Returns a value indicating whether the specified <paramref name="type"/> is an external negative wind load case type.
		/// </summary>
		/// <param name="type">The <see cref="LoadCaseType"/> being tested.</param>
		/// <returns><c>true</c> if the specified <paramref name="type"/> is an external negative wind load case type; <c>false</c> otherwise.</returns>
		public static bool IsExternalNegativeWindLoadCaseType(this LoadCaseType type)
		{
			// This switch selects the 20 ExtNeg wind members. Together with the ExtPos check, it
			// splits every wind type by external sign.
			switch (type)
			{
				case LoadCaseType.Wind_Primary_PlanNorth_ExtNeg_IntPos:
				case LoadCaseType.Wind_Primary_PlanNorth_ExtNeg_IntNeg:
				case LoadCaseType.Wind_Primary_PlanSouth_ExtNeg_IntPos:
				case LoadCaseType.Wind_Primary_PlanSouth_ExtNeg_IntNeg:
				case LoadCaseType.Wind_Primary_PlanEast_ExtNeg_IntPos:
				case LoadCaseType.Wind_Primary_PlanEast_ExtNeg_IntNeg:
				case LoadCaseType.Wind_Primary_PlanWest_ExtNeg_IntPos:
				case LoadCaseType.Wind_Primary_PlanWest_ExtNeg_IntNeg:
				case LoadCaseType.Wind_Primary_PlanNorthEast_ExtNeg_IntPos:
				case LoadCaseType.Wind_Primary_PlanNorthEast_ExtNeg_IntNeg:
				case LoadCaseType.Wind_Primary_PlanSouthEast_ExtNeg_IntPos:
				case LoadCaseType.Wind_Primary_PlanSouthEast_ExtNeg_IntNeg:
				case LoadCaseType.Wind_Primary_PlanSouthWest_ExtNeg_IntPos:
				case LoadCaseType.Wind_Primary_PlanSouthWest_ExtNeg_IntNeg:
				case LoadCaseType.Wind_Primary_PlanNorthWest_ExtNeg_IntPos:
				case LoadCaseType.Wind_Primary_PlanNorthWest_ExtNeg_IntNeg:
				case LoadCaseType.Wind_Secondary_Envelope_ExtNeg_IntPos:
				case LoadCaseType.Wind_Secondary_Envelope_ExtNeg_IntNeg:
				case LoadCaseType.Wind_Secondary_LT_Envelope_ExtNeg_IntPos:
				case LoadCaseType.Wind_Secondary_LT_Envelope_ExtNeg_IntNeg:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Returns a value indicating whether the specified <paramref name="type"/> is an external negative Tornado load case type.
		/// </summary>
		/// <param name="type">The <see cref="LoadCaseType"/> being tested.</param>
		/// <returns><c>true</c> if the specified <paramref name="type"/> is an external negative tornado load case type; <c>false</c> otherwise.</returns>
		public static bool IsExternalNegativeTornadoLoadCaseType(this LoadCaseType type)
		{
			// This switch selects the 20 ExtNeg tornado members.
			switch (type)
			{
				case LoadCaseType.Tornado_Primary_PlanNorth_ExtNeg_IntPos:
				case LoadCaseType.Tornado_Primary_PlanNorth_ExtNeg_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanSouth_ExtNeg_IntPos:
				case LoadCaseType.Tornado_Primary_PlanSouth_ExtNeg_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanEast_ExtNeg_IntPos:
				case LoadCaseType.Tornado_Primary_PlanEast_ExtNeg_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanWest_ExtNeg_IntPos:
				case LoadCaseType.Tornado_Primary_PlanWest_ExtNeg_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanNorthEast_ExtNeg_IntPos:
				case LoadCaseType.Tornado_Primary_PlanNorthEast_ExtNeg_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanSouthEast_ExtNeg_IntPos:
				case LoadCaseType.Tornado_Primary_PlanSouthEast_ExtNeg_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanSouthWest_ExtNeg_IntPos:
				case LoadCaseType.Tornado_Primary_PlanSouthWest_ExtNeg_IntNeg:
				case LoadCaseType.Tornado_Primary_PlanNorthWest_ExtNeg_IntPos:
				case LoadCaseType.Tornado_Primary_PlanNorthWest_ExtNeg_IntNeg:
				case LoadCaseType.Tornado_Secondary_Envelope_ExtNeg_IntPos:
				case LoadCaseType.Tornado_Secondary_Envelope_ExtNeg_IntNeg:
				case LoadCaseType.Tornado_Secondary_LT_Envelope_ExtNeg_IntPos:
				case LoadCaseType.Tornado_Secondary_LT_Envelope_ExtNeg_IntNeg:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Gets the <see cref="LoadCaseComponent"/>s of the specified <paramref name="loadCaseType"/>.
		/// </summary>
		/// <param name="loadCaseType">The <see cref="LoadCaseType"/> whose <see cref="LoadCaseComponent"/>s are being retrieved.</param>
		/// <returns>The <see cref="LoadCaseComponent"/>s of the specified <paramref name="loadCaseType"/>.</returns>
		/// <exception cref="System.Exception">Unhandled case in switch statement! Have you added a new load case type?</exception>
		public static IEnumerable<LoadCaseComponent> GetLoadCaseComponentTypes(this LoadCaseType loadCaseType)
		{
			// This is an iterator method, so the body runs only when the result is enumerated. An
			// unhandled type therefore throws on the first MoveNext, not at the call. A caller
			// that never enumerates the result never sees the exception.
			switch (loadCaseType)
			{
				case LoadCaseType.Dead:
					yield return LoadCaseComponent.Dead;
					break;
				// Each live type maps to one component. The attic roof type gives RoofSpaceLive
				// rather than RoofLive.
				case LoadCaseType.Live_Roof_Attic:
					yield return LoadCaseComponent.RoofSpaceLive;
					break;
				case LoadCaseType.Live_Roof:
					yield return LoadCaseComponent.RoofLive;
					break;
				case LoadCaseType.Live_Floor:
					yield return LoadCaseComponent.FloorLive;
					break;
				// Balanced snow yields two components, the balanced load and its obstructed
				// counterpart, in that order. Callers that test membership see both components.
				case LoadCaseType.Snow_Balanced:
					yield return LoadCaseComponent.Snow_Balanced;
					yield return LoadCaseComponent.Snow_Balanced_Obstructed;
					break;
				// Each unbalanced snow type yields only the single component for its plan
				// direction, with no balanced base.
				case LoadCaseType.Snow_Unbalanced_PlanNorth:
					yield return LoadCaseComponent.Snow_Unbalanced_PlanNorth;
					break;
				case LoadCaseType.Snow_Unbalanced_PlanSouth:
					yield return LoadCaseComponent.Snow_Unbalanced_PlanSouth;
					break;
				case LoadCaseType.Snow_Unbalanced_PlanEast:
					yield return LoadCaseComponent.Snow_Unbalanced_PlanEast;
					break;
				case LoadCaseType.Snow_Unbalanced_PlanWest:
					yield return LoadCaseComponent.Snow_Unbalanced_PlanWest;
					break;
				case LoadCaseType.Snow_Overhang:
					yield return LoadCaseComponent.Snow_Overhang;
					break;
				// Obstructed snow repeats Snow_Balanced ahead of Snow_Obstructed, so the balanced
				// component is shared with other snow types. A caller that merges results across
				// types can meet duplicates.
				case LoadCaseType.Snow_Obstructed:
					yield return LoadCaseComponent.Snow_Balanced;
					yield return LoadCaseComponent.Snow_Obstructed;
					break;
				// Drift yields three components, the two balanced ones followed by the drift. For
				// example, Snow_Drift and Snow_Balanced together give Snow_Balanced and
				// Snow_Balanced_Obstructed twice each.
				case LoadCaseType.Snow_Drift:
					yield return LoadCaseComponent.Snow_Balanced;
					yield return LoadCaseComponent.Snow_Balanced_Obstructed;
					yield return LoadCaseComponent.Snow_Drift;
					break;
				// Each primary wind case yields exactly two components: the external one for the
				// direction and sign, then the internal one for the same direction and sign. The
				// order is always external first.
				case LoadCaseType.Wind_Primary_PlanNorth_ExtPos_IntPos:
					yield return LoadCaseComponent.Wind_Primary_PlanNorth_Pos;
					yield return LoadCaseComponent.Wind_Internal_PlanNorth_Pos;
					break;
				case LoadCaseType.Wind_Primary_PlanNorth_ExtPos_IntNeg:
					yield return LoadCaseComponent.Wind_Primary_PlanNorth_Pos;
					yield return LoadCaseComponent.Wind_Internal_PlanNorth_Neg;
					break;
				case LoadCaseType.Wind_Primary_PlanNorth_ExtNeg_IntPos:
					yield return LoadCaseComponent.Wind_Primary_PlanNorth_Neg;
					yield return LoadCaseComponent.Wind_Internal_PlanNorth_Pos;
					break;
				case LoadCaseType.Wind_Primary_PlanNorth_ExtNeg_IntNeg:
					yield return LoadCaseComponent.Wind_Primary_PlanNorth_Neg;
					yield return LoadCaseComponent.Wind_Internal_PlanNorth_Neg;
					break;
				case LoadCaseType.Wind_Primary_PlanSouth_ExtPos_IntPos:
					yield return LoadCaseComponent.Wind_Primary_PlanSouth_Pos;
					yield return LoadCaseComponent.Wind_Internal_PlanSouth_Pos;
					break;
				case LoadCaseType.Wind_Primary_PlanSouth_ExtPos_IntNeg:
					yield return LoadCaseComponent.Wind_Primary_PlanSouth_Pos;
					yield return LoadCaseComponent.Wind_Internal_PlanSouth_Neg;
					break;
				case LoadCaseType.Wind_Primary_PlanSouth_ExtNeg_IntPos:
					yield return LoadCaseComponent.Wind_Primary_PlanSouth_Neg;
					yield return LoadCaseComponent.Wind_Internal_PlanSouth_Pos;
					break;
				case LoadCaseType.Wind_Primary_PlanSouth_ExtNeg_IntNeg:
					yield return LoadCaseComponent.Wind_Primary_PlanSouth_Neg;
					yield return LoadCaseComponent.Wind_Internal_PlanSouth_Neg;
					break;
				case LoadCaseType.Wind_Primary_PlanEast_ExtPos_IntPos:
					yield return LoadCaseComponent.Wind_Primary_PlanEast_Pos;
					yield return LoadCaseComponent.Wind_Internal_PlanEast_Pos;
					break;
				case LoadCaseType.Wind_Primary_PlanEast_ExtPos_IntNeg:
					yield return LoadCaseComponent.Wind_Primary_PlanEast_Pos;
					yield return LoadCaseComponent.Wind_Internal_PlanEast_Neg;
					break;
				case LoadCaseType.Wind_Primary_PlanEast_ExtNeg_IntPos:
					yield return LoadCaseComponent.Wind_Primary_PlanEast_Neg;
					yield return LoadCaseComponent.Wind_Internal_PlanEast_Pos;
					break;
				case LoadCaseType.Wind_Primary_PlanEast_ExtNeg_IntNeg:
					yield return LoadCaseComponent.Wind_Primary_PlanEast_Neg;
					yield return LoadCaseComponent.Wind_Internal_PlanEast_Neg;
					break;
				case LoadCaseType.Wind_Primary_PlanWest_ExtPos_IntPos:
					yield return LoadCaseComponent.Wind_Primary_PlanWest_Pos;
					yield return LoadCaseComponent.Wind_Internal_PlanWest_Pos;
					break;
				case LoadCaseType.Wind_Primary_PlanWest_ExtPos_IntNeg:
					yield return LoadCaseComponent.Wind_Primary_PlanWest_Pos;
					yield return LoadCaseComponent.Wind_Internal_PlanWest_Neg;
					break;
				case LoadCaseType.Wind_Primary_PlanWest_ExtNeg_IntPos:
					yield return LoadCaseComponent.Wind_Primary_PlanWest_Neg;
					yield return LoadCaseComponent.Wind_Internal_PlanWest_Pos;
					break;
				case LoadCaseType.Wind_Primary_PlanWest_ExtNeg_IntNeg:
					yield return LoadCaseComponent.Wind_Primary_PlanWest_Neg;
					yield return LoadCaseComponent.Wind_Internal_PlanWest_Neg;
					break;
				case LoadCaseType.Wind_Primary_PlanNorthEast_ExtPos_IntPos:
					yield return LoadCaseComponent.Wind_Primary_PlanNorthEast_Pos;
					yield return LoadCaseComponent.Wind_Internal_PlanNorthEast_Pos;
					break;
				case LoadCaseType.Wind_Primary_PlanNorthEast_ExtPos_IntNeg:
					yield return LoadCaseComponent.Wind_Primary_PlanNorthEast_Pos;
					yield return LoadCaseComponent.Wind_Internal_PlanNorthEast_Neg;
					break;
				case LoadCaseType.Wind_Primary_PlanNorthEast_ExtNeg_IntPos:
					yield return LoadCaseComponent.Wind_Primary_PlanNorthEast_Neg;
					yield return LoadCaseComponent.Wind_Internal_PlanNorthEast_Pos;
					break;
				case LoadCaseType.Wind_Primary_PlanNorthEast_ExtNeg_IntNeg:
					yield return LoadCaseComponent.Wind_Primary_PlanNorthEast_Neg;
					yield return LoadCaseComponent.Wind_Internal_PlanNorthEast_Neg;
					break;
				case LoadCaseType.Wind_Primary_PlanSouthEast_ExtPos_IntPos:
					yield return LoadCaseComponent.Wind_Primary_PlanSouthEast_Pos;
					yield return LoadCaseComponent.Wind_Internal_PlanSouthEast_Pos;
					break;
				case LoadCaseType.Wind_Primary_PlanSouthEast_ExtPos_IntNeg:
					yield return LoadCaseComponent.Wind_Primary_PlanSouthEast_Pos;
					yield return LoadCaseComponent.Wind_Internal_PlanSouthEast_Neg;
					break;
				case LoadCaseType.Wind_Primary_PlanSouthEast_ExtNeg_IntPos:
					yield return LoadCaseComponent.Wind_Primary_PlanSouthEast_Neg;
					yield return LoadCaseComponent.Wind_Internal_PlanSouthEast_Pos;
					break;
				case LoadCaseType.Wind_Primary_PlanSouthEast_ExtNeg_IntNeg:
					yield return LoadCaseComponent.Wind_Primary_PlanSouthEast_Neg;
					yield return LoadCaseComponent.Wind_Internal_PlanSouthEast_Neg;
					break;
				case LoadCaseType.Wind_Primary_PlanSouthWest_ExtPos_IntPos:
					yield return LoadCaseComponent.Wind_Primary_PlanSouthWest_Pos;
					yield return LoadCaseComponent.Wind_Internal_PlanSouthWest_Pos;
					break;
				case LoadCaseType.Wind_Primary_PlanSouthWest_ExtPos_IntNeg:
					yield return LoadCaseComponent.Wind_Primary_PlanSouthWest_Pos;
					yield return LoadCaseComponent.Wind_Internal_PlanSouthWest_Neg;
					break;
				case LoadCaseType.Wind_Primary_PlanSouthWest_ExtNeg_IntPos:
					yield return LoadCaseComponent.Wind_Primary_PlanSouthWest_Neg;
					yield return LoadCaseComponent.Wind_Internal_PlanSouthWest_Pos;
					break;
				case LoadCaseType.Wind_Primary_PlanSouthWest_ExtNeg_IntNeg:
					yield return LoadCaseComponent.Wind_Primary_PlanSouthWest_Neg;
					yield return LoadCaseComponent.Wind_Internal_PlanSouthWest_Neg;
					break;
				case LoadCaseType.Wind_Primary_PlanNorthWest_ExtPos_IntPos:
					yield return LoadCaseComponent.Wind_Primary_PlanNorthWest_Pos;
					yield return LoadCaseComponent.Wind_Internal_PlanNorthWest_Pos;
					break;
				case LoadCaseType.Wind_Primary_PlanNorthWest_ExtPos_IntNeg:
					yield return LoadCaseComponent.Wind_Primary_PlanNorthWest_Pos;
					yield return LoadCaseComponent.Wind_Internal_PlanNorthWest_Neg;
					break;
				case LoadCaseType.Wind_Primary_PlanNorthWest_ExtNeg_IntPos:
					yield return LoadCaseComponent.Wind_Primary_PlanNorthWest_Neg;
					yield return LoadCaseComponent.Wind_Internal_PlanNorthWest_Pos;
					break;
				case LoadCaseType.Wind_Primary_PlanNorthWest_ExtNeg_IntNeg:
					yield return LoadCaseComponent.Wind_Primary_PlanNorthWest_Neg;
					yield return LoadCaseComponent.Wind_Internal_PlanNorthWest_Neg;
					break;
				// Secondary envelope cases have no direction of their own. They always pair the
				// envelope component with the PlanNorth internal component, so a consumer that
				// groups internal components by direction will see these under North.
				case LoadCaseType.Wind_Secondary_Envelope_ExtPos_IntPos:
					yield return LoadCaseComponent.Wind_Secondary_Envelope_Pos;
					yield return LoadCaseComponent.Wind_Internal_PlanNorth_Pos;
					break;
				case LoadCaseType.Wind_Secondary_Envelope_ExtPos_IntNeg:
					yield return LoadCaseComponent.Wind_Secondary_Envelope_Pos;
					yield return LoadCaseComponent.Wind_Internal_PlanNorth_Neg;
					break;
				case LoadCaseType.Wind_Secondary_Envelope_ExtNeg_IntPos:
					yield return LoadCaseComponent.Wind_Secondary_Envelope_Neg;
					yield return LoadCaseComponent.Wind_Internal_PlanNorth_Pos;
					break;
				case LoadCaseType.Wind_Secondary_Envelope_ExtNeg_IntNeg:
					yield return LoadCaseComponent.Wind_Secondary_Envelope_Neg;
					yield return LoadCaseComponent.Wind_Internal_PlanNorth_Neg;
					break;
				// The LT envelope cases follow the same rule as the plain envelopes. The internal
				// part is always the PlanNorth component, matching sign with the IntPos or IntNeg
				// suffix.
				case LoadCaseType.Wind_Secondary_LT_Envelope_ExtPos_IntPos:
					yield return LoadCaseComponent.Wind_Secondary_LT_Envelope_Pos;
					yield return LoadCaseComponent.Wind_Internal_PlanNorth_Pos;
					break;
				case LoadCaseType.Wind_Secondary_LT_Envelope_ExtPos_IntNeg:
					yield return LoadCaseComponent.Wind_Secondary_LT_Envelope_Pos;
					yield return LoadCaseComponent.Wind_Internal_PlanNorth_Neg;
					break;
				case LoadCaseType.Wind_Secondary_LT_Envelope_ExtNeg_IntPos:
					yield return LoadCaseComponent.Wind_Secondary_LT_Envelope_Neg;
					yield return LoadCaseComponent.Wind_Internal_PlanNorth_Pos;
					break;
				case LoadCaseType.Wind_Secondary_LT_Envelope_ExtNeg_IntNeg:
					yield return LoadCaseComponent.Wind_Secondary_LT_Envelope_Neg;
					yield return LoadCaseComponent.Wind_Internal_PlanNorth_Neg;
					break;
				// Each primary tornado case yields the external tornado component, then the
				// internal tornado component for the same plan direction.
				case LoadCaseType.Tornado_Primary_PlanNorth_ExtPos_IntPos:
					yield return LoadCaseComponent.Tornado_Primary_PlanNorth_Pos;
					yield return LoadCaseComponent.Tornado_Internal_PlanNorth_Pos;
					break;
				case LoadCaseType.Tornado_Primary_PlanNorth_ExtPos_IntNeg:
					yield return LoadCaseComponent.Tornado_Primary_PlanNorth_Pos;
					yield return LoadCaseComponent.Tornado_Internal_PlanNorth_Neg;
					break;
				case LoadCaseType.Tornado_Primary_PlanNorth_ExtNeg_IntPos:
					yield return LoadCaseComponent.Tornado_Primary_PlanNorth_Neg;
					yield return LoadCaseComponent.Tornado_Internal_PlanNorth_Pos;
					break;
				case LoadCaseType.Tornado_Primary_PlanNorth_ExtNeg_IntNeg:
					yield return LoadCaseComponent.Tornado_Primary_PlanNorth_Neg;
					yield return LoadCaseComponent.Tornado_Internal_PlanNorth_Neg;
					break;
				case LoadCaseType.Tornado_Primary_PlanSouth_ExtPos_IntPos:
					yield return LoadCaseComponent.Tornado_Primary_PlanSouth_Pos;
					yield return LoadCaseComponent.Tornado_Internal_PlanSouth_Pos;
					break;
				case LoadCaseType.Tornado_Primary_PlanSouth_ExtPos_IntNeg:
					yield return LoadCaseComponent.Tornado_Primary_PlanSouth_Pos;
					yield return LoadCaseComponent.Tornado_Internal_PlanSouth_Neg;
					break;
				case LoadCaseType.Tornado_Primary_PlanSouth_ExtNeg_IntPos:
					yield return LoadCaseComponent.Tornado_Primary_PlanSouth_Neg;
					yield return LoadCaseComponent.Tornado_Internal_PlanSouth_Pos;
					break;
				case LoadCaseType.Tornado_Primary_PlanSouth_ExtNeg_IntNeg:
					yield return LoadCaseComponent.Tornado_Primary_PlanSouth_Neg;
					yield return LoadCaseComponent.Tornado_Internal_PlanSouth_Neg;
					break;
				case LoadCaseType.Tornado_Primary_PlanEast_ExtPos_IntPos:
					yield return LoadCaseComponent.Tornado_Primary_PlanEast_Pos;
					yield return LoadCaseComponent.Tornado_Internal_PlanEast_Pos;
					break;
				case LoadCaseType.Tornado_Primary_PlanEast_ExtPos_IntNeg:
					yield return LoadCaseComponent.Tornado_Primary_PlanEast_Pos;
					yield return LoadCaseComponent.Tornado_Internal_PlanEast_Neg;
					break;
				case LoadCaseType.Tornado_Primary_PlanEast_ExtNeg_IntPos:
					yield return LoadCaseComponent.Tornado_Primary_PlanEast_Neg;
					yield return LoadCaseComponent.Tornado_Internal_PlanEast_Pos;
					break;
				case LoadCaseType.Tornado_Primary_PlanEast_ExtNeg_IntNeg:
					yield return LoadCaseComponent.Tornado_Primary_PlanEast_Neg;
					yield return LoadCaseComponent.Tornado_Internal_PlanEast_Neg;
					break;
				case LoadCaseType.Tornado_Primary_PlanWest_ExtPos_IntPos:
					yield return LoadCaseComponent.Tornado_Primary_PlanWest_Pos;
					yield return LoadCaseComponent.Tornado_Internal_PlanWest_Pos;
					break;
				case LoadCaseType.Tornado_Primary_PlanWest_ExtPos_IntNeg:
					yield return LoadCaseComponent.Tornado_Primary_PlanWest_Pos;
					yield return LoadCaseComponent.Tornado_Internal_PlanWest_Neg;
					break;
				case LoadCaseType.Tornado_Primary_PlanWest_ExtNeg_IntPos:
					yield return LoadCaseComponent.Tornado_Primary_PlanWest_Neg;
					yield return LoadCaseComponent.Tornado_Internal_PlanWest_Pos;
					break;
				case LoadCaseType.Tornado_Primary_PlanWest_ExtNeg_IntNeg:
					yield return LoadCaseComponent.Tornado_Primary_PlanWest_Neg;
					yield return LoadCaseComponent.Tornado_Internal_PlanWest_Neg;
					break;
				case LoadCaseType.Tornado_Primary_PlanNorthEast_ExtPos_IntPos:
					yield return LoadCaseComponent.Tornado_Primary_PlanNorthEast_Pos;
					yield return LoadCaseComponent.Tornado_Internal_PlanNorthEast_Pos;
					break;
				case LoadCaseType.Tornado_Primary_PlanNorthEast_ExtPos_IntNeg:
					yield return LoadCaseComponent.Tornado_Primary_PlanNorthEast_Pos;
					yield return LoadCaseComponent.Tornado_Internal_PlanNorthEast_Neg;
					break;
				case LoadCaseType.Tornado_Primary_PlanNorthEast_ExtNeg_IntPos:
					yield return LoadCaseComponent.Tornado_Primary_PlanNorthEast_Neg;
					yield return LoadCaseComponent.Tornado_Internal_PlanNorthEast_Pos;
					break;
				case LoadCaseType.Tornado_Primary_PlanNorthEast_ExtNeg_IntNeg:
					yield return LoadCaseComponent.Tornado_Primary_PlanNorthEast_Neg;
					yield return LoadCaseComponent.Tornado_Internal_PlanNorthEast_Neg;
					break;
				case LoadCaseType.Tornado_Primary_PlanSouthEast_ExtPos_IntPos:
					yield return LoadCaseComponent.Tornado_Primary_PlanSouthEast_Pos;
					yield return LoadCaseComponent.Tornado_Internal_PlanSouthEast_Pos;
					break;
				case LoadCaseType.Tornado_Primary_PlanSouthEast_ExtPos_IntNeg:
					yield return LoadCaseComponent.Tornado_Primary_PlanSouthEast_Pos;
					yield return LoadCaseComponent.Tornado_Internal_PlanSouthEast_Neg;
					break;
				case LoadCaseType.Tornado_Primary_PlanSouthEast_ExtNeg_IntPos:
					yield return LoadCaseComponent.Tornado_Primary_PlanSouthEast_Neg;
					yield return LoadCaseComponent.Tornado_Internal_PlanSouthEast_Pos;
					break;
				case LoadCaseType.Tornado_Primary_PlanSouthEast_ExtNeg_IntNeg:
					yield return LoadCaseComponent.Tornado_Primary_PlanSouthEast_Neg;
					yield return LoadCaseComponent.Tornado_Internal_PlanSouthEast_Neg;
					break;
				case LoadCaseType.Tornado_Primary_PlanSouthWest_ExtPos_IntPos:
					yield return LoadCaseComponent.Tornado_Primary_PlanSouthWest_Pos;
					yield return LoadCaseComponent.Tornado_Internal_PlanSouthWest_Pos;
					break;
				case LoadCaseType.Tornado_Primary_PlanSouthWest_ExtPos_IntNeg:
					yield return LoadCaseComponent.Tornado_Primary_PlanSouthWest_Pos;
					yield return LoadCaseComponent.Tornado_Internal_PlanSouthWest_Neg;
					break;
				case LoadCaseType.Tornado_Primary_PlanSouthWest_ExtNeg_IntPos:
					yield return LoadCaseComponent.Tornado_Primary_PlanSouthWest_Neg;
					yield return LoadCaseComponent.Tornado_Internal_PlanSouthWest_Pos;
					break;
				case LoadCaseType.Tornado_Primary_PlanSouthWest_ExtNeg_IntNeg:
					yield return LoadCaseComponent.Tornado_Primary_PlanSouthWest_Neg;
					yield return LoadCaseComponent.Tornado_Internal_PlanSouthWest_Neg;
					break;
				case LoadCaseType.Tornado_Primary_PlanNorthWest_ExtPos_IntPos:
					yield return LoadCaseComponent.Tornado_Primary_PlanNorthWest_Pos;
					yield return LoadCaseComponent.Tornado_Internal_PlanNorthWest_Pos;
					break;
				case LoadCaseType.Tornado_Primary_PlanNorthWest_ExtPos_IntNeg:
					yield return LoadCaseComponent.Tornado_Primary_PlanNorthWest_Pos;
					yield return LoadCaseComponent.Tornado_Internal_PlanNorthWest_Neg;
					break;
				case LoadCaseType.Tornado_Primary_PlanNorthWest_ExtNeg_IntPos:
					yield return LoadCaseComponent.Tornado_Primary_PlanNorthWest_Neg;
					yield return LoadCaseComponent.Tornado_Internal_PlanNorthWest_Pos;
					break;
				case LoadCaseType.Tornado_Primary_PlanNorthWest_ExtNeg_IntNeg:
					yield return LoadCaseComponent.Tornado_Primary_PlanNorthWest_Neg;
					yield return LoadCaseComponent.Tornado_Internal_PlanNorthWest_Neg;
					break;
				// The tornado envelope cases mirror the wind ones. The internal part is always
				// Tornado_Internal_PlanNorth, with the sign taken from the suffix.
				case LoadCaseType.Tornado_Secondary_Envelope_ExtPos_IntPos:
					yield return LoadCaseComponent.Tornado_Secondary_Envelope_Pos;
					yield return LoadCaseComponent.Tornado_Internal_PlanNorth_Pos;
					break;
				case LoadCaseType.Tornado_Secondary_Envelope_ExtPos_IntNeg:
					yield return LoadCaseComponent.Tornado_Secondary_Envelope_Pos;
					yield return LoadCaseComponent.Tornado_Internal_PlanNorth_Neg;
					break;
				case LoadCaseType.Tornado_Secondary_Envelope_ExtNeg_IntPos:
					yield return LoadCaseComponent.Tornado_Secondary_Envelope_Neg;
					yield return LoadCaseComponent.Tornado_Internal_PlanNorth_Pos;
					break;
				case LoadCaseType.Tornado_Secondary_Envelope_ExtNeg_IntNeg:
					yield return LoadCaseComponent.Tornado_Secondary_Envelope_Neg;
					yield return LoadCaseComponent.Tornado_Internal_PlanNorth_Neg;
					break;
				// The tornado LT envelope cases also always take the PlanNorth internal component.
				case LoadCaseType.Tornado_Secondary_LT_Envelope_ExtPos_IntPos:
					yield return LoadCaseComponent.Tornado_Secondary_LT_Envelope_Pos;
					yield return LoadCaseComponent.Tornado_Internal_PlanNorth_Pos;
					break;
				case LoadCaseType.Tornado_Secondary_LT_Envelope_ExtPos_IntNeg:
					yield return LoadCaseComponent.Tornado_Secondary_LT_Envelope_Pos;
					yield return LoadCaseComponent.Tornado_Internal_PlanNorth_Neg;
					break;
				case LoadCaseType.Tornado_Secondary_LT_Envelope_ExtNeg_IntPos:
					yield return LoadCaseComponent.Tornado_Secondary_LT_Envelope_Neg;
					yield return LoadCaseComponent.Tornado_Internal_PlanNorth_Pos;
					break;
				case LoadCaseType.Tornado_Secondary_LT_Envelope_ExtNeg_IntNeg:
					yield return LoadCaseComponent.Tornado_Secondary_LT_Envelope_Neg;
					yield return LoadCaseComponent.Tornado_Internal_PlanNorth_Neg;
					break;
				// Any LoadCaseType without a case lands here. That includes values cast from
				// out-of-range integers, and any new member that is not added above.
				// UsesPatternLoading enumerates this method, so it throws in the same way.
				default:
					throw new Exception("Unhandled case in switch statement! Have you added a new load case type?");
			}
		}

		/// <summary>
		/// Gets the <see cref="LoadCaseComponent"/> of the specified <paramref name="windDirection"/>.
		/// </summary>
		/// <param name="windDirection">The <see cref="Direction"/> whose <see cref="LoadCaseComponent"/> is going to be retrieved.</param>
		/// <param name="isTornado">Whether the tornado component rather than the wind component is retrieved.</param>
		/// <returns>The <see cref="LoadCaseComponent"/>s of the specified <paramref name="windDirection"/>.</returns>
		/// <exception cref="System.Exception">Unhandled case in switch statement! Have you added a new wind direction?</exception>
		public static LoadCaseComponent GetPositiveExternalLoadCaseComponentType(Direction windDirection, bool isTornado = false)
		{
			// isTornado defaults to false, so callers that omit it get wind components. An
			// unhandled direction throws from the selected helper.
			if (!isTornado)
			{
				return GetPositiveExternalWindLoadCaseComponentType(windDirection);
			}
			return GetPositiveExternalTornadoLoadCaseComponentType(windDirection);
		}
		/// <summary>
		/// Gets the <see cref="LoadCaseComponent"/> of the specified <paramref name="windDirection"/>.
		/// </summary>
		/// <param name="windDirection">The <see cref="Direction"/> whose <see cref="LoadCaseComponent"/> is going to be retrieved.</param>
		/// <returns>The <see cref="LoadCaseComponent"/>s of the specified <paramref name="windDirection"/>.</returns>
		/// <exception cref="System.Exception">Unhandled case in switch statement! Have you added a new wind direction?</exception>
		public static LoadCaseComponent GetPositiveExternalWindLoadCaseComponentType(Direction windDirection)
		{
			// Only the eight compass directions are mapped. Any other Direction value throws, and
			// so does a value cast from an integer.
			switch (windDirection)
			{
				case Direction.East:
					return LoadCaseComponent.Wind_Primary_PlanEast_Pos;
				case Direction.North:
					return LoadCaseComponent.Wind_Primary_PlanNorth_Pos;
				case Direction.NorthEast:
					return LoadCaseComponent.Wind_Primary_PlanNorthEast_Pos;
				case Direction.NorthWest:
					return LoadCaseComponent.Wind_Primary_PlanNorthWest_Pos;
				case Direction.South:
					return LoadCaseComponent.Wind_Primary_PlanSouth_Pos;
				case Direction.SouthEast:
					return LoadCaseComponent.Wind_Primary_PlanSouthEast_Pos;
				case Direction.SouthWest:
					return LoadCaseComponent.Wind_Primary_PlanSouthWest_Pos;
				case Direction.West:
					return LoadCaseComponent.Wind_Primary_PlanWest_Pos;
				default:
					throw new Exception("Unhandled case in switch statement! Have you added a new wind direction?");
			}
		}

		/// <summary>
		/// Gets the <see cref="LoadCaseComponent"/> of the specified <paramref name="windDirection"/>.
		/// </summary>
		/// <param name="windDirection">The <see cref="Direction"/> whose <see cref="LoadCaseComponent"/> is going to be retrieved.</param>
		/// <returns>The <see cref="LoadCaseComponent"/>s of the specified <paramref name="windDirection"/>.</returns>
		/// <exception cref="System.Exception">Unhandled case in switch statement! Have you added a new wind direction?</exception>
		public static LoadCaseComponent GetPositiveExternalTornadoLoadCaseComponentType(Direction windDirection)
		{
			// The eight directions map to the positive external tornado components. Any other
			// value throws.
			switch (windDirection)
			{
				case Direction.East:
					return LoadCaseComponent.Tornado_Primary_PlanEast_Pos;
				case Direction.North:
					return LoadCaseComponent.Tornado_Primary_PlanNorth_Pos;
				case Direction.NorthEast:
					return LoadCaseComponent.Tornado_Primary_PlanNorthEast_Pos;
				case Direction.NorthWest:
					return LoadCaseComponent.Tornado_Primary_PlanNorthWest_Pos;
				case Direction.South:
					return LoadCaseComponent.Tornado_Primary_PlanSouth_Pos;
				case Direction.SouthEast:
					return LoadCaseComponent.Tornado_Primary_PlanSouthEast_Pos;
				case Direction.SouthWest:
					return LoadCaseComponent.Tornado_Primary_PlanSouthWest_Pos;
				case Direction.West:
					return LoadCaseComponent.Tornado_Primary_PlanWest_Pos;
				default:
					throw new Exception("Unhandled case in switch statement! Have you added a new wind direction?");
			}
		}

		/// <summary>
		/// Gets the <see cref="LoadCaseComponent"/> of the specified <paramref name="windDirection"/>.
		/// </summary>
		/// <param name="windDirection">The <see cref="Direction"/> whose <see cref="LoadCaseComponent"/> is going to be retrieved.</param>
		/// <param name="isTornado">Whether the tornado component rather than the wind component is retrieved.</param>
		/// <returns>The <see cref="LoadCaseComponent"/>s of the specified <paramref name="windDirection"/>.</returns>
		/// <exception cref="System.Exception">Unhandled case in switch statement! Have you added a new wind direction?</exception>
		public static LoadCaseComponent GetNegativeExternalLoadCaseComponentType(Direction windDirection, bool isTornado = false)
		{
			// isTornado defaults to false, which selects the wind mapping.
			if (!isTornado)
			{
				return GetNegativeExternalWindLoadCaseComponentType(windDirection);
			}
			return GetNegativeExternalTornadoLoadCaseComponentType(windDirection);
		}

		/// <summary>
		/// Gets the <see cref="LoadCaseComponent"/> of the specified <paramref name="windDirection"/>.
		/// </summary>
		/// <param name="windDirection">The <see cref="Direction"/> whose <see cref="LoadCaseComponent"/> is going to be retrieved.</param>
		/// <returns>The <see cref="LoadCaseComponent"/>s of the specified <paramref name="windDirection"/>.</returns>
		/// <exception cref="System.Exception">Unhandled case in switch statement! Have you added a new wind direction?</exception>
		public static LoadCaseComponent GetNegativeExternalWindLoadCaseComponentType(Direction windDirection)
		{
			// The eight directions map to the negative external wind components. Any other value
			// throws.
			switch (windDirection)
			{
				case Direction.East:
					return LoadCaseComponent.Wind_Primary_PlanEast_Neg;
				case Direction.North:
					return LoadCaseComponent.Wind_Primary_PlanNorth_Neg;
				case Direction.NorthEast:
					return LoadCaseComponent.Wind_Primary_PlanNorthEast_Neg;
				case Direction.NorthWest:
					return LoadCaseComponent.Wind_Primary_PlanNorthWest_Neg;
				case Direction.South:
					return LoadCaseComponent.Wind_Primary_PlanSouth_Neg;
				case Direction.SouthEast:
					return LoadCaseComponent.Wind_Primary_PlanSouthEast_Neg;
				case Direction.SouthWest:
					return LoadCaseComponent.Wind_Primary_PlanSouthWest_Neg;
				case Direction.West:
					return LoadCaseComponent.Wind_Primary_PlanWest_Neg;
				default:
					throw new Exception("Unhandled case in switch statement! Have you added a new wind direction?");
			}
		}

		/// <summary>
		/// Gets the <see cref="LoadCaseComponent"/> of the specified <paramref name="windDirection"/>.
		/// </summary>
		/// <param name="windDirection">The <see cref="Direction"/> whose <see cref="LoadCaseComponent"/> is going to be retrieved.</param>
		/// <returns>The <see cref="LoadCaseComponent"/>s of the specified <paramref name="windDirection"/>.</returns>
		/// <exception cref="System.Exception">Unhandled case in switch statement! Have you added a new wind direction?</exception>
		public static LoadCaseComponent GetNegativeExternalTornadoLoadCaseComponentType(Direction windDirection)
		{
			// The eight directions map to the negative external tornado components. Any other
			// value throws.
			switch (windDirection)
			{
				case Direction.East:
					return LoadCaseComponent.Tornado_Primary_PlanEast_Neg;
				case Direction.North:
					return LoadCaseComponent.Tornado_Primary_PlanNorth_Neg;
				case Direction.NorthEast:
					return LoadCaseComponent.Tornado_Primary_PlanNorthEast_Neg;
				case Direction.NorthWest:
					return LoadCaseComponent.Tornado_Primary_PlanNorthWest_Neg;
				case Direction.South:
					return LoadCaseComponent.Tornado_Primary_PlanSouth_Neg;
				case Direction.SouthEast:
					return LoadCaseComponent.Tornado_Primary_PlanSouthEast_Neg;
				case Direction.SouthWest:
					return LoadCaseComponent.Tornado_Primary_PlanSouthWest_Neg;
				case Direction.West:
					return LoadCaseComponent.Tornado_Primary_PlanWest_Neg;
				default:
					throw new Exception("Unhandled case in switch statement! Have you added a new wind direction?");
			}
		}


		/// <summary>
		/// Gets the <see cref="LoadCaseComponent"/> of the specified <paramref name="windDirection"/>.
		/// </summary>
		/// <param name="windDirection">The <see cref="Direction"/> whose <see cref="LoadCaseComponent"/> is going to be retrieved.</param>
		/// <param name="isTornado">Whether the tornado component rather than the wind component is retrieved.</param>
		/// <returns>The <see cref="LoadCaseComponent"/>s of the specified <paramref name="windDirection"/>.</returns>
		/// <exception cref="System.Exception">Unhandled case in switch statement! Have you added a new wind direction?</exception>
		public static LoadCaseComponent GetPositiveInternalLoadCaseComponentType(Direction windDirection, bool isTornado = false)
		{
			// isTornado defaults to false, which selects the internal wind mapping.
			if (!isTornado)
			{
				return GetPositiveInternalWindLoadCaseComponentType(windDirection);
			}
			return GetPositiveInternalTornadoLoadCaseComponentType(windDirection);
		}

		/// <summary>
		/// Gets the <see cref="LoadCaseComponent"/> of the specified <paramref name="windDirection"/>.
		/// </summary>
		/// <param name="windDirection">The <see cref="Direction"/> whose <see cref="LoadCaseComponent"/> is going to be retrieved.</param>
		/// <returns>The <see cref="LoadCaseComponent"/>s of the specified <paramref name="windDirection"/>.</returns>
		/// <exception cref="System.Exception">Unhandled case in switch statement! Have you added a new wind direction?</exception>
		public static LoadCaseComponent GetPositiveInternalWindLoadCaseComponentType(Direction windDirection)
		{
			// The eight directions map to the positive internal wind components. These are the
			// same components that the matching primary IntPos cases yield in
			// GetLoadCaseComponentTypes.
			switch (windDirection)
			{
				case Direction.East:
					return LoadCaseComponent.Wind_Internal_PlanEast_Pos;
				case Direction.North:
					return LoadCaseComponent.Wind_Internal_PlanNorth_Pos;
				case Direction.NorthEast:
					return LoadCaseComponent.Wind_Internal_PlanNorthEast_Pos;
				case Direction.NorthWest:
					return LoadCaseComponent.Wind_Internal_PlanNorthWest_Pos;
				case Direction.South:
					return LoadCaseComponent.Wind_Internal_PlanSouth_Pos;
				case Direction.SouthEast:
					return LoadCaseComponent.Wind_Internal_PlanSouthEast_Pos;
				case Direction.SouthWest:
					return LoadCaseComponent.Wind_Internal_PlanSouthWest_Pos;
				case Direction.West:
					return LoadCaseComponent.Wind_Internal_PlanWest_Pos;
				default:
					throw new Exception("Unhandled case in switch statement! Have you added a new wind direction?");
			}
		}

		/// <summary>
		/// Gets the <see cref="LoadCaseComponent"/> of the specified <paramref name="windDirection"/>.
		/// </summary>
		/// <param name="windDirection">The <see cref="Direction"/> whose <see cref="LoadCaseComponent"/> is going to be retrieved.</param>
		/// <returns>The <see cref="LoadCaseComponent"/>s of the specified <paramref name="windDirection"/>.</returns>
		/// <exception cref="System.Exception">Unhandled case in switch statement! Have you added a new wind direction?</exception>
		public static LoadCaseComponent GetPositiveInternalTornadoLoadCaseComponentType(Direction windDirection)
		{
			// The eight directions map to the positive internal tornado components. Any other
			// value throws.
			switch (windDirection)
			{
				case Direction.East:
					return LoadCaseComponent.Tornado_Internal_PlanEast_Pos;
				case Direction.North:
					return LoadCaseComponent.Tornado_Internal_PlanNorth_Pos;
				case Direction.NorthEast:
					return LoadCaseComponent.Tornado_Internal_PlanNorthEast_Pos;
				case Direction.NorthWest:
					return LoadCaseComponent.Tornado_Internal_PlanNorthWest_Pos;
				case Direction.South:
					return LoadCaseComponent.Tornado_Internal_PlanSouth_Pos;
				case Direction.SouthEast:
					return LoadCaseComponent.Tornado_Internal_PlanSouthEast_Pos;
				case Direction.SouthWest:
					return LoadCaseComponent.Tornado_Internal_PlanSouthWest_Pos;
				case Direction.West:
					return LoadCaseComponent.Tornado_Internal_PlanWest_Pos;
				default:
					throw new Exception("Unhandled case in switch statement! Have you added a new wind direction?");
			}
		}

		/// <summary>
		/// Gets the <see cref="LoadCaseComponent"/> of the specified <paramref name="windDirection"/>.
		/// </summary>
		/// <param name="windDirection">The <see cref="Direction"/> whose <see cref="LoadCaseComponent"/> is going to be retrieved.</param>
		/// <param name="isTornado">Whether the tornado component rather than the wind component is retrieved.</param>
		/// <returns>The <see cref="LoadCaseComponent"/>s of the specified <paramref name="windDirection"/>.</returns>
		/// <exception cref="System.Exception">Unhandled case in switch statement! Have you added a new wind direction?</exception>
		public static LoadCaseComponent GetNegativeInternalLoadCaseComponentType(Direction windDirection, bool isTornado = false)
		{
			// isTornado defaults to false, which selects the internal wind mapping.
			if (!isTornado)
			{
				return GetNegativeInternalWindLoadCaseComponentType(windDirection);
			}
			return GetNegativeInternalTornadoLoadCaseComponentType(windDirection);
		}

		/// <summary>
		/// Gets the <see cref="LoadCaseComponent"/> of the specified <paramref name="windDirection"/>.
		/// </summary>
		/// <param name="windDirection">The <see cref="Direction"/> whose <see cref="LoadCaseComponent"/> is going to be retrieved.</param>
		/// <returns>The <see cref="LoadCaseComponent"/>s of the specified <paramref name="windDirection"/>.</returns>
		/// <exception cref="System.Exception">Unhandled case in switch statement! Have you added a new wind direction?</exception>
		public static LoadCaseComponent GetNegativeInternalWindLoadCaseComponentType(Direction windDirection)
		{
			// The eight directions map to the negative internal wind components. Any other value
			// throws.
			switch (windDirection)
			{
				case Direction.East:
					return LoadCaseComponent.Wind_Internal_PlanEast_Neg;
				case Direction.North:
					return LoadCaseComponent.Wind_Internal_PlanNorth_Neg;
				case Direction.NorthEast:
					return LoadCaseComponent.Wind_Internal_PlanNorthEast_Neg;
				case Direction.NorthWest:
					return LoadCaseComponent.Wind_Internal_PlanNorthWest_Neg;
				case Direction.South:
					return LoadCaseComponent.Wind_Internal_PlanSouth_Neg;
				case Direction.SouthEast:
					return LoadCaseComponent.Wind_Internal_PlanSouthEast_Neg;
				case Direction.SouthWest:
					return LoadCaseComponent.Wind_Internal_PlanSouthWest_Neg;
				case Direction.West:
					return LoadCaseComponent.Wind_Internal_PlanWest_Neg;
				default:
					throw new Exception("Unhandled case in switch statement! Have you added a new wind direction?");
			}
		}

		/// <summary>
		/// Gets the <see cref="LoadCaseComponent"/> of the specified <paramref name="windDirection"/>.
		/// </summary>
		/// <param name="windDirection">The <see cref="Direction"/> whose <see cref="LoadCaseComponent"/> is going to be retrieved.</param>
		/// <returns>The <see cref="LoadCaseComponent"/>s of the specified <paramref name="windDirection"/>.</returns>
		/// <exception cref="System.Exception">Unhandled case in switch statement! Have you added a new wind direction?</exception>
		public static LoadCaseComponent GetNegativeInternalTornadoLoadCaseComponentType(Direction windDirection)
		{
			// The eight directions map to the negative internal tornado components. Any other
			// value throws.
			switch (windDirection)
			{
				case Direction.East:
					return LoadCaseComponent.Tornado_Internal_PlanEast_Neg;
				case Direction.North:
					return LoadCaseComponent.Tornado_Internal_PlanNorth_Neg;
				case Direction.NorthEast:
					return LoadCaseComponent.Tornado_Internal_PlanNorthEast_Neg;
				case Direction.NorthWest:
					return LoadCaseComponent.Tornado_Internal_PlanNorthWest_Neg;
				case Direction.South:
					return LoadCaseComponent.Tornado_Internal_PlanSouth_Neg;
				case Direction.SouthEast:
					return LoadCaseComponent.Tornado_Internal_PlanSouthEast_Neg;
				case Direction.SouthWest:
					return LoadCaseComponent.Tornado_Internal_PlanSouthWest_Neg;
				case Direction.West:
					return LoadCaseComponent.Tornado_Internal_PlanWest_Neg;
				default:
					throw new Exception("Unhandled case in switch statement! Have you added a new wind direction?");
			}
		}

		#endregion
	}
}
