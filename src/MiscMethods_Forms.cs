using Welvatro.UI.DataAccess;

namespace Welvatro.Forms
{
    class MiscMethods_Forms
    {
        /// <summary>
        /// Starts a project of one new connection, selected, which the editor then shows: setting
        /// the new project refreshes every view of the data.
        /// </summary>
        internal void ClearProject(CommonData data)
        {
            new DefaultData().SetDefaultData(data);
        }
    }
}
