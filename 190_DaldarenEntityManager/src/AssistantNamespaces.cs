// Holders of the namespaces that 190's assistant manager imports and of which it uses no type.
namespace Daldaren.EntityManager.Assistant.Simulator
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.EntityManager.Assistant.Round
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.EntityManager.Assistant.NotePad
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.EntityManager.Assistant.Assembly
{
	internal static class NamespaceMarker
	{
	}
}
