using System;
using Daldaren.ServiceInterfaces;
using System.Runtime.InteropServices;


using LormeNix.Plugin.MaterialExportBase;
using LormeNix.Production.Output.Drivers.BVX;
using Daldaren.Utilities;

namespace LormeNix.PlugIn.BVXExporter
{
	/// <summary>
	/// These identifiers register the plug-in with the host and with COM; changing them makes it a
	/// different component to anything already referencing it.
	/// </summary>
	[OCMAccessComponentID("2196901e-4ace-4e84-b43a-24e199f451ac")]
	[Guid("32E35361-4CF4-3C01-BBAA-10AE4CC00D3A")]
	public class BvxExporter : MaterialExporter
	{

		#region Properties

		public override string PreferenceFileName
		{
			get
			{
				// Preferences are loaded from and saved to this file name, so renaming it loses
				// existing settings.
				return "BVXPrefScheme.xml";
			}
		}

		protected override StatusForm StatusForm
		{
			get
			{
				// A new form and a new exporter are built on every read of this property.
				return new StatusForm(this, new HundeggerBvxExport(), "BVX");
			}
		}

		/// <summary>
		/// Contains the display name of this plugin
		/// </summary>
		public override string GetDisplayName
		{
			get
			{
				return "Hundegger BVX Output";
			}
		}


		/// <summary>
		/// Contains the description of this plugin
		/// </summary>
		public override string Description
		{
			get
			{
				return "Hundegger BVX Output";
			}
		}


		/// <summary>
		/// Holds the name of this plugin
		/// </summary>
		public override string Name
		{
			get
			{
				return "Hundegger BVX Output";
			}
		}
		#endregion
	}
}
