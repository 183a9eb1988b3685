/*
 * Wraps a zone area given at construction so a property grid can show it read-only as an Area,
 * with localized name, description and sort hints. It supplies fixed display texts and no
 * underlying base properties object.
 */
using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.LoadingStandards.UnfactoredSnow {
    [Serializable()]
    public class DisplayUnfactoredSnowZoneProperties : DisplayPropertiesBase {
        public DisplayUnfactoredSnowZoneProperties( float zoneArea ) {
            this.zoneArea = zoneArea;
		}

		[Browsable(false)]
		public override PropertiesBase GetBaseProperties() {
			// No separate properties object backs this display, so callers get null.
			return null;
		}

        // This is what is displayed in the property grid:
        [CategorySortHint(Strings.ID.EU_PG_UnfSnowZoneGeominfo,CategorySortHint.Order.Second)]
        [SortHint(SortHint.Order.Third)]
        [LocDisplayName(Strings.ID.EU_PG_UnfactSnowZoneArea)]
        [LocDescription(Strings.ID.EU_PG_UnfactSnowZoneAreaDesc)]
        [ReadOnly(true)]
        public Area ZoneArea {
            // A new Area is built from the stored float on every read.
            get { return new Area(zoneArea); }
        }

        [Browsable(false)]
        public override string DisplayPropertyName {
            // Reuses the type name, so both show the same fixed text.
            get { return DisplayPropertyTypeName; }
        }

		[Browsable(false)]
		public override string DisplayPropertyTypeName {
			get {return "Unfactored Snow Zone"; }
		}
        #region constant member data
        /// <summary>
        /// Assigned only in the constructor; nothing else writes it.
        /// </summary>
        private float zoneArea;
        #endregion //constant member data
    }
}
