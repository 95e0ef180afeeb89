/*
 * Edits the SendData part of a transformation. SetTransformation copies its protocol, timeout, TCP
 * address and port and REST data into the editors. Each editor's change handler writes its value
 * back into DataManager.CurrentTransformation.SendData. The handlers return while
 * DataManager.ObserveChanges is false, so filling the editors with it off writes nothing back. The
 * protocol decides which editors are visible, both on load and when the user picks another one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;
using DTO;
using DTO.Enums;
using UI.Controls;
using Transformation = DTO.Transformation;

namespace UI.GroupControls
{
    /// <summary>
    /// The destination of a SendData transformation: the data is sent over TCP to an address and
    /// port, or as an HTTP request (HttpRequestControl) within the timeout.
    /// </summary>
    public class GCDestinationSendControl : XtraUserControl
    {
        private readonly GroupControl _groupControl = new GroupControl { Text = "Destination", Dock = DockStyle.Fill };
        private readonly DevExpress.XtraLayout.LayoutControl _layoutControl = new DevExpress.XtraLayout.LayoutControl { Dock = DockStyle.Top, Height = 120 };
        private readonly LookUpEdit _lookUpEditProtocol = new LookUpEdit();
        private readonly SpinEdit _spinEditTimeout = new SpinEdit();
        private readonly TextEdit _textEditIpAddress = new TextEdit();
        private readonly SpinEdit _spinEditPort = new SpinEdit();
        private readonly HttpRequestControl _httpRequestControl = new HttpRequestControl { Dock = DockStyle.Fill };
        /// <summary>
        /// Kept so ShowProtocol can hide the TCP rows.
        /// </summary>
        private readonly DevExpress.XtraLayout.LayoutControlItem _lciIpAddress;
        private readonly DevExpress.XtraLayout.LayoutControlItem _lciPort;

        public GCDestinationSendControl()
        {
            // The lookup holds ProtocolType names as strings; Protocol_EditValueChanged parses the
            // chosen name back, for example "Tcp" to ProtocolType.Tcp.
            _lookUpEditProtocol.Properties.DataSource = new List<string>(Enum.GetNames(typeof(ProtocolType)));
            _layoutControl.Root.AddItem("Protocol:", _lookUpEditProtocol);
            _layoutControl.Root.AddItem("Timeout (sec):", _spinEditTimeout);
            _lciIpAddress = _layoutControl.Root.AddItem("IP address:", _textEditIpAddress);
            _lciPort = _layoutControl.Root.AddItem("Port:", _spinEditPort);
            // The Fill control is added before the Top one. WinForms docks the later-added control
            // first, so the layout takes the top strip and the request control fills the space
            // below it.
            _groupControl.Controls.Add(_httpRequestControl);
            _groupControl.Controls.Add(_layoutControl);
            Controls.Add(_groupControl);

            _lookUpEditProtocol.EditValueChanged += Protocol_EditValueChanged;
            _spinEditTimeout.EditValueChanged += Timeout_EditValueChanged;
            _textEditIpAddress.EditValueChanged += IpAddress_EditValueChanged;
            _spinEditPort.EditValueChanged += Port_EditValueChanged;
        }

        public void SetTransformation(Transformation transformation)
        {
            SendData sendData = transformation.SendData;
            _lookUpEditProtocol.EditValue = sendData.ProtocolType.ToString();
            _spinEditTimeout.EditValue = sendData.TimeoutSec;
            _textEditIpAddress.EditValue = sendData.TcpData.IpAddress ?? "";
            _spinEditPort.EditValue = sendData.TcpData.Port;
            _httpRequestControl.SetData(sendData.RestApiData);
            // Called directly because the protocol handler does not update visibility while
            // changes are not observed.
            ShowProtocol(sendData.ProtocolType);
        }

        /// <summary>TCP shows the address and port, HTTP the request.</summary>
        private void ShowProtocol(ProtocolType protocolType)
        {
            _lciIpAddress.Visibility = protocolType == ProtocolType.Tcp ? LayoutVisibility.Always : LayoutVisibility.Never;
            _lciPort.Visibility = protocolType == ProtocolType.Tcp ? LayoutVisibility.Always : LayoutVisibility.Never;
            _httpRequestControl.Visible = protocolType == ProtocolType.Http;
            // With TCP the layout keeps 120 pixels for its four rows; otherwise 64 leaves room for
            // protocol and timeout. A value that is neither TCP nor HTTP shows neither the TCP
            // rows nor the request control.
            _layoutControl.Height = protocolType == ProtocolType.Tcp ? 120 : 64;
        }

        private void Protocol_EditValueChanged(object sender, EventArgs e)
        {
            // A cleared lookup has no name to parse, so nothing is stored.
            if (!DataManager.ObserveChanges || _lookUpEditProtocol.EditValue == null) return;
            DataManager.CurrentTransformation.SendData.ProtocolType = (ProtocolType)Enum.Parse(typeof(ProtocolType), _lookUpEditProtocol.EditValue.ToString());
            ShowProtocol(DataManager.CurrentTransformation.SendData.ProtocolType);
        }

        private void Timeout_EditValueChanged(object sender, EventArgs e)
        {
            if (!DataManager.ObserveChanges) return;
            // Convert.ToInt32 rounds a fractional spin value to the nearest integer, halves to
            // even, so 2.5 becomes 2.
            DataManager.CurrentTransformation.SendData.TimeoutSec = Convert.ToInt32(_spinEditTimeout.EditValue);
        }

        private void IpAddress_EditValueChanged(object sender, EventArgs e)
        {
            if (!DataManager.ObserveChanges) return;
            DataManager.CurrentTransformation.SendData.TcpData.IpAddress = _textEditIpAddress.EditValue.ToString();
        }

        private void Port_EditValueChanged(object sender, EventArgs e)
        {
            if (!DataManager.ObserveChanges) return;
            DataManager.CurrentTransformation.SendData.TcpData.Port = Convert.ToInt32(_spinEditPort.EditValue);
        }
    }
}
