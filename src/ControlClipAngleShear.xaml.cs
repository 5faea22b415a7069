using System.Windows;
using System.Windows.Controls;
using Welvatro.Data;
using Welvatro.UI.DataAccess;

namespace Welvatro.Forms
{
	public partial class ControlClipAngleShear : UserControl
	{
        private CommonData _data;

        private WCShearClipAngle _clipAngle;

        public ControlClipAngleShear(CommonData data)
        {
            InitializeComponent();

            _data = data;

            // Cached once, so the handlers work on this angle even if the selected member changes
            // later.
            _clipAngle = _data.SelectedMember.WinConnect.ShearClipAngle;
            // Set last: the radio buttons bind through it and raise Checked, whose handlers read
            // the two fields above.
            this.DataContext = data;

            //Gusset side gage only applies when a brace is active
            if (!CommonMethods.IsAnyBraceActive(_data))
            {
                ctrlGussetSideGage.Visibility = Visibility.Collapsed;
            }
        }

        #region Events

        private void btnBoltsOnOSL_Click(object sender, RoutedEventArgs e)
        {
            // Opens a modal bolt dialog on the support-side bolt object; edits made there land
            // directly in the clip angle data.
            FormControlShell frmShell = new FormControlShell(_data, new ControlBoltSelection(_data, _clipAngle.BoltOslOnSupport), "Bolt Selection");
            frmShell.ShowDialog();
        }

        private void btnBoltsOnWeb_Click(object sender, RoutedEventArgs e)
        {
            // Same dialog, bound to the beam web bolt object instead.
            FormControlShell frmShell = new FormControlShell(_data, new ControlBoltSelection(_data, _clipAngle.BoltWebOnBeam), "Bolt Selection");
            frmShell.ShowDialog();
        }

        private void chxSizeType_Checked(object sender, RoutedEventArgs e)
        {
            if (_data.SelectedMember.WinConnect.ShearClipAngle.SizeType == EWebConnectionSize.DoubleAngle)
            {
                // Double angles clear the user gage override so the gage falls back to its
                // computed value, and the explicit notification refreshes bindings on it.
                _data.SelectedMember.WinConnect.ShearClipAngle.Gage_User = false;
                _data.SelectedMember.WinConnect.ShearClipAngle.OnPropertyChanged("Gage_User");
            }

            // Runs after the gage reset so the field visibility reflects the new size type.
            SetFields();
        }

        private void chxBeamSideOrOSL_Checked(object sender, RoutedEventArgs e)
        {
            // Field visibility is refreshed first, then the angle length lock is applied on top of
            // it.
            SetFields();

            // Angle length is editable only when both sides are bolted; any welded side locks it.
            if (_clipAngle.BeamSideConnection == EConnectionStyle.Bolted
                && _clipAngle.SupportSideConnection == EConnectionStyle.Bolted)
            {
                ctrlAngleLength.DSCIsEnabled = true;
            }
            else
            {
                ctrlAngleLength.DSCIsEnabled = false;
            }
        }

        #endregion

