using System;
using System.Collections.Generic;
using BelvoDex.Gateways.Designer.Client.UI.Handlers.Download;
using BelvoDex.Gateways.Designer.Client.UI.Messages;

namespace BelvoDex.Gateways.Designer.Client.Interfaces
{
    /// <summary>
    /// The host of the browser panel (a designer program's window): what the browser asks of it and
    /// what it tells it.
    /// </summary>
    public interface IBelvoDexWebEventHandler
    {
        /// <summary>The designer program the portal is shown in.</summary>
        DesignerApp DesignerApp { get; }

        /// <summary>The folders downloads go to.</summary>
        IEnumerable<DownloadFilePath> DownloadFilePaths { get; }

        /// <summary>The commands the portal's messages are handed to, by message name.</summary>
        IEnumerable<IMessageCommand> Commands { get; }

        IBelvoDexSettings Settings { get; }

        IBelvoDexUrlUIStateHolder UrlStateHolder { get; }

        /// <summary>A page was loaded.</summary>
        void DomContentLoaded(Uri uri);
    }

    /// <summary>A browser control: the panel's own and a host's that wraps it.</summary>
    public interface IWebBrowser
    {
    }

    /// <summary>The designer programs that host the portal; each host names its own.</summary>
    public enum DesignerApp
    {
        /// <summary>The suite's designer with the portal in its browser panel (part 092).</summary>
        InABrowser
    }

    /// <summary>The picture of the designer program the panel's host shows (part 092).</summary>
    public class DesignerAppImage
    {
        public DesignerAppImage(System.Drawing.Image image)
        {
            Image = image;
        }

        public System.Drawing.Image Image { get; }

        /// <summary>
        /// The icon of the running program (its executable's; the system's application icon when
        /// there is none).
        /// </summary>
        public static DesignerAppImage FromApplicationIcon()
        {
            string program = System.Reflection.Assembly.GetEntryAssembly()?.Location;
            System.Drawing.Icon icon = string.IsNullOrEmpty(program) ? null : System.Drawing.Icon.ExtractAssociatedIcon(program);
            return new DesignerAppImage((icon ?? System.Drawing.SystemIcons.Application).ToBitmap());
        }
    }
}
