using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LormeNix.Bearings;
using LormeNix.ConnectionDesign.API;
using LormeNix.ConnectionDesign.Data;
using LormeNix.ConnectionDesign.Engine;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectionDesign.Utilities;
using LormeNix.Defaults;
using LormeNix.EngineeringInterfaces;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Pieces;
using LormeNix.TrussBase;
using ConnectionType = LormeNix.ConnectionDesign.Objects.ConnectionType;
using DataMaterialType = LormeNix.ConnectionDesign.Interfaces.DataMaterialType;
using UserLevel = LormeNix.ConnectionDesign.Interfaces.UserLevel;
using Point2D = LormeNix.Geometry.Point2D;

namespace LormeNix.ConnectionDesign.Utilities.Trusses
{
    /// <summary>
    /// 	<para>This object provides access to the connection design functionality to instantiate the collection
    /// and populate any fields that don't require user interaction. The populated classes will return the xml
    /// data filtered to just the hanger groups required by the selected design code and design region.</para>
    /// </summary>
    public static class ConnectionDesignTrusses
    {
        #region EditConnectionOptions

        /// <summary>
        /// 	<para>This edits the design options for the connection design.</para>
        /// </summary>
        /// <param name="almedexTruss">
        /// 			<para>The truss containing settings used by the connector editor.</para></param>
        /// <returns>
        /// <para>This method returns the result of the connector options dialog.</para></returns>
        public static DialogResult EditTrussDesignOptions(IAlmedexTruss almedexTruss)
        {
            return EditDesignOptions(almedexTruss?.Defaults?.ExternalConnectionOptionsCollection);
        }

        /// <summary>
        /// 	<para>This edits the design options for the connection design.</para>
        /// </summary>
        /// <param name="externalConnectionOptionsCollection">
        /// 			<para>The truss containing details such as the temperature, material type and repair code.</para></param>
        /// <returns>
        /// <para>This method returns the result of the connector options dialog.</para></returns>
        public static DialogResult EditDesignOptions(IExternalConnectionOptionsCollection externalConnectionOptionsCollection)
        {
            DialogResult dlgResult = DialogResult.None;
            if (externalConnectionOptionsCollection != null)
            {
                // Each chord's options are edited on a fresh ConnectionOptions copy. The stored
                // options change only when the dialog returns OK, so Cancel leaves them as they
                // were.
                var topExternalConnectionOptions = externalConnectionOptionsCollection[ExternalConnectionType.TopChordConnection] as ExternalConnectionOptions;
                var bottomExternalConnectionOptions = externalConnectionOptionsCollection[ExternalConnectionType.BottomChordConnection] as ExternalConnectionOptions;
                // A copy is created only for a chord whose stored options are the
                // ExternalConnectionOptions type. Otherwise null is passed to the copy calls and
                // the editor for that chord.
                ConnectionOptions topConnectionOptions = topExternalConnectionOptions != null ? new ConnectionOptions() : null;
                ConnectionOptions bottomConnectionOptions = bottomExternalConnectionOptions != null ? new ConnectionOptions() : null;
                ConnectionDesignUtils.CopyConnectionOptions(topExternalConnectionOptions, topConnectionOptions);
                ConnectionDesignUtils.CopyConnectionOptions(bottomExternalConnectionOptions, bottomConnectionOptions);

                dlgResult = ConnectionDesignAPI.Instance.EditDesignOptions(topConnectionOptions, bottomConnectionOptions, new Guid());
                if (dlgResult == DialogResult.OK)
                {
                    ConnectionDesignUtils.CopyConnectionOptions(topConnectionOptions, topExternalConnectionOptions);
                    ConnectionDesignUtils.CopyConnectionOptions(bottomConnectionOptions, bottomExternalConnectionOptions);
                }
            }
            return dlgResult;
        }

        #endregion EditConnectionOptions

        /// <summary>
        /// 	<para>This method creates a hanger without designing it and retrieves the hanger area found. It will look
        /// up the region from the truss's design information.</para>
        /// </summary>
        /// <param name="almedexTruss">
        /// 			<para>The truss containing settings used to create a connector and create the pieces within it.</para></param>
        /// <param name="externalConnectionInfo">
        /// 			<para>The truss containing the connection information.</para></param>
        /// <param name="country">
        /// 			<para>The connector design country, USA or Canada..</para></param>
        /// <returns>
        /// 	<para>The hanger area found for the connection.</para>
        /// </returns>
        public static List<PointF> GetHangerArea(IAlmedexTruss almedexTruss, ExternalConnectionInfo externalConnectionInfo, MANAGED_CTRY_CODE country)
        {
            // A new Guid() is the all-zero Guid. Every overload without a facilityId passes it
            // through unchanged.
            return GetHangerArea(almedexTruss, externalConnectionInfo, country, new Guid());
        }

        public static List<PointF> GetHangerArea(IAlmedexTruss almedexTruss, ExternalConnectionInfo externalConnectionInfo, MANAGED_CTRY_CODE country, Guid facilityId)
        {
            List<PointF> hangerArea = null;

            HangerDesignRecord designRecord;
            // The private DesignConnection overload gives back a record only when the design
            // succeeds. On failure, or when the truss has no pieces, this method returns null.
            if (almedexTruss?.Pieces != null
                && DesignConnection(almedexTruss, externalConnectionInfo, country, out designRecord, facilityId))
            {
                // The hanger area comes from the fixing record chosen by ConnectionDesignHelper,
                // with the flag set to true. When no fixing is selected the result stays null.
                FixingDesignRecord record = ConnectionDesignHelper.GetSelectedFixingDesignRecord(designRecord, true);
                if (record != null)
                {
                    hangerArea = record.HangerArea;
                }
            }

            return hangerArea;
        }

        /// <summary>
        /// 	<para>This method designs all the connections on a truss.</para>
        /// </summary>
        /// <param name="almedexTruss">
        /// 			<para>The truss containing settings used by the connector editor.</para></param>
        /// <param name="country">
        /// 			<para>The connector design country, USA or Canada..</para></param>
        /// <param name="ExcludedArea">
        /// 			<para>The area of the truss to exclude from hanger positions.</para></param>
        /// <param name="getExtraHangerData">
        /// 			<para>A delegate to override the extra data in a HangerRecord.</para></param>
        public static void DesignConnections(IAlmedexTruss almedexTruss, MANAGED_CTRY_CODE country, ExcludedDesignArea ExcludedArea, HangerDataManager.ExtraHangerDataDelegate getExtraHangerData)
        {
            DesignConnections(almedexTruss, country, ExcludedArea, getExtraHangerData, new Guid());
        }

        /// <summary>
        /// 	<para>This method designs all the connections on a truss.</para>
        /// </summary>
        /// <param name="almedexTruss">
        /// 			<para>The truss containing settings used by the connector editor.</para></param>
        /// <param name="country">
        /// 			<para>The connector design country, USA or Canada..</para></param>
        /// <param name="ExcludedArea">
        /// 			<para>The area of the truss to exclude from hanger positions.</para></param>
        /// <param name="getExtraHangerData">
        /// 			<para>A delegate to override the extra data in a HangerRecord.</para></param>
        /// <param name="facilityId">
        /// 			<para>An Id for the facility loading the resource.</para>
        /// 		</param>
        public static void DesignConnections(IAlmedexTruss almedexTruss, MANAGED_CTRY_CODE country, ExcludedDesignArea ExcludedArea, HangerDataManager.ExtraHangerDataDelegate getExtraHangerData, Guid facilityId)
        {
            if (almedexTruss != null
                && almedexTruss.Pieces != null)
            {
                DesignConnectionList(almedexTruss, country, ExcludedArea, getExtraHangerData, facilityId);
            }
        }

        /// <summary>
        /// 	<para>This method designs the connection  on a truss for a given external connection</para>
        /// </summary>
        /// <param name="almedexTruss">
        /// 			<para>The truss containing settings used by the connector editor.</para></param>
        /// <param name="externalConnectionInfo">
        /// 			<para>The truss containing the connection information.</para></param>
        /// <param name="country">
        /// 			<para>The connector design country, USA or Canada..</para></param>
        /// <param name="ExcludedArea">
        /// 			<para>The area of the truss to exclude from hanger positions.</para></param>
        /// <param name="getExtraHangerData">
        /// 			<para>A delegate to override the extra data in a HangerRecord.</para></param>
        public static bool DesignConnection(IAlmedexTruss almedexTruss, ExternalConnectionInfo externalConnectionInfo, MANAGED_CTRY_CODE country, ExcludedDesignArea ExcludedArea, HangerDataManager.ExtraHangerDataDelegate getExtraHangerData, Guid facilityId)
        {
            var designed = false;
            var failType = GetFailType(almedexTruss);
            HangerDesignOptions topChordOptions = null;
            HangerDesignOptions bottomChordOptions = null;
            HangerDesignOptions options = null;

            // Usage BottomChord maps to the top chord connection type, and any other usage maps to
            // the bottom chord type. Every method in this class uses the same inverted mapping, so
            // changing it in one place would pair a connection with the other chord's options.
            var connectionType = externalConnectionInfo.Used == ExternalConnectorUsage.BottomChord ? ExternalConnectionType.TopChordConnection : ExternalConnectionType.BottomChordConnection;
            var externalConnectionOptions = almedexTruss.Defaults.ExternalConnectionOptionsCollection[connectionType] as ExternalConnectionOptions;

            // topChordOptions and bottomChordOptions are always null at this point, so whichever
            // branch matches the connection type always runs. The null checks only matter in the
            // loop versions of this pattern.
            if (connectionType == ExternalConnectionType.TopChordConnection && topChordOptions == null)
            {
                topChordOptions = GetHangerOptions(externalConnectionOptions,failType,country);
            }
            else if (connectionType == ExternalConnectionType.BottomChordConnection && bottomChordOptions == null)
            {
                bottomChordOptions = GetHangerOptions(externalConnectionOptions, failType, country);
            }

            options = connectionType == ExternalConnectionType.TopChordConnection? topChordOptions : bottomChordOptions;

            var engineeredConnection = GetCurrentEngineeredConnection(almedexTruss,externalConnectionInfo,options, externalConnectionInfo.Material);
            // The engineered connection is built before the material is checked, so its side
            // effects on options (the ExistingConnections entries) happen even when no material is
            // set and nothing gets designed.
            if (engineeredConnection != null
                && externalConnectionInfo.Material != null)
            {
                IHangerDesignRecord designRecord = null;

                if (externalConnectionInfo.Material != null)
                {
                    // The resulting design record is thrown away. This overload reports success
                    // only and does not write anything back to externalConnectionInfo.
                    designed = ConnectionDesignAPI.Instance.DesignConnection(facilityId, externalConnectionInfo.Material, country, engineeredConnection, options, out designRecord);
                }
            }

            return designed;
        }

