// Stand-in for the project server that projects are imported from. It serves a folder on this
// machine: each PDF there is a project PDF, and the connections stored for it sit beside it in a
// project file of the same name (.dpj). The folder is named by the setting WELVATRO_PROJECT_SERVER
// (an environment variable), else ProjectServer in the program-data folder; no folder means the
// server cannot be reached.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Welvatro.Data;

namespace Welvatro.UI.DataAccess
{
    public class ProjectServer
    {
        public static string Folder
        {
            get { return Environment.GetEnvironmentVariable("WELVATRO_PROJECT_SERVER") ?? ConstString.FOLDER_MYDOCUMENTS_WELVATRO_PROGRAMDATA + "ProjectServer"; }
        }

        /// <summary>
        /// The project PDFs, numbered by name.
        /// </summary>
        /// <exception cref="DirectoryNotFoundException">The server cannot be reached.</exception>
        public List<Project_Pdfs> GetProjectPdfs()
        {
            if (!Directory.Exists(Folder))
            {
                throw new DirectoryNotFoundException("The project server cannot be reached: the folder " + Folder + " does not exist.");
            }
            return Directory.GetFiles(Folder, "*.pdf").OrderBy(f => f, StringComparer.Ordinal)
                .Select((f, i) => new Project_Pdfs { PK_ID = i + 1, Name = Path.GetFileName(f) }).ToList();
        }

        /// <summary>
        /// The connections stored for one PDF.
        /// </summary>
        /// <exception cref="IOException">The server cannot be reached, or holds no connections for the PDF.</exception>
        public IEnumerable<ProjectConnection> GetConnections(int pkId)
        {
            Project_Pdfs pdf = GetProjectPdfs().FirstOrDefault(p => p.PK_ID == pkId);
            ProjectFileStructure project = pdf == null ? null : new LoadDataFromXML().DecompressAndLoadFile(Path.Combine(Folder, Path.ChangeExtension(pdf.Name, ".dpj")));
            if (project == null)
            {
                throw new IOException("The project server holds no connections for this PDF.");
            }
            return project.ConnectionList;
        }
    }
}
