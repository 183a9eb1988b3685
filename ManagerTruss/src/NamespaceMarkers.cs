// Namespaces of the truss manager that part 088 imports and of which no type is written yet (only the
// types 088 calls are): one holder each makes the namespace exist.
namespace ManagerTruss { public static class NamespaceDoc { } }
namespace Daldaren.ManagerTruss { public static class NamespaceDoc { } }
namespace Daldaren.ManagerTruss.Gab { public static class NamespaceDoc { } }
namespace Daldaren.Manager.Truss { public static class NamespaceDoc { } }