        public static bool DesignConnection(IAlmedexTruss almedexTruss, IExternalConnectionOptions externalConnectionOptionsInterface, ExternalConnectionInfo externalConnectionInfo, IMaterial connectionMaterial, MANAGED_CTRY_CODE country, Guid facilityId, out HangerDesignRecord record)
        {
            bool designed = false;
            FailureType failType = GetFailType(almedexTruss);
            // A null or wrong-typed options interface still gives a HangerDesignOptions object,
            // because GetHangerOptions always returns a new instance carrying the country only.
            HangerDesignOptions options = GetHangerOptions(externalConnectionOptionsInterface as ExternalConnectionOptions, failType, country);
            var externalConnectionList = GetExternalConnectionList(almedexTruss);

            if (externalConnectionList != null)
            {
                foreach (ExternalConnectionInfo connectionInfo in externalConnectionList)
                {
                    // Existing connections are added here, and again inside
                    // GetCurrentEngineeredConnection, so each existing record goes into the list
                    // twice.
                    options.ExistingConnections.Add(ConnectionDesignUtils.GetHangerDesignRecord(connectionInfo, country));
                }
            }

            record = null;
            var engineeredConnection = GetCurrentEngineeredConnection(almedexTruss, externalConnectionInfo, options, connectionMaterial);
            if (engineeredConnection != null
                && connectionMaterial != null)
            {
                IHangerDesignRecord designRecord = null;

                designed = ConnectionDesignAPI.Instance.DesignConnection(facilityId, connectionMaterial, country, engineeredConnection, options, out designRecord);
                // This is a direct cast, so a record of another IHangerDesignRecord type throws
                // InvalidCastException instead of giving null.
                record = (HangerDesignRecord)designRecord;
            }

            return designed;
        }

        public static string GetHangerSummary(HangerDesignRecord hangerRecord, EngineeredConnection connection,
                                         MANAGED_CTRY_CODE country, HangerDesignOptions options,
                                         bool showReactionSummary)
        {
            return ConnectionDesignAPI.Instance.GetHangerSummary(hangerRecord, connection, country, options, showReactionSummary);
        }

        public static bool DesignConnection(IAlmedexTruss almedexTruss, IExternalConnectionOptions externalConnectionOptionsInterface, EngineeredConnection engineeredConnection, IMaterial connectionMaterial, MANAGED_CTRY_CODE country, Guid facilityId, out HangerDesignRecord record)
        {
            bool designed = false;
            FailureType failType = GetFailType(almedexTruss);
            HangerDesignOptions options = GetHangerOptions(externalConnectionOptionsInterface as ExternalConnectionOptions, failType, country);
            var externalConnectionList = GetExternalConnectionList(almedexTruss);

            if (externalConnectionList != null)
            {
                foreach (ExternalConnectionInfo connectionInfo in externalConnectionList)
                {
                    // The caller supplies the engineered connection, so existing connections are
                    // added only once here, unlike the overload that builds its own connection.
                    options.ExistingConnections.Add(ConnectionDesignUtils.GetHangerDesignRecord(connectionInfo, country));
                }
            }

            record = null;
            if (engineeredConnection != null
                && connectionMaterial != null)
            {
                IHangerDesignRecord designRecord = null;

                designed = ConnectionDesignAPI.Instance.DesignConnection(facilityId, connectionMaterial, country, engineeredConnection, options, out designRecord);
                // This direct cast throws if the engine returns a different IHangerDesignRecord
                // implementation.
                record = (HangerDesignRecord)designRecord;
            }

            return designed;
        }

        /// <summary>
        /// 	<para>This method designs all the connections on a truss.</para>
        /// </summary>
        /// <param name="almedexTruss">
        /// 			<para>The truss containing settings used by the connector editor.</para></param>
        /// <param name="country">
        /// 			<para>The connector design country, USA or Canada..</para></param>
        /// <param name="ExcludedArea">
        /// 			<para>The area of the truss to exclude from hanger positions.</para></param>
        public static void DesignConnections(IAlmedexTruss almedexTruss, MANAGED_CTRY_CODE country, ExcludedDesignArea ExcludedArea)
        {
            DesignConnections(almedexTruss, country, ExcludedArea, new Guid());
        }

        /// <summary>
        /// 	<para>This method designs all the connections on a truss.</para>
        /// </summary>
        /// <param name="almedexTruss">
        /// 			<para>The truss containing settings used by the connector editor.</para></param>
        /// <param name="country">
        /// 			<para>The connector design country, USA or Canada..</para></param>
        /// <param name="ExcludedArea">
        /// 			<para>The area of the truss to exclude from hanger positions.</para></param>
        /// <param name="facilityId">
        /// 			<para>An Id for the facility loading the resource.</para>
        /// 		</param>
        public static void DesignConnections(IAlmedexTruss almedexTruss, MANAGED_CTRY_CODE country, ExcludedDesignArea ExcludedArea, Guid facilityId)
        {
            if (almedexTruss != null && almedexTruss.Pieces != null)
            {
                DesignConnections(almedexTruss, country, ExcludedArea, null, facilityId);
            }
        }

	    public static List<IEngineeredConnection> GetEngineeredConnections(IAlmedexTruss almedexTruss, MANAGED_CTRY_CODE country, List<IHangerDesignOptions> optionsList)
	    {
            return GetEngineeredConnectionList(almedexTruss, country, optionsList);
        }

        /// <summary>
        /// Converts a ManageMent Mount value to a Pieces.FixingMount enum.
        /// </summary>
        /// <param name="mount">The ManagedMent Mount o convert.</param>
        /// <returns>The converted mount, defaults to Fixable if conversion is unknown.</returns>
        public static FixingMount ConvertMount(Mount mount)
        {
            // Any Mount value other than Face or Rafter, including values added later, maps to
            // Fixable.
            var fixMount = FixingMount.Fixable;
            // Use explicit comparison rather than a bitmask to ensure that we don't severely break if new enums are added.
            // Only accounting for the ManageMent enums for now, but could add any custom extended enums.

            switch (mount)
            {
                case Mount.Face:
                    fixMount = FixingMount.Face;
                    break;
                case Mount.Rafter:
                    fixMount = FixingMount.Rafter;
                    break;
            }

            return fixMount;
        }

        public static bool CheckGirderChordDepthUSHSE(ITruss truss, float loadDuration, float downLoad, float girderDepth, float girderThick, float girderFv, Point2D connectionCenter, float fixingEffectiveHeight, bool isTPI2002OrLaterDesignCode)
	    {
            return TpiCalculatorHSE.CheckGirderChordDepthUS(truss, loadDuration, downLoad, girderDepth, girderThick, girderFv, connectionCenter, fixingEffectiveHeight, isTPI2002OrLaterDesignCode);
        }

        /// <summary>
        /// 	<para>This method designs all the connections on a truss and then checks that the designs
        /// are both Successful and have nails or nail forces confirmed.</para>
        /// </summary>
        /// <param name="almedexTruss">
        /// 			<para>The truss containing settings used by the connector editor.</para></param>
        /// <param name="country">
        /// 			<para>The connector design country, USA or Canada..</para></param>
        /// <param name="ExcludedArea">
        /// 			<para>The area of the truss to exclude from hanger positions.</para></param>
        /// <param name="getExtraHangerData">
        /// 			<para>A delegate to override the extra data in a HangerRecord.</para></param>
        /// <returns>
        /// <para>A flag indicating if the designs where sucessfully designed.</para></returns>
        public static bool CheckConnectionDesigns(IAlmedexTruss almedexTruss, MANAGED_CTRY_CODE country, ExcludedDesignArea ExcludedArea, HangerDataManager.ExtraHangerDataDelegate getExtraHangerData)
        {
            return CheckConnectionDesigns(almedexTruss, country, ExcludedArea, getExtraHangerData, new Guid());
        }

        /// <summary>
        /// 	<para>This method designs all the connections on a truss and then checks that the designs
        /// are both Successful and have nails or nail forces confirmed.</para>
        /// </summary>
        /// <param name="almedexTruss">
        /// 			<para>The truss containing settings used by the connector editor.</para></param>
        /// <param name="country">
        /// 			<para>The connector design country, USA or Canada..</para></param>
        /// <param name="ExcludedArea">
        /// 			<para>The area of the truss to exclude from hanger positions.</para></param>
        /// <param name="getExtraHangerData">
        /// 			<para>A delegate to override the extra data in a HangerRecord.</para></param>
        /// <param name="facilityId">
        /// 			<para>An Id for the facility loading the resource.</para>
        /// 		</param>
        /// <returns>
        /// <para>A flag indicating if the designs where sucessfully designed.</para></returns>
        public static bool CheckConnectionDesigns(IAlmedexTruss almedexTruss, MANAGED_CTRY_CODE country, ExcludedDesignArea ExcludedArea, HangerDataManager.ExtraHangerDataDelegate getExtraHangerData, Guid facilityId)
        {
            var designCheckedOk = false;
            if (almedexTruss != null
                && almedexTruss.Pieces != null)
            {
                designCheckedOk = CheckConnectionDesigns(almedexTruss, country, false, ExcludedArea, getExtraHangerData, facilityId);
            }

            return designCheckedOk;
        }

        /// <summary>
        /// 	<para>This method designs all the connections on a truss and then checks that the designs
        /// are both Successful and have nails or nail forces confirmed.</para>
        /// </summary>
        /// <param name="almedexTruss">
        /// 			<para>The truss containing settings used by the connector editor.</para></param>
        /// <param name="country">
        /// 			<para>The connector design country, USA or Canada..</para></param>
        /// <param name="ExcludedArea">
        /// 			<para>The area of the truss to exclude from hanger positions.</para></param>
        /// <returns>
        /// <para>A flag indicating if the designs where sucessfully designed.</para></returns>
        public static bool CheckConnectionDesigns(IAlmedexTruss almedexTruss, MANAGED_CTRY_CODE country, ExcludedDesignArea ExcludedArea)
        {
            return CheckConnectionDesigns(almedexTruss, country, ExcludedArea, new Guid());
        }

