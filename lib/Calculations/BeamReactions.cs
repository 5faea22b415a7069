using System.Collections.Generic;
using Welvatro.Data;

namespace Welvatro.Calculations
{
    /// <summary>
    /// The end reactions of a beam under a uniform load (lb/ft) over its span (ft, or mm in metric
    /// drawings, as the span's caption reads), in kips, for each way its ends are supported. The
    /// left end is the fixed one where only one is.
    /// </summary>
    public class BeamReactions : NotifyPropertyChangedWelvatro
    {
        private readonly bool _metric;
        private double _uniformLoad = 1000;
        private double _span = 20;
        private string _selectedReaction = BeamReactionTypes.SIMPLY_SUPPORTED;

        public BeamReactions(EUnit units)
        {
            _metric = units == EUnit.Metric;
        }

        public BeamReactionTypes ReactionTypes { get; } = new BeamReactionTypes();

        public double UniformLoad
        {
            get { return _uniformLoad; }
            set { _uniformLoad = value; OnPropertyChanged(null); }
        }

        public double Span
        {
            get { return _span; }
            set { _span = value; OnPropertyChanged(null); }
        }

        public string SelectedReaction
        {
            get { return _selectedReaction; }
            set { _selectedReaction = value; OnPropertyChanged(null); }
        }

        public string FHOut
        {
            get { return "FH (kips)"; }
        }

        public string FVOut
        {
            get { return "FV (kips)"; }
        }

        /// <summary>
        /// A vertical load gives no horizontal reaction at either end.
        /// </summary>
        public string ReactionFHOut
        {
            get { return "0.00 + 0.00"; }
        }

        /// <summary>
        /// Right + left, as the output label reads.
        /// </summary>
        public string ReactionFVOut
        {
            get
            {
                double total = UniformLoad * (_metric ? Span / 304.8 : Span) / 1000;
                double left;
                switch (SelectedReaction)
                {
                    case BeamReactionTypes.FIXED_PINNED:
                        left = total * 5 / 8;
                        break;
                    case BeamReactionTypes.CANTILEVER:
                        left = total;
                        break;
                    default:
                        left = total / 2;
                        break;
                }
                return (total - left).ToString("0.00") + " + " + left.ToString("0.00");
            }
        }
    }

    public class BeamReactionTypes
    {
        public const string SIMPLY_SUPPORTED = "Simply Supported";
        public const string FIXED_FIXED = "Fixed - Fixed";
        public const string FIXED_PINNED = "Fixed - Pinned";
        public const string CANTILEVER = "Cantilever";

        public List<string> Iteration { get; } = new List<string> { SIMPLY_SUPPORTED, FIXED_FIXED, FIXED_PINNED, CANTILEVER };
    }
}
