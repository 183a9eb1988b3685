using System.Collections.Generic;

namespace NorreDex.Core.Models
{
    /// <summary>
    /// A named group (prefix) of hangers, with notes that apply to the whole group.
    /// </summary>
    public class Serie
    {
        internal int id { get; set; }
        
        /// <summary>
        ///  Name for this hanger Prefix.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Different models classified under this hanger.
        /// </summary>
        public List<Hanger> Hangers { get; set; }

        /// <summary>
        /// Internal so only this assembly attaches series notes. The constructor starts it as an
        /// empty list.
        /// </summary>
        internal List<Note> Notes { get; set; }

        public Serie(int id, string name)
        {
            this.id = id;
            this.Name = name;
            this.Hangers = new List<Hanger>();
            this.Notes = new List<Note>();
        }
    }
}
