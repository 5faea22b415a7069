using System;
using System.Collections.Generic;
using System.Linq;
using Welvatro.Data;

namespace Welvatro.UI.DataAccess
{
    /// <summary>
    /// Rules about members and bolts that the editor, the calculation and the batch edits share.
    /// </summary>
    public static class CommonMethods
    {
        /// <summary>
        /// The members whose shear goes to the support through their web connection.
        /// </summary>
        public static readonly EMemberType[] BeamMembers = { EMemberType.Beam, EMemberType.SecondaryBeam, EMemberType.SingleCleat };
        public static readonly EMemberType[] BraceMembers = { EMemberType.Bracing, EMemberType.Brace1, EMemberType.Brace2 };
        public static readonly EMemberType[] GussetMembers = { EMemberType.Gusset1, EMemberType.Gusset2 };

        public static bool IsAnyMemberActive(CommonData data)
        {
            return data.DetailDataDict.Values.Any(d => d.IsActive);
        }

        public static bool IsAnyBraceActive(CommonData data)
        {
            return BraceMembers.Any(m => data.DetailDataDict[m].IsActive);
        }

        /// <summary>
        /// The members that take part in a joint configuration, the supporting member first.
        /// </summary>
        public static EMemberType[] MembersOf(EJointConfiguration jointConfig)
        {
            switch (jointConfig)
            {
                case EJointConfiguration.BeamToGirder:
                    return new[] { EMemberType.Girder, EMemberType.Beam, EMemberType.SingleCleat };
                case EJointConfiguration.ColumnSplice:
                    return new[] { EMemberType.Column, EMemberType.SecondaryColumn };
                case EJointConfiguration.VerticalBrace:
                    return new[] { EMemberType.Column, EMemberType.Beam, EMemberType.Gusset1, EMemberType.Gusset2, EMemberType.Brace1, EMemberType.Brace2 };
                default:
                    return new[] { EMemberType.Column, EMemberType.Beam, EMemberType.SecondaryBeam };
            }
        }

        /// <summary>
        /// The bolt groups that the active members of a connection are joined by, as their
        /// connection choices ask for them; welded sides have none.
        /// </summary>
        public static List<(DetailData Member, string Description, Bolt Bolt)> BoltsInUse(Dictionary<EMemberType, DetailData> detailDataDict, EJointConfiguration jointConfig, ColumnSplice columnSplice)
        {
            List<(DetailData, string, Bolt)> bolts = new List<(DetailData, string, Bolt)>();
            foreach (DetailData member in MembersOf(jointConfig).Select(m => detailDataDict[m]).Where(d => d.IsActive))
            {
                WCShearClipAngle clipAngle = member.WinConnect.ShearClipAngle;
                if (BeamMembers.Contains(member.MemberType) && member.ShearConnection == EShearCarriedBy.ClipAngle)
                {
                    if (clipAngle.SupportSideConnection == EConnectionStyle.Bolted)
                        bolts.Add((member, "clip angle bolts on support", clipAngle.BoltOslOnSupport));
                    if (clipAngle.BeamSideConnection == EConnectionStyle.Bolted)
                        bolts.Add((member, "clip angle bolts on beam web", clipAngle.BoltWebOnBeam));
                }
                else if (BraceMembers.Contains(member.MemberType) && member.BraceToGussetWeldedOrBolted == EConnectionStyle.Bolted)
                {
                    bolts.Add((member, "brace to gusset bolts", member.BoltBrace));
                }
                else if (GussetMembers.Contains(member.MemberType) && member.GussetToColumnConnection == EBraceConnectionTypes.ClipAngle)
                {
                    bolts.Add((member, "clip angle bolts on column", clipAngle.BoltOnColumn));
                    bolts.Add((member, "clip angle bolts on gusset", clipAngle.BoltOnGusset));
                }
                else if (GussetMembers.Contains(member.MemberType))
                {
                    bolts.Add((member, "claw angle bolts", member.BoltGusset));
                }
                else if (member.MemberType == EMemberType.Column && jointConfig == EJointConfiguration.ColumnSplice)
                {
                    bolts.Add((member, "column splice bolts", columnSplice.Bolt));
                }
            }
            return bolts;
        }

        /// <summary>
        /// The standard bolt sizes: inches, or millimetres in metric drawings.
        /// </summary>
        public static double[] BoltSizes(EUnit units)
        {
            return units == EUnit.Metric ? new[] { 16.0, 20, 22, 24, 27, 30 } : new[] { 0.625, 0.75, 0.875, 1.0, 1.125, 1.25 };
        }

        /// <summary>
        /// The standard size of the given units nearest to a bolt size of the other units: 0.75 in.
        /// gives 20 mm, and 20 mm gives 0.75 in.
        /// </summary>
        public static double NearestBoltSize(double boltSize, EUnit units)
        {
            double converted = units == EUnit.Metric ? boltSize * 25.4 : boltSize / 25.4;
            return BoltSizes(units).OrderBy(s => Math.Abs(s - converted)).First();
        }

        /// <summary>
        /// Converts the drawing and the project's connections into the units just switched to: each
        /// bolt to the nearest standard size, each shear force (1 kip = 4.448 kN) and moment
        /// (1 kip-ft = 1.356 kN-m). The editor's members and bolts are those of a connection, so
        /// each is taken once.
        /// </summary>
        public static void ConvertToUnits(CommonData data)
        {
            double force = data.Units == EUnit.Metric ? 4.448 : 1 / 4.448;
            double moment = data.Units == EUnit.Metric ? 1.356 : 1 / 1.356;
            List<DetailData> members = data.DetailDataDict.Values.Concat(data.ProjectFileStructure.ConnectionList.SelectMany(c => c.DetailDataDict.Values)).Distinct().ToList();
            IEnumerable<Bolt> bolts = members.SelectMany(m => new[] { m.BoltBrace, m.BoltGusset, m.WinConnect.ShearClipAngle.BoltOslOnSupport,
                    m.WinConnect.ShearClipAngle.BoltWebOnBeam, m.WinConnect.ShearClipAngle.BoltOnColumn, m.WinConnect.ShearClipAngle.BoltOnGusset })
                .Concat(data.ProjectFileStructure.ConnectionList.Select(c => c.ColumnSplice.Bolt)).Append(data.ColumnSplice.Bolt).Distinct();
            foreach (Bolt bolt in bolts)
            {
                bolt.BoltSize = NearestBoltSize(bolt.BoltSize, data.Units);
            }
            foreach (DetailData member in members)
            {
                member.ShearForce *= force;
                member.Moment *= moment;
            }
        }
    }
}
