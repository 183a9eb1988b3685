/*
 * Chord end fixity choices: pinned or fixed at pitch breaks, heels or panels, plus two semirigid
 * variants.
 */
namespace LormeNix.Serialization.Truss
{
    public enum ChordEndFixities
    {
        CEF_PIN_ALL_PITCH_BREAKS,
        CEF_FIX_HEELS,
        CEF_FIX_ALL_PITCH_BREAKS,
        CEF_FIX_ALL_PANELS,
        CEF_SEMIRIGID_PITCH_BREAKS_WITH_FIXED_HEELS,
        CEF_SEMIRIGID_PITCH_BREAKS_INCLUDING_HEELS
    }
}
