/*
 * Base for the view models the conductor can activate. Each subclass decides in CanHandle whether
 * a message suits it and loads that message in Handle, publishing through the shared event
 * aggregator.
 */
using System;
using Prism.Events;
using LormeNix.Management.Settings;
using LormeNix.Foundation.UI.ViewModel;


namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
	public abstract class MaterialEntryViewModel : EmptyViewModel
	{
		private readonly IEventAggregator _events;
        /// <summary>
        /// Stays null until the conductor assigns it, just before calling Handle.
        /// </summary>
        private ManagementUserSettings _userSettings = null;

		protected IEventAggregator Events
		{
			get
			{
				return _events;
			}
		}

        /// <summary>
        /// Gets or sets the user settings.
        /// </summary>
        /// <value>
        /// The user settings.
        /// </value>
        public ManagementUserSettings UserSettings
        {
            get { return _userSettings; }
            set { _userSettings = value; }
        }

		#region Constructors

		protected MaterialEntryViewModel(IEventAggregator events)
		{
			// A null aggregator fails here instead of at the first event use.
			if (events == null)
			{
				throw new ArgumentNullException("events");
			}

			_events = events;
		}


		#endregion Constructors

		public abstract bool CanHandle(MaterialEntryMessage message);

		public abstract void Handle(MaterialEntryMessage message);
	}

}
