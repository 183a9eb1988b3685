using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.DataAccess.ImageLibrary;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.BusinessLogic.ImageLibrary
{
	/// <summary>
	/// Business rules for image categories: name and description limits, plus blocking the delete
	/// of a category that still holds subcategories or images.
	/// </summary>
	public class SharedImageCategoryBC : LormeNix.Infrastructure.BC.RootEntityBC<SharedImageCategory>
	{
		#region Nested Types

		/// <summary>
		/// Supported custom functions in this BC
		/// </summary>
		public enum CustomFunction
		{
			/// <summary>
			/// Returns the root category
			/// </summary>
			GetRootCategory = 0,
			/// <summary>
			/// A custom create function for setting the parent
			/// </summary>
			CreateEntityByParent,
			/// <summary>
			/// Determines if this category contains any images or children before allowing a delete
			/// </summary>
			CanDelete,
			/// <summary>
			/// Determines if the name is unique
			/// </summary>
			IsNameUnique
		}

		#endregion

		private const string SharedImageCategoryCannotBeDeletedContainChildrenCategoryId = "SharedImageCategory_CannotBeDeleted_ContainChildrenCategory";
		private const string SharedImageCategoryCannotBeDeletedContainImagesId = "SharedImageCategory_CannotBeDeletedContain_Images";
		private const string NamePropertyName = "Name";
		private const string DescriptionPropertyName = "Description";

		public const int NameMaxLength = 50;
		public const int DescriptionMaxLength = 100;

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
			List<BrokenRule> results = SecurityContext.Instance.ValidateUpdate(entity, ((SharedImageCategory) entity).Name, SecurityContext.VisibilityFields);
			
			results.AddRange(ValidateForInsertOrUpdate(entity));

			return results;
		}

		/// <summary>
		/// Validates for database delete.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns></returns>
		public override List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
		{
			// Delete is refused while the category still has child categories or images; both
			// conditions can be reported together.
			List<BrokenRule> results = SecurityContext.Instance.ValidateDelete(entity, ((SharedImageCategory) entity).Name);

			SharedImageCategory sic = entity as SharedImageCategory;

			if (MyDAC.CountChildCategories(sic.Id) > 0)
			{
				results.Add(new BrokenRule(sic, SharedImageCategoryCannotBeDeletedContainChildrenCategoryId));
			}

			if (MyDAC.CountImagesInCategory(sic.Id) > 0)
			{
				results.Add(new BrokenRule(sic, SharedImageCategoryCannotBeDeletedContainImagesId));
			}
			
			return results;
		}

		/// <summary>
		/// Creates the default entity.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <returns></returns>
		public override BaseEntity CreateEntityByParent(BaseEntity parent)
		{
			return new SharedImageCategory(parent as SharedImageCategory);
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

			return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
		}

		/// <summary>
		/// Executes the custom functions.
		/// </summary>
		/// <param name="customFunction">The custom function to execute</param>
		/// <param name="parameters">The parameters of the custom function</param>
		/// <returns></returns>
		public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
		{
			object results = null;

			switch (customFunction)
			{
				case CustomFunction.GetRootCategory:
					// An empty type array means this function must be called with no parameters.
					VerifyParameters(customFunction, parameters, new Type[] { });
					results = GetRootCategory();
					break;
				case CustomFunction.CreateEntityByParent:
					VerifyParameters<SharedImageCategory>(customFunction, parameters);
					// add parent 
					results = CreateEntityByParent((BaseEntity)parameters[0]);
					break;
				case CustomFunction.CanDelete:
					VerifyParameters<SharedImageCategory>(customFunction, parameters);
					// Uses the same two counts as ValidateForDatabaseDelete but returns a bool, so
					// callers can check before trying a delete.
					results = CanBeDeleted((SharedImageCategory)parameters[0]);
					break;
				case CustomFunction.IsNameUnique:
					VerifyParameters<SharedImageCategory>(customFunction, parameters);
					results = IsNameUnique((SharedImageCategory)parameters[0]);
					break;

				default:
					// verify we have all the custom functions defined
					VerifyNotImplementedFunction(customFunction);
					break;
			}

			return results;
		}

		/// <summary>
		/// A category is the root when it has no parent or is its own parent.
		/// </summary>
		public static bool IsRootCategory(SharedImageCategory sic)
		{
			return sic.ParentId == Guid.Empty || sic.ParentId == sic.Id;
		}

		private SharedImageCategory GetRootCategory()
		{
			return MyDAC.GetRootCategory();
		}

		private bool CanBeDeleted(SharedImageCategory sic)
		{
			// Short-circuits, so images are counted only when there are no child categories.
			return MyDAC.CountChildCategories(sic.Id) == 0 && MyDAC.CountImagesInCategory(sic.Id) == 0;
		}

		/// <summary>
		/// Validates for insert or update.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns></returns>
		private List<BrokenRule> ValidateForInsertOrUpdate(BaseEntity entity)
		{
			List<BrokenRule> results = new List<BrokenRule>();
			SharedImageCategory category = entity as SharedImageCategory;

			// Empty or whitespace-only names skip the uniqueness and length checks; only one rule
			// is reported for them.
			if (string.IsNullOrWhiteSpace(category.Name))
			{
				results.Add(new BrokenRule(category, NamePropertyName, "SharedImageCategory_Name_Empty"));
			}
			else
			{
				if (!MyDAC.IsNameUnique(category.Name, category.Id))
				{
					string reason = string.Format(ReportingResourceHelper.GetResourceString("SharedImageCategory_Name_NotUnique"),
					                              category.Name);
					results.Add(new BrokenRule(category, NamePropertyName, reason));
				}

				if (category.Name.Length > NameMaxLength)
				{
					string reason = string.Format(ReportingResourceHelper.GetResourceString("SharedImageCategory_Name_OverMaxLength"),
					                              NameMaxLength);
					results.Add(new BrokenRule(category, NamePropertyName, reason));
				}
			}

			// Description is checked even when the name is empty. A null Description throws here,
			// because only Name is null-checked.
			if (category.Description.Length > DescriptionMaxLength)
			{
				string reason = string.Format(ReportingResourceHelper.GetResourceString("SharedImageCategory_Description_OverMaxLength"),
				                              DescriptionMaxLength);
				results.Add(new BrokenRule(category, DescriptionPropertyName, reason));
			}
			
			return results;
		}

		private SharedImageCategoryDAC MyDAC
		{
			get { return (SharedImageCategoryDAC)DAC; }
		}

		private bool IsNameUnique(SharedImageCategory category)
		{
			// A null category counts as not unique; the category's own Id is passed so it is not
			// compared with itself.
			return category != null && MyDAC.IsNameUnique(category.Name, category.Id);
		}
	}
}
