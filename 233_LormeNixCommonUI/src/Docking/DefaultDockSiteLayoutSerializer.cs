using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using ActiproSoftware.Windows.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using System.Windows.Threading;

namespace LormeNix.Common.UI.Docking
{
    /// <summary>
    /// Contains custom elements used by the serializer.
    /// </summary>
    public class DockSiteLayoutData
    {
        /// <summary>
        /// Gets or sets the standard MDI height.
        /// </summary>
        [XmlAttribute]
        public double StandardMdiHeight { get; set; }

        /// <summary>
        /// Gets or sets the standard MDI width.
        /// </summary>
        [XmlAttribute]
        public double StandardMdiWidth { get; set; }

        /// <summary>
        /// Gets or sets the standard MDI top.
        /// </summary>
        [XmlAttribute]
        public double StandardMdiTop { get; set; }

        /// <summary>
        /// Gets or sets the standard MDI left
        /// </summary>
        [XmlAttribute]
        public double StandardMdiLeft { get; set; }
    }

    /// <summary>
    /// Provides a serializer that allows for layout persistence of a dock site.
    /// </summary>
    public static class DefaultDockSiteLayoutSerializer
    {
        /// <summary>
        /// One serializer shared by every caller of Instance, so changing these settings affects
        /// every layout it saves or loads.
        /// </summary>
        private static readonly DockSiteLayoutSerializer _instance = new DockSiteLayoutSerializer()
        {
            SerializationBehavior = DockSiteSerializationBehavior.ToolWindowsOnly,
            DocumentWindowDeserializationBehavior = DockingWindowDeserializationBehavior.LazyLoad,
            ToolWindowDeserializationBehavior = DockingWindowDeserializationBehavior.LazyLoad
        };

        /// <summary>
        /// Null until a deserialization reaches a DockHost that holds the Workspace.
        /// </summary>
        private static List<string> _documentNames;

        static DefaultDockSiteLayoutSerializer()
        {
            // Registering the type lets DockSiteLayoutData stored in a node Tag be written to the
            // layout XML and read back from it.
            Instance.CustomTypes.Add(typeof(DockSiteLayoutData));
            Instance.ObjectSerialized += ObjectSerialized;
            Instance.ObjectDeserialized += ObjectDeserialized;
        }

        /// <summary>
        /// Returns the instance.
        /// </summary>
        public static DockSiteLayoutSerializer Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Returns the order that document are being loaded.
        /// </summary>
        public static IEnumerable<string> DocumentLoadOrder
        {
            get
            {
                // Returns the live list, not a copy. It is null before the first load and is
                // replaced on each load.
                return _documentNames;
            }
        }

        private static void ObjectSerialized(object sender, ItemSerializationEventArgs e)
        {
            // Store the MDI bounds of document windows
            var window = e.Item as DocumentWindow;
            if (window != null)
            {
                // For an empty Rect, Width and Height are negative infinity. These values are
                // saved as they are and then skipped on restore.
                e.Node.Tag = new DockSiteLayoutData()
                {
                    StandardMdiHeight = window.StandardMdiBounds.Height,
                    StandardMdiWidth = window.StandardMdiBounds.Width,
                    StandardMdiLeft = window.StandardMdiBounds.Left,
                    StandardMdiTop = window.StandardMdiBounds.Top,
                };
            }

        }

        private static void ObjectDeserialized(object sender, ItemSerializationEventArgs e)
        {
            var dockHost = e.Item as DockHost;
            // A new list starts every time the host holding the Workspace is deserialized, so only
            // the latest load is recorded.
            if (dockHost != null && dockHost.Child is Workspace)
            {
                _documentNames = new List<string>();
                return;
            }

            var documentRef = e.Node as XmlDocumentWindowRef;
            if (documentRef != null)
            {

                // Names come from the reference Tag. Blank names and repeats are skipped, and so
                // are names seen before the list exists.
                var name = documentRef.Tag as string;
                if (!string.IsNullOrWhiteSpace(name) &&
                    _documentNames != null &&
                    !_documentNames.Contains(name))
                {
                    _documentNames.Add(name);
                }
                // References stop here, so they never reach the bounds restore below.
                return;
            }

            var documentWindow = e.Item as DocumentWindow;
            var xmlDocumentWindow = e.Node as XmlDocumentWindow;
            if (documentWindow != null && xmlDocumentWindow != null)
            {
                var window = documentWindow;
                var xmlWindow = xmlDocumentWindow;

                var position = xmlWindow.Tag as DockSiteLayoutData;

                // The non-negative check rejects the infinite sizes of an empty Rect. A size of
                // zero is still restored.
                if (position != null && position.StandardMdiWidth >= 0 && position.StandardMdiHeight >= 0)
                {
                    // We need to do this in its own task here as trying to do it in the OjectDeserialized will result in a null reference exception.
                    Action act = () =>
                    {
                        window.StandardMdiBounds = new Rect(position.StandardMdiLeft, position.StandardMdiTop, position.StandardMdiWidth, position.StandardMdiHeight);
                    };
                    // The assignment is queued and runs after this handler has returned.
                    window.Dispatcher.BeginInvoke(act);
                }
            }

        }
    }
}
