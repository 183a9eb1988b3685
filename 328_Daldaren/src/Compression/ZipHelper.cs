using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Daldaren.LocalizedStrings;

namespace Daldaren.Compression
{
  /// <summary>
  /// Compression/decompression library
  /// </summary>
  public class ZipHelper
  {
    /// <summary>
    /// Streams an archive to memory.
    /// </summary>
    /// <param name="comdata">The byte stream to stream.</param>
    /// <returns>
    /// A MemoryStream containing the unzipped data.  If the stream was
    /// not zipped in the first place, comdata itself is returned unaltered when it is a
    /// MemoryStream, otherwise null.
    /// </returns>
    public static MemoryStream InflateStream( Stream comdata )
    {
      MemoryStream ms = new MemoryStream();
      ZipInputStream zipInput = null;

      try
      {
        //always seek to the beginning before reading.
        comdata.Position = 0;
        zipInput = new ZipInputStream( comdata );

        // Only the first entry is inflated; any later entries are ignored.
        if ( zipInput.GetNextEntry() != null )
        {
          int totalBytesRead = 0;
          int numBytesRead = 0;
          byte[] data = new byte[4096];

          do
          {
            numBytesRead = zipInput.Read( data, 0, data.Length );
            // The final Read returns 0, and writing 0 bytes is harmless, so the loop needs no
            // extra check.
            ms.Write( data, 0, numBytesRead );
            totalBytesRead += numBytesRead;
          } while ( numBytesRead > 0 );
        }
      }
      catch ( ICSharpCode.SharpZipLib.SharpZipBaseException )
      {
        comdata.Seek( 0, SeekOrigin.Begin ); //it's probably not compressed, so seek and asume
        zipInput = null;                     //that the passed in stream is uncompressed data.
        // The result is comdata itself only when it is a MemoryStream, otherwise null. Decompress
        // always passes a MemoryStream, so uncompressed input comes back as the same bytes.
        ms = comdata as MemoryStream;
      }

      // close the zip stream
      if ( zipInput != null )
      {
        zipInput.Close();
      }

      if ( ms != null )
      {
        // Callers read from the start, so the position is reset after writing or after the
        // fallback seek.
        ms.Position = 0;
      }

      return ms;
    }

    /// <summary>
    /// Unzip a file or set of files to streams in memory.
    /// This is the simplest way to inflate many files.
    /// </summary>
    /// <param name="fileName">The name of the file to unzip.</param>
    /// <param name="password">The password to use, if applicable.</param>
    /// <returns>An array of inflated streams in memory.</returns>
    public static MemoryStream[] InflateToMemory( string fileName,
      string password )
    {
      ZipInputStream zipInput = new ZipInputStream( File.OpenRead( fileName ) );
      zipInput.Password = password;

      // this stores our streams
      ArrayList arrayList = new ArrayList();

      try
      {
        while ( zipInput.GetNextEntry() != null )
        {
          int totalBytesRead = 0;
          int numBytesRead;
          MemoryStream memoryStream = new MemoryStream();
          byte[] data = new byte[2048];

          // read all the memory, in a smart way
          do
          {
            numBytesRead = zipInput.Read( data, 0, data.Length );
            // The stream is left at its end after filling; reset Position before reading it.
            memoryStream.Write( data, 0, numBytesRead );
            totalBytesRead += numBytesRead;
          } while ( numBytesRead > 0 );

          // if we have data, write storing it in the array list
          if ( totalBytesRead > 0 )
          {
            arrayList.Add( memoryStream );
          }
        }
      }
      catch ( ICSharpCode.SharpZipLib.SharpZipBaseException )
      {
        zipInput.Close();
        throw;
      }

      zipInput.Close();

      // finally
      MemoryStream[] retArray = new MemoryStream[arrayList.Count];
      arrayList.CopyTo( retArray );
      return retArray;
    }

    /// <summary>
    /// Unzip a file or set of files to streams in memory.
    /// This is the simplest way to inflate many files.
    /// </summary>
    /// <param name="fileName">The name of the file to unzip.</param>
    /// <returns>An array of inflated streams in memory.</returns>
    public static MemoryStream[] InflateToMemory( string fileName )
    {
      return InflateToMemory( fileName, null );
    }

