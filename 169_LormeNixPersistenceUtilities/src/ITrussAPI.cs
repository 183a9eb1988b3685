using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Validation;
using LormeNix.TrussBase;

namespace LormeNix.Persistence.Utilities
{
  /// <summary>
  /// This class provides the ideal interface for consumers to read and write to the database.
  /// 
  /// Note: It is not expected that API clients use the TrussData class directly.
  /// </summary>
  public interface ITrussAPI
	{
    #region Write methods

    /// <summary>
    /// This method imports a truss model from the local disk and inserts a new record into the database.
    /// 
    /// Note: The id of the record is returned as out parameter and should be stored by the client for later retrieval.
    /// </summary>
    /// <param name="fullpath">Fill path to the source model file</param>
    /// <param name="id">Unique id of the truss record in the database</param>
    /// <returns>The broken rules or errors when import fails</returns>
    IList<BrokenRule> Write( string fullpath, out Guid id );

    /// <summary>
    /// This method imports a truss model from the local disk and saves it into the database corresponding to the write mode specified.
    /// </summary>
    /// <param name="mode">Specifies whether to insert new or update old record or both</param>
    /// <param name="fullpath">Fill path to the source model file</param>
    /// <param name="id">Unique id of the truss record in the database</param>
    /// <returns>The broken rules or errors when import fails</returns>
    IList<BrokenRule> Write( WriteModes mode,
                            string fullpath,
                            Guid id );

		/// <summary>
		/// This method imports a truss model from a byte array and inserts a new record into the database. A file path can 
		/// optionally be provided as a hypothetical location of the truss design (useful when using relative references).
		/// </summary>
		/// <param name="blob">A byte array representation of the truss file</param>
		/// <param name="location">An optional file path that will not be used to actually read/write a file, intended to provide
		/// a hypothetical location of the truss design (useful when using relative references)</param>
		/// <param name="id">Unique id of the truss record in the database</param>
		/// <returns>The broken rules or errors when import fails</returns>
		IList<BrokenRule> Write(
			byte[] blob,
			string location,
			out Guid id);

    /// <summary>
    /// This method imports a truss model from a byte array and saves it into the database corresponding to the write mode specified.
    /// </summary>
    /// <param name="mode">Specifies whether to insert new or update old record or both</param>
    /// <param name="blob">A byte array representation of the truss file</param>
    /// <param name="location">An optional file path that will not be used to actually read/write a file, intended to provide 
    /// a hypothetical location of the truss design (useful when using relative references)</param>
    /// <param name="id">Unique id of the truss record in the database</param>
    /// <returns>The broken rules or errors when import fails</returns>
    IList<BrokenRule> Write( WriteModes mode,
                            byte[] blob,
                            string location,
                            Guid id );

		/// <summary>
		/// This method imports a truss model from a byte array and inserts a new record into the database. The location of the
		/// truss design is assumed to be null (useful when using relative references).
		/// </summary>
		/// <param name="blob">A byte array representation of the truss file</param>
		/// <param name="id">Unique id of the truss record in the database</param>
		/// <returns>The broken rules or errors when import fails</returns>
		IList<BrokenRule> Write(
			byte[] blob,
			Guid id);

    /// <summary>
    /// This method saves the truss into the database corresponding to the write mode specified.
    /// </summary>
    /// <param name="mode">Specifies whether to insert new or update old record or both</param>
    /// <param name="entity">A TrussData instance representation</param>
    /// <returns>The broken rules or errors when saving fails</returns>
    IList<BrokenRule> Write( WriteModes mode,
                            TrussData entity );

		/// <summary>
		/// This method imports a truss model from a byte array and inserts a new record into the database.
		/// </summary>
		/// <param name="truss">Truss data object</param>
		/// <param name="location">An optional file path that will not be used to actually read/write a file, intended to provide a hypothetical location of the truss design</param>
		/// <param name="id">Unique id of the truss record in the database</param>
		/// <returns>The broken rules or errors when import fails</returns>
		IList<BrokenRule> Write(
			ITrussList truss,
			string location,
			out Guid id);

    /// <summary>
    /// This method imports a truss model from a byte array and saves it into the database corresponding to the write mode specified.
    /// </summary>
    /// <param name="mode">Specifies whether to insert new or update old record or both</param>
    /// <param name="truss">Truss data object</param>
    /// <param name="location">An optional file path that will not be used to actually read/write a file, intended to provide 
    /// a hypothetical location of the truss design (useful when using relative references)</param>
    /// <param name="id">Unique id of the truss record in the database</param>
    /// <returns>The broken rules or errors when import fails</returns>
    IList<BrokenRule> Write( WriteModes mode,
                            ITrussList truss,
                            string location,
                            Guid id );

		/// <summary>
		/// This method imports a truss model from a byte array and inserts a new record into the database. The location of the
		/// truss design is assumed to be null (useful when using relative references).
		/// </summary>
		/// <param name="truss">Truss data object</param>
		/// <param name="id">Unique id of the truss record in the database</param>
		/// <returns>The broken rules or errors when import fails</returns>
		IList<BrokenRule> Write(
			ITrussList truss,
			Guid id);

