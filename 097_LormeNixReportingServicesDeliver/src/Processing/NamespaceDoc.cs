// The delivery service's processing namespace: the reporting UI helper (part 057) imports it and
// uses no type of it; this empty holder makes the namespace exist in this assembly.
namespace LormeNix.Reporting.Services.DeliveryService.Processing
{
    public static class NamespaceDoc { }
}