    /// <summary>
    /// Decompresses an array of bytes using the default Zip algorithm.
    /// </summary>
    /// <param name="bytes"></param>
    /// <returns>The decompressed version of the bytes.</returns>
    public static byte[] Decompress( byte[] bytes )
    {
      // Null and empty input are returned as they are, not wrapped in an archive.
      if ( bytes == null || bytes.Length == 0 )
        return bytes;

      byte[] rc;
      using ( MemoryStream ms = new MemoryStream( bytes ) )
      {
        rc = InflateStream( ms ).ToArray();
      }

      return rc;
    }

    /// <summary>
    /// Compresses an array of bytes using the default Zip algorithm.
    /// </summary>
    /// <param name="bytes"></param>
    /// <returns>The compressed version of the bytes.</returns>
    public static byte[] Compress( byte[] bytes )
    {
      if ( bytes == null || bytes.Length == 0 )
        return bytes;

      byte[] rc;
      using ( MemoryStream ms = new MemoryStream( bytes ) )
      {
        // DeflateStream only ever returns a MemoryStream, or null for null input, which cannot
        // reach here.
        rc = ((MemoryStream) DeflateStream( ms )).ToArray();
      }

      return rc;
    }

    /// <summary>
    /// Deflates a stream.
    /// </summary>
    /// <param name="data">The stream to deflate.</param>
    /// <returns>A deflated memorystream.</returns>
    public static Stream DeflateStream( Stream data )
    {
      // A null input returns null.
      MemoryStream ms = null;

      if ( data != null )
      {
        ms = new MemoryStream();
        ZipOutputStream zipOutput = new ZipOutputStream( ms );
        // Level 3 trades ratio for speed on the 0 to 9 scale.
        zipOutput.SetLevel( 3 ); //somewhere in the middle

        // A single entry named "job" holds all the data; InflateStream reads back only the first
        // entry.
        ZipEntry entry = new ZipEntry( "job" );
        zipOutput.PutNextEntry( entry );

        data.Position = 0;
        int numBytesRead;
        byte[] buffer = new byte[2048];

        do
        {
          numBytesRead = data.Read( buffer, 0, buffer.Length );
          zipOutput.Write( buffer, 0, numBytesRead );
        } while ( numBytesRead > 0 );

        // Finish writes the central directory without closing ms, so the caller can still read the
        // archive bytes.
        zipOutput.Finish();
      }

      if ( ms != null )
      {
        ms.Position = 0;
      }

      return ms;
    }

    /// <summary>
    /// Creates a zip file and sets its contents to the bytes passed to this method. The 
    /// method exits immediately at its return.
    /// </summary>
    /// <param name="fileName">Where to write the file.</param>
    /// <param name="data">The data to load into the file.</param>
    /// <returns>Whether or not the operation succeeded.</returns>
    public static bool DeflateToFile( string fileName, MemoryStream[] data, string password )
    {
      ZipOutputStream zipOutput = null;

      try
      {
        //this is where things get pretty neat. use the file api
        //to open a file stream for wrighting, then create
        //and pass the fs to a zipoutput stream object. 
        //We now have a generic zip output stream.
        zipOutput = new ZipOutputStream(
          File.Open( fileName, FileMode.Create, FileAccess.Write, FileShare.Write ) );

        zipOutput.Password = password;
        // Keeps the archive in the plain zip format, without Zip64 extensions.
        zipOutput.UseZip64 = UseZip64.Off;

        //this could be sped up using the concrete implementation of 
        //deflation... see the MS doc for details. 
        zipOutput.SetLevel( 9 );

        // The entry is named after the text following the last backslash, e.g. "C:\jobs\plan.zip"
        // gives the entry "plan.zip"; a name without backslashes is used whole.
        string[] tempParse = fileName.Split( '\\' );

        //one entry to the stream for each entry in the arugments
        ZipEntry entry = new ZipEntry( tempParse[tempParse.Length - 1] );
        zipOutput.PutNextEntry( entry );

        //loop through all of our args, and deflate them all
        foreach ( MemoryStream temp in data )
        {
          //get the contents of this memory stream
          byte[] fileContents = temp.ToArray();

          //the size of the file we are writing
          int size = fileContents.Length;

          if ( size > 0 )
          {
            //write the contents of the file to the archive stream
            zipOutput.Write( fileContents, 0, size );
          }
        }

        return true;
      }
      catch ( Exception e )
      {
        System.Diagnostics.Debug.Assert( false, e.Message );
        return false;
      }
      finally
      {
        //close out the archive stream so all files get
        //completed and the archive file is written to disk.
        if ( zipOutput != null )
        {
          // Runs after return true as well, so the file is complete once the method returns. If
          // Finish or Close throws here, the exception leaves the method instead of false being
          // returned.
          try
          {
            zipOutput.Finish();
          }
          finally
          {
            zipOutput.Close();
          }
        }
      }
    }