        /// <summary>
        /// Shows, hides or locks fields for the current size type and the bolted/welded state of
        /// each side, and clears user overrides on fields it locks.
        /// </summary>
        private void SetFields()
        {
            //Weld Editbox
            this.ctrlWeld.Visibility = Visibility.Visible;
            //Weld size on support
            this.ctrlWeldSizeSupport.Visibility = Visibility.Visible;
            //Weld size on beam
            this.ctrlWeldSizeBeam.Visibility = Visibility.Visible;
            //TOB to OSL
            this.ctrlTOBtoOSL.Visibility = Visibility.Visible;
            
            //Stack panel with edge distance and angle size
            this.canvasSupport.Visibility = Visibility.Visible;
            // Every field is first made visible so the branches below only need to collapse what a
            // given bolted/welded combination does not use; without this reset, a field hidden by
            // an earlier selection would stay hidden.
            this.canvasBeam.Visibility = Visibility.Visible;


            if (_clipAngle.SizeType == EWebConnectionSize.SingleAngle)
            {
                this.ctrlBoltGageSingleAngle.Visibility = Visibility.Visible;
                this.ctrlBoltGage.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ctrlBoltGageSingleAngle.Visibility = Visibility.Collapsed;
                this.ctrlBoltGage.Visibility = Visibility.Visible;
            }

            //WELD ON BOTH SIDES
            if (_clipAngle.SupportSideConnection == EConnectionStyle.Welded
                && _clipAngle.BeamSideConnection == EConnectionStyle.Welded)
            {
                //Weld Editbox
                this.ctrlWeld.Visibility = Visibility.Collapsed;
                //Weld size on support
                this.ctrlWeldSizeSupport.Visibility = Visibility.Collapsed;
                //Weld size on beam
                this.ctrlWeldSizeBeam.Visibility = Visibility.Collapsed;

                //Edge distance to be disabled
                ctrlEdgeDistTransSupport.DSCIsEnabled = false;
                // Disabling the box alone would keep a previously entered value, so the user
                // override flag is cleared to let the edge distance return to its computed value.
                _clipAngle.BoltOslOnSupport.EdgeDistTransvDir_User = false;
                ctrlEdgeDistTransBeam.DSCIsEnabled = false;
                _clipAngle.BoltWebOnBeam.EdgeDistTransvDir_User = false;
            }
            //BOLTED ON BOTH SIDES
            else if (_clipAngle.SupportSideConnection == EConnectionStyle.Bolted
                        && _clipAngle.BeamSideConnection == EConnectionStyle.Bolted)
            {
                //Hide stack panels
                this.canvasSupport.Visibility = Visibility.Collapsed;
                this.canvasBeam.Visibility = Visibility.Collapsed;

                //Bolt gages are not used on bolted connections
                this.ctrlBoltGage.Visibility = Visibility.Collapsed;
                this.ctrlBoltGageSingleAngle.Visibility = Visibility.Collapsed;
                this.ctrlTOBtoOSL.Visibility = Visibility.Collapsed;

                this.ctrlEdgeDistTransSupport.DSCIsEnabled = true;
                this.ctrlEdgeDistTransBeam.DSCIsEnabled = true;
                // Each branch that has a bolted side resets stagger to none, so switching
                // combinations never leaves a stagger setting in place.
                _clipAngle.BoltStagger = EBoltStagger.None;
            }
            //WELD ON SUPPORT && BOLT ON BEAM
            else if (_clipAngle.SupportSideConnection == EConnectionStyle.Welded
                        && _clipAngle.BeamSideConnection == EConnectionStyle.Bolted)
            {
                //only hide this stack panel
                this.canvasBeam.Visibility = Visibility.Collapsed;

                //Edge distance to be disabled
                this.ctrlWeldSizeSupport.Visibility = Visibility.Collapsed;
                ctrlEdgeDistTransSupport.DSCIsEnabled = false;
                _clipAngle.BoltOslOnSupport.EdgeDistTransvDir_User = false;
                // The beam side is bolted, so its edge distance stays editable and keeps its value.
                ctrlEdgeDistTransBeam.DSCIsEnabled = true;
                _clipAngle.BoltStagger = EBoltStagger.None;
            }
            //WELD ON BEAM && BOLT ON SUPPORT
            else if (_clipAngle.SupportSideConnection == EConnectionStyle.Bolted
                        && _clipAngle.BeamSideConnection == EConnectionStyle.Welded)
            {
                //only hide this stack panel
                this.canvasSupport.Visibility = Visibility.Collapsed;

                // The beam side is welded here, so only its weld size is hidden, while the support
                // weld size stays visible.
                this.ctrlWeldSizeBeam.Visibility = Visibility.Collapsed;
                //Bolt gages are not used on bolted connections
                this.ctrlBoltGage.Visibility = Visibility.Collapsed;
                this.ctrlBoltGageSingleAngle.Visibility = Visibility.Collapsed;
                ctrlEdgeDistTransSupport.DSCIsEnabled = true;
                ctrlEdgeDistTransBeam.DSCIsEnabled = false;
                // Only the beam side edge distance is locked and cleared here; the support side
                // stays editable because it is bolted.
                _clipAngle.BoltWebOnBeam.EdgeDistTransvDir_User = false;
                _clipAngle.BoltStagger = EBoltStagger.None;

            }
        }
    }
}
