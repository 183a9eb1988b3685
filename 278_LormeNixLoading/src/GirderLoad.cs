/*
 * Holds the geometry, load values and classification of a single girder as a serializable,
 * cloneable value object. Several settings are stored as plain integers or a bool, and paired enum
 * properties translate them through private mapping methods on every access. For the
 * integer-backed settings, an unlisted enum value is stored as -1 and an unlisted code reads back
 * as a default member. The girder type is kept as an enum and turned into its C-prefixed string
 * for Name, IsA and GetGirderTypeID, and the serialization constructor can rebuild it from that
 * string. Equality compares most stored fields one by one, while the hash code comes from the
 * girder type alone.
 */
namespace LormeNix.Loading
{
   using LormeNix.BuildingCode.NorthAmerica;
   using LormeNix.BuildingCode.NorthAmerica.Resources;
   using LormeNix.DisplayProperties;
   using LormeNix.Foundation.Utilities.Serialization;
   using System;
   using System.Runtime.Serialization;

   /// <summary>
   /// Serialization goes through ISerializable: GetObjectData and the private constructor hand the
   /// field-by-field work to SerializationHelper.
   /// </summary>
   [Serializable]
   public class GirderLoad : ICloneable, ISerializable
   {
      #region Enumerations

      /// <summary>
      /// This enumerator identifies the types of Girder Loads.
      /// </summary>
      public enum GirderType
      {
         /// <summary>
         /// StdGirder is pinned to 0 and the later members count up from it, so for the first nine
         /// members the numeric value equals the index GetGirderTypeID returns.
         /// </summary>
         [LocDisplayName(DisplayNameStrings.DisplayNameStringID.DN_StdGirder)]
         StdGirder = 0,
         NonStdGirder,
         [LocDisplayName(DisplayNameStrings.DisplayNameStringID.DN_PrimeHip)]
         PrimeHip,
         [LocDisplayName(DisplayNameStrings.DisplayNameStringID.DN_DutchHip)]
         DutchHip,
         [LocDisplayName(DisplayNameStrings.DisplayNameStringID.DN_CornerGirder)]
         CornerGirder,
         [LocDisplayName(DisplayNameStrings.DisplayNameStringID.DN_CaliforniaHip)]
         CaliforniaHip,
         [LocDisplayName(DisplayNameStrings.DisplayNameStringID.DN_CaliforniaPH)]
         CaliforniaPH,
         [LocDisplayName(DisplayNameStrings.DisplayNameStringID.DN_CaliforniaSub)]
         CaliforniaSub,
         [LocDisplayName(DisplayNameStrings.DisplayNameStringID.DN_AtlanticHip)]
         AtlanticHip,
         /// <summary>
         /// For this member and every one after it, GetGirderTypeID returns -1, because its name is
         /// not in that method's list.
         /// </summary>
         ComGirder,
         FlyingRafterHip,
         FlyingRafterHalfHip,
         IntermediateGirderInFlyingRafterHip,
         CaliforniaSubHalf,
         CaliforniaPHHalf,
         IntermediateHalfGirderInFlyingRafterHip,
         TraditionalHipGirder
      };

      /// <summary>
      /// Parses the C-prefixed name produced by MapGirderTypeEnumToString with exact,
      /// case-sensitive matching. Any unmatched string, and a null one, falls to default and yields
      /// StdGirder, so "CDutchHip" gives DutchHip while "DutchHip" gives StdGirder.
      /// </summary>
      public static GirderType MapGirderTypeStringToEnum(string girderType)
      {
         switch (girderType)
         {
            case "CStdGirder":
               return GirderType.StdGirder;
            case "CNonStdGirder":
               return GirderType.NonStdGirder;
            case "CPrimeHip":
               return GirderType.PrimeHip;
            case "CDutchHip":
               return GirderType.DutchHip;
            case "CCornerGirder":
               return GirderType.CornerGirder;
            case "CCaliforniaHip":
               return GirderType.CaliforniaHip;
            case "CCaliforniaPH":
               return GirderType.CaliforniaPH;
            case "CCaliforniaSub":
               return GirderType.CaliforniaSub;
            case "CAtlanticHip":
               return GirderType.AtlanticHip;
            case "CComGirder":
               return GirderType.ComGirder;
            case "CFlyingRafterHip":
               return GirderType.FlyingRafterHip;
            case "CFlyingRafterHalfHip":
               return GirderType.FlyingRafterHalfHip;
            case "CIntermediateGirderInFlyingRafterHip":
               return GirderType.IntermediateGirderInFlyingRafterHip;
            case "CCaliforniaSubHalf":
               return GirderType.CaliforniaSubHalf;
            case "CCaliforniaPHHalf":
               return GirderType.CaliforniaPHHalf;
            case "CIntermediateHalfGirderInFlyingRafterHip":
               return GirderType.IntermediateHalfGirderInFlyingRafterHip;
            case "CTraditionalHipGirder":
               return GirderType.TraditionalHipGirder;
            default:
               return GirderType.StdGirder;
         }
      }

