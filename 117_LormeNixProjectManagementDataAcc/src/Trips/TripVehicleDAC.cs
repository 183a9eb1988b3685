/*
 * Maps trip vehicles to and from the LormeNix stored procedures by overriding the hooks of its
 * RootEntitySPDAC base, which asks for procedure names and has the overrides add parameters. Reads
 * come back through CreateEntity, which turns one reader row into a Truck or Trailer according to
 * the stored vehicle type. Insert identifies a vehicle by its Guid and its type. Update, delete
 * and single lookup use the numeric database id, and update and delete also pass the row version.
 * Queries by parent type are not supported and throw.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.DAC;
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Data.SqlTypes;
using LormeNix.ProjectManagement.BusinessEntities.Trips;
using LormeNix.Infrastructure.Resources;

namespace LormeNix.ProjectManagement.DataAccess.Trips {
  /// <summary>
  /// Class that handles the persistence method for Trip Vehicle
  /// </summary>
  public sealed class TripVehicleDAC : RootEntitySPDAC<TripVehicle> {

    public TripVehicleDAC() { }

    #region Private Variables

    /// <summary>
    /// Trip Vehicle  Columns
    /// </summary>
    private static readonly string IdColumn = "VehiclesId";
    /// <summary>
    /// The numeric key column, separate from the Guid in IdColumn. Each column name here also
    /// serves as a parameter name once prefixed with "@", so renaming one changes both the column
    /// read and the parameter sent.
    /// </summary>
    private static readonly string DatabaseIdColumn = "Vehicles_Id";
    private static readonly string VehicleTypeColumn = "VehicleType";
    private static readonly string VehicleYearColumn = "VehicleYear";
    private static readonly string ModelColumn = "Model";
    private static readonly string MakeColumn = "Make";
    private static readonly string VehicleNameColumn = "VehicleName";
    private static readonly string LicensePlateNumberColumn = "LicensePlateNumber";
    private static readonly string LicenseStateColumn = "LicenseState";
    private static readonly string RecordVersionColumn = "RecordVersion";
    private static readonly string NotesColumn = "Notes";
    private static readonly string IsActiveColumn = "IsActive";

    #region Trip Vehicle Stored Procedures
    /// <summary>
    /// Schema-qualified procedure names. Each one is returned unchanged by the matching
    /// Get*Statement override below.
    /// </summary>
    private const string InsertTripVehiclesStoredProcedure = "[LormeNix].[Insert_Vehicles]";
    private const string DeleteTripVehiclesStoredProcedure = "[LormeNix].[Del_VehiclesByVehicleId]";
    private const string UpdateTripVehiclesStoredProcedure = "[LormeNix].[Update_Vehicles]";
    private const string GetVehiclesStoredProcedure = "[LormeNix].[Get_Vehicles]";
    private const string GetVehiclesByIdStoredProcedure = "[LormeNix].[Get_VehiclesById]";
    #endregion

    #endregion

    #region Overrided Methods

    protected override string GetUpdateStatement() {
      return UpdateTripVehiclesStoredProcedure;
    }

    /// <summary>
    /// parentType is ignored, so every call returns the procedure for all vehicles.
    /// </summary>
    public override string GetAllItemsStatement(Type parentType) {
      return GetVehiclesStoredProcedure;
    }

    protected override string GetInsertStatement() {
      return InsertTripVehiclesStoredProcedure;
    }

    /// <summary>
    /// The entity is not inspected, so Trucks and Trailers share one delete procedure.
    /// </summary>
    protected override string GetDeleteStoredProcedureName(BaseEntity entity) {
      return DeleteTripVehiclesStoredProcedure;
    }

    /// <summary>
    /// Gives the same procedure as the parameterless overload, whatever vehicle is passed.
    /// </summary>
    protected override string GetInsertStatement(TripVehicle entity) {
      return InsertTripVehiclesStoredProcedure;
    }

    /// <summary>
    /// Reads every column before choosing a subclass, so a row missing any of these columns fails
    /// before any vehicle is built.
    /// </summary>
    protected override TripVehicle CreateEntity(TypedDataReader dataReader) {
      TripVehicle tripVehicle = null;

      Guid id = dataReader.GetGuid(IdColumn);
      long databaseId = dataReader.GetInt64(DatabaseIdColumn);
      TripVehicleType vehicleType = dataReader.GetEnum<TripVehicleType>(VehicleTypeColumn);
      short? vehicleYear = dataReader.GetInt16(VehicleYearColumn);
      string model = dataReader.GetString(ModelColumn);
      string make = dataReader.GetString(MakeColumn);
      string name = dataReader.GetString(VehicleNameColumn);
      string licensePlateNumber = dataReader.GetString(LicensePlateNumberColumn);
      string licenseState = dataReader.GetString(LicenseStateColumn);
      string notes = dataReader.GetString(NotesColumn);
      bool isActive = dataReader.GetBoolean(IsActiveColumn);
      // The row version is kept on the entity and later sent back as TimeStamp by the update and
      // delete parameter fillers.
      SqlBinary rowVersion = dataReader.GetTimeStamp(RecordVersionColumn);

      // Only Truck and Trailer are built. Any other stored type falls to default, and null is
      // returned to the caller.
      switch (vehicleType) {
        case TripVehicleType.Truck: //Truck
          // vehicleYear.Value throws InvalidOperationException when the column is null, so a Truck
          // or Trailer row must carry a year.
          tripVehicle = new Truck(id, databaseId, vehicleYear.Value, model, make, name, licensePlateNumber, licenseState, notes, isActive, rowVersion);
          break;
        case TripVehicleType.Trailer: //Trailer
          tripVehicle = new Trailer(id, databaseId, vehicleYear.Value, model, make, name, licensePlateNumber, licenseState, notes, isActive, rowVersion);
          break;
        default:
          break;
      }     

      return tripVehicle;
    }

    /// <summary>
    /// Identifies the row by DatabaseId rather than the Guid. The vehicle type is not passed, so
    /// update sends only the descriptive fields, IsActive and the row version.
    /// </summary>
    protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TripVehicle entity) {
      DACHelper.AddCommandParameter(dbCommand, "@" + DatabaseIdColumn, DbType.Int64, entity.DatabaseId);
      DACHelper.AddCommandParameter(dbCommand, "@" + VehicleNameColumn, DbType.String, entity.Name);
      DACHelper.AddCommandParameter(dbCommand, "@" + LicensePlateNumberColumn, DbType.String, entity.LicensePlateNumber);
      DACHelper.AddCommandParameter(dbCommand, "@" + VehicleYearColumn, DbType.Int16, entity.VehicleYear);
      DACHelper.AddCommandParameter(dbCommand, "@" + ModelColumn, DbType.String, entity.Model);
      DACHelper.AddCommandParameter(dbCommand, "@" + MakeColumn, DbType.String, entity.Make);
      DACHelper.AddCommandParameter(dbCommand, "@" + LicenseStateColumn, DbType.String, entity.LicenseState);
      // The row version read by CreateEntity is sent back with the other values.
      DACHelper.AddCommandParameter(dbCommand, "@" + RecordVersionColumn, DbType.Binary, entity.TimeStamp);
      DACHelper.AddCommandParameter(dbCommand, "@" + NotesColumn, DbType.String, entity.Notes);
      DACHelper.AddCommandParameter(dbCommand, "@" + IsActiveColumn, DbType.Boolean, entity.IsActive);
    }

    /// <summary>
    /// Used for single lookups. Its parameters come from the FillEntityQueryCommandParams
    /// overloads.
    /// </summary>
    protected override string GetEntityQueryStatement() {
      return GetVehiclesByIdStoredProcedure;
    }  

    /// <summary>
    /// Looking up vehicle ids by parent is unavailable here. Callers reaching this path get
    /// NotSupportedException.
    /// </summary>
    protected override string GetIdsQueryStatement(Type parentType) {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Returns the Guid column, not the numeric Vehicles_Id column.
    /// </summary>
    protected override string GetIdColumnName() {
      return IdColumn;
    }

    protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id) {

    }

    /// <summary>
    /// A lookup by database id passes it as the Vehicles_Id parameter of Get_VehiclesById.
    /// </summary>
    protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, long databaseId) {
      DACHelper.AddCommandParameter(dbCommand, "@" + DatabaseIdColumn, DbType.Int64, databaseId);
    }

    protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId) {
      // Fails in the same way as GetIdsQueryStatement, so both parent-query hooks are unavailable.
      throw new NotSupportedException();
    }

    /// <summary>
    /// Works on BaseEntity, so only DatabaseId and TimeStamp are sent. This is the same
    /// key-plus-version pair that update uses.
    /// </summary>
    protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, BaseEntity entity) {
      DACHelper.AddCommandParameter(dbCommand, "@" + DatabaseIdColumn, DbType.Int64, entity.DatabaseId);
      DACHelper.AddCommandParameter(dbCommand, "@" + RecordVersionColumn, DbType.Binary, entity.TimeStamp);
    }

    /// <summary>
    /// Unlike update, insert sends the Guid Id and no database id or row version. The vehicle type
    /// is passed as DbType.Byte from GetVehicleType, and CreateEntity reads that stored value back
    /// to pick Truck or Trailer.
    /// </summary>
    protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TripVehicle entity) {
      DACHelper.AddCommandParameter(dbCommand, "@" + IdColumn, DbType.Guid, entity.Id);
      DACHelper.AddCommandParameter(dbCommand, "@" + VehicleTypeColumn, DbType.Byte, entity.GetVehicleType());
      DACHelper.AddCommandParameter(dbCommand, "@" + VehicleNameColumn, DbType.String, entity.Name);
      DACHelper.AddCommandParameter(dbCommand, "@" + VehicleYearColumn, DbType.Int16, entity.VehicleYear);
      DACHelper.AddCommandParameter(dbCommand, "@" + MakeColumn, DbType.String, entity.Make);
      DACHelper.AddCommandParameter(dbCommand, "@" + ModelColumn, DbType.String, entity.Model);
      DACHelper.AddCommandParameter(dbCommand, "@" + LicensePlateNumberColumn, DbType.String, entity.LicensePlateNumber);
      DACHelper.AddCommandParameter(dbCommand, "@" + LicenseStateColumn, DbType.String, entity.LicenseState);
      DACHelper.AddCommandParameter(dbCommand, "@" + NotesColumn, DbType.String, entity.Notes);
      DACHelper.AddCommandParameter(dbCommand, "@" + IsActiveColumn, DbType.Boolean, entity.IsActive);
    }
    #endregion
  }
}
