using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.DataTransferLib
{
	/// <summary>
	/// Shared base for export/import providers. Concrete types fix ProviderId and decide, through
	/// one of the sub-interfaces, which database Context points at.
	/// </summary>
	public abstract class BaseDataTransferProvider : IDataTransferProvider
	{
		/// <summary>
		/// Unique Id for this provider.  This value is hardcoded for each concrete provider.
		/// </summary>
		public abstract Guid ProviderId
		{
			get;
		}

		/// <summary>
		/// Gets a new group node data tree initialized with all of the data available. 
		/// In some cases, this means information from loaded from both the primary
		/// and secondary databases.
		/// </summary>
		/// <returns></returns>
		public abstract DataTransferGroupNode GetGroupNode();

		/// <summary>
		/// Gets a new group node data tree initialized with the data in the given blob. 
		/// This blob may be data serialized from a previous export from a ReplicaData tool.
		/// </summary>
		/// <param name="blob"></param>
		/// <param name="dbVersion"></param>
		/// <returns></returns>
		public abstract DataTransferGroupNode GetGroupNode( MemoryBlob blob, SchemaVersion dbVersion );

		/// <summary>
		/// Fills the returned blob with data from the active database.  Only data that is associated
		/// with one of the given selectedIds should be exported.  In the case that a partial export is
		/// being performed, this function will be invoked multiple times with the additional data.
		/// </summary>
		/// <param name="selectedIds">ids of data to be exported</param>
		/// <returns></returns>
		public abstract MemoryBlob ExportData( IEnumerable<ISelectedItem<string>> selectedIds );

		/// <summary>
		/// Imports the given blob of data into the active database.  Only data that is associated
		/// with one of the given selectedIds or any newly created data from previous executions of this function
		/// should be imported.
		/// </summary>
		/// <param name="blob"></param>
		/// <param name="dbVersion"></param>
		/// <param name="selectedIds">ids of the selected data to be imported</param>
		/// <param name="importMode">controls
		/// how the data is added to the database.  Depending on the data type and
		/// importMode, some settings might not be applied</param>
		public abstract void ImportData( MemoryBlob blob, SchemaVersion dbVersion, IEnumerable<ISelectedItem<string>> selectedIds, LormeNix.Common.BusinessManagers.SystemConfiguration.ImportMode importMode );

		/// <summary>
		/// Name used to identify this provider.  In most cases, the default 
		/// implementation (class name minus the "DataTransferProvider" suffix) will suffice.
		/// </summary>
		public virtual string ProviderName
		{
			get {
				// Only a trailing "DataTransferProvider" is removed.
				// "MaterialDataTransferProvider" gives "Material", and a class named exactly
				// "DataTransferProvider" gives an empty string.
				string name = GetType().Name;
				if (name.EndsWith( "DataTransferProvider" ))
					name = name.Substring(0, name.Length - "DataTransferProvider".Length );
				return name;
			}
		}

		/// <summary>
		/// Subclasses should use 1 of the sub-interfaces (IUserDataTransferProvider, etc), 
		/// determine which database should be the context for their exports and imports.
		/// </summary>
		public virtual IDataContext Context
		{
			get { return _context; }
			set { _context = value; }
		}
		/// <summary>
		/// The context is not written out with the provider, so it must be set again after
		/// deserialization.
		/// </summary>
		[NonSerialized]
		LormeNix.Infrastructure.Entity.IDataContext _context;

		/// <summary>
		/// Implementations that have auxiliary data blobs should set this to true.
		/// In order to avoid polluting existing O.G provider instances with unecessary derived state,
		/// we default this property to false and introduce a protected field for providers to use instead.
		/// </summary>
		public virtual bool ImportsDirtyBlobs
		{
			get { return _importsDirtyBlobs; }
		}

		/// <summary>
		/// Derived providers set this field instead of overriding ImportsDirtyBlobs, so the default
		/// stays false.
		/// </summary>
		protected bool _importsDirtyBlobs;

		/// <summary>
		/// Other optional parameters affecting the export.  Default implementation returns nothing.
		/// </summary>
		public virtual IEnumerable<Tuple<Guid,string>> ExportOptions
		{
			get { return Enumerable.Empty<Tuple<Guid,string>>(); }
		}

		/// <summary>
		/// Subset of the ExportOptions that the user selected.  Default implementation returns nothing.
		/// </summary>
		public IEnumerable<Guid> SelectedExportOptionIds
		{
			get { return _selectedExportOptionIds; }
			// Null is stored as an empty sequence, so readers never need a null check.
			set { _selectedExportOptionIds = value ?? Enumerable.Empty<Guid>(); }
		}

		private IEnumerable<Guid> _selectedExportOptionIds = Enumerable.Empty<Guid>();

		/// <summary>
		/// Can be populated with error messages arising during import or export to permit multiple errors to be reported.
		/// </summary>
		public List<string> ErrorMessages
		{
			// Get-only, so callers add to this one list and never replace it. Messages accumulate
			// until someone clears it.
			get;
		} = new List<string>();
	}
}
