/*
 * Supplies a renderer's main stream or writers, extra streams for side files with their relative
 * names, and a page rasterizer; it is disposable.
 */
using System;
using System.IO;
namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Interface to provide Stream for 
    /// </summary>
    public interface IStreamGen : IDisposable
    {
        Stream GetStream();
        TextWriter GetTextWriter();
        BinaryWriter GetBinaryWriter();
        Stream GetIOStream(out string relativeName, string extension);
        void CloseMainStream();
        IPageItemRasterizer GetPageItemRasterizer();
    }
}
