using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.CustomReportItems
{
  /// <summary>
  /// Base class for a Process-only Custom Report Items.
  /// </summary>
  public abstract class BaseProcessOnlyCri : ICustomReportItem, IDisposable, IProcessOnlyCri
  {
    #region ICustomReportItem Interface

    /// <summary>
    /// Sets the properties. Used for initializing the custom report item.
    /// </summary>
    /// <param name="parameters">The parameters.</param>
    public abstract void SetProperties(IDictionary<string, object> parameters);

    /// <summary>
    /// Gets the properties instance. Used for serializing empty properties.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <returns>A new instance of the properties.</returns>
    public abstract object GetPropertiesInstance(XmlNode node);

    /// <summary>
    /// Sets the properties instance. Used for serializing the properties.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <param name="inst"></param>
    public abstract void SetPropertiesInstance(XmlNode node, object inst);

    /// <summary>
    /// Gets the custom report item XML.
    /// </summary>
    /// <returns>Custom Report Item XML.</returns>
    public abstract string GetCustomReportItemXml();

    #endregion

    #region ICustomReportItem Interface Methods

    /// <summary>
    /// Performs the actual processing that this implementation supports.
    /// </summary>
    public abstract void DoProcess();

    /// <summary>
    /// Draws the image.
    /// </summary>
    /// <param name="image">The image.</param>
    public virtual void DrawImage(Bitmap image)
    {
      // Draw a blank image...
      DrawProcessOnlyImage(image);
    }

    /// <summary>
    /// Draws the designer image.
    /// </summary>
    /// <param name="image">The image.</param>
    public virtual void DrawDesignerImage(Bitmap image)
    {
      // Draw a blank image...
      DrawProcessOnlyImage(image);
    }

    /// <summary>
    /// Determines whether the custom item is a data region.
    /// </summary>
    /// <returns>False - Process only CRIs are never a data region.</returns>
    public bool IsDataRegion()
    {
      return false;
    }

    #endregion

    #region Styles and Such

    /// <summary>
    /// Draws a "gray out" image indicating this CRI will not be displayed on the report output.
    /// </summary>
    /// <param name="bm">Bitmap.</param>
    private static void DrawProcessOnlyImage(Bitmap bm)
    {
      // Disposing the Graphics flushes drawing into the bitmap; the bitmap itself stays owned by
      // the caller.
      using (Graphics g = Graphics.FromImage(bm))
      {
        g.Clear(Color.LightGray);
      
        // Covers the whole bitmap so that centring places the text in the middle of the image.
        var imageRectangle = new RectangleF(0, 0, bm.Width, bm.Height);
        var stringFormat = new StringFormat();
        stringFormat.Alignment = StringAlignment.Center;
        stringFormat.LineAlignment = StringAlignment.Center;

        // The Font and StringFormat made here are disposed after drawing.
        using (var font = new Font("Arial", 10))
        using (stringFormat)
        {
          g.DrawString(EngineResourceHelper.GetResourceString("CustomReportItem_ProcessOnlyText"), font, Brushes.DarkGray, imageRectangle, stringFormat);
        }
      }
    }
    #endregion

    #region IDisposable Members

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources
    /// </summary>
    /// <param name="disposing">
    ///   <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
    /// </param>
    /// <remarks>
    /// If you need to implement a mechanism for managing the lifetime of an unmanaged resource 
    /// (such as a memory buffer, file, or network connection), use the SafeHandle class to wrap 
    /// the unmanaged resource. 
    /// SafeHandle, on which SafeHandleZeroOrMinusOneIsInvalid and SafeHandleMinusOneIsInvalid are based, 
    /// implements the IDisposable interface, provides finalization that is guaranteed to execute 
    /// (even in low-resource environments or during rare unrecoverable failures), and is compatible 
    /// with Constrained Execution Regions (CERs).
    /// </remarks>
    protected virtual void Dispose(bool disposing)
    {
      // Nothing to do here.
    }

    #endregion
  }
}
