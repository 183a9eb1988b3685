/*
 * Turns the loads on a connector's first bearing into sixteen factored load combinations, each
 * paired with a load duration. CalcLoadCombination asks the loading standard to assemble load
 * cases. GetBearingLoadArray then reduces them to one extreme downward and one extreme upward
 * value per load category, and GetLoadReduction picks a combination factor from the building
 * code's floor usage category. Each combination is summed from that array with fixed partial
 * factors, and DetermineLoadDuration, through HasLoad, picks the shortest duration among the
 * categories carrying a non-zero load. Results come in pairs: even slots use downward values and
 * odd slots use upward values.
 */
using System;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Simpson.Product.EUCS.SelectorEngine.EUCSConnectorSchema;

namespace Daldaren.ServiceManager.EvteRen
{
	public class BsenConnectorLoadCombinationAssembler
	{
		/// <summary>
		/// Column index into the load array. The ordinals 0 to 6 must stay in step with the column
		/// list in GetBearingLoadArray, because every read and write uses an (int) cast of these
		/// values.
		/// </summary>
		private enum LoadCase
		{
			Dead,
			FloorLive,
			RoofLive,
			Snow,
			Wind,
			Storage,
			Partition
		}

		/// <summary>
		/// Row index into the load array: Up is row 0 and Down is row 1.
		/// </summary>
		private enum Dir
		{
			Up,
			Down
		}

