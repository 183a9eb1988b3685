namespace Daldaren.Entity
{
    partial class WoodWall
    {
        /// <summary>
        /// The nest level of a dimension that takes no sequence of its own in the wall's auto
        /// dimension settings (a beam pocket's height above the wall's bottom): the nominal,
        /// innermost level, as nestLevelNone. Read from its caller, not given in the files.
        /// </summary>
        private const int NestLevelNominal = nestLevelNone;
    }
}
