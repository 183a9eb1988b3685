namespace Daldaren.ServiceInterfaces.ProjectTransfer 
{
	#region Usings

	using System;
	using System.Collections.Generic;
	using Daldaren.Interfaces;

	#endregion Usings

	/// <summary>
	/// Determines whether a resource is a file or a job
	/// </summary>
	[Flags]
	public enum ResourceType
	{
		/// <summary>
		/// Indicates a file resource type
		/// </summary>
		File = 0x01,

		/// <summary>
		/// Indicates a job resource type
		/// </summary>
		Job = File | 0x02,
	}

	/// <summary>
	/// Defines a management interface for doing Project Transfer server-side tasks
	/// </summary>
	public interface IManageProjectTransfer
	{
		/// <summary>
		/// Gets the job portal of the loaded project
		/// </summary>
		IJobPortalEx JobPortal { get; }

		/// <summary>
		/// Gets a list of the resources associated with the project
		/// </summary>
		/// <param name="args">Determines how the project transfer is constructed</param>
		/// <returns>The list of resources associated with the project</returns>
		IList<ProjectTransferResource> GetProjectTransferResources(ProjectTransferCreationArgs args);

		/// <summary>
		/// Modifies the names of resources in the list with some project and job-specific tokens
		/// </summary>
		/// <param name="args">Determines how the project transfer is constructed</param>
		/// <param name="resources">The list of resources to modify</param>
		void AdjustResourceNames(ProjectTransferCreationArgs args, IList<ProjectTransferResource> resources);

		/// <summary>
		/// Gets a list of the resources converted into blobs for sending to the client
		/// </summary>
		/// <param name="args">Determines how the project transfer is constructed</param>
		/// <param name="resources">The list of resources to be serialized into blobs</param>
		/// <returns>The list of blobs created from the resources</returns>
		IList<ResourceBlob> GetResourceBlobs(ProjectTransferCreationArgs args, IEnumerable<ProjectTransferResource> resources);
	}
}
