/*
 * Shows the job creator dialog modally and reports whether the user confirmed it. Each call builds
 * a fresh dialog from the factory and registers its view model with the shared creator context. It
 * then hands the view model the audit manager and copy wrapper, initializes it with the optional
 * data and parents the dialog to the active window.
 */
using System;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Common.UI.Services;
using LormeNix.Projects.UI.Dialogs.JobCreator;
using LormeNix.ProjectManagement.BusinessEntities.Shared;

namespace LormeNix.Projects.UI.Services
{
	public class CreateJob : DialogService, ICreateJob
	{
		private readonly Func<JobCreator> _jobCreatorFactory;

		private readonly JobCreatorContext _jobCreatorContext;

		private readonly AuditManager _auditManager;

		private readonly CopyOperationWrapper _copyOperationWrapper;

		public CreateJob(Func<JobCreator> jobCreatorFactory, JobCreatorContext jobCreatorContext, AuditManager auditManager, CopyOperationWrapper copyOperationWrapper)
		{
			_jobCreatorFactory = jobCreatorFactory;
			_jobCreatorContext = jobCreatorContext;
			_auditManager = auditManager;
			_copyOperationWrapper = copyOperationWrapper;
		}

        #region ICreateJob
        public bool Create(int? initialTabIndex = null, JobCreatorDialogInitializationData initData = null)
		{
			JobCreator jobCreatorDialog = _jobCreatorFactory();

			_jobCreatorContext.RegisterViewModel(jobCreatorDialog.ViewModel);

			if (initialTabIndex != null)
            {
                jobCreatorDialog.SetInitialTabIndex((int)initialTabIndex);
			}

			// Both audit properties are set before Initialize runs, so anything that reads them
			// during initialization finds them assigned.
			jobCreatorDialog.ViewModel.AuditManager = _auditManager;

			jobCreatorDialog.ViewModel.AuditCopyOperationWrapper = _copyOperationWrapper;

			jobCreatorDialog.ViewModel.Initialize(initData);

			jobCreatorDialog.Owner = FindActiveWindow();

			// ShowDialog returns a nullable bool, and a null result is treated like a cancel, so
			// the method returns false.
			return jobCreatorDialog.ShowDialog() ?? false;
		}
        #endregion
	}
}
