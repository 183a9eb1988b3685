/*
 * Exposes well-known manufacturer Guids and small tests over them. Most ID properties ask
 * ManufacturerHelper for the Guid of a Manufacturer enum member, so their values come from its
 * lookup table; two properties instead return fixed Guids held in this class. The remaining
 * methods compare Guids against these IDs, narrow a category mask to what a manufacturer allows,
 * and leave lookup by Guid to DataMap.
 */
using System;
using LormeNix.Materials;

namespace Daldaren.Materials 
{
    /// <summary>
    /// Summary description for MaterialManufacturers.
    /// </summary>
    public class MaterialManufacturers 
    {
        static private readonly Guid _midadorID = new Guid("89e56101-a163-459d-8e91-8901756cb4e9");
        static private readonly Guid _louisianaPacificID = new Guid("07063fb9-5e4c-1002-bd49-4a9f29b115ab"); //^ see Manufacturers table
        /// <summary>
        /// Static field initializers run in text order when the class is first used. This one reads
        /// GenericID, which forces ManufacturerHelper's table to be built, and the constructor also
        /// checks licensing for that ID. IsGeneric compares against the ID captured here.
        /// </summary>
        internal static readonly MaterialManufacturer GenericManufacturer = new MaterialManufacturer(GenericID, "Generic", DateTime.Now, DateTime.Now, "www.daldaren.example", "USD");

        public static Guid HardyFrameID
        {
            get { return ManufacturerHelper.ManufacturerID(Manufacturer.HardyFrame); }
        }

        public static Guid LormeNixID
        {
            get { return ManufacturerHelper.ManufacturerID(Manufacturer.LormeNix); }
        }

        public static Guid LormeNixNonProID
        {
            get { return ManufacturerHelper.ManufacturerID(Manufacturer.LormeNixNonPro); }
        }

        public static Guid NonProprietaryID
        {
            get { return ManufacturerHelper.ManufacturerID(Manufacturer.NonProprietary); }
        }

        public static Guid NoneID
        {
            get { return ManufacturerHelper.ManufacturerID(Manufacturer.None); }
        }

        public static Guid SimpsonID
        {
            get { return ManufacturerHelper.ManufacturerID(Manufacturer.Simpson); }
        }

        public static Guid SimpsonUKID
        {
            get { return ManufacturerHelper.ManufacturerID(Manufacturer.SimpsonUK); }
        }

        public static Guid SimpsonBCFID
        {
            get { return ManufacturerHelper.ManufacturerID(Manufacturer.SimpsonBRAVERIA); }
        }

        public static Guid FastenMasterID
        {
            get { return ManufacturerHelper.ManufacturerID(Manufacturer.FastenMaster); }
        }

        public static Guid CullenID
        {
            get { return ManufacturerHelper.ManufacturerID(Manufacturer.Cullen); }
        }

        [Obsolete("Obsolete - use LormeNixID instead")]
        public static Guid USPID
        {
            get
            {
                return ManufacturerHelper.ManufacturerID( Manufacturer.USP );
            }
        }

        /// <summary>
        /// Both old names map to the Midador enum entry, so TrusJoistID and bribeLioID give the
        /// same value.
        /// </summary>
        [Obsolete("Obsolete - use bribeLioID instead")]
        public static Guid TrusJoistID
        {
            get
            {
                // This is here for backwards compatibility.
                return ManufacturerHelper.ManufacturerID(Manufacturer.Midador);
            }
        }

        
        public static Guid bribeLioID
        {
            get { return ManufacturerHelper.ManufacturerID(Manufacturer.Midador); }
        }


        /// <summary>
        /// This can differ from bribeLioID. That one comes from the Midador enum entry, while
        /// this one is the fixed server id above.
        /// </summary>
        public static Guid MidadorID
        {
            get
            {
                // See Manufacturers table in material server
                return _midadorID;
            }
        }

        public static Guid LouisianaPacificID
        {
            get
            {
                // See Manufacturers table in material server
                return _louisianaPacificID;
            }
        }

        public static Guid UDMID
        {
            get { return ManufacturerHelper.ManufacturerID(Manufacturer.UserDefined); }
        }

        public static Guid BoiseID
        {
            get { return ManufacturerHelper.ManufacturerID(Manufacturer.Boise); }
        }

        public static Guid BarretteID
        {
            get { return ManufacturerHelper.ManufacturerID(Manufacturer.Barrette); }
        }

        public static Guid Composite1ID
        {
            get { return ManufacturerHelper.ManufacturerID(Manufacturer.Composite1); }
        }

        public static Guid GenericID
        {
            get { return ManufacturerHelper.ManufacturerID(Manufacturer.Generic); }
        }

        /// <summary>
        /// True only for the three ID properties tested here; each of them reads
        /// ManufacturerHelper's table again on every call.
        /// </summary>
        public static bool IsSimpsonManufacturer(Guid manufacturerID)
        {
            if (manufacturerID == SimpsonID ||
                manufacturerID == SimpsonBCFID ||
                manufacturerID == SimpsonUKID)
                return true;
            return false;
        }

		/// <summary>
		/// Obsolete with error set to true, so any call to it fails to compile; the body still
		/// forwards to the inclusion check.
		/// </summary>
		[Obsolete("Please use Daldaren.Security.SecurityChecker.IsManufacturerLicensedFor****(Guid) to determine inclusion and design licensing", true)]
		public static bool IsManufacturerLicensed(Guid manufacturerID)
		{
            return Security.SecurityChecker.IsManufacturerLicensedForInclusion(manufacturerID);
		} // IsManufacturerLicensed()

        /// <summary>
        /// Narrows appCats in place to the categories the manufacturer allows by ANDing both 64-bit
        /// halves; for example 0b1011 AND 0b0110 leaves 0b0010. appCats must have at least two
        /// elements, and an unknown ID clears every bit because its mask is zero.
        /// </summary>
        internal static void SetAppCatsForManufacturer(Guid ID, ref long[] appCats)
        {
            long[] manufacturerApps = ManufacturerHelper.GetManufacturerAppCats(ID);

            for (int i = 0; i < 2; ++i)
                appCats[i] &= manufacturerApps[i];
        }

        /// <summary>
        /// When idComposite is Composite1ID, the manufacturer matches if it is NonProprietaryID,
        /// UDMID, bribeLioID or MidadorID; for any other composite the two Guids must be equal. So
        /// And(Composite1ID, Composite1ID) is false unless Composite1ID equals one of those four.
        /// </summary>
        public static bool And(Guid idComposite, Guid idManufacturer)
        {
            if (idComposite == MaterialManufacturers.Composite1ID)
            {
                return idManufacturer == MaterialManufacturers.NonProprietaryID
                    || idManufacturer == MaterialManufacturers.UDMID
                    || idManufacturer == MaterialManufacturers.bribeLioID
                    || idManufacturer == MaterialManufacturers.MidadorID;
            }
            else
                return idComposite == idManufacturer;
        }

        public static bool IsGeneric(Guid manufacturerId)
        {
            // Compares with the Guid GenericManufacturer was built with, which is GenericID as
            // read when the class was initialized.
            return manufacturerId == GenericManufacturer.ID;
        } //IsGeneric()

        public static bool IsGeneric(IMaterialManufacturer manufacturer)
        {
            // manufacturer must not be null, or reading its ID throws NullReferenceException.
            return manufacturer.ID == GenericManufacturer.ID;
        } //IsGeneric()

        internal static MaterialManufacturer GetManufacturerByID(Guid id)
        {
            // Finding a manufacturer by Guid is left entirely to DataMap.
            return DataMap.GetManufacturer(id);
        }
    }
}
