/*
 * Wraps a FolderBrowserDialog so callers can pick a job folder. Title, ShowNewFolderButton,
 * JobFolder and RootFolder pass straight through to the inner dialog, ShowDialog records the
 * result, and Dispose releases the dialog. Set the properties before ShowDialog and read JobFolder
 * after it; none of them may be used once Dispose has run, because the inner dialog is then null.
 */
using System;
using System.Windows.Forms;

namespace Daldaren.JobNavigation
{
	/// <summary>
	/// Dialog for choosing a job folder.
	/// </summary>
	public class JobFolderDialog: System.IDisposable
	{
		private FolderBrowserDialog _form;
		/// <summary>
		/// Holds the last ShowDialog result and stays DialogResult.None until the dialog is shown
		/// or the value is set.
		/// </summary>
		private System.Windows.Forms.DialogResult _dialogResult;

		public string Title
		{
			get{return _form.Description;}
			set{_form.Description = value;}
		}

		public bool ShowNewFolderButton
		{
			get{return _form.ShowNewFolderButton;}
			set{_form.ShowNewFolderButton = value;}
		}
		public string JobFolder
		{
			get
			{
				return this._form.SelectedPath;
			}
			set 
			{ 
				this._form.SelectedPath = value;
			}
		}

		public Environment.SpecialFolder RootFolder
		{
			get
			{
				return this._form.RootFolder;
			}
			set 
			{ 
				this._form.RootFolder = value;
			}
		}


		public DialogResult DialogResult
		{
			get {return _dialogResult;}
			set{_dialogResult = value;}
		}

		// CTORs
		public JobFolderDialog()
		{
			_form = new FolderBrowserDialog();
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