      /// <summary>
      /// Encodes the carried-on choice as the code kept in appliedTo, from 0 to 3. Any other enum
      /// value stores -1, which MapIntToCarriedOnTypeEnum later reads as OnASpan.
      /// </summary>
      private int MapCarriedOnTypeToInt(CarriedOnTypes carriedOnTypes)
      {
         switch (carriedOnTypes)
         {
            case CarriedOnTypes.FrontGirder:
               return 0;
            case CarriedOnTypes.BothGirders:
               return 1;
            case CarriedOnTypes.BackGirder:
               return 2;
            case CarriedOnTypes.OnASpan:
               return 3;
            default:
               return -1;
         }
      }

      /// <summary>
      /// Decodes appliedTo. Codes outside 0 to 3, including the -1 written for unlisted values,
      /// read as OnASpan, the same result as code 3.
      /// </summary>
      private CarriedOnTypes MapIntToCarriedOnTypeEnum(int carriedOnType)
      {
         switch (carriedOnType)
         {
            case 0: //CARRIED_FRONT_GIRDER
               return CarriedOnTypes.FrontGirder;
            case 1: //CARRIED_BOTH_GIRDER
               return CarriedOnTypes.BothGirders;
            case 2: //CARRIED_BACK_GIRDER
               return CarriedOnTypes.BackGirder;
            case 3: //CARRIED_BY_SPAN
               return CarriedOnTypes.OnASpan;
            default:
               return CarriedOnTypes.OnASpan;
         }
      }

      /// <summary>
      /// Decodes loadAppliedTo. Any code outside 0 to 3 reads as Inhierit, the same result as code
      /// 1.
      /// </summary>
      private LoadFromTypes MapIntToLoadFromTypesEnum(int loadFromTypes)
      {
         switch (loadFromTypes)
         {
            case 0:
               return LoadFromTypes.TrussTopChord;
            case 1:
               return LoadFromTypes.Inhierit;
            case 2:
               return LoadFromTypes.NonLivableRoof;
            case 3:
               return LoadFromTypes.ScissorRoof;
            default:
               return LoadFromTypes.Inhierit;
         }
      }

      /// <summary>
      /// Inverse of MapIntToLoadFromTypesEnum for the four listed members; any other value stores
      /// -1, which then reads back as Inhierit.
      /// </summary>
      private int MapLoadFromTypesEnumToInt(LoadFromTypes loadFromTypes)
      {
         switch (loadFromTypes)
         {
            case LoadFromTypes.TrussTopChord:
               return 0;
            case LoadFromTypes.Inhierit:
               return 1;
            case LoadFromTypes.NonLivableRoof:
               return 2;
            case LoadFromTypes.ScissorRoof:
               return 3;
            default:
               return -1;
         }
      }

      /// <summary>
      /// Encodes EndJackTypes as 0 to 2 for endJackType. Any other value stores -1, which
      /// MapIntToEndJackTypes reads back as NoCollarsAtEnds.
      /// </summary>
      private int MapEndJackTypesToInt(EndJackTypes endJackType)
      {
         switch (endJackType)
         {
            case EndJackTypes.NoCollarsAtEnds:
               return 0;
            case EndJackTypes.CollarAtLeftEndOnly:
               return 1;
            case EndJackTypes.CollarAtRightEndOnly:
               return 2;
            default:
               return -1;
         }
      }

      private EndJackTypes MapIntToEndJackTypes(int endJackType)
      {
         switch (endJackType)
         {
            case 0:
               return EndJackTypes.NoCollarsAtEnds;
            case 1:
               return EndJackTypes.CollarAtLeftEndOnly;
            case 2:
               return EndJackTypes.CollarAtRightEndOnly;
            default:
               return EndJackTypes.NoCollarsAtEnds;
         }
      }

