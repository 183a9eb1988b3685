using System;
using System.Collections.Generic;
using System.Windows.Media;
using LormeNix.Reporting.FrameImage;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.CommonCris
{
	/// <summary>
	/// The base of the report items that draw a frame image: the frame (FrameData) and the diagram
	/// style (DiagramStyle) come from the item's properties; the item says what part of the frame is
	/// shown (GetSelection) and how it is drawn (DefineOutputData), and the frame image renderer draws it
	/// over the item's area.
	/// </summary>
	public abstract class BaseFrameImageCri : BaseCri
	{
		protected const string FrameDataTag = "FrameData";

		protected const string DiagramStyleTag = "DiagramStyle";

		public override string GalleryNameResourceKey => "FrameImageCri_GalleryName";

		public override string GalleryDescriptionResourceKey => "FrameImageCri_GalleryDescription";

		public override string PropertyResourceKeyPrefix => "FrameImageCri";

		protected abstract DiagramSelection GetSelection(IFrameDimensionInfo frameData, IDictionary<string, object> runtimeParameters);

		protected abstract FrameOutputContext DefineOutputData(Rectangle drawingArea, ICriUnitsService units,
			IDictionary<string, object> runtimeParameters, Guid diagramStyleId, IFrameDimensionInfo frameData);

		/// <summary>The frame drawn over the area in the item's style; a missing frame is a bad parameter.</summary>
		protected override Drawing Draw(double width, double height, IDictionary<string, object> properties, ICriUnitsService units)
		{
			IFrameDimensionInfo frameData;
			if (!TryGetParameter(properties, FrameDataTag, out frameData))
			{
				throw CreateBadParameterException(FrameDataTag);
			}

			Guid diagramStyleId;
			TryGetParameter(properties, DiagramStyleTag, out diagramStyleId);
			FrameOutputContext outputContext = DefineOutputData(new Rectangle(0.0, 0.0, width, height), units, properties, diagramStyleId, frameData);
			FrameImageDrawing.DrawFrameImage(GetSelection(frameData, properties), outputContext, diagramStyleId);
			return outputContext.RenderTarget.WpfImage;
		}
	}

	/// <summary>The properties of a frame image item: its diagram style and its frame.</summary>
	public class BaseFrameImageCriProperties : BaseCriProperties
	{
		private Guid _diagramStyle;

		private IFrameDimensionInfo _frameData;

		public Guid DiagramStyle
		{
			get { return _diagramStyle; }
			set { _diagramStyle = value; }
		}

		public IFrameDimensionInfo FrameData
		{
			get { return _frameData; }
			set { _frameData = value; }
		}

		public override void GetValues(IDictionary<string, object> valuesToUpdate)
		{
			valuesToUpdate["DiagramStyle"] = _diagramStyle;
			valuesToUpdate["FrameData"] = _frameData;
		}

		public override void SetValues(IDictionary<string, object> updatedValues)
		{
			UpdatePropertyValue(updatedValues, "DiagramStyle", ref _diagramStyle);
			UpdatePropertyValue(updatedValues, "FrameData", ref _frameData);
		}
	}
}
