// The namespace that part 020's MainFrame imports and of which it uses no type: an empty holder makes
// the namespace exist; a type of it goes here when a caller uses it.
namespace Common.CommonSupport { internal static class NamespaceMarker { } }