      /// <summary>
      /// Records only whether the framing is a hip (3) or regular (4). The ASCE7 and ACI variants
      /// share a code, so the family is dropped here and chosen again on read from the girder type.
      /// Unlisted values store -1.
      /// </summary>
      private int MapCornerFramingTypeEnumToInt(CornerFramingTypes cornerFramingType)
      {
         switch (cornerFramingType)
         {
            case CornerFramingTypes.ASCE7Hip:
            case CornerFramingTypes.ACIPH:
               return 3;
            case CornerFramingTypes.ASCE7Regular:
            case CornerFramingTypes.ACIRegular:
               return 4;
            default:
               return -1;
         }
      }

      /// <summary>
      /// The girder type picks the family. For DutchHip and CornerGirder, codes 3 and 4 read as the
      /// ASCE7 variants; for other types, 3 reads as ACIPH. Example: setting ASCE7Hip on a
      /// StdGirder stores 3, which reads back as ACIPH.
      /// </summary>
      private CornerFramingTypes MapIntToCornerFramingTypeEnum(int cornerFramingType, GirderType girderType)
      {
         if (girderType == GirderType.DutchHip || girderType == GirderType.CornerGirder)
         {
            if (cornerFramingType == 3)
               return CornerFramingTypes.ASCE7Hip;
            if (cornerFramingType == 4)
               return CornerFramingTypes.ASCE7Regular;
         }
         else
         {
            if (cornerFramingType == 3)
               return CornerFramingTypes.ACIPH;
            // For any type but DutchHip and CornerGirder, every code except 3, including 4 and -1,
            // reads as ACIRegular.
            return CornerFramingTypes.ACIRegular;
         }

         // Reached only by DutchHip or CornerGirder with a code other than 3 or 4.
         return CornerFramingTypes.ACIRegular;
      }

      /// <summary>
      /// Only EndOfCantilever maps to true; EndOfOverhang and any other value map to false. The
      /// bool round trip therefore keeps just these two locations.
      /// </summary>
      private bool MapFasciaBeamLocationTypesToBool(FasciaBeamLocationTypes fasciaBeamLocationType)
      {
         switch (fasciaBeamLocationType)
         {
            case FasciaBeamLocationTypes.EndOfOverhang:
               return false;
            case FasciaBeamLocationTypes.EndOfCantilever:
               return true;
            default:
               return false;
         }
      }

      private FasciaBeamLocationTypes MapBoolToFasciaBeamLocationTypeEnum(bool isOnCantilever)
      {
         if (isOnCantilever)
            return FasciaBeamLocationTypes.EndOfCantilever;
         return FasciaBeamLocationTypes.EndOfOverhang;
      }

      /// <summary>
      /// Inverse of MapGirderTypeStringToEnum for every defined member. A value outside the enum
      /// yields an empty string, and MapGirderTypeStringToEnum would turn that back into StdGirder.
      /// </summary>
      public static string MapGirderTypeEnumToString(GirderType girderType)
      {
         switch (girderType)
         {
            case GirderType.StdGirder:
               return "CStdGirder";
            case GirderType.NonStdGirder:
               return "CNonStdGirder";
            case GirderType.PrimeHip:
               return "CPrimeHip";
            case GirderType.DutchHip:
               return "CDutchHip";
            case GirderType.CornerGirder:
               return "CCornerGirder";
            case GirderType.CaliforniaHip:
               return "CCaliforniaHip";
            case GirderType.CaliforniaPH:
               return "CCaliforniaPH";
            case GirderType.CaliforniaSub:
               return "CCaliforniaSub";
            case GirderType.AtlanticHip:
               return "CAtlanticHip";
            case GirderType.ComGirder:
               return "CComGirder";
            case GirderType.FlyingRafterHip:
               return "CFlyingRafterHip";
            case GirderType.FlyingRafterHalfHip:
               return "CFlyingRafterHalfHip";
            case GirderType.IntermediateGirderInFlyingRafterHip:
               return "CIntermediateGirderInFlyingRafterHip";
            case GirderType.CaliforniaSubHalf:
               return "CCaliforniaSubHalf";
            case GirderType.CaliforniaPHHalf:
               return "CCaliforniaPHHalf";
            case GirderType.IntermediateHalfGirderInFlyingRafterHip:
               return "CIntermediateHalfGirderInFlyingRafterHip";
            case GirderType.TraditionalHipGirder:
               return "CTraditionalHipGirder";
            default:
               return String.Empty;
         }
      }

      #endregion Enumerations

