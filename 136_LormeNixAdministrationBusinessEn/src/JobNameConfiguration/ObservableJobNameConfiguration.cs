/*
 * Mirrors JobNameConfiguration as an ObservableObject whose job name and model name properties are
 * held in EnhancedObservableCollection instances. One constructor starts a blank configuration for
 * a project category, and the other takes the values of an existing JobNameConfiguration.
 * JobNameConfiguration's own constructor converts back the other way, and it keeps a collection
 * only when that collection holds at least one item.
 */
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using System;

namespace LormeNix.Administration.BusinessEntities.JobNameConfiguration
{
	/// <summary>
	/// An observable version of the <see cref="JobNameConfiguration"/> object.
	/// </summary>
	public class ObservableJobNameConfiguration : ObservableObject
	{
		public ObservableJobNameConfiguration(Guid projectCategoryId)
		{
			ProjectCategoryId = projectCategoryId;
			JobNameProperties = new EnhancedObservableCollection<JobNameProperty>();
			ModelNameProperties = new EnhancedObservableCollection<ModelNameProperty>();
		}

		/// <summary>
		/// Creates an observable configuration from a non-observable one.
		/// </summary>
		/// <param name="configuration">The non-observable configuration.</param>
		public ObservableJobNameConfiguration(JobNameConfiguration configuration)
		{
			ProjectCategoryId = configuration.ProjectCategoryId;
			NameDelimiter = configuration.NameDelimiter;
			// A null list on the source becomes an empty collection, so right after construction
			// neither collection property is null.
			JobNameProperties = configuration.JobNameProperties == null ? new EnhancedObservableCollection<JobNameProperty>() : new EnhancedObservableCollection<JobNameProperty>(configuration.JobNameProperties);
			ModelNameProperties = configuration.ModelNameProperties == null ? new EnhancedObservableCollection<ModelNameProperty>() : new EnhancedObservableCollection<ModelNameProperty>(configuration.ModelNameProperties);
		}

		public Guid ProjectCategoryId { get; set; }
		/// <summary>
		/// Neither constructor sets ProjectCategory, so it stays null until it is assigned.
		/// </summary>
		public ApplicationSelectionListItem ProjectCategory { get; set; }
        public string NameDelimiter { get; set; }
		public EnhancedObservableCollection<JobNameProperty> JobNameProperties { get; set; }
		public EnhancedObservableCollection<ModelNameProperty> ModelNameProperties { get; set; }
	}
}
