using System;
using System.Collections.Generic;
using System.Reflection;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessExceptions.ImageLibrary;
using LormeNix.Reporting.DataAccess.ImageLibrary;
using LormeNix.Reporting.Resources;
using BaseEntity = LormeNix.Infrastructure.Entity.BaseEntity;

namespace LormeNix.Reporting.BusinessLogic.ImageLibrary
{
	/// <summary>
	/// Business rules for shared images: name checks, delete rights and loading image bytes from
	/// the database or from a file according to the image's data location.
	/// </summary>
	public class SharedImageBC : RootEntityBC<SharedImage>
	{
		#region Nested Types

		/// <summary>
		/// Supported custom functions in this BC
		/// </summary>
		public enum CustomFunction
		{
			/// <summary>
			/// Loads the image bytes of a shared image
			/// </summary>
			LoadImageBytes = 0,
			/// <summary>
			/// A custom create function for setting the parent
			/// </summary>
			CreateEntityByParent,
			/// <summary>
			/// Determines if the name is unique
			/// </summary>
			IsNameUnique
		}

		#endregion

		private const string SharedImageNameNotUniqueDescriptionId = "SharedImage_Name_NotUnique";
		private const string SharedImageNameEmptyDescriptionId = "SharedImage_Name_Empty";
		private const string SharedImageNameInvalidLengthDescriptionId = "SharedImage_Name_OverMaxLength";
		private const string SharedImageFileCouldNotBeLoadedId = "SharedImage_File_CouldNotBeLoaded";
		private const string NamePropertyName = "Name";
		private const string ImagePathPropertyName = "ImagePath";

		public const int NameMaxLength = 50;

		/// <summary>
		/// Fields left out of the security update check, so changing only the loaded image bytes or
		/// the active flag is not judged as an edit.
		/// </summary>
		private static readonly HashSet<string> _ignoreFields = new HashSet<string>
		{
			"_imageBytes",
			"_isActive"
		};

		/// <summary>
		/// Creates the default entity.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <returns></returns>
		public override BaseEntity CreateEntityByParent(BaseEntity parent)
		{
			// A parent that is not a SharedImageCategory reaches the constructor as null through
			// the as cast.
			return new SharedImage(parent as SharedImageCategory);
		}

		/// <summary>
		/// Validates for database insert.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns></returns>
		public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
		{
			return ValidateForInsertOrUpdate(entity);
		}

		/// <summary>
		/// Validates for database update.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns></returns>
		public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
		{
			// Security rules come first in the list, followed by the name rules shared with
			// insert.
			List<BrokenRule> results = SecurityContext.Instance.ValidateUpdate(entity, ((SharedImage) entity).Name, _ignoreFields);
			
			results.AddRange(ValidateForInsertOrUpdate(entity));

			return results;
		}

		/// <summary>
		/// Executes the custom function.
		/// </summary>
		/// <param name="customFunction">The custom function.</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns></returns>
		/// <exception cref="System.ArgumentException"></exception>
		public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
		{
			VerifyCustomFunction<CustomFunction>(customFunction);

			// The cast is valid only because VerifyCustomFunction has already checked that the
			// value belongs to this enum.
			return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
		}

		/// <summary>
		/// Executes the custom functions.
		/// </summary>
		/// <param name="customFunction">The custom function to execute</param>
		/// <param name="parameters">The parameters of the custom function</param>
		/// <returns></returns>
		private object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
		{
			object results = null;

			switch (customFunction)
			{
				case CustomFunction.LoadImageBytes:
					VerifyParameters<SharedImage>(customFunction, parameters);
					// This call fills in the given image and returns nothing, so the result stays
					// null.
					LoadImageBytes((SharedImage)parameters[0]);
					break;
				case CustomFunction.CreateEntityByParent:
					VerifyParameters<SharedImageCategory>(customFunction, parameters);
					// add parent 
					results = CreateEntityByParent((BaseEntity)(SharedImageCategory)parameters[0]);
					break;
				case CustomFunction.IsNameUnique:
					VerifyParameters<SharedImage>(customFunction, parameters);
					results = IsNameUnique((SharedImage)parameters[0]);
					break;
				// Reached only by an enum value that has no case above; each new CustomFunction
				// member needs its own case.
				default:
					// verify we have all the custom functions defined
					VerifyNotImplementedFunction(customFunction);
					break;
			}

