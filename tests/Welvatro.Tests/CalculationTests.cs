/*
 * Checks the beam reactions, the base-plate outputs, unit switching and the clearing of user
 * flags. Each check drives the data objects directly and compares their results with hand-worked
 * numbers.
 */
using Welvatro.Calculations;
using Welvatro.Data;
using Welvatro.UI.DataAccess;
using Xunit;

namespace Welvatro.Tests
{
    public class CalculationTests
    {
        /// <summary>
        /// With a span of 20, a simple support splits the load in half, 10.00 + 10.00. Fixed-pinned
        /// gives 3/8 and 5/8 of 20, which is 7.50 + 12.50, and a cantilever puts all 20.00 on one
        /// side. The metric span of 6096 is 20 × 304.8 and gives the same reactions.
        /// </summary>
        [Theory]
        [InlineData(EUnit.Inch, 20, BeamReactionTypes.SIMPLY_SUPPORTED, "10.00 + 10.00")]
        [InlineData(EUnit.Inch, 20, BeamReactionTypes.FIXED_PINNED, "7.50 + 12.50")]
        [InlineData(EUnit.Inch, 20, BeamReactionTypes.CANTILEVER, "0.00 + 20.00")]
        [InlineData(EUnit.Metric, 6096, BeamReactionTypes.SIMPLY_SUPPORTED, "10.00 + 10.00")]
        public void BeamReactionsShareTheUniformLoadByTheirSupports(EUnit units, double span, string reactionType, string rightPlusLeft)
        {
            BeamReactions beam = new BeamReactions(units) { UniformLoad = 1000, Span = span, SelectedReaction = reactionType };

            Assert.Equal(rightPlusLeft, beam.ReactionFVOut);
            Assert.Equal("0.00 + 0.00", beam.ReactionFHOut);
        }

        [Fact]
        public void BasePlateOutputsFollowItsInputs()
        {
            BasePlateCalculation plate = new BasePlateCalculation(EUnit.Inch) { a = 13.2, b = 17.9, c = 0.85, tpMin = 1 };

            // The inputs 13.2 and 17.9 are expected to come out as 13.5 and 18.
            Assert.Equal(13.5, plate.AOut);
            Assert.Equal(18, plate.BOut);
            // fpo is 4 × 0.85 = 3.4, IOut is BOut / AOut, and LOut is 13.5 × 18 = 243.
            Assert.Equal(3.4, plate.fpo, 6);
            Assert.Equal(18 / 13.5, plate.IOut, 6);
            Assert.Equal(0.75, plate.JOut, 6);
            Assert.Equal(243, plate.LOut);
            Assert.Equal(0.253, plate.KOut, 3);
            Assert.Equal(2.0616, plate.tpOut, 4);
            // A tpMin of 1 is below tpOut, so TpMin takes tpOut. A tpMin of 2.5 is above it, so
            // TpMin takes the 2.5.
            Assert.Equal(plate.tpOut, plate.TpMin);

            plate.tpMin = 2.5;
            Assert.Equal(2.5, plate.TpMin);
        }

