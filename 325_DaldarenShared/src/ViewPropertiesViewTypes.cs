using LormeNix.DisplayProperties;

namespace Daldaren.Shared
{
    /// <summary>
    /// The view settings that name a view type (part 236's ViewProperties keeps them as bits).
    /// </summary>
    public static class ViewPropertiesViewTypes
    {
        extension(ViewProperties properties)
        {
            /// <summary>
            /// The view a job file prefers: the plan view, where a job is drawn and entered, until
            /// another is chosen.
            /// </summary>
            public ViewType PreferredJobFileView
            {
                get { return properties.PreferredJobFileViewBits == 0 ? ViewType.Plan : (ViewType)properties.PreferredJobFileViewBits; }
                set { properties.PreferredJobFileViewBits = (long)value; }
            }
        }
    }
}
