/*
 * Contract for one part of a load: a type code, active flag, duration, a start value and an
 * optional end value.
 */
namespace QualaRio.Interfaces
{
    public interface ILoadComponent
    {
        int loadComponentTypeEnum { get; set; }
        bool isActiveLoad { get; set; }

        double Duration();

        double StartValue();

        void SetStartValue(double value);

        double EndValue();

        void SetEndValue(double value);

        bool hasEndValue { get; set; }

        string DefaultKey { get; }

    }
}
