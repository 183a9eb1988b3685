/*
 * Decides whether each of three parts of an image-source editor is visible for the current image
 * source. The converter parameter names the part. The bound value is the source, given either as
 * ImageSourceEnum or as a style background source that DesignerUtility converts first. Each part
 * gets its own rule, and ConvertBack writes nothing back.
 */
namespace LormeNix.Reporting.View.Converters;

using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using Visibility = System.Windows.Visibility;

internal class ImageSourceToEditorVisibiliyConverter : IValueConverter
{
	private enum SourceEditorPart
	{
		ExpressionText,
		BrowseButton,
		ImageListDropdown
	}

	public object Convert(object value, Type targetType,
		object parameter, CultureInfo culture)
	{
		// When the designer property's default is true (design mode), every part is shown, so the
		// editor can be laid out in a designer.
		if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
		{
			return Visibility.Visible;
		}

		Visibility vis = Visibility.Visible;

		// Get the control that we're evaluting
		SourceEditorPart editorPart = SourceEditorPart.ExpressionText;
		if (parameter != null && parameter is string)
		{
			try
			{
				// The part is parsed by enum member name. If parsing fails, the exception is
				// swallowed and the part stays ExpressionText.
				editorPart = (SourceEditorPart)Enum.Parse(typeof(SourceEditorPart), parameter as string);
			}
			catch (Exception)
			{
			}
		}

		// Get the image source from the value
		ImageSourceEnum imageSource = ImageSourceEnum.None;
		// Any other value type leaves the source as None. With None, only the expression text is
		// visible.
		if (value is ImageSourceEnum)
		{
			imageSource = (ImageSourceEnum)value;
		}
		else if (value is StyleBackgroundImageSourceEnum)
		{
			imageSource = DesignerUtility.ConvertBackgroundImageSource((StyleBackgroundImageSourceEnum)value);
		}

		// Resulting table: Embedded shows only the dropdown; Shared and External show the
		// expression text and the browse button; None shows only the expression text.
		switch (editorPart)
		{
			case SourceEditorPart.ExpressionText:
				if (imageSource == ImageSourceEnum.Embedded)
				{
					vis = Visibility.Collapsed;
				}
				break;

			case SourceEditorPart.BrowseButton:
				if (imageSource != ImageSourceEnum.Shared &&
					imageSource != ImageSourceEnum.External)
				{
					vis = Visibility.Collapsed;
				}
				break;

			case SourceEditorPart.ImageListDropdown:
				if (imageSource != ImageSourceEnum.Embedded)
				{
					vis = Visibility.Collapsed;
				}
				break;
		}

		return vis;
	}

	public object ConvertBack(object value, Type targetType,
		object parameter, CultureInfo culture)
	{
		return Binding.DoNothing;
	}
}
