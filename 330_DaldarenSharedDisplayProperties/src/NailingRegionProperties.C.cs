namespace Daldaren.Shared.DisplayProperties
{
    public partial class NailingRegionProperties
    {
        /// <summary>
        /// The region's settings as seen from the wall's other face (the wall's elevation side
        /// changed): a region's fastening is its edges' and its field's, with no left or right
        /// side to swap, so the mirrored settings are a copy of these.
        /// </summary>
        public NailingRegionProperties GetMirroredProperties()
        {
            return Copy(this);
        }
    }
}
