// Stand-in for more of ActiproSoftware.Docking.Wpf: a dock site's document and tool windows, the dock
// host with its workspace, and the layout serializer, which writes the windows (their names and the
// data handlers of ObjectSerialized keep in their nodes, serialized with the custom types) as XML
// and reads it back, telling the handlers of ObjectDeserialized of the dock host, each document in
// order, and each window that still exists.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Xml.Serialization;
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using ActiproSoftware.Windows.Serialization;

namespace ActiproSoftware.Windows.Controls.Docking
{
    public partial class DocumentWindow : DockingWindow
    {
        /// <summary>Where the window stands when documents are shown as standard MDI windows.</summary>
        public Rect StandardMdiBounds { get; set; } = new Rect(0, 0, double.NaN, double.NaN);
    }

    public partial class ToolWindow : DockingWindow
    {
    }

    /// <summary>The area of a dock site that holds its documents.</summary>
    public class Workspace : ContentControl
    {
    }

    /// <summary>The host of a dock site's content: its workspace or a docked window.</summary>
    public class DockHost : Decorator
    {
    }

    public partial class DockSite
    {
        public ObservableCollection<DocumentWindow> DocumentWindows { get; } = new ObservableCollection<DocumentWindow>();

        public ObservableCollection<ToolWindow> ToolWindows { get; } = new ObservableCollection<ToolWindow>();

        /// <summary>The host of the dock site's workspace.</summary>
        public DockHost DockHost { get; } = new DockHost { Child = new Workspace() };
    }
}

namespace ActiproSoftware.Windows.Controls.Docking.Serialization
{
    public enum DockSiteSerializationBehavior
    {
        All,
        ToolWindowsOnly,
    }

    public enum DockingWindowDeserializationBehavior
    {
        Discard,
        LazyLoad,
    }

    /// <summary>The node of a docking window in a serialized layout.</summary>
    public class XmlDockingWindow : XmlObjectBase
    {
        public string Name { get; set; }
    }

    public class XmlDocumentWindow : XmlDockingWindow
    {
    }

    public class XmlToolWindow : XmlDockingWindow
    {
    }

    /// <summary>The node naming a document in the order the documents were open; its Tag is the document's name.</summary>
    public class XmlDocumentWindowRef : XmlObjectBase
    {
    }

    public class DockSiteLayoutSerializer
    {
        public DockSiteSerializationBehavior SerializationBehavior { get; set; }

        public DockingWindowDeserializationBehavior DocumentWindowDeserializationBehavior { get; set; }

        public DockingWindowDeserializationBehavior ToolWindowDeserializationBehavior { get; set; }

        /// <summary>The types of the data handlers keep in the nodes' tags.</summary>
        public List<Type> CustomTypes { get; } = new List<Type>();

        public event EventHandler<ItemSerializationEventArgs> ObjectSerialized;

        public event EventHandler<ItemSerializationEventArgs> ObjectDeserialized;

        public string SaveToString(DockSite dockSite)
        {
            var root = new XElement("DockSite");
            var documents = SerializationBehavior == DockSiteSerializationBehavior.All ? dockSite.DocumentWindows.Cast<DockingWindow>() : Enumerable.Empty<DockingWindow>();
            foreach (var window in documents.Concat(dockSite.ToolWindows))
            {
                XmlDockingWindow node = window is DocumentWindow ? (XmlDockingWindow)new XmlDocumentWindow() : new XmlToolWindow();
                node.Name = window.Name;
                ObjectSerialized?.Invoke(this, new ItemSerializationEventArgs(window, node));
                var element = new XElement(window is DocumentWindow ? "DocumentWindow" : "ToolWindow", new XAttribute("Name", window.Name ?? string.Empty));
                if (node.Tag != null)
                {
                    element.Add(new XElement("Tag", new XAttribute("Type", node.Tag.GetType().FullName), Serialize(node.Tag)));
                }

                root.Add(element);
            }

            return root.ToString();
        }

        public void LoadFromString(string layout, DockSite dockSite)
        {
            var root = XElement.Parse(layout);
            ObjectDeserialized?.Invoke(this, new ItemSerializationEventArgs(dockSite.DockHost, new XmlObjectBase()));
            foreach (var element in root.Elements("DocumentWindow"))
            {
                ObjectDeserialized?.Invoke(this, new ItemSerializationEventArgs(null, new XmlDocumentWindowRef { Tag = (string)element.Attribute("Name") }));
            }

            foreach (var element in root.Elements())
            {
                bool isDocument = element.Name == "DocumentWindow";
                string name = (string)element.Attribute("Name");
                XmlDockingWindow node = isDocument ? (XmlDockingWindow)new XmlDocumentWindow() : new XmlToolWindow();
                node.Name = name;
                var tag = element.Element("Tag");
                if (tag != null)
                {
                    node.Tag = Deserialize((string)tag.Attribute("Type"), tag.Elements().FirstOrDefault());
                }

                DockingWindow window = isDocument
                    ? (DockingWindow)dockSite.DocumentWindows.FirstOrDefault(w => w.Name == name)
                    : dockSite.ToolWindows.FirstOrDefault(w => w.Name == name);
                if (window != null)
                {
                    ObjectDeserialized?.Invoke(this, new ItemSerializationEventArgs(window, node));
                }
            }
        }

        private XElement Serialize(object value)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(value.GetType()).Serialize(writer, value);
                return XElement.Parse(writer.ToString());
            }
        }

        private object Deserialize(string typeName, XElement element)
        {
            var type = CustomTypes.FirstOrDefault(t => t.FullName == typeName);
            if (type == null || element == null)
            {
                return null;
            }

            using (var reader = element.CreateReader())
            {
                return new XmlSerializer(type).Deserialize(reader);
            }
        }
    }
}
