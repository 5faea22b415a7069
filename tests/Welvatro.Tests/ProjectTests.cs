/*
 * Checks the project view of CommonData: how the filter lists narrow ProjectConnectionList, along
 * with the count text, no-good total and filter texts that follow it. It also checks when
 * ProjectFileStructure enables the update and which changes it raises, and what
 * ProjectBatchEdit.ApplyEdits does to the selected connections. Project builds four connections
 * whose steel code, shear type, configuration and no-good count are chosen so that each filter
 * picks a different subset. Values within one header combine as any-of, headers combine as all-of,
 * and a header with every value checked does not limit the list.
 */
using System.Collections.Generic;
using System.Linq;
using Welvatro.Data;
using Welvatro.UI.DataAccess;
using Xunit;

namespace Welvatro.Tests
{
    public class ProjectTests
    {
        /// <summary>
        /// B1 and B3 are AISC360, while B2 and V1 are CSA_S16. B1 and B2 use clip angles and B3
        /// uses none. Only V1 is a vertical brace, with a claw-angle gusset. The no-goods are 1, 2,
        /// 0 and 4, so all four total 7.
        /// </summary>
        private static CommonData Project()
        {
            ProjectConnection clipAisc = TestData.BeamConnection("B1", ESteelCode.AISC360, EShearCarriedBy.ClipAngle);
            ProjectConnection clipCsa = TestData.BeamConnection("B2", ESteelCode.CSA_S16, EShearCarriedBy.ClipAngle);
            ProjectConnection noneAisc = TestData.BeamConnection("B3", ESteelCode.AISC360, EShearCarriedBy.None);
            ProjectConnection brace = new ProjectConnection { Name = "V1", ConnectionType = EJointConfiguration.VerticalBrace, SteelCode = ESteelCode.CSA_S16 };
            brace.DetailDataDict[EMemberType.Gusset1].IsActive = true;
            brace.DetailDataDict[EMemberType.Gusset1].GussetToColumnConnection = EBraceConnectionTypes.ClawAngle;
            clipAisc.NumberOfNoGoods = 1;
            clipCsa.NumberOfNoGoods = 2;
            brace.NumberOfNoGoods = 4;
            return TestData.DataWith(clipAisc, clipCsa, noneAisc, brace);
        }

        /// <summary>
        /// Gives the names of the connections left after filtering, in list order.
        /// </summary>
        private static string[] Names(CommonData data)
        {
            return data.ProjectConnectionList.Select(c => c.Name).ToArray();
        }

        [Fact]
        public void WithoutFiltersEveryConnectionIsShown()
        {
            CommonData data = Project();

            Assert.Equal(new[] { "B1", "B2", "B3", "V1" }, Names(data));
            Assert.Equal("4 of 4 connections shown", data.ProjectTotalConnectionsText);
            // 1 + 2 + 0 + 4 = 7, since B3 keeps the default of 0.
            Assert.Equal(7, data.ProjectNumberOfNoGoodsTotal);
            Assert.Equal("None", data.ProjectSelectedFiltersText);
            Assert.Equal("Filters: None", data.ProjectSelectedFiltersTextComplete);
        }

        [Fact]
        public void ValuesOfOneHeaderShowTheConnectionsWithAnyOfThem()
        {
            CommonData data = Project();
            // ColumnSplice matches nothing and VerticalBrace matches V1; matching either value is
            // enough.
            data.FilterConfigurations.Add(EJointConfiguration.ColumnSplice);
            data.FilterConfigurations.Add(EJointConfiguration.VerticalBrace);

            Assert.Equal(new[] { "V1" }, Names(data));

            data.FilterConfigurations.Clear();
            data.FilterShear.Add(EShearCarriedBy.ClipAngle);
            Assert.Equal(new[] { "B1", "B2" }, Names(data));
            // B1 and B2 carry 1 and 2 no-goods, which total 3.
            Assert.Equal(3, data.ProjectNumberOfNoGoodsTotal);
            Assert.Equal("2 of 4 connections shown", data.ProjectTotalConnectionsText);
            // The short text names only the headers; the complete text adds the checked values in
            // readable form.
            Assert.Equal("Shear", data.ProjectSelectedFiltersText);
            Assert.Equal("Filters: Shear: Clip Angle", data.ProjectSelectedFiltersTextComplete);
        }

        [Fact]
        public void ValuesOfTwoHeadersShowTheConnectionsThatPassBoth()
        {
            CommonData data = Project();
            data.FilterSteelCode.Add(ESteelCode.CSA_S16);
            data.FilterGussetToColumn.Add(EBraceConnectionTypes.ClawAngle);

            Assert.Equal(new[] { "V1" }, Names(data));
            // Gusset To Column comes before Steel Code, although the Steel Code filter was added
            // first.
            Assert.Equal("Gusset To Column, Steel Code", data.ProjectSelectedFiltersText);
            Assert.Equal("Filters: Gusset To Column: Claw Angle; Steel Code: CSA S16", data.ProjectSelectedFiltersTextComplete);

            data.FilterGussetToColumn.Clear();
            data.FilterCalcMode.Add(ECalcMode.LRFD);
            // No connection here is LRFD, so adding that header on top of Steel Code leaves none.
            Assert.Empty(Names(data));
        }

