namespace Welvatro.Data
{
    /// <summary>
    /// The members of a connection; every member dictionary holds one entry for each value.
    /// </summary>
    public enum EMemberType
    {
        Beam,
        Column,
        SecondaryBeam,
        SecondaryColumn,
        Bracing,
        Girder,
        AllMembers,
        SingleCleat,
        Gusset1,
        Gusset2,
        Brace1,
        Brace2
    }

    /// <summary>
    /// The joint configuration decides which members take part in the connection.
    /// </summary>
    public enum EJointConfiguration
    {
        BeamToColumn,
        BeamToGirder,
        ColumnSplice,
        VerticalBrace
    }

    public enum EShearCarriedBy
    {
        None,
        ClipAngle
    }

    public enum EMomentCarriedBy
    {
        None,
        DirectlyWelded
    }

    /// <summary>
    /// How a gusset is joined to the column.
    /// </summary>
    public enum EBraceConnectionTypes
    {
        ClipAngle,
        ClawAngle
    }

    public enum EConnectionStyle
    {
        Bolted,
        Welded
    }

    /// <summary>
    /// The splice kind picks the column splice panel.
    /// </summary>
    public enum EColumnSplice
    {
        DirectlyWelded,
        Butt
    }

    public enum ESteelCode
    {
        AISC360,
        CSA_S16
    }

    public enum ECalcMode
    {
        ASD,
        LRFD
    }

    public enum EUnit
    {
        Inch,
        Metric
    }

    public enum EShapeType
    {
        WideFlange,
        WT_Cut,
        Angle,
        Channel,
        WT,
        CT,
        WTShear,
        HSSRound
    }

    public enum EWebConnectionSize
    {
        SingleAngle,
        DoubleAngle
    }

    public enum EBoltStagger
    {
        None
    }

    /// <summary>
    /// In rising order of tier; the LicenseMinimum flags compare against this order.
    /// </summary>
    public enum ELicenseType
    {
        License_None,
        License_Demo,
        License_Basic,
        License_Professional,
        License_Enterprise,
        License_EnterpriseInternal
    }

    public enum EOpenTab
    {
        SimpleFramer,
        SteelBeamMesher
    }

    public enum EDetailedReportType
    {
        Off,
        Brief,
        Full
    }

    public enum EProjectTreeViewFilters
    {
        Type,
        Shear,
        Moment,
        GussetToColumn,
        GussetToStartingBrace,
        SteelCode,
        CalcMode
    }

    public enum EProjectFilterLevel
    {
        MainFilter,
        FilterHeader,
        FilterSubItem
    }
}