		/// <summary>
		/// Returns 16 (factored value, duration) pairs. Only a null loading standard is rejected
		/// explicitly, and the bearing list must have at least one entry. A building code that is
		/// not IBuildingCodeCommonEC5 becomes null through the as cast, so the reduction factor
		/// falls back to 1.
		/// </summary>
		public Tuple<float, LoadDuration>[] CalcLoadCombination(IJobPortalEx jobPortal, IConnectorGeom connectorGeom, ILoadingStandard loadingStandard)
		{
			if (loadingStandard == null)
			{
				throw new ArgumentNullException("loadingStandard");
			}

			// Only the first bearing's loads feed the combinations.
			var bearing = connectorGeom.MyBearings[0];
			var bearingLoads = bearing.GetBearingLoads();
			var loadCaseCollection = loadingStandard.LoadCaseAssembler.AssembleLoadCases(bearingLoads.Cast<ILoadCaseComponent>(), false, false);
			var loadArray = GetBearingLoadArray(loadCaseCollection);
			// phi scales the non-leading variable loads in slots 4 to 7 and 10 to 13.
			var phi = GetLoadReduction(jobPortal.Job.EngineeringSetup.BuildingCode as IBuildingCodeCommonEC5); 

			var loadCombinationEq = new Tuple<float, LoadDuration>[16];
			float s;
			LoadDuration loadDurationUp;
			LoadDuration loadDurationDn;

			// Downward cells are never positive, because GetBearingLoadArray only stores values
			// below zero, so this dead value is zero or negative.
			var deadLoadDn = loadArray[(int)Dir.Down,(int)LoadCase.Dead];
			s = (float)(1.35f * deadLoadDn + 1.35f * loadArray[(int)Dir.Down, (int)LoadCase.Partition]);
			loadDurationDn = DetermineLoadDuration(loadArray, Dir.Down, LoadCase.Dead, LoadCase.Partition);
			loadCombinationEq[0] = new Tuple<float, LoadDuration>(s, loadDurationDn);

			// Uplift combinations add the downward dead value at factor 1, and since it is zero or
			// negative it offsets the positive uplift terms. For example, uplift partition 4 with
			// dead -3 gives 1.35*4 - 3 = 2.4.
			s = (float)(deadLoadDn + 1.35f * loadArray[(int)Dir.Up, (int)LoadCase.Partition]);
			loadDurationUp = DetermineLoadDuration(loadArray, Dir.Up, LoadCase.Dead, LoadCase.Partition);
			loadCombinationEq[1] = new Tuple<float, LoadDuration>(s, loadDurationUp);

			s = (float)(1.35f * deadLoadDn +
							1.50f * loadArray[(int)Dir.Down, (int)LoadCase.Storage] +
							1.35f * loadArray[(int)Dir.Down, (int)LoadCase.Partition]);
			loadDurationDn = DetermineLoadDuration(loadArray, Dir.Down, LoadCase.Dead, LoadCase.Storage, LoadCase.Storage, LoadCase.Partition);
			loadCombinationEq[2] = new Tuple<float, LoadDuration>(s, loadDurationDn);

			s = (float)(deadLoadDn +
							1.50f * loadArray[(int)Dir.Up, (int)LoadCase.Storage] +
							1.35f * loadArray[(int)Dir.Up, (int)LoadCase.Partition]);
			loadDurationUp = DetermineLoadDuration(loadArray, Dir.Up, LoadCase.Dead, LoadCase.Storage, LoadCase.Storage, LoadCase.Partition);
			loadCombinationEq[3] = new Tuple<float, LoadDuration>(s, loadDurationUp);

			// Floor live leads and the other variable loads are reduced by phi. For example, dead
			// -10, floor live -5, snow -2 and phi 0.7 give 1.35*-10 + 1.5*-5 + 1.5*-2*0.7 = -23.1.
			s = (float)(1.35f * deadLoadDn +
							1.50f * loadArray[(int)Dir.Down, (int)LoadCase.FloorLive] +
							1.50f * loadArray[(int)Dir.Down, (int)LoadCase.Snow] * phi +
							1.50f * loadArray[(int)Dir.Down, (int)LoadCase.Storage] * phi +
							1.35f * loadArray[(int)Dir.Down, (int)LoadCase.Partition] * phi);
			loadDurationDn = DetermineLoadDuration(loadArray,
																		 Dir.Down,
																		 LoadCase.Dead,
																		 LoadCase.FloorLive,
																		 LoadCase.Snow,
																		 LoadCase.Storage,
																		 LoadCase.Partition);
			loadCombinationEq[4] = new Tuple<float, LoadDuration>(s, loadDurationDn);

			s = (float)(deadLoadDn +
							1.50f * loadArray[(int)Dir.Up, (int)LoadCase.FloorLive] +
							1.50f * loadArray[(int)Dir.Up, (int)LoadCase.Snow] * phi +
							1.50f * loadArray[(int)Dir.Up, (int)LoadCase.Storage] * phi +
							1.35f * loadArray[(int)Dir.Up, (int)LoadCase.Partition] * phi);
			loadDurationUp = DetermineLoadDuration(loadArray,
																		 Dir.Up,
																		 LoadCase.Dead,
																		 LoadCase.FloorLive,
																		 LoadCase.Snow,
																		 LoadCase.Storage,
																		 LoadCase.Partition);
			loadCombinationEq[5] = new Tuple<float, LoadDuration>(s, loadDurationUp);

			// Snow leads here instead of floor live. The same categories are involved, so the
			// durations from slots 4 and 5 are reused.
			s = (float)(1.35f * deadLoadDn +
							1.50f * loadArray[(int)Dir.Down, (int)LoadCase.FloorLive] * phi +
							1.50f * loadArray[(int)Dir.Down, (int)LoadCase.Snow] +
							1.50f * loadArray[(int)Dir.Down, (int)LoadCase.Storage] * phi +
							1.35f * loadArray[(int)Dir.Down, (int)LoadCase.Partition] * phi);
			loadCombinationEq[6] = new Tuple<float, LoadDuration>(s, loadDurationDn);

			s = (float)(deadLoadDn +
							1.50f * loadArray[(int)Dir.Up, (int)LoadCase.FloorLive] * phi +
							1.50f * loadArray[(int)Dir.Up, (int)LoadCase.Snow] +
							1.50f * loadArray[(int)Dir.Up, (int)LoadCase.Storage] * phi +
							1.35f * loadArray[(int)Dir.Up, (int)LoadCase.Partition] * phi);
			loadCombinationEq[7] = new Tuple<float, LoadDuration>(s, loadDurationUp);

			// Roof live is combined with dead load only.
			s = (float)(1.35f * deadLoadDn +
							1.50f * loadArray[(int)Dir.Down, (int)LoadCase.RoofLive]);
			loadDurationDn = DetermineLoadDuration(loadArray, Dir.Down, LoadCase.Dead, LoadCase.RoofLive);
			loadCombinationEq[8] = new Tuple<float, LoadDuration>(s, loadDurationDn);

			s = (float)(deadLoadDn +
							1.50f * loadArray[(int)Dir.Up, (int)LoadCase.RoofLive]);
			loadDurationUp = DetermineLoadDuration(loadArray, Dir.Up, LoadCase.Dead, LoadCase.RoofLive);
			loadCombinationEq[9] = new Tuple<float, LoadDuration>(s, loadDurationUp);

			// Snow leads and wind is reduced by phi. Any non-zero wind makes the duration
			// Instantaneous, so snow -2 with wind -1 yields Instantaneous rather than ShortTerm.
			s = (float)(1.35f * deadLoadDn +
							1.50f * loadArray[(int)Dir.Down, (int)LoadCase.Snow] +
							1.50f * loadArray[(int)Dir.Down, (int)LoadCase.Wind] * phi);
			loadDurationDn = DetermineLoadDuration(loadArray, Dir.Down, LoadCase.Dead, LoadCase.Snow, LoadCase.Wind);
			loadCombinationEq[10] = new Tuple<float, LoadDuration>(s, loadDurationDn);

			s = (float)(deadLoadDn +
							1.50f * loadArray[(int)Dir.Up, (int)LoadCase.Snow] +
							1.50f * loadArray[(int)Dir.Up, (int)LoadCase.Wind] * phi);
			loadDurationUp = DetermineLoadDuration(loadArray, Dir.Up, LoadCase.Dead, LoadCase.Snow, LoadCase.Wind);
			loadCombinationEq[11] = new Tuple<float, LoadDuration>(s, loadDurationUp);

			// Wind leads and snow is reduced. The durations from slots 10 and 11 are reused
			// because the same categories are involved.
			s = (float)(1.35f * deadLoadDn +
							1.50f * loadArray[(int)Dir.Down, (int)LoadCase.Snow] * phi +
							1.50f * loadArray[(int)Dir.Down, (int)LoadCase.Wind]);
			loadCombinationEq[12] = new Tuple<float, LoadDuration>(s, loadDurationDn);

			s = (float)(deadLoadDn +
							1.50f * loadArray[(int)Dir.Up, (int)LoadCase.Snow] * phi +
							1.50f * loadArray[(int)Dir.Up, (int)LoadCase.Wind]);
			loadCombinationEq[13] = new Tuple<float, LoadDuration>(s, loadDurationUp);

			// Floor live is combined with dead load only.
			s = (float)(1.35f * deadLoadDn +
							1.50f * loadArray[(int)Dir.Down, (int)LoadCase.FloorLive]);
			loadDurationDn = DetermineLoadDuration(loadArray, Dir.Down, LoadCase.Dead, LoadCase.FloorLive);
			loadCombinationEq[14] = new Tuple<float, LoadDuration>(s, loadDurationDn);

			s = (float)(deadLoadDn +
							1.50f * loadArray[(int)Dir.Up, (int)LoadCase.FloorLive]);
			loadDurationUp = DetermineLoadDuration(loadArray, Dir.Up, LoadCase.Dead, LoadCase.FloorLive);
			loadCombinationEq[15] = new Tuple<float, LoadDuration>(s, loadDurationUp);

			return loadCombinationEq;
		}

