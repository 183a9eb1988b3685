using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Panel;
using System.Windows;
using Daldaren.Entity;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.Mathematics;
using Daldaren.Commonwall.Properties;
using LormeNix.Foundation.Plugins;
using Daldaren.Entity.WoodWallUtilities;
using Daldaren.Service.Shared;
using System.Windows.Media;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Commonwall.DisplayProperties;
using LormeNix.Common.Controls;
using Daldaren.Commonwall.Enums;
using Daldaren.Service.Debugging;
#pragma warning disable 108

namespace LormeNix.Structure.Reporting.Panel.Utils
{
	/// <summary>
	/// Gives a report item access to the drawable used for its elevation.
	/// </summary>
	public interface IDrawElevation
	{
		Daldaren.ServiceInterfaces.IDraw Drawable { get; }
	}
}
