/*
 * Concrete RepairStep that adds nothing beyond the inherited step title.
 */
namespace LormeNix.Objects.Truss.RepairInfo.RepairSteps
{
    public class AddRepGussetStep : RepairStep
    {
    }
}