      /// <summary>
      /// Starts from the defaults set by Clear rather than from all-zero fields, so a new instance
      /// has girderSnowFactor 0.8, projection factors of 1.0 and ImportanceForSnow 1.
      /// </summary>
      public GirderLoad()
      {
         Clear();
      }

      #region Properties

      public bool Valid
      {
         get { return valid; }
         set { valid = value; }
      }

      /// <summary>
      /// Request is not compared in Equals, not assigned by Copy and not reset by Clear; of the
      /// copying paths, only Clone carries it over.
      /// </summary>
      public int Request
      {
         get { return request; }
         set { request = value; }
      }

      public GirderType TypeOfGirder
      {
         get { return typeOfGirder; }
         set { typeOfGirder = value; }
      }

      /// <summary>
      /// Computed from typeOfGirder on each read, not stored. An out-of-range type gives an empty
      /// string.
      /// </summary>
      public string Name
      {
         get { return MapGirderTypeEnumToString(typeOfGirder); }
      }

      public double Span
      {
         get { return span; }
         set { span = value; }
      }

      public double Spacing
      {
         get { return spacing; }
         set { spacing = value; }
      }

      public double Bearing
      {
         get { return bearing; }
         set { bearing = value; }
      }

      public double SpanCarried
      {
         get { return spanCarried; }
         set { spanCarried = value; }
      }

      public double EndSpanCarried
      {
         get { return endSpanCarried; }
         set { endSpanCarried = value; }
      }

      public double LoadFrom
      {
         get { return loadFrom; }
         set { loadFrom = value; }
      }

      /// <summary>
      /// Backed by the field loadEnd, which is the name Equals and Clear use.
      /// </summary>
      public double LoadTo
      {
         get { return loadEnd; }
         set { loadEnd = value; }
      }

      /// <summary>
      /// Raw code behind AppliedToEnum. Writes are not range-checked, and a value outside 0 to 3
      /// reads back through AppliedToEnum as OnASpan.
      /// </summary>
      public int AppliedTo
      {
         get { return appliedTo; }
         set { appliedTo = value; }
      }

      /// <summary>
      /// Converts on every access, so the int field stays the only stored state and the two views
      /// cannot drift apart.
      /// </summary>
      public CarriedOnTypes AppliedToEnum
      {
         get { return MapIntToCarriedOnTypeEnum(appliedTo); }
         set { appliedTo = MapCarriedOnTypeToInt(value); }
      }

      public int LoadAppliedTo
      {
         get { return loadAppliedTo; }
         set { loadAppliedTo = value; }
      }

      public LoadFromTypes LoadAppliedToEnum
      {
         get { return MapIntToLoadFromTypesEnum(loadAppliedTo); }
         set { loadAppliedTo = MapLoadFromTypesEnumToInt(value); }
      }

      public double LeftSideSetback
      {
         get { return leftSideSetback; }
         set { leftSideSetback = value; }
      }

      public double RightSideSetback
      {
         get { return rightSideSetback; }
         set { rightSideSetback = value; }
      }

      public double EndSetback
      {
         get { return endSetback; }
         set { endSetback = value; }
      }

      /// <summary>
      /// This setback and the three after it are outside Equals, Copy and Clear, so two loads that
      /// differ only here compare equal.
      /// </summary>
      public double EndOverhangSetback
      {
         get { return endOverhangSetback; }
         set { endOverhangSetback = value; }
      }

      public double SideOverhangSetback
      {
         get { return sideOverhangSetback; }
         set { sideOverhangSetback = value; }
      }

      public double EndCantileverSetback
      {
         get { return endCantileverSetback; }
         set { endCantileverSetback = value; }
      }

      public double SideCantileverSetback
      {
         get { return sideCantileverSetback; }
         set { sideCantileverSetback = value; }
      }

      public double SideSlope
      {
         get { return sideSlope; }
         set { sideSlope = value; }
      }

      public double EndSlope
      {
         get { return endSlope; }
         set { endSlope = value; }
      }

      public double DistToFrontGirder
      {
         get { return distToFrontGirder; }
         set { distToFrontGirder = value; }
      }

      public double DistToBackGirder
      {
         get { return distToBackGirder; }
         set { distToBackGirder = value; }
      }

      public int EndJackType
      {
         get { return endJackType; }
         set { endJackType = value; }
      }

      public EndJackTypes EndJackTypeEnum
      {
         get { return MapIntToEndJackTypes(endJackType); }
         set { endJackType = MapEndJackTypesToInt(value); }
      }

