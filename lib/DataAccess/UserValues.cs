using System.Collections.Generic;
using Welvatro.Data;

namespace Welvatro.UI.DataAccess
{
    public class UserValues
    {
        /// <summary>
        /// Clears the flags of the values the user typed, so that they are computed again.
        /// </summary>
        /// <param name="selectedMemberOnly">Only the selected member, and not the column splice.</param>
        /// <param name="boltsOnly">Only the bolt values, not the clip angle gage.</param>
        public void UpdateUserValues(CommonData data, bool selectedMemberOnly, bool boltsOnly)
        {
            IEnumerable<DetailData> members = selectedMemberOnly ? new[] { data.SelectedMember } : data.DetailDataDict.Values;
            foreach (DetailData member in members)
            {
                WCShearClipAngle clipAngle = member.WinConnect.ShearClipAngle;
                foreach (Bolt bolt in new[] { member.BoltBrace, member.BoltGusset, clipAngle.BoltOslOnSupport, clipAngle.BoltWebOnBeam, clipAngle.BoltOnColumn, clipAngle.BoltOnGusset })
                {
                    bolt.EdgeDistTransvDir_User = false;
                }
                if (!boltsOnly)
                {
                    clipAngle.Gage_User = false;
                    clipAngle.OnPropertyChanged("Gage_User");
                }
            }
            if (!selectedMemberOnly)
            {
                data.ColumnSplice.Bolt.EdgeDistTransvDir_User = false;
            }
        }
    }
}
