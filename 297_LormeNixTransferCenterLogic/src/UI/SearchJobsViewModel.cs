/*
 * Backs a job search screen. It keeps one current JobSearchQuery, built from a tracking-number
 * text search, from a sent-date filter with an optional user filter, or from a query passed in
 * from outside. It runs that query through the link service inside a progress dialog, and the
 * result replaces SearchResults. The text and date inputs clear each other, so only one of them
 * drives a search at a time. Job actions call the same service, and auto seal and removal end by
 * searching for the affected tracking number.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.TransferCenter.Logic.Properties;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.Search;
using Prism.Commands;

namespace LormeNix.TransferCenter.Logic.UI
{ 
	internal sealed class SearchJobsViewModel : EmptyViewModel
	{
		#region Fields

		/// <summary>
		/// Sentinel Id of the first Users entry; while it is selected, date searches add no user
		/// filter.
		/// </summary>
		private const string _allUsersKey = "AllUsers";
		private readonly Configuration _configuration;
		private readonly LinkGateway _linkGateway;
		private readonly DelegateCommand _refreshCommand;
		private readonly DelegateCommand _textSearchCommand;

		/// <summary>
		/// The query that Refresh reruns. It starts empty, so Refresh stays disabled until a search
		/// builds a non-empty query; each search path replaces it rather than editing it.
		/// </summary>
		private JobSearchQuery _currentSearchQuery = new JobSearchQuery();
		private JobSentDateFilter _sentDateFilter;
		/// <summary>
		/// Never null, because the SearchText setter turns null into an empty string; OnTextSearch
		/// relies on this when it calls Trim.
		/// </summary>
		private string _searchText = string.Empty;
		private string _searchTextWatermark = Properties.Resources.SearchTextWatermark_TrackingNumber;
		private ObservableCollection<JobSearchResults> _searchResults = new ObservableCollection<JobSearchResults>();
		/// <summary>
		/// Filled once in the constructor: the all-users entry first, then one entry per returned
		/// user, with login id as Id and display name as Value.
		/// </summary>
		private readonly List<IdStringValuePair> _users = new List<IdStringValuePair>();
		private string _selectedUserInfo;

		#endregion

		#region Constructors

		/// <summary>
		/// Throws on a null argument, then builds the user list with a blocking GetUserInfo call
		/// whose query is the still-empty current query. It preselects a user without starting a
		/// search.
		/// </summary>
		public SearchJobsViewModel(
			Configuration configuration, 
			LinkGateway linkGateway)
		{
			if (configuration == null)
			{
				throw new ArgumentNullException("configuration");
			}

			if (linkGateway == null)
			{
				throw new ArgumentNullException("linkGateway");
			}

			_configuration = configuration;
			_linkGateway = linkGateway;

			_textSearchCommand = new DelegateCommand(OnTextSearch);
			_refreshCommand = new DelegateCommand(SendSeachQuery, HasSearchQuery);

			IdStringValuePair item = new IdStringValuePair();
			item.Id = _allUsersKey;
			item.Value = Properties.Resources.SearchAllUsersValue;
			_users.Add(item);

			UserInfoRequest userInfoRequest = new UserInfoRequest();
			userInfoRequest.Query = _currentSearchQuery;

			foreach (UserInfo userInfo in _linkGateway.LinkService.GetUserInfo(userInfoRequest).Users)
			{
				IdStringValuePair item2 = new IdStringValuePair();
				item2.Id = userInfo.LoginId;
				item2.Value = userInfo.DisplayName;
				_users.Add(item2);
			}

			// The current user is preselected only when they appear among the returned users;
			// otherwise the all-users entry is selected, so a date search skips the login filter.
			string currentUserName = _configuration.LinkCredentials.UserName;
			IdStringValuePair itemCurrent = _users.FirstOrDefault(x => x.Id == currentUserName);
			if(itemCurrent != null)
			{
				SelectedUserInfo = itemCurrent.Id;
			}
			else
			{
				SelectedUserInfo = _allUsersKey;
			}
		}

		#endregion

		#region Properties

		internal LinkGateway LinkGateway
		{
			get
			{ 
				return _linkGateway;
			}
		}

		/// <summary>
		/// The block runs only when Set reports a change, so reassigning the current filter does
		/// not search again. A new non-null filter clears SearchText and runs a date search; null
		/// is only stored.
		/// </summary>
		public JobSentDateFilter SentDateFilter
		{
			get { return _sentDateFilter; }
			set		
			{
				if (Set(ref _sentDateFilter, value))
				{
					if (_sentDateFilter != null)
					{
						// SearchText becomes empty, so its setter does not clear this filter back
						// to null.
						SearchText = null;
						OnDateSearch();
					}
				}
			}
		}

		/// <summary>
		/// Typing only stores the text; a search starts from TextSearchCommand. A non-empty value
		/// clears SentDateFilter, and since that sets it to null, no search starts.
		/// </summary>
		public string SearchText
		{
			get { return _searchText; }
			set 
			{
				if (Set(ref _searchText, value == null ? string.Empty : value))
				{
					if (!string.IsNullOrEmpty(_searchText))
					{
						SentDateFilter = null;
					}
				}
			}
		}

		public string SearchTextWatermark
		{
			get { return _searchTextWatermark; }
			private set { Set(ref _searchTextWatermark, value == null ? string.Empty : value); }
		}

		public ObservableCollection<JobSearchResults> SearchResults
		{
			get 
			{ 
				return _searchResults; 
			}
			private set 
			{
				// A null value, as from SendSeachQuery on an empty query, becomes an empty
				// collection so the view still has a list to bind.
				Set(ref _searchResults, value ?? new ObservableCollection<JobSearchResults>());
			}
		}

		public ICommand TextSearchCommand
		{
			get { return _textSearchCommand; }
		}

		public ICommand RefreshCommand
		{
			get { return _refreshCommand; }
		}

		public IEnumerable<IdStringValuePair> Users
		{
			get { return _users; }
		}

		/// <summary>
		/// Holds an Id from Users, either a login id or the all-users key. Changing it does not
		/// search; the next date search reads it.
		/// </summary>
		public string SelectedUserInfo
		{
			get
			{
				return _selectedUserInfo;
			}
			set
			{
				Set(ref _selectedUserInfo, value);
			}
		}

		#endregion

		#region Methods


		/// <summary>
		/// A null query is ignored. The query is stored before the inputs are cleared; clearing the
		/// date filter to null starts no search, so SendSeachQuery is the only search here.
		/// </summary>
		public void CustomSearch(JobSearchQuery query)
		{
			if (query != null)
			{
				_currentSearchQuery = query;
				SearchTextWatermark = Resources.SearchTextWatermark_Results;
				SearchText = null;
				SentDateFilter = null;
				SendSeachQuery();
			}
		}

		/// <summary>
		/// Returns a task for the artifacts of the job's tracking number, combined when getCombined
		/// is true. The worker logs any failure and returns null in that case, and the completion
		/// callback shows the error.
		/// </summary>
		public Task<ArtifactsResponse> DownloadArtifacts(JobOverview jobOverview, bool getCombined)
		{
			if (jobOverview == null)
			{
				throw new ArgumentNullException("jobOverview");
			}

			ArtifactsRequest request = new ArtifactsRequest();
			request.ReferenceNumber = jobOverview.TrackingNumber;
			request.GetCombined = getCombined;

			return _linkGateway.UIService.RunWithProgressDialog<DownloadArtifactsProgressArgs, ArtifactsResponse>(
				null,
				new ProgressDialogWindowViewModelInitArgs(Properties.Resources.ProgressDialog_DownloadingArtifacts, string.Format(Properties.Resources.ProgressDialog_DownloadingArtifactsForJob, jobOverview.Name), true, false),
				(args, vm) =>
				{
					if (!args.Success)
					{
						Utilities.HandleServiceException(args.Exception, _linkGateway.UIService);
					}
				},
				progress =>
				{
					var progressArgs = new DownloadArtifactsProgressArgs.Builder();
					try
					{

						progressArgs.Response = _linkGateway.LinkService.GetArtifacts(request);
					}
					catch (Exception e)
					{
						SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(e));
						progressArgs.Exception = e;
					}

					progress.Report(progressArgs.Create());

					return progressArgs.Response;
				});
		}

		/// <summary>
		/// Fetches submitted comments for the job's tracking number with a direct service call and
		/// no progress dialog.
		/// </summary>
		public async Task<GetCommentsResponse> ViewNotes(JobOverview jobOverview)
		{
			if (jobOverview == null)
			{
				throw new ArgumentNullException("jobOverview");
			}

			GetCommentsRequest request = new GetCommentsRequest();
			request.ReferenceNumber = jobOverview.TrackingNumber;

			return _linkGateway.LinkService.GetSubmittedComments(request);
		}

		/// <summary>
		/// Fetches the truss list for the job's tracking number with a direct service call and no
		/// progress dialog.
		/// </summary>
		public async Task<GetTrussListResponse> ViewTrussList(JobOverview jobOverview)
		{
			if (jobOverview == null)
			{
				throw new ArgumentNullException("jobOverview");
			}

			GetTrussListRequest request = new GetTrussListRequest();
			request.ReferenceNumber = jobOverview.TrackingNumber;

			return _linkGateway.LinkService.GetTrussList(request);
		}

		/// <summary>
		/// Copies the job's identity fields with zero seals and cover letters, fetches seal info,
		/// and shows the auto seal dialog. A cancelled dialog or a null response stops here;
		/// otherwise the query becomes an exact search for the tracking number the service
		/// returned.
		/// </summary>
		public async void RequestAutoSeal(JobOverview jobOverview)
		{
			if (jobOverview == null)
			{
				throw new ArgumentNullException("jobOverview");
			}

			AutoSealInfo autoSealInformation = new AutoSealInfo();
			autoSealInformation.TrackingNumber = jobOverview.TrackingNumber;
			autoSealInformation.JobName = jobOverview.Name;
			autoSealInformation.Description = jobOverview.Description;
			autoSealInformation.IsSealInfoRequired = jobOverview.IsSealInfoRequiredForAutoSeal;
			autoSealInformation.NumberSeals = 0;
			autoSealInformation.NumberCoverLetters = 0;

			// Null means the seal info call left no response, so no dialog is shown.
			GetSealInfoResponse sealInfoResponse = await GetSealInfo(autoSealInformation.TrackingNumber);
			if (sealInfoResponse == null)
			{
				return;
			}

			autoSealInformation.SealInfo = sealInfoResponse.SealInfo;

			if (_linkGateway.UIService.ShowAutoSealDialog(null, autoSealInformation))
			{
				SendAutoSealResponse response = await SendAutoSeal(autoSealInformation);

				if(response != null)
				{
					_currentSearchQuery = new JobSearchQuery();
					_currentSearchQuery.SetFilter(GetTrackingNumberFilter(response.TrackingNumber));
					SearchTextWatermark = Resources.SearchTextWatermark_Results;
					SearchText = null;
					SentDateFilter = null;
					SendSeachQuery();
				}
			}
		}

		/// <summary>
		/// Asks the service to remove the job. If a response comes back, it searches for the job's
		/// tracking number so the results show the job's current state.
		/// </summary>
		public async void RemoveJob(JobOverview jobOverview)
		{
			if (jobOverview == null)
			{
				throw new ArgumentNullException("jobOverview");
			}

			// Calls the private overload that takes the tracking number string.
			GetSealInfoResponse sealInfoResponse = await RemoveJob(jobOverview.TrackingNumber);
			if (sealInfoResponse == null)
			{
				return;
			}

			_currentSearchQuery = new JobSearchQuery();
			_currentSearchQuery.SetFilter(GetTrackingNumberFilter(jobOverview.TrackingNumber));
			SearchTextWatermark = Resources.SearchTextWatermark_Results;
			SearchText = null;
			SentDateFilter = null;
			SendSeachQuery();				
		}


		/// <summary>
		/// Runs GetSealInfo in a progress dialog and returns the response that the completion
		/// callback captured, once the dialog task has finished. It returns null when none was set.
		/// Service errors are logged in the worker and shown by the callback rather than thrown.
		/// </summary>
		private async Task<GetSealInfoResponse> GetSealInfo(string trackingNumber)
		{
			GetSealInfoRequest sealInfoRequest = new GetSealInfoRequest();
			sealInfoRequest.ReferenceNumber = trackingNumber;

			GetSealInfoResponse sealInfoResponse = null;

			await _linkGateway.UIService.RunWithProgressDialog<GetSealInfoProgressArgs>(
				null,
				new ProgressDialogWindowViewModelInitArgs(
					Resources.ProgressDialog_SearchingForJobs,
					string.Format(Resources.ProgressDialog_RetrievingSealInfoForJob, trackingNumber),
					true,
					false),
				(args, vm) =>
				{
					// Captured before the success check, so a failed call still hands back
					// whatever Response the args hold.
					sealInfoResponse = args.Response;

					if (!args.Success)
					{
						Utilities.HandleServiceException(args.Exception, _linkGateway.UIService);
					}
				},
				progress =>
				{
					var progressArgs = new GetSealInfoProgressArgs.Builder();
					try
					{

						progressArgs.Response = _linkGateway.LinkService.GetSealInfo(sealInfoRequest);
					}
					catch (Exception e)
					{
						SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(e));
						progressArgs.Exception = e;
					}

					progress.Report(progressArgs.Create());
				});

			return sealInfoResponse;
		}

		/// <summary>
		/// Uses the same dialog and error flow as GetSealInfo, but the worker calls RemoveJob with
		/// the seal info request.
		/// </summary>
		private async Task<GetSealInfoResponse> RemoveJob(string trackingNumber)
		{
			GetSealInfoRequest sealInfoRequest = new GetSealInfoRequest();
			sealInfoRequest.ReferenceNumber = trackingNumber;

			GetSealInfoResponse sealInfoResponse = null;

			await _linkGateway.UIService.RunWithProgressDialog<GetSealInfoProgressArgs>(
				null,
				new ProgressDialogWindowViewModelInitArgs(
					Resources.ProgressDialog_SearchingForJobs,
					string.Format(Resources.ProgressDialog_RetrievingSealInfoForJob, trackingNumber),
					true,
					false),
				(args, vm) =>
				{
					sealInfoResponse = args.Response;

					if (!args.Success)
					{
						Utilities.HandleServiceException(args.Exception, _linkGateway.UIService);
					}
				},
				progress =>
				{
					var progressArgs = new GetSealInfoProgressArgs.Builder();
					try
					{
						progressArgs.Response = _linkGateway.LinkService.RemoveJob(sealInfoRequest);
					}
					catch (Exception e)
					{
						SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(e));
						progressArgs.Exception = e;
					}

					progress.Report(progressArgs.Create());
				});

			return sealInfoResponse;
		}

		/// <summary>
		/// Sends the auto seal information edited in the dialog, using the same capture-and-report
		/// pattern; the dialog text names the job.
		/// </summary>
		private async Task<SendAutoSealResponse> SendAutoSeal(AutoSealInfo autoSealInformation)
		{
			SendAutoSealRequest autoSealRequest = new SendAutoSealRequest();
			autoSealRequest.AutoSealInformation = autoSealInformation;

			SendAutoSealResponse autoSealResponse = null;

			await _linkGateway.UIService.RunWithProgressDialog<SendAutoSealProgressArgs>(
				null,
				new ProgressDialogWindowViewModelInitArgs(
					Resources.ProgressDialog_SendingAutoSeal,
					string.Format(Resources.ProgressDialog_SendingAutoSealForJob, autoSealInformation.JobName),
					true,
					false),
				(args, vm) =>
				{
					autoSealResponse = args.Response;

					if (!args.Success)
					{
						Utilities.HandleServiceException(args.Exception, _linkGateway.UIService);
					}
				},
				progress =>
				{
					var progressArgs = new SendAutoSealProgressArgs.Builder();
					try
					{
						progressArgs.Response = _linkGateway.LinkService.SendAutoSeal(autoSealRequest);
					}
					catch (Exception e)
					{
						SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(e));
						progressArgs.Exception = e;
					}

					progress.Report(progressArgs.Create());
				});

			return autoSealResponse;
		}

		/// <summary>
		/// Builds a fresh query from the date filter and searches. The selected user's filter is
		/// also set unless the all-users key is selected.
		/// </summary>
		private void OnDateSearch()
		{
			SearchTextWatermark = Resources.SearchTextWatermark_TrackingNumber;
			_currentSearchQuery = new JobSearchQuery();
			_currentSearchQuery.SetFilter(_sentDateFilter.CreateFilter());

			// Both filters are set on the same query, so results must match the date filter and
			// the login id.
			if (SelectedUserInfo != _allUsersKey)
			{
				_currentSearchQuery.SetFilter(GetSelectedUserFilter());
			}

			SendSeachQuery();
		}

		private void OnTextSearch()
		{
			SearchTextWatermark = Resources.SearchTextWatermark_TrackingNumber;
			// Text made only of whitespace is ignored and leaves the current results. A non-empty
			// value is sent trimmed.
			if (!string.IsNullOrEmpty(_searchText.Trim()))
			{
				_currentSearchQuery = new JobSearchQuery();
				_currentSearchQuery.SetFilter(GetTrackingNumberFilter(_searchText.Trim()));
				SendSeachQuery();
			}
		}

		/// <summary>
		/// Exact, case-insensitive ordinal match on the tracking number, so abc123 finds ABC123 but
		/// not ABC1234.
		/// </summary>
		private static StringJobFilter GetTrackingNumberFilter(string trackingNumber)
		{
			return new StringJobFilter
			{
				Field = SearchableStringField.TrackingNumber,
				Value = trackingNumber,
				Comparison = StringComparison.OrdinalIgnoreCase,
				MatchOption = StringMatchOption.Exact,
			};
		}

		/// <summary>
		/// Filters on the selected login id; it is only called when that is not the all-users key.
		/// </summary>
		private SimpleJobFilter GetSelectedUserFilter()
		{
			return new SimpleJobFilter()
			{
				Field = SearchableField.UserId,
				Value = SelectedUserInfo,
			};
		}

		/// <summary>
		/// Serves as CanExecute for RefreshCommand.
		/// </summary>
		private bool HasSearchQuery()
		{
			return !_currentSearchQuery.IsEmpty;
		}

		/// <summary>
		/// Raises CanExecuteChanged first so Refresh follows the query just set, even an empty one.
		/// A non-empty query runs SearchForJobs on the dialog's worker, and the completion callback
		/// replaces SearchResults before it reports any error. An empty query clears the results
		/// without calling the service.
		/// </summary>
		private void SendSeachQuery()
		{
			_refreshCommand.RaiseCanExecuteChanged();
			if (HasSearchQuery())
			{
				_linkGateway.UIService.RunWithProgressDialog<SearchJobProgressArgs>(
					null,
					new ProgressDialogWindowViewModelInitArgs(Properties.Resources.ProgressDialog_JobSearch, Properties.Resources.ProgressDialog_SearchingForJobs, true, false),
					(args, vm) =>
					{
						SearchResults = new ObservableCollection<JobSearchResults>(args.Results);

						if (!args.Success)
						{
							Utilities.HandleServiceException(args.Exception, _linkGateway.UIService);
						}
					},
					progress =>
					{
						var progressArgs = new SearchJobProgressArgs.Builder();
						SearchForJobsRequest request = new SearchForJobsRequest();
						// The query field is read when the worker runs, not when the dialog was
						// requested.
						request.Query = _currentSearchQuery;
						try
						{
							progressArgs.Results = _linkGateway.LinkService.SearchForJobs(request).Results;
						}
						catch (Exception e)
						{
							SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(e));
							// The exception is handed to the completion callback instead of
							// thrown, so the callback can report it.
							progressArgs.Exception = e;
						}

						progress.Report(progressArgs.Create());
					});
			}
			else
			{
				SearchResults = null;
			}
		}

		#endregion

	}
}
