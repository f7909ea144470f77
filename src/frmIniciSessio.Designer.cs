namespace EvdaLio {
    partial class frmIniciSessio {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmIniciSessio));
            this.btnLogin = new System.Windows.Forms.Button();
            this.txtLoginPasswd = new System.Windows.Forms.TextBox();
            this.txtLoginEmail = new System.Windows.Forms.TextBox();
            this.panelDrag = new System.Windows.Forms.Panel();
            this.lblRecordarContra = new System.Windows.Forms.Label();
            this.flowLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlLogin = new System.Windows.Forms.Panel();
            this.picBoxLogo = new System.Windows.Forms.PictureBox();
            this.lblLoginRegistrar = new System.Windows.Forms.Label();
            this.pnlRegistrar = new System.Windows.Forms.Panel();
            this.btnRegistrarEnrere = new System.Windows.Forms.Button();
            this.btnRegistrarCompte = new System.Windows.Forms.Button();
            this.txtRegistrarPasswd = new System.Windows.Forms.TextBox();
            this.lblRegistrarPasswd = new System.Windows.Forms.Label();
            this.lblRegistrarNom = new System.Windows.Forms.Label();
            this.txtRegistrarNom = new System.Windows.Forms.TextBox();
            this.lblRegistrarEmail = new System.Windows.Forms.Label();
            this.txtRegistrarEmail = new System.Windows.Forms.TextBox();
            this.lnlTitolRegistre = new System.Windows.Forms.Label();
            this.btnIniciTancar = new System.Windows.Forms.Button();
            this.flowLayout.SuspendLayout();
            this.pnlLogin.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxLogo)).BeginInit();
            this.pnlRegistrar.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnLogin
            // 
            this.btnLogin.BackColor = System.Drawing.Color.LightSlateGray;
            this.btnLogin.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnLogin.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnLogin, "btnLogin");
            this.btnLogin.ForeColor = System.Drawing.Color.White;
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.UseVisualStyleBackColor = false;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // txtLoginPasswd
            // 
            resources.ApplyResources(this.txtLoginPasswd, "txtLoginPasswd");
            this.txtLoginPasswd.Name = "txtLoginPasswd";
            this.txtLoginPasswd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtLoginPasswd_KeyDown);
            // 
            // txtLoginEmail
            // 
            this.txtLoginEmail.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.txtLoginEmail, "txtLoginEmail");
            this.txtLoginEmail.Name = "txtLoginEmail";
            // 
            // panelDrag
            // 
            resources.ApplyResources(this.panelDrag, "panelDrag");
            this.panelDrag.Name = "panelDrag";
            // 
            // lblRecordarContra
            // 
            resources.ApplyResources(this.lblRecordarContra, "lblRecordarContra");
            this.lblRecordarContra.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblRecordarContra.Name = "lblRecordarContra";
            this.lblRecordarContra.Click += new System.EventHandler(this.lblLoginRecuperar_Click);
            // 
            // flowLayout
            // 
            this.flowLayout.Controls.Add(this.pnlLogin);
            this.flowLayout.Controls.Add(this.pnlRegistrar);
            resources.ApplyResources(this.flowLayout, "flowLayout");
            this.flowLayout.Name = "flowLayout";
            // 
            // pnlLogin
            // 
            this.pnlLogin.Controls.Add(this.picBoxLogo);
            this.pnlLogin.Controls.Add(this.lblLoginRegistrar);
            this.pnlLogin.Controls.Add(this.lblRecordarContra);
            this.pnlLogin.Controls.Add(this.btnLogin);
            this.pnlLogin.Controls.Add(this.txtLoginPasswd);
            this.pnlLogin.Controls.Add(this.txtLoginEmail);
            resources.ApplyResources(this.pnlLogin, "pnlLogin");
            this.pnlLogin.Name = "pnlLogin";
            // 
            // picBoxLogo
            // 
            resources.ApplyResources(this.picBoxLogo, "picBoxLogo");
            this.picBoxLogo.Image = global::EvdaLio.Properties.Resources.LogoControlTimeV1_4;
            this.picBoxLogo.Name = "picBoxLogo";
            this.picBoxLogo.TabStop = false;
            // 
            // lblLoginRegistrar
            // 
            resources.ApplyResources(this.lblLoginRegistrar, "lblLoginRegistrar");
            this.lblLoginRegistrar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblLoginRegistrar.Name = "lblLoginRegistrar";
            this.lblLoginRegistrar.Click += new System.EventHandler(this.lblLoginRegistrar_Click);
            // 
            // pnlRegistrar
            // 
            this.pnlRegistrar.Controls.Add(this.btnRegistrarEnrere);
            this.pnlRegistrar.Controls.Add(this.btnRegistrarCompte);
            this.pnlRegistrar.Controls.Add(this.txtRegistrarPasswd);
            this.pnlRegistrar.Controls.Add(this.lblRegistrarPasswd);
            this.pnlRegistrar.Controls.Add(this.lblRegistrarNom);
            this.pnlRegistrar.Controls.Add(this.txtRegistrarNom);
            this.pnlRegistrar.Controls.Add(this.lblRegistrarEmail);
            this.pnlRegistrar.Controls.Add(this.txtRegistrarEmail);
            this.pnlRegistrar.Controls.Add(this.lnlTitolRegistre);
            resources.ApplyResources(this.pnlRegistrar, "pnlRegistrar");
            this.pnlRegistrar.Name = "pnlRegistrar";
            // 
            // btnRegistrarEnrere
            // 
            this.btnRegistrarEnrere.BackgroundImage = global::EvdaLio.Properties.Resources.Backwards_disabled_16x;
            resources.ApplyResources(this.btnRegistrarEnrere, "btnRegistrarEnrere");
            this.btnRegistrarEnrere.FlatAppearance.BorderSize = 0;
            this.btnRegistrarEnrere.Name = "btnRegistrarEnrere";
            this.btnRegistrarEnrere.UseVisualStyleBackColor = true;
            this.btnRegistrarEnrere.Click += new System.EventHandler(this.btnRegistrarEnrere_Click);
            // 
            // btnRegistrarCompte
            // 
            resources.ApplyResources(this.btnRegistrarCompte, "btnRegistrarCompte");
            this.btnRegistrarCompte.Name = "btnRegistrarCompte";
            this.btnRegistrarCompte.UseVisualStyleBackColor = true;
            this.btnRegistrarCompte.Click += new System.EventHandler(this.btnRegistrarCompte_Click);
            // 
            // txtRegistrarPasswd
            // 
            resources.ApplyResources(this.txtRegistrarPasswd, "txtRegistrarPasswd");
            this.txtRegistrarPasswd.Name = "txtRegistrarPasswd";
            this.txtRegistrarPasswd.UseSystemPasswordChar = true;
            // 
            // lblRegistrarPasswd
            // 
            resources.ApplyResources(this.lblRegistrarPasswd, "lblRegistrarPasswd");
            this.lblRegistrarPasswd.Name = "lblRegistrarPasswd";
            // 
            // lblRegistrarNom
            // 
            resources.ApplyResources(this.lblRegistrarNom, "lblRegistrarNom");
            this.lblRegistrarNom.Name = "lblRegistrarNom";
            // 
            // txtRegistrarNom
            // 
            resources.ApplyResources(this.txtRegistrarNom, "txtRegistrarNom");
            this.txtRegistrarNom.Name = "txtRegistrarNom";
            // 
            // lblRegistrarEmail
            // 
            resources.ApplyResources(this.lblRegistrarEmail, "lblRegistrarEmail");
            this.lblRegistrarEmail.Name = "lblRegistrarEmail";
            // 
            // txtRegistrarEmail
            // 
            resources.ApplyResources(this.txtRegistrarEmail, "txtRegistrarEmail");
            this.txtRegistrarEmail.Name = "txtRegistrarEmail";
            // 
            // lnlTitolRegistre
            // 
            resources.ApplyResources(this.lnlTitolRegistre, "lnlTitolRegistre");
            this.lnlTitolRegistre.Name = "lnlTitolRegistre";
            // 
            // btnIniciTancar
            // 
            this.btnIniciTancar.BackgroundImage = global::EvdaLio.Properties.Resources.Close_16x;
            resources.ApplyResources(this.btnIniciTancar, "btnIniciTancar");
            this.btnIniciTancar.FlatAppearance.BorderSize = 0;
            this.btnIniciTancar.Name = "btnIniciTancar";
            this.btnIniciTancar.UseVisualStyleBackColor = true;
            this.btnIniciTancar.Click += new System.EventHandler(this.btnIniciTancar_Click);
            // 
            // frmIniciSessio
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnIniciTancar);
            this.Controls.Add(this.panelDrag);
            this.Controls.Add(this.flowLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmIniciSessio";
            this.flowLayout.ResumeLayout(false);
            this.pnlLogin.ResumeLayout(false);
            this.pnlLogin.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxLogo)).EndInit();
            this.pnlRegistrar.ResumeLayout(false);
            this.pnlRegistrar.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.TextBox txtLoginPasswd;
        private System.Windows.Forms.TextBox txtLoginEmail;
        private System.Windows.Forms.Panel panelDrag;
        private System.Windows.Forms.Label lblRecordarContra;
        private System.Windows.Forms.FlowLayoutPanel flowLayout;
        private System.Windows.Forms.Panel pnlLogin;
        private System.Windows.Forms.Panel pnlRegistrar;
        private System.Windows.Forms.Label lblRegistrarEmail;
        private System.Windows.Forms.TextBox txtRegistrarEmail;
        private System.Windows.Forms.Label lnlTitolRegistre;
        private System.Windows.Forms.TextBox txtRegistrarNom;
        private System.Windows.Forms.TextBox txtRegistrarPasswd;
        private System.Windows.Forms.Label lblRegistrarPasswd;
        private System.Windows.Forms.Label lblRegistrarNom;
        private System.Windows.Forms.Button btnRegistrarCompte;
        private System.Windows.Forms.Label lblLoginRegistrar;
        private System.Windows.Forms.Button btnRegistrarEnrere;
        private System.Windows.Forms.PictureBox picBoxLogo;
        private System.Windows.Forms.Button btnIniciTancar;
    }
}