      /// <summary>
      /// Raw code behind CornerTypeEnum. How it reads also depends on TypeOfGirder, so changing the
      /// girder type can change CornerTypeEnum without touching this value.
      /// </summary>
      public int CornerType
      {
         get { return cornerType; }
         set { cornerType = value; }
      }

      public CornerFramingTypes CornerTypeEnum
      {
         get { return MapIntToCornerFramingTypeEnum(cornerType, typeOfGirder); }
         set { cornerType = MapCornerFramingTypeEnumToInt(value); }
      }

      /// <summary>
      /// Stored independently of EndJackType; nothing in this class keeps the name and the code in
      /// agreement.
      /// </summary>
      public string EndJackTypeName
      {
         get { return endJackTypeName; }
         set { endJackTypeName = value; }
      }

      public string CornerTypeName
      {
         get { return cornerTypeName; }
         set { cornerTypeName = value; }
      }

      public int FaceType
      {
         get { return faceType; }
         set { faceType = value; }
      }

      public int BlockingType
      {
         get { return blockingType; }
         set { blockingType = value; }
      }

      public double GirderSnowFactor
      {
         get { return girderSnowFactor; }
         set { girderSnowFactor = value; }
      }

      public bool TrapLoading
      {
         get { return trapLoading; }
         set { trapLoading = value; }
      }

      public bool UserSnowFactor
      {
         get { return userSnowFactor; }
         set { userSnowFactor = value; }
      }

      public bool PrimeHipWithStoppedLoad
      {
         get { return primeHipWithStoppedLoad; }
         set { primeHipWithStoppedLoad = value; }
      }

      public double StopLoadDistance
      {
         get { return stopLoadDistance; }
         set { stopLoadDistance = value; }
      }

      public bool StopDistFromRight
      {
         get { return stopDistFromRight; }
         set { stopDistFromRight = value; }
      }

      /// <summary>
      /// This flag and the three fascia beam settings that follow are outside Equals, Copy and
      /// Clear.
      /// </summary>
      public bool CornerIsCantilevered
      {
         get { return cornerIsCantilevered; }
         set { cornerIsCantilevered = value; }
      }

      public bool FasciaBeamIsOnCant
      {
         get { return fasciaBeamIsOnCant; }
         set { fasciaBeamIsOnCant = value; }
      }

      /// <summary>
      /// Reads back only EndOfCantilever or EndOfOverhang, because the stored state is a single
      /// bool.
      /// </summary>
      public FasciaBeamLocationTypes FasciaBeamLocationEnum
      {
         get { return MapBoolToFasciaBeamLocationTypeEnum(fasciaBeamIsOnCant); }
         set { fasciaBeamIsOnCant = MapFasciaBeamLocationTypesToBool(value); }
      }

      public double FasciaBeamLength
      {
         get { return fasciaBeamLength; }
         set { fasciaBeamLength = value; }
      }

      /// <summary>
      /// Live load on the top chord
      /// </summary>
      public double BasicTCLiveLoad
      {
         get { return basicTCLiveLoad; }
         set { basicTCLiveLoad = value; }
      }

      public double BasicTCDeadLoad
      {
         get { return basicTCDeadLoad; }
         set { basicTCDeadLoad = value; }
      }

      public double BasicBCLiveLoad
      {
         get { return basicBCLiveLoad; }
         set { basicBCLiveLoad = value; }
      }
      public double BasicBCDeadLoad
      {
         get { return basicBCDeadLoad; }
         set { basicBCDeadLoad = value; }
      }

      public double Snow
      {
         get { return snow; }
         set { snow = value; }
      }

      public double WindMax
      {
         get { return windMax; }
         set { windMax = value; }
      }

      public double WindMin
      {
         get { return windMin; }
         set { windMin = value; }
      }

      public double WindInt
      {
         get { return windInt; }
         set { windInt = value; }
      }

      public double WindIntMax
      {
         get { return windIntMax; }
         set { windIntMax = value; }
      }

      public double WindIntMin
      {
         get { return windIntMin; }
         set { windIntMin = value; }
      }

      public double DeadProjFactor
      {
         get { return deadProjFactor; }
         set { deadProjFactor = value; }
      }

      public double LiveProjFactor
      {
         get { return liveProjFactor; }
         set { liveProjFactor = value; }
      }

      public double WindProjFactor
      {
         get { return windProjFactor; }
         set { windProjFactor = value; }
      }

