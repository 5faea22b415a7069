/*
 * Checks that CommonData's joint configuration decides its member list and keeps the selected
 * member inside it, and that loading the shipped CSA_S16 shapes fills the static shape lists that
 * give a member its shape type.
 */
using System.Linq;
using Welvatro.Data;
using Welvatro.UI.DataAccess;
using Xunit;

namespace Welvatro.Tests
{
    public class EditorTests
    {
        [Fact]
        public void JointConfigurationDecidesTheMembersAndKeepsTheSelectedOneAmongThem()
        {
            CommonData data = new CommonData(false);
            data.MemberType = EMemberType.Beam;

            // Setting BeamToColumnType alone leaves the selected member as it was.
            data.BeamToColumnType = EJointConfiguration.VerticalBrace;
            Assert.Equal(EMemberType.Beam, data.MemberType);

            // ColumnSplice limits MemberList to Column and SecondaryColumn; Beam is not among
            // them, so the selection moves to Column.
            data.JointConfig = EJointConfiguration.ColumnSplice;
            Assert.Equal(new[] { EMemberType.Column, EMemberType.SecondaryColumn }, data.MemberList.Keys.Cast<EMemberType>());
            Assert.Equal(EMemberType.Column, data.MemberType);
            Assert.Same(data.DetailDataDict[EMemberType.Column], data.SelectedMember);
        }

        [Fact]
        public void ShapesOfTheSteelCodeComeFromTheShippedFileAndGiveTheMemberItsShapeType()
        {
            new LoadDataFromXML().LoadShapes(ESteelCode.CSA_S16);
            ConvertShapeUnits.ReloadAngleShapeLists(true);
            // Only the name is set, so ShapeType must come from the loaded angle shapes.
            DetailData brace = new DetailData { ShapeName = "L102X102X9.5" };

            Assert.Contains(CommonDataStatic.ShapesList, s => s.Name == "W410X39" && s.ShapeType == EShapeType.WideFlange);
            Assert.DoesNotContain(CommonDataStatic.ShapesList, s => s.Name == "W16X26");
            Assert.True(CommonDataStatic.AngleShapesList.Count > 0);
            Assert.All(CommonDataStatic.AngleShapesList, s => Assert.Equal(EShapeType.Angle, s.ShapeType));
            Assert.Equal(EShapeType.Angle, brace.ShapeType);
        }
    }
}
