// Stand-in for DevExpress.Data.IRelationList (DevExpress.Data.v22.1): a list whose rows have detail lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Data
{
    public interface IRelationList
    {
        int RelationCount { get; }

        IList GetDetailList(int index, int relationIndex);

        string GetRelationName(int index, int relationIndex);

        bool IsMasterRowEmpty(int index, int relationIndex);
    }
}
