/*
 * Presents one external connection in a property grid: the selected imported connector design, an
 * equivalent-product string shown only under a licence and supplier check, and read-only location,
 * face, chord and member names. Every geometry and member value is read live from the connection
 * info provider on each get, so the provider must be set before the grid reads them. The solution
 * list is created once and kept; assigning Solutions only copies the chosen design into that same
 * list.
 */
using System;
using System.Linq;

using System.ComponentModel;
using LocalStrings = Daldaren.LocalizedStrings.Strings;

using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Geometry.Objects;
using LormeNix.ModeledTruss;

using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    public class DisplayExternalConnectionProperties : DisplayPropertiesBase
    {
        /// <summary>
        /// Source for all geometry and member getters; if it is null, those getters throw
        /// NullReferenceException.
        /// </summary>
        IExternalConnectionInfoProvider _connectionInfoProvider;
        /// <summary>
        /// Non-null after either constructor, because a null argument is replaced by an empty
        /// imported list.
        /// </summary>
        ImportedConnectorList _solutionList = null;

        /// <summary>
        /// Visibility of the equivalent row follows exactly the dual-spec rule below.
        /// </summary>
        [Browsable(false)]
        private bool AllowLormenixEquivalent
        {
            get { return AllowDualSpec; }
        }

        [Browsable(false)]
        private bool AllowDualSpec
        {
            get
            {
                // True only if licensed, a manufacturer with the LormeNix ID is in the map, and
                // the selected design's SupplierID equals that manufacturer's Name; a missing list
                // or design gives false through the null-conditional chain.
                if (Daldaren.Security.SecurityChecker.IsLicensedForDualSpec)
                {
                    // Compare the selected design's supplier with the LormeNix manufacturer, if available
                    IMaterialManufacturer matMfg = Daldaren.Materials.DataMap.Manufacturers.FirstOrDefault(m => m.ID == MaterialManufacturers.LormeNixID);
                    return matMfg != null && Solutions?.SelectedDesign?.SupplierID == matMfg.Name;
                }


                return false;
            }
        }

        [Browsable(false)]
        public IExternalConnectionInfoProvider ConnectionInfoProvider
        {
            get { return _connectionInfoProvider; }
            set { _connectionInfoProvider = value; }
		}

        #region Solution
        /// <summary>
        /// Refreshing all properties after a change lets the equivalent row's visibility and value
        /// follow the newly selected design.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [SortHint((ushort)80)]
        [CategorySortHintAttribute(LocalStrings.ID.ConnectionCategory, (ushort)1)]
        [LocDisplayNameAttribute(LocalStrings.ID.PrimaryConnectionSolution)]
        [LocDescriptionAttribute(LocalStrings.ID.PrimaryConnectionSolutionDescription)]
        public ImportedConnectorList Solutions
        {
            get { return _solutionList; }
            set {
                // The existing list instance is kept and only its SelectedDesign is copied, so a
                // null value throws here.
                if (_solutionList != null) _solutionList.SelectedDesign = value.SelectedDesign;
            }
        }
        #endregion

        #region LormeNix Equivalent

        /// <summary>
        /// The string is the name of the private AllowLormenixEquivalent property; renaming one
        /// requires renaming the other.
        /// </summary>
        [DynamicBrowsable("AllowLormenixEquivalent")]
        [SortHint((ushort)81)]
        [CategorySortHintAttribute(LocalStrings.ID.ConnectionCategory, (ushort)1)]
        [LocDisplayNameAttribute(LocalStrings.ID.LormeNixEquivalent)]
        [LocDescriptionAttribute(LocalStrings.ID.LormeNixEquivalentDescription)]
        public string LormeNixEquivalent
        {
            get
            {
                // Checked again here, so the value is empty even if the row is shown.
                if (AllowLormenixEquivalent)
                {
                    return Daldaren.Shared.Properties.Hangers.HangerUtilities.GetLormenixEquivalent(Solutions);
                }
                return string.Empty;
            }
        }
        #endregion

        #region Connection Geometry
        [SortHint((ushort)82)]
        [CategorySortHintAttribute(LocalStrings.ID.ConnectionSettingsCategory, (ushort)2)]
        [LocDisplayNameAttribute(LocalStrings.ID.Location)]
        [LocDescriptionAttribute(LocalStrings.ID.LocationDescription)]
        public Distance LocationX
        {
            // The provider's X coordinate is converted with DistanceFromSuite, then wrapped with 0
            // and float.MaxValue as the remaining Distance arguments.
            get { return new Distance(UnitsFactory.DefaultInstance.DistanceFromSuite(_connectionInfoProvider.ExternalConnectionInfo.Location.X), 0f, float.MaxValue); }
        }

        [SortHint((ushort)83)]
        [CategorySortHintAttribute(LocalStrings.ID.ConnectionSettingsCategory, (ushort)2)]
        [LocDisplayNameAttribute(LocalStrings.ID.ConnectionFace)]
        [LocDescriptionAttribute(LocalStrings.ID.ConnectionFaceDescription)]
        public string ConnectionFace
        {
            get { return _connectionInfoProvider.DisplayConnectionLocation; }
        }

        [SortHint((ushort)84)]
        [CategorySortHintAttribute(LocalStrings.ID.ConnectionSettingsCategory, (ushort)2)]
        [LocDisplayNameAttribute(LocalStrings.ID.ConnectionMember)]
        [LocDescriptionAttribute(LocalStrings.ID.ConnectionMemberDescription)]
        public string ChordType
        {
            get { return _connectionInfoProvider.DisplayChordType; }
        }
        #endregion

        #region Connected Members
        [SortHint((ushort)85)]
        [CategorySortHintAttribute(LocalStrings.ID.ConnectedMembersCategory, (ushort)3)]
        [LocDisplayNameAttribute(LocalStrings.ID.SupportedMemberName)]
        [LocDescriptionAttribute(LocalStrings.ID.SupportMemberNameDescription)]
        public string SupportingMemberName
        {
            get { return _connectionInfoProvider.DisplaySupportingMemberName; }
        }

        [RefreshProperties(RefreshProperties.All)]
        [SortHint((ushort)86)]
        [CategorySortHintAttribute(LocalStrings.ID.ConnectedMembersCategory, (ushort)3)]
        [LocDisplayNameAttribute(LocalStrings.ID.SupportedMemberNames)]
        [LocDescriptionAttribute(LocalStrings.ID.SupportedMemberNamesDescription)]
        public string SupportedMemberNames
        {
            // Names are joined with a bare comma, for example "A,B"; an empty sequence gives an
            // empty string.
            get { return String.Join(",", _connectionInfoProvider.DisplaySupportedMemberNames); }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Passing null makes the main constructor create an empty imported list.
        /// </summary>
        public DisplayExternalConnectionProperties(IExternalConnectionInfoProvider externalConnectionInfoProvider)
            :this(null, externalConnectionInfoProvider) { }

        public DisplayExternalConnectionProperties(ImportedConnectorList solutionList, IExternalConnectionInfoProvider connectionInfoProvider)
        {
            _connectionInfoProvider = connectionInfoProvider;

            if (solutionList != null) { _solutionList = solutionList; }
            else { _solutionList = new ImportedConnectorList(ConnectorList.ConnectorDesignType.Imported); }
        }
        #endregion

        #region Properties
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            // Fixed text, not taken from the localized string table.
            get { return "External Connection"; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return "External Connection"; }
        }
        #endregion
    }
}
