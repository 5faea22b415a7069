using Welvatro.Data;

namespace Welvatro.Forms
{
    /// <summary>
    /// The unit captions of the calculation fields, for the drawing's units.
    /// </summary>
    public class UnitConversion
    {
        public UnitConversion(EUnit units)
        {
            bool metric = units == EUnit.Metric;
            Length = metric ? "mm" : "in.";
            Stress = metric ? "MPa" : "ksi";
            Area = metric ? "mm²" : "in²";
            Thickness = metric ? "mm" : "in.";
        }

        public string Length { get; }
        public string Stress { get; }
        public string Area { get; }
        public string Thickness { get; }
    }
}
