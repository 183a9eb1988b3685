using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace LormeNix.Libraries.BusinessManagers
{
	/// <summary>
	/// Represents serializable block setting for a Truss Library block.
	/// </summary>
	[Serializable]
	public class TrussLibraryBlockSettings : ISerializable
	{
		private bool _allowDuplicates;

		/// <summary>
		/// Initializes an instance of the <see cref="TrussLibraryBlockSettings"/> class.
		/// </summary>
		public TrussLibraryBlockSettings()
		{
		}

		/// <summary>
		/// Copy constructor for the <see cref="TrussLibraryBlockSettings"/> class.
		/// </summary>
		/// <param name="source">The <see cref="TrussLibraryBlockSettings"/> object to copy.</param>
		public TrussLibraryBlockSettings(TrussLibraryBlockSettings source)
		{
			this.AllowDuplicates = source.AllowDuplicates;
		}

		/// <summary>
		/// Determines whether to allow duplicate labels in the library.
		/// </summary>
		public bool AllowDuplicates
		{
			get { return _allowDuplicates; }
			set { _allowDuplicates = value; }
		}

		#region ISerializable Members

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			LormeNix.Foundation.Utilities.Serialization.SerializationHelper.GetFieldData(this, info, context);
		}

		private TrussLibraryBlockSettings(SerializationInfo info, StreamingContext context)
		{
			LormeNix.Foundation.Utilities.Serialization.SerializationHelper.SetFields(this, info, context);
		}

		#endregion
	}
}