    /// <summary>
    /// Creates a zip file and sets its contents to the bytes passed to this method. The 
    /// method exits immediately at its return.
    /// </summary>
    /// <param name="fileName">Where to write the file.</param>
    /// <param name="data">The data to load into the file.</param>
    /// <returns>Whether or not the operation succeeded.</returns>
    public static bool DeflateToFile( string fileName, MemoryStream[] data )
    {
      return DeflateToFile( fileName, data, null );
    }

    /// <summary>
    /// Creates a zip file and sets its contents to the string passed to this method. The 
    /// method exits immediately at its return.
    /// </summary>
    /// <param name="fileName">Where to write the file.</param>
    /// <param name="Data">The data to load into the file.</param>
    /// <returns>Whether or not the operation succeeded.</returns>
    public static bool DeflateToFile( string fileName, string Data )
    {
      return DeflateToFile( fileName, Data, null );
    }

    /// <summary>
    /// Creates a zip file and sets its contents to the string with  password protection passed to this method. The 
    /// method exits immediately at its return.
    /// </summary>
    /// <param name="fileName">Where to write the file.</param>
    /// <param name="Data">The data to load into the file.</param>
    /// <param name="Password">The Password to load in to the file.</param>
    /// <returns>Whether or not the operation succeeded.</returns>
    public static bool DeflateToFile( string fileName, string Data, string Password )
    {
      byte[] StrArray = new byte[Data.Length];

      for ( int i = 0; i < Data.Length; i++ )
      {
        // Each char is cut to its low byte, so only chars up to U+00FF survive intact: 'é'
        // (U+00E9) becomes 0xE9, while '€' (U+20AC) becomes 0xAC.
        StrArray[i] = ( byte )( Data[i] );
      }

      MemoryStream[] ms = new MemoryStream[ 1 ];

      ms[ 0 ] = new MemoryStream( StrArray, 0, StrArray.Length, true );

      return DeflateToFile( fileName, ms, Password );
    }

    /// <summary>
    /// Shared by every caller: only one backup file can be written and one read at a time. Each
    /// Create/Open call replaces the reference, and CloseBackupFile finishes and closes them.
    /// </summary>
    private static ZipOutputStream zipOut;
    private static ZipInputStream zipIn;

    /// <summary>
    /// Creates a backup file in the current backup application format.
    /// </summary>
    /// <param name="targetPathName">The path and file where to back this up.</param>
    /// <param name="compressionLevel">The level to compress the data.</param>
    /// <returns>If true, the backup file was created, otherwise false.</returns>
    public static bool CreateBackupFile(string targetPathName, int compressionLevel)
    {
      return CreateBackupFile(targetPathName, compressionLevel, null);
    }