			return results;
		}

		private bool IsNameUnique(SharedImage image)
		{
			// A null image counts as not unique instead of throwing. The image's own Id is passed
			// so that it does not clash with its own stored name.
			return image != null && MyDAC.IsNameUnique(image.Name, image.Id);
		}

		/// <summary>
		/// Validates for database delete.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns></returns>
		public override List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
		{
			// The base delete rules come first and the security exclusion rules are added after
			// them.
			List<BrokenRule> results = base.ValidateForDatabaseDelete(entity);

			string name = ((SharedImage)entity).Name;

			// Validate security exclusion
			results.AddRange(SecurityContext.Instance.ValidateDelete(entity, name));

			return results;
		}

		/// <summary>
		/// Validates for insert or update.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns></returns>
		private List<BrokenRule> ValidateForInsertOrUpdate(BaseEntity entity)
		{
			List<BrokenRule> results = new List<BrokenRule>();
			SharedImage image = entity as SharedImage;

			// Empty or whitespace-only names stop the other checks, so an empty name gives one
			// rule and never reaches the database uniqueness query.
			if (string.IsNullOrWhiteSpace(image.Name))
			{
				results.Add(new BrokenRule(image, NamePropertyName, SharedImageNameEmptyDescriptionId));
			}
			else
			{
				// The uniqueness and length checks are independent, so a long duplicate name
				// yields two broken rules.
				if (!MyDAC.IsNameUnique(image.Name, image.Id))
				{
					string reason = string.Format(ReportingResourceHelper.GetResourceString(SharedImageNameNotUniqueDescriptionId),
					                              image.Name);
					results.Add(new BrokenRule(image, NamePropertyName, reason));
				}

				if (image.Name.Length > NameMaxLength)
				{
					string reason = string.Format(ReportingResourceHelper.GetResourceString(SharedImageNameInvalidLengthDescriptionId),
					                              NameMaxLength);
					results.Add(new BrokenRule(image, NamePropertyName, reason));
				}
			}

			return results;
		}

		/// <summary>
		/// Returns false and leaves the image unchanged when the file cannot be read or is not a
		/// valid image.
		/// </summary>
		public static bool InitialiseImageFromFile(SharedImage sharedImage, string imageFile, DataLocation storedDataLocation)
		{
			byte[] imageBytes, thumbnailBytes;
			if (SharedImageHelper.LoadImageFromFile(imageFile, SharedImage.MaxThumbnailWidth, SharedImage.MaxThumbnailHeight, out imageBytes, out thumbnailBytes))
			{
				// External files are stored as a path relative to the executing assembly's
				// location and unescaped, so %20 is turned back into a space.
				if (storedDataLocation == DataLocation.RelativePath)
				{
					imageFile = Uri.UnescapeDataString(
						(new Uri(Assembly.GetExecutingAssembly().Location))
							.MakeRelativeUri(new Uri(imageFile))
							.ToString()
						);
				}
				sharedImage.ReplaceImage(imageFile, storedDataLocation, imageBytes, thumbnailBytes);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Loads the image bytes depending on the data location.
		/// </summary>
		/// <param name="sharedImage"></param>
		/// <exception cref="System.ArgumentException">Invalid stored image type</exception>
		private void LoadImageBytes(SharedImage sharedImage)
		{
			// Database images are filled in by the data access layer, while file-based images read
			// ImagePath from disk each time.
			switch (sharedImage.DataLocation)
			{
				case DataLocation.EmbeddedImage:
					MyDAC.GetImageBytes(sharedImage);
					break;
				case DataLocation.AbsolutePath:
				case DataLocation.RelativePath:
					sharedImage.ImageBytes = SharedImageHelper.LoadImageFromFile(sharedImage.ImagePath);
					break;
				default:
					// Any new DataLocation value must be handled here, or loading it throws.
					throw new ArgumentException("Invalid stored image type", "sharedImage");
			}
		}

		private SharedImageDAC MyDAC
		{
			get { return (SharedImageDAC)DAC; }
		}
	}
}
