using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Administration.BusinessEntities.JobNameConfiguration
{
	/// <summary>
	/// Holds the name property configuration for a ProjectCategory
	/// </summary>
	[Serializable]
	public class JobNameConfiguration
	{
		/// <summary>
		/// Per project category rules for composing job and model names from engineering file
		/// properties.
		/// </summary>
		private Guid _projectCategoryId;
		/// <summary>
		/// Holds the string that is used to separate each job name property in a job name.
		/// </summary>
		private string _nameDelimiter;
		/// <summary>
		/// Holds the properties to be used for the  Job Name for each structure in the project that falls under this project category.
		/// </summary>
		private List<JobNameProperty> _jobNameProperties;
		/// <summary>
		/// Holds the properties to be used for the Model Name for each structure in the project that falls under this project category.
		/// </summary>
		private List<ModelNameProperty> _modelNameProperties;

		/// <summary>
		/// Constructs an empty JobNameConfiguration object
		/// </summary>
		public JobNameConfiguration()
		{
        }

        /// <summary>
        /// Constructs a JobNameConfiguration object for a project category
        /// </summary>
        public JobNameConfiguration(Guid projectCategoryId)
		{
            _projectCategoryId = projectCategoryId;
        }

        /// <summary>
        /// Constructs a JobNameConfiguration object from an observable object.
        /// </summary>
        /// <param name="observableConfiguration">The observable configuration.</param>
        public JobNameConfiguration(ObservableJobNameConfiguration observableConfiguration)
        {
            // The observable's ProjectCategory item is not carried over; only its id is.
            this.ProjectCategoryId = observableConfiguration.ProjectCategoryId;
            this.NameDelimiter = observableConfiguration.NameDelimiter;
            // An empty observable list is stored as null, not as an empty list, so a round trip
            // turns empty into null.
            if (observableConfiguration.JobNameProperties != null && observableConfiguration.JobNameProperties.Any())
			{
				// ToList copies into a new list, so later edits to the observable collection are
				// not reflected here.
				this.JobNameProperties = observableConfiguration.JobNameProperties.ToList();
			}
            if (observableConfiguration.ModelNameProperties != null && observableConfiguration.ModelNameProperties.Any())
			{
				this.ModelNameProperties = observableConfiguration.ModelNameProperties.ToList();
			}
        }
        /// <summary>
        /// Gets or sets the project category id
        /// </summary>
        public Guid ProjectCategoryId { get { return _projectCategoryId; } set { _projectCategoryId = value; } }

		/// <summary>
		/// The string used to separate each job name property in the job name.
		/// </summary>
		public string NameDelimiter { get { return _nameDelimiter; } set { _nameDelimiter = value; } }
		/// <summary>
		/// The properties to be used for the job name.
		/// </summary>
		public List<JobNameProperty> JobNameProperties { get { return _jobNameProperties; } set { _jobNameProperties = value; } }
		/// <summary>
		/// The properties to be used for the model name.
		/// </summary>
		public List<ModelNameProperty> ModelNameProperties { get { return _modelNameProperties; } set { _modelNameProperties = value; } }
	}
}
