using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Welvatro.Data
{
    /// <summary>
    /// One member of a connection: its shape, loads and the connections it is joined by.
    /// </summary>
    public class DetailData : NotifyPropertyChangedWelvatro
    {
        private bool _isActive;
        private Shape _shape;
        private double _shearForce;
        private double _moment;

        public EMemberType MemberType { get; set; }

        public bool IsActive
        {
            get { return _isActive; }
            set { Set(ref _isActive, value); }
        }

        public Shape Shape
        {
            get { return _shape; }
            set
            {
                Set(ref _shape, value);
                OnPropertyChanged("ShapeName");
                OnPropertyChanged("ShapeType");
            }
        }

        /// <summary>
        /// Picks the shape by name from those loaded for the current steel code.
        /// </summary>
        [IgnoreDataMember]
        public string ShapeName
        {
            get { return _shape?.Name; }
            set { Shape = CommonDataStatic.ShapesList.FirstOrDefault(s => s.Name == value); }
        }

        public EShapeType ShapeType
        {
            get { return _shape?.ShapeType ?? EShapeType.WideFlange; }
        }

        public string MaterialName { get; set; } = "A992";

        /// <summary>
        /// The member's force at the connection, in kips (kN in metric drawings).
        /// </summary>
        public double ShearForce
        {
            get { return _shearForce; }
            set { Set(ref _shearForce, value); }
        }

        public double Moment
        {
            get { return _moment; }
            set { Set(ref _moment, value); }
        }

        public EShearCarriedBy ShearConnection { get; set; } = EShearCarriedBy.ClipAngle;
        public EMomentCarriedBy MomentConnection { get; set; }
        public EBraceConnectionTypes GussetToColumnConnection { get; set; }
        public EConnectionStyle BraceToGussetWeldedOrBolted { get; set; }
        public Bolt BoltBrace { get; set; } = CommonDataStatic.Preferences.DefaultBolt.ShallowCopy();
        public Bolt BoltGusset { get; set; } = CommonDataStatic.Preferences.DefaultBolt.ShallowCopy();
        public WinConnect WinConnect { get; set; } = new WinConnect();

        /// <summary>
        /// One default member for each member type, since callers index the dictionary directly.
        /// </summary>
        public static Dictionary<EMemberType, DetailData> NewDetailDataDict()
        {
            return Enum.GetValues<EMemberType>().ToDictionary(m => m, m => new DetailData { MemberType = m });
        }
    }

    /// <summary>
    /// The web connections of a member.
    /// </summary>
    public class WinConnect
    {
        public WCShearClipAngle ShearClipAngle { get; set; } = new WCShearClipAngle();
    }

    /// <summary>
    /// A clip angle: on a beam it carries the shear to the support, on a gusset it joins the
    /// gusset to the column.
    /// </summary>
    public class WCShearClipAngle : NotifyPropertyChangedWelvatro
    {
        public EWebConnectionSize SizeType { get; set; } = EWebConnectionSize.DoubleAngle;
        /// <summary>
        /// Set when the user typed the gage; cleared to let it be computed again.
        /// </summary>
        public bool Gage_User { get; set; }
        public Bolt BoltOslOnSupport { get; set; } = CommonDataStatic.Preferences.DefaultBolt.ShallowCopy();
        public Bolt BoltWebOnBeam { get; set; } = CommonDataStatic.Preferences.DefaultBolt.ShallowCopy();
        public Bolt BoltOnColumn { get; set; } = CommonDataStatic.Preferences.DefaultBolt.ShallowCopy();
        public Bolt BoltOnGusset { get; set; } = CommonDataStatic.Preferences.DefaultBolt.ShallowCopy();
        public EConnectionStyle BeamSideConnection { get; set; }
        public EConnectionStyle SupportSideConnection { get; set; }
        public EBoltStagger BoltStagger { get; set; }
    }
}