        /// <summary>
        /// 	<para>This method designs all the connections on a truss and then checks that the designs
        /// are both Successful and have nails or nail forces confirmed.</para>
        /// </summary>
        /// <param name="almedexTruss">
        /// 			<para>The truss containing settings used by the connector editor.</para></param>
        /// <param name="country">
        /// 			<para>The connector design country, USA or Canada..</para></param>
        /// <param name="ExcludedArea">
        /// 			<para>The area of the truss to exclude from hanger positions.</para></param>
        /// <param name="facilityId">
        /// 			<para>An Id for the facility loading the resource.</para>
        /// 		</param>
        /// <returns>
        /// <para>A flag indicating if the designs where sucessfully designed.</para></returns>
        public static bool CheckConnectionDesigns(IAlmedexTruss almedexTruss, MANAGED_CTRY_CODE country, ExcludedDesignArea ExcludedArea, Guid facilityId)
        {
            var designCheckedOk = false;
            if (almedexTruss != null
                && almedexTruss.Pieces != null)
            {
                designCheckedOk = CheckConnectionDesigns(almedexTruss, country, false, ExcludedArea, null, facilityId);
            }

            return designCheckedOk;
        }

        /// <summary>
        /// 	<para>This method checks the connection design options for each connector then checks that the cached design
        /// are both Successful and have nails or nail forces confirmed else if the test fails it will validate each
        /// connector.</para>
        /// </summary>
        /// <param name="almedexTruss">
        /// 			<para>The truss containing settings used by the connector editor.</para></param>
        /// <param name="country">
        /// 			<para>The connector design country, USA or Canada..</para></param>
        /// <param name="ExcludedArea">
        /// 			<para>The area of the truss to exclude from hanger positions.</para></param>
        /// <param name="getExtraHangerData">
        /// 			<para>A delegate to override the extra data in a HangerRecord.</para></param>
        /// <returns>
        /// <para>A flag indicating if the designs where sucessfully designed.</para></returns>
        public static bool CheckAndValidateConnectionDesigns(IAlmedexTruss almedexTruss, MANAGED_CTRY_CODE country, ExcludedDesignArea ExcludedArea, HangerDataManager.ExtraHangerDataDelegate getExtraHangerData)
        {
            return CheckAndValidateConnectionDesigns(almedexTruss, country, ExcludedArea, getExtraHangerData, new Guid());
        }

        /// <summary>
        /// 	<para>This method checks the connection design options for each connector then checks that the cached design
        /// are both Successful and have nails or nail forces confirmed else if the test fails it will validate each
        /// connector.</para>
        /// </summary>
        /// <param name="almedexTruss">
        /// 			<para>The truss containing settings used by the connector editor.</para></param>
        /// <param name="country">
        /// 			<para>The connector design country, USA or Canada..</para></param>
        /// <param name="ExcludedArea">
        /// 			<para>The area of the truss to exclude from hanger positions.</para></param>
        /// <param name="getExtraHangerData">
        /// 			<para>A delegate to override the extra data in a HangerRecord.</para></param>
        /// <param name="facilityId">
        /// 			<para>An Id for the facility loading the resource.</para>
        /// 		</param>
        /// <returns>
        /// <para>A flag indicating if the designs where sucessfully designed.</para></returns>
        public static bool CheckAndValidateConnectionDesigns(IAlmedexTruss almedexTruss, MANAGED_CTRY_CODE country, ExcludedDesignArea ExcludedArea, HangerDataManager.ExtraHangerDataDelegate getExtraHangerData, Guid facilityId)
        {
            var designCheckedOk = false;
            if (almedexTruss != null
                && almedexTruss.Pieces != null)
            {
                designCheckedOk = CheckConnectionDesigns(almedexTruss, country, true, ExcludedArea, getExtraHangerData, facilityId);
            }

            return designCheckedOk;
        }

        /// <summary>
        /// 	<para>This method checks the connection design options for each connector then checks that the cached design
        /// are both Successful and have nails or nail forces confirmed else if the test fails it will validate each
        /// connector.</para>
        /// </summary>
        /// <param name="almedexTruss">
        /// 			<para>The truss containing settings used by the connector editor.</para></param>
        /// <param name="country">
        /// 			<para>The connector design country, USA or Canada..</para></param>
        /// <param name="ExcludedArea">
        /// 			<para>The area of the truss to exclude from hanger positions.</para></param>
        /// <returns>
        /// <para>A flag indicating if the designs where sucessfully designed.</para></returns>
        public static bool CheckAndValidateConnectionDesigns(IAlmedexTruss almedexTruss, MANAGED_CTRY_CODE country, ExcludedDesignArea ExcludedArea)
        {
            return CheckAndValidateConnectionDesigns(almedexTruss, country, ExcludedArea, new Guid());
        }

        /// <summary>
        /// 	<para>This method checks the connection design options for each connector then checks that the cached design
        /// are both Successful and have nails or nail forces confirmed else if the test fails it will validate each
        /// connector.</para>
        /// </summary>
        /// <param name="almedexTruss">
        /// 			<para>The truss containing settings used by the connector editor.</para></param>
        /// <param name="country">
        /// 			<para>The connector design country, USA or Canada..</para></param>
        /// <param name="ExcludedArea">
        /// 			<para>The area of the truss to exclude from hanger positions.</para></param>
        /// <param name="facilityId">
        /// 			<para>An Id for the facility loading the resource.</para>
        /// 		</param>
        /// <returns>
        /// <para>A flag indicating if the designs where sucessfully designed.</para></returns>
        public static bool CheckAndValidateConnectionDesigns(IAlmedexTruss almedexTruss, MANAGED_CTRY_CODE country, ExcludedDesignArea ExcludedArea, Guid facilityId)
        {
            var designCheckedOk = false;
            if (almedexTruss != null
                && almedexTruss.Pieces != null)
            {
                designCheckedOk = CheckConnectionDesigns(almedexTruss, country, true, ExcludedArea, null, facilityId);
            }

            return designCheckedOk;
        }

        /// <summary>
        /// 	<para>This method opens the connector editor on a connection for a given connector.</para>
        /// </summary>
        /// <param name="almedexTruss">
        /// 			<para>The truss containing settings used by the connector editor.</para></param>
        /// <param name="externalConnectionInfo">
        /// 			<para>The truss containing the connection information.</para></param>
        /// <param name="country">
        /// 			<para>The connector design country, USA or Canada..</para></param>
        /// <param name="ExcludedArea">
        /// 			<para>The area of the truss to exclude from hanger positions.</para></param>
        /// <param name="record">The edited record, which can be null</param>
        /// <returns>
        /// <para>This method returns the result of the connector editing process.</para></returns>
        public static DialogResult EditConnection(IAlmedexTruss almedexTruss, ExternalConnectionInfo externalConnectionInfo, MANAGED_CTRY_CODE country, ExcludedDesignArea ExcludedArea, out HangerDesignRecord record)
        {
            return EditConnection(almedexTruss, externalConnectionInfo, country, ExcludedArea, new Guid(), out record);
        }

        /// <summary>
        /// 	<para>This method opens the connector editor on a connection for a given connector.</para>
        /// </summary>
        /// <param name="almedexTruss">
        /// 			<para>The truss containing settings used by the connector editor.</para></param>
        /// <param name="externalConnectionInfo">
        /// 			<para>The truss containing the connection information.</para></param>
        /// <param name="country">
        /// 			<para>The connector design country, USA or Canada..</para></param>
        /// <param name="ExcludedArea">
        /// 			<para>The area of the truss to exclude from hanger positions.</para></param>
        /// <param name="facilityId">
        /// 			<para>An Id for the facility loading the resource.</para>
        /// 		</param>
        /// <param name="record">The edited record, which can be null</param>
        /// <returns>
        /// <para>This method returns the result of the connector editing process.</para></returns>
        public static DialogResult EditConnection(IAlmedexTruss almedexTruss, ExternalConnectionInfo externalConnectionInfo, MANAGED_CTRY_CODE country, ExcludedDesignArea ExcludedArea, Guid facilityId, out HangerDesignRecord record)
        {
            DialogResult dlgResult = System.Windows.Forms.DialogResult.None;
            record = null;
            if (almedexTruss != null
                && almedexTruss.Pieces != null)
            {
                 dlgResult = EditCurrentConnection(almedexTruss, externalConnectionInfo, country, ExcludedArea, facilityId, out record);
            }

            return dlgResult;
        }

        /// <summary>
        /// 	<para>This method editis the connector editors on all the connection on a truss.</para>
        /// </summary>
        /// <param name="almedexTruss">
        /// 			<para>The truss containing settings used by the connector editor.</para></param>
        /// <param name="country">
        /// 			<para>The connector design country, USA or Canada..</para></param>
        /// <param name="ExcludedArea">
        /// 			<para>The area of the truss to exclude from hanger positions.</para></param>
        /// <param name="records">
        /// 			<para>The previously desiged records.</para></param>
        /// <returns>
        /// <para>This method returns the result of the connector editing process.</para></returns>
        public static HangerEditor EditConnections(IAlmedexTruss almedexTruss, MANAGED_CTRY_CODE country, ExcludedDesignArea ExcludedArea, List<HangerDesignRecord> records)
        {
            return EditConnections(almedexTruss, country, ExcludedArea, records, new Guid());
        }

        /// <summary>
        /// 	<para>This method editis the connector editors on all the connection on a truss.</para>
        /// </summary>
        /// <param name="almedexTruss">
        /// 			<para>The truss containing settings used by the connector editor.</para></param>
        /// <param name="country">
        /// 			<para>The connector design country, USA or Canada..</para></param>
        /// <param name="ExcludedArea">
        /// 			<para>The area of the truss to exclude from hanger positions.</para></param>
        /// <param name="records">
        /// 			<para>The previously desiged records.</para></param>
        /// <param name="facilityId">
        /// 			<para>An Id for the facility loading the resource.</para>
        /// 		</param>
        /// <returns>
        /// <para>This method returns the result of the connector editing process.</para></returns>
        public static HangerEditor EditConnections(IAlmedexTruss almedexTruss, MANAGED_CTRY_CODE country, ExcludedDesignArea ExcludedArea, List<HangerDesignRecord> records, Guid facilityId)
        {
            HangerEditor hangerEditor = null;
            if (almedexTruss != null
                && almedexTruss.Pieces != null)
            {
                hangerEditor = EditConnectionList(almedexTruss, country, ExcludedArea, records, facilityId);
            }

            return hangerEditor;
        }

