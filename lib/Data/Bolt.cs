namespace Welvatro.Data
{
    /// <summary>
    /// A bolt group: the size (inches, or millimetres in metric drawings) and the number of bolts
    /// that the calculation takes for the group's shear capacity.
    /// </summary>
    public class Bolt
    {
        public double BoltSize { get; set; } = 0.75;
        public int NumberOfBolts { get; set; } = 3;
        /// <summary>
        /// Set when the user typed the transverse edge distance; cleared to let it be computed again.
        /// </summary>
        public bool EdgeDistTransvDir_User { get; set; }

        public Bolt ShallowCopy()
        {
            return (Bolt)MemberwiseClone();
        }
    }

    public class ColumnSplice
    {
        public EColumnSplice SpliceType { get; set; }
        public Bolt Bolt { get; set; } = CommonDataStatic.Preferences.DefaultBolt.ShallowCopy();
    }

    public class ColumnStiffener
    {
        public double Thickness { get; set; }
    }

    /// <summary>
    /// A steel grade. Those that are not built in were added by a user on some installation, and
    /// travel with the drawings that use them.
    /// </summary>
    public class Material
    {
        public string Name { get; set; }
        public double Fy { get; set; }
        public double Fu { get; set; }
        public bool IsUserDefined { get; set; }
    }

    /// <summary>
    /// A weld electrode; Fexx is its tensile strength.
    /// </summary>
    public class Weld
    {
        public string Name { get; set; }
        public double Fexx { get; set; }
        public bool IsUserDefined { get; set; }
    }

    /// <summary>
    /// One section of the shapes data file. Dimensions are in inches.
    /// </summary>
    public class Shape
    {
        public string Name { get; set; }
        public EShapeType ShapeType { get; set; }
        public double Depth { get; set; }
    }
}
