using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.ViewModel.FrameImage;
using LormeNix.Reporting.ViewModel.MemberImage;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;

namespace LormeNix.Reporting.CommonCris.Suite
{
	/// <summary>
	/// Contains code dealing with interaction scenarios.
	/// </summary>
	internal static class InteractionHelper
	{
		/// <summary>
		/// Displays the frame image configuration UX.
		/// </summary>
		/// <param name="owner">the window that should be considered the owner</param>
		public static void DisplayFrameConfiguration(Window owner)
		{
			ConfigurationHelper.EditConfiguration(owner, FramePreviewRenderer.Instance);
		}


		/// <summary>
		/// Displays the member image configuration UX.
		/// </summary>
		/// <param name="owner">the window that should be considered the owner</param>
		public static void DisplayMemberConfiguration(Window owner)
		{
			ConfigurationLauncher.EditConfiguration(owner, MemberPreviewRenderer.Instance);
		}


		/// <summary>
		/// Creates the FrameworkElement to interact with the drawing.
		/// </summary>
		/// <param name="viewport">the viewport definition</param>
		/// <param name="drawing">the drawing</param>
		/// <param name="reportingControls">parent report editor controls to be reused</param>
		/// <param name="ribbonTabs">the tabs to append to the ribbon for the host</param>
		/// <returns>the requested element</returns>
		public static FrameworkElement CreateDrawingEditor(ViewportDefinition viewport, IDiagram drawing, IEnumerable<Group> reportingControls, out IEnumerable<Tab> ribbonTabs)
		{
			return new InteractiveDiagramViewModel(viewport, drawing).CreateView(reportingControls, out ribbonTabs);
		}


		/// <summary>
		/// Saves the state of the drawing.
		/// </summary>
		/// <param name="view">the view to save</param>
		/// <param name="stateSource">the source to use</param>
		public static void SaveDrawingState(FrameworkElement view, ICriStateSource stateSource)
		{
			// Views whose DataContext is not an InteractiveDiagramViewModel are skipped without
			// saving anything.
			var interactionData = view.DataContext as InteractiveDiagramViewModel;
			if (interactionData != null)
			{
				// Built from the view model's own selection and viewport, so it lines up with the
				// key FrameViewCri.GetSavedState queries.
				var stateKey = CreateInteractiveDrawingKey(interactionData.InteractiveDiagram.SourceSelection, interactionData.Viewport.Id);
				interactionData.CommitChanges(stateKey, stateSource);
			}
		}


		/// <summary>
		/// Creates a unique key to use for querying saved state.
		/// </summary>
		/// <param name="selection">the selection object</param>
		/// <param name="viewportId">the identifier for the viewport in use</param>
		/// <returns>the unique key</returns>
		public static string CreateInteractiveDrawingKey(DiagramSelection selection, Guid viewportId)
		{
			string fileName;
			// A frame that is null or has a blank file name gives a key such as "<guid>|", so
			// every such frame shares one stored state per viewport.
			if (selection.Frame == null || string.IsNullOrWhiteSpace(selection.Frame.FileName))
			{
				fileName = string.Empty;
			}
			else
			{
				fileName = selection.Frame.FileName;
			}

			// Invariant culture keeps the key text the same whatever the user's culture is, so
			// saved state can still be found.
			var result = string.Format(CultureInfo.InvariantCulture, "{0}|{1}", viewportId, fileName);
			return result;
		}


		/// <summary>
		/// Creates the output context for requesting output from Frame.
		/// </summary>
		/// <param name="renderTarget">the object to render into</param>
		/// <param name="imageSettings">Obsolete/unused settings for image overrides.</param>
		/// <param name="unitConverter">the unit conversion service</param>
		/// <returns>the object for conveying rendering information</returns>
		public static FrameOutputContext CreateFrameOutputContext(ImageOutput renderTarget, object imageSettings, ICriUnitsService unitConverter)
		{
			// The override settings are empty here; the printer compatibility flag is read from
			// system settings each time a context is built.
			return new FrameOutputContext(renderTarget, imageSettings, unitConverter, string.Empty, SystemSettings.Instance.EnableHpPrinterCompatibility);
		}


		/// <summary>
		/// Creates the output context for requesting output from Frame.
		/// </summary>
		/// <param name="renderTarget">the object to render into</param>
		/// <param name="imageSettings">Obsolete/unused settings for image overrides.</param>
		/// <param name="unitConverter">the unit conversion service</param>
		/// <param name="overrideSettings">general settings for overrides</param>
		/// <returns>the object for conveying rendering information</returns>
		public static FrameOutputContext CreateFrameOutputContext(ImageOutput renderTarget, object imageSettings, ICriUnitsService unitConverter, string overrideSettings)
		{
			return new FrameOutputContext(renderTarget, imageSettings, unitConverter, overrideSettings, SystemSettings.Instance.EnableHpPrinterCompatibility);
		}


		/// <summary>
		/// Sets up or updates the settings UI for style overrides.
		/// </summary>
		/// <param name="styleOverridesXml">The current style override xml</param>
		/// <param name="settingValues">The current style override entity settings values changed in the current configurations</param>
		/// <param name="inheritedStyleOverridesXml">UI generated list of xml of all of the inherited custom joint locations</param>
		/// <param name="styleOverrideNames">The generated list of names (if any) of the inherited custom joint locations</param>
		/// <returns>The joined xml of all custom joint locations inherited and configured in the current settings</returns>
		public static string ConfigureDimensionStyleOverridesSetting(string styleOverridesXml, Dictionary<string, object> settingValues, List<string> inheritedStyleOverridesXml, List<string> styleOverrideNames)
		{
				return ConfigureDimensionStyleOverridesViewModel.ConfigureDimensionStyleOverridesSetting(styleOverridesXml, settingValues, inheritedStyleOverridesXml, styleOverrideNames);
		}


