using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.BusinessEntities.Output
{
    /// <summary>
    /// This class wraps a <see cref="OutputTask"/> and adds UI specific properties to
    /// it. It implements the <see cref="INotifyPropertyChanged"/> interface in order
    /// to facilitate databinding.
    /// </summary>
    [Serializable]
    public class OutputTaskDependencyObject : DependencyObject, INotifyPropertyChanged
    {
        private static OutputTaskDependencyObject _noPublicTasksObject;
        private static OutputTaskDependencyObject _noPrivateTasksObject;

        /// <summary>
        /// Tthe image of the task
        /// </summary>
        private SharedImage _taskImage;

        /// <summary>
        /// The name of the task.
        /// </summary>
        /// <remarks>Used as the internal name.</remarks>
        private string _taskName;

        /// <summary>
        /// Identifies the type of data that this task will work with.
        /// </summary>
        private WrappedItemType _wrappedItemType;

        /// <summary>
        /// Determines the action that this task can perform.
        /// </summary>
        private OutputTaskAction _outputTaskAction;

        /// <summary>
        /// A longer description of the task.
        /// </summary>
        private string _toolTip;

        /// <summary>
        /// The task object that this object extends.
        /// </summary>
        private OutputTask _outputTask;

        /// <summary>
        /// The gallery assigned to this task.
        /// </summary>
        /// <remarks>This gallery can be modified by the user to move a task from one gallery to another.</remarks>
        private ReportingOutputTaskGallery _gallery;

        /// <summary>
        /// The original gallery assigned to this task.
        /// </summary>
        /// <remarks>This never changes.</remarks>
        private ReportingOutputTaskGallery _originalGallery;

        /// <summary>
        /// Sequence number of task
        /// </summary>
        /// <remarks>
        /// The lower the number the earlier this task appears in the output flow
        /// </remarks>
        private int _sequence;

        /// <summary>
        /// Indicates whether settings for this task are valid
        /// </summary>
        private bool _isValid;

        /// <summary>
        /// Error message if Settings are not valid
        /// </summary>
        private string _errorMessage;

        /// <summary>
        /// Indicates whether user is allowed to select this type of task in the outputchain
        /// </summary>
        private bool _isVisible;

        // The following 2 event handlers deal with non-serializable event handlers.

        /// <summary>
        /// Notify property changer.
        /// </summary>
        [NonSerialized] private PropertyChangedEventHandler _nonSerializableHandlers;

        /// <summary>
        /// Serializable event handler.
        /// </summary>
        private PropertyChangedEventHandler _serializableHandlers;

        /// <summary>
        /// Gets/sets the image of the task.
        /// </summary>
        public SharedImage TaskImage
        {
            get { return _taskImage; }
            set
            {
                if (_taskImage != value)
                {
                    _taskImage = value;
                    OnPropertyChanged("TaskImage");
                }
            }
        }

        /// <summary>
        /// Gets/sets the name of the task.
        /// </summary>
        /// <remarks>The name is used as a unique identifier.</remarks>
        public string TaskName
        {
            get { return _taskName; }
            set
            {
                if (_taskName != value)
                {
                    _taskName = value;
                    OnPropertyChanged("TaskName" );
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        /// <summary>
        /// Displayname of this task
        /// </summary>
        public string DisplayName
        {
            get
            {
                // return our ui-name when there is one
                if( _outputTask != null && _outputTask.UiName != null )
                    return _outputTask.UiName;
                else
                    return _taskName;
            }
        }

        /// <summary>
        /// Gets/sets the <see cref="WrappedItemType"/> of this task.
        /// </summary>
        /// <remarks>This property determines what data this task can be run against. <see cref="ItemTypeFilter"/> </remarks>
        public WrappedItemType WrappedItemType
        {
            get { return _wrappedItemType; }
            set
            {
                if (_wrappedItemType != value)
                {
                    _wrappedItemType = value;
                    OnPropertyChanged("WrappedItemType");
                }
            }
        }

        /// <summary>
        /// Gets/sets the <see cref="OutputTaskAction"/>.
        /// </summary>
        /// <remarks>This property determines what sort of OutputTask it will be. </remarks>
        public OutputTaskAction OutputTaskAction
        {
            get { return _outputTaskAction; }
            set
            {
                if (_outputTaskAction != value)
                {
                    _outputTaskAction = value;
                    OnPropertyChanged("OutputTaskAction");
                }
            }
        }

        /// <summary>
        /// Gets the category name of our task
        /// </summary>
        /// <remarks>
        /// Used for HCL
        /// </remarks>
        public string CategoryName
        {
            get { return _gallery.UiName; }
        }

        /// <summary>
        /// Gets/sets the description of the task.
        /// </summary>
        /// <remarks>The tooltip is displayed when the user hovers over the item.</remarks>
        public string ToolTip
        {
            get { return _toolTip; }
            set
            {
                if (_toolTip != value)
                {
                    _toolTip = value;
                    OnPropertyChanged("ToolTip");
                }
            }
        }

        /// <summary>
        /// Gets/sets the gallery of this task.
        /// </summary>
        /// <remarks>Tasks can be moved from one gallery to another.</remarks>
        public ReportingOutputTaskGallery Gallery
        {
            get { return _gallery; }
            set
            {
                if (_gallery != value)
                {
                    _gallery = value;
                    OnPropertyChanged("Gallery");
                }
            }
        }

        /// <summary>
        /// Gets the id of our gallery
        /// </summary>
        /// <remarks>
        /// Used in XAML
        /// </remarks>
        public Guid GalleryId
        {
            get
            {
                return _gallery.Id;
            }
        }

        /// <summary>
        /// Gets the original gallery of this task.
        /// </summary>
        public ReportingOutputTaskGallery OriginalGallery
        {
            get { return _originalGallery; }
        }

        /// <summary>
        /// Gets the task record associated with this task.
        /// </summary>
        /// <remarks>The value can be null, if the user added the task to the scheme, but did not save the block yet.</remarks>
        public OutputTask OutputTask
        {
            get { return _outputTask; }
        }

        /// <summary>
        /// Gets/sets the sequence number of this task in a flowchart.
        /// </summary>
        public int Sequence
        {
            get { return _sequence; }
            set
            {
                if (_sequence != value)
                {
                    _sequence = value;
                    OnPropertyChanged("Sequence");
                }
            }
        }

        /// <summary>
        /// Gets whether the gallery is private (user specific).
        /// </summary>
        public bool IsCategoryPrivate
        {
            get { return _gallery.UsersId.HasValue; }
        }

        /// <summary>
        /// Gets whether this task has been modified and not saved.
        /// </summary>
        public bool IsModified
        {
            get { return (_outputTask != null && (_originalGallery.Id != _gallery.Id || _sequence != _outputTask.Sequence)); }
        }

        /// <summary>
        /// Gets/sets whether this settings for this task are valid
        /// </summary>
        public bool IsValid
        {
            get { return _isValid; }
            set
            {
                if (_isValid != value)
                {
                    _isValid = value;
                    OnPropertyChanged("IsValid");
                }
            }
        }

        /// <summary>
        /// Gets/sets the errormessage if settings are not valid
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                }
            }
        }

        /// <summary>
        /// Gets whether this task is visible to the UI
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
        }

        /// <summary>
        /// Gets a constant instance representing the "NoPublicTasks" task.
        /// </summary>
        public static OutputTaskDependencyObject NoPublicTasksObject
        {
            get
            {
                if (_noPublicTasksObject == null)
                {
                    ReportingOutputTaskGallery noPublicGallery = new ReportingOutputTaskGallery();
           
                    _noPublicTasksObject = new OutputTaskDependencyObject(null,
                       ReportingResourceHelper.GetResourceString("TaskGallery_NoTasks"),
                       WrappedItemType.Undefined,
                       OutputTaskAction.Unknown,
                       noPublicGallery,
                       ReportingResourceHelper.GetResourceString("TaskGallery_NoPublicTasksDescription"),
                       0,
                       null);
                }
                //done
                return _noPublicTasksObject;
            }
        }

        /// <summary>
        /// Gets a constant instance representing the no "NoPrivateTasks" task.
        /// </summary>
        public static OutputTaskDependencyObject NoPrivateTasksObject
        {
            get
            {
                if (_noPrivateTasksObject == null)
                {
                    ReportingOutputTaskGallery noPrivateGallery = new ReportingOutputTaskGallery();
                    // add the unknown userid to the gallery, This will ensure that it is recgnized as a private gallery.
                    noPrivateGallery.UsersId = Guid.NewGuid();

                    _noPrivateTasksObject = new OutputTaskDependencyObject(null, 
                        ReportingResourceHelper.GetResourceString("TaskGallery_NoTasks"),
                        WrappedItemType.Undefined,
                        OutputTaskAction.Unknown,
                        noPrivateGallery,
                        ReportingResourceHelper.GetResourceString("TaskGallery_NoPrivateTasksDescription"),
                        0,
                        null);
                }
                //done
                return _noPrivateTasksObject;

            }
        }

        /// <summary>
        /// Constructor, default implementation
        /// </summary>
        public OutputTaskDependencyObject()
        {
            //default
        }

        public OutputTaskDependencyObject
            (
            SharedImage    taskImage,
            string         taskName, 
            WrappedItemType     wrappedItemType, 
            OutputTaskAction outputTaskAction,
            ReportingOutputTaskGallery gallery,
            string toolTip,
            int sequence,
            OutputTask outputTask)
        {
            // Copy all our members
            _taskImage = taskImage;
            _taskName = taskName;
            _wrappedItemType = wrappedItemType;
            _outputTaskAction = outputTaskAction;
            _toolTip = toolTip;
            _outputTask = outputTask;
            _gallery = gallery;
            _originalGallery = gallery;
            _sequence = sequence;
            _isValid = true;
            _errorMessage = string.Empty;
            _isVisible = (outputTask == null || (outputTask.IsAllowed && outputTask.IsActive) );	
        }

        /// <summary>
        /// Gets/sets a comparer that sorts tasks by their sequence number
        /// </summary>
        public static readonly IComparer<OutputTaskDependencyObject> CompareBySequence = new TaskSequenceComparer();

        /// <summary>
        /// Used to compare two tasks based on their sequence number.
        /// </summary>
        private class TaskSequenceComparer : IComparer<OutputTaskDependencyObject>
        {
            public int Compare(OutputTaskDependencyObject taskA, OutputTaskDependencyObject taskB)
            {
                if( taskA == null && taskB == null )
                    return 0;

                if( taskA != null && taskB == null )
                    return 1;

                if( taskA == null && taskB != null )
                    return -1;

                 int compare = (int)(taskA.Sequence - taskB.Sequence);
                 if( compare > 0 )
                     return 1;

                 if( compare < 0 )
                     return -1;

                 return 0;
            }
        }

        /// <summary>
        /// Gets a formatted version of the category name with private report/report suffix.
        /// </summary>
        /// <remarks>Used for localization</remarks>
        public string MakeGalleryCategoryName()
        {
            string displayText;
            if (IsCategoryPrivate)
            {
                displayText = CategoryName + " " + ReportingResourceHelper.GetResourceString("TaskCategory_Suffix_Favourites");
            }
            else
            {
                displayText = CategoryName + " " + ReportingResourceHelper.GetResourceString("TaskCategory_Suffix_Shared");
            }

            return displayText;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                if (value == null)
                {
                    return;
                }

                // Determine whether subscriber is serializable.  Only public methods qualify;
                // a public method is serializable when its declaring type is serializable or when it is static.
                if (value.Method.IsPublic && (value.Method.DeclaringType.IsSerializable || value.Method.IsStatic))
                {
                    _serializableHandlers += value;
                }
                else
                {
                    _nonSerializableHandlers += value;
                }
            }

            remove
            {
                if (value == null)
                {
                    return;
                }

                // Determine whether subscriber is serializable.  Only public methods qualify;
                // a public method is serializable when its declaring type is serializable or when it is static.
                if (value.Method.IsPublic && (value.Method.DeclaringType.IsSerializable || value.Method.IsStatic))
                {
                    _serializableHandlers -= value;
                }
                else
                {
                    _nonSerializableHandlers -= value;
                }
            }
        }

        public void OnPropertyChanged(string propertyName)
        {
            if (_nonSerializableHandlers != null)
            {
                _nonSerializableHandlers(this, new PropertyChangedEventArgs(propertyName));
            }

            if (_serializableHandlers != null)
            {
                _serializableHandlers(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
