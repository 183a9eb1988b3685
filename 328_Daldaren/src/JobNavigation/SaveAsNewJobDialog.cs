using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using Daldaren.Shared;

namespace Daldaren.JobNavigation
{
	/// <summary>
	/// Dialog for saving a job as a new job in its own folder.
	/// </summary>
	public class SaveAsNewJobDialog: System.IDisposable
	{
		private SaveFileDialog _form;
		public JobDialogMode Mode = JobDialogMode.SaveAsNewJob;
		private bool _overwritePrompt = true;

		private System.Windows.Forms.DialogResult _dialogResult;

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

		/// <summary>
		/// Gets or sets the file name chosen in the dialog.
		/// </summary>
		public string JobName
		{
			get{return _form.FileName;}
			set{_form.FileName = value;}
		}


		/// <summary>
		/// Returns the job file path placed inside a folder named after the job: directory\jobName\jobName.mmdl
		/// </summary>
		public string JobPath
		{
			// Worked example: "D:\Jobs\Tower" gives "D:\Jobs\Tower\Tower.mmdl". Every job is
			// placed in its own folder named after it.
			get
			{
				string ret = Path.GetFullPath(_form.FileName);
				// The extension check ignores case, so ".MMDL" is kept as it is and not added a
				// second time.
				if((ret.ToLower().EndsWith(".mmdl") == false))
				{
					ret = ret + ".mmdl";
				}
				string path = Path.GetDirectoryName(ret);
				string jobName = Path.GetFileName(ret);
				string jobFol = Path.GetFileNameWithoutExtension(ret);
				return Path.Combine(Path.Combine(path, jobFol), jobName);
			}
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
			set{_overwritePrompt = value;}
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
		public SaveAsNewJobDialog( IDBEnvironment env)
		{
			// Ignore environment
			_form = new SaveFileDialog();
		}

		public SaveAsNewJobDialog(IDBEnvironment env, string jobName)
		{
			// Ignore environment
			_form = new SaveFileDialog();
			_form.DefaultExt = Path.GetExtension(jobName);
			_form.FileName = Path.GetFileNameWithoutExtension(jobName);
			_form.AddExtension = false; //We need this false or Mmdl files with be messed up.
			_form.CheckFileExists = false;  // We have need for this set in our logic to ignore or check this fact
			// The dialog's own existence checks would test the typed path, not JobPath, so
			// OnFileOk checks the real target instead.
			_form.OverwritePrompt = false; // We have need for this set in our logic to ignore or check this fact
			_form.FileOk += new System.ComponentModel.CancelEventHandler(OnFileOk);
		}

        /// <summary>
        /// Asks before replacing an existing job at the computed job path; any answer other than
        /// Yes keeps the dialog open.
        /// </summary>
        private void OnFileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            String testFileName = JobPath;
            if (_overwritePrompt && File.Exists(testFileName))
            {
                if (MessageBox.Show(String.Format(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.Job_JobAlreadyExists), testFileName),
                                    LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.Job_JobAsAlreadyExistsCaption),
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    e.Cancel = true;
                }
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