		/// <summary>
		/// Sets up or updates the settings UI for Hanger dimension positions.
		/// </summary>
		/// <param name="dimensionPositionsXml">The current dimension positions xml</param>
		/// <param name="settingValues">The current dimension position entity settings values changed in the current configurations</param>
		/// <param name="inheritedHangerDimensionPositionsXml">UI generated list of xml of all of the inherited Hanger dimension positions</param>
		/// <param name="hangerSettingNames">The generated list of names (if any) of the inherited Hanger dimension positions</param>
		/// <returns>The joined xml of all Hanger dimension positions inherited and configured in the current settings</returns>
		public static string ConfigureHangerDimensionPositionsSetting(string dimensionPositionsXml, Dictionary<string, object> settingValues, List<string> inheritedHangerDimensionPositionsXml, List<string> hangerSettingNames)
		{
			return ConfigureHangerDimensionPositionsViewModel.ConfigureHangerDimensionPositionsSetting(dimensionPositionsXml, settingValues, inheritedHangerDimensionPositionsXml, hangerSettingNames);
		}

		/// <summary>
		/// Provides a default implementation of <see cref="IFramePreviewRenderer"/>.
		/// </summary>
		private class FramePreviewRenderer : IFramePreviewRenderer
		{
			/// <summary>
			/// Identifies an empty set of items.
			/// </summary>
			private readonly FramePreviewItem[] _emptyItems;


			/// <summary>
			/// Initializes <see cref="FramePreviewRenderer"/>.
			/// </summary>
			private FramePreviewRenderer()
			{
				// One empty array is made once and returned for every render, so callers always
				// get a non-null and empty result.
				_emptyItems = new FramePreviewItem[] { };
			}


			/// <summary>
			/// Gets the single instance for <see cref="FramePreviewRenderer"/>.
			/// </summary>
			public static readonly FramePreviewRenderer Instance = new FramePreviewRenderer();


			#region IFramePreviewRenderer

			/// <summary>
			/// Renders the frame image for a design.
			/// </summary>
			/// <param name="outputContext">the object for rendering information</param>
			/// <param name="selection">the selection for the drawing</param>
			/// <param name="styleId">the identifier for the style to render with</param>
			/// <returns>the collection of items in the image</returns>
			public IEnumerable<FramePreviewItem> Render(FrameOutputContext outputContext, DiagramSelection selection, Guid styleId)
			{
				// The image is drawn into the output context as a side effect; no preview items
				// are reported back.
				FrameImage.FrameImageDrawing.DrawFrameImage(selection, outputContext, styleId);

				return _emptyItems;
			}

			#endregion
		}


		/// <summary>
		/// Provides a default implementation of <see cref="IMemberPreviewRenderer"/>.
		/// </summary>
		private class MemberPreviewRenderer : IMemberPreviewRenderer
		{
			/// <summary>
			/// Initializes <see cref="MemberPreviewRenderer"/>.
			/// </summary>
			private MemberPreviewRenderer()
			{ }


			/// <summary>
			/// Gets the single instance for <see cref="MemberPreviewRenderer"/>.
			/// </summary>
			public static readonly MemberPreviewRenderer Instance = new MemberPreviewRenderer();

			#region IMemberPreviewRenderer

			/// <summary>
			/// Renders the selected member.
			/// </summary>
			/// <param name="context">the object for rendering information</param>
			/// <param name="selectedMember">the object carrying information about the member</param>
			public void DrawMember(FrameOutputContext context, MemberSelection selectedMember)
			{
				// Settings are resolved on the context before each member drawing;
				// DrawMemberDynamicSize and DrawMemberReduction do the same.
				FrameImage.MemberImageDrawing.DrawMemberImage(FrameImage.MemberImageDrawing.UpdateWithResolvedSettings(context), selectedMember.SelectedMember, selectedMember.LongestLength, selectedMember.MaximumHeight);
			}


			/// <summary>
			/// Draws the member image while generating the height needed.
			/// </summary>
			/// <param name="context">the object for rendering information</param>
			/// <param name="selectedMember">the object carrying information about the member</param>
			/// <param name="usedHeight">[Output] the needed height</param>
			public void DrawMemberDynamicSize(FrameOutputContext context, MemberSelection selectedMember, out double usedHeight)
			{
				FrameImage.MemberImageDrawing.DrawDynamicMemberImage(FrameImage.MemberImageDrawing.UpdateWithResolvedSettings(context), selectedMember.SelectedMember, selectedMember.LongestLength, selectedMember.MaximumHeight, out usedHeight);
			}


			/// <summary>
			/// Renders the selected reduction.
			/// </summary>
			/// <param name="outputContext">the object for rendering information</param>
			/// <param name="selectedReduction">the object carrying information about the member and the reduction</param>
			public void DrawMemberReduction(FrameOutputContext outputContext, MemberSelection selectedReduction)
			{
				FrameImage.MemberImageDrawing.DrawMemberReductionBlowup(FrameImage.MemberImageDrawing.UpdateWithResolvedSettings(outputContext), selectedReduction.SelectedReduction);
			}

			#endregion
		}
	}
}
