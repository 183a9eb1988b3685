using System;
using System.Drawing;
using System.Reflection;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Resources;

namespace LormeNix.Infrastructure.UI.Dialogs
{
	/// <summary>
	/// The start-up splash screen's view model. Start-up (part 261) tells it of the data upgrades
	/// it runs; an open splash screen follows these notifications to show its progress. The
	/// window (<see cref="ISplashScreenWindow"/>) is made from the view type on first show; the
	/// logon window's view model (part 146) derives from this one.
	/// </summary>
	public class SplashScreenViewModel : ObservableObject, ISplashScreen
	{
		private readonly Type _viewType;
		private readonly int _yearOfFirstPublication;
		private readonly int _yearOfLastRevision;
		private ISplashScreenWindow _view;
		private string _versionLabel = Resource.LormeNix_SplashScreenVersionLabel;
		private string _legalDisclaimer = Resource.LormeNix_SplashScreenLegalClause;
		private string _copyright;
		private string _progressText;
		private Image _productLogo;
		private bool _isSplashScreen = true;
		private bool _requiresUserTerms;
		private bool _tryToMakeTopmost;
		private bool _isMiveLor;

		public static event EventHandler DataUpgradesStarting;

		public static event EventHandler<DataUpgradeEventArgs> ExecutingDataUpgrade;

		public static event EventHandler DataUpgradesCompleted;

		public static SplashScreenViewModel Create<T>() where T : ISplashScreenWindow, new()
		{
			return new SplashScreenViewModel(typeof(T), null, null);
		}

		protected SplashScreenViewModel(Type viewType, int? yearOfFirstPublication, int? yearOfLastRevision)
		{
			_viewType = viewType;
			_yearOfFirstPublication = yearOfFirstPublication ?? 1992;
			_yearOfLastRevision = yearOfLastRevision ?? DateTime.Now.Year;
			_copyright = Foundation.UI.Copyright.GetCopyrightStatement(_yearOfFirstPublication, _yearOfLastRevision);
		}

		public static void NotifyDataUpgradesStarting()
		{
			DataUpgradesStarting?.Invoke(null, EventArgs.Empty);
		}

		public static void NotifyExecutingDataUpgrade(DataUpgradeEventArgs args)
		{
			ExecutingDataUpgrade?.Invoke(null, args);
		}

		public static void NotifyDataUpgradesCompleted()
		{
			DataUpgradesCompleted?.Invoke(null, EventArgs.Empty);
		}

		/// <summary>
		/// The window, from the first <see cref="ShowView"/> until <see cref="CloseView"/>.
		/// </summary>
		public ISplashScreenWindow View
		{
			get { return _view; }
		}

		public string Version
		{
			get { return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version.ToString(); }
		}

		public string VersionLabel
		{
			get { return _versionLabel; }
			set { Set(ref _versionLabel, value); }
		}

		public string Copyright
		{
			get { return _copyright; }
			set { Set(ref _copyright, value); }
		}

		public int YearOfFirstPublication
		{
			get { return _yearOfFirstPublication; }
		}

		public int YearOfLastRevision
		{
			get { return _yearOfLastRevision; }
		}

		public virtual Image ProductLogo
		{
			get { return _productLogo ?? Resource.SplashScreen_LormeNixDefault; }
			set { SetObject(ref _productLogo, value); }
		}

		public string LegalDisclaimer
		{
			get { return _legalDisclaimer; }
			set { Set(ref _legalDisclaimer, value); }
		}

		public string ProgressText
		{
			get { return _progressText; }
			set { Set(ref _progressText, value); }
		}

		public virtual bool IsSplashScreen
		{
			get { return _isSplashScreen; }
			protected set { Set(ref _isSplashScreen, value); }
		}

		public virtual bool RequiresUserTerms
		{
			get { return _requiresUserTerms; }
			protected set { Set(ref _requiresUserTerms, value); }
		}

		public bool IsMiveLor
		{
			get { return _isMiveLor; }
			set { Set(ref _isMiveLor, value); }
		}

		public bool TryToMakeTopmost
		{
			get { return _tryToMakeTopmost; }
			set
			{
				if (Set(ref _tryToMakeTopmost, value))
				{
					SetTopmost(value);
				}
			}
		}

		public virtual void ShowView()
		{
			if (_view == null)
			{
				_view = (ISplashScreenWindow)Activator.CreateInstance(_viewType);
				_view.ViewModel = this;
				_view.Closed += (sender, args) => _view = null;
				SetTopmost(TryToMakeTopmost);
			}

			_view.Dispatcher.Invoke(new Action(_view.Show));
		}

		public void HideView()
		{
			_view?.Dispatcher.Invoke(new Action(_view.Hide));
		}

		public void CloseView()
		{
			_view?.Dispatcher.Invoke(new Action(_view.Close));
			_view = null;
		}

		protected void SetTopmost(bool topmost)
		{
			var view = _view;
			view?.Dispatcher.Invoke(new Action(() => view.Topmost = topmost));
		}
	}
}