        /// <summary>
        /// 	<para>This method retrieves an EngineeredConnection for the selected ExternalConnectionInfo.</para>
        /// </summary>
        /// <param name="almedexTruss">
        /// 			<para>The truss containing settings used by the connector editor.</para></param>
        /// <param name="externalConnectionInfo">
        /// 			<para>The truss containing the connection information.</para></param>
        /// <returns>
        /// <para>This method returns the EngineeredConnection for the selected ExternalConnectionInfo.</para></returns>
        public static EngineeredConnection GetEngineeredConnection(IAlmedexTruss almedexTruss, ExternalConnectionInfo externalConnectionInfo, HangerDesignOptions options)
        {
            EngineeredConnection connection = null;
            if (almedexTruss != null
                && almedexTruss.Pieces != null)
            {
                 connection = GetCurrentEngineeredConnection(almedexTruss, externalConnectionInfo, options, externalConnectionInfo.Material);
            }

            return connection;
        }

        #region Private Methods

	    private static List<IEngineeredConnection> GetEngineeredConnectionList(IAlmedexTruss almedexTruss, MANAGED_CTRY_CODE country, List<IHangerDesignOptions> optionsList)
	    {
            var eConnectionList = new List<IEngineeredConnection>();
            var externalConnectionList = GetExternalConnectionList(almedexTruss);
            if (externalConnectionList != null)
            {
                var failType = GetFailType(almedexTruss);
                HangerDesignOptions options = null;
                HangerDesignOptions topChordOptions = null;
                HangerDesignOptions bottomChordOptions = null;

                // One options object per chord type is created lazily and shared by all
                // connections of that type. Changes one connection makes to it carry over to the
                // next.
                foreach (ExternalConnectionInfo connectionInfo in externalConnectionList)
                {
                    var connectionType = connectionInfo.Used == ExternalConnectorUsage.BottomChord ? ExternalConnectionType.TopChordConnection : ExternalConnectionType.BottomChordConnection;
                    var externalConnectionOptions = almedexTruss.Defaults.ExternalConnectionOptionsCollection[connectionType] as ExternalConnectionOptions;
                    if (connectionType == ExternalConnectionType.TopChordConnection && topChordOptions == null)
                    {
                        topChordOptions = GetHangerOptions(externalConnectionOptions, failType, country);
                    }
                    else if (connectionType == ExternalConnectionType.BottomChordConnection && bottomChordOptions == null)
                    {
                        bottomChordOptions = GetHangerOptions(externalConnectionOptions, failType, country);
                    }

                    options = connectionType == ExternalConnectionType.TopChordConnection ? topChordOptions : bottomChordOptions;

                    var engineeredConnection = GetCurrentEngineeredConnection(almedexTruss, connectionInfo, options, connectionInfo.Material);
                    if (engineeredConnection != null)
                    {
                        eConnectionList.Add(engineeredConnection);
                    }
                }

                // optionsList is filled as an out-style result. It must not be null, or this
                // throws once any connections exist.
                if (topChordOptions != null)
                {
                    optionsList.Add(topChordOptions);
                }

                if (bottomChordOptions != null)
                {
                    optionsList.Add(bottomChordOptions);
                }

            }
            return eConnectionList;
	    }

	    private static bool DesignConnection(IAlmedexTruss almedexTruss, ExternalConnectionInfo externalConnectionInfo, MANAGED_CTRY_CODE country, out HangerDesignRecord hangerDesignRecord, Guid facilityId)
        {
            var designed = false;
            hangerDesignRecord = null;

            if (almedexTruss != null
                && externalConnectionInfo != null
                && externalConnectionInfo.Material != null
                && externalConnectionInfo.Material != null)
            {
                var connectionMaterial = externalConnectionInfo.Material;

                var connectionType = externalConnectionInfo.Used == ExternalConnectorUsage.BottomChord ? ExternalConnectionType.TopChordConnection : ExternalConnectionType.BottomChordConnection;
                var externalConnectionOptions = almedexTruss.Defaults.ExternalConnectionOptionsCollection[connectionType] as ExternalConnectionOptions;
                var options = GetHangerOptions(externalConnectionOptions, GetFailType(almedexTruss), country);

                var engineeredConnection = GetCurrentEngineeredConnection(almedexTruss, externalConnectionInfo, options, connectionMaterial);
                if (engineeredConnection != null)
                {
                    IHangerDesignRecord designRecord = null;

                    designed = ConnectionDesignAPI.Instance.DesignConnection(facilityId, connectionMaterial, country, engineeredConnection, options, out designRecord);
                    if (designed && designRecord != null)
                    {
                        hangerDesignRecord = designRecord as HangerDesignRecord;
                    }
                }
            }

            return designed;
        }

        private static void DesignConnectionList(IAlmedexTruss almedexTruss, MANAGED_CTRY_CODE country, ExcludedDesignArea ExcludedArea, HangerDataManager.ExtraHangerDataDelegate getExtraHangerData, Guid facilityId)
        {
            var externalConnectionList = GetExternalConnectionList(almedexTruss);
            if (externalConnectionList != null)
            {
                var failType = GetFailType(almedexTruss);
                HangerDesignOptions options = null;
                HangerDesignOptions topChordOptions = null;
                HangerDesignOptions bottomChordOptions = null;

                // Top and bottom options are cached across iterations, so every connection of the
                // same chord type shares one options instance, including ExcludeArea and the
                // growing ExistingConnections list.
                foreach (ExternalConnectionInfo connectionInfo in externalConnectionList)
                {
                    var connectionType = connectionInfo.Used == ExternalConnectorUsage.BottomChord ? ExternalConnectionType.TopChordConnection : ExternalConnectionType.BottomChordConnection;
                    var externalConnectionOptions = almedexTruss.Defaults.ExternalConnectionOptionsCollection[connectionType] as ExternalConnectionOptions;
                    if (connectionType == ExternalConnectionType.TopChordConnection && topChordOptions == null)
                    {
                        topChordOptions = GetHangerOptions(externalConnectionOptions, failType, country);
                    }
                    else if (connectionType == ExternalConnectionType.BottomChordConnection && bottomChordOptions == null)
                    {
                        bottomChordOptions = GetHangerOptions(externalConnectionOptions, failType, country);
                    }

                    options = connectionType == ExternalConnectionType.TopChordConnection ? topChordOptions : bottomChordOptions;

                    var engineeredConnection = GetCurrentEngineeredConnection(almedexTruss, connectionInfo, options, connectionInfo.Material);
                    if (engineeredConnection != null)
                    {
                        // Design data is cleared before redesign, so a connection whose design
                        // fails ends with no material and DesignFlag NoDesign instead of keeping
                        // its old hanger.
                        ResetDesignData(connectionInfo);

                        // Without a consider list the connection stays reset and undesigned.
                        if (options.ConsiderList != null)
                        {
                            options.ExcludeArea = ExcludedArea;
                            // The consider list overload asks for one result
                            // (DesignQuantityRequired is 1) with failure reporting off, and writes
                            // back only the first record.
                            DesignConnection(engineeredConnection, connectionInfo, options.ConsiderList, options, country, facilityId);
                        }
                    }
                }
            }
        }

        private static bool CheckConnectionDesigns(IAlmedexTruss almedexTruss, MANAGED_CTRY_CODE country, bool validate, ExcludedDesignArea ExcludedArea, HangerDataManager.ExtraHangerDataDelegate getExtraHangerData, Guid facilityId)
        {
            var designCheckedOk = false;
            var externalConnectionList = GetExternalConnectionList(almedexTruss);
            if (externalConnectionList != null)
            {
                // The result starts as true once the truss has connections, and any single failed
                // check makes it false. A truss with no external connections returns false.
                designCheckedOk = true;
                var failType = GetFailType(almedexTruss);
                HangerDesignOptions options = null;
                HangerDesignOptions topChordOptions = null;
                HangerDesignOptions bottomChordOptions = null;

                foreach (ExternalConnectionInfo connectionInfo in externalConnectionList)
                {
                    var connectionType = connectionInfo.Used == ExternalConnectorUsage.BottomChord ? ExternalConnectionType.TopChordConnection : ExternalConnectionType.BottomChordConnection;
                    var externalConnectionOptions = almedexTruss.Defaults.ExternalConnectionOptionsCollection[connectionType] as ExternalConnectionOptions;
                    if (connectionType == ExternalConnectionType.TopChordConnection && topChordOptions == null)
                    {
                        topChordOptions = GetHangerOptions(externalConnectionOptions, failType, country);
                    }
                    else if (connectionType == ExternalConnectionType.BottomChordConnection && bottomChordOptions == null)
                    {
                        bottomChordOptions = GetHangerOptions(externalConnectionOptions, failType, country);
                    }

                    options = connectionType == ExternalConnectionType.TopChordConnection ? topChordOptions : bottomChordOptions;

                    var engineeredConnection = GetCurrentEngineeredConnection(almedexTruss, connectionInfo, options, connectionInfo.Material);
                    if (engineeredConnection != null)
                    {
                        // In check-only mode, a connection with no material is skipped and does
                        // not count as a failure. In validate mode, a missing material counts as a
                        // failure and triggers a redesign.
                        if (validate || connectionInfo.Material != null)
                        {
                            var checkedOk = false;
                            IHangerDesignRecord designRecord = null;

                            if (connectionInfo.Material != null)
                            {
                                checkedOk = ConnectionDesignAPI.Instance.DesignConnection(facilityId, connectionInfo.Material, country, engineeredConnection, options, out designRecord);
                            }

                            if (!checkedOk)
                            {
                                designCheckedOk = false;
                                // A failed connection has its design data reset even when validate
                                // is false, so the check-only path can still clear stored hangers.
                                ResetDesignData(connectionInfo);

                                // Redesign uses the consider list from the stored connection
                                // options, not from the cached HangerDesignOptions.
                                if (validate && externalConnectionOptions.ConsiderList != null)
                                {
                                    options.ExcludeArea = ExcludedArea;
                                    DesignConnection(engineeredConnection, connectionInfo, externalConnectionOptions.ConsiderList, options, country, facilityId);
                                }
                            }
                        }
                    }
                }
            }

            return designCheckedOk;
        }

