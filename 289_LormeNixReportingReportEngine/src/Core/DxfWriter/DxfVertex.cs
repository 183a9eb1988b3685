/*
 * A DXF VERTEX entity holding one point, written as its X under group code 10 and its Y under 20.
 */
using System;
using System.Windows;

namespace LormeNix.Reporting.ReportEngine.Core.DxfWriter
{
	internal class DxfVertex : DxfEntity
	{
		#region Constants

		private const Int32 GC_VERTEX_X = 10;
		private const Int32 GC_VERTEX_Y = 20;

		/// <summary>
		/// This is set once in the constructor, so the vertex cannot be moved afterwards.
		/// </summary>
		private readonly Point _point;

		#endregion // Constants

		#region Construction

		internal DxfVertex(Point point)
		{
			_point = point;
		}

		#endregion // Construction

		#region DxfEntity Members

		internal override String EntityType => "VERTEX";

		#endregion // DxfEntity Members

		#region DxfEntity Methods

		protected override void DoWrite(DxfFile dxfFile)
		{
			dxfFile.WriteGroupCode(GC_VERTEX_X, _point.X);
			dxfFile.WriteGroupCode(GC_VERTEX_Y, _point.Y);
		}

		#endregion // DxfEntity Methods
	}
}
