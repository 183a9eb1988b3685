using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of one member of a custom component template (a single member, cripple,
    /// header, shoulder or rough opening): its id and name in the template, and whether other
    /// settings would make the same member. Written from its callers (part 204's component
    /// template members and the custom component pieces built from them).
    /// </summary>
    public interface ICustomComponentMemberProperties
    {
        Guid ID { get; }

        string ComponentName { get; }

        bool EquivalentProperties(ICustomComponentMemberProperties other);
    }

    /// <summary>
    /// The stud assemblies of a custom component's shoulder: at its start and end, its king studs
    /// and trimmers, and the built-in and bearing cripples under a header.
    /// </summary>
    public enum ComponentStudAssemblyType
    {
        Start,
        End,
        KingStud,
        Trimmer,
        BuiltInCripple,
        BearingCripple
    }

    /// <summary>
    /// The side of a custom component a shoulder stands on.
    /// </summary>
    public enum ComponentShoulderJustification
    {
        Left,
        Right
    }
}