        [Fact]
        public void HeadersWithEveryValueCheckedDoNotLimitTheList()
        {
            CommonData data = Project();
            // Every header gets all of its enum values, so each connection passes whatever its own
            // values are.
            data.FilterConfigurations.AddRange(System.Enum.GetValues<EJointConfiguration>());
            data.FilterShear.AddRange(System.Enum.GetValues<EShearCarriedBy>());
            data.FilterMoment.AddRange(System.Enum.GetValues<EMomentCarriedBy>());
            data.FilterGussetToColumn.AddRange(System.Enum.GetValues<EBraceConnectionTypes>());
            data.FilterBraceToGusset.AddRange(System.Enum.GetValues<EConnectionStyle>());
            data.FilterSteelCode.AddRange(System.Enum.GetValues<ESteelCode>());
            data.FilterCalcMode.AddRange(System.Enum.GetValues<ECalcMode>());

            Assert.Equal(new[] { "B1", "B2", "B3", "V1" }, Names(data));
        }

        [Fact]
        public void SelectedOrDirtyConnectionsEnableTheUpdateAndSaySo()
        {
            ProjectFileStructure project = Project().ProjectFileStructure;
            // B4 is added after Project returns, and it is the only connection marked dirty below.
            ProjectConnection added = TestData.BeamConnection("B4", ESteelCode.AISC360, EShearCarriedBy.ClipAngle);
            project.ConnectionList.Add(added);
            List<string> raised = new List<string>();
            project.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);
            Assert.False(project.IsUpdateButtonEnabled);

            // A selection enables the update and raises IsUpdateButtonEnabled, but it does not
            // count as a connection requiring an update.
            project.ConnectionList[0].IsSelected = true;
            Assert.True(project.IsUpdateButtonEnabled);
            Assert.Contains("IsUpdateButtonEnabled", raised);
            Assert.Equal(0, project.ConnectionsRequiringUpdate);

            project.ConnectionList[0].IsSelected = false;
            raised.Clear();
            // A connection added to ConnectionList after construction still feeds the project's
            // count and notifications when it turns dirty.
            added.IsDirty = true;
            Assert.True(project.IsUpdateButtonEnabled);
            Assert.Equal(1, project.ConnectionsRequiringUpdate);
            Assert.Contains("ConnectionsRequiringUpdate", raised);
        }

        [Fact]
        public void BatchEditsGiveTheSelectedConnectionsTheBoltSizeAndWeld()
        {
            CommonData data = Project();
            ProjectConnection edited = data.ProjectFileStructure.ConnectionList[0];
            ProjectConnection other = data.ProjectFileStructure.ConnectionList[1];
            edited.IsSelected = true;
            // The bolt size 0.875 and weld E60XX differ from the defaults 0.75 and E70XX, which
            // the unselected connection keeps.
            data.ProjectFileStructure.BatchBoltSize = 0.875;
            data.ProjectFileStructure.BatchWeldName = "E60XX";

            // A false result means no edit was skipped.
            bool skipped = new ProjectBatchEdit().ApplyEdits(data);

            Assert.False(skipped);
            Assert.True(edited.IsDirty);
            // Both bolt groups of the beam's clip angle take the new size.
            WCShearClipAngle clipAngle = edited.DetailDataDict[EMemberType.Beam].WinConnect.ShearClipAngle;
            Assert.Equal(0.875, clipAngle.BoltOslOnSupport.BoltSize);
            Assert.Equal(0.875, clipAngle.BoltWebOnBeam.BoltSize);
            Assert.Equal("E60XX", edited.ConnectionPreferences.WeldName);
            Assert.False(other.IsDirty);
            Assert.Equal(0.75, other.DetailDataDict[EMemberType.Beam].WinConnect.ShearClipAngle.BoltWebOnBeam.BoltSize);
            Assert.Equal("E70XX", other.ConnectionPreferences.WeldName);
        }

        [Fact]
        public void BatchEditsThatCannotApplyAreReported()
        {
            CommonData data = Project();
            ProjectConnection welded = data.ProjectFileStructure.ConnectionList[0];
            WCShearClipAngle clipAngle = welded.DetailDataDict[EMemberType.Beam].WinConnect.ShearClipAngle;
            // With both sides welded, the clip angle has no bolts to resize, so the bolt edit
            // cannot apply and ApplyEdits returns true. The weld still changes.
            clipAngle.BeamSideConnection = EConnectionStyle.Welded;
            clipAngle.SupportSideConnection = EConnectionStyle.Welded;
            welded.IsSelected = true;
            data.ProjectFileStructure.BatchBoltSize = 0.75;
            data.ProjectFileStructure.BatchWeldName = "E60XX";

            Assert.True(new ProjectBatchEdit().ApplyEdits(data));
            Assert.Equal("E60XX", welded.ConnectionPreferences.WeldName);

            ProjectConnection bolted = data.ProjectFileStructure.ConnectionList[1];
            welded.IsSelected = false;
            bolted.IsSelected = true;
            // A weld name that is not installed cannot apply: the result is true, the weld stays
            // E70XX and the connection is not marked dirty.
            data.ProjectFileStructure.BatchWeldName = "E99 not installed";

            Assert.True(new ProjectBatchEdit().ApplyEdits(data));
            Assert.Equal("E70XX", bolted.ConnectionPreferences.WeldName);
            Assert.False(bolted.IsDirty);
        }
    }
}
