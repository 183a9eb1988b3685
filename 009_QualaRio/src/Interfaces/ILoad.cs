/*
 * Contract for a load: an ID, start and end, a reference flag and components.
 */
using System;
using System.Collections.Generic;
using AlveRen;

namespace QualaRio.Interfaces
{
    public interface ILoad
    {
        Guid GetID();

        double Start();

        double End();

        bool bRightTopReference();

        List<ILoadComponent> Components();
    }
}