    /// <summary>
    /// This method exports truss data corresponding to the id as a flat file and writes it on the disk.
    /// </summary>
    /// <remarks>
    /// Note: The id of the truss is the value returned when the truss was originally saved.
    /// </remarks>
    /// <param name="id">Unique id of the truss record in the database</param>
    /// <param name="fullpath">Full path where the exported file is copied</param>
    /// <returns>The broken rules or errors when import fails</returns>
    IList<BrokenRule> Write( Guid id,
                            string fullpath );

    /// <summary>
    /// This method writes a byte array into a flat file.
    /// </summary>
    /// <param name="blob">A byte array representation of the truss file</param>
    /// <param name="fullpath">Full path where the exported file is copied</param>
	void Write( byte[] blob,
                            string fullpath );

    /// <summary>
    /// This method exports truss data and writes it as a flat file in the location specified.
    /// </summary>
    /// <param name="entity">A TrussData instance representation</param>
    void Write( TrussData entity );

    /// <summary>
    /// This method exports truss data and writes it as a flat file in the location specified.
    /// </summary>
    /// <param name="entity">A TrussData instance representation</param>
    /// <param name="fullpath">Full path where the exported file is copied</param>
    void Write( TrussData entity, 
        			string fullpath );

    /// <summary>
    /// This method exports truss data and writes it as a flat file in the location specified.
    /// </summary>
    /// <param name="truss">Truss data object</param>
    /// <param name="fullpath">Full path where the exported file is copied</param>
    void Write( ITrussList truss, 
        			string fullpath );

		#endregion

    #region Read methods

    /// <summary>
    /// This method imports truss data from the database and returns it as a byte array.
    /// </summary>
    /// <param name="id">Unique id of the truss record in the database</param>
    /// <param name="blob">A byte array representation of the truss file</param>
    /// <returns>The broken rules or errors when export fails</returns>
    IList<BrokenRule> Read( Guid id,
                            out byte[] blob );

    /// <summary>
    /// This method imports truss data from the database and returns it as a TrussData instance.
    /// </summary>
    /// <param name="id">Unique id of the truss record in the database</param>
    /// <param name="entity">A TrussData instance representation</param>
    /// <returns>The broken rules or errors when export fails</returns>
    IList<BrokenRule> Read( Guid id,
                            out TrussData entity );

    /// <summary>
    /// This method imports database content and returns it as a truss object.
    /// </summary>
    /// <param name="id">Unique id of the truss record in the database</param>
    /// <param name="truss">Truss data object</param>
    /// <returns>The broken rules or errors when export fails</returns>
    IList<BrokenRule> Read( Guid id,
                            out ITrussList truss );

    /// <summary>
    /// This model method imports truss design model from the local disk and returns it as a byte array.
    /// </summary>
    /// <param name="fullpath">Full path to the source model file</param>
    /// <param name="blob">A byte array representation of the truss file</param>
    void Read( string fullpath,
                              out byte[] blob );

    /// <summary>
    /// This model method parses truss data and returns it as a TrussData instance.
    /// </summary>
    /// <param name="fullpath">Full path to the source model file</param>
    /// <param name="entity">A TrussData instance representation</param>
    void Read( string fullpath,
                              out TrussData entity );

		/// <summary>
		/// This model method parses truss design and returns it as a TrussData instance.
		/// </summary>
		/// <param name="fullpath">Full path to the source model file</param>
		/// <param name="id">The id of the model to return</param>
		/// <param name="entity">A TrussData instance representation</param>
		void Read(
			string fullpath,
			Guid id,
			out TrussData entity);

    /// <summary>
    /// This model method parses truss data and returns it as a truss object.
    /// </summary>
    /// <param name="fullpath">Full path to the source model file</param>
    /// <param name="trussList">Truss data object</param>
    void Read( string fullpath,
                              out ITrussList trussList );

    #endregion

    #region "Factory methods"

    /// <summary>
    /// Factory method that creates a TrussDataReaderWriter object.
    /// </summary>
    /// <returns>ITrussReaderWriter</returns>
    ITrussReaderWriter CreateTrussReaderWriter();

    /// <summary>
    /// This method deletes the truss record corresponding to the Id provided.
    /// </summary>
    /// <param name="trussId">A unique identifier for a truss record in the database.</param>
    /// <returns>A list of BrokenRule or an empty list if no error has occurred.</returns>
    IList<BrokenRule> Delete(Guid trussId);

    /// <summary>
    /// This method deletes truss records corresponding to the Id(s) provided.
    /// </summary>
    /// <param name="trussIds">The list of ids associated with truss records in the database.</param>
    /// <returns>A list of BrokenRule or an empty list if no error has occurred.</returns>
    IList<BrokenRule> Delete(IEnumerable<Guid> trussIds);
    #endregion
  }
}
