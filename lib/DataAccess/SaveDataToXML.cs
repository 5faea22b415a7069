using System.IO;
using System.IO.Compression;
using System.Linq;
using Welvatro.Data;

namespace Welvatro.UI.DataAccess
{
    public class SaveDataToXML
    {
        /// <summary>
        /// Keeps the user materials on this installation; the built-in ones need no file.
        /// </summary>
        public void SaveMaterials()
        {
            lock (CommonDataStatic.Materials)
                XmlFile.Write(ConstString.FILE_MATERIALS, CommonDataStatic.Materials.Where(m => m.IsUserDefined).ToList(), true);
        }

        public void SaveWelds()
        {
            lock (CommonDataStatic.Materials)
                XmlFile.Write(ConstString.FILE_WELDS, CommonDataStatic.Welds.Where(w => w.IsUserDefined).ToList(), true);
        }

        /// <summary>
        /// Writes a project (.dpj): its XML, compressed. GZip writes no time stamp, so the same
        /// project gives the same bytes.
        /// </summary>
        public void CompressAndSaveFile(ProjectFileStructure projectFileStructure, string path)
        {
            using (FileStream file = File.Create(path))
            using (GZipStream zip = new GZipStream(file, CompressionLevel.Optimal))
                XmlFile.Write(zip, projectFileStructure, false);
        }
    }
}
