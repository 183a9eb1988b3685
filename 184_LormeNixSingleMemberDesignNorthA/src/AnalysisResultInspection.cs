/*
 * Finds the governing shear, moment and deflection of a member from piecewise polynomial diagrams,
 * scanning one equation segment at a time. The shear and deflection scans walk sorted supports
 * alongside the segments; when a segment runs past the current span, they advance the support
 * index and rerun that segment through i--. Shear first gathers factored concentrated loads, keyed
 * by rounded position, and the factored distributed loads off the top chord, then adds extra
 * support-zone sums near each support. Single-segment extremes come from FindLocalMaximum: a
 * closed form up to quadratic order, Newton iteration above that. Deflection keeps the worst
 * cantilever and interior cases under two comparisons, and CalculateLongestDiagramTransition
 * measures the longest gap between zero crossings.
 */
using System;
using System.Collections.Generic;
using LormeNix.LoadingDefinitions;
using LormeNix.Utilities;
using LormeNix.Foundation.Utilities;
using LormeNix.Support;
using LormeNix.Foundation.Units;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
	/// <summary>
	/// Support positions are divided by cosSlope to match diagram positions measured along the
	/// member, and each reported location is multiplied by cosSlope before return.
	/// </summary>
	public static class AnalysisResultInspection
	{
		/// <summary>
		/// Keys are rounded both when inserted in ConcLoadLocations and when looked up in
		/// DetermineMaximumShear, so float positions from different calculations still land on the
		/// same dictionary key.
		/// </summary>
		readonly private static int loadPairRoundTo = 3; // Round anything before calculating... the kind of inputs we use have 3 decimal places anyway so 3 places will be enough.

		/// <summary>
		/// Returns the largest absolute shear within each span's check range, from one support face
		/// plus supportOffset to the next face minus supportOffset, with the location multiplied by
		/// cosSlope. With applySupportZoneReductions, it also tracks zone D (previous support end
		/// to check start) and zone E (check end to next support start), and lets their sums
		/// compete with the span maximum. lcfactors is indexed by the LoadCase integer value, so it
		/// must cover every case LoadCaseMap can return. With no supports, the whole segment from
		/// startMemberSeg to endMemberSeg is one span.
		/// </summary>
		static public float DetermineMaximumShear(Diagram<Polynomial> shearDiagram, List<ISupport> sortedSupports, float supportOffset, float cosSlope, bool applySupportZoneReductions, float startMemberSeg, float endMemberSeg, ILoadingContainer loads, float[] lcfactors, out float location)
		//***************************************************************
		//***		                               DetermineMaximumShear
		//***************************************************************
		{
			Dictionary<float, LoadPair> Locations;
			// Both collections are built once and reused for every span in the loop below.
			ConcLoadLocations(loads, lcfactors, out Locations);

			List<IDistributedLoad> distributedSideLoads;
			FindLinearSideLoads(loads, lcfactors, out distributedSideLoads);

			location = 0;
			float max = 0;
			// supportStart and supportEnd bound the current check range; endPreviousSupport and
			// startSupport are the faces of the supports on either side of it. The member start
			// acts as the first left face.
			float supportStart = (startMemberSeg + supportOffset) / cosSlope;
			float supportEnd = sortedSupports.Count > 0 ? (sortedSupports[0].Start(LengthMeasurementUnit.Feet) - supportOffset) / cosSlope : (endMemberSeg - supportOffset) / cosSlope;
			int currentSupport = 0;
			float endPreviousSupport = startMemberSeg / cosSlope;
			float startSupport = sortedSupports.Count > 0 ? sortedSupports[0].Start(LengthMeasurementUnit.Feet) / cosSlope : endMemberSeg / cosSlope;

			// Running zone D and zone E shear for the current span, reset after each span is
			// scored.
			float sumOfShearInD = 0;
			float sumOfShearInE = 0;


			for (int i = 0; i < shearDiagram.NumberOfEquations; i++)
			{
				float equationStart = shearDiagram.GetEquationStartLocation(i);
				float equationEnd = shearDiagram.GetEquationEndLocation(i);

				// The previous support ends at or past the next one's start, within tolerance, so
				// the span is empty: move to the next support, or stop if none remain or the next
				// start is not before the member end.
				if (endPreviousSupport > (startSupport - LoadingDefinitions.FragmentUtility.ToleranceDistance_Feet))
				{
					if (currentSupport < sortedSupports.Count && startSupport < endMemberSeg)
					{
						supportStart = (sortedSupports[currentSupport].End(LengthMeasurementUnit.Feet) + supportOffset) / cosSlope;
						endPreviousSupport = sortedSupports[currentSupport].End(LengthMeasurementUnit.Feet) / cosSlope;

						currentSupport++;
						supportEnd = currentSupport < sortedSupports.Count ? (sortedSupports[currentSupport].Start(LengthMeasurementUnit.Feet) - supportOffset) / cosSlope : (endMemberSeg - supportOffset) / cosSlope;
						startSupport = currentSupport < sortedSupports.Count ? sortedSupports[currentSupport].Start(LengthMeasurementUnit.Feet) / cosSlope : endMemberSeg / cosSlope;

						// Reruns the same equation against the new span bounds, because the for
						// loop will increment i again.
						i--;
					}
					else
						break;

				}
				else
				{

					// Zone sums are built piece by piece as equations pass: the diagram value at
					// each check-range edge, distributed side load inside the zone, and scaled
					// jumps from concentrated loads that fall inside zone D or zone E.
					if (applySupportZoneReductions)
					{
						if (supportStart >= equationStart && supportStart < equationEnd)
						{
							sumOfShearInD += shearDiagram.GetEquation(i).Y(supportStart);
							// Adds the area of the distributed side loads between the support face
							// and the check start.
							sumOfShearInD += ShearInZoneD(distributedSideLoads, endPreviousSupport, supportStart);
						}

						if (supportEnd > equationStart && supportEnd <= equationEnd)
						{
							sumOfShearInE += shearDiagram.GetEquation(i).Y(supportEnd);
							// Zone E runs from the check end to the next support face, so its side
							// load is taken off rather than added.
							sumOfShearInE -= ShearInZoneD(distributedSideLoads, supportEnd, startSupport);
						}

						// A jump at a shared equation boundary inside zone D comes from a
						// concentrated load there. The top-chord share is scaled by distance from
						// the support face over supportOffset; the rest counts in full.
						if (equationEnd < supportStart && equationEnd > endPreviousSupport && i < shearDiagram.NumberOfEquations - 1 && equationEnd == shearDiagram.GetEquationStartLocation(i + 1))
						{
							float jump = shearDiagram.GetEquation(i).Y(equationEnd) - shearDiagram.GetEquation(i + 1).Y(equationEnd);
							LoadPair lp;
							if (Locations.TryGetValue((float)Math.Round(equationEnd, loadPairRoundTo), out lp))
							{
								// Example: jump 100, all on the top chord, 0.25 ft from the face
								// with a 1 ft offset, adds 25. A load at the face adds 0.
								sumOfShearInD += jump * lp.TopFrac() * ((equationEnd - endPreviousSupport) / supportOffset);
								sumOfShearInD += jump * lp.OtherFrac();
							}
							else
							{
								sumOfShearInD += jump * ((equationEnd - endPreviousSupport) / supportOffset);
							}
						}
					}


					// Equations wholly before the check range add only to zone D above.
					if (equationEnd < supportStart)
						continue;

					// Clips the equation to the check range so that only points inside it can set
					// the span maximum.
					if (equationStart < supportEnd)
					{
						float uncorrectedLocation;

						float start = equationStart < supportStart ? supportStart : equationStart;
						float end = equationEnd > supportEnd ? supportEnd : equationEnd;
						float E = FindAbsoluteMaximum(shearDiagram.GetEquation(i), start, end, out uncorrectedLocation);
						if (E > max)
						{
							max = E;
							location = uncorrectedLocation;
						}
					}

					// The equation reaches past the next support face, so this span is complete:
					// score the zone sums, clear them, then move to the next span.
					if (equationEnd > startSupport)
					{
						if (applySupportZoneReductions)
						{
							float ShearInSupportZoneD = Math.Abs(sumOfShearInD);
							float ShearInSupportZoneE = Math.Abs(sumOfShearInE);

							if (ShearInSupportZoneD > max)
							{
								max = ShearInSupportZoneD;
								location = supportStart;
							}

							if (ShearInSupportZoneE > max)
							{
								max = ShearInSupportZoneE;
								location = supportEnd;
							}

							// Zone sums must start from zero for the next span, or one support's
							// loads would carry into the next.
							sumOfShearInD = 0;
							sumOfShearInE = 0;
						}

						if (currentSupport < sortedSupports.Count && startSupport < endMemberSeg)
						{
							supportStart = (sortedSupports[currentSupport].End(LengthMeasurementUnit.Feet) + supportOffset) / cosSlope;
							endPreviousSupport = sortedSupports[currentSupport].End(LengthMeasurementUnit.Feet) / cosSlope;
							currentSupport++;
							supportEnd = currentSupport < sortedSupports.Count ? (sortedSupports[currentSupport].Start(LengthMeasurementUnit.Feet) - supportOffset) / cosSlope : (endMemberSeg - supportOffset) / cosSlope;
							startSupport = currentSupport < sortedSupports.Count ? sortedSupports[currentSupport].Start(LengthMeasurementUnit.Feet) / cosSlope : endMemberSeg / cosSlope;

							i--; //repeat process for new support values
							continue;
						}
						// No supports remain, or the next start is at the member end, so later
						// equations are not checked.
						break;
					}

					if (applySupportZoneReductions)
					{
						// Mirror of the zone D jump for zone E. The difference is taken in the
						// other order, and the scale grows toward the check end: a load at the
						// next support face adds 0, and one at supportEnd adds in full.
						if (equationEnd >= supportEnd && i < shearDiagram.NumberOfEquations - 1 && equationEnd == shearDiagram.GetEquationStartLocation(i + 1))
						{
							float jump = shearDiagram.GetEquation(i + 1).Y(equationEnd) - shearDiagram.GetEquation(i).Y(equationEnd);
							LoadPair lp;
							if (Locations.TryGetValue((float)Math.Round(equationEnd, loadPairRoundTo), out lp))
							{
								sumOfShearInE += jump * lp.TopFrac() * (startSupport - equationEnd) / supportOffset;
								sumOfShearInE += jump * lp.OtherFrac();
							}
							else
							{
								sumOfShearInE += jump * ((startSupport - equationEnd) / supportOffset);
							}
						}
					}

				}
			};


			// Scan positions are along the slope; this converts the result back with cosSlope,
			// matching the input support positions.
			location = location * cosSlope;

			return max;
		}


		/// <summary>
		/// Groups the many load-type variants into the LoadCase used to index the factor array.
		/// Every gravity variant maps to Gravity, every uplift variant to Uplift, and X-direction
		/// lateral, wind and quake types to LateralWithoutZ.
		/// </summary>
		static private LoadCase LoadCaseMap(LoadType lt)
		{
			switch (lt)
			{
				case LoadType.GravityBearingPointLoad:
				case LoadType.GravityBearingPointLoad_200S162t68:
				case LoadType.GravityBearingPointLoad_200S137_54:
				case LoadType.GravityBearingPointLoad_250S162t68:
				case LoadType.GravityBearingPointLoad_250S137_54:
				case LoadType.GravityBearingPointLoad_250S137_97:
				case LoadType.GravityBearingPointLoad_250SP162t68:
				case LoadType.GravityBearingPointLoad_250SP137_54:
				case LoadType.GravityRigidBodyMoment:
				case LoadType.GravityRigidBodyMoment_200S162t68:
				case LoadType.GravityRigidBodyMoment_200S137_54:
				case LoadType.GravityRigidBodyMoment_250S162t68:
				case LoadType.GravityRigidBodyMoment_250S137_54:
				case LoadType.GravityRigidBodyMoment_250S137_97:
				case LoadType.GravityRigidBodyMoment_250SP162t68:
				case LoadType.GravityRigidBodyMoment_250SP137_54:
				case LoadType.GravityPointLoadLoadPath:
				case LoadType.GravityPointLoadLoadPath_200S162t68:
				case LoadType.GravityPointLoadLoadPath_200S137_54:
				case LoadType.GravityPointLoadLoadPath_250S162t68:
				case LoadType.GravityPointLoadLoadPath_250S137_54:
				case LoadType.GravityPointLoadLoadPath_250S137_97:
					return LoadCase.Gravity;
				case LoadType.UpliftPointLoad:
				case LoadType.UpliftPointLoad_200S162t68:
				case LoadType.UpliftPointLoad_200S137_54:
				case LoadType.UpliftPointLoad_250S162t68:
				case LoadType.UpliftPointLoad_250S137_54:
				case LoadType.UpliftPointLoad_250S137_97:
				case LoadType.UpliftPointLoad_250SP162t68:
				case LoadType.UpliftPointLoad_250SP137_54:
				case LoadType.UpliftRigidBodyMoment:
				case LoadType.UpliftRigidBodyMoment_200S162t68:
				case LoadType.UpliftRigidBodyMoment_200S137_54:
				case LoadType.UpliftRigidBodyMoment_250S162t68:
				case LoadType.UpliftRigidBodyMoment_250S137_54:
				case LoadType.UpliftRigidBodyMoment_250S137_97:
				case LoadType.UpliftRigidBodyMoment_250SP162t68:
				case LoadType.UpliftRigidBodyMoment_250SP137_54:
				case LoadType.UpliftPointLoadLoadPath:
				case LoadType.UpliftPointLoadLoadPath_200S162t68:
				case LoadType.UpliftPointLoadLoadPath_200S137_54:
				case LoadType.UpliftPointLoadLoadPath_250S162t68:
				case LoadType.UpliftPointLoadLoadPath_250S137_54:
				case LoadType.UpliftPointLoadLoadPath_250S137_97:
				case LoadType.UpliftPointLoadLoadPath_250SP162t68:
				case LoadType.UpliftPointLoadLoadPath_250SP137_54:
					return LoadCase.Uplift;
				case LoadType.LateralPointLoadX:
				case LoadType.LateralRigidBodyMomentX:
				case LoadType.WindPointLoadX:
				case LoadType.WindRigidBodyMomentX:
				case LoadType.QuakePointLoadX:
				case LoadType.QuakeRigidBodyMomentX:
					return LoadCase.LateralWithoutZ;
				case LoadType.LateralPointLoadY:
					return LoadCase.Lateral;
				case LoadType.BlockShear:
					return LoadCase.Connection;
				case LoadType.None:
					return LoadCase.None;
				// Any type not listed, including distributed-only types, falls to None and so
				// reads the None factor slot.
				default:
					return LoadCase.None;
			}
		}

		/// <summary>
		/// Splits the concentrated load at one position into a top-chord part and an "other" part,
		/// so a jump in the shear diagram can be divided between them.
		/// </summary>
		class LoadPair
		{
			float _other;
			float _top;

			public LoadPair(float other, float top)
			{
				_other = other;
				_top = top;
			}

			public void AddToOther(float v) { _other += v; }
			public void AddToTop(float v) { _top += v; }

			public float Total() { return _other + _top; }
			/// <summary>
			/// Each fraction is that part's share of the combined load at the position; the two
			/// fractions sum to 1.
			/// </summary>
			public float OtherFrac() { return _other / (_other + _top); }
			public float TopFrac() { return _top / (_other + _top); }
		}

		/// <summary>
		/// Builds a map from each rounded position to the factored concentrated load there, in
		/// pounds and with the sign reversed. Several loads at one rounded position are summed into
		/// one LoadPair.
		/// </summary>
		static void ConcLoadLocations(ILoadingContainer loads, float[] factors, out Dictionary<float, LoadPair> loadPairsAtPositions)
		{
			loadPairsAtPositions = new Dictionary<float, LoadPair>();
			foreach (IConcentratedLoad con in loads.GetConcentratedLoads())
			{
				LoadCase lc = LoadCaseMap(con.LoadType);
				// Uplift loads use the gravity factor, so both point-load directions are scaled by
				// the same factor.
				if (lc == LoadCase.Uplift)
				{
					lc = LoadCase.Gravity;
				}
				// Top-chord loads go to the top part of the pair and every other load location to
				// the other part; the factoring is the same for both.
				if (con.LoadApplication.LoadLocation == MemberLoadLocation.OnTopChord)
				{
					float load = factors[(int)lc] * -con.Magnitude(ForceMeasurementUnit.Pounds); // Shear is checked at supports
					float loc = (float)Math.Round(con.Location(LengthMeasurementUnit.Feet), loadPairRoundTo);

					// A load with zero factored magnitude adds no entry, so a position with only
					// zero loads is missing from the map and gets the plain distance scaling in
					// DetermineMaximumShear.
					if (load != 0.0f)
					{
						LoadPair lp;
						if (loadPairsAtPositions.TryGetValue(loc, out lp))
						{
							loadPairsAtPositions[loc].AddToTop(load);
						}
						else
						{
							loadPairsAtPositions.Add(loc, new LoadPair(0.0f, load));
						}
					}
				}
				else
				{
					float load = factors[(int)lc] * -con.Magnitude(ForceMeasurementUnit.Pounds); // Shear is checked at supports
					float loc = (float)Math.Round(con.Location(LengthMeasurementUnit.Feet), loadPairRoundTo);
					if (load != 0.0f)
					{
						LoadPair lp;
						if (loadPairsAtPositions.TryGetValue(loc, out lp))
						{
							loadPairsAtPositions[loc].AddToOther(load);
						}
						else
						{
							loadPairsAtPositions.Add(loc, new LoadPair(load, 0.0f));
						}
					}
				}
			}
		}

		/// <summary>
		/// Collects the distributed loads that are not on the top chord and whose load case has a
		/// nonzero factor. Uplift again uses the gravity factor. The loads are stored unfactored;
		/// ShearInZoneD reads their magnitudes directly.
		/// </summary>
		static void FindLinearSideLoads(ILoadingContainer loads, float[] factors, out List<IDistributedLoad> linearSideLoads)
		{
			linearSideLoads = new List<IDistributedLoad>();
			foreach (IDistributedLoad dist in loads.GetDistributedLoads())
			{
				if (dist.LoadApplication.LoadLocation != MemberLoadLocation.OnTopChord) // All linear loads are checked at supports
				{

					LoadCase lc = LoadCaseMap(dist.LoadType);
					if (lc == LoadCase.Uplift)
					{
						lc = LoadCase.Gravity;
					}
					// A zero factor means the load plays no part in this combination, so it is
					// left out of the zone sums.
					if (factors[(int)lc] != 0)
					{
						linearSideLoads.Add(dist); // these need special handling because there may not actually be a diagram transition where they happen, so they wouldn't get picked up in the special point checks
					}
				}
			}
		}

		/// <summary>
		/// Sums the area of each side load inside the interval from ds to de, with magnitudes
		/// negated and in pounds per foot. Each load is clipped to the interval and treated as
		/// linear between its end magnitudes.
		/// </summary>
		static float ShearInZoneD(List<IDistributedLoad> distributedSideLoads, float ds, float de)
		{
			//find distruted loads in side zone D to calculate shear at zone D
			float ret = 0;

			foreach (IDistributedLoad dist in distributedSideLoads)
			{
				float distLoadStart = dist.Start(LengthMeasurementUnit.Feet);
				float distLoadEnd = dist.End(LengthMeasurementUnit.Feet);
				float distLoadStartMag = -dist.StartMagnitude(ForceMeasurementUnit.Pounds, LengthMeasurementUnit.Feet);
				float distLoadEndMag = -dist.EndMagnitude(ForceMeasurementUnit.Pounds, LengthMeasurementUnit.Feet);

				// The overlap test is strict, so a load that only touches the interval at an end
				// point adds nothing.
				if ((distLoadStart < de) && (distLoadEnd > ds))
				{
					float zoneDLoadStart;   //magnitude of distributed load at the start of zone D
					float zoneDLoadEnd;     //magnitude of distributed load at the end of zone D
					float zoneDLoadEndLoc;
					float zoneDLoadStartLoc;

					if (distLoadStart > ds)
					{
						zoneDLoadStartLoc = distLoadStart;
						zoneDLoadStart = distLoadStartMag;

					}
					else
					{
						zoneDLoadStartLoc = ds;
						// Linear interpolation at ds. Example: a load from 0 to 4 ft going from
						// 100 to 300 gives 150 at ds = 1.
						zoneDLoadStart = distLoadStartMag + ((distLoadEndMag - distLoadStartMag) * (ds - distLoadStart) / (distLoadEnd - distLoadStart));

					}
					if (distLoadEnd < de)
					{
						zoneDLoadEnd = distLoadEndMag;
						zoneDLoadEndLoc = distLoadEnd;

					}
					else
					{
						zoneDLoadEnd = distLoadStartMag + ((distLoadEndMag - distLoadStartMag) * (de - distLoadStart) / (distLoadEnd - distLoadStart));
						zoneDLoadEndLoc = de;

					}


					// Trapezoid area. For that load on the interval 1 to 2 ft, (150 + 200) / 2 * 1
					// = 175.
					ret += (zoneDLoadStart + zoneDLoadEnd) / 2 * (zoneDLoadEndLoc - zoneDLoadStartLoc);

				}
			}



			return ret;
		}

		// location param in feet
		static public void DetermineMaximumMoment(Diagram<Polynomial> momentDiagram, IEnumerable<ISupport> passThroughLoadSupports, float cosSlope, out float min, out float minLocation, out float max, out float maxLocation)
		//***************************************************************
		//***		                                DetermineMaximumMoment
		//***************************************************************
		{
			// Passes no support filter and zero tolerance, so only the pass-through supports limit
			// which points are checked.
			DetermineMaximumMomentBasedOnSupports(momentDiagram, passThroughLoadSupports, null, 0, cosSlope, out min, out minLocation, out max, out maxLocation);
		}

		// Determines the maximum moment, skipping points that lie above the given supports (within the tolerance).
		static public void DetermineMaximumMomentBasedOnSupports(Diagram<Polynomial> momentDiagram, IEnumerable<ISupport> passThroughLoadSupports, IEnumerable<ISupport> supports, float tol, float cosSlope, out float min, out float minLocation, out float max, out float maxLocation)
		{
			// Because max and min start at zero, max is set only by a positive moment and min only
			// by a negative one; if neither is found, both locations stay 0.
			min = 0;
			max = 0;
			minLocation = 0;
			maxLocation = 0;

			for (int i = 0; i < momentDiagram.NumberOfEquations; i++)
			{
				float equationStart = momentDiagram.GetEquationStartLocation(i);
				float equationEnd = momentDiagram.GetEquationEndLocation(i);

				bool usesEquation = true;

				// Each pass-through support trims the equation's range. An equation wholly inside
				// the support is skipped, one that starts inside it starts again at the support
				// end, and one that starts before the support ends at the support start.
				if (passThroughLoadSupports != null)
				{
					foreach (var item in passThroughLoadSupports)
					{
						float start = item.Start(LengthMeasurementUnit.Feet) / cosSlope;
						float end = item.End(LengthMeasurementUnit.Feet) / cosSlope;
						if (equationStart > start) // equation start lies in the L
						{
							if (equationEnd < end) // Equation start and end lies in the L and therefore this equation is skipped
							{
								usesEquation = false;
								break;
							}
							else if (equationStart < end)
							{
								equationStart = end;
							}
						}
						else if (equationEnd > start) // equation end lies in the L
						{
							equationEnd = start;
						}
					}
				}

				if (usesEquation)
				{
					float localMin;
					float localMinLoc;
					float localMax;
					float localMaxLoc;
					FindLocalMaximum(momentDiagram.GetEquation(i), equationStart, equationEnd
						, out localMin, out localMinLoc, out localMax, out localMaxLoc);

					// The support filter is given the horizontal position (location times
					// cosSlope), because support positions are horizontal and not divided by
					// cosSlope.
					if (localMax > max && !IsMomentAboveSupport(supports, localMaxLoc * cosSlope, tol))
					{
						max = localMax;
						maxLocation = localMaxLoc;
					}
					if (localMin < min && !IsMomentAboveSupport(supports, localMinLoc * cosSlope, tol))
					{
						min = localMin;
						minLocation = localMinLoc;
					}
				}
			}

			// Both results are converted back to horizontal positions only after the scan, since
			// the comparisons use the along-slope values.
			maxLocation = maxLocation * cosSlope;
			minLocation = minLocation * cosSlope;
		}

		/// <summary>
		/// True when the location lies strictly inside a support widened by tol on each side. A
		/// null support list never excludes a point.
		/// </summary>
		private static bool IsMomentAboveSupport(IEnumerable<ISupport> supports, float location, float tol)
		{
			if (supports != null)
			{
				foreach (var item in supports)
				{
					if (location > item.Start(LengthMeasurementUnit.Feet) - tol && location < item.End(LengthMeasurementUnit.Feet) + tol)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Reports the smallest and largest values of the polynomial on the interval from start to
		/// end, with their locations. Both ends are checked, plus one stationary point strictly
		/// inside: the vertex for a quadratic, or the point reached by Newton iteration for higher
		/// orders.
		/// </summary>
		static public void FindLocalMaximum(Polynomial poly, float start, float end, out float min, out float minLocation, out float max, out float maxLocation)
		//***************************************************************
		//***		                                               FindMax
		//***************************************************************
		{
			// Size is the number of coefficients, so order 0 is a constant and returns the start
			// value as both min and max.
			int order = poly.Size - 1;

			minLocation = maxLocation = start;
			min = max = poly.Y(start);

			if (order == 0)
				return;

			// An end value is tested for the max first; only if it is not larger is it tested for
			// the min.
			float end_value = poly.Y(end);
			if (end_value > max)
			{
				maxLocation = end;
				max = end_value;
			}
			else if (end_value < min)
			{
				minLocation = end;
				min = end_value;
			}

			if (order == 1)
				return;
			else if (order == 2)
			{
				// zero out the derivative
				float r = 0.5f * (-poly.Constant(1) / poly.Constant(2));
				// The vertex of c0 + c1 x + c2 x^2 is at x = -c1 / (2 c2), and it counts only if
				// it lies strictly between the ends.
				if (r > start && r < end)
				{
					float Mr = poly.Y(r);
					if (Mr > max)
					{
						maxLocation = r;
						max = Mr;
					}
					else if (Mr < min)
					{
						minLocation = r;
						min = Mr;
					}
				}
				return;
			}

			// Use iterative newton raphson for higher order
			// https://www.geeksforgeeks.org/program-for-newton-raphson-method/ 
			// Starting with mid value of the region
			double tol = 0.0013020834f; // 1/16-inch
			float range = end - start;
			float x0 = 0.5f * (start + end);

			Polynomial fprime = poly.GetDerivative();
			Polynomial f2prime = fprime.GetDerivative();

			int count = 0;
			// Newton steps on the first derivative, starting at the midpoint. The loop stops when
			// a step is no larger than tol, when x0 moves more than one interval length outside
			// the range, or after 100 steps. A zero second derivative makes the step infinite or
			// NaN, which stops the loop with x0 out of range.
			for (float delta = float.MaxValue; Math.Abs(delta) > tol && x0 > start - range && x0 < end + range && count < 100; x0 -= delta, count++)
			{
				delta = fprime.Y(x0) / f2prime.Y(x0);
			}

			// Got it.  It should be zero, but be sure it is a max, not a min (or side loads)
			if (x0 > start && x0 < end)
			{
				// The point found may be any stationary point, so it is compared against both the
				// max and the min.
				float Mx0 = poly.Y(x0);
				if (Mx0 > max)
				{
					maxLocation = x0;
					max = Mx0;
				}
				else if (Mx0 < min)
				{
					minLocation = x0;
					min = Mx0;
				}
			}
		}

		/// <summary>
		/// Returns the absolute value of whichever extreme has the larger magnitude, with its
		/// location. Example: min -5 and max 3 gives 5 at the min location; ties go to the max.
		/// </summary>
		static private float FindAbsoluteMaximum(Polynomial poly, float start, float end, out float location)
		//***************************************************************
		//***		                              FindAbsoluteMaximum
		//***************************************************************
		{
			float tempLocMin, tempMin;
			float tempLocMax, tempMax;

			AnalysisResultInspection.FindLocalMaximum(poly, start, end, out tempMin, out tempLocMin, out tempMax, out tempLocMax);

			float absMin = Math.Abs(tempMin), absMax = Math.Abs(tempMax);

			float max;
			if (absMin > absMax)
			{
				location = tempLocMin;
				max = absMin;
			}
			else
			{
				location = tempLocMax;
				max = absMax;
			}

			return max;
		}

		/// <summary>
		/// Runs FindLocalMaximum and returns one of its two extremes, chosen by positive, with its
		/// location and its sign kept.
		/// </summary>
		static private float FindPositiveAndNegativeMaximum(Polynomial poly, float start, float end, bool positive, out float location)
		//***************************************************************
		//***		                       FindPositiveAndNegativeMaximum
		//***************************************************************
		{
			float tempLocMin, tempMin;
			float tempLocMax, tempMax;

			AnalysisResultInspection.FindLocalMaximum(poly, start, end, out tempMax, out tempLocMax, out tempMin, out tempLocMin);
			if (positive)
			{
				location = tempLocMax;
				return tempMax;
			}
			else
			{
				location = tempLocMin;
				return tempMin;
			}
		}

		/// <summary>
		/// Splits the member into spans: a leading cantilever up to the first support, interior
		/// spans between supports, and a trailing cantilever from the last support to
		/// horizontalLength. Each equation's worst deflection in a span becomes a
		/// WorstCaseDeflection, checked against the cantilever or span limit and ratio. For each
		/// kind of span, the worst cases by deflection and by ratio are returned separately; an
		/// output stays null if no segment qualified.
		/// </summary>
		static public void DetermineMaximumDeflection(Diagram<Polynomial> deflectionDiagram,
			List<ISupport> supports, float horizontalLength, float cosSlope, float cantileverLimit, float cantileverRatio,
			float spanLimit, float spanRatio,
			out WorstCaseDeflection worstCaseCantileverRatio,
			out WorstCaseDeflection worstCaseCantileverSpan,
			out WorstCaseDeflection worstCaseNonCantileverRatio,
			out WorstCaseDeflection worstCaseNonCantileverSpan,
			bool positive = false, bool usePositiveAndNegative = false)
		//***************************************************************
		//***		                       DetermineMaximumDeflection
		//***************************************************************
		{
			int currentSupport = 0;
			float supportStart = 0;
			// With no supports, the whole length counts as one cantilever span using the
			// cantilever limits.
			float supportEnd = (supports.Count > 0 ? supports[0].Start(LengthMeasurementUnit.Feet) : horizontalLength) / cosSlope;
			float span = supportEnd - supportStart;

			float limit = cantileverLimit;
			float ratio = cantileverRatio;
			bool cantilever = true;

			worstCaseCantileverRatio = null;
			worstCaseCantileverSpan = null;
			worstCaseNonCantileverRatio = null;
			worstCaseNonCantileverSpan = null;

			for (int i = 0; i < deflectionDiagram.NumberOfEquations; i++)
			{
				float equationStart = deflectionDiagram.GetEquationStartLocation(i);
				float equationEnd = deflectionDiagram.GetEquationEndLocation(i);

				// Equations that end before the current span are not examined.
				if (equationEnd < supportStart)
					continue;

				// Here we don't want to check deflection for a point load on a cantilever truss.  There seems to be an issue with the diagram showing deflection when there is a point load.
				// My guess is the jump value is used as the magnitude.
				if (equationStart < supportEnd && span > (1.0f / 12.0f))
				{
					float maxDeflectLocation;

					#region determine worst case deflection for this segment

					// Only spans longer than 1/12 ft reach this point, so very short gaps between
					// supports are never checked. The equation is clipped to the span.
					float start = equationStart < supportStart ? supportStart : equationStart;
					float end = equationEnd > supportEnd ? supportEnd : equationEnd;

					float maxDeflection;
					if (!usePositiveAndNegative)
					{
						maxDeflection = AnalysisResultInspection.FindAbsoluteMaximum(deflectionDiagram.GetEquation(i), start, end, out maxDeflectLocation);
					}
					else
					{
						maxDeflection = AnalysisResultInspection.FindPositiveAndNegativeMaximum(deflectionDiagram.GetEquation(i), start, end, positive, out maxDeflectLocation);
						//positive and negative both use absolute values, so we can just compare to zero.
						//I simply use an 'if' because it's less likely to confuse other developers (than returning an AbsoluteMax comparison or something)
						if (positive && maxDeflection > 0 || !positive && maxDeflection < 0)
							maxDeflection = 0f;
						else
							maxDeflection = Math.Abs(maxDeflection);
					}
					// The span length, not the equation length, is stored as the ratio base, so
					// every segment in a span shares one span-over-deflection base.
					WorstCaseDeflection wc = new WorstCaseDeflection(maxDeflectLocation,
						maxDeflection, limit, ratio, span);

					// Separate copies go into each tracked result, so the later cosSlope scaling
					// of one output's Location does not affect another.
					if (cantilever)
					{
						worstCaseCantileverSpan = WorstCaseDeflection.GetWorstCase(worstCaseCantileverSpan, new WorstCaseDeflection(wc), true);
						worstCaseCantileverRatio = WorstCaseDeflection.GetWorstCase(worstCaseCantileverRatio, new WorstCaseDeflection(wc), false);
					}
					else
					{
						worstCaseNonCantileverSpan = WorstCaseDeflection.GetWorstCase(worstCaseNonCantileverSpan, new WorstCaseDeflection(wc), true);
						worstCaseNonCantileverRatio = WorstCaseDeflection.GetWorstCase(worstCaseNonCantileverRatio, new WorstCaseDeflection(wc), false);
					}

					#endregion
				}

				// The equation runs past this span: the next span starts at the current support's
				// end. It is interior while another support follows, otherwise it is the trailing
				// cantilever up to horizontalLength. The loop stops once all supports are used.
				if (equationEnd > supportEnd)
				{
					if (currentSupport < supports.Count)
						supportStart = supports[currentSupport].End(LengthMeasurementUnit.Feet) / cosSlope;
					else
						break;

					currentSupport++;

					if (currentSupport < supports.Count)
					{
						supportEnd = supports[currentSupport].Start(LengthMeasurementUnit.Feet) / cosSlope;
						limit = spanLimit;
						ratio = spanRatio;
						cantilever = false;
					}
					else
					{
						supportEnd = horizontalLength / cosSlope;
						limit = cantileverLimit;
						ratio = cantileverRatio;
						cantilever = true;
					}

					span = supportEnd - supportStart;
					i--;//repeat process for new support values
				}
			}

			// Locations are converted only once each, after the scan, since the four outputs are
			// separate copies.
			if(worstCaseNonCantileverRatio != null)
				worstCaseNonCantileverRatio.Location *= cosSlope;

			if(worstCaseNonCantileverSpan != null)
				worstCaseNonCantileverSpan.Location *= cosSlope;

			if (worstCaseCantileverRatio != null)
				worstCaseCantileverRatio.Location *= cosSlope;

			if (worstCaseCantileverSpan != null)
				worstCaseCantileverSpan.Location *= cosSlope;
		}

		/// <summary>
		/// Returns the longest distance between consecutive points where the diagram reaches or
		/// crosses zero, counting the diagram start and end as such points. An empty diagram
		/// returns 0. Example: one equation 10 - 2x on 0 to 10 has a root at 5, giving gaps of 5
		/// and 5, so the result is 5.
		/// </summary>
		static public double CalculateLongestDiagramTransition(Diagram<Polynomial> diagram)
		{
			float retval = 0;
			
			int maxEq = diagram.NumberOfEquations;
			if (diagram.NumberOfEquations == 0)
				return retval;
			
			float lastTransition = diagram.GetEquationStartLocation(0);
			float lastValueAtTransition = 0;
			for (int i = 0; i < diagram.NumberOfEquations; i++)
			{
				float start = diagram.GetEquationStartLocation(i);
				float end = diagram.GetEquationEndLocation(i);
				Polynomial poly = diagram.GetEquation(i);
				
				float diagramStart = poly.Y(start);
				float diagramEnd = poly.Y(end);
				
				// A sign change or zero across an equation boundary counts as a transition at that
				// boundary. On the first equation the previous value is 0, but lastTransition
				// equals start, so nothing is recorded.
				if ((diagramStart * lastValueAtTransition <= 0) && lastTransition != start)   // new transition (different signs, so it crossed the axis somewhere in this intterval)
				{
					retval = Math.Max((float)(start - lastTransition), retval);
					lastTransition = start;
				}

				int polyOrder = poly.Size - 1;
				if (polyOrder > 0)
				{
					// Roots strictly inside the equation are recorded in increasing order, so that
					// each gap is measured from the previous transition.
					if (polyOrder == 1)
					{
						// single root between points
						float root = -poly.Constant(0) / poly.Constant(1);

						if (root > start && root < end)
						{
							retval = Math.Max((float)(root - lastTransition), retval);
							lastTransition = root;
						}
					}
					else if (polyOrder == 2)
					{
						// two possible roots between points
						float a = poly.Constant(2);
						float b = poly.Constant(1);
						float c = poly.Constant(0);
						float d = b * b - 4 * a * c;
				
						// Only two distinct real roots are used; a double root, where the curve
						// only touches zero, is not counted.
						if (d > 0 && a != 0)
						{
							float d_root = (float)Math.Sqrt(d);
							float root1 = (-b + d_root) / 2 / a;
							float root2 = (-b - d_root) / 2 / a;
							
							float min = Math.Min(root1, root2);
							float max = Math.Max(root1, root2);

							// The smaller root is handled first so that lastTransition only moves
							// forward.
							if (min > start && min < end)
							{
								retval = Math.Max((float)(min - lastTransition), retval);
								lastTransition = min;
							}
						
							if (max > start && max < end)
							{
								retval = Math.Max((float)(max - lastTransition), retval);
								lastTransition = max;
							}
						}
					}
					else
					{
						// Use iterative newton raphson for higher order
						// https://www.geeksforgeeks.org/program-for-newton-raphson-method/ 
						// Starting with mid value of the region
						double tol = 0.0013020834f; // 1/16-inch
						float range = end - start;
						float x0 = 0.5f * (start + end);

						// Here Newton iteration runs on the polynomial itself, so it finds a root,
						// not a stationary point, and at most one root per equation.
						Polynomial fprime = poly;
						Polynomial f2prime = fprime.GetDerivative();

						int count = 0;
						for (float delta = float.MaxValue; Math.Abs(delta) > tol && x0 > start - range && x0 < end + range && count < 100; x0 -= delta, count++)
						{
							delta = fprime.Y(x0) / f2prime.Y(x0);
						}

						// Got it.
						if (x0 > start && x0 < end)
						{
							retval = Math.Max((float)(x0 - lastTransition), retval);
							lastTransition = x0;
						}
					}
				}

				// An equation that ends exactly at zero marks a transition at its end.
				if (diagramEnd == 0)
				{
					retval = Math.Max((float)(end - lastTransition), retval);
					lastTransition = end;
				}
				// Kept so the next equation's start value can be tested for a sign change at the
				// shared boundary.
				lastValueAtTransition = diagramEnd;
			}
			// It definitely ends at zero (the member end)
			retval = Math.Max((float)(diagram.GetEquationEndLocation(maxEq - 1) - lastTransition), retval);

			// The gap is accumulated as a float and widened to double only when returned.
			return retval;
		}

		/// <summary>
		/// Holds one candidate for worst deflection: the flexural deflection, its location, the
		/// allowed deflection and ratio, and the span used as the ratio base. Shear deflection, the
		/// load combination identifier and the shear diagram can be set after construction.
		/// </summary>
		public class WorstCaseDeflection
		{
			float location;
			float deflection;
			readonly float allowedDeflection;
			readonly float allowedRatio;
			float shearDeflection;
			LoadingDefinitions.LoadCombinationIdentifier identifier;
			Diagram<Polynomial> shearDiagram;
			readonly float span;

			public float Location
			{
				get { return location; }
				set { location = value; }
			}
			public float Deflection
			{
				get { return deflection; }
			}
			public float AllowedDeflection
			{
				get { return allowedDeflection; }
			}
			public float FlexuralDeflectionRatio
			{
				// Ratios divide the span by a deflection, so a zero deflection gives positive
				// infinity.
				get { return span / deflection; }
			}
			public float AllowedRatio
			{
				get { return allowedRatio; }
			}
			public float ShearDeflection
			{
				get { return shearDeflection; }
				set { shearDeflection = value; }
			}
			public float ShearDeflectionRatio
			{
				get { return span / shearDeflection; }
			}
			public float TotalDeflectionRatio
			{
				get { return span / (shearDeflection + deflection); }
			}
			public LoadCombinationIdentifier Identifier
			{
				get { return identifier; }
				set { identifier = value; }
			}
			public Diagram<Polynomial> ShearDiagram
			{
				get { return shearDiagram; }
				set { shearDiagram = value; }
			}
			/// <summary>
			/// Rises as the total deflection ratio drops below the allowed ratio. Example: span 10
			/// and total deflection 0.05 give a ratio of 200; against an allowed ratio of 240 this
			/// is 1.2. Zero total deflection gives 0.
			/// </summary>
			private float ComparedRatio
			{
				get { return allowedRatio / TotalDeflectionRatio; }
			}
			/// <summary>
			/// Total (flexural plus shear) deflection over the allowance; it exceeds 1 exactly when
			/// the allowance is exceeded.
			/// </summary>
			private float ComparedDeflection
			{
				get { return (deflection + shearDeflection) / allowedDeflection; }
			}
			private WorstCaseDeflection() { }
			public WorstCaseDeflection(float location, float deflection, 
				float allowedDeflection, float allowedRatio, float equationSpan)
				//***************************************************************
				//***		                      WorstCaseDeflection Constructor
				//***************************************************************
			{
				this.location = location;
				this.deflection = deflection;
				this.allowedDeflection = allowedDeflection;
				this.allowedRatio = allowedRatio;
				this.span = equationSpan;
			}

			/// <summary>
			/// Copies every field, including the shear deflection, identifier and shear diagram,
			/// which the other public constructor leaves unset.
			/// </summary>
			public WorstCaseDeflection(WorstCaseDeflection caseToCopy)
				//***************************************************************
				//***		                      WorstCaseDeflection Constructor
				//***************************************************************
			{
				location = caseToCopy.location;
				deflection = caseToCopy.deflection;
				allowedDeflection = caseToCopy.allowedDeflection;
				allowedRatio = caseToCopy.allowedRatio;
				span = caseToCopy.span;
				shearDeflection = caseToCopy.shearDeflection;
				identifier = caseToCopy.identifier;
				shearDiagram = caseToCopy.shearDiagram;
			}
			/// <summary>
			/// Scales only the flexural part; shear deflection is unchanged. A ratio of 2 halves
			/// it.
			/// </summary>
			public void ModifyDeflection(float eiRatio)
				//***************************************************************
				//***		                       ModifyDeflection
				//***************************************************************
			{
				deflection /= eiRatio;
			}
			/// <summary>
			/// A null side returns the other one. Otherwise each case is scored by the larger of
			/// its ratio and deflection comparisons, and on a tie the second case wins.
			/// </summary>
			public static WorstCaseDeflection GetWorstCase(WorstCaseDeflection deflection1,
				WorstCaseDeflection deflection2)
				//***************************************************************
				//***		                               GetWorstCase
				//***************************************************************
			{
				if (deflection1 == null)
					return deflection2;
				if (deflection2 == null)
					return deflection1;

				if (GetWorstRatio(deflection1) > GetWorstRatio(deflection2))
					return deflection1;
				else
					return deflection2;
			}
			/// <summary>
			/// compareSpan picks the deflection comparison, otherwise the ratio comparison. A tie
			/// returns deflection2, so DetermineMaximumDeflection replaces an equal earlier result
			/// with the newer one.
			/// </summary>
			public static WorstCaseDeflection GetWorstCase(WorstCaseDeflection deflection1,
				WorstCaseDeflection deflection2, bool compareSpan)
				//***************************************************************
				//***		                            GetWorstCase
				//***************************************************************
			{
				if (deflection1 == null)
					return deflection2;
				if (deflection2 == null)
					return deflection1;

				if (compareSpan)
				{
					if (deflection1.ComparedDeflection > deflection2.ComparedDeflection)
						return deflection1;
					else
						return deflection2;
				}
				else
				{
					if (deflection1.ComparedRatio > deflection2.ComparedRatio)
						return deflection1;
					else
						return deflection2;
				}
			}

			/// <summary>
			/// The larger of the two comparisons, so a case is scored by whichever limit it comes
			/// closer to exceeding.
			/// </summary>
			private static float GetWorstRatio(WorstCaseDeflection deflection)
			{
				if (deflection.ComparedRatio > deflection.ComparedDeflection) // here, we're comparing against the code compliance limits anyway
					return deflection.ComparedRatio;
				else
					return deflection.ComparedDeflection;
			}
		}
	}
}