      public double BasicRainLoad
      {
         get { return basicRainLoad; }
         set { basicRainLoad = value; }
      }

      public double ImportanceForSnow
      {
         get { return importanceForSnow; }
         set { importanceForSnow = value; }
      }

      #endregion

      /// <summary>
      /// Looks up Name in the first nine type names and returns its position, so DutchHip
      /// ("CDutchHip") gives 3. ComGirder and every later type give -1, and so does an out-of-range
      /// type whose Name is empty.
      /// </summary>
      public int GetGirderTypeID()
      {
         String[] allowedTypes = new String[]
         {
         "CStdGirder",
         "CNonStdGirder",
         "CPrimeHip",
         "CDutchHip",
         "CCornerGirder",
         "CCaliforniaHip",
         "CCaliforniaPH",
         "CCaliforniaSub",
         "CAtlanticHip"
         };
         int index = 0;
         foreach (String t in allowedTypes)
         {
            if (Name == t)
            {
               return index;
            }
            index++;
         }
         return -1;
      }

      /// <summary>
      /// Expects the C-prefixed name: IsA("CPrimeHip") is true for a PrimeHip load, while
      /// IsA("PrimeHip") is false.
      /// </summary>
      public bool IsA(String NameToCheck)
      {
         return Name == NameToCheck;
      }

      /// <summary>
      /// Requires the exact same runtime type, so a derived instance never equals a base one.
      /// Doubles are compared exactly with ==, so a NaN field makes the object unequal to itself.
      /// Valid, Request, the overhang and cantilever setbacks, CornerIsCantilevered and the fascia
      /// beam fields are not compared.
      /// </summary>
      public override bool Equals(object obj)
      {
         // Check for null values and compare run-time types.
         if (obj == null || GetType() != obj.GetType())
            return false;

         GirderLoad gl = (GirderLoad)obj;
         return
            endJackTypeName == gl.endJackTypeName &&
            cornerTypeName == gl.cornerTypeName &&
            span == gl.span &&
            spacing == gl.spacing &&
            bearing == gl.bearing &&
            spanCarried == gl.spanCarried &&
            endSpanCarried == gl.endSpanCarried &&
            loadFrom == gl.loadFrom &&
            loadEnd == gl.loadEnd &&
            leftSideSetback == gl.leftSideSetback &&
            rightSideSetback == gl.rightSideSetback &&
            endSetback == gl.endSetback &&
            sideSlope == gl.sideSlope &&
            endSlope == gl.endSlope &&
            distToFrontGirder == gl.distToFrontGirder &&
            distToBackGirder == gl.distToBackGirder &&
            endJackType == gl.endJackType &&
            cornerType == gl.cornerType &&
            appliedTo == gl.appliedTo &&
            loadAppliedTo == gl.loadAppliedTo &&
            faceType == gl.faceType &&
            blockingType == gl.blockingType &&
            girderSnowFactor == gl.girderSnowFactor &&
            trapLoading == gl.trapLoading &&
            userSnowFactor == gl.userSnowFactor &&
            primeHipWithStoppedLoad == gl.primeHipWithStoppedLoad &&
            stopLoadDistance == gl.stopLoadDistance &&
            stopDistFromRight == gl.stopDistFromRight &&
            basicTCLiveLoad == gl.basicTCLiveLoad &&
            basicTCDeadLoad == gl.basicTCDeadLoad &&
            basicBCLiveLoad == gl.basicBCLiveLoad &&
            basicBCDeadLoad == gl.basicBCDeadLoad &&
            snow == gl.snow &&
            windMax == gl.windMax &&
            windMin == gl.windMin &&
            windInt == gl.windInt &&
            windIntMax == gl.windIntMax &&
            windIntMin == gl.windIntMin &&
            deadProjFactor == gl.deadProjFactor &&
            liveProjFactor == gl.liveProjFactor &&
            windProjFactor == gl.windProjFactor &&
            basicRainLoad == gl.basicRainLoad &&
            importanceForSnow == gl.importanceForSnow &&
            typeOfGirder == gl.typeOfGirder;
      }

      /// <summary>
      /// Handles null on either side. Two nulls are equal through the reference check, a null left
      /// side is unequal to anything else, and a null right side reaches Equals, which returns
      /// false.
      /// </summary>
      public static bool operator ==(GirderLoad s1, GirderLoad s2)
      {
         if (ReferenceEquals(s1, s2))
            return true;
         if (ReferenceEquals(s1, null))
            return false;

         return s1.Equals(s2);
      }

