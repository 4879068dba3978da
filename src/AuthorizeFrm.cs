/*
 * Runs a dialog that activates or deactivates the product licence, either online with a serial
 * number or by importing a .lic file, and collects machine details for support. The radio group's
 * selected index drives m_ActivationOnLine, which SetControls reads to switch between the
 * serial-number inputs and the licence-file inputs. The Activate button goes through
 * ActivateLicense, which calls ActivateSN online, or in file mode moves the chosen file into the
 * app-data folder and refreshes the activation info. Other buttons copy the machine key to the
 * clipboard or write an info file and open it in Notepad, and OK ends the whole application.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using ILVSLib;

namespace exnAuthorizeApp
{
    public class AuthorizeFrm : ilForm
    {
        SimpleButton sbTest;
        SimpleButton sbActivate;
        SimpleButton sbDeactivate;
        DevExpress.XtraEditors.LabelControl lblSerialNo;
        DevExpress.XtraEditors.TextEdit teSerialNo;
        SimpleButton sbOk;
        /// <summary>
        /// Index 0 is "Activate on line" and index 1 is "Activate by file", so any other index,
        /// including -1 for no selection, counts as file mode.
        /// </summary>
        bool m_ActivationOnLine { get { return rgActivationMode.SelectedIndex == 0; } }
        DevExpress.XtraEditors.RadioGroup rgActivationMode;
        DevExpress.XtraEditors.SimpleButton sbSelectLicFile;
        DevExpress.XtraEditors.TextEdit teLicFile;
        SimpleButton sbCopyMachineKey;
        SimpleButton sbInfo;
        string debugMachineId = null;
        private System.ComponentModel.IContainer components = null;
        public AuthorizeFrm()
        {
            InitializeComponent();
            PrepareControls();

            // The Test button is shown only when ilLIB.DevMode is set.
            sbTest.Visible = ilLIB.DevMode;
            teSerialNo.Text = String.Empty;

            // Starts in online mode; SetControls runs through the SelectedIndexChanged handler
            // only if this assignment actually changes the index.
            rgActivationMode.SelectedIndex = 0;
        }

        void ActivateLicense(string serialNo)
        {
            // Every exception from either mode ends up in the catch below and is shown as its
            // message, so no failure reaches the caller.
            try
            {
                // Licence activatión.
                Licensing.LicenseActivationInfo lai = new Licensing.LicenseActivationInfo(debugMachineId);
                if (m_ActivationOnLine)
                {
                    // A false result shows lai.Message and returns early, which skips the success
                    // message.
                    if (!lai.ActivateSN(serialNo))
                    {
                        ilLIB.MsgBoxRsrc(lai.Message, false);
                        return;
                    }
                }
                else
                {
                    // The licence file is moved, not copied, so it leaves its source folder;
                    // File.Move throws if a file of that name already exists at the destination.
                    File.Move(teLicFile.Text, ILStandardLIB.ilStandardLIB.AppDataFolder + "\\" + Path.GetFileName(teLicFile.Text));
                    // This runs only when the move succeeded, because a throwing move jumps to the
                    // catch.
                    lai.UpdateActivationInfo(true);
                }

                ilLIB.MsgBoxRsrc("ActivationSuccessful", false);
            }
            catch (Exception ex)
            {
                ilLIB.MsgBox(ex.Message);
            }
        }

        void DeactivateLicense()
        {
            // Unlike ActivateLicense, this uses the parameterless constructor and does not pass
            // debugMachineId.
            Licensing.LicenseActivationInfo lai = new Licensing.LicenseActivationInfo();
            lai.DeactivateLicense();
        }

        private void sbActivate_Click(object sender, EventArgs e)
        {
            // Trimming drops spaces or line breaks picked up when a serial number is pasted.
            ActivateLicense(teSerialNo.Text.Trim());
        }

        private void sbDeactivate_Click(object sender, EventArgs e)
        {
            // The same resource string serves as both the text and the caption, and answering No
            // returns before anything is deactivated.
            if (XtraMessageBox.Show(ILStandardLIB.ilStandardLIB.RsrcMngr.GetStrRsrc("DeactivateLicense"),
                ILStandardLIB.ilStandardLIB.RsrcMngr.GetStrRsrc("DeactivateLicense"), MessageBoxButtons.YesNo) == DialogResult.No) return;

            DeactivateLicense();
        }

        private void sbOk_Click(object sender, EventArgs e)
        {
            // Exit closes every form and ends the message loop, so Main returns.
            Application.Exit();
        }

        private void sbSelectLicFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "lic files (*.lic)|*.lic";
            // Cancelling leaves any earlier path in teLicFile unchanged.
            if (ofd.ShowDialog() != DialogResult.OK)
                return;
            teLicFile.Text = ofd.FileName;
            // In file mode this enables Activate as soon as a path is filled in.
            SetControls();
        }

        private void SetControls()
        {
            lblSerialNo.Enabled = m_ActivationOnLine;
            teSerialNo.Enabled = m_ActivationOnLine;
            sbSelectLicFile.Enabled = !m_ActivationOnLine;
            teLicFile.Enabled = !m_ActivationOnLine;
            // In file mode with an empty path, Activate is disabled; online mode always enables
            // it, even when the serial box is empty.
            sbActivate.Enabled = m_ActivationOnLine || !String.IsNullOrEmpty(teLicFile.Text);
        }

        private void rgActivationMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetControls();
        }

        private void sbTest_Click(object sender, EventArgs e)
        {
        }

        private void sbCopyMachineKey_Click(object sender, EventArgs e)
        {
            Activatar.ProductLicenseManager lic = new Activatar.ProductLicenseManager();
            // The key is read outside the try, so only clipboard errors are silenced below.
            string machineKey = lic.MachineId;
            try
            {
                Clipboard.SetText(machineKey);
                ilLIB.MsgBoxRsrc("MachineKeyToClipboard", false);
            }
            catch (Exception)
            {
            }
        }

        private void sbInfo_Click(object sender, EventArgs e)
        {
            var strList = new System.Collections.Generic.List<string>();

            var cad = new ILStandardLIB.CommonApplicationData("Syberel", ILStandardLIB.ilStandardLIB.ApplicationName, true);
            string infoPath = cad.ApplicationFolderPath + "\\Info.txt";
            // The header line reports the folder, not the full file path.
            strList.Add($"Info.txt file : '{cad.ApplicationFolderPath}'");
            strList.Add("");

            strList.Add($"Machine name : {System.Environment.MachineName}");

            // GetValue returns the "" default when the value is missing and null when the key
            // itself is missing.
            object productName = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "ProductName", "");
            // An example line is "Version : <product name> 64bit".
            strList.Add(string.Format("Version : {0} {1}bit", productName, ILStandardLIB.ilStandardLIB.Is64BitMode ? 64 : 32));

            Activatar.ProductLicenseManager lic = new Activatar.ProductLicenseManager();
            strList.Add($"Machine key : {lic.MachineId}");
            strList.Add("");

            string exeName = ILStandardLIB.ilStandardLIB.ApplicationName + ".exe";
            // The relative name resolves against the working directory, so the version and
            // install-date lines appear only when the tool runs from that folder.
            if (File.Exists(exeName))
            {
                System.Diagnostics.FileVersionInfo fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(exeName);
                strList.Add($"{ILStandardLIB.ilStandardLIB.ApplicationName} version : {fvi.FileVersion}");

                string insFile = "unins000.dat";
                if (File.Exists(insFile))
                    strList.Add(string.Format("Installation date : {0}", File.GetCreationTime(insFile)));
            }
            strList.Add("");

            try
            {
                // Any failure while loading the licence is swallowed, so the info file is still
                // written, just without these lines.
                var prdLicences = new Activatar.ProductLicenseManager().LoadLicense(ILStandardLIB.ilStandardLIB.ApplicationName);
                if (prdLicences != null && prdLicences.Info != null)
                {
                    strList.Add($"Serial number : {prdLicences.Info.SerialNumber}");
                    // MachineHash is shown as Base64 so it can be compared by eye with the machine
                    // key above.
                    strList.Add($"License machine key : {Convert.ToBase64String(prdLicences.Info.MachineHash)}");
                }
            }
            catch
            {
            }

            // WriteAllLines overwrites any earlier Info.txt.
            File.WriteAllLines(infoPath, strList);
            Process.Start("notepad.exe", infoPath);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            sbTest = new SimpleButton();
            sbActivate = new SimpleButton();
            sbDeactivate = new SimpleButton();
            lblSerialNo = new DevExpress.XtraEditors.LabelControl();
            teSerialNo = new DevExpress.XtraEditors.TextEdit();
            sbOk = new SimpleButton();
            rgActivationMode = new DevExpress.XtraEditors.RadioGroup();
            sbSelectLicFile = new DevExpress.XtraEditors.SimpleButton();
            teLicFile = new DevExpress.XtraEditors.TextEdit();
            sbCopyMachineKey = new DevExpress.XtraEditors.SimpleButton();
            sbInfo = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)teSerialNo.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)rgActivationMode.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teLicFile.Properties).BeginInit();
            SuspendLayout();
            // 
            // ttcCommon
            // 
            ttcCommon.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 161);
            ttcCommon.Appearance.Options.UseFont = true;
            // 
            // sbTest
            // 
            sbTest.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            sbTest.Location = new System.Drawing.Point(413, 196);
            sbTest.Name = "sbTest";
            sbTest.Size = new System.Drawing.Size(75, 23);
            sbTest.TabIndex = 0;
            sbTest.Text = "Test";
            sbTest.Click += new EventHandler(sbTest_Click);
            // 
            // sbActivate
            // 
            sbActivate.Location = new System.Drawing.Point(21, 12);
            sbActivate.Name = "sbActivate";
            sbActivate.Size = new System.Drawing.Size(120, 23);
            sbActivate.TabIndex = 1;
            sbActivate.Text = "Activate";
            sbActivate.Click += new EventHandler(sbActivate_Click);
            // 
            // sbDeactivate
            // 
            sbDeactivate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            sbDeactivate.Location = new System.Drawing.Point(563, 12);
            sbDeactivate.Name = "sbDeactivate";
            sbDeactivate.Size = new System.Drawing.Size(123, 23);
            sbDeactivate.TabIndex = 2;
            sbDeactivate.Text = "Deactivate";
            sbDeactivate.Click += new EventHandler(sbDeactivate_Click);
            // 
            // lblSerialNo
            // 
            lblSerialNo.Location = new System.Drawing.Point(21, 83);
            lblSerialNo.Name = "lblSerialNo";
            lblSerialNo.Size = new System.Drawing.Size(84, 13);
            lblSerialNo.TabIndex = 3;
            lblSerialNo.Text = "Serial number";
            // 
            // teSerialNo
            // 
            teSerialNo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            teSerialNo.Location = new System.Drawing.Point(226, 80);
            teSerialNo.Name = "teSerialNo";
            teSerialNo.Size = new System.Drawing.Size(460, 20);
            teSerialNo.TabIndex = 4;
            // 
            // sbOk
            // 
            sbOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            sbOk.Location = new System.Drawing.Point(611, 196);
            sbOk.Name = "sbOk";
            sbOk.Size = new System.Drawing.Size(75, 23);
            sbOk.TabIndex = 6;
            sbOk.Text = "OK";
            sbOk.Click += new EventHandler(sbOk_Click);
            // 
            // rgActivationMode
            // 
            rgActivationMode.Location = new System.Drawing.Point(21, 47);
            rgActivationMode.Name = "rgActivationMode";
            rgActivationMode.Properties.Columns = 2;
            rgActivationMode.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] { new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "Activate on line"), new DevExpress.XtraEditors.Controls.RadioGroupItem(2, "Activate by file") });
            rgActivationMode.Size = new System.Drawing.Size(302, 23);
            rgActivationMode.TabIndex = 7;
            rgActivationMode.SelectedIndexChanged += new EventHandler(rgActivationMode_SelectedIndexChanged);
            // 
            // sbSelectLicFile
            // 
            sbSelectLicFile.Location = new System.Drawing.Point(21, 110);
            sbSelectLicFile.Name = "sbSelectLicFile";
            sbSelectLicFile.Size = new System.Drawing.Size(192, 23);
            sbSelectLicFile.TabIndex = 8;
            sbSelectLicFile.Text = "Select license file";
            sbSelectLicFile.Click += new EventHandler(sbSelectLicFile_Click);
            // 
            // teLicFile
            // 
            teLicFile.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            teLicFile.Location = new System.Drawing.Point(226, 112);
            teLicFile.Name = "teLicFile";
            teLicFile.Properties.ReadOnly = true;
            teLicFile.Size = new System.Drawing.Size(460, 20);
            teLicFile.TabIndex = 9;
            // 
            // sbCopyMachineKey
            // 
            sbCopyMachineKey.Location = new System.Drawing.Point(21, 196);
            sbCopyMachineKey.Name = "sbCopyMachineKey";
            sbCopyMachineKey.Size = new System.Drawing.Size(343, 23);
            sbCopyMachineKey.TabIndex = 10;
            sbCopyMachineKey.Text = "Copy machine key";
            sbCopyMachineKey.Click += new EventHandler(sbCopyMachineKey_Click);
            // 
            // sbInfo
            // 
            sbInfo.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            sbInfo.Location = new System.Drawing.Point(21, 167);
            sbInfo.Name = "sbInfo";
            sbInfo.Size = new System.Drawing.Size(343, 23);
            sbInfo.TabIndex = 11;
            sbInfo.Text = "Machine/Application information";
            sbInfo.Click += new EventHandler(sbInfo_Click);
            // 
            // AuthorizeFrm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(709, 231);
            Controls.Add(sbInfo);
            Controls.Add(sbCopyMachineKey);
            Controls.Add(teLicFile);
            Controls.Add(sbSelectLicFile);
            Controls.Add(rgActivationMode);
            Controls.Add(sbOk);
            Controls.Add(teSerialNo);
            Controls.Add(lblSerialNo);
            Controls.Add(sbDeactivate);
            Controls.Add(sbActivate);
            Controls.Add(sbTest);
            IconOptions.Image = Properties.Resources.cube_blue_16;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AuthorizeFrm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Authorize";
            ((System.ComponentModel.ISupportInitialize)teSerialNo.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)rgActivationMode.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teLicFile.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
    }
}
