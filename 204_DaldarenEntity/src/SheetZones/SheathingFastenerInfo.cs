/*
 * Gathers the nailing lines of a sheet zone's members into perimeter and internal collections at
 * construction. It then reports fastener totals, the primary fastener material and a display name
 * for the zone. The constructor must store the zone before InitializeNailingLines runs, since that
 * method reads it. GetAttachedFastenerQuantity does not use the collections; it recounts from the
 * zone's members on each call.
 */
#region

using System.Collections.Generic;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

#endregion

namespace Daldaren.Entity.SheetZones
{
    public class SheathingFastenerInfo
    {
        #region Fields

        private readonly ISheetZone zone;

        private readonly NailingLineCollection primaryPerimeterNailingLines = new NailingLineCollection();
        private readonly NailingLineCollection primaryInternalNailingLines = new NailingLineCollection();
        #endregion

        #region Constructors

        private SheathingFastenerInfo() { }

        public SheathingFastenerInfo(ISheetZone sheetZoneReportingOn)
        {
            zone = sheetZoneReportingOn;
            InitializeNailingLines();
        }

        #endregion

        #region Properties - Public

        public NailingLineCollection PrimaryPerimeterNailingLines => primaryPerimeterNailingLines;
        public NailingLineCollection PrimaryInternalNailingLines => primaryInternalNailingLines;

        public string SheetZoneName
        {
            get
            {
                // When the zone is its parent wall's automatic zone, a localized label replaces
                // the entity name.
                if (((IWoodWall)((IBelongInWall)Zone).ParentWall).AutoSheetZone == Zone)
                    return LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.UI_FASTENERNOTECUSTOMER_AUTODISPLY);

                return zone.EntityName;
            }
        }

        /// <summary>
        /// Recomputed on each access by summing FastenerCount over both collections.
        /// </summary>
        public int QuantityOfPrimaryFasteners => NumberOfPrimaryPerimeterFasteners + NumberOfPrimaryInternalFasteners;

        public string PrimaryFastenerMaterialName => ZoneProps.FastenerPrimary.SelectedMaterialName;

        public ISheetZone Zone => zone;

        public bool IsLooseFasteners => ZoneProps.LooseFasteners;
        #endregion

        #region Properties - Private

        private SheetZoneProperties ZoneProps => zone.Properties;

        private int NumberOfPrimaryPerimeterFasteners => NumberOfFasteners(PrimaryPerimeterNailingLines);

        private int NumberOfPrimaryInternalFasteners => NumberOfFasteners(PrimaryInternalNailingLines);
        #endregion

        #region Methods - Private

        private int NumberOfFasteners(NailingLineCollection nailingLines)
        {
            var total = 0;

            foreach (var item in nailingLines)
                total += item.FastenerCount;

            return total;
        }

        private void InitializeNailingLines()
        {
            foreach (var entity in EntityEnumerableUtilities.Filter(Zone.Entities, false, typeof(ISheetMember)))
                foreach (var nailingLine in ((ISheetMember)entity).NailingLines)
                {
                    // Initialization writes LooseFasteners on every nailing line from the zone's
                    // primary attachment, changing the lines themselves. Lines at any location
                    // other than Perimeter or Internal are not collected.
                    nailingLine.Properties.LooseFasteners = Zone.Properties.AttachmentPrimary == Attachment.Loose;
                    switch (nailingLine.Properties.NailingLineLocation)
                    {
                        case NailingLineLocation.Perimeter:
                            PrimaryPerimeterNailingLines.TryAdd(nailingLine);
                            break;
                        case NailingLineLocation.Internal:
                            PrimaryInternalNailingLines.TryAdd(nailingLine);
                            break;
                    }
                }
        }

        /// <summary>Quantity of nails for attached nailing lines</summary>
        public int GetAttachedFastenerQuantity()
        {
            var result = 0;
            // The set makes a nailing line shared by several members count only once.
            var countedLines = new HashSet<object>();
            foreach (var entity in EntityEnumerableUtilities.Filter(Zone.Entities, false, typeof(ISheetMember)))
            {
                var sheetMember = (ISheetMember)entity;
                // Loose members are skipped, so their fasteners are left out of the attached
                // quantity.
                if (!sheetMember.IsLooseMember)
                    foreach (var nailingLine in sheetMember.NailingLines)
                        if (countedLines.Add(nailingLine))
                            result += nailingLine.FastenerCount;
            }
            return result;
        }
        #endregion
    }
}