        private static DialogResult EditCurrentConnection(IAlmedexTruss almedexTruss, ExternalConnectionInfo externalConnectionInfo, MANAGED_CTRY_CODE country, ExcludedDesignArea ExcludedArea, Guid facilityId, out HangerDesignRecord hangerDesignRecord)
        {
            DialogResult dlgResult = DialogResult.None;
            hangerDesignRecord = null;
            if (externalConnectionInfo != null)
            {
                var connectionType = externalConnectionInfo.Used == ExternalConnectorUsage.BottomChord ? ExternalConnectionType.TopChordConnection : ExternalConnectionType.BottomChordConnection;
                var externalConnectionOptions = almedexTruss.Defaults.ExternalConnectionOptionsCollection[connectionType] as ExternalConnectionOptions;
                var options = GetHangerOptions(externalConnectionOptions, GetFailType(almedexTruss), country);
                // externalConnectionOptions is dereferenced with no null check. A truss without
                // options for this chord type throws here, and also inside GetHangerOptions'
                // caller path.
                options.ConsiderList = externalConnectionOptions.ConsiderList;
                options.ExcludeArea = ExcludedArea;
                hangerDesignRecord = ConnectionDesignUtils.GetHangerDesignRecord(externalConnectionInfo, country);

                // The engineered connection may be null when a side has no constructs. It is
                // passed to the editor unchanged.
                var engineeredConnection = GetCurrentEngineeredConnection(almedexTruss, externalConnectionInfo, options, externalConnectionInfo.Material);

                var editConnectionData = new HangerEditorData(new EditedConnectionInfo(externalConnectionInfo, externalConnectionInfo.Material, externalConnectionInfo.SelectedHanger), hangerDesignRecord);

                HangerEditor hangerEditor = new HangerEditor(engineeredConnection, country, new HangerDesignOptionsCollection(options), editConnectionData, facilityId);
                dlgResult = hangerEditor.ShowDialog();
                if (dlgResult == DialogResult.OK)
                {
                    // The editor is built for a single connection, so Results[0] is taken as that
                    // connection's edited record.
                    hangerDesignRecord = hangerEditor.Results[0];
                    SetDesignData(externalConnectionInfo, hangerDesignRecord);
                }
                hangerEditor.Dispose();
            }

            return dlgResult;
        }

        private static HangerEditor EditConnectionList(IAlmedexTruss almedexTruss, MANAGED_CTRY_CODE country, ExcludedDesignArea ExcludedArea, List<HangerDesignRecord> records, Guid facilityId)
        {
            HangerEditor hangerEditor = null;
            var externalConnectionList = GetExternalConnectionList(almedexTruss);
            if (externalConnectionList != null)
            {
                var failType = GetFailType(almedexTruss);
                HangerDesignOptions options = null;
                HangerDesignOptions topChordOptions = null;
                HangerDesignOptions bottomChordOptions = null;
                var engineeredConnectionList = new List<EngineeredConnection>();
                var editConnectionDataList = new List<EditedConnectionInfo>();
                var optionsCollection = new HangerDesignOptionsCollection();
                foreach (ExternalConnectionInfo connectionInfo in externalConnectionList)
                {
                    var connectionType = connectionInfo.Used == ExternalConnectorUsage.BottomChord ? ExternalConnectionType.TopChordConnection : ExternalConnectionType.BottomChordConnection;
                    var externalConnectionOptions = almedexTruss.Defaults.ExternalConnectionOptionsCollection[connectionType] as ExternalConnectionOptions;
                    if (connectionType == ExternalConnectionType.TopChordConnection && topChordOptions == null)
                    {
                        topChordOptions = GetHangerOptions(externalConnectionOptions, failType, country);
                    }
                    else if (connectionType == ExternalConnectionType.BottomChordConnection && bottomChordOptions == null)
                    {
                        bottomChordOptions = GetHangerOptions(externalConnectionOptions, failType, country);
                    }

                    options = connectionType == ExternalConnectionType.TopChordConnection ? topChordOptions : bottomChordOptions;
                    // ExcludeArea is set on the shared per-chord options, so it applies to every
                    // connection of that chord type.
                    options.ExcludeArea = ExcludedArea;

                    var engineeredConnection = GetCurrentEngineeredConnection(almedexTruss, connectionInfo, options, connectionInfo.Material);
                    if (engineeredConnection != null)
                    {
                        var hangerDesignRecord = ConnectionDesignUtils.GetHangerDesignRecord(connectionInfo, country);
                        if (hangerDesignRecord != null)
                        {
                            // records is appended to, not replaced, and it must be non-null. The
                            // same list then backs the editor data, so its order matches
                            // engineeredConnectionList and editConnectionDataList.
                            records.Add(hangerDesignRecord);

                            engineeredConnectionList.Add(engineeredConnection);
                            var editInfo = new EditedConnectionInfo(connectionInfo, connectionInfo.Material, connectionInfo.SelectedHanger);
                            editInfo.SelectedFixingTitle = connectionInfo.FixTitle;
                            editConnectionDataList.Add(editInfo);
                            // The collection holds at most two entries, the shared top and bottom
                            // options, and each is added once.
                            if (!optionsCollection.Contains(options))
                            {
                                optionsCollection.Add(options);
                            }
                        }
                    }
                }

                var editConnectionData = new HangerEditorData(editConnectionDataList, records);
                // User level 255 maps to Advanced, 0 maps to System, and every other value
                // maps to Standard.
                var userLevelInt = almedexTruss.Defaults.Basics.UserLevel;
                var userLevelType = UserLevel.Standard;
                if (userLevelInt == Byte.MaxValue)//255
                {
                    userLevelType = UserLevel.Advanced;
                }
                else if (userLevelInt == 0)
                {
                    userLevelType = UserLevel.System;
                }

                hangerEditor = new HangerEditor(engineeredConnectionList, country, optionsCollection, editConnectionData, facilityId, userLevelType);
            }

            return hangerEditor;
        }

        private static void DesignConnection(EngineeredConnection connection, ExternalConnectionInfo connectionInfo, IConsiderList considerList, HangerDesignOptions options, MANAGED_CTRY_CODE country, Guid facilityId)
        {
            if (connection != null && considerList != null && options != null)
            {
                IHangerRecordCollection hangerRecordCollection = null;
                options.DesignQuantityRequired = 1;
                options.ReportFailures = false;

                if (ConnectionDesignAPI.Instance.DesignConnection(facilityId, considerList, country, connection, options, out hangerRecordCollection) 
                    && hangerRecordCollection != null
                    && hangerRecordCollection.Count > 0)
                {
                    SetDesignData(connectionInfo, hangerRecordCollection[0]);
                }

            }
        }

        private static ExternalConnectionList GetExternalConnectionList(IAlmedexTruss almedexTruss)
        {
            ExternalConnectionList externalConnectionList = null;
            if (almedexTruss != null && almedexTruss.Pieces != null)
            {
                var externalConnectionCollection = almedexTruss.Pieces.ExternalConnections as AlmedexExternalConnections;
                // An empty collection gives null instead of an empty list. Callers treat null as
                // "no connections" and skip their loops.
                if (externalConnectionCollection != null && externalConnectionCollection.Count > 0)
                {
                    externalConnectionList = externalConnectionCollection.ExternalConnectionList;
                }
            }

            return externalConnectionList;
        }

        public static HangerDesignOptions GetHangerDesignOptions(IAlmedexTruss almedexTruss, ExternalConnectionInfo externalConnectionInfo, MANAGED_CTRY_CODE country)
        {
            var failType = GetFailType(almedexTruss);
            HangerDesignOptions topChordOptions = null;
            HangerDesignOptions bottomChordOptions = null;

            var connectionType = externalConnectionInfo.Used == ExternalConnectorUsage.BottomChord ? ExternalConnectionType.TopChordConnection : ExternalConnectionType.BottomChordConnection;
            var externalConnectionOptions = almedexTruss.Defaults.ExternalConnectionOptionsCollection[connectionType] as ExternalConnectionOptions;

            // The local options variables are always null here, so the matching branch always
            // runs. The other chord's variable stays null.
            if (connectionType == ExternalConnectionType.TopChordConnection && topChordOptions == null)
            {
                topChordOptions = GetHangerOptions(externalConnectionOptions, failType, country);
            }
            else if (connectionType == ExternalConnectionType.BottomChordConnection && bottomChordOptions == null)
            {
                bottomChordOptions = GetHangerOptions(externalConnectionOptions, failType, country);
            }

            return connectionType == ExternalConnectionType.TopChordConnection ? topChordOptions : bottomChordOptions;
        }


        public static EngineeredConnection GetCurrentEngineeredConnection(IAlmedexTruss almedexTruss, ExternalConnectionInfo externalConnectionInfo, HangerDesignOptions options, IMaterial conMaterial)
        {
            EngineeredConnection engineeredConnection = null;
            if (externalConnectionInfo != null)
            {
                EngineeredConstructCollection supportingConstructCollection = null;
           
                EngineeredConstructCollection supportedConstructCollection = null;
                // This uses the same inverted mapping as the option lookups: BottomChord usage
                // gives a TopChordConnection. Line 1025 depends on it, since it sets the same
                // value again on the finished connection.
                ConnectionType connectionType = externalConnectionInfo.Used == ExternalConnectorUsage.BottomChord ? ConnectionType.TopChordConnection : ConnectionType.BottomChordConnection;
                MANAGED_CTRY_CODE country = options.Country;

                // Every existing connection on the truss is added to options.ExistingConnections
                // on each call, and the list is never cleared. When one options object is reused
                // across a loop, records build up and repeat. Callers that want a clean list must
                // build new options.
                var connectionList = GetExternalConnectionList(almedexTruss);
                if (connectionList != null)
                {
                    foreach (ExternalConnectionInfo info in connectionList)
                    {
                        options.ExistingConnections.Add(ConnectionDesignUtils.GetHangerDesignRecord(info, country));
                    }
                }

                // For a top chord connection, this truss's own member is the supporting construct
                // and the framing trusses are supported. For a bottom chord connection the roles
                // swap. Only the side built from this truss's member takes the connection
                // material, because the hanger size widens the search for neighbouring members.
                if (connectionType == ConnectionType.TopChordConnection)
                {
                    supportingConstructCollection = GetEngineeredConstructCollection(almedexTruss, externalConnectionInfo, options, conMaterial);
                    supportedConstructCollection = GetEngineeredConstructCollection(almedexTruss, externalConnectionInfo, options);
                }
                else if (connectionType == ConnectionType.BottomChordConnection)
                {
                    supportingConstructCollection = GetEngineeredConstructCollection(almedexTruss, externalConnectionInfo, options);
                    supportedConstructCollection = GetEngineeredConstructCollection(almedexTruss, externalConnectionInfo, options, conMaterial);
                }

                // A connection is built only when both sides hold at least one construct. A
                // missing member label, or no framing trusses, makes the whole method return null,
                // and callers treat that as "nothing to design".
                if (supportingConstructCollection != null
                    && supportingConstructCollection.Count > 0
                    && supportedConstructCollection != null
                    && supportedConstructCollection.Count > 0)
                {

                    if (connectionType == ConnectionType.BottomChordConnection)
                    {
                        // Bottom chord connections use the Terminate product filter, and top chord
                        // connections use the default filter.
                        engineeredConnection = new EngineeredConnection(ConnectorProductFilterType.Terminate);
                    }
                    else
                    {
                        engineeredConnection = new EngineeredConnection();
                    }
                    engineeredConnection.ConnectionID = ConnectionDesignUtils.GetConnectionId(externalConnectionInfo);
                    engineeredConnection.SupportingConstructs = supportingConstructCollection;
                    engineeredConnection.SupportedConstructs = supportedConstructCollection;
                    engineeredConnection.Centre = new Point2D(externalConnectionInfo.Location.X,
                                                          externalConnectionInfo.Location.Y);
                    engineeredConnection.IsBearingEnhancer = externalConnectionInfo.IsBearingEnhancer;
                    engineeredConnection.ConnectionType = externalConnectionInfo.Used == ExternalConnectorUsage.BottomChord ? ConnectionType.TopChordConnection : ConnectionType.BottomChordConnection;

                    ConnectionDesignUtils.AdjustForCrossConnections(engineeredConnection, externalConnectionInfo.WallDepth);

                    ConnectionDesignUtils.SetLoadsAndWindSpeed(almedexTruss, engineeredConnection);
                }
            }

            return engineeredConnection;
        }