		/// <summary>
		/// Each listed category sets a flag only when HasLoad finds a non-zero value in the given
		/// direction. The flags are then checked from wind down to storage, so the shortest
		/// duration present wins. When no checked category is loaded, the result is Permanent.
		/// </summary>
		private LoadDuration DetermineLoadDuration(float[,] loadsInCombination, Dir dir, params LoadCase[] loadCasesInCombination)
		{
			LoadDuration loadDuration;
		 
			var hasPerm = false;
			var hasMedium = false;
			var hasShort = false;
			var hasShortTemp = false;
			var hasInst = false;
			var hasStorage = false;

			foreach (var loadCase in loadCasesInCombination)
			{
				switch (loadCase)
				{
					case LoadCase.Dead:
						// Dead is always tested in the downward row, whatever direction the
						// combination uses.
						if (HasLoad(loadsInCombination, Dir.Down, LoadCase.Dead))
							hasPerm = true;
						break;

					case LoadCase.FloorLive:
						if (HasLoad(loadsInCombination, dir, LoadCase.FloorLive))
							hasMedium = true;
						break;

					case LoadCase.RoofLive:
						if (HasLoad(loadsInCombination, dir, LoadCase.RoofLive))
							hasShort = true;
						break;

					case LoadCase.Snow:
						if (HasLoad(loadsInCombination, dir, LoadCase.Snow))
						   hasShort = true; 
						break;

					case LoadCase.Wind:
						if (HasLoad(loadsInCombination, dir, LoadCase.Wind))
							hasInst = true;
						break;

					case LoadCase.Storage:
						if (HasLoad(loadsInCombination, dir, LoadCase.Storage))
							hasStorage = true;
						break;

					case LoadCase.Partition:
						if (HasLoad(loadsInCombination, dir, LoadCase.Partition))
							hasShortTemp = true;
						break;
				}
			}

			if (hasInst)
			{
				loadDuration = LoadDuration.Instantaneous;	//wind
			}
			else if (hasShort)
			{
				loadDuration = LoadDuration.ShortTerm;	//roof live or snow
			}
			else if (hasMedium)
			{
				loadDuration = LoadDuration.MediumTerm; //live
			}
			else if (hasStorage)
			{
				loadDuration = LoadDuration.LongTerm;	//storage
			}
			else
			{
				loadDuration = LoadDuration.Permanent;
			}

			return loadDuration;
		}

