/*
 * Builds, once per process in the static constructor, a table indexed by Manufacturer enum value
 * that pairs each manufacturer with a Guid and a 128-bit mask of the material application
 * categories it may supply. The Guid comes from an MfgIDAttribute on the enum member, and each
 * ValidFor* attribute found on that member adds every member of one category group to the mask.
 * The internal methods then map an enum value to its Guid, a Guid back to its enum value, and a
 * Guid to its mask. None of the other methods writes to the table.
 */
using LormeNix.Materials;
using System;
using System.Reflection;

namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for ManufacturerHelper.
	/// </summary>
	internal class ManufacturerHelper
	{
        /// <summary>
        /// One row of the lookup; the row's position in MfgLookup is the Manufacturer value it
        /// describes.
        /// </summary>
        private struct MfgMetaData
        {
            public Guid MfgID;
            /// <summary>
            /// Two longs form a 128-bit set: category value v is bit v % 64 of element v / 64.
            /// </summary>
            public long[] ValidAppCats;
        }

        /// <summary>
        /// Its length equals the number of Manufacturer names, and it is filled only by the static
        /// constructor.
        /// </summary>
        private static MfgMetaData[] MfgLookup;

        /// <summary>
        /// The static constructor runs before any member of the class is first used, so
        /// ManufacturerID and the other lookups always see a complete table.
        /// </summary>
        static ManufacturerHelper()
		{
            // Each category group is expanded into its members once, here, and not again for every
            // manufacturer in the loop below.
            MaterialApplicationCategoryCollection beamAppCats = MatCatHelper.GetAllCategoryMembers(MaterialApplicationCategory.Beam);
            MaterialApplicationCategoryCollection bracingAppCats = MatCatHelper.GetAllCategoryMembers(MaterialApplicationCategory.Bracing);
            MaterialApplicationCategoryCollection connectorAppCats = MatCatHelper.GetAllCategoryMembers(MaterialApplicationCategory.FramingConnectors);
            MaterialApplicationCategoryCollection floorMemberAppCats = MatCatHelper.GetAllCategoryMembers(MaterialApplicationCategory.FloorMembers);
            MaterialApplicationCategoryCollection postAppCats = MatCatHelper.GetAllCategoryMembers(MaterialApplicationCategory.Post);
            MaterialApplicationCategoryCollection reinforcementAccessoriesAppCats = MatCatHelper.GetAllCategoryMembers(MaterialApplicationCategory.ReinforcementAccessories);
            MaterialApplicationCategoryCollection roofMemberAppCats = MatCatHelper.GetAllCategoryMembers(MaterialApplicationCategory.RoofMembers);
            MaterialApplicationCategoryCollection sheathingAppCats = MatCatHelper.GetAllCategoryMembers(MaterialApplicationCategory.Sheathing);
            MaterialApplicationCategoryCollection trussAppCats = MatCatHelper.GetAllCategoryMembers(MaterialApplicationCategory.Truss);
            MaterialApplicationCategoryCollection trussConAppCats = MatCatHelper.GetAllCategoryMembers(MaterialApplicationCategory.TrussConnectors);
            MaterialApplicationCategoryCollection wallMemberAppCats = MatCatHelper.GetAllCategoryMembers(MaterialApplicationCategory.WallMembers);

            // Sizing by the count of names and indexing by value needs the enum values to run from
            // 0 to count-1 without gaps; a value at or past the count would throw
            // IndexOutOfRangeException at MfgLookup[mfg].
            int numOfManufacturers = Enum.GetNames(typeof(Manufacturer)).Length;
            MfgLookup = new MfgMetaData[numOfManufacturers];

            // Unboxing each boxed enum value straight to int needs Manufacturer's underlying type
            // to be int; any other underlying type would throw InvalidCastException here.
            foreach(int mfg in Enum.GetValues(typeof(Manufacturer)))
            {
                MfgLookup[mfg].MfgID = Calc_MfgIDAttribute((Manufacturer)mfg);
                // Each manufacturer gets its own zeroed mask, so one with no ValidFor attributes
                // ends up allowing no categories.
                MfgLookup[mfg].ValidAppCats = new long[2];  // two longs = 128 bits

                // The checks are independent, so a manufacturer with several ValidFor attributes
                // gets the union of those groups; a category shared by two groups just sets the
                // same bit twice.
                if (Calc_ValidForBeam((Manufacturer)mfg))
                    SetBitMask(beamAppCats, ref MfgLookup[mfg].ValidAppCats);
                if (Calc_ValidForBracing((Manufacturer)mfg))
                    SetBitMask(bracingAppCats, ref MfgLookup[mfg].ValidAppCats);
                if (Calc_ValidForConnector((Manufacturer)mfg))
                    SetBitMask(connectorAppCats, ref MfgLookup[mfg].ValidAppCats);
                if (Calc_ValidForFloorMember((Manufacturer)mfg))
                    SetBitMask(floorMemberAppCats, ref MfgLookup[mfg].ValidAppCats);
                if (Calc_ValidForPost((Manufacturer)mfg))
                    SetBitMask(postAppCats, ref MfgLookup[mfg].ValidAppCats);
                if (Calc_ValidForReinforcementAccessory((Manufacturer)mfg))
                    SetBitMask(reinforcementAccessoriesAppCats, ref MfgLookup[mfg].ValidAppCats);
                if (Calc_ValidForRoofMember((Manufacturer)mfg))
                    SetBitMask(roofMemberAppCats, ref MfgLookup[mfg].ValidAppCats);
                if (Calc_ValidForSheathing((Manufacturer)mfg))
                    SetBitMask(sheathingAppCats, ref MfgLookup[mfg].ValidAppCats);
                if (Calc_ValidForTruss((Manufacturer)mfg))
                    SetBitMask(trussAppCats, ref MfgLookup[mfg].ValidAppCats);
                if (Calc_ValidForTrussConnector((Manufacturer)mfg))
                    SetBitMask(trussConAppCats, ref MfgLookup[mfg].ValidAppCats);
                if (Calc_ValidForWallMember((Manufacturer)mfg))
                    SetBitMask(wallMemberAppCats, ref MfgLookup[mfg].ValidAppCats);
			}

            beamAppCats = null;
            bracingAppCats = null;
            connectorAppCats = null;
            floorMemberAppCats = null;
            postAppCats = null;
            reinforcementAccessoriesAppCats = null;
            roofMemberAppCats = null;
            sheathingAppCats = null;
            trussAppCats = null;
            trussConAppCats = null;
            wallMemberAppCats = null;
        }

        private static void SetBitMask(MaterialApplicationCategoryCollection appCats,
                                       ref long[] mask)
        {
            foreach (MaterialApplicationCategory appCat in appCats)
            {
                int appCatAsInt = (int)appCat;
                // For category value 70, whichLong is 1 and C# masks a long shift count to its low
                // six bits (70 & 63 = 6), so bit 6 of mask[1] is set. A value of 128 or more would
                // index past the two-element array and throw.
                int whichLong = appCatAsInt / 64;
                long bit = (long)1 << appCatAsInt;
                // OR keeps the bits that earlier groups already set.
                mask[whichLong] |= bit;
            }
        }

        internal static Guid ManufacturerID(Manufacturer mfg)
        {
            // Indexes the table directly by enum value; a value outside the table throws
            // IndexOutOfRangeException.
            return MfgLookup[(int)mfg].MfgID;
        }

        internal static Manufacturer ManufacturerFromID(Guid manufacturerID)
        {
            Manufacturer retval = Manufacturer.None;

            // A linear scan that stops at the first row whose Guid matches and casts that row's
            // index back to the enum; an unknown Guid leaves the result at Manufacturer.None.
            for (int i = 0; i < MfgLookup.Length; i++)
			{
                if (MfgLookup[i].MfgID == manufacturerID)
                {
                    retval = (Manufacturer)i;
                    break;
                }
			}

            return retval;
        }

        internal static long[] GetManufacturerAppCats(Guid id)
        {
            long[] retVal = new long[2];
            // There is no break, so if two rows shared a Guid the last one would win; an unknown
            // Guid returns the fresh zero mask, meaning no categories are allowed.
            for (int i = 0; i < MfgLookup.Length; i++)
            {
                if (MfgLookup[i].MfgID == id)
                    retVal = MfgLookup[i].ValidAppCats;
            }
            return retVal;
        }

        private static Guid Calc_MfgIDAttribute(Manufacturer mfg)
        {
            // Created before the attribute check and kept when the member has no MfgIDAttribute,
            // so such a manufacturer gets a random Guid that differs from one process run to the
            // next.
            Guid id = Guid.NewGuid();

            // Reflection reaches the enum member's field by the name ToString returns and reads
            // the attribute from that field.
            object[] attArray = (mfg.GetType().GetField(mfg.ToString())).GetCustomAttributes(typeof(MfgIDAttribute), false);
            if ((attArray == null) || (attArray.Length == 0))
            {
                // nothing? Then it gets a Guid...
            }
            else
            {
                id = (attArray[0] as MfgIDAttribute).MfgID; // cheeky cast but safetychecked!
            }
            return id;
        }

        private static bool GetValidFlag(Manufacturer mfg, Type attributeType)
        {
            bool flag = false; //default
            // Only whether an attribute of attributeType is present counts; nothing inside the
            // attribute is read.
            object[] attArray = (mfg.GetType().GetField(mfg.ToString())).GetCustomAttributes(attributeType, false);
            if ((attArray == null) || (attArray.Length == 0))
            {
                // nothing? Then it is false...
            }
            else
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Each Calc_ValidFor* wrapper fixes the attribute type for one category group checked in
        /// the static constructor.
        /// </summary>
        private static bool Calc_ValidForBeam(Manufacturer mfg)
        {
            return GetValidFlag(mfg, typeof(ValidForBeam));
        }

        private static bool Calc_ValidForBracing(Manufacturer mfg)
        {
            return GetValidFlag(mfg, typeof(ValidForBracing));
        }

        private static bool Calc_ValidForFloorMember(Manufacturer mfg)
        {
            return GetValidFlag(mfg, typeof(ValidForFloorMember));
        }

        private static bool Calc_ValidForConnector(Manufacturer mfg)
        {
            return GetValidFlag(mfg, typeof(ValidForConnector));
        }

        private static bool Calc_ValidForPost(Manufacturer mfg)
        {
            return GetValidFlag(mfg, typeof(ValidForPost));
        }

        private static bool Calc_ValidForReinforcementAccessory(Manufacturer mfg)
        {
            return GetValidFlag(mfg, typeof(ValidForReinforcementAccessory));
        }

        private static bool Calc_ValidForRoofMember(Manufacturer mfg)
        {
            return GetValidFlag(mfg, typeof(ValidForRoofMember));
        }

        private static bool Calc_ValidForSheathing(Manufacturer mfg)
        {
            return GetValidFlag(mfg, typeof(ValidForSheathing));
        }

        private static bool Calc_ValidForTruss(Manufacturer mfg)
        {
            return GetValidFlag(mfg, typeof(ValidForTruss));
        }

        private static bool Calc_ValidForTrussConnector(Manufacturer mfg)
        {
            return GetValidFlag(mfg, typeof(ValidForTrussConnector));
        }

        private static bool Calc_ValidForWallMember(Manufacturer mfg)
        {
            return GetValidFlag(mfg, typeof(ValidForWallMember));
        }

	}
}
