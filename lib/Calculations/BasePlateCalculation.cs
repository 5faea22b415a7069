using System;
using Welvatro.Data;

namespace Welvatro.Calculations
{
    /// <summary>
    /// A base plate on concrete. The plate is rounded up to whole half inches (10 mm), bears c
    /// times f'c on the concrete, and is taken as a cantilever of a quarter of its longer side
    /// under that bearing, which gives its required thickness. f'c is 4 ksi (27.6 MPa) and the
    /// plate's Fy 36 ksi (248 MPa). The outputs are worked out whenever an input changes; they
    /// have setters only because the view binds them two way.
    /// </summary>
    public class BasePlateCalculation : NotifyPropertyChangedWelvatro
    {
        private readonly bool _metric;
        private double _a;
        private double _b;
        private double _c = 0.85;
        private double _tpMin;

        public BasePlateCalculation(EUnit units)
        {
            _metric = units == EUnit.Metric;
            Calculate();
        }

        #region Inputs
        public double a
        {
            get { return _a; }
            set { _a = value; Calculate(); }
        }

        public double b
        {
            get { return _b; }
            set { _b = value; Calculate(); }
        }

        public double c
        {
            get { return _c; }
            set { _c = value; Calculate(); }
        }

        public double tpMin
        {
            get { return _tpMin; }
            set { _tpMin = value; Calculate(); }
        }
        #endregion

        #region Outputs
        public double AOut { get; set; }
        public double BOut { get; set; }
        public double fpo { get; set; }
        public double IOut { get; set; }
        public double JOut { get; set; }
        public double KOut { get; set; }
        public double LOut { get; set; }
        public double TpMin { get; set; }
        public double tpOut { get; set; }
        #endregion

        private void Calculate()
        {
            double step = _metric ? 10 : 0.5;
            double fc = _metric ? 27.6 : 4.0;
            AOut = Math.Ceiling(a / step) * step;
            BOut = Math.Ceiling(b / step) * step;
            double longer = Math.Max(AOut, BOut);
            double shorter = Math.Min(AOut, BOut);
            fpo = c * fc;
            IOut = shorter > 0 ? longer / shorter : 0;
            JOut = longer > 0 ? shorter / longer : 0;
            // 4 sqrt(f'c) with f'c in psi, or 0.33 sqrt(f'c) in MPa.
            KOut = _metric ? 0.33 * Math.Sqrt(fc) : 4 * Math.Sqrt(fc * 1000) / 1000;
            LOut = AOut * BOut;
            tpOut = longer / 4 * Math.Sqrt(2 * fpo / (0.9 * (_metric ? 248 : 36)));
            TpMin = Math.Max(tpMin, tpOut);
            OnPropertyChanged(null);
        }
    }
}