        private static EngineeredConstructCollection GetEngineeredConstructCollection(IAlmedexTruss almedexTruss, ExternalConnectionInfo externalConnectionInfo, HangerDesignOptions options, IMaterial conMaterial)
        {
            EngineeredConstructCollection eConstructs = null;
            if (almedexTruss != null && externalConnectionInfo != null)
            {
                var engineeredConstruct = GetEngineeredConstruct(almedexTruss, externalConnectionInfo, options, conMaterial);
                if (engineeredConstruct != null)
                {
                    eConstructs = new EngineeredConstructCollection();
                    eConstructs.Add(engineeredConstruct);
                }
            }
            return eConstructs;
        }
        private static EngineeredConstructCollection GetEngineeredConstructCollection(IAlmedexTruss almedexTruss, ExternalConnectionInfo externalConnectionInfo, HangerDesignOptions options)
        {
            EngineeredConstructCollection eConstructs = null;
            if (externalConnectionInfo != null)
            {
                var framingTrussList = externalConnectionInfo.FramingTrusses;
                if (framingTrussList != null && framingTrussList.Count > 0)
                {
                    eConstructs = new EngineeredConstructCollection();
                    foreach (FramingTruss framingTruss in framingTrussList)
                    {
                        if (framingTruss != null)
                        {

                            EngineeredConstruct eConstruct = null;
                            // For connections not on the bottom chord, the nearest bearing is
                            // tried first as the supported construct. A framing truss falls back
                            // to its own construct only when no bearing is found.
                            if (externalConnectionInfo.Used != ExternalConnectorUsage.BottomChord)
                            {
                                eConstruct = GetEngineeredConstructBearing(almedexTruss, framingTruss, externalConnectionInfo, options);
                            }
                            if (eConstruct == null)
                            {
                                eConstruct = GetEngineeredConstruct(almedexTruss, framingTruss, externalConnectionInfo, options);
                            }

                            if (eConstruct != null)
                            {
                                eConstructs.Add(eConstruct);
                            }
                        }
                    }
                }
            }
            return eConstructs;
        }

        private static EngineeredConstruct GetEngineeredConstruct(IAlmedexTruss almedexTruss, ExternalConnectionInfo externalConnectionInfo, HangerDesignOptions options, IMaterial conMaterial)
        {
            EngineeredConstruct eConstruct = null;

            // Members is checked twice but Pieces never is. A truss with null Pieces throws here.
            if (almedexTruss != null && almedexTruss.Pieces.Members != null && almedexTruss.Pieces.Members != null && externalConnectionInfo != null)
            {
                var PiecesMembers = almedexTruss.Pieces.Members;
                var memberPiece = ConnectionDesignUtils.GetInternalMember(PiecesMembers, externalConnectionInfo.MemberLabel);
                if (memberPiece != null)
                {
                    var eElement = ConnectionDesignUtils.MemberToConstructElement(memberPiece);

                    eConstruct = new EngineeredConstruct();
                    eConstruct.ElementCollection.Add(eElement);
                    var tolerance = GetTolerance(externalConnectionInfo, options);
                    // The search radius for neighbouring members is the member depth plus
                    // tolerance. For example, depth 3.5 and tolerance 0.1 give 3.6.
                    var supportingMemberDistance = memberPiece.MemberDepth + tolerance;

                    // For a hanger that is not a nail plate, the radius grows to the largest of
                    // member depth, hanger width and hanger height, plus tolerance. For example,
                    // depth 3.5, width 2, height 5 and tolerance 0.1 give 5.1.
                    if (conMaterial != null && conMaterial is Hanger)
                    {
                        Hanger hanger = (Hanger)conMaterial;
                        if (hanger.HangerGroup != HangerGroupEnum.NailPlate)
                        {

                            supportingMemberDistance = Math.Max(memberPiece.MemberDepth, Math.Max(hanger.Width, hanger.Height)) + tolerance;
                        }
                    }
                    // Other existing members with more than two points are added when any edge
                    // lies within the radius of the connection point. The member itself is
                    // excluded by internal label, and each neighbour is added at most once because
                    // of the break.
                    for (Member member = PiecesMembers.FirstMember as Member; member != null; member = member.NextMember)
                    {
                        if (member != null
                            && member.Exist
                            && member.Points > 2
                            && member.Polygon != null
                            && member.InternalLabel != memberPiece.InternalLabel
                           )
                        {
                            Polygon2D polygon = new Polygon2D(member.Polygon);
                            // The first vertex is appended so the segments include the closing
                            // edge of the polygon.
                            polygon.Add(polygon[0]);

                            foreach (LineSeg2D seg in polygon.Segments)
                            {

                                if (LormeNix.Geometry.Utilities.LineSeg2DUtils.GetDistFromPoint(seg, externalConnectionInfo.Location) < supportingMemberDistance)
                                {
                                    eConstruct.ElementCollection.Add(ConnectionDesignUtils.MemberToConstructElement(member));
                                    break;
                                }
                            }
                        }
                    }

                    eConstruct.EntityTypeID = almedexTruss.EntityTypeId;
                    eConstruct.MaterialType = ConnectionDesignUtils.GetMaterialType(memberPiece);
                    eConstruct.MaterialReference = ConnectionDesignUtils.GetMaterialReference(memberPiece);
                    eConstruct.ConstructType = ConnectionDesignUtils.GetConstructType(memberPiece);
                    // The flat check looks at every piece in the truss, not only the connected
                    // member.
                    var isOnAFlat = PiecesMembers.AllPieces().Any(x => x.IsOnFlat == true);
                    eConstruct.ApplicationType = ConnectionDesignUtils.GetApplicationType(almedexTruss.Defaults.TrussApplicationType, isOnAFlat);
                    eConstruct.ConnectionFace = ConnectionDesignUtils.GetConnectionFace(externalConnectionInfo.FramingTrusses);
                    eConstruct.ConnectionLoads = ConnectionDesignUtils.GetSupportingConnectionLoads(externalConnectionInfo.FramingTrusses, DesignOptionsHandler.GetDesignRegion(options));
                    eConstruct.Designed = true;
                    eConstruct.Overstressed = false;
                    eConstruct.FixingHeight = 0;
                    eConstruct.FloorDepth = almedexTruss.Defaults.Basics.DetailBasics.Depth;
                    eConstruct.Girder = true;
                    eConstruct.Label = almedexTruss.Name;
                    eConstruct.ObjectProfile = ConnectionDesignUtils.GetProfile(almedexTruss.Pieces.Members);
                    eConstruct.PitchBreak = ConnectionDesignUtils.IsOnPitchBreak(externalConnectionInfo, almedexTruss.Pieces.Members.FirstMember as Member, memberPiece);
                    eConstruct.PlyQuantity = almedexTruss.Plies;
                    eConstruct.Skew = 0;
                    eConstruct.Span = almedexTruss.Span;
                    eConstruct.TimberGroup = externalConnectionInfo.TimberGroup;
                    // Slope is adjusted only for bottom chord options. The shown code reads
                    // FramingTrusses[0], so only the first framing truss decides the result.
                    if (options.ConnectionType == ConnectionType.BottomChordConnection
                        && externalConnectionInfo.FramingTrusses.Count > 0)
                    {
                        var elements = eConstruct.ElementCollection.FindAll(element => element.Type == ElementType.TopChord || element.Type == ElementType.BottomChord);
                        // When the nearby elements include a top chord but no bottom chord and the
                        // framing truss is on its bottom chord, the element is treated as level.
                        if (elements.Any(c => c.Type == ElementType.TopChord)
                            && !elements.Any(c => c.Type == ElementType.BottomChord)
                            && externalConnectionInfo.FramingTrusses[0].ChordType == ChordType.CT_BOT_CHORD)
                        {
                            eElement.Slope = 0f;
                        }
                        else if (externalConnectionInfo.FramingTrusses[0].ChordType == ChordType.CT_BOT_CHORD)
                        {
                            // When the framing truss sits below, the slope sign is negative. The
                            // slope is the top chord pitch converted from radians to degrees.
                            int zPosPlusVal = 1;
                            if (externalConnectionInfo.FramingTrusses[0].VertDir == TrussVertDir.Down)
                            {
                                zPosPlusVal = -1;
                            }
                            eElement.Slope = zPosPlusVal * Tolerance.RadiansToDegrees(almedexTruss.TopChordPitch);
                        }
                        else
                        {
                            eElement.Slope = 0f;
                        }
                    }
                   // Fcp and Fv stay at their defaults when the member material is not an
                   // IMemberMaterial or the design code gives no lumber properties.
                   if (memberPiece.Material != null
                   && memberPiece.Material is IMemberMaterial)
                    {
                        var lumberProp = global::EngineeringProperties.EngineeringPropertiesFactory.Instance.GetPropertiesForDesignCode(almedexTruss.Defaults.BuildingCodeSettings.DesignStandard).GetLumberProperties(memberPiece.Material as IMemberMaterial);
                        if (lumberProp != null)
                        {

                            eConstruct.Fcp = (float)lumberProp.Fcp;
                            eConstruct.Fv = (float)lumberProp.Fv;
                        }
                    }
                    eConstruct.ConnectionLocation = new Point2D(externalConnectionInfo.Location.X, externalConnectionInfo.Location.Y);

                    ConnectionDesignUtils.GetConnectionPoints(externalConnectionInfo.Location.X, eConstruct, options);
                    eConstruct.NoWebStiffenerBearingLength = 0f;
                    eConstruct.WebStiffenerBearingLength = 0f;
                    eConstruct.EndVerticalSetback = ConnectionDesignUtils.GetSupportingConstructEndVerticalSetback(externalConnectionInfo, almedexTruss.Pieces.Members, memberPiece);
                    eConstruct.FailureType = GetFailType(almedexTruss);
                    eConstruct.Bearings = ConnectionDesignUtils.GetBearings(almedexTruss);

                    List<LormeNix.Pieces.MinimumSideNailingValue> nailingRequirements = ConnectionDesignUtils.GetSupportedMinimumSideNailingRequirements(externalConnectionInfo.FramingTrusses, DesignOptionsHandler.GetDesignRegion(options));
                    eConstruct.MinimumSideNailingRequirements.Clear();
                    foreach (var val in nailingRequirements)
                    {
                        eConstruct.MinimumSideNailingRequirements.Add(new LormeNix.ConnectionDesign.Objects.MinimumSideNailingValue(val.ContactLength, val.MinimumSideNailingCapacity));
                    }
                }
            }
            return eConstruct;
        }

