namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Design values of lumber and rectangular wood members.
    /// </summary>
    public interface ILumberProperties : IDesignValues
    {
        float E { get; }

        float Emin { get; }

        float Fb { get; }

        float Fc { get; }

        float Fcp { get; }

        float Ft { get; }

        float Ftp { get; }

        float Fv { get; }

        float Fvp { get; }

        float G { get; }

        int HangerWoodGroup { get; }

        int WoodGroup { get; }

        string WoodGroupName { get; }

        string HangerWoodGroupName { get; }

        bool IsGlulam { get; }

        bool IsVisuallyGraded { get; }

        int MaxPlies { get; }
    }
}
