/*
 * Opens a modal window that asks for a custom rounding amount, using the caller's title and the
 * active window as its owner.
 */
using System;
using LormeNix.Common.UI.Services;
using LormeNix.Projects.UI.Dialogs;

namespace LormeNix.Projects.UI.Services
{
	public class CustomRoundContractPriceService : DialogService, ICustomRoundContractPriceService
	{
		private readonly Func<CustomRoundContractPriceWindow> _customRoundWindow;

		public CustomRoundContractPriceService(Func<CustomRoundContractPriceWindow> customRoundWindow)
		{
			_customRoundWindow = customRoundWindow;
		}

		#region ICustomRoundContractPriceService
		/// <summary>
		/// The ref amount is overwritten only when the dialog returns true. On cancel or a null
		/// result it keeps the caller's value and the method returns false. A confirmed null amount
		/// is still copied.
		/// </summary>
		public bool ShowCustomRoundContractPriceWindow(ref decimal? nearestRoundingAmount, string windowTitle)
		{
			CustomRoundContractPriceWindow customRoundWindow = _customRoundWindow();
			
			customRoundWindow.Owner = FindActiveWindow();
			customRoundWindow.Title = windowTitle;

			if (customRoundWindow.ShowDialog() ?? false)
			{
				nearestRoundingAmount = customRoundWindow.ViewModel.CustomRoundingAmount;

				return true;
			}

			return false;
		}
		#endregion
	}
}
