using System;

namespace LormeNix.Information
{
    /// <summary>
    /// Defines possible notes file sources.
    /// </summary>
    [Serializable]
    public enum note_file_type
    {
        ///<summary>
        ///Parse from MAN_VAR file.
        ///</summary>
        MAN_VAR,
        ///<summary>
        ///Parse from JOB_VAR file.
        ///</summary>
        JOB_VAR,
        ///<summary>
        ///Parse from TRE file.
        ///</summary>
        TRE,
        ///<summary>
        ///Parse from MI2000 VIEW file.
        ///</summary>
        MI2000
    }
}
