/*
 * Axial, shear and moment values with settable properties and a reset.
 */
namespace LormeNix.Analogs.Analysis
{
    public interface IAlmedexEngrAction
    {
        float fAxial { get; set; }
        float fShear { get; set; }
        float fMoment { get; set; }
        void Initialize();
    }
}
