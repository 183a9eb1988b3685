/*
 * Attic floor build-ups, with implicit values from TrussBotChordEnum (0) to DifferentMaterial (4).
 */
namespace LormeNix.Serialization.Truss
{
    public enum AtticFloorTypeEnum
    {
        TrussBotChordEnum,
        StackedBotChordEnum,
        StackedBotChordNonStructEnum,
        FloorTrussEnum,
        DifferentMaterial,
    }
}
