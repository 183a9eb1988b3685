using System;
using System.Collections.Generic;

using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.UI.WinFormsUI
{
    /// <summary>
    /// Defines the set of information used to display a Gallery in the WinFormsUI.
    /// </summary>
    public class GalleryUIDescriptor : BaseUIDescriptor
    {
        /// <summary>
        /// Attempts to retrieve the information for a Gallery with a given ID.
        /// </summary>
        /// <param name="galleryId">The ID for the Gallery.</param>
        /// <param name="uiDescriptor">The descriptor for the Gallery, or null if it could not be found.</param>
        /// <param name="error">A message describing the result.</param>
        /// <returns>True if successful, otherwise false.</returns>
        public static bool TryGetGalleryUIData( Guid                   galleryId,
                                                out GalleryUIDescriptor uiDescriptor,
                                                out string              error       )
        {
            // An empty ID is rejected before any database lookup, so callers always get an error
            // message rather than a failed query.
            if ( galleryId == Guid.Empty )
            {
                uiDescriptor = null;
                error = ReportingResourceHelper.GetResourceString( "WinFormsUI_Error_MustHaveId" );
                return false;
            }

            // A null result means no gallery with this ID exists; the entity is then wrapped with
            // only its allowed, active tasks.
            ReportingOutputTaskGallery gallery =
                ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, ReportingOutputTaskGallery>().Get( galleryId );
            if ( null != gallery )
            {
                uiDescriptor = new GalleryUIDescriptor( gallery );
                error = ReportingResourceHelper.GetResourceString( "WinFormsUI_TaskGalleryLoaded" );
                return true;
            }

            uiDescriptor = null;
            error = ReportingResourceHelper.GetResourceString( "WinFormsUI_Error_MissingId" );
            return false;
        }

        /// <summary>
        /// No thumbnail bytes are passed for a gallery; only tasks and wrapped items carry images.
        /// </summary>
        internal GalleryUIDescriptor( ReportingOutputTaskGallery gallery ) :
            base( gallery.Id, gallery.UiName, gallery.UiDescription, null, gallery.GetType() )
        {
            _sequence = gallery.Sequence;
            // A gallery with no owning user ID is public; any UsersId value makes it private to
            // that user.
            _isPublic = !gallery.UsersId.HasValue;

            _tasks = new List<TaskUIDescriptor>();
            AddTasksInGallery( gallery );
        }

        /// <summary>
        /// The relative sequence of this Gallery.
        /// </summary>
        public int Sequence
        {
            get { return _sequence; }
        }

        /// <summary>
        /// Flags whether this Gallery is public. Public galleries are visible to all Users.
        /// </summary>
        public bool IsPublic
        {
            get { return _isPublic; }
        }

        /// <summary>
        /// A list of Tasks that make up the display for this Gallery.
        /// </summary>
        public IList<TaskUIDescriptor> Tasks { get { return _tasks; } }

        /// <summary>
        /// Tasks that are not both allowed and active are dropped here, so a gallery can end up
        /// with an empty Tasks list even when the entity has tasks.
        /// </summary>
        private void AddTasksInGallery( ReportingOutputTaskGallery gallery )
        {
            // Clearing first keeps the list from holding duplicates if this is ever run twice on
            // the same descriptor.
            _tasks.Clear();

            // Create Task UI data from the Output Tasks stored in the database.
            foreach ( var task in gallery.Tasks )
            {
                if ( task.IsAllowed && task.IsActive )
                {
                    _tasks.Add( new TaskUIDescriptor( task ) );
                }
            }
        }

        private int _sequence;
        private bool _isPublic;
        private List<TaskUIDescriptor> _tasks;
    }
}