        private static EngineeredConstruct GetEngineeredConstructBearing(IAlmedexTruss almedexTruss, FramingTruss framingTruss, ExternalConnectionInfo externalConnectionInfo, HangerDesignOptions options)
        {
            EngineeredConstruct eConstruct = null;

            IBearing bearing = ConnectionDesignUtils.GetNearestBearing(almedexTruss, externalConnectionInfo.Location);
            if (bearing != null)
            {
                var element = new ConstructElement();
                element.Thickness = bearing.Size;
                element.Ring = ConnectionDesignUtils.GetElementRing(bearing);
                element.Slope = 0f;
                // The ring's second segment is used as the top edge when there is one. Otherwise
                // an empty segment is used.
                element.TopEdge = element.Ring.SegmentCount() > 1 ? element.Ring.Segment(1) : new LineSeg3D();

                eConstruct = new EngineeredConstruct();
                eConstruct.ElementCollection.Add(element);
                eConstruct.EntityTypeID = framingTruss.EntityTypeID;
                // The bearing label is used when it is present. A blank label falls back to the
                // framing truss name.
                eConstruct.Label = string.IsNullOrWhiteSpace(bearing.BearingLabel) ? framingTruss.Name : bearing.BearingLabel;
                eConstruct.UpperConnectionPoint =
                    eConstruct.LowerConnectionPoint = null;
                // Element depth is set to a fixed 3 after the element has been added to the
                // construct.
                eConstruct.AdjustElementDepth(3f);
                
                eConstruct.ApplicationType = ApplicationType.RoofAndFloor;
                eConstruct.ConnectionFace = ConnectionFace.NoMountOrGrain;
                eConstruct.ConnectionLoads = ConnectionDesignUtils.GetSupportedConnectionLoads(framingTruss, DesignOptionsHandler.GetDesignRegion(options));
                if (bearing.BearingSymbolType == BearingSymbolTypeEnum.Veneer__Bearing_Sw_)
                {
                    eConstruct.ConstructType = ConstructType.VeneerBearing;
                }
                else if(bearing.BearingSymbolType == BearingSymbolTypeEnum.Hold_Down_Bearing_Sw_)
                {
                    eConstruct.ConstructType = externalConnectionInfo.IsOnTopChord ? ConstructType.HoldDownBearingTopChord : ConstructType.HoldDownBearingBottomChord; 
                }
                else
                {
                    eConstruct.ConstructType = ConstructType.TrussBearing;
                }
                eConstruct.Designed = true;
                eConstruct.Overstressed = false;
                eConstruct.PlyQuantity = 1;
                eConstruct.Skew = ConnectionDesignUtils.GetSkewAngle(framingTruss);
                eConstruct.Span = bearing.Size;
                eConstruct.TimberGroup = framingTruss.TimberGroup;
                eConstruct.ConnectionLocation = new Point2D(framingTruss.MainTrussLoc.X, framingTruss.MainTrussLoc.Y);
                eConstruct.ConnectedElementArrangement = ConnectionDesignUtils.GetConnectedElementArrangement(framingTruss.MainTrussLoc, framingTruss.MemberPolyCollection, GetTolerance(externalConnectionInfo, options));
                eConstruct.NoWebStiffenerBearingLength = 0f;
                eConstruct.WebStiffenerBearingLength = 0f;
                var engineeringProperties = global::EngineeringProperties.EngineeringPropertiesFactory.Instance.GetPropertiesForDesignCode(almedexTruss.Defaults.BuildingCodeSettings.DesignStandard);
                // A AlmedexBearing with a real material class takes its material and lumber properties
                // from the bearing itself. Any other bearing uses the framing truss's member
                // material.
                if (bearing is LormeNix.Bearings.AlmedexBearing
                    && ((AlmedexBearing)bearing).Material != null
                    && ((AlmedexBearing)bearing).Material.MaterialClassType != MaterialClassType.None)
                {
                    var almedexBearing = ((AlmedexBearing)bearing);
                    element.Material = almedexBearing.Material;
                    eConstruct.MaterialReference = almedexBearing.Material.Name;
                    // Every material class other than EngineeredWoodProduct is reported as sawn
                    // timber.
                    eConstruct.MaterialType = almedexBearing.Material.MaterialClassType == MaterialClassType.EngineeredWood ? DataMaterialType.EngineeredWoodProduct : DataMaterialType.Timber; 
                    
                    var lumberProp = engineeringProperties.GetLumberProperties(almedexBearing.Material as IMemberMaterial);
                    if (lumberProp != null)
                    {
                        eConstruct.Fcp = (float)lumberProp.Fcp;
                        eConstruct.Fv = (float)lumberProp.Fv;
                        eConstruct.BearingCapacity = almedexBearing.BearingCapacity;
                    }
                }
                else
                {
                    element.Material = framingTruss.MemberMaterial;
                    eConstruct.MaterialReference = ConnectionDesignUtils.GetMaterialReference(framingTruss);
                    eConstruct.MaterialType = ConnectionDesignUtils.GetMaterialType(framingTruss);

                    if (framingTruss != null)
                    {
                        var member = ConnectionDesignUtils.GetMemberPoly(framingTruss);

                        if (member != null
                            && member.MemberMaterial != null
                            )
                        {
                           
                            var lumberProp = engineeringProperties.GetLumberProperties(member.MemberMaterial);
                            if (lumberProp != null)
                            {
                                // A positive user-defined perpendicular-to-grain value overrides
                                // the lumber Fcp. Zero or a negative value keeps the lumber value.
                                if (bearing.UserDefinedForcePerpToGrain > 0)
                                {
                                    eConstruct.Fcp = (float)bearing.UserDefinedForcePerpToGrain;
                                }
                                else
                                {
                                    eConstruct.Fcp = (float)lumberProp.Fcp;
                                }
                                eConstruct.Fv = (float)lumberProp.Fv;
                            }
                        }
                        eConstruct.MinimumSideNailingRequirements.Clear();
                        foreach (var val in framingTruss.MinimumSideNailingRequirements)
                        {
                            eConstruct.MinimumSideNailingRequirements.Add(new LormeNix.ConnectionDesign.Objects.MinimumSideNailingValue(val.ContactLength, val.MinimumSideNailingCapacity));
                        }
                    }
                }
            }
            return eConstruct;
        }

        private static EngineeredConstruct GetEngineeredConstruct(IAlmedexTruss almedexTruss, FramingTruss framingTruss, ExternalConnectionInfo externalConnectionInfo, HangerDesignOptions options)
        {
            EngineeredConstruct eConstruct = null;

            if (framingTruss != null)
            {
                var eElement = new ConstructElement();
                eElement.Depth = ConnectionDesignUtils.GetElementDepth(framingTruss);
                eElement.Thickness = ConnectionDesignUtils.GetElementThickness(framingTruss);
                eElement.Ring = ConnectionDesignUtils.GetElementRing(framingTruss);
                eElement.Material = framingTruss.MemberMaterial;
                eElement.Slope = ConnectionDesignUtils.GetElementSlope(framingTruss);
                eElement.TopEdge = ConnectionDesignUtils.GetTopEdge(framingTruss);
                eElement.WebThickness = ConnectionDesignUtils.GetElementWebThickness(framingTruss);
                eElement.WebDepth = ConnectionDesignUtils.GetElementWebDepth(framingTruss);

                eConstruct = new EngineeredConstruct();
                eConstruct.ElementCollection.Add(eElement);
                eConstruct.EntityTypeID = framingTruss.EntityTypeID;
                eConstruct.ApplicationType = ConnectionDesignUtils.GetApplicationType(framingTruss);
                eConstruct.ConnectionFace = ConnectionDesignUtils.GetConnectionFace(framingTruss);
                eConstruct.ConnectionLoads = ConnectionDesignUtils.GetSupportedConnectionLoads(framingTruss, DesignOptionsHandler.GetDesignRegion(options));
                eConstruct.ConstructType = ConnectionDesignUtils.GetConstructType(framingTruss.ChordType, framingTruss.MemberLabel);
                eConstruct.Designed = true;
                eConstruct.Overstressed = false;
                eConstruct.FixingHeight = 0;
                eConstruct.FloorDepth = ConnectionDesignUtils.GetTrussDepth(framingTruss);
                eConstruct.Girder = false;
                eConstruct.Label = framingTruss.Name;
                eConstruct.MaterialReference = ConnectionDesignUtils.GetMaterialReference(framingTruss);
                eConstruct.MaterialType = ConnectionDesignUtils.GetMaterialType(framingTruss);
                eConstruct.ObjectProfile = ConnectionDesignUtils.GetProfile(framingTruss.MemberPolyCollection);
                eConstruct.PitchBreak = ConnectionDesignUtils.IsOnPitchBreak(externalConnectionInfo, framingTruss);
                // The stray second semicolon is an empty statement and does nothing.
                eConstruct.PlyQuantity = framingTruss.Plies; ;
                eConstruct.Skew = ConnectionDesignUtils.GetSkewAngle(framingTruss);
                eConstruct.Span = framingTruss.SupportSpan;
                eConstruct.TimberGroup = framingTruss.TimberGroup;
                eConstruct.ConnectionLocation = new Point2D(framingTruss.MainTrussLoc.X, framingTruss.MainTrussLoc.Y);
                ConnectionDesignUtils.GetConnectionPoints(framingTruss.MainTrussLoc.X, eConstruct, options);
                float distanceTolerance = GetTolerance(externalConnectionInfo, options);
                eConstruct.ConnectedElementArrangement = ConnectionDesignUtils.GetConnectedElementArrangement(framingTruss.MainTrussLoc, framingTruss.MemberPolyCollection, distanceTolerance);
                eConstruct.NoWebStiffenerBearingLength = 0f;
                eConstruct.WebStiffenerBearingLength = 0f;
                eConstruct.MaterialDepth = framingTruss.Depth;
                if (framingTruss != null)
                {
                    var member = ConnectionDesignUtils.GetMemberPoly(framingTruss);

                    if (member != null
                        && member.MemberMaterial != null
                       )
                    {
                        var lumberProp = global::EngineeringProperties.EngineeringPropertiesFactory.Instance.GetPropertiesForDesignCode(almedexTruss.Defaults.BuildingCodeSettings.DesignStandard).GetLumberProperties(member.MemberMaterial);
                        if (lumberProp != null)
                        {
                            eConstruct.Fcp = (float)lumberProp.Fcp;
                            eConstruct.Fv = (float)lumberProp.Fv;
                        }
                    }
                }
                eConstruct.MinimumSideNailingRequirements.Clear();
                foreach (var val in framingTruss.MinimumSideNailingRequirements)
                {
                    eConstruct.MinimumSideNailingRequirements.Add(new LormeNix.ConnectionDesign.Objects.MinimumSideNailingValue(val.ContactLength, val.MinimumSideNailingCapacity));
                }
            }

            return eConstruct;
        }

