// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System;
using System.Collections.Generic;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlInterfaces
{
    /// <summary>What an output writer returns: its result code and the errors met on the way.</summary>
    public class OutputResult
    {
        public OutputResult(ConvertResult result, List<Exception> exceptions)
        {
            Result = result;
            Exceptions = exceptions ?? new List<Exception>();
        }

        public ConvertResult Result { get; set; }

        /// <summary>The file a writer that makes one file generated, and its content.</summary>
        public string FileName { get; set; }

        public byte[] GeneratedOutput { get; set; }

        public List<Exception> Exceptions { get; set; }
    }

    /// <summary>A result that also carries the files the writer generated.</summary>
    public class OutputMultiResult : OutputResult
    {
        public OutputMultiResult(ConvertResult result, List<Exception> exceptions)
            : base(result, exceptions)
        {
            GeneratedOutputs = new List<OutputResultStream>();
        }

        public List<OutputResultStream> GeneratedOutputs { get; set; }
    }

    /// <summary>One generated file: its name, its content and how that content is written.</summary>
    public class OutputResultStream
    {
        public string FileName { get; set; }

        public ResultSerializationType SerializationType { get; set; }

        public byte[] GeneratedOutput { get; set; }
    }
}