    /// <summary>
    /// Creates a backup file in the current backup application format.
    /// </summary>
    /// <param name="targetPathName">The path and file where to back this up.</param>
    /// <param name="compressionLevel">The level to compress the data.</param>
    /// <param name="password">The password to store with the file.</param>
    /// <returns>If true, the backup file was created, otherwise false.</returns>
    public static bool CreateBackupFile( string targetPathName, 
      int compressionLevel, string password )
    {
      try
      {
        // FileShare.None keeps other processes from opening the file while the backup is written.
        zipOut = new ZipOutputStream(
          File.Open( targetPathName, FileMode.Create, FileAccess.Write, FileShare.None ) );
        // Levels run from 0 (store) to 9 (best); a value outside that range throws and ends up in
        // the message box below.
        zipOut.SetLevel( compressionLevel );
        zipOut.Password = password;

        return true;
      }
      catch(Exception ex)
      {
        MessageBox.Show( ex.Message, Strings.Text( Strings.ID.DBAdmin_BackupFileCreateError ) );
      }

      return false;
    }

    /// <summary>
    /// Opens a backup file outside of the current backup application format.
    /// </summary>
    /// <param name="sourcePathName">The path and file where to find this file.</param>
    /// <returns>If true, the backup file was found and opened, otherwise false.</returns>
    public static bool OpenBackupFile( string sourcePathName )
    {
      return OpenBackupFile( sourcePathName, string.Empty );
    }

    /// <summary>
    /// Opens a backup file outside of the current backup application format.
    /// </summary>
    /// <param name="sourcePathName">The path and file where to find this file.</param>
    /// <param name="password">The password for this file, if defined.</param>
    /// <returns>If true, the backup file was found and opened, otherwise false.</returns>
    public static bool OpenBackupFile(string sourcePathName, string password)
    {
      try
      {
        zipIn = new ZipInputStream( 
          File.Open( sourcePathName, FileMode.Open, FileAccess.Read, FileShare.Read ) );
        zipIn.Password = password;
      }
      catch(Exception ex )
      {
        MessageBox.Show( ex.Message, Strings.Text( Strings.ID.DBAdmin_BackupFileOpenError ) );
        return false;
      }

      return true;
    }

    /// <summary>
    /// Compresses the incoming data into the backup file at the given name already opened with 
    /// CreateBackupFile.
    /// </summary>
    /// <param name="data">The stream holding the bytes to compress.</param>
    /// <param name="name">The name of this entry in the backup file. Not to be confused with the physical file itirself,
    /// which is defined in targetPathName in a call to CreateBackupFile.</param>
    /// <returns>If true, the backup record was successfully added to the file, otherwise false.</returns>
    public static bool CompressBackupData( MemoryStream data, string name )
    {
      // The whole stream is read into one buffer from position 0, whatever its current position;
      // an empty stream adds no entry and returns false.
      int count = (int) data.Length;

      if ( count > 0 )
      {
        byte[] buffer = new byte[count];
        data.Position = 0;
        data.Read( buffer, 0, count );

        ZipEntry record = new ZipEntry( name );
        // Setting the size before PutNextEntry records it in the entry header up front.
        record.Size = count;

        try
        {
          // Requires a successful CreateBackupFile first; otherwise zipOut is null and the error
          // is shown as a write failure.
          zipOut.PutNextEntry( record );
          zipOut.Write( buffer, 0, count );

          return true;
        }
        catch ( Exception ex )
        {
          MessageBox.Show( ex.Message, Strings.Text( Strings.ID.DBAdmin_CannotWriteBackupRecord ) );
        }
      }

      return false;
    }

    /// <summary>
    /// Extracts the backup record from an application backup file, where the record
    /// is the next record available in the reader.
    /// </summary>
    /// <returns>A stream holding the data read from the backup file; it is empty if
    /// no records are left in the reader.</returns>
    public static MemoryStream ExtractBackupData()
    { 
      MemoryStream stream = new MemoryStream();
      int count = 0;

      try
      {
        // Requires a successful OpenBackupFile first. The return value is not checked: past the
        // last entry Read yields 0, so an empty stream comes back.
        zipIn.GetNextEntry();
        byte[] buffer = new byte[ 4096 ];

        do
        {
          count = zipIn.Read( buffer, 0, buffer.Length );
          stream.Write( buffer, 0, count );
        } 
        while ( count > 0 );  
      }
      catch ( Exception ex )
      {
        MessageBox.Show( ex.Message, Strings.Text( Strings.ID.DBAdmin_CannotReadBackupRecord ) );
      }

      // The stream is left positioned at its end; set Position to 0 before reading it.
      return stream;
    }