      /// <summary>
      /// Mirrors operator == with each result inverted, including the null cases.
      /// </summary>
      public static bool operator !=(GirderLoad s1, GirderLoad s2)
      {
         if (ReferenceEquals(s1, s2))
            return false;
         if (ReferenceEquals(s1, null))
            return true;

         return !s1.Equals(s2);
      }

      /// <summary>
      /// Uses only GetGirderTypeID, and Equals compares typeOfGirder, so equal loads always hash
      /// alike. All loads of one type share a hash, and every type from ComGirder on shares -1.
      /// Changing TypeOfGirder while the object sits in a hashed collection changes its hash.
      /// </summary>
      public override int GetHashCode()
      {
         return GetGirderTypeID();
      }

      #region ISerializable Members

      /// <summary>
      /// Runs during deserialization without Clear, so any field SetFields leaves unset keeps its
      /// C# default, for example girderSnowFactor 0 rather than 0.8. When the data has no
      /// "typeOfGirder" entry, the type comes from the "name" string: a stored "CAtlanticHip" gives
      /// AtlanticHip, and an unrecognised name gives StdGirder. SerializationInfo.GetString throws
      /// if "name" is also missing.
      /// </summary>
      private GirderLoad(SerializationInfo info, StreamingContext context)
      {
         SerializationHelper.SetFields(this, info, context);
         if (!SerializationHelper.ContainsName(info, "typeOfGirder"))
            typeOfGirder = MapGirderTypeStringToEnum(info.GetString("name"));
      }

      /// <summary>
      /// Field writing is left to SerializationHelper.GetFieldData. The constructor above looks up
      /// the "typeOfGirder" entry by name, so that field's serialized name must stay stable.
      /// </summary>
      void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
      {
         SerializationHelper.GetFieldData(this, info, context);
      }

      #endregion

      #region ICloneable Members

      /// <summary>
      /// MemberwiseClone copies every field, including those that Copy skips. The fields are value
      /// types, strings and an enum, so the clone shares no mutable objects with its source.
      /// </summary>
      public virtual object Clone()
      {
         return MemberwiseClone();
      }

      #endregion

      #region object overrides
      /// <summary>
      /// Returns without change for a null source or for itself. The null test goes through the
      /// overloaded operator ==, whose reference check reports true for a null argument. Request,
      /// WindIntMax, WindIntMin, BasicRainLoad, ImportanceForSnow, the overhang and cantilever
      /// setbacks, CornerIsCantilevered and the fascia beam fields are not assigned here and keep
      /// this object's values.
      /// </summary>
      public virtual void Copy(GirderLoad from)
      {
         if (from == null || ReferenceEquals(this, from))
            return;
         Valid = from.Valid;
         Span = from.Span;
         Spacing = from.Spacing;
         Bearing = from.Bearing;
         SpanCarried = from.SpanCarried;
         EndSpanCarried = from.EndSpanCarried;
         LoadFrom = from.LoadFrom;
         LoadTo = from.LoadTo;
         LeftSideSetback = from.LeftSideSetback;
         RightSideSetback = from.RightSideSetback;
         EndSetback = from.EndSetback;
         SideSlope = from.SideSlope;
         EndSlope = from.EndSlope;
         DistToFrontGirder = from.DistToFrontGirder;
         DistToBackGirder = from.DistToBackGirder;
         EndJackType = from.EndJackType;
         CornerType = from.CornerType;
         AppliedTo = from.AppliedTo;
         LoadAppliedTo = from.LoadAppliedTo;
         FaceType = from.FaceType;
         BlockingType = from.BlockingType;
         EndJackTypeName = from.EndJackTypeName;
         CornerTypeName = from.CornerTypeName;
         GirderSnowFactor = from.GirderSnowFactor;
         TrapLoading = from.TrapLoading;
         UserSnowFactor = from.UserSnowFactor;
         PrimeHipWithStoppedLoad = from.PrimeHipWithStoppedLoad;
         StopLoadDistance = from.StopLoadDistance;
         StopDistFromRight = from.StopDistFromRight;
         BasicTCLiveLoad = from.BasicTCLiveLoad;
         BasicTCDeadLoad = from.BasicTCDeadLoad;
         BasicBCLiveLoad = from.BasicBCLiveLoad;
         BasicBCDeadLoad = from.BasicBCDeadLoad;
         Snow = from.Snow;
         WindMax = from.WindMax;
         WindMin = from.WindMin;
         WindInt = from.WindInt;
         DeadProjFactor = from.DeadProjFactor;
         LiveProjFactor = from.LiveProjFactor;
         WindProjFactor = from.WindProjFactor;
         TypeOfGirder = from.TypeOfGirder;
      }

