/*
 * Adds a settable float Depth to IDetailBasics, along with cloning.
 */
using System;

namespace LormeNix.Defaults
{
    public interface IAlmedexDetailBasics : IDetailBasics, ICloneable
    {
        float Depth { get; set; }
    }
}
