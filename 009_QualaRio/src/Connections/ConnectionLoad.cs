/*
 * Stores one applied load on a member and implements ILoad and IConnectionLoad for the connection
 * code. Positions can be measured from either end; the member-length overloads of Start and End
 * convert them to the left-end frame. Tributary widths resolve either to explicit front and back
 * values or to a single value on one side. The load's sign is decided by its first active nonzero
 * component.
 */
using QualaRio.Interfaces;
using AlveRen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QualaRio.Connections
{
    [Serializable]
    public class ConnectionLoad : QualaRio.Interfaces.IConnectionLoad
    {
        public Guid ID { get; set; }
        public int tag { get; set; }
        public string description { get; set; }
        public GenericLoadType loadType { get; set; }

        /// <summary>
        /// When set, start and end are distances from the right end of the member rather than the
        /// left.
        /// </summary>
        public bool rightTopReference { get; set; }

        public double start { get; set; }
        public double end { get; set; }
        public bool isSetOCS_Tributary { get; set; }
        public double OCS_Tributary_Back { get; set; }
        public double OCS_Tributary_Front { get; set; }

        /// <summary>
        /// A single tributary value that applies only to the side named in SideLoadLocation.
        /// </summary>
        public double OCS_Tributary { get; set; }
        public AlveRen.SideLoadTypeEnum SideLoadLocation { get; set; }

        public List<ConnectionLoadComponent> components = new List<ConnectionLoadComponent>();

        Guid ILoad.GetID()
        {
            return this.ID;
        }

        bool ILoad.bRightTopReference()
        {
            return this.rightTopReference;
        }

        List<ILoadComponent> ILoad.Components()
        {
            // Each call builds a new list that refers to the same component objects.
            return this.components.Cast<ILoadComponent>().ToList();
        }

        /// <summary>
        /// The parameterless ILoad Start and End return raw stored values, ignoring which end they
        /// are measured from.
        /// </summary>
        double ILoad.Start()
        {
           return this.start;
        }

        double ILoad.End()
        {
            return this.end;
        }

        int IConnectionLoad.Tag()
        {
            return this.tag;
        }

        string IConnectionLoad.Description()
        {
            return this.description;
        }

        AlveRen.GenericLoadType IConnectionLoad.GetLoadType()
        {
            return this.loadType;
        }

        double IConnectionLoad.Start(double memberLength)
        {
            if (!this.rightTopReference) { return this.start; }
            // Mirrors the position onto the left-end frame: on a 6 m member, a start of 1 from the
            // right becomes 5.
            return memberLength - this.start;
        }

        double IConnectionLoad.End(double memberLength)
        {
            if (!this.rightTopReference) { return this.end; }
            return memberLength - this.end;
        }

        bool IConnectionLoad.IsSetSideLoad()
        {
            return (this.SideLoadLocation == AlveRen.SideLoadTypeEnum.BACKSIDE || this.SideLoadLocation == AlveRen.SideLoadTypeEnum.FRONTSIDE);
        }

        AlveRen.SideLoadTypeEnum IConnectionLoad.SideLoadSide()
        {
            return this.SideLoadLocation;
        }

        double IConnectionLoad.GetAreaTributaryFront()
        {
            // Explicit front and back values take priority; otherwise OCS_Tributary counts only on
            // its own side.
            if (this.isSetOCS_Tributary)
            {
                return this.OCS_Tributary_Front;
            }

            if (this.SideLoadLocation == AlveRen.SideLoadTypeEnum.FRONTSIDE)
            {
                return this.OCS_Tributary;
            }
            
            return 0;
        }

        double IConnectionLoad.GetAreaTributaryBack()
        {
            if (this.isSetOCS_Tributary)
            {
                return this.OCS_Tributary_Back;
            }

            if (this.SideLoadLocation == AlveRen.SideLoadTypeEnum.BACKSIDE)
            {
                return this.OCS_Tributary;
            }

            return 0;
        }

        bool IConnectionLoad.IsPositive()
        {
            // A load with no components counts as positive.
            if(this.components == null || this.components.Count == 0) { return true; }

            // The first active component with any nonzero value decides the result. A component
            // with start 0 and end 5 is positive, even if a later one is negative. All-zero or
            // inactive components fall through to true.
            foreach (ConnectionLoadComponent load in this.components)
            {
                if (load.isActiveLoad)
                {
                    if(load.startValue > 0 || load.endValue > 0)
                    {
                        return true;
                    }
                    else if(load.startValue < 0 || load.endValue < 0) 
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
