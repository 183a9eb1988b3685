/*
 * Wraps sales status entries with a success flag, a single Message string, an untyped Messages
 * value and an HTTP status code.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class ProjectSalesStatusResponse
    {
        public List<ProjectSalesStatusDTO> ReturnObject { get; set; }
        public bool Success { get; set; }
        public string Message { get; set; }
        public Object Messages { get; set; }
        public int HttpStatusCode { get; set; }
    }
}