        [Fact]
        public void UnitSwitchConvertsTheDrawingOnceWhileSettingTheUnitsConvertsNothing()
        {
            CommonData data = new CommonData(false);
            DetailData beam = data.DetailDataDict[EMemberType.Beam];
            beam.ShearForce = 50;
            beam.Moment = 10;

            // Setting Units on its own converts no member values. The preference default bolt and
            // the batch bolt size do read 20 straight away.
            data.Units = EUnit.Metric;
            Assert.Equal(0.75, beam.WinConnect.ShearClipAngle.BoltWebOnBeam.BoltSize);
            Assert.Equal(50, beam.ShearForce);
            Assert.Equal(20, data.Preferences.DefaultBolt.BoltSize);
            Assert.Equal(20, data.ProjectFileStructure.BatchBoltSize);

            // The drawing's connection shares its members and splice, which are converted once.
            CommonMethods.ConvertToUnits(data);
            Assert.Equal(20, beam.WinConnect.ShearClipAngle.BoltWebOnBeam.BoltSize);
            Assert.Equal(20, data.ColumnSplice.Bolt.BoltSize);
            // 50 becomes 222.4 (50 × 4.448), and 10 becomes 13.56 (10 × 1.356).
            Assert.Equal(222.4, beam.ShearForce, 6);
            Assert.Equal(13.56, beam.Moment, 6);

            data.Units = EUnit.Inch;
            CommonMethods.ConvertToUnits(data);
            // Converting back returns the original inch values.
            Assert.Equal(0.75, beam.WinConnect.ShearClipAngle.BoltWebOnBeam.BoltSize);
            Assert.Equal(50, beam.ShearForce, 6);
            Assert.Equal(10, beam.Moment, 6);
        }

        [Fact]
        public void BatchCopiesAndNewDrawingsTakeTheSessionsUnits()
        {
            CommonData session = new CommonData(true);
            session.Units = EUnit.Metric;
            try
            {
                CommonData copy = new CommonData(false);

                // The copy takes Metric and bolt size 20 from the session created with true.
                Assert.Equal(EUnit.Metric, copy.Units);
                Assert.Equal(20, copy.DetailDataDict[EMemberType.Beam].WinConnect.ShearClipAngle.BoltWebOnBeam.BoltSize);
                Assert.Equal(20, copy.ProjectFileStructure.BatchBoltSize);
            }
            finally
            {
                // Inch is put back so that later tests start from inch units.
                session.Units = EUnit.Inch;
            }
        }

        [Fact]
        public void ClearingUserValuesClearsEveryFlagOfEveryMember()
        {
            CommonData data = new CommonData(false);
            WCShearClipAngle clipAngle = data.DetailDataDict[EMemberType.Gusset2].WinConnect.ShearClipAngle;
            clipAngle.Gage_User = true;
            clipAngle.BoltOnGusset.EdgeDistTransvDir_User = true;
            data.DetailDataDict[EMemberType.Brace1].BoltBrace.EdgeDistTransvDir_User = true;
            data.ColumnSplice.Bolt.EdgeDistTransvDir_User = true;

            // With false, false, every user flag on every member and on the splice is cleared.
            new UserValues().UpdateUserValues(data, false, false);

            Assert.False(clipAngle.Gage_User);
            Assert.False(clipAngle.BoltOnGusset.EdgeDistTransvDir_User);
            Assert.False(data.DetailDataDict[EMemberType.Brace1].BoltBrace.EdgeDistTransvDir_User);
            Assert.False(data.ColumnSplice.Bolt.EdgeDistTransvDir_User);
        }

        [Fact]
        public void ClearingTheSelectedMembersBoltValuesLeavesTheRest()
        {
            CommonData data = new CommonData(false);
            data.MemberType = EMemberType.Beam;
            WCShearClipAngle clipAngle = data.SelectedMember.WinConnect.ShearClipAngle;
            clipAngle.Gage_User = true;
            clipAngle.BoltWebOnBeam.EdgeDistTransvDir_User = true;
            data.DetailDataDict[EMemberType.Column].BoltGusset.EdgeDistTransvDir_User = true;
            data.ColumnSplice.Bolt.EdgeDistTransvDir_User = true;

            // With true, true, only the selected member's bolt flags are cleared. Its gage flag,
            // the other members' flags and the splice flags all stay set.
            new UserValues().UpdateUserValues(data, true, true);

            Assert.False(clipAngle.BoltWebOnBeam.EdgeDistTransvDir_User);
            Assert.True(clipAngle.Gage_User);
            Assert.True(data.DetailDataDict[EMemberType.Column].BoltGusset.EdgeDistTransvDir_User);
            Assert.True(data.ColumnSplice.Bolt.EdgeDistTransvDir_User);
        }
    }
}
