/*
 * Holds the XML namespaces used when generating XAML, and builds clr-namespace mappings for a type
 * from its namespace and assembly name.
 */
using System.Xml.Linq;

namespace LormeNix.Common.UI.Helpers
{
    public static class XamlNamespaces
    {
        public static readonly XNamespace Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        public static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";
        public static readonly XNamespace DxEditors = "http://schemas.devexpress.com/winfx/2008/xaml/editors";
        public static readonly XNamespace DxGrid = "http://schemas.devexpress.com/winfx/2008/xaml/grid";
        public static readonly XNamespace Infrastructure = "http://schemas.almedex.com/xaml/LormeNixInfrastructure";
        public static readonly XNamespace Foundation = "http://schemas.almedex.com/xaml/LormeNixFoundation";
        public static readonly XNamespace Common = "http://schemas.almedex.com/xaml/LormeNixCommon";
        /// <summary>
        /// Maps a prefix to the System namespace in mscorlib.
        /// </summary>
        public static readonly XNamespace System = "clr-namespace:System;assembly=mscorlib";
        public static readonly XNamespace Interactivity = "http://schemas.microsoft.com/expression/2010/interactivity";

        public static XNamespace ClrNamespace<TMember>()
        {
            return GetNamespaceOfType(typeof(TMember));
        }

        /// <summary>
        /// A null member gives an empty namespace instead of throwing.
        /// </summary>
        public static XNamespace ClrNamespace(object member)
        {
            return member == null
              ? string.Empty
              : GetNamespaceOfType(member.GetType());
        }

        private static XNamespace GetNamespaceOfType(global::System.Type memberType)
        {
            // A type in namespace A.B from assembly C gives "clr-namespace:A.B;assembly=C", using
            // only the assembly's simple name.
            return string.Format("clr-namespace:{0};assembly={1}",
              memberType.Namespace,
              memberType.Assembly.GetName().Name);
        }
    }
}
