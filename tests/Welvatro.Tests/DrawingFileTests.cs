/*
 * Checks that a drawing saved by SaveData and read back by LoadData keeps its settings and member
 * values, and that a project file survives CompressAndSaveFile and DecompressAndLoadFile. Drawing
 * builds one vertical-brace drawing that several tests save, and each test writes into its own
 * folder from TestData.NewFolder. The tests also require byte-equal output from repeated saves and
 * from a save after a load, and that a load with the third argument true fills only the returned
 * structure. They check that missing or foreign files give null, and how unknown user materials
 * and welds join the shared static lists and raise their save flag.
 */
using System.IO;
using System.Linq;
using Welvatro.Data;
using Welvatro.UI.DataAccess;
using Xunit;

namespace Welvatro.Tests
{
    public class DrawingFileTests
    {
        /// <summary>
        /// Returns a new CommonData on each call: a metric CSA_S16 LRFD vertical-brace drawing with
        /// one active, welded Brace1 and a Gusset1 bolt count. JointConfig and Units differ from a
        /// new CommonData's defaults, which are BeamToColumn and Inch, so finding them after a load
        /// shows they came from the file.
        /// </summary>
        private static CommonData Drawing()
        {
            CommonData data = new CommonData(false);
            data.JointConfig = EJointConfiguration.VerticalBrace;
            data.CalcMode = ECalcMode.LRFD;
            data.SteelCode = ESteelCode.CSA_S16;
            data.Units = EUnit.Metric;
            data.ColumnSplice.SpliceType = EColumnSplice.Butt;
            DetailData brace = data.DetailDataDict[EMemberType.Brace1];
            brace.IsActive = true;
            brace.ShearForce = 42.5;
            brace.BraceToGussetWeldedOrBolted = EConnectionStyle.Welded;
            brace.BoltBrace.BoltSize = 22;
            // Of this shape, only ShapeType is asserted after loading.
            brace.Shape = new Shape { Name = "L102X102X9.5", ShapeType = EShapeType.Angle, Depth = 4 };
            data.DetailDataDict[EMemberType.Gusset1].WinConnect.ShearClipAngle.BoltOnColumn.NumberOfBolts = 5;
            return data;
        }

        [Fact]
        public void SavedDrawingLoadsBackWithWhatItHeld()
        {
            string path = Path.Combine(TestData.NewFolder(), "Brace.dsn");
            // The last argument is true here and false in other saves; the byte-equality test
            // shows that it does not change the bytes written.
            new SaveData().SaveWelvatroDrawing(Drawing(), path, true);

            // The data is loaded into a fresh CommonData, so every value asserted below must come
            // from the file.
            CommonData loaded = new CommonData(false);
            SaveFileStructure structure = new LoadData().LoadWelvatroDrawing(loaded, path, false, false);

            Assert.Equal(ELicenseType.License_None, structure.LicenseType);
            Assert.Equal(EJointConfiguration.VerticalBrace, loaded.JointConfig);
            Assert.Equal(ECalcMode.LRFD, loaded.CalcMode);
            Assert.Equal(ESteelCode.CSA_S16, loaded.SteelCode);
            Assert.Equal(EUnit.Metric, loaded.Units);
            Assert.Equal(EColumnSplice.Butt, loaded.ColumnSplice.SpliceType);
            DetailData brace = loaded.DetailDataDict[EMemberType.Brace1];
            Assert.True(brace.IsActive);
            Assert.Equal(42.5, brace.ShearForce);
            Assert.Equal(EConnectionStyle.Welded, brace.BraceToGussetWeldedOrBolted);
            Assert.Equal(22, brace.BoltBrace.BoltSize);
            Assert.Equal(EShapeType.Angle, brace.ShapeType);
            Assert.Equal(5, loaded.DetailDataDict[EMemberType.Gusset1].WinConnect.ShearClipAngle.BoltOnColumn.NumberOfBolts);
            // The drawing's one connection holds the loaded members.
            Assert.Same(brace, loaded.ProjectFileStructure.SelectedProjectConnection.DetailDataDict[EMemberType.Brace1]);
        }

