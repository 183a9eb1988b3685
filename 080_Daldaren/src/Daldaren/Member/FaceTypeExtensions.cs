using Daldaren.ServiceInterfaces;

namespace Daldaren.Member
{
    /// <summary>
    /// A member face as a contact surface's face. The members make their contact surfaces from
    /// their facets; the contact surfaces (ServiceInterfaces.dll) sit below this assembly and do not
    /// know the member's face kinds.
    /// </summary>
    internal static class FaceTypeExtensions
    {
        internal static ContactFaceType ToContactFaceType(this FaceType face)
        {
            switch (face)
            {
                case FaceType.EndStart:
                    return ContactFaceType.Start;
                case FaceType.EndEnd:
                    return ContactFaceType.End;
                case FaceType.Top:
                    return ContactFaceType.Top;
                case FaceType.Bottom:
                    return ContactFaceType.Bottom;
                case FaceType.Front:
                    return ContactFaceType.Front;
                case FaceType.Back:
                    return ContactFaceType.Back;
                case FaceType.CutStart:
                    return ContactFaceType.StartCut;
                case FaceType.CutEnd:
                    return ContactFaceType.EndCut;
                default:
                    return ContactFaceType.Side;
            }
        }
    }
}
