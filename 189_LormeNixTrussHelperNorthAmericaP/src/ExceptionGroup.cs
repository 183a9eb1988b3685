/*
 * Groups string labels under one description. Count tolerates a null label list, getLabels joins
 * the labels with commas, and Clone returns a shallow copy that shares the same list. Copy appends
 * another group's labels and takes over its description.
 */
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
    public class ExceptionGroup
    {
        private IList<string> labels = new List<string>();
        private string description = "";

        public ExceptionGroup()
        {
        }
        public IList<string> Labels
        {
            get
            {
                return labels;
            }
            set
            {
                labels = value;
            }
        }
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        /// <summary>
        /// Starts from null, so an empty list gives null rather than an empty string. Labels A and
        /// B give "A,B".
        /// </summary>
        public string getLabels()
        {
            string temp = null;
            for (int i = 0; i < labels.Count; i++)
            {
                if (i > 0)
                {
                    temp = temp + ",";
                }
                temp = temp + labels[i];
            }
            return temp;
        }
        public int Count
        {
            get
            {
                if(labels != null)
                {
                    return labels.Count;
                }
                return 0;
            }
        }

        public object Clone()
        {
            return (ExceptionGroup)this.MemberwiseClone();
        }
        public void Copy(ExceptionGroup from)
        {
            if (from == null || this == from)
            {
                return;
            }
            // Labels are appended, not replaced. The ToList snapshot keeps the loop valid when
            // both groups share one list, as a group and its Clone do.
            foreach (string label in from.Labels.ToList())
            {
                this.labels.Add(label);
            }
            description = from.Description;
        }
    }
}
