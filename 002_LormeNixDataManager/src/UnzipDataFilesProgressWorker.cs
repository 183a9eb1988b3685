using LormeNix.DatabaseBuilderAPI;
using LormeNix.DataManager.Properties;
using LormeNix.Infrastructure.Entity;
using System;
using System.Data.SqlClient;
using System.IO;

namespace LormeNix.DataManager
{
	/// <summary>
	/// Progress worker implementation used to unpack the database scripts package into a temporary directory
	/// </summary>
	internal sealed class UnzipDataFilesProgressWorker : BaseProgressWorker<Object>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UnzipDataFilesProgressWorker"/> class.
		/// </summary>
		public UnzipDataFilesProgressWorker() : base( Resources.UnzippingDataScripts_Title, 1, true ) { }

		public string DatascriptsDirectory
		{
			get
			{
				return _datascriptsDirectory;
			}
		}
		#region Overridden Members

		/// <summary>
		/// Performs the worker's operation.
		/// </summary>
		/// <param name="workerArguments">Argument object containing any desired data to be used while doing the work.</param>
		/// <remarks>
		/// Subclasses should not call this method directly.
		/// </remarks>
		protected override void DoWork( Object workerArguments )
		{
			// A new random folder under the temp path on every run, so earlier unpacks are never
			// reused or overwritten.
			_datascriptsDirectory = Path.Combine( Path.GetTempPath(), Path.GetRandomFileName() );
			Directory.CreateDirectory( _datascriptsDirectory );
			// The package must sit beside the executable under this fixed file name.
			DatasetPacker packer = new DatasetPacker { PackagePath = Path.Combine( Path.GetDirectoryName( App.ExePath ), "DatabaseScripts.dat" ) };
			// Subscribed before unpacking starts so every progress step reaches the dialog.
			packer.UnpackProgress += Packer_UnpackProgress;
			packer.UnpackPackage( _datascriptsDirectory );
		}

		/// <summary>
		/// Gets the progress text to be displayed when the current progress is <paramref name="percentComplete"/>.
		/// </summary>
		/// <param name="percentComplete">Percent complete reported by the progress event.</param>
		/// <returns>
		/// String message to be displayed in the progress dialog when the progress is <paramref name="percentComplete"/>.
		/// </returns>
		/// <remarks>
		/// Override this method to provide a custom progress message.
		/// </remarks>
		protected override string GetProgressText( int percentComplete )
		{
			return String.Format( Resources.UnzippingDataScripts_Indicator, percentComplete );
		}

		#endregion
		#region Private methods

		/// <summary>
		/// Handles the UnpackProgress event of the Packer control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="percentComplete">Percentage of the package unpack that is complete.</param>
		private void Packer_UnpackProgress( object sender, Int32 percentComplete )
		{
			ReportProgress( percentComplete );
		}
		#endregion
		#region Private members 

		/// <summary>
		/// Empty until DoWork has run; read DatascriptsDirectory only after the work completes.
		/// </summary>
		private String _datascriptsDirectory = String.Empty;
		#endregion
	}
}
