using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Welvatro.Data;

namespace Welvatro.UI.DataAccess
{
    public class LoadDataFromXML
    {
        /// <summary>
        /// Reads the exchange file that the drawing engine writes; null when there is none.
        /// </summary>
        /// <param name="deleteAfterReading">Removes the file, so that it is not read twice.</param>
        public SaveFileStructure LoadWelvatroDrawing(string path, bool deleteAfterReading)
        {
            SaveFileStructure structure = XmlFile.Read<SaveFileStructure>(path);
            if (deleteAfterReading)
                File.Delete(path);
            return structure;
        }

        /// <summary>
        /// Loads the shapes of a steel code from the shapes file that ships with the program.
        /// </summary>
        public void LoadShapes(ESteelCode steelCode)
        {
            CommonDataStatic.ShapesList = XDocument.Load(ConstString.FILE_SHAPES).Root.Elements("Code")
                .Where(c => (string)c.Attribute("Name") == steelCode.ToString())
                .Elements("Shape")
                .Select(s => new Shape
                {
                    Name = (string)s.Attribute("Name"),
                    ShapeType = Enum.Parse<EShapeType>((string)s.Attribute("Type")),
                    Depth = (double)s.Attribute("Depth")
                }).ToList();
        }

        /// <summary>
        /// Reads a project (.dpj) that CompressAndSaveFile wrote; null for an invalid file.
        /// </summary>
        public ProjectFileStructure DecompressAndLoadFile(string path)
        {
            try
            {
                using (FileStream file = File.OpenRead(path))
                using (GZipStream zip = new GZipStream(file, CompressionMode.Decompress))
                    return XmlFile.Read<ProjectFileStructure>(zip);
            }
            catch (InvalidDataException)
            {
                return null;
            }
        }
    }
}
