using System.Linq;
using Welvatro.Data;

namespace Welvatro.UI.DataAccess
{
    public static class ConvertShapeUnits
    {
        /// <summary>
        /// Takes the angles out of the loaded shapes again; without forceReload a list that is
        /// already filled is kept.
        /// </summary>
        public static void ReloadAngleShapeLists(bool forceReload)
        {
            if (forceReload || CommonDataStatic.AngleShapesList.Count == 0)
            {
                CommonDataStatic.AngleShapesList = CommonDataStatic.ShapesList.Where(s => s.ShapeType == EShapeType.Angle).ToList();
            }
        }
    }
}
