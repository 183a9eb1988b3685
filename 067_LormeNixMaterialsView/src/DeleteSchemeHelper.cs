namespace LormeNix.Materials.View
{
	using System;
	using System.Linq;
	using ModelAccess;
	using MaterialManagement.Resources;
	using Foundation.UI.Controls;

	/// <summary>
	/// Checks whether a scheme is still a facility default before it is deleted.
	/// </summary>
	public class DeleteSchemeHelper
	{
		#region Members

		/// <summary>
		/// Determines if the material scheme can be deleted from the UI.
		/// </summary>
		/// <param name="dataHandle"></param>
		/// <param name="schemeName">A string that is the Scheme Name.</param>
		/// <param name="schemeId">A Guid that is the SchemeId.</param>
		/// <param name="modelDisplayName">A string that is the display model name.</param>
		/// <returns></returns>
		public static bool CanSchemeBeDeleted(DataHandle dataHandle, string schemeName, Guid schemeId, string modelDisplayName)
		{
			var canBeDeleted = false;
			var currentDefaults = dataHandle.GetMaterialSchemeFacilityDefaults(schemeId);
			// A scheme used as a default by any facility cannot be deleted; the warning lists
			// those facilities and false is returned.
			if (currentDefaults.Count > 0)
			{
				var facilities = currentDefaults.Select(pair => pair.Item2);
				var deletingDefaultText = string.Format(Resource.RoundingWastageScheme_DeleteDefault, schemeName, modelDisplayName);
				MessageBoxEx.ShowWarningMessages(Resource.RoundingWastageScheme_CannotBeDeleted + "\n" + deletingDefaultText, null, facilities, MessageBoxEx.MessageBoxExButton.OK);
			}
			else
			{
				// Deletion is allowed only when no facility defaults reference the scheme.
				canBeDeleted = true;
			}

			return canBeDeleted;
		}

		#endregion
	}
}