		/// <summary>
		/// With a zero tolerance any non-zero value of either sign counts as a load, so -0.001
		/// returns true and 0 returns false.
		/// </summary>
		private bool HasLoad(float[,] loadsInCombination, Dir dir, LoadCase loadCase)
		{
			const float tolerance = 0;
			return Math.Abs(loadsInCombination[(int)dir, (int)loadCase]) > tolerance;
		}

		/// <summary>
		/// Returns the factor applied to non-leading variable loads. A null code, Generic and
		/// unlisted categories give 1. Category A gives 0.7, so a non-leading snow of -2
		/// contributes 1.5*-2*0.7 = -2.1.
		/// </summary>
		private float GetLoadReduction(IBuildingCodeCommonEC5 buildingCode)
		{
			if (buildingCode != null)
			{
				switch (buildingCode.FloorAreaUsageCategory)
				{
					case AreaUsageCategory.A:
					case AreaUsageCategory.B:
					case AreaUsageCategory.C1:
					case AreaUsageCategory.C2:
					case AreaUsageCategory.D1:
					case AreaUsageCategory.D2:
					case AreaUsageCategory.F:
					case AreaUsageCategory.H:
						return (float)0.7; //Psi-1, same as psi-0

					case AreaUsageCategory.E:	// Storage T2
					case AreaUsageCategory.T:	// Roof T4
						return 1; //Psi-2, as prescribed by UKNA

					case AreaUsageCategory.G:	// Parking T6
					case AreaUsageCategory.S:	
						return 0.5f; //Psi-2, 6.3.1.2 (11)

					case AreaUsageCategory.Generic:
					default:
						return 1;
				}
			}
			return 1;
		}

		//Use the loadCaseCategories not the actual LoadCaseType
		//for a real assessment of response for connector design
		//Only deal with individual loads here, not combinations
		private float[,] GetBearingLoadArray(LoadCaseCollection loadCaseCollection)
		{
			//0 - Dead
			//1 - FloorLive
			//2 - RoofLive
			//3 - Snow
			//4 - Wind
			//5 - Storage
			//6 - Partition

			var loadArray = new float[2, 7];
			// Each cell starts at zero and keeps the most negative downward and the largest upward
			// value across all cases of its category. A downward value above zero or an upward
			// value below zero never replaces the zero. For example, dead downward values -3 and
			// -5 leave -5.
			foreach (var loadCase in loadCaseCollection)
			{
				LoadCase loadCaseCategory;
				// Dead, Live, both RoofLive types, Storage and Partition map directly, while other
				// types are tested for snow, then for wind.
				switch (loadCase.LoadCaseType)
				{
					case LormeNix.LoadingDefinitions.LoadCaseType.Dead:
						loadCaseCategory = LoadCase.Dead;
						break;
					case LormeNix.LoadingDefinitions.LoadCaseType.Live:
						loadCaseCategory = LoadCase.FloorLive;
						break;
					case LormeNix.LoadingDefinitions.LoadCaseType.RoofLive:
					case LormeNix.LoadingDefinitions.LoadCaseType.RoofLiveBlackThermal:
						loadCaseCategory = LoadCase.RoofLive;
						break;
					case LormeNix.LoadingDefinitions.LoadCaseType.Storage:
						loadCaseCategory = LoadCase.Storage;
						break;
					case LormeNix.LoadingDefinitions.LoadCaseType.Partition:
						loadCaseCategory = LoadCase.Partition;
						break;
					default:
						if (Daldaren.Engineering.LoadCaseTypeUtilities.IsSnowLoadCaseType(loadCase.LoadCaseType))
						{
							loadCaseCategory = LoadCase.Snow;
						}
						else if (Daldaren.Engineering.LoadCaseTypeUtilities.IsWindLoadCaseType(loadCase.LoadCaseType) && !Daldaren.Engineering.LoadCaseTypeUtilities.IsTransferWindLoadCaseType(loadCase.LoadCaseType))
						{
							loadCaseCategory = LoadCase.Wind;
						}
						else
						{
							// Types that are neither snow nor non-transfer wind, transfer wind
							// included, are left out of every combination.
							continue;
						}
						break;
				}

				//Store all downward load negative
				//Up lift load positive
				if (loadCase.DownwardValue < loadArray[(int)Dir.Down, (int)loadCaseCategory])
				{
					loadArray[(int)Dir.Down, (int)loadCaseCategory] = loadCase.DownwardValue;
				}

				// Upward values are kept separately, so one case can raise both rows of its
				// column.
				if (loadCase.UpwardValue > loadArray[(int)Dir.Up, (int)loadCaseCategory])
				{
					loadArray[(int)Dir.Up, (int)loadCaseCategory] = loadCase.UpwardValue;
				}
			}
			return loadArray;
		}

	}
}
