/*
 * Describes a working-area tab by pairing a view type with a header, which defaults to the summary
 * tab header resource. The type is fixed, and the header can only be changed within the assembly
 * through the base class's Set helper.
 */
using System;
using LormeNix.Foundation.Utilities;
using LormeNix.Fusion.Resources;

namespace LormeNix.Projects.UI.Shell
{
    public sealed class WorkingAreaView : ObservableObject
    {
        private readonly Type _type;
        private string _header;

        public WorkingAreaView(Type type) : this(type, Resource.TabHeader_Summary) { }

        public WorkingAreaView(Type type, string header)
        {
            _type = type;
            _header = header;
        }

        public Type Type
        {
            get { return _type; }
        }

        public string Header
        {
            get { return _header; }
            internal set { Set(ref _header, value); }
        }
    }
}
