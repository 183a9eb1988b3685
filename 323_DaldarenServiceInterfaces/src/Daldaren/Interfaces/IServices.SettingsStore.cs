// The services keep the program's settings, so the shared drawing data and shortcuts (part 325's
// RuntimeDrawingDataManager) are saved through them (part 020's settings commands).
namespace Daldaren.Interfaces
{
    public partial interface IServices : Daldaren.Shared.IProgramSettingsStore
    {
    }
}
