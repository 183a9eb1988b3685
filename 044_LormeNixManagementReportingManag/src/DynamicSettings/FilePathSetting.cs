using System;
using System.IO;
using System.Reflection;
using LormeNix.Reporting.ReportEngine.DataProvider;
using Microsoft.Win32;

using LormeNix.Management.Reporting.Entities;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
	/// <summary>
	/// a class that represents the file path setting
	/// </summary>
	public class FilePathSetting : IDataProviderReportSetting
	{
		/// <summary>
		/// Saved reports look up the setting by this id, so it must stay the same.
		/// </summary>
		static private readonly Guid _id = new Guid("FDF49A67-7912-4F03-BEFC-C306EC625570");

		/// <summary>
		/// Standard ctor
		/// </summary>
		public FilePathSetting()
		{
		}

		#region IDataProviderReportSetting Members

		/// <summary>
		/// the unique identifier of the setting. This should not change if the action of the setting is changed.
		/// </summary>
		public Guid Id
		{
			get { return _id; }
		}

		/// <summary>
		/// the display name of the setting. This should be displayed
		/// to the user to represent the action of the setting
		/// </summary>
		public String DisplayName
		{
			get { return ResourceHelper.GetResourceString("DynamicSettings_FilePathSetting"); }
		}

		/// <summary>
		/// called to edit the value of the setting
		/// </summary>
		/// <param name="ownerWindow">The parent window, dialog should be modal to the parent window</param>
		/// <param name="value">The current value of the setting</param>
		/// <returns>The new value of the setting, return the parameter value to not change the old value</returns>
		public String EditSetting(System.Windows.Window ownerWindow, String value)
		{
			OpenFileDialog fileDlg = new OpenFileDialog();
			fileDlg.CheckFileExists = true;
			fileDlg.Filter = "All Files(*.*)|*.*";
			// Blank values leave the dialog with no file preset.
			if(!String.IsNullOrWhiteSpace(value))
			{
				fileDlg.FileName = value;
			}
			bool? dlgrslt = fileDlg.ShowDialog();
			// The trailing separator makes the Uri a folder, so relative paths are worked out from
			// inside it rather than from its parent.
			String asmPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + System.IO.Path.DirectorySeparatorChar;
			Uri resolveDirUri = new Uri(asmPath);
			// For example the program folder C:\App\ and the file C:\App\Data\a.txt give
			// Data\a.txt; unescaping turns %20 back into spaces. A file on another drive cannot be
			// made relative, so the full path is kept.
			if (dlgrslt != true)
			{
				return value;
			}
			Uri relUri = resolveDirUri.MakeRelativeUri(new Uri(fileDlg.FileName));
			return relUri.IsAbsoluteUri ? fileDlg.FileName : Uri.UnescapeDataString(relUri.ToString()).Replace('/', System.IO.Path.DirectorySeparatorChar);
		}

		/// <summary>
		/// Gets the value to display for this setting. The stored file path is shown as it is.
		/// </summary>
		/// <param name="value">The current value of the setting to be converted to a display representation. The value is a file path relative to the program folder.</param>
		/// <returns>The value to display. This value will not be saved.</returns>
		public String GetDisplayRepresentation(String value)
		{
			return value;
		}

		/// <summary>
		/// Returns the value for a look up function.
		/// </summary>
		/// <returns>The output value, return null if the input value is not valid.</returns>
		public object LookUp(String value, object key)
		{
			// The stored relative path is returned as is, whatever the key; callers must resolve
			// it against the program folder themselves.
			return value;
		}

		#endregion
	}
}
