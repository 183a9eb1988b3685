/*
 * Holds two plain data records, one for a hanger's identity and fixings and one for a pair of
 * timber group infos, each created with default values.
 */
using LormeNix.ConnectionDesign.Objects;
using System;
using System.Collections.Generic;

namespace LormeNix.ConnectionDesign.Data
{
    //xml 
    internal class MaterialXmlData
    {
        internal HangerDataManager HangerDataManager;
        internal Guid HangerID;
        internal string HangerName;
        internal List<Guid> FixingXmlIDList;
        internal List<string> FixingNames;

        internal MaterialXmlData()
        {
            this.HangerDataManager = null;
            this.HangerID = Guid.Empty;
            this.HangerName = string.Empty;
            // The fixing lists start as null rather than empty, so code that fills them must
            // create the lists first.
            this.FixingXmlIDList = null;
            this.FixingNames = null;
        }
    }

    //xml
    internal class MaterialTimberGroup
    {
        internal TimberGroupInfo WoodGroupInfo;
        internal TimberGroupInfo HangerWoodGroupInfo;

        internal MaterialTimberGroup()
        {
            // Both infos are allocated up front, so neither is null on a freshly created instance.
            WoodGroupInfo = new TimberGroupInfo();
            HangerWoodGroupInfo = new TimberGroupInfo();
        }
    }
}
