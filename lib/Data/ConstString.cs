using System;
using System.IO;

namespace Welvatro.Data
{
    /// <summary>
    /// The program's files. They sit in one program-data folder under My Documents, which is made
    /// here, so that nothing writes into a folder that is not there yet.
    /// </summary>
    public static class ConstString
    {
        public static readonly string FOLDER_MYDOCUMENTS_WELVATRO_PROGRAMDATA = Directory.CreateDirectory(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Welvatro", "ProgramData")).FullName + Path.DirectorySeparatorChar;

        /// <summary>
        /// The exchange file that the drawing engine writes its dimension and camera data into.
        /// </summary>
        public static readonly string FILE_UNITY_DIMENSIONS = FOLDER_MYDOCUMENTS_WELVATRO_PROGRAMDATA + "UnityDimensions.xml";
        public static readonly string FILE_TEMP_PROJECT = FOLDER_MYDOCUMENTS_WELVATRO_PROGRAMDATA + "TempProject.dpj";
        public static readonly string FILE_EULA = FOLDER_MYDOCUMENTS_WELVATRO_PROGRAMDATA + "EULA.txt";
        public static readonly string FILE_MATERIALS = FOLDER_MYDOCUMENTS_WELVATRO_PROGRAMDATA + "Materials.xml";
        public static readonly string FILE_WELDS = FOLDER_MYDOCUMENTS_WELVATRO_PROGRAMDATA + "Welds.xml";
        /// <summary>
        /// Shipped beside the program.
        /// </summary>
        public static readonly string FILE_SHAPES = Path.Combine(AppContext.BaseDirectory, "Shapes.xml");
    }
}
