using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities;
using Image = System.Drawing.Image;
using LormeNix.Foundation.UI.Properties;

namespace LormeNix.Foundation.UI.Dialogs
{
	public class AboutDialogViewModel : ObservableObject, ILormeNixApplicationInfo
	{
		private string _version;
		private int _yearOfFirstPublication;
		private int _yearOfLastRevision;
		private string _copyright;
		private Image _productLogo;
		private string _licensedUserName;
		private string _licensedCompanyName;
		private string _appName;
		private IEnumerable<string> _thirdParyCopyrights;

		private readonly TechnicalSupportDialogViewModel _technicalSupportDialogViewModel = new TechnicalSupportDialogViewModel();
		private ICommand _techSupportCmd;
		private ICommand _advancedInfoCmd;
		private object _view;

		#region Constructor
		public AboutDialogViewModel()
		{
			_techSupportCmd = new Prism.Commands.DelegateCommand(ViewTechnicalSupportDialog);
			_advancedInfoCmd = new Prism.Commands.DelegateCommand(ViewAdvancedInformation);

			// We set these here for the designer use.
			_yearOfFirstPublication = 1992;
			// Upper year follows the machine clock until a caller sets YearOfLastRevision.
			_yearOfLastRevision = DateTime.Now.Year;

			RefreshCopyright();
			// Queries the directory at construction; on failure both names end up empty, not null.
			RefreshLicensedUser();
		}
		#endregion

		#region Properties
		public string DialogTitle
		{
			get { return string.Format(Resources.AboutDialogTitle, AppName); }
		}

		public string AppName
		{
			get
			{
				return _appName;
			}
			set
			{
				if (Set(ref _appName, value))
				{
					// DialogTitle is computed from AppName, so bindings only update if its change
					// is raised here.
					OnPropertyChanged(() => DialogTitle);
				}
			}
		}

		/// <summary>
		/// Gets or sets the version of the product. This should be of the format:
		/// MajorNumber.MinorNumber[.Revision[.Build]]
		/// </summary>
		/// <remarks>
		/// For reference, this is how .NET versioning is broken down:
		/// Major Version = This number is the equivalent of the product's MAJOR version number.
		/// Minor Version = This number is the equivalent of the product's MINOR version number.
		/// Build Number = This number is the equivalent of the product's REVISION number.
		/// Revision = This number is the equivalent of the product's PATCH/BUILD number. If -1 is returned this means that the revision is set to the default value of 0.
		/// </remarks>
		public string Version
		{
			get { return _version; }
			set { Set(ref _version, value); }
		}

		public int YearOfFirstPublication
		{
			get { return _yearOfFirstPublication; }
			set
			{
				if (Set(ref _yearOfFirstPublication, value))
					RefreshCopyright();
			}
		}

		/// <summary>
		/// Reflects the current copyright statement, based on current year and yearOfFirstPublication.
		/// </summary>
		public string Copyright
		{
			get { return _copyright; }
			protected set { Set(ref _copyright, value); }
		}

		/// <summary>
		/// Enumerates over all third party copyright statements, all of which should be attributed to the third party software listed. Note
		/// that if you do not wish to include them, you should set ThirdPartyCopyrights to null.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Shared code")]
		public IEnumerable<string> ThirdPartyCopyrights
		{
			get { return _thirdParyCopyrights; }
			set { SetObject(ref _thirdParyCopyrights, value); }
		}

		public object View
		{
			[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Shared code")]
			get { return _view; }
			// This needs to be an object, and not a UIElement, in case its set to null.
			set { SetObject(ref _view, value); }
		}

		public ICommand TechSupportCmd
		{
			get { return _techSupportCmd; }
		}

		public ICommand AdvancedInfoCmd
		{
			get { return _advancedInfoCmd; }
		}

		public int YearOfLastRevision
		{
			get
			{
				return _yearOfLastRevision;
			}
			set
			{
				if (Set(ref _yearOfLastRevision, value))
					RefreshCopyright();
			}
		}

		public Image ProductLogo
		{
			// A null logo falls back to the packaged resource image, loaded again on every read.
			get { return _productLogo ?? ImageHelper.DrawingImageFromResource("pack://application:,,,/LormeNix.Foundation.UI;component/Resources/logo_lormenixSapphireBTBB_213x60.png"); }
			set { SetObject(ref _productLogo, value); }
		}

		/// <summary>
		/// Gets the user name for the currently logged in user
		/// </summary>
		public string LicensedUserName
		{
			get { return _licensedUserName; }
			private set { Set(ref _licensedUserName, value); }
		}

		/// <summary>
		/// Gets the company name for the account associated with the currently logged in user
		/// </summary>
		public string LicensedCompanyName
		{
			get { return _licensedCompanyName; }
			private set { Set(ref _licensedCompanyName, value); }
		}

		#endregion

		public void RefreshLicensedUser()
		{
			var companyName = string.Empty;
			var licensedUser = string.Empty;
			try
			{
				// UserPrincipal.Current can throw off-domain or without directory access; the
				// empty catch below turns that into empty names.
				using (var userPrincipal = UserPrincipal.Current)
				using (var principalContext = userPrincipal != null ? userPrincipal.Context : null)
				if (userPrincipal != null)
				{
					licensedUser = userPrincipal.DisplayName;

					// The underlying object is a DirectoryEntry only for directory-backed
					// principals; for anything else the cast yields null and the company stays
					// empty.
					using (var directoryEntry = userPrincipal.GetUnderlyingObject() as DirectoryEntry)
					{
						if (directoryEntry != null)
						{
							// NOTE: this was the one field that could be found to denote the company
							if (directoryEntry.Properties.Contains("company"))
								companyName = directoryEntry.Properties["company"].Value.ToString();
						}
					}
				}
			}
			catch
			{
			}

			// Assigned outside the try so both properties are always set, even when the lookup
			// failed part way.
			LicensedUserName = licensedUser;
			LicensedCompanyName = companyName;

		}

		protected void RefreshCopyright()
		{
			// Rebuilt from both years on every change, so changing either year alone keeps the
			// text consistent.
			Copyright = LormeNix.Foundation.UI.Copyright.GetCopyrightStatement(YearOfFirstPublication, YearOfLastRevision);
		}

		private void ViewAdvancedInformation()
		{
			MessageBox.Show("Not yet implemented");
		}

		private void ViewTechnicalSupportDialog()
		{
			GC.Collect();
			GC.GetTotalMemory(true);
			var w = new TechnicalSupportDialog(_technicalSupportDialogViewModel, null);
			// Falls back to the main window when View is not a Window, including when it is null.
			w.Owner = (View as Window) ?? Application.Current.MainWindow;
			w.ShowDialog();
		}
	}
}
