namespace GalraRen.Enums
{
    /// <summary>
    /// The SD9 and SD10 screws of DALTATO_NAIL, with the same values: they hold in rim board, LSL
    /// and wood only, so a hanger on blocking that names one of them is left out.
    /// </summary>
    public enum DALTATO_NAIL_BLOCK_SD9SD10
    {
        DALTATO_NAIL_SD9112 = DALTATO_NAIL.DALTATO_NAIL_SD9112,
        DALTATO_NAIL_SD9212 = DALTATO_NAIL.DALTATO_NAIL_SD9212,
        DALTATO_NAIL_SD10112 = DALTATO_NAIL.DALTATO_NAIL_SD10112,
        DALTATO_NAIL_SD10212 = DALTATO_NAIL.DALTATO_NAIL_SD10212,
        DALTATO_NAIL_SD9112SS = DALTATO_NAIL.DALTATO_NAIL_SD9112SS,
        DALTATO_NAIL_SD9212SS = DALTATO_NAIL.DALTATO_NAIL_SD9212SS,
        DALTATO_NAIL_SD10112DDB = DALTATO_NAIL.DALTATO_NAIL_SD10112DDB
    }
}
