/*
 * Wraps a list of projects with a success flag and untyped messages.
 */
using System.Collections.Generic;

namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class ProjectsResponse
    {
        public List<ProjectDTO> ReturnObject { get; set; }
        public bool Success { get; set; }
        public object Messages { get; set; }
    }
}
