// Namespaces of the hub that part 020 imports (ProjectionView.MouseInput's extensions, ProjectionView_Console's
// alias of the stage types) and of which it uses no type: one empty holder each makes the namespace
// exist; a type of theirs goes here when a caller uses it.
namespace Daldaren.ApplicationHub.Extentions { internal static class NamespaceMarker { } }
namespace Daldaren.ApplicationHub.StageTypes { internal static class NamespaceMarker { } }
