using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities
{
	/// <summary>
	/// Simple model image
	/// </summary>
	public interface IModelImage
	{
		/// <summary>
		/// Original name of the image
		/// </summary>
		string Label
		{
			// Image data is returned as raw bytes; Usage tells which single image kind it is.
			get;
		}

		/// <summary>
		/// Image Id
		/// </summary>
		Guid ImageId
		{
			get;
		}

		/// <summary>
		/// Image
		/// </summary>
		byte[] Image
		{
			get;
		}

		/// <summary>
		/// Type of image
		/// </summary>
		ImageUsages Usage
		{
			get;
		}
	}
}