    /// <summary>
    /// This backup mechanism creates a file that is backwards compatible with the last format
    /// used by this application, but moves the backup mechanism to compression, so as not to break
    /// the old application.
    /// </summary>
    /// <param name="sourcePathName">The path on disk where to find this file.</param>
    /// <param name="targetPathName">The path on disk where to write this file.</param>
    /// <param name="compressionLevel">If >= 0 and <= 9, and value outside that range will cause an exception.</param>
    /// <returns>If true, the operation succeeded, otherwise false.</returns>
    public static bool CompressBackupFile( 
      string sourcePathName, string targetPathName, int compressionLevel )
    {
      bool success = true;

      BinaryReader reader = new BinaryReader(
        File.Open( sourcePathName, FileMode.Open, FileAccess.Read, FileShare.Read ) );
      if ( !CreateBackupFile(targetPathName, compressionLevel) )
      {
        reader.Close();
        return false;
      }

      ZipEntry record;
      int entryNumber = 0;
      byte[] buffer = new byte[ 4096 ];
      int bytesRead;

      // With & both sides always run, so after a failed write one more chunk is read before the
      // loop stops, and that chunk is not written.
      while ( ( bytesRead = reader.Read(buffer, 0, buffer.Length) ) > 0 & success )
      {
        try
        {
          // Each 4096-byte chunk of the source becomes its own entry, e.g. a 10000-byte file gives
          // entries of 4096, 4096 and 1808 bytes.
          record = new ZipEntry( "Backup " + entryNumber.ToString() );
          zipOut.PutNextEntry( record );
          zipOut.Write( buffer, 0, bytesRead );
        }
        catch ( Exception ex )
        {
          MessageBox.Show( ex.Message, Strings.Text( Strings.ID.DBAdmin_CannotWriteBackupRecord ) );
          success = false;
        }
      }

      reader.Close();
      zipOut.Finish();
      zipOut.Close();

      return success;
    }

    /// <summary>
    /// Extracts the data in the application format from the application database backup to
    /// the old style format, which is just a plain file on the disk containing all the 
    /// contents of all the previously zip compressed data.
    /// </summary>
    /// <param name="sourcePathName">The path on disk where to find this file.</param>
    /// <param name="targetPathName">The path on disk where to write this file.</param>
    /// <returns>If true, the conversion succeeded, otherwise false.</returns>
    public static bool ExtractBackupFile( string sourcePathName, string targetPathName )
    {
      bool success = OpenBackupFile( sourcePathName );

      if ( success )
      {
        BinaryWriter writer = new BinaryWriter(
          File.Open( targetPathName, FileMode.Create, FileAccess.Write, FileShare.None ) );

        try
        {
          // Every entry of the backup is copied, in order, to the target file.
          int count = 0;
          byte[] buffer = new byte[ 4096 ];

          while ( zipIn.GetNextEntry() != null )
          {
            do
            {
              count = zipIn.Read( buffer, 0, buffer.Length );
              writer.Write( buffer, 0, count );
            } 
            while ( count > 0 );  
          }
        }
        catch ( Exception ex )
        {
          MessageBox.Show( ex.Message, Strings.Text( Strings.ID.DBAdmin_CannotReadBackupRecord ) );
          success = false;
        }

        // zipIn is left open; CloseBackupFile releases the source file.
        writer.Close();
      }

      return success;
    }

    /// <summary>
    /// Closes the open backup file.
    /// </summary>
    public static void CloseBackupFile()
    {
      if ( zipIn != null )
      {
        zipIn.Close();
      }

      if ( zipOut != null )
      {
        // Finish writes the archive's central directory; without it the written backup cannot be
        // read as a zip.
        zipOut.Finish();
        zipOut.Close();
      }
    }
  }
}
