using System.Linq;
using System.Net;
using System.Text;
using Welvatro.Data;
using Welvatro.UI.DataAccess;

namespace Welvatro.Calculations
{
    public class VisualOutputBuilder
    {
        /// <summary>
        /// An HTML page of the calculation's method calls, member by member, each with the chain
        /// of methods that led to it and the line it wrote.
        /// </summary>
        public string BuildMethodFlowDiagram(CommonData data)
        {
            StringBuilder html = new StringBuilder("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>Method diagram</title></head><body>\n");
            html.Append("<h1>Method diagram: ").Append(WebUtility.HtmlEncode(data.CurrentFileName)).Append("</h1>\n");
            foreach (IGrouping<string, MethodCall> member in data.ReportMethodList.GroupBy(m => m.CallingMember))
            {
                html.Append("<h2>").Append(WebUtility.HtmlEncode(member.Key)).Append("</h2>\n<ol>\n");
                foreach (MethodCall call in member)
                {
                    html.Append("<li><code>").Append(WebUtility.HtmlEncode(call.CallingMethodListFormatted)).Append("</code> ")
                        .Append(WebUtility.HtmlEncode(call.LineString)).Append("</li>\n");
                }
                html.Append("</ol>\n");
            }
            return html.Append("</body></html>\n").ToString();
        }
    }
}
