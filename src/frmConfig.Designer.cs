namespace EvdaLio
{
    partial class frmConfig
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConfig));
            this.tabControlConfig = new System.Windows.Forms.TabControl();
            this.tpConfig1 = new System.Windows.Forms.TabPage();
            this.btnConfigConfirmarNom = new System.Windows.Forms.Button();
            this.btnConfigEditarNomGrup = new System.Windows.Forms.Button();
            this.txtConfigNomGrup = new System.Windows.Forms.TextBox();
            this.cmbConfigIdioma = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblConfigSeparadorGeneral = new System.Windows.Forms.Label();
            this.lblConfigCondInactius = new System.Windows.Forms.Label();
            this.chkConfigVeureInactius = new System.Windows.Forms.CheckBox();
            this.lblConfigEmpresa = new System.Windows.Forms.Label();
            this.btnConfigCanviGrup = new System.Windows.Forms.Button();
            this.rb5ConfigGrup = new System.Windows.Forms.RadioButton();
            this.rb4ConfigGrup = new System.Windows.Forms.RadioButton();
            this.lblConfigNomValue = new System.Windows.Forms.Label();
            this.rb3ConfigGrup = new System.Windows.Forms.RadioButton();
            this.rb2ConfigGrup = new System.Windows.Forms.RadioButton();
            this.rb1ConfigGrup = new System.Windows.Forms.RadioButton();
            this.lblConfigAguparPer = new System.Windows.Forms.Label();
            this.btnConfigTancarSessio = new System.Windows.Forms.Button();
            this.llblConfigPassword = new System.Windows.Forms.LinkLabel();
            this.lblConfigEmailValue = new System.Windows.Forms.Label();
            this.lblConfigEmail = new System.Windows.Forms.Label();
            this.lblConfigNom = new System.Windows.Forms.Label();
            this.tpConfig2 = new System.Windows.Forms.TabPage();
            this.lblConfigInactivitatMin = new System.Windows.Forms.Label();
            this.txtConfigTempsInact = new System.Windows.Forms.TextBox();
            this.lblConfigAvisos2 = new System.Windows.Forms.Label();
            this.chkbxConfigAvisos = new System.Windows.Forms.CheckBox();
            this.lblConfigAvisos1 = new System.Windows.Forms.Label();
            this.tpConfig5 = new System.Windows.Forms.TabPage();
            this.chkConfigDim1Required = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnConfigSyncForcat = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.chkConfigActzDescripcions = new System.Windows.Forms.CheckBox();
            this.btnConfigEliminarBD = new System.Windows.Forms.Button();
            this.btnConfigTraspasDades = new System.Windows.Forms.Button();
            this.lblVersio = new System.Windows.Forms.Label();
            this.lblVersioApp = new System.Windows.Forms.Label();
            this.lblConfigConn = new System.Windows.Forms.Label();
            this.lblConfigConnValue = new System.Windows.Forms.Label();
            this.btnConfigSync = new System.Windows.Forms.Button();
            this.lblConfigTest = new System.Windows.Forms.Label();
            this.tabControlConfig.SuspendLayout();
            this.tpConfig1.SuspendLayout();
            this.tpConfig2.SuspendLayout();
            this.tpConfig5.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlConfig
            // 
            resources.ApplyResources(this.tabControlConfig, "tabControlConfig");
            this.tabControlConfig.Controls.Add(this.tpConfig1);
            this.tabControlConfig.Controls.Add(this.tpConfig2);
            this.tabControlConfig.Controls.Add(this.tpConfig5);
            this.tabControlConfig.Name = "tabControlConfig";
            this.tabControlConfig.SelectedIndex = 0;
            // 
            // tpConfig1
            // 
            resources.ApplyResources(this.tpConfig1, "tpConfig1");
            this.tpConfig1.Controls.Add(this.btnConfigConfirmarNom);
            this.tpConfig1.Controls.Add(this.btnConfigEditarNomGrup);
            this.tpConfig1.Controls.Add(this.txtConfigNomGrup);
            this.tpConfig1.Controls.Add(this.cmbConfigIdioma);
            this.tpConfig1.Controls.Add(this.label2);
            this.tpConfig1.Controls.Add(this.lblConfigSeparadorGeneral);
            this.tpConfig1.Controls.Add(this.lblConfigCondInactius);
            this.tpConfig1.Controls.Add(this.chkConfigVeureInactius);
            this.tpConfig1.Controls.Add(this.lblConfigEmpresa);
            this.tpConfig1.Controls.Add(this.btnConfigCanviGrup);
            this.tpConfig1.Controls.Add(this.rb5ConfigGrup);
            this.tpConfig1.Controls.Add(this.rb4ConfigGrup);
            this.tpConfig1.Controls.Add(this.lblConfigNomValue);
            this.tpConfig1.Controls.Add(this.rb3ConfigGrup);
            this.tpConfig1.Controls.Add(this.rb2ConfigGrup);
            this.tpConfig1.Controls.Add(this.rb1ConfigGrup);
            this.tpConfig1.Controls.Add(this.lblConfigAguparPer);
            this.tpConfig1.Controls.Add(this.btnConfigTancarSessio);
            this.tpConfig1.Controls.Add(this.llblConfigPassword);
            this.tpConfig1.Controls.Add(this.lblConfigEmailValue);
            this.tpConfig1.Controls.Add(this.lblConfigEmail);
            this.tpConfig1.Controls.Add(this.lblConfigNom);
            this.tpConfig1.Name = "tpConfig1";
            this.tpConfig1.UseVisualStyleBackColor = true;
            // 
            // btnConfigConfirmarNom
            // 
            resources.ApplyResources(this.btnConfigConfirmarNom, "btnConfigConfirmarNom");
            this.btnConfigConfirmarNom.Image = global::EvdaLio.Properties.Resources.Checkmark_16x;
            this.btnConfigConfirmarNom.Name = "btnConfigConfirmarNom";
            this.btnConfigConfirmarNom.UseVisualStyleBackColor = true;
            this.btnConfigConfirmarNom.Click += new System.EventHandler(this.btnConfigConfirmarNom_Click);
            // 
            // btnConfigEditarNomGrup
            // 
            resources.ApplyResources(this.btnConfigEditarNomGrup, "btnConfigEditarNomGrup");
            this.btnConfigEditarNomGrup.Image = global::EvdaLio.Properties.Resources.Edit_grey_16x;
            this.btnConfigEditarNomGrup.Name = "btnConfigEditarNomGrup";
            this.btnConfigEditarNomGrup.Tag = "Editar nombre del grupo";
            this.btnConfigEditarNomGrup.UseVisualStyleBackColor = true;
            this.btnConfigEditarNomGrup.Click += new System.EventHandler(this.btnConfigEditarNomGrup_Click);
            // 
            // txtConfigNomGrup
            // 
            resources.ApplyResources(this.txtConfigNomGrup, "txtConfigNomGrup");
            this.txtConfigNomGrup.Name = "txtConfigNomGrup";
            this.txtConfigNomGrup.ReadOnly = true;
            this.txtConfigNomGrup.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtConfigNomGrup_KeyDown);
            // 
            // cmbConfigIdioma
            // 
            resources.ApplyResources(this.cmbConfigIdioma, "cmbConfigIdioma");
            this.cmbConfigIdioma.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbConfigIdioma.FormattingEnabled = true;
            this.cmbConfigIdioma.Name = "cmbConfigIdioma";
            this.cmbConfigIdioma.SelectedIndexChanged += new System.EventHandler(this.cmbConfigIdioma_SelectedIndexChanged);
            this.cmbConfigIdioma.SelectionChangeCommitted += new System.EventHandler(this.cmbConfigIdioma_SelectionChangeCommitted);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblConfigSeparadorGeneral
            // 
            resources.ApplyResources(this.lblConfigSeparadorGeneral, "lblConfigSeparadorGeneral");
            this.lblConfigSeparadorGeneral.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblConfigSeparadorGeneral.Name = "lblConfigSeparadorGeneral";
            // 
            // lblConfigCondInactius
            // 
            resources.ApplyResources(this.lblConfigCondInactius, "lblConfigCondInactius");
            this.lblConfigCondInactius.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.lblConfigCondInactius.Name = "lblConfigCondInactius";
            // 
            // chkConfigVeureInactius
            // 
            resources.ApplyResources(this.chkConfigVeureInactius, "chkConfigVeureInactius");
            this.chkConfigVeureInactius.Name = "chkConfigVeureInactius";
            this.chkConfigVeureInactius.UseVisualStyleBackColor = true;
            this.chkConfigVeureInactius.CheckedChanged += new System.EventHandler(this.chkConfigVeureInactius_CheckedChanged);
            // 
            // lblConfigEmpresa
            // 
            resources.ApplyResources(this.lblConfigEmpresa, "lblConfigEmpresa");
            this.lblConfigEmpresa.Name = "lblConfigEmpresa";
            // 
            // btnConfigCanviGrup
            // 
            resources.ApplyResources(this.btnConfigCanviGrup, "btnConfigCanviGrup");
            this.btnConfigCanviGrup.Name = "btnConfigCanviGrup";
            this.btnConfigCanviGrup.UseVisualStyleBackColor = true;
            this.btnConfigCanviGrup.Click += new System.EventHandler(this.btnConfigCanviGrup_Click);
            // 
            // rb5ConfigGrup
            // 
            resources.ApplyResources(this.rb5ConfigGrup, "rb5ConfigGrup");
            this.rb5ConfigGrup.Name = "rb5ConfigGrup";
            this.rb5ConfigGrup.TabStop = true;
            this.rb5ConfigGrup.UseVisualStyleBackColor = true;
            this.rb5ConfigGrup.Click += new System.EventHandler(this.rb5ConfigGrup_Click);
            // 
            // rb4ConfigGrup
            // 
            resources.ApplyResources(this.rb4ConfigGrup, "rb4ConfigGrup");
            this.rb4ConfigGrup.Name = "rb4ConfigGrup";
            this.rb4ConfigGrup.TabStop = true;
            this.rb4ConfigGrup.UseVisualStyleBackColor = true;
            this.rb4ConfigGrup.Click += new System.EventHandler(this.rb4ConfigGrup_Click);
            // 
            // lblConfigNomValue
            // 
            resources.ApplyResources(this.lblConfigNomValue, "lblConfigNomValue");
            this.lblConfigNomValue.Name = "lblConfigNomValue";
            // 
            // rb3ConfigGrup
            // 
            resources.ApplyResources(this.rb3ConfigGrup, "rb3ConfigGrup");
            this.rb3ConfigGrup.Name = "rb3ConfigGrup";
            this.rb3ConfigGrup.UseVisualStyleBackColor = true;
            this.rb3ConfigGrup.Click += new System.EventHandler(this.rb3ConfigGrup_Click);
            // 
            // rb2ConfigGrup
            // 
            resources.ApplyResources(this.rb2ConfigGrup, "rb2ConfigGrup");
            this.rb2ConfigGrup.Name = "rb2ConfigGrup";
            this.rb2ConfigGrup.UseVisualStyleBackColor = true;
            this.rb2ConfigGrup.Click += new System.EventHandler(this.rb2ConfigGrup_Click);
            // 
            // rb1ConfigGrup
            // 
            resources.ApplyResources(this.rb1ConfigGrup, "rb1ConfigGrup");
            this.rb1ConfigGrup.Checked = true;
            this.rb1ConfigGrup.Name = "rb1ConfigGrup";
            this.rb1ConfigGrup.TabStop = true;
            this.rb1ConfigGrup.UseVisualStyleBackColor = true;
            this.rb1ConfigGrup.Click += new System.EventHandler(this.rb1ConfigGrup_Click);
            // 
            // lblConfigAguparPer
            // 
            resources.ApplyResources(this.lblConfigAguparPer, "lblConfigAguparPer");
            this.lblConfigAguparPer.Name = "lblConfigAguparPer";
            // 
            // btnConfigTancarSessio
            // 
            resources.ApplyResources(this.btnConfigTancarSessio, "btnConfigTancarSessio");
            this.btnConfigTancarSessio.Name = "btnConfigTancarSessio";
            this.btnConfigTancarSessio.UseVisualStyleBackColor = true;
            this.btnConfigTancarSessio.Click += new System.EventHandler(this.btnConfigTancarSessio_Click);
            // 
            // llblConfigPassword
            // 
            resources.ApplyResources(this.llblConfigPassword, "llblConfigPassword");
            this.llblConfigPassword.Name = "llblConfigPassword";
            this.llblConfigPassword.TabStop = true;
            this.llblConfigPassword.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llblConfigPassword_LinkClicked);
            // 
            // lblConfigEmailValue
            // 
            resources.ApplyResources(this.lblConfigEmailValue, "lblConfigEmailValue");
            this.lblConfigEmailValue.Name = "lblConfigEmailValue";
            // 
            // lblConfigEmail
            // 
            resources.ApplyResources(this.lblConfigEmail, "lblConfigEmail");
            this.lblConfigEmail.Name = "lblConfigEmail";
            // 
            // lblConfigNom
            // 
            resources.ApplyResources(this.lblConfigNom, "lblConfigNom");
            this.lblConfigNom.Name = "lblConfigNom";
            // 
            // tpConfig2
            // 
            resources.ApplyResources(this.tpConfig2, "tpConfig2");
            this.tpConfig2.Controls.Add(this.lblConfigInactivitatMin);
            this.tpConfig2.Controls.Add(this.txtConfigTempsInact);
            this.tpConfig2.Controls.Add(this.lblConfigAvisos2);
            this.tpConfig2.Controls.Add(this.chkbxConfigAvisos);
            this.tpConfig2.Controls.Add(this.lblConfigAvisos1);
            this.tpConfig2.Name = "tpConfig2";
            this.tpConfig2.UseVisualStyleBackColor = true;
            // 
            // lblConfigInactivitatMin
            // 
            resources.ApplyResources(this.lblConfigInactivitatMin, "lblConfigInactivitatMin");
            this.lblConfigInactivitatMin.Name = "lblConfigInactivitatMin";
            // 
            // txtConfigTempsInact
            // 
            resources.ApplyResources(this.txtConfigTempsInact, "txtConfigTempsInact");
            this.txtConfigTempsInact.Name = "txtConfigTempsInact";
            this.txtConfigTempsInact.TextChanged += new System.EventHandler(this.txtConfigTempsInact_TextChanged);
            // 
            // lblConfigAvisos2
            // 
            resources.ApplyResources(this.lblConfigAvisos2, "lblConfigAvisos2");
            this.lblConfigAvisos2.Name = "lblConfigAvisos2";
            // 
            // chkbxConfigAvisos
            // 
            resources.ApplyResources(this.chkbxConfigAvisos, "chkbxConfigAvisos");
            this.chkbxConfigAvisos.Checked = true;
            this.chkbxConfigAvisos.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkbxConfigAvisos.Name = "chkbxConfigAvisos";
            this.chkbxConfigAvisos.UseVisualStyleBackColor = true;
            this.chkbxConfigAvisos.CheckedChanged += new System.EventHandler(this.chkbxConfigAvisos_CheckedChanged);
            this.chkbxConfigAvisos.Click += new System.EventHandler(this.chkbxConfigAvisos_Click);
            this.chkbxConfigAvisos.MouseClick += new System.Windows.Forms.MouseEventHandler(this.chkbxConfigAvisos_MouseClick);
            // 
            // lblConfigAvisos1
            // 
            resources.ApplyResources(this.lblConfigAvisos1, "lblConfigAvisos1");
            this.lblConfigAvisos1.Name = "lblConfigAvisos1";
            // 
            // tpConfig5
            // 
            resources.ApplyResources(this.tpConfig5, "tpConfig5");
            this.tpConfig5.BackColor = System.Drawing.SystemColors.Window;
            this.tpConfig5.Controls.Add(this.chkConfigDim1Required);
            this.tpConfig5.Controls.Add(this.label4);
            this.tpConfig5.Controls.Add(this.label3);
            this.tpConfig5.Controls.Add(this.btnConfigSyncForcat);
            this.tpConfig5.Controls.Add(this.label1);
            this.tpConfig5.Controls.Add(this.chkConfigActzDescripcions);
            this.tpConfig5.Controls.Add(this.btnConfigEliminarBD);
            this.tpConfig5.Controls.Add(this.btnConfigTraspasDades);
            this.tpConfig5.Name = "tpConfig5";
            // 
            // chkConfigDim1Required
            // 
            resources.ApplyResources(this.chkConfigDim1Required, "chkConfigDim1Required");
            this.chkConfigDim1Required.Name = "chkConfigDim1Required";
            this.chkConfigDim1Required.UseVisualStyleBackColor = true;
            this.chkConfigDim1Required.CheckedChanged += new System.EventHandler(this.chkConfigDim1Required_CheckedChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label3.Name = "label3";
            // 
            // btnConfigSyncForcat
            // 
            resources.ApplyResources(this.btnConfigSyncForcat, "btnConfigSyncForcat");
            this.btnConfigSyncForcat.Image = global::EvdaLio.Properties.Resources.Synchronize_grey_16x;
            this.btnConfigSyncForcat.Name = "btnConfigSyncForcat";
            this.btnConfigSyncForcat.UseVisualStyleBackColor = true;
            this.btnConfigSyncForcat.Click += new System.EventHandler(this.btnConfigSyncForcat_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // chkConfigActzDescripcions
            // 
            resources.ApplyResources(this.chkConfigActzDescripcions, "chkConfigActzDescripcions");
            this.chkConfigActzDescripcions.Name = "chkConfigActzDescripcions";
            this.chkConfigActzDescripcions.UseVisualStyleBackColor = true;
            this.chkConfigActzDescripcions.CheckedChanged += new System.EventHandler(this.chkConfigActzDescripcions_CheckedChanged);
            // 
            // btnConfigEliminarBD
            // 
            resources.ApplyResources(this.btnConfigEliminarBD, "btnConfigEliminarBD");
            this.btnConfigEliminarBD.BackColor = System.Drawing.Color.IndianRed;
            this.btnConfigEliminarBD.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnConfigEliminarBD.FlatAppearance.BorderColor = System.Drawing.Color.IndianRed;
            this.btnConfigEliminarBD.FlatAppearance.BorderSize = 0;
            this.btnConfigEliminarBD.Name = "btnConfigEliminarBD";
            this.btnConfigEliminarBD.UseVisualStyleBackColor = false;
            this.btnConfigEliminarBD.Click += new System.EventHandler(this.btnConfigEliminarBD_Click);
            // 
            // btnConfigTraspasDades
            // 
            resources.ApplyResources(this.btnConfigTraspasDades, "btnConfigTraspasDades");
            this.btnConfigTraspasDades.Image = global::EvdaLio.Properties.Resources.Share_16x;
            this.btnConfigTraspasDades.Name = "btnConfigTraspasDades";
            this.btnConfigTraspasDades.UseVisualStyleBackColor = true;
            this.btnConfigTraspasDades.Click += new System.EventHandler(this.btnConfigTraspasDades_Click);
            // 
            // lblVersio
            // 
            resources.ApplyResources(this.lblVersio, "lblVersio");
            this.lblVersio.Name = "lblVersio";
            // 
            // lblVersioApp
            // 
            resources.ApplyResources(this.lblVersioApp, "lblVersioApp");
            this.lblVersioApp.Name = "lblVersioApp";
            // 
            // lblConfigConn
            // 
            resources.ApplyResources(this.lblConfigConn, "lblConfigConn");
            this.lblConfigConn.Name = "lblConfigConn";
            // 
            // lblConfigConnValue
            // 
            resources.ApplyResources(this.lblConfigConnValue, "lblConfigConnValue");
            this.lblConfigConnValue.Name = "lblConfigConnValue";
            // 
            // btnConfigSync
            // 
            resources.ApplyResources(this.btnConfigSync, "btnConfigSync");
            this.btnConfigSync.Image = global::EvdaLio.Properties.Resources.Synchronize_grey_16x;
            this.btnConfigSync.Name = "btnConfigSync";
            this.btnConfigSync.Tag = "Sincronitzar registres";
            this.btnConfigSync.UseVisualStyleBackColor = true;
            this.btnConfigSync.Click += new System.EventHandler(this.btnConfigSync_Click);
            // 
            // lblConfigTest
            // 
            resources.ApplyResources(this.lblConfigTest, "lblConfigTest");
            this.lblConfigTest.Name = "lblConfigTest";
            // 
            // frmConfig
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblConfigTest);
            this.Controls.Add(this.btnConfigSync);
            this.Controls.Add(this.lblConfigConnValue);
            this.Controls.Add(this.lblConfigConn);
            this.Controls.Add(this.lblVersioApp);
            this.Controls.Add(this.lblVersio);
            this.Controls.Add(this.tabControlConfig);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmConfig";
            this.Load += new System.EventHandler(this.frmConfig_Load);
            this.tabControlConfig.ResumeLayout(false);
            this.tpConfig1.ResumeLayout(false);
            this.tpConfig1.PerformLayout();
            this.tpConfig2.ResumeLayout(false);
            this.tpConfig2.PerformLayout();
            this.tpConfig5.ResumeLayout(false);
            this.tpConfig5.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TabControl tabControlConfig;
        private System.Windows.Forms.TabPage tpConfig1;
        private System.Windows.Forms.TabPage tpConfig2;
        private System.Windows.Forms.Label lblVersio;
        private System.Windows.Forms.Label lblVersioApp;
        private System.Windows.Forms.Label lblConfigNom;
        private System.Windows.Forms.Label lblConfigEmail;
        private System.Windows.Forms.Label lblConfigEmailValue;
        private System.Windows.Forms.LinkLabel llblConfigPassword;
        private System.Windows.Forms.Button btnConfigTancarSessio;
        private System.Windows.Forms.TabPage tpConfig5;
        private System.Windows.Forms.Label lblConfigAvisos1;
        private System.Windows.Forms.CheckBox chkbxConfigAvisos;
        private System.Windows.Forms.Label lblConfigAvisos2;
        private System.Windows.Forms.TextBox txtConfigTempsInact;
        private System.Windows.Forms.Label lblConfigAguparPer;
        private System.Windows.Forms.RadioButton rb3ConfigGrup;
        private System.Windows.Forms.RadioButton rb2ConfigGrup;
        private System.Windows.Forms.RadioButton rb1ConfigGrup;
        private System.Windows.Forms.Label lblConfigNomValue;
        private System.Windows.Forms.Label lblConfigConn;
        private System.Windows.Forms.Label lblConfigConnValue;
        private System.Windows.Forms.Label lblConfigInactivitatMin;
        private System.Windows.Forms.RadioButton rb4ConfigGrup;
        private System.Windows.Forms.Button btnConfigTraspasDades;
        private System.Windows.Forms.Button btnConfigSync;
        private System.Windows.Forms.RadioButton rb5ConfigGrup;
        private System.Windows.Forms.Button btnConfigEliminarBD;
        private System.Windows.Forms.Button btnConfigCanviGrup;
        private System.Windows.Forms.Label lblConfigEmpresa;
        private System.Windows.Forms.CheckBox chkConfigVeureInactius;
        private System.Windows.Forms.Label lblConfigCondInactius;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkConfigActzDescripcions;
        private System.Windows.Forms.Label lblConfigSeparadorGeneral;
        private System.Windows.Forms.Label lblConfigTest;
        private System.Windows.Forms.Button btnConfigSyncForcat;
        private System.Windows.Forms.ComboBox cmbConfigIdioma;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtConfigNomGrup;
        private System.Windows.Forms.Button btnConfigEditarNomGrup;
        private System.Windows.Forms.Button btnConfigConfirmarNom;
        private System.Windows.Forms.CheckBox chkConfigDim1Required;
    }
}