        [Fact]
        public void SavesOfOneDrawingAreByteEqualWhicheverCallerSaves()
        {
            string folder = TestData.NewFolder();
            CommonData data = Drawing();
            new SaveData().SaveWelvatroDrawing(data, Path.Combine(folder, "a.dsn"), true);
            // The same data is saved a second time with the last argument false, and that file
            // must match a.dsn byte for byte.
            new SaveData().SaveWelvatroDrawing(data, Path.Combine(folder, "b.dsn"), false);

            CommonData loaded = new CommonData(false);
            new LoadData().LoadWelvatroDrawing(loaded, Path.Combine(folder, "a.dsn"), false, false);
            // Loading a.dsn and saving again must reproduce a.dsn exactly, so nothing is lost,
            // added or reordered on the way through the file.
            new SaveData().SaveWelvatroDrawing(loaded, Path.Combine(folder, "c.dsn"), true);

            byte[] first = File.ReadAllBytes(Path.Combine(folder, "a.dsn"));
            Assert.Equal(first, File.ReadAllBytes(Path.Combine(folder, "b.dsn")));
            Assert.Equal(first, File.ReadAllBytes(Path.Combine(folder, "c.dsn")));
        }

        [Fact]
        public void ReadOnlyLoadLeavesTheDataAsItWas()
        {
            string path = Path.Combine(TestData.NewFolder(), "Brace.dsn");
            new SaveData().SaveWelvatroDrawing(Drawing(), path, false);
            CommonData data = new CommonData(false);
            // The Brace1 entry is taken before loading, so the test can check that the entry is
            // neither replaced nor changed.
            DetailData brace = data.DetailDataDict[EMemberType.Brace1];

            // With the third argument true, the file's values reach the returned structure while
            // the passed data keeps its defaults.
            SaveFileStructure structure = new LoadData().LoadWelvatroDrawing(data, path, true, false);

            Assert.True(structure.Members.Single(m => m.MemberType == EMemberType.Brace1).IsActive);
            Assert.Same(brace, data.DetailDataDict[EMemberType.Brace1]);
            Assert.False(brace.IsActive);
            // The file held VerticalBrace and Metric, so the defaults BeamToColumn and Inch show
            // that nothing was copied in.
            Assert.Equal(EJointConfiguration.BeamToColumn, data.JointConfig);
            Assert.Equal(EUnit.Inch, data.Units);
        }

        [Fact]
        public void MissingOrInvalidFileGivesNull()
        {
            string folder = TestData.NewFolder();
            File.WriteAllText(Path.Combine(folder, "notes.dsn"), "not a drawing");
            File.WriteAllText(Path.Combine(folder, "other.dsn"), "<Other xmlns=\"urn:x\"/>");

            // Three failing inputs: a path with no file, plain text that is not XML, and
            // well-formed XML with another root and namespace. Each must give null without
            // throwing.
            Assert.Null(new LoadData().LoadWelvatroDrawing(new CommonData(false), Path.Combine(folder, "missing.dsn"), true, false));
            Assert.Null(new LoadData().LoadWelvatroDrawing(new CommonData(false), Path.Combine(folder, "notes.dsn"), true, false));
            Assert.Null(new LoadData().LoadWelvatroDrawing(new CommonData(false), Path.Combine(folder, "other.dsn"), false, false));
        }