      /// <summary>
      /// Called only from the public constructor. It sets zero or empty defaults, except
      /// girderSnowFactor 0.8, the three projection factors 1.0 and ImportanceForSnow 1. Fields it
      /// skips, such as Request, WindIntMax, the overhang and cantilever setbacks and the fascia
      /// beam fields, keep the C# default of zero or false.
      /// </summary>
      private void Clear()
      {
         valid = false;
         span = 0;
         spacing = 0;
         bearing = 0;
         spanCarried = 0;
         endSpanCarried = 0;
         loadFrom = 0;
         loadEnd = 0;
         leftSideSetback = 0;
         rightSideSetback = 0;
         endSetback = 0;
         sideSlope = 0;
         endSlope = 0;
         distToFrontGirder = 0;
         distToBackGirder = 0;
         endJackType = 0;
         cornerType = 0;
         appliedTo = 0;
         loadAppliedTo = 0;
         faceType = 0;
         blockingType = 0;
         endJackTypeName = string.Empty;
         cornerTypeName = string.Empty;
         girderSnowFactor = (double)0.8;
         trapLoading = false;
         userSnowFactor = false;
         primeHipWithStoppedLoad = false;
         stopLoadDistance = 0;
         stopDistFromRight = false;
         basicTCLiveLoad = 0;
         basicTCDeadLoad = 0;
         basicBCLiveLoad = 0;
         basicBCDeadLoad = 0;
         snow = 0;
         windMax = 0;
         windMin = 0;
         windInt = 0;
         WindIntMin = 0;
         WindMax = 0;
         deadProjFactor = 1.0;
         liveProjFactor = 1.0;
         windProjFactor = 1.0;
         BasicRainLoad = 0;
         ImportanceForSnow = 1;
         TypeOfGirder = GirderType.StdGirder;
      }
      #endregion
      #region Private Members

      private bool valid;

      private int request;
      private double span;
      private double spacing;
      private double bearing;
      private double spanCarried;
      private double endSpanCarried;
      private double loadFrom;
      private double loadEnd;
      /// <summary>
      /// Code from 0 to 3 when written through AppliedToEnum, or -1 for an unlisted member.
      /// </summary>
      private int appliedTo;
      /// <summary>
      /// Code from 0 to 3 when written through LoadAppliedToEnum, or -1 for an unlisted member.
      /// </summary>
      private int loadAppliedTo;
      private double leftSideSetback;
      private double rightSideSetback;
      private double endSetback;
      private double endOverhangSetback;
      private double sideOverhangSetback;
      private double endCantileverSetback;
      private double sideCantileverSetback;
      private double sideSlope;
      private double endSlope;
      private double distToFrontGirder;
      private double distToBackGirder;
      /// <summary>
      /// Code from 0 to 2 when written through EndJackTypeEnum, or -1 for an unlisted member.
      /// </summary>
      private int endJackType;
      /// <summary>
      /// 3 for hip and 4 for regular framing; typeOfGirder decides whether these read as the ASCE7
      /// or the ACI variant.
      /// </summary>
      private int cornerType;
      private string endJackTypeName;
      private string cornerTypeName;
      private int faceType;
      private int blockingType;
      private double girderSnowFactor;
      private bool trapLoading;
      private bool userSnowFactor;
      private bool primeHipWithStoppedLoad;
      private double stopLoadDistance;
      private bool stopDistFromRight;
      private bool cornerIsCantilevered;
      /// <summary>
      /// True means EndOfCantilever; false means EndOfOverhang.
      /// </summary>
      private bool fasciaBeamIsOnCant;
      private double fasciaBeamLength;
      private double basicTCLiveLoad;
      private double basicTCDeadLoad;
      private double basicBCLiveLoad;
      private double basicBCDeadLoad;
      private double snow;
      private double windMax;
      private double windMin;
      private double windInt;
      private double windIntMax;
      private double windIntMin;
      private double deadProjFactor;
      private double liveProjFactor;
      private double windProjFactor;
      private double basicRainLoad;
      private double importanceForSnow;
      /// <summary>
      /// Drives Name, GetGirderTypeID, GetHashCode and the reading of cornerType.
      /// </summary>
      private GirderType typeOfGirder;

      #endregion
   }
}
