using System;

namespace LormeNix.Reporting.ReportEngine.Packaging
{
	/// <summary>
	/// Provides descriptive information regarding a style drawing specification.
	/// </summary>
	public class PackagedDiagramStyleDescriptor
	{
		/// <summary>
		/// The id, name and description are stored unchanged; there is no check for an empty Guid
		/// or a null name.
		/// </summary>
		public PackagedDiagramStyleDescriptor( Guid id, string name, string description )
		{
			_id = id;
			_displayName = name;
            _description = description;
        }

		/// <summary>
		/// The id of the style.
		/// </summary>
		public Guid Id
		{
			get { return _id; }
		}

		/// <summary>
		/// The display name of the style.
		/// </summary>
		public string DisplayName
		{
			get { return _displayName; }
		}

		/// <summary>
		/// The description of the style.
		/// </summary>
		public string Description
		{
			get { return _description; }
		}

		private Guid _id;
		private string _displayName;
        private string _description;
    }
}