        public static HangerDesignOptions GetHangerOptions(ExternalConnectionOptions externalConnectionOptions, FailureType failType, MANAGED_CTRY_CODE country)
        {
            var designOptions = new HangerDesignOptions(country);
           
            // With null connection options the result carries the country only, so ConnectionType,
            // ConsiderList and DataAccess keep their constructor defaults.
            if (externalConnectionOptions != null)
            {
                designOptions.ReportFailures = true;
                designOptions.LogAllFailureReasons = true;
                designOptions.ConnectionType = ConnectionDesignUtils.GetConnectionType(externalConnectionOptions.ExternalConnectionType);
                designOptions.ConsiderList = externalConnectionOptions.ConsiderList;
                designOptions.ConsiderNonStockedHangers = externalConnectionOptions.UseNonStockHangers; 
                designOptions.CalculateConnectorsIfUpliftIsZero = externalConnectionOptions.CalculateConnectorZeroUplift;
                designOptions.BlockReducedHeel = externalConnectionOptions.BlockReducedHeel;
                // Both nail flags take the same AllowNail setting.
                designOptions.AllowToSetUseNails = externalConnectionOptions.AllowNail;
                designOptions.AllowNail = externalConnectionOptions.AllowNail;
                designOptions.AllowAntiSplitPlateUsage = externalConnectionOptions.AllowAntiSplitPlateUsage;
                designOptions.MaxNailForce = externalConnectionOptions.MaxNailForce;
                designOptions.DesignForGeometricalFitOnly = externalConnectionOptions.DesignForGeometricalFitOnly;
                designOptions.UseHeldDownTrussActualJointGroup = externalConnectionOptions.UseHeldDownTrussActualJointGroup;
                designOptions.HeldDownTrussAssumedJointGroup = externalConnectionOptions.HeldDownTrussAssumedJointGroup;
                designOptions.WallAssumedJointGroup = externalConnectionOptions.WallAssumedJointGroup;
                designOptions.WallAssumedTopPlateDepth = externalConnectionOptions.WallAssumedTopPlateDepth;
                designOptions.MinimiseStrapLength = externalConnectionOptions.MinimiseStrapLength;
                // The fail type is stored as its integer value.
                designOptions.CategoryFailType = (int)failType;
                designOptions.DataAccess = HangerDataCache.GetXmlDataAccess(country);
                designOptions.DesignOverstressed = externalConnectionOptions.DesignOverStressed;
            }

            return designOptions;
        }

        public static void ResetDesignData(ExternalConnectionInfo externalConnectionInfo)
        {
            // This clears every design result field except IsGeometricalFitOnly, which is not
            // reset here.
            externalConnectionInfo.IsStandard = false;
            externalConnectionInfo.IsFactoryFitted = false;
            externalConnectionInfo.IsFastenerOnly = false;
            externalConnectionInfo.IsUseActualJointGroup = false;
            externalConnectionInfo.IsBlockHeel = false;
            externalConnectionInfo.DesignFlag = DesignFlag.NoDesign;
            externalConnectionInfo.ConsiderList = null;
            externalConnectionInfo.SelectedHanger = string.Empty;
            externalConnectionInfo.FixTitle = string.Empty;
            externalConnectionInfo.FixDesc = string.Empty;
            externalConnectionInfo.Name = string.Empty;
            externalConnectionInfo.IsNail = false;
            externalConnectionInfo.Material = null;
            externalConnectionInfo.FixingMessage = string.Empty;
        }

        /// <summary>
        /// A record that is not a HangerDesignRecord casts to null, and the call then makes no
        /// changes.
        /// </summary>
        public static void SetDesignData(ExternalConnectionInfo externalConnectionInfo, IHangerDesignRecord hangerDesignRecord)
        {
            SetDesignData(externalConnectionInfo, hangerDesignRecord as HangerDesignRecord, false);
        }

        public static void SetDesignData(ExternalConnectionInfo externalConnectionInfo, IHangerDesignRecord hangerDesignRecord, bool firsFixingOnly)
        {
            SetDesignData(externalConnectionInfo, hangerDesignRecord as HangerDesignRecord, firsFixingOnly);
        }

        public static void SetDesignData(ExternalConnectionInfo externalConnectionInfo, HangerDesignRecord hangerDesignRecord, bool firsSuccessfulFixingOnly)
        {
            // The connection changes only when the record has a selected material and at least one
            // fixing designed successfully. Otherwise the previous data stays.
            if (hangerDesignRecord != null && hangerDesignRecord.SelectedMaterial != null)
            {
                FixingRecordCollection fixings = ConnectionDesignUtils.GetSuccesfullyDesignedFixingRecords(hangerDesignRecord.FixingList);
                
                if (fixings != null && fixings.Count > 0)
                {
                    externalConnectionInfo.Material = hangerDesignRecord.SelectedMaterial;
                    externalConnectionInfo.SelectedHanger = hangerDesignRecord.SelectedMaterialName;
                    externalConnectionInfo.IsGeometricalFitOnly = hangerDesignRecord.IsGeometryOnly;
                    externalConnectionInfo.IsStandard = hangerDesignRecord.IsPreferredStandard;
                    externalConnectionInfo.IsFactoryFitted = hangerDesignRecord.IsFactoryFitted;
                    externalConnectionInfo.IsFastenerOnly = hangerDesignRecord.IsFastenerOnly;
                    externalConnectionInfo.Name = hangerDesignRecord.HangerName;
                    // The record's selected fixing title wins. When it is null or empty, the title
                    // of the first successful fixing is used.
                    externalConnectionInfo.FixTitle = !string.IsNullOrEmpty(hangerDesignRecord.SelectedFixingTitle) ? hangerDesignRecord.SelectedFixingTitle : fixings[0].FixingTitle;
                    externalConnectionInfo.FixDesc = string.Empty;
                    externalConnectionInfo.FixingMessage = string.Empty;
                    var isNail = false;
                    var isBlockHeel = false;
                    for (var fixNum = 0; fixNum < fixings.Count; fixNum++)
                    {
                        var fixingRecord = fixings[fixNum];
                        if (fixingRecord != null)
                        {
                            isNail = isNail || fixingRecord.IsNail;
                            isBlockHeel = isBlockHeel || fixingRecord.IsBlockHeel;
                            // Descriptions are appended to FixDesc, emptied above, with a single
                            // space between them, and FixingMessage is appended with no separator.
                            if (!string.IsNullOrEmpty(externalConnectionInfo.FixDesc))
                            {
                                externalConnectionInfo.FixDesc += " ";
                            }
                            externalConnectionInfo.FixDesc += fixingRecord.FixingDescription;
                            externalConnectionInfo.FixingMessage += fixingRecord.FixingMessage;
                            // With the flag set, only the first non-null successful fixing adds
                            // its description, message and nail and block-heel flags.
                            if (firsSuccessfulFixingOnly)
                            {
                                break;
                            }
                        }
                    }

                    externalConnectionInfo.IsNail = isNail;
                    externalConnectionInfo.IsBlockHeel = isBlockHeel;
                }
            }
        }

        private static float GetTolerance(ExternalConnectionInfo externalConnectionInfo, HangerDesignOptions options)
        {
            // 0.1 is used only when there are no options. Otherwise the tolerance comes from the
            // design options.
            float distanceTolerance = 0.1f;
            if (options != null)
            {
                distanceTolerance = DesignOptionsHandler.GetDistanceTolerance(options);
                // For hold-down connections, the tolerance is at least the absolute thickness of
                // the first framing truss. For example, tolerance 0.1 and thickness 1.5 give 1.5.
                if (externalConnectionInfo != null && externalConnectionInfo.IsHoldDown())
                {
                    var framingTruss = (externalConnectionInfo.FramingTrusses != null && externalConnectionInfo.FramingTrusses.Count > 0) ? externalConnectionInfo.FramingTrusses[0] : null; 
                    if (framingTruss != null)
                    {
                        distanceTolerance = Math.Max(distanceTolerance, Math.Abs(framingTruss.Thickness));
                    }
                }

            }

            return distanceTolerance;
        }

        private static FailureType GetFailType(IAlmedexTruss AlmedexTruss)
        {
            var failType = FailureType.StandardFailure;
            if (AlmedexTruss != null && AlmedexTruss.Defaults != null && AlmedexTruss.Defaults.DesignInfo != null)
            {
                // Fail type values other than 0, 1 and 2, and a missing truss, defaults or design
                // info, all give StandardFailure.
                switch (AlmedexTruss.Defaults.DesignInfo.FailType)
                {
                    case 0:
                        failType = FailureType.StandardFailure;
                        break;
                    case 1:
                        failType = FailureType.HighPriorityFailure;
                        break;
                    case 2:
                        failType = FailureType.MustPassFailure;
                        break;
                }
            }

            return failType;
        }

        #endregion Private Methods
    }
}
