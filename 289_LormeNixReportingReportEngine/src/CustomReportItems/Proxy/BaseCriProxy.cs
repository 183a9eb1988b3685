/*
 * Wraps an object that the factory creates from a class name and forwards each interface member to
 * it. The constructor refuses any object that does not implement all three of ICreateWPFDrawing,
 * IDesignTimeWPFDrawing and ICriDesignerUiData. This is why the forwarding members call the
 * casting properties without null checks. Derived proxies share the protected _realCri and add
 * their own interface checks after this constructor has run. Once Dispose has run, _realCri is
 * null, and every forwarded call then reaches a null reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Media;
using System.Drawing;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Forward;

namespace LormeNix.Reporting.ReportEngine.CustomReportItems.Proxy
{
	public abstract class BaseCriProxy : ICustomReportItem, ICreateWPFDrawing, IDesignTimeWPFDrawing, ICriDesignerUiData
	{
		private const string _failedToCreateMessage = "Failed to create the CRI proxy.";
		private const string _notVectorCriMessage = "Attempting to create WPF Drawing proxy for non WPF Drawing CRI.";
		private const string _notDesignTimeImageMessage = "Attempting to create design time image proxy for non design time image CRI.";
		private const string _notDesignerUiDataMessage = "Attempting to create designer UI data proxy for non designer UI data CRI.";

		/// <summary>
		/// Assigned once by the constructor and cast by derived proxies to their extra interfaces;
		/// Dispose sets it to null.
		/// </summary>
		protected ICustomReportItem _realCri;

		public BaseCriProxy(string criClassName, ICriObjectFactory objectFactory)
		{
			_realCri = objectFactory.CreateInstance(criClassName);
			// A null from the factory is rejected first, so the checks below only test which
			// interfaces the object implements.
			if(_realCri == null)
				throw new ArgumentException(_failedToCreateMessage);
			// The checks run in a fixed order: drawing, then design-time image, then designer UI
			// data. The first interface that is missing decides which message the
			// ArgumentException carries.
			if(VectorCri == null)
				throw new ArgumentException(_notVectorCriMessage);
			if(DesignTimeCri == null)
				throw new ArgumentException(_notDesignTimeImageMessage);
			if(DesignerUiCri == null)
				throw new ArgumentException(_notDesignerUiDataMessage);
		}

		#region ICustomReportItem

		public void Dispose()
		{
			// The null check makes a second Dispose do nothing instead of throwing.
			if(_realCri != null)
				_realCri.Dispose();

			_realCri = null;
		}

		public void DrawDesignerImage(Bitmap image)
		{
			// The call is forwarded without checks, because the constructor guarantees a wrapped
			// object until Dispose.
			_realCri.DrawDesignerImage(image);
		}

		public void DrawImage(Bitmap image)
		{
			_realCri.DrawImage(image);
		}

		public string GetCustomReportItemXml()
		{
			return _realCri.GetCustomReportItemXml();
		}

		public object GetPropertiesInstance(XmlNode node)
		{
			return _realCri.GetPropertiesInstance(node);
		}

		public bool IsDataRegion()
		{
			return _realCri.IsDataRegion();
		}

		public void SetProperties(IDictionary<string, object> parameters)
		{
			_realCri.SetProperties(parameters);
		}

		public void SetPropertiesInstance(XmlNode node, object inst)
		{
			_realCri.SetPropertiesInstance(node, inst);
		}
		#endregion ICustomReportItem

		#region ICreateWpfDrawing

		public Drawing CreateWPFDrawing(int width, int height, int resolution)
		{
			// VectorCri repeats the cast on every call; the constructor already proved the result
			// is not null.
			return VectorCri.CreateWPFDrawing(width, height, resolution);
		}
		#endregion ICreateWfpDrawing

		#region IDesignTimeWPFDrawing

		public Drawing CreateDesignTimeWPFDrawing(double width, double height)
		{
			return DesignTimeCri.CreateDesignTimeWPFDrawing(width, height);
		}

		public Drawing CreateGalleryImage(double width, double height)
		{
			return DesignTimeCri.CreateGalleryImage(width, height);
		}
		#endregion IDesignTimeWPFDrawing

		#region ICriDesignerUiData

		public string GalleryName()
		{
			return DesignerUiCri.GalleryName();
		}

		public string GalleryDescription()
		{
			return DesignerUiCri.GalleryDescription();
		}

		public Drawing GalleryImage(double width, double height)
		{
			return DesignerUiCri.GalleryImage(width, height);
		}

		public string PropertyCategory(string propertyName)
		{
			return DesignerUiCri.PropertyCategory(propertyName);
		}

		public string PropertyDisplayName(string propertyName)
		{
			return DesignerUiCri.PropertyDisplayName(propertyName);
		}

		public string PropertyDescription(string propertyName)
		{
			return DesignerUiCri.PropertyDescription(propertyName);
		}

		public IDictionary<string, string> PropertyEnumNames(Type enumType)
		{
			return DesignerUiCri.PropertyEnumNames(enumType);
		}
		#endregion ICriDesignerUiData

		private ICreateWPFDrawing VectorCri
		{
			// The as operator gives null when the interface is missing, and nothing is cached, so
			// each access casts _realCri as it stands at that moment.
			get { return _realCri as ICreateWPFDrawing; }
		}

		private IDesignTimeWPFDrawing DesignTimeCri
		{
			get { return _realCri as IDesignTimeWPFDrawing; }
		}

		private ICriDesignerUiData DesignerUiCri
		{
			get { return _realCri as ICriDesignerUiData; }
		}

	}
}
