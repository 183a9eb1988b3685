using System;

namespace LormeNix.Infrastructure.ManagerBC
{
	/// <summary>
	/// A truss and its associated label as it will appear in the <see cref="TrussLibraryManagerBC"/>.
	/// </summary>
	public sealed class LibraryTrussMatch
	{
		#region Fields
		private Guid trussID;
		private string label;
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes an new instance of the <see cref="LibraryTrussMatch"/> class.
		/// </summary>
		/// <param name="trussID">The Component File ID (not model file ID)</param>
		/// <param name="trussLabelText">The label to display for the truss in the UI.</param>
		public LibraryTrussMatch(Guid trussID, string trussLabelText)
		{
			this.trussID = trussID;
			this.label = trussLabelText;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the truss id.
		/// </summary>
		/// <value>The truss id.</value>
		public Guid TrussID
		{
			get { return trussID; }
		}

		/// <summary>
		/// Gets the label.
		/// </summary>
		/// <value>The label.</value>
		public string Label
		{
			get
			{
				string defValue = label;

				string[] strSplit = new string[] { TrussLibraryManagerBC.LabelDivider };
				string[] split = label.Split(strSplit, StringSplitOptions.RemoveEmptyEntries);

				if (split.Length > 0)
				{
					defValue = split[0];
				}
				return defValue;
			}
		}

		/// <summary>
		/// Gets the full label.
		/// </summary>
		/// <value>The label.</value>
		public string FullLabel
		{
			get { return label; }
		}
		#endregion
	}
}
