/*
 * Holds the connection design chosen for a member: one full-length connection pattern and a list
 * of concentrated connections. Each concentrated connection has a tag, a pattern and the grouped
 * loads it carries. Each group is a MemberConcentratedLoad, which joins its loads' tags and finds
 * the span they cover. Collections are returned as the stored lists, not copies.
 */
using QualaRio.Connections.Interface;
using QualaRio.Connections.Models;
using QualaRio.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QualaRio.Connections
{
    [Serializable]
    public class ConnectionMemberResults
    {
        internal FullLengthConnectionPattern fullLengthConnection;
        internal List<MemberConcentratedConnection> concentratedConnections = new List<MemberConcentratedConnection>();

        public IFullLengthConnection GetFullLengthConnection()
        {
            return this.fullLengthConnection;
        }
        public IEnumerable<MemberConcentratedConnection> GetConcentratedConnections()
        {
            return this.concentratedConnections;
        }
    }

    [Serializable]
    public class MemberConcentratedConnection
    {
        /// <summary>
        /// Label for this concentrated connection; it is stored directly and not derived from the
        /// loads.
        /// </summary>
        internal string tag;
        internal List<MemberConcentratedLoad> loads = new List<MemberConcentratedLoad>();
        internal ConcentratedConnectionPattern connection;

        public string GetConnectionTag()
        {
            return this.tag;
        }
        public IEnumerable<MemberConcentratedLoad> GetLoadsInConnection()
        {
            return this.loads;
        }
        public IConcentratedConnection GetConnectionPattern()
        {
            return this.connection;
        }
    }

    [Serializable]
    public class MemberConcentratedLoad
    {
        internal List<IConnectionLoad> loads = new List<IConnectionLoad>();
        internal double location;

        /// <summary>
        /// Joins the tags with '+': loads tagged 3 and 7 give "3+7". No loads give an empty string.
        /// </summary>
        public string GetTag()
        {
            string t = "";
            foreach (IConnectionLoad load in this.loads)
            {
                t += load.Tag().ToString() + '+';
            }
            return t.TrimEnd('+');
        }
        /// <summary>
        /// Takes the smallest start and largest end over the group, in the left-end frame. Loads at
        /// 1.0–1.2 and 1.1–1.5 give (1.0, 1.5). An empty group returns (double.MaxValue, 0).
        /// </summary>
        public Tuple<double, double> GetStartEnd(double memberLength)
        {
            double start = double.MaxValue;
            // End starts at 0 instead of MinValue, so a result below zero is never returned.
            double end = 0;
            foreach (IConnectionLoad load in this.loads)
            {
                start = Math.Min(start, load.Start(memberLength));
                end = Math.Max(end, load.End(memberLength));
            }
            return new Tuple<double, double>(start, end);
        }
    }
}
