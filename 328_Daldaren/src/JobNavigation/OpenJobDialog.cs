/*
 * Wraps an OpenFileDialog with multiple selection turned on so one or more job files can be
 * chosen. The properties forward to the inner dialog, and ShowDialog and ShowDialogEx both show it
 * and store the result. FilePath and the CurrentFolder getter read the folder of the chosen file,
 * while setting CurrentFolder only changes where the dialog starts.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;

namespace Daldaren.JobNavigation
{
	/// <summary>
	/// Dialog for opening one or more jobs.
	/// </summary>
	public partial class OpenJobDialog: System.IDisposable
	{
		private OpenFileDialog _form;
		public JobDialogMode Mode;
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

		public string JobName
		{
			get{return _form.FileName;}
			set{_form.FileName = value;}
		}

		public string FilePath
		{
			get
			{
				// An empty selection yields an empty string instead of reaching
				// Path.GetDirectoryName; otherwise C:\Jobs\a.mmdl gives C:\Jobs.
				if ( _form.FileName == string.Empty )
					return string.Empty;
				return Path.GetDirectoryName(_form.FileName);
			}

		}

		public List<string> JobList
		{
			get
			{
				// FileNames is copied into a new list on each read, so changes to the returned
				// list do not reach the dialog.
				return new List<string>(_form.FileNames);
			}
		}

		public string CurrentFolder
		{
			get{return this.FilePath;}
			set { _form.InitialDirectory = value;}
		}

		public DialogResult DialogResult
		{
			get {return _dialogResult;}
			set{_dialogResult = value;}
		}

		// CTORs
		public OpenJobDialog(IDBEnvironment env)
		{
			// Ignore environment
			_form = new OpenFileDialog();
			_form.Multiselect = true;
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
