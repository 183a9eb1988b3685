using System;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Production.ERPExport.MaterialConsolidator
{
	/// <summary>
	/// Import/Export scheme to save and load schemes for the user.
	/// </summary>
	[Serializable]
	public class ImportExportSettingsScheme : ObservableObject
	{
		// DO NOT modify this.  These will be used by various applications for the scheme list.
		// This scheme only needs to be loaded once per application.  After that, the same scheme will be used.
		public static Guid SettingsId = new Guid("91E5F1E9-1637-486A-8A37-139BD56E3BA5");

		#region Fields

		/// <summary>
		/// These fields are XML-serialized into the saved scheme list, so renaming the public
		/// properties breaks previously saved schemes.
		/// </summary>
		private string _name;
		private string _importPath;
		private string _exportPath;
		private string _exportFileSuffix;

		#endregion

		#region Properties

		/// <summary>
		/// Name of the scheme.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { Set(ref _name, value, () => Name); }
		}

		/// <summary>
		/// Import Path of the scheme, where the system will load the inputs from.
		/// </summary>
		public string ImportPath
		{
			get { return _importPath; }
			set { Set(ref _importPath, value, () => ImportPath); }
		}

		/// <summary>
		/// Export Path of the scheme, where the system will save the outputs to.
		/// </summary>
		public string ExportPath
		{
			get { return _exportPath; }
			set { Set(ref _exportPath, value, () => ExportPath); }
		}

		/// <summary>
		/// File suffix for the output file name.
		/// </summary>
		public string ExportFileSuffix
		{
			// Inserted between the default file name and its extension when exporting.
			get { return _exportFileSuffix; }
			set { Set(ref _exportFileSuffix, value, () => ExportFileSuffix); }
		}

		#endregion

		/// <summary>
		/// A public parameterless constructor is required by XmlSerializer when the saved scheme
		/// list is loaded.
		/// </summary>
		public ImportExportSettingsScheme() { }
	}
}
