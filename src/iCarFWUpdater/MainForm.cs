/*
 * Fills the firmware and port lists when the form loads, then sends both buttons through
 * RunWriter. RunWriter resolves the chosen firmware and port, runs the action under a wait cursor
 * and turns any exception into an error box. Combo box indexes stand for positions in
 * Firmware.Firmwares and _ports, since each item is added in that list's order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace iCarFWUpdater
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Ports in the same order as their texts in comboBoxPort, so a selected index finds its
        /// port.
        /// </summary>
        List<SerialPortInfo> _ports;

        public MainForm()
        {
            InitializeComponent();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // A failed read only warns, so the form still opens, possibly with an empty firmware
            // list.
            if (!Firmware.ReadFirmwareList())
            {
                MessageBox.Show("ファームウェアデータを読み込めませんでした", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            foreach (Firmware firm in Firmware.Firmwares)
            {
                comboBoxFirmware.Items.Add(firm.Name + "  " + firm.Version + "  " + firm.Date);
            }
            if (comboBoxFirmware.Items.Count > 0)
            {
                comboBoxFirmware.SelectedIndex = 0;
            }

            _ports = SerialPortInfo.GetAllPorts();
            foreach (SerialPortInfo port in _ports)
            {
                string text = port.PortName;
                if (port.Bus != "")
                {
                    text += "  " + port.Bus;
                }
                // The IDs are shown when either one is nonzero, as four hex digits: a Vid of
                // 0x1234 gives VID:1234.
                if (port.Vid != 0 || port.Pid != 0)
                {
                    text += string.Format("  VID:{0:X4} PID:{1:X4}", port.Vid, port.Pid);
                }
                comboBoxPort.Items.Add(text);
            }
        }

        private void buttonRead_Click(object sender, EventArgs e)
        {
            RunWriter((firm, param) => labelVersion.Text = firm.ReadVersion(param));
        }

        private void buttonWrite_Click(object sender, EventArgs e)
        {
            if (RunWriter((firm, param) => firm.Write(param)))
            {
                MessageBox.Show("書き込みが完了しました", Text);
            }
        }

        private bool RunWriter(Action<Firmware, FirmwareWriterParam> action)
        {
            // With no firmware selected, nothing runs and false returns without a message.
            if (comboBoxFirmware.SelectedIndex < 0)
            {
                return false;
            }
            FirmwareWriterParam param = new FirmwareWriterParam();
            // 一覧から選んだポートはその名前、入力されたポートは入力のまま
            param.PortName = comboBoxPort.SelectedIndex >= 0 ? _ports[comboBoxPort.SelectedIndex].PortName : comboBoxPort.Text;
            Cursor = Cursors.WaitCursor;
            try
            {
                action(Firmware.Firmwares[comboBoxFirmware.SelectedIndex], param);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                // Restored in finally, so an exception never leaves the wait cursor on.
                Cursor = Cursors.Default;
            }
        }
    }
}
