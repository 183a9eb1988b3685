/*
 * Wraps a SaveFileDialog that refuses to save over a job that is already open. Every constructor
 * attaches OnFileOk to FileOk; when the user confirms a name, OnFileOk compares it with the
 * opened-job list and cancels the confirmation if it matches. The remaining properties forward to
 * the inner dialog, and ShowDialog and ShowDialogEx both show it and keep the result in
 * DialogResult.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Daldaren.JobNavigation
{
	/// <summary>
	/// Dialog for saving a job, refusing names of jobs that are currently open.
	/// </summary>
	public class SaveJobDialog: System.IDisposable
	{
		private SaveFileDialog _form;
		public JobDialogMode Mode = JobDialogMode.Save;
		private bool _overwritePrompt = true;
		private System.Windows.Forms.DialogResult _dialogResult;
        /// <summary>
        /// Names that may not be chosen; this must not be null, because OnFileOk enumerates it on
        /// every confirmation.
        /// </summary>
        private readonly string[] _openedJobs;

		public string Title
		{
			get{return _form.Title;}
			set{_form.Title = value;}
		}

		public string Filter
		{
			get{return _form.Filter;}
			set{_form.Filter = value;}
		}

		public string JobName
		{
			get{return _form.FileName;}
			set{_form.FileName = value;}
		}

		public string FilePath
		{
			get
			{
				if ( _form.FileName == string.Empty )
					return string.Empty;
				return Path.GetDirectoryName(_form.FileName);
			}

		}

		public List<string> JobList
		{
			get
			{
				return new List<string>(_form.FileNames);
			}
		}

		public bool OverwritePrompt
		{
			get{return _overwritePrompt;}
			// Keeps the stored flag and the inner dialog's own overwrite prompt in step.
			set{_overwritePrompt = value; _form.OverwritePrompt = value;}
		}
		
		public string CurrentFolder
		{
			get{return this.FilePath;}
			set { _form.InitialDirectory = value;}
		}

		public System.Windows.Forms.DialogResult DialogResult
		{
			get {return _dialogResult;}
			set{_dialogResult = value;}
		}

		// CTORs
		public SaveJobDialog( IDBEnvironment env, string[] openedJobs)
		{
            _openedJobs = openedJobs;
			// Ignore environment
			_form = new SaveFileDialog();
            _form.FileOk += new CancelEventHandler(OnFileOk);
		}

		[Obsolete("Use 'SaveJobDialog(IDBEnvironment env, string jobName, string[] openedJobs)' instead")]
		public SaveJobDialog(IDBEnvironment env, string jobName)
		{
			// An empty list here means a dialog built by this constructor never refuses a name.
			_openedJobs = new string[0];
			// Ignore environment
			_form = new SaveFileDialog();
            _form.FileOk += new CancelEventHandler(OnFileOk);
			_form.DefaultExt = Path.GetExtension(jobName);
			_form.FileName = Path.GetFileNameWithoutExtension(jobName);
			_form.AddExtension = true;
		}

        public SaveJobDialog(IDBEnvironment env, string jobName, string[] openedJobs)
        {
            _openedJobs = openedJobs;
            // Ignore environment
            _form = new SaveFileDialog();
            _form.FileOk += new CancelEventHandler(OnFileOk);
            // For example, jobName C:\Jobs\plan.mmdl sets DefaultExt to .mmdl and the initial name
            // to plan; with AddExtension true, a typed name that lacks the extension gets .mmdl
            // appended.
            _form.DefaultExt = Path.GetExtension(jobName);
            _form.FileName = Path.GetFileNameWithoutExtension(jobName);
            _form.AddExtension = true;
        }

        private void OnFileOk(object sender, CancelEventArgs e)
        {
            // Reset first so the confirmation is accepted unless a match below cancels it.
            e.Cancel = false;
            string jobName = _form.FileName;
            foreach (string openedJob in _openedJobs)
            {
                // Case-insensitive whole-string comparison: C:\Jobs\Plan.mmdl matches
                // c:\jobs\plan.mmdl, but a bare file name never matches a full path, so openedJobs
                // entries must be written in the same form as the dialog's chosen name.
                if (String.Compare(jobName, openedJob, true) != 0)
                    continue;
                string message = 
                    string.Format(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.UI_CannotSaveJob_Locked),
                    jobName);
                string caption = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.WarningSettings_DisplayExtreme);
                MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Cancelling leaves the dialog open for another name, and the break shows the
                // warning only once even if the list holds duplicates.
                e.Cancel = true;
                break;
            }
        }
		/// <summary>
		/// Displays the dialog.
		/// </summary>
		/// <param name="owner">Window that owns this dialog.</param>
		/// <returns></returns>
		public DialogResult ShowDialogEx(IWin32Window owner)
		{
            _dialogResult = _form.ShowDialog(owner);
			return _dialogResult;
		}

		/// <summary>
		/// Displays the dialog.
		/// </summary>
		/// <param name="owner">Window that owns this dialog.</param>
		/// <returns></returns>
		public DialogResult ShowDialog(IWin32Window owner)
		{
            _dialogResult = _form.ShowDialog(owner);
			return _dialogResult;
		}


		#region IDisposable Members

		public void Dispose()
		{
			if(_form != null)
			{
				_form.Dispose();
				_form = null;
			}
		}

		#endregion
	}
}
