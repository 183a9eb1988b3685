using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace LormeNix.Utilities.XmlComparison
{
    /// <summary>
    /// The top of a tree of values compared as XML (part 332's validations): its children are the
    /// entities' comparable outputs. It is written to and read from a baseline file, and reports the
    /// children that differ from another root's under its differences title.
    /// </summary>
    public class XmlComparableRootItem : XmlComparableBase
    {
        public XmlComparableRootItem(string name, string differencesTitle)
        {
            Name = name;
            DifferencesTitle = differencesTitle;
        }

        private XmlComparableRootItem()
        {
        }

        /// <summary>
        /// The name a differences report of this root is written under.
        /// </summary>
        public string DifferencesTitle { get; set; }

        public List<XmlComparableBase> Children { get; set; } = new List<XmlComparableBase>();

        /// <summary>
        /// Equal when the other is a root whose children are content-equal to these, in order.
        /// </summary>
        public override bool ContentEquals(XmlComparableBase comparable)
        {
            var other = comparable as XmlComparableRootItem;
            if (other == null || other.Children.Count != Children.Count)
            {
                return false;
            }
            for (int i = 0; i < Children.Count; i++)
            {
                if (!SameContent(Children[i], other.Children[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A root holding this root's children that the baseline lacks or holds otherwise (matched by
        /// name, in order), followed by the baseline's children this root lacks.
        /// </summary>
        public XmlComparableRootItem GenerateDifferencesReport(XmlComparableRootItem baseline)
        {
            var report = new XmlComparableRootItem(DifferencesTitle ?? Name, DifferencesTitle);
            var unmatched = new List<XmlComparableBase>(baseline?.Children ?? new List<XmlComparableBase>());
            foreach (var child in Children)
            {
                var counterpart = unmatched.FirstOrDefault(a => a != null && child != null && a.Name == child.Name);
                if (counterpart != null)
                {
                    unmatched.Remove(counterpart);
                }
                if (!SameContent(child, counterpart))
                {
                    report.Children.Add(child);
                }
            }
            report.Children.AddRange(unmatched);
            return report;
        }

        public string WriteToString()
        {
            var serializer = CreateSerializer();
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        public void WriteToFile(string path)
        {
            File.WriteAllText(path, WriteToString(), Encoding.UTF8);
        }

        public static XmlComparableRootItem Load(string path)
        {
            using (var reader = new StreamReader(path))
            {
                return (XmlComparableRootItem)CreateSerializer().Deserialize(reader);
            }
        }

        private static bool SameContent(XmlComparableBase a, XmlComparableBase b)
        {
            if (a == null || b == null)
            {
                return a == b;
            }
            return a.ContentEquals(b);
        }

        /// <summary>
        /// A serializer that knows every comparable value of the loaded assemblies, since the
        /// entities' outputs are declared beside the entities.
        /// </summary>
        private static XmlSerializer CreateSerializer()
        {
            var types = new List<Type>();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] assemblyTypes;
                try
                {
                    assemblyTypes = assembly.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException e)
                {
                    assemblyTypes = e.Types.Where(a => a != null).ToArray();
                }
                types.AddRange(assemblyTypes.Where(a => !a.IsAbstract && a != typeof(XmlComparableRootItem) && typeof(XmlComparableBase).IsAssignableFrom(a)));
            }
            return new XmlSerializer(typeof(XmlComparableRootItem), types.ToArray());
        }
    }
}
