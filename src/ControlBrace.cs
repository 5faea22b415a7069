/*
 * Builds the brace input panel for the member held in the shared CommonData. It shows, hides,
 * relabels and limits its child controls based on the member's shape type and on whether the brace
 * is bolted or welded to the gusset. The constructor first hides a set of optional controls, then
 * runs a series of independent shape checks. A shape that matches more than one check gets every
 * matching block applied in order: a welded angle, for example, gets both the welded angle/channel
 * block and the general welded block. The bolt button opens a modal bolt selection window for the
 * member's brace bolt.
 */
using Welvatro.Data;
using Welvatro.UI.DataAccess;
using System.Windows.Controls;
using System.Windows;

namespace Welvatro.Forms
{
    public partial class ControlBrace : UserControl
    {
        /// <summary>
        /// Shared data whose SelectedMember drives the control setup below and supplies the bolt
        /// handed to the selection dialog; it is only assigned in the constructor.
        /// </summary>
        private CommonData _data;

        //---------------------------------------------------------------------
        // Constructor
        //---------------------------------------------------------------------

        public ControlBrace(CommonData data)
        {
            InitializeComponent();
            // Optional controls start hidden, and each shape block below turns on only the ones
            // its shape and connection use, so a shape that matches no block leaves all of these
            // hidden.
            ctrlNumberOfLinesOfBolts.Visibility = Visibility.Hidden;
            ctrlBoltDistanceToLongitEdgeAngle.Visibility = Visibility.Hidden;
            ctrlBoltDistanceToTransvEdgeAngle.Visibility = Visibility.Hidden;
            ctrlBoltDistanceToTransvEdgeChannel.Visibility = Visibility.Hidden;
            ctrlBoltDistanceToLongitEdge.Visibility = Visibility.Hidden;
            ctrlBoltDistanceToTransvEdgeWT.Visibility = Visibility.Hidden;
            ctrlWeldLength.Visibility = Visibility.Hidden;
            gbxOSLLocation.Visibility = Visibility.Hidden;
            gbxWeldBalance.Visibility = Visibility.Hidden;

            // Clears any tooltip on the lines-of-bolts control, whatever the shape.
            this.ctrlNumberOfLinesOfBolts.ToolTip = null;

            // Must be stored before the checks below, since every one of them reads SelectedMember
            // through it.
            _data = data;

            #region Control Settings once a shape has been selected

            //WT Cut Shape with Bolted Connection
            if (_data.SelectedMember.ShapeType == EShapeType.WT_Cut && _data.SelectedMember.BraceToGussetWeldedOrBolted == EConnectionStyle.Bolted)
            {
                ctrlNumberOfLinesOfBolts.Visibility = Visibility.Visible;
                // For a bolted WT cut the number of lines of bolts is shown with its check box
                // hidden and DSCIsEnabled false, and the WT-specific longitudinal and transverse
                // edge distance controls stand in for the general and angle versions.
                ctrlNumberOfLinesOfBolts.DSCShowCheckBox = Visibility.Hidden;
                ctrlNumberOfLinesOfBolts.DSCIsEnabled = false;
                ctrlTransSpacing.Visibility = Visibility.Hidden;
                ctrlWeldSize.Visibility = Visibility.Hidden;
                ctrlBoltDistanceToLongitEdgeAngle.Visibility = Visibility.Hidden;
                ctrlBoltDistanceToLongitEdge.Visibility = Visibility.Visible;
                ctrlBoltDistanceToTransvEdge.Visibility = Visibility.Hidden;
                ctrlBoltDistanceToTransvEdgeAngle.Visibility = Visibility.Hidden;
                ctrlBoltDistanceToTransvEdgeWT.Visibility = Visibility.Visible;
            }
            //Angle and Channel Shape with Bolt Connection
            if ((_data.SelectedMember.ShapeType == EShapeType.Angle && _data.SelectedMember.BraceToGussetWeldedOrBolted == EConnectionStyle.Bolted) || (_data.SelectedMember.ShapeType == EShapeType.Channel && _data.SelectedMember.BraceToGussetWeldedOrBolted == EConnectionStyle.Bolted))
            {
                // Bolted angles and channels relabel the flange gage and swap the general
                // transverse edge distance for the angle-specific edge distance controls;
                // gbxOSLLocation is shown for both bolted and welded angles and channels.
                ctrlGageOnFlange.DSCLabel = "Gage on Angle";
                gbxOSLLocation.Visibility = Visibility.Visible;
                ctrlWeldSize.Visibility = Visibility.Hidden;
                ctrlNumberOfLinesOfBolts.Visibility = Visibility.Visible;
                ctrlBoltDistanceToLongitEdgeAngle.Visibility = Visibility.Visible;
                ctrlBoltDistanceToTransvEdge.Visibility = Visibility.Hidden;
                ctrlBoltDistanceToTransvEdgeAngle.Visibility = Visibility.Visible;
            }
            //Angle and Channel Shape with Welded Connection
            if ((_data.SelectedMember.ShapeType == EShapeType.Angle && _data.SelectedMember.BraceToGussetWeldedOrBolted == EConnectionStyle.Welded) || (_data.SelectedMember.ShapeType == EShapeType.Channel && _data.SelectedMember.BraceToGussetWeldedOrBolted == EConnectionStyle.Welded))
            {
                // Welded angles and channels also match the general welded block further down,
                // which hides the bolt data; this block adds the OSL location and weld balance
                // groups on top of that.
                gbxOSLLocation.Visibility = Visibility.Visible;
                gbxWeldBalance.Visibility = Visibility.Visible;
            }

            //WT and CT Shapes with Bolted Connection
            if ((_data.SelectedMember.ShapeType == EShapeType.WT && _data.SelectedMember.BraceToGussetWeldedOrBolted == EConnectionStyle.Bolted) || (_data.SelectedMember.ShapeType == EShapeType.CT && _data.SelectedMember.BraceToGussetWeldedOrBolted == EConnectionStyle.Bolted))
            {
                // Bolted WT and CT shapes hide the flange gage and weld size and use the
                // channel-named transverse edge distance control instead of the general one.
                ctrlGageOnFlange.Visibility = Visibility.Hidden;
                ctrlWeldSize.Visibility = Visibility.Hidden;
                ctrlNumberOfLinesOfBolts.Visibility = Visibility.Visible;
                ctrlBoltDistanceToTransvEdge.Visibility = Visibility.Hidden;
                ctrlBoltDistanceToTransvEdgeChannel.Visibility = Visibility.Visible;
            }

            //WT Shear Shape, or WT Cut, Angle, Channel, WT and CT Shapes with Welded Connection
            if ((_data.SelectedMember.ShapeType == EShapeType.WTShear) || ((_data.SelectedMember.ShapeType == EShapeType.WT_Cut && _data.SelectedMember.BraceToGussetWeldedOrBolted == EConnectionStyle.Welded) ||
                (_data.SelectedMember.ShapeType == EShapeType.Angle && _data.SelectedMember.BraceToGussetWeldedOrBolted == EConnectionStyle.Welded) ||
                (_data.SelectedMember.ShapeType == EShapeType.Channel && _data.SelectedMember.BraceToGussetWeldedOrBolted == EConnectionStyle.Welded) ||
                (_data.SelectedMember.ShapeType == EShapeType.WT && _data.SelectedMember.BraceToGussetWeldedOrBolted == EConnectionStyle.Welded) || (_data.SelectedMember.ShapeType == EShapeType.CT && _data.SelectedMember.BraceToGussetWeldedOrBolted == EConnectionStyle.Welded)))
            {
                // WTShear matches here whatever its connection style, so even a bolted WTShear has
                // gbxBoltData hidden; the welded WT cut, angle, channel, WT and CT cases land here
                // too and keep the angle longitudinal edge distance visible and enabled, check box
                // included.
                ctrlGageOnFlange.Visibility = Visibility.Hidden;
                gbxBoltData.Visibility = Visibility.Hidden;
                ctrlBoltDistanceToLongitEdgeAngle.Visibility = Visibility.Visible;
                ctrlBoltDistanceToLongitEdgeAngle.DSCIsEnabled = true;
                ctrlBoltDistanceToLongitEdgeAngle.DSCIsCheckBoxEnabled = true;
                ctrlNumberOfRowsOfBolts.Visibility = Visibility.Hidden;
                ctrlTransSpacing.Visibility = Visibility.Hidden;
                ctrlLongitSpacing.Visibility = Visibility.Hidden;
                ctrlBoltDistanceToTransvEdge.Visibility = Visibility.Hidden;
            }
            //Round HSS shape
            if (_data.SelectedMember.ShapeType == EShapeType.HSSRound)
            {
                // HSSRound is checked without regard to connection style; it hides the bolt label,
                // bolt canvas, rows, spacings and weld size, shows the general longitudinal edge
                // distance and relabels the gage for the brace itself.
                ctrlBoltDistanceToLongitEdge.Visibility = Visibility.Visible;
                lblBolt.Visibility = Visibility.Hidden;
                canvasBraceBolt.Visibility = Visibility.Hidden;
                ctrlNumberOfRowsOfBolts.Visibility = Visibility.Hidden;
                ctrlTransSpacing.Visibility = Visibility.Hidden;
                ctrlLongitSpacing.Visibility = Visibility.Hidden;
                ctrlWeldSize.Visibility = Visibility.Hidden;
                ctrlBoltDistanceToTransvEdge.Visibility = Visibility.Hidden;
                ctrlGageOnFlange.DSCLabel = "Gage on Brace";
            }

            #region Control Settings for Allow Negatives
            // Unlike the independent shape blocks above, this if/else-if/else chain picks exactly
            // one end setback rule: a bolted angle takes the first branch, a welded HSSRound the
            // second, and a bolted HSSRound or bolted WTShear falls through to the last.
            if ((_data.SelectedMember.ShapeType == EShapeType.WT_Cut && _data.SelectedMember.BraceToGussetWeldedOrBolted == EConnectionStyle.Bolted) || (_data.SelectedMember.ShapeType == EShapeType.Angle && _data.SelectedMember.BraceToGussetWeldedOrBolted == EConnectionStyle.Bolted)
                || (_data.SelectedMember.ShapeType == EShapeType.Channel && _data.SelectedMember.BraceToGussetWeldedOrBolted == EConnectionStyle.Bolted) || (_data.SelectedMember.ShapeType == EShapeType.WT && _data.SelectedMember.BraceToGussetWeldedOrBolted == EConnectionStyle.Bolted)
                || (_data.SelectedMember.ShapeType == EShapeType.CT && _data.SelectedMember.BraceToGussetWeldedOrBolted == EConnectionStyle.Bolted))
            {
                // Only disables the end setback; no DSCAllow flag is set in this branch, so they
                // stay as they were.
                ctrlEndSetback.DSCIsEnabled = false;
            }

            //Welded Connection or WT Cut Shape
            else if ((_data.SelectedMember.BraceToGussetWeldedOrBolted == EConnectionStyle.Welded) || (_data.SelectedMember.ShapeType == EShapeType.WT_Cut))
            {
                // A WT cut reaches this branch only when it is not bolted, because bolted WT cuts
                // are caught by the first branch; here only negative values are allowed, with zero
                // and positives rejected.
                ctrlEndSetback.DSCAllowPositives = false;
                ctrlEndSetback.DSCAllowNegatives = true;
                ctrlEndSetback.DSCAllowZero = false;
            }

            //All other shapes and connections
            else
            {
                // Remaining cases allow a zero or positive setback and reject negatives.
                ctrlEndSetback.DSCAllowPositives = true;
                ctrlEndSetback.DSCAllowNegatives = false;
                ctrlEndSetback.DSCAllowZero = true;
            }
            #endregion

            //WT Shear Shape with Bolted Connection
            if (_data.SelectedMember.ShapeType == EShapeType.WTShear && _data.SelectedMember.BraceToGussetWeldedOrBolted == EConnectionStyle.Bolted)
            {
                // Brings back the weld length hidden at the start, for a bolted WTShear whose bolt
                // data the welded/WTShear block has already hidden.
                ctrlWeldLength.Visibility = Visibility.Visible;
            }
            #endregion                    
        }

        //---------------------------------------------------------------------
        // Events
        //---------------------------------------------------------------------
        private void btnBolt_Click(object sender, RoutedEventArgs e)
        {
            // Wraps a bolt selection control for the member's BoltBrace in a shell window titled
            // "Bolt Selection"; ShowDialog is modal, so this handler returns only after that
            // window closes.
            FormControlShell frmShell = new FormControlShell(_data, new ControlBoltSelection(_data, _data.SelectedMember.BoltBrace), "Bolt Selection");
            frmShell.ShowDialog();
        }
    }
}
