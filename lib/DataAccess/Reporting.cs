namespace Welvatro.UI.DataAccess
{
    public static class Reporting
    {
        /// <summary>
        /// Clears the results, so that nothing of the previous drawing is reported for the next.
        /// </summary>
        public static void ResetReportLists(CommonData data)
        {
            data.DetailReportLineList.Clear();
            data.ReportPanelList.Clear();
            data.ReportOverCapacityList.Clear();
            data.ReportCapacityCheckList.Clear();
            data.ReportCapacityResultList.Clear();
            data.ReportMethodList.Clear();
            data.ReportCapacityMethodList.Clear();
            data.NumberOfNoGoods = 0;
            data.ReportText = string.Empty;
        }
    }
}
