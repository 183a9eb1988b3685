/*
 * Holds a bracing layout revision request as three strings (previous job number, description of
 * changes and new truss numbers) and joins them into three labelled lines, each ending in a
 * newline, for submission.
 */
using System;

namespace LormeNix.Aegis.TransferCenterPlugin.Schema
{
    /// <summary>
    /// Container for request of type "bracing layout revision"
    /// </summary>
	public sealed class BracingLayoutRevision
	{
		#region Fields

		private string _previousJobNumber;
		private string _changes;
		private string _trussNumber;

		#endregion

		#region Constructor

		public BracingLayoutRevision()
		{
			// Setting each property to null runs its setter, which stores an empty string, so no
			// property ever reads back as null.
			this.PreviousJobNumber = null;
			this.Changes = null;
			this.TrussNumber = null;
		}

		#endregion

		#region Properties

		public string PreviousJobNumber
		{
			set { _previousJobNumber = value ?? String.Empty; }
			get { return _previousJobNumber; }
		}

		public string Changes
		{
			set { _changes = value ?? String.Empty; }
			get { return _changes; }
		}

		public string TrussNumber
		{
			set { _trussNumber = value ?? String.Empty; }
			get { return _trussNumber; }
		}

		#endregion

        /// <summary>
        /// Formatted text of the request for submission
        /// </summary>
        public string SubmitString
        {
            get
            {
                string returnVar;

                // The labels are fixed text, so with every field empty the result is still three
                // label lines.
                returnVar = "Old Bracing Job L Number(a) : " + PreviousJobNumber + '\n';
                returnVar +=  "What are the Changes: " + Changes + '\n';
                returnVar += "New Seal 'A' Number(s) : " + TrussNumber + '\n';
                return returnVar;
            }

        }
	}
}
