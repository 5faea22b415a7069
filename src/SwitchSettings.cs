/*
 * Asks the user, through a Yes/No/Cancel warning box, how to handle a change of units, steel code
 * or calculation mode, and returns the answer. Each public method first calls
 * DisplayWarningMessage, and if no warning is due it returns Yes without asking. On Yes, the units
 * and steel code paths clear user-set values, while the calc-mode path rescales every detail's
 * shear and moment. Yes and No also set the shared CommonDataStatic.ForceSave flag, and Cancel
 * changes nothing.
 */
using Welvatro.Data;
using Welvatro.UI.DataAccess;
using System.Windows;


namespace Welvatro.Forms;

public class SwitchSettings
{
    /// <summary>
    /// Yes comes back both when the user agrees and when no prompt was needed, so callers cannot
    /// tell the two apart.
    /// </summary>
    public MessageBoxResult SwitchUnits(CommonData data)
    {
        if (DisplayWarningMessage(data))
        {
            var result = MessageBox.Show("Switching units on an active connection will result in changes to bolts\rand other values.\r\rWould you like to clear all user set values?", "WARNING", MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
            switch (result)
            {
                case MessageBoxResult.Yes:
                    UserValues userValues = new Welvatro.UI.DataAccess.UserValues();
                    userValues.UpdateUserValues(data, false, false);
                    CommonDataStatic.ForceSave = true;
                    break;
                case MessageBoxResult.No:
                    CommonDataStatic.ForceSave = true;
                    break;
            }
            // Cancel is not handled in the switch, so it is returned with no data or flag changed.
            return result;
        }
        return MessageBoxResult.Yes;
    }

    /// <summary>
    /// Warns only when the project has zero or one connections, no batch report run or file load is
    /// underway, and some member is active; two or more connections suppress the warning outright.
    /// </summary>
    private bool DisplayWarningMessage(CommonData data)
    {
        if (data.ProjectFileStructure.ConnectionList.Count > 1)
        {
            return false;
        }
        if (!CommonDataStatic.IsRunningBatchReports && !CommonDataStatic.LoadingFileInProgress && CommonMethods.IsAnyMemberActive(data))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shows a different message but otherwise follows the same rules as SwitchUnits.
    /// </summary>
    public MessageBoxResult SwitchSteelCode(CommonData data)
    {
        if (DisplayWarningMessage(data))
        {
            var result = MessageBox.Show("Steel Code has been changed.\r\rWould you like to clear all user set values?", "WARNING", MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
            switch (result)
            {
                case MessageBoxResult.Yes:
                    UserValues userValues = new Welvatro.UI.DataAccess.UserValues();
                    userValues.UpdateUserValues(data, false, false);
                    CommonDataStatic.ForceSave = true;
                    break;
                case MessageBoxResult.No:
                    CommonDataStatic.ForceSave = true;
                    break;
            }
            return result;
        }
        return MessageBoxResult.Yes;
        
    }
    internal MessageBoxResult SwitchCalcMode(CommonData data)
    {

        if (DisplayWarningMessage(data))
        {
            var result = MessageBox.Show("Would you like to automatically change load values?", "WARNING", MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
            switch (result)
            {
                case MessageBoxResult.Yes:
                    // When CalcMode is ASD, values are multiplied by 2/3, so a shear of 90 becomes
                    // 60; otherwise they are divided by it, so 60 becomes 90.
                    double conversion = 2.0 / 3.0;
                    
                    // This check always passes here, because DisplayWarningMessage already
                    // required that no file load is in progress.
                    if (!CommonDataStatic.LoadingFileInProgress)
                    {
                        CommonDataStatic.ForceSave = true;
                    }
                    foreach (var detail in data.DetailDataDict)
                    {
                        if (data.CalcMode == ECalcMode.ASD)
                        {
                            detail.Value.ShearForce *= conversion;
                            detail.Value.Moment *= conversion;
                        }
                        else
                        {
                            detail.Value.ShearForce /= conversion;
                            detail.Value.Moment /= conversion;
                        }
                        
                    }
                    //Update the current view
                    data.SelectedMember.OnPropertyChanged("ShearForce");
                    data.SelectedMember.OnPropertyChanged("Moment");
                    break;
                case MessageBoxResult.No:
                    if (!CommonDataStatic.LoadingFileInProgress)
                    {
                        CommonDataStatic.ForceSave = true;
                    }
                    break;
            }
            return result;
        }
        return MessageBoxResult.Yes;
    }

}
