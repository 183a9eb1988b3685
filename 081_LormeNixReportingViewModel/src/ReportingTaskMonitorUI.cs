using System.Linq; 
using LormeNix.Reporting.View; 
using LormeNix.Reporting.SystemHelper; 
using LormeNix.Reporting.SystemHelper.TaskMonitor; 
namespace LormeNix.Reporting.ViewModel 
{ 
    /// <summary> 
    /// This class extends the capability of TaskMonitor class 
    /// enabling the implementation of UI functionality for progress dialog. 
    /// It implements ITaskMonitorUI interface which defines the contract  
    /// for the UI with which TaskMonitor class can communicate  
    /// for displaying a progress dialog in the UI. 
    ///  
    /// For instance this class, along with some other class(es) from the  
    /// UI project, would look like the following (Note that this is only  
    /// for the purpose of example, and we may use these classes by different names): 
    ///  
    ///  
    ///   -------------------         used by        --------------          ------------- 
    ///  |                   |  ------------------>  |            |  uses   |             | 
    ///  |  ProgressWindow   |                        |  This Class|  --->   |  TaskMonitor| 
    ///  |                   |  <------------------>  |            | <------ |             | 
    ///   -------------------      handshaking       --------------          ------------- 
    ///  
    /// ProgressWindow would be a UI interface class that handles the progress dialog display. 
    ///  
    /// </summary> 
    /// <remarks> 
    /// Don't use this class if monitoring is not required. 
    /// In case monitoring is required for this library when used in  
    /// a real application, create required instanstiation in the 
    /// main application and then provide the instance to this class object. 
    ///  
    /// </remarks> 
    public class ReportingTaskMonitorUI : ITaskMonitorUI 
    { 
        /// <summary>
        /// Creates the single instance on first call only and registers it with ProgressHelper
        /// every time, so calling Initialise again re-registers the same object rather than a new
        /// one.
        /// </summary>
        public static void Initialise() 
        { 
            if (_singletonInstance == null) 
                _singletonInstance = new ReportingTaskMonitorUI(); 
  
            ProgressHelper.RegisterProgressUi(_singletonInstance); 
        } 
  
        /// <summary>
        /// Private so that Initialise is the only way to obtain an instance.
        /// </summary>
        private ReportingTaskMonitorUI()  
        {} 
        #region ITaskMonitorUI Members 
  
        /// <summary> 
        /// Implementation of ITaskMonitorUI.ShowUi() 
        /// </summary> 
        /// <param name="status"></param> 
        public void ShowUi(ITaskStatus status) 
        { 
            // Opens one window per visible task; while a window exists, later calls only refresh
            // its status.
            if (_currentView == null) 
            { 
                // The view model is created and filled before the window exists, so the window
                // shows the current message and cancel state as soon as it binds.
                _currentViewModel = new ProgressViewModel(); 
                UpdateProgress(status); 
                _currentView = new ProgressWindow(); 
                _currentView.DataContext = _currentViewModel; 
                _currentView.Show(); 
            } 
            else 
                UpdateProgress(status); 
        } 
  
        /// <summary> 
        /// Implementation of ITaskMonitorUI.HideUi() 
        /// </summary> 
        public void HideUi() 
        {    
            // Safe to call when no window is open; both fields are cleared either way, so the next
            // ShowUi builds a fresh window and view model.
            if (_currentView != null) 
                _currentView.Close(); 
  
            _currentView = null; 
            _currentViewModel = null; 
        } 
  
        /// <summary> 
        /// Implementation of ITaskMonitorUI.UpdateProgress() 
        /// </summary> 
        /// <param name="status"></param> 
        public void UpdateProgress(ITaskStatus status) 
        { 
            // Does nothing while no window is shown, so status updates that arrive before ShowUi
            // or after HideUi are dropped.
            if (_currentViewModel != null) 
            { 
                _currentViewModel.TaskStatusMessage = status.StatusMessage; 
                _currentViewModel.CanCancel = status.CanCancel; 
            } 
        } 
        #endregion 
  
        private static ReportingTaskMonitorUI _singletonInstance = null; 
        ProgressWindow _currentView; 
        ProgressViewModel _currentViewModel; 
    } 
} 
