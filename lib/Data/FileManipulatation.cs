using System.IO;

namespace Welvatro.Data
{
    public class FileManipulatation
    {
        /// <summary>
        /// Writes the file of that name that ships inside the program, such as the EULA.
        /// </summary>
        public void WriteResourceToFile(string path)
        {
            using (Stream resource = typeof(FileManipulatation).Assembly.GetManifestResourceStream("Welvatro." + Path.GetFileName(path)))
            using (FileStream file = File.Create(path))
            {
                resource.CopyTo(file);
            }
        }
    }
}
