// Stand-in for FrameworkElement, Control, UserControl and ListCollectionView of WPF's
// PresentationFramework (Mono has no WPF): the types alone, so that assemblies holding views and
// fields built on them answer a type scan and their plug-ins are made (ScheduleEvent.exe's plug-in,
// 099; the gadgets of the gadget gallery, 233, whose view is a FrameworkElement and whose chart
// series is a Control). No view is shown under Mono.
namespace System.Windows
{
	public class FrameworkElement
	{
	}
}

namespace System.Windows.Controls
{
	public class Control : FrameworkElement
	{
	}

	public class UserControl : Control
	{
	}
}

namespace System.Windows.Data
{
	// The view that the project management entities (a tree grouping's field, part 179) keep, so that
	// their assembly answers the security API's permission scan (the scheduling module's start, 183).
	public class ListCollectionView
	{
	}
}
