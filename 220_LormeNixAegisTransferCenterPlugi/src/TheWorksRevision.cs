/*
 * Carries a revision of an earlier "the works" job: the previous job number and a description of
 * the changes, both kept as empty strings rather than null, written as two labelled lines.
 */
using System;

namespace LormeNix.Aegis.TransferCenterPlugin.Schema
{
    /// <summary>
    /// Container for request of type "the works revision" updates
    /// </summary>
	public sealed class TheWorksRevision
	{
		#region Fields

		private string _previousWorksJobLNumber;
		private string _whatAreTheChanges;

		#endregion

		#region Constructor

		public TheWorksRevision()
		{
			// Passing null through the setters sets both fields to empty strings.
			this.PreviousWorksJobLNumber = null;
			this.WhatAreTheChanges = null;
		}

		#endregion

		#region Properties

		public string PreviousWorksJobLNumber
		{
			set { _previousWorksJobLNumber = value ?? String.Empty; }
			get { return _previousWorksJobLNumber; }
		}

		public string WhatAreTheChanges
		{
			set { _whatAreTheChanges = value ?? String.Empty; }
			get { return _whatAreTheChanges; }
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

                // The two lines are joined by one newline, with none at the end.
                returnVar =  "Old Works Job 'L' Number(s) : " + PreviousWorksJobLNumber;
                returnVar +=  "\nWhat are the Changes: " + WhatAreTheChanges;

                return returnVar;
            }

        }
	}
}
