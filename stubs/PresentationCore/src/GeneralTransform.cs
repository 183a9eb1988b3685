// Stand-in for the transforms of WPF's PresentationCore (Mono has no WPF): the types alone, so that
// the report engine's classes holding fields of them (part 289's WPF-to-ETP converter, DXF writer
// and drawing helper) load, and with them the engine's own type list (its units converters).
namespace System.Windows.Media
{
	public abstract class GeneralTransform
	{
	}

	public sealed class GeneralTransformGroup : GeneralTransform
	{
	}

	public abstract class Transform : GeneralTransform
	{
	}
}
