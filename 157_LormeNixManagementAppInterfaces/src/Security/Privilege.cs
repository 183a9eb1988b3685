/*
 * Defines access rights as combinable bit flags, with named composites built by OR-ing the single
 * rights.
 */
namespace LormeNix.ManagementApp.Interfaces.Security {

    using System;
    using System.Runtime.Serialization;


    [DataContract]
    [Flags]
    public enum Privilege  {
        [EnumMember]
        None  =  0x0000,

        [EnumMember]
        Create  =  0x0001,

        [EnumMember]
        Read  =  0x0010,

        [EnumMember]
        Update  =  0x0100,

        [EnumMember]
        Delete  =  0x1000,                         // 0001 0000 0000 0000

        /// <summary>
        /// Active takes bit 0x0008, and Execute takes 0x0002, so neither overlaps the single-digit
        /// hex positions of Create, Read, Update and Delete.
        /// </summary>
        [EnumMember]
        Active  =  0x0008,

        [EnumMember]
        CRUD  =  (   Create
                   | Read
                   | Update
                   | Delete  ),

        [EnumMember]
        RU  =  (   Read
                 | Update  ),

        [EnumMember]
        Execute  =  0x0002,

        /// <summary>
        /// All is CRUD (0x1111) plus Execute and Active, giving 0x111B.
        /// </summary>
        [EnumMember]
        All  =  (   CRUD
                  | Execute
                  | Active  )
    }

}
