using System.Collections.Generic;
using System.Linq;
using Welvatro.Data;

namespace Welvatro.UI.DataAccess
{
    public class ProjectBatchEdit
    {
        /// <summary>
        /// Gives the selected connections the batch bolt size, on every bolt group they use, and
        /// the batch weld; a connection that changes is marked dirty. Returns true when some
        /// connection could not take an edit: it uses no bolts, or the weld is not installed.
        /// </summary>
        public bool ApplyEdits(CommonData data)
        {
            ProjectFileStructure project = data.ProjectFileStructure;
            bool skipped = false;
            bool weldInstalled;
            lock (CommonDataStatic.Materials)
                weldInstalled = CommonDataStatic.Welds.Any(w => w.Name == project.BatchWeldName);

            foreach (ProjectConnection connection in project.ConnectionList.Where(c => c.IsSelected))
            {
                List<Bolt> bolts = CommonMethods.BoltsInUse(connection.DetailDataDict, connection.ConnectionType, connection.ColumnSplice).Select(b => b.Bolt).ToList();
                skipped |= bolts.Count == 0 || !weldInstalled;
                foreach (Bolt bolt in bolts.Where(b => b.BoltSize != project.BatchBoltSize))
                {
                    bolt.BoltSize = project.BatchBoltSize;
                    connection.IsDirty = true;
                }
                if (weldInstalled && connection.ConnectionPreferences.WeldName != project.BatchWeldName)
                {
                    connection.ConnectionPreferences.WeldName = project.BatchWeldName;
                    connection.IsDirty = true;
                }
            }
            return skipped;
        }
    }
}