        [Fact]
        public void UnknownUserMaterialsAndWeldsJoinTheInstalledOnesAndAskToBeSaved()
        {
            string folder = TestData.NewFolder();
            // The material and weld names are built from the unique folder name, so they cannot
            // clash with installed entries or with earlier runs.
            Material material = new Material { Name = "Grade " + Path.GetFileName(folder), Fy = 60, Fu = 75, IsUserDefined = true };
            Weld weld = new Weld { Name = "E" + Path.GetFileName(folder), Fexx = 80, IsUserDefined = true };
            CommonDataStatic.Materials.Add(material);
            CommonDataStatic.Welds.Add(weld);
            CommonData data = Drawing();
            data.DetailDataDict[EMemberType.Brace1].MaterialName = material.Name;
            data.Preferences.ConnectionPreferences.WeldName = weld.Name;
            string path = Path.Combine(folder, "Brace.dsn");
            new SaveData().SaveWelvatroDrawing(data, path, false);
            // Another installation: it has neither.
            CommonDataStatic.Materials.Remove(material);
            CommonDataStatic.Welds.Remove(weld);
            // The flag is reset so the assertions below see only what the loads set.
            CommonDataStatic.NeedToSaveMaterialsOrWelds = false;

            // Loading with the arguments false and true leaves the flag unset.
            new LoadData().LoadWelvatroDrawing(new CommonData(false), path, false, true);
            Assert.False(CommonDataStatic.NeedToSaveMaterialsOrWelds);
            // Any copies that load added are removed, so the next load meets the material and weld
            // as unknown again.
            CommonDataStatic.Materials.RemoveAll(m => m.Name == material.Name);
            CommonDataStatic.Welds.RemoveAll(w => w.Name == weld.Name);

            // This load adds both with their saved values, Fy 60 and Fexx 80, and raises the flag
            // because they were new. Single also fails if a second entry with the same name
            // appears.
            new LoadData().LoadWelvatroDrawing(new CommonData(false), path, true, false);
            Assert.True(CommonDataStatic.NeedToSaveMaterialsOrWelds);
            Assert.Equal(60, CommonDataStatic.Materials.Single(m => m.Name == material.Name).Fy);
            Assert.Equal(80, CommonDataStatic.Welds.Single(w => w.Name == weld.Name).Fexx);

            // The next file brings nothing new, so it asks nothing.
            new LoadData().LoadWelvatroDrawing(new CommonData(false), path, true, false);
            // The previous load left the flag true and nothing reset it, so this load itself
            // clears it.
            Assert.False(CommonDataStatic.NeedToSaveMaterialsOrWelds);
        }

        [Fact]
        public void EulaIsWrittenFromTheResourceShippedInside()
        {
            string path = Path.Combine(TestData.NewFolder(), "EULA.txt");

            // Only the target path is passed; the text comes from the resource inside the program.
            new FileManipulatation().WriteResourceToFile(path);

            Assert.StartsWith("Welvatro - End User Licence Agreement", File.ReadAllText(path));
        }

        [Fact]
        public void ProjectFileKeepsItsConnections()
        {
            string folder = TestData.NewFolder();
            // B1 gets values that differ from the defaults. B2 uses another steel code and no
            // shear connection, so the two loaded entries can be told apart.
            ProjectConnection first = TestData.BeamConnection("B1", ESteelCode.AISC360, EShearCarriedBy.ClipAngle);
            first.NumberOfNoGoods = 2;
            first.GaugeCapacity = 1.25;
            first.DetailDataDict[EMemberType.Beam].ShearForce = 80;
            ProjectFileStructure project = TestData.DataWith(first, TestData.BeamConnection("B2", ESteelCode.CSA_S16, EShearCarriedBy.None)).ProjectFileStructure;
            new SaveDataToXML().CompressAndSaveFile(project, Path.Combine(folder, "a.dpj"));
            // Compressing the same project twice must give identical bytes.
            new SaveDataToXML().CompressAndSaveFile(project, Path.Combine(folder, "b.dpj"));

            ProjectFileStructure loaded = new LoadDataFromXML().DecompressAndLoadFile(Path.Combine(folder, "a.dpj"));

            Assert.Equal(File.ReadAllBytes(Path.Combine(folder, "a.dpj")), File.ReadAllBytes(Path.Combine(folder, "b.dpj")));
            // The order of the connections is kept through the file.
            Assert.Equal(new[] { "B1", "B2" }, loaded.ConnectionList.Select(c => c.Name));
            Assert.Equal(2, loaded.ConnectionList[0].NumberOfNoGoods);
            Assert.Equal(1.25, loaded.ConnectionList[0].GaugeCapacity);
            Assert.Equal(80, loaded.ConnectionList[0].DetailDataDict[EMemberType.Beam].ShearForce);
            Assert.Equal(ESteelCode.CSA_S16, loaded.ConnectionList[1].SteelCode);
            Assert.Equal(EShearCarriedBy.None, loaded.ConnectionList[1].DetailDataDict[EMemberType.Beam].ShearConnection);
        }
    }
}
