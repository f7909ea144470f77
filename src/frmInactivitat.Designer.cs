namespace EvdaLio
{
    partial class frmInactivitat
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmInactivitat));
            this.lblInactivitatInfo = new System.Windows.Forms.Label();
            this.lblInactHora = new System.Windows.Forms.Label();
            this.lblInactTemps = new System.Windows.Forms.Label();
            this.btnInactMantenir = new System.Windows.Forms.Button();
            this.btnInactDescartar = new System.Windows.Forms.Button();
            this.btnInactDescartarCont = new System.Windows.Forms.Button();
            this.btnInactAfegirTasca = new System.Windows.Forms.Button();
            this.btnInactNovaDescartar = new System.Windows.Forms.Button();
            this.lblInactivitatMotiu = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblInactivitatInfo
            // 
            resources.ApplyResources(this.lblInactivitatInfo, "lblInactivitatInfo");
            this.lblInactivitatInfo.Name = "lblInactivitatInfo";
            // 
            // lblInactHora
            // 
            resources.ApplyResources(this.lblInactHora, "lblInactHora");
            this.lblInactHora.Name = "lblInactHora";
            // 
            // lblInactTemps
            // 
            resources.ApplyResources(this.lblInactTemps, "lblInactTemps");
            this.lblInactTemps.Name = "lblInactTemps";
            // 
            // btnInactMantenir
            // 
            resources.ApplyResources(this.btnInactMantenir, "btnInactMantenir");
            this.btnInactMantenir.Name = "btnInactMantenir";
            this.btnInactMantenir.UseVisualStyleBackColor = true;
            this.btnInactMantenir.Click += new System.EventHandler(this.btnInactMantenir_Click);
            // 
            // btnInactDescartar
            // 
            resources.ApplyResources(this.btnInactDescartar, "btnInactDescartar");
            this.btnInactDescartar.Name = "btnInactDescartar";
            this.btnInactDescartar.UseVisualStyleBackColor = true;
            this.btnInactDescartar.Click += new System.EventHandler(this.btnInactDescartar_Click);
            // 
            // btnInactDescartarCont
            // 
            resources.ApplyResources(this.btnInactDescartarCont, "btnInactDescartarCont");
            this.btnInactDescartarCont.Name = "btnInactDescartarCont";
            this.btnInactDescartarCont.UseVisualStyleBackColor = true;
            this.btnInactDescartarCont.Click += new System.EventHandler(this.btnInactDescartarCont_Click);
            // 
            // btnInactAfegirTasca
            // 
            resources.ApplyResources(this.btnInactAfegirTasca, "btnInactAfegirTasca");
            this.btnInactAfegirTasca.Name = "btnInactAfegirTasca";
            this.btnInactAfegirTasca.UseVisualStyleBackColor = true;
            this.btnInactAfegirTasca.Click += new System.EventHandler(this.btnInactAfegirTasca_Click);
            // 
            // btnInactNovaDescartar
            // 
            resources.ApplyResources(this.btnInactNovaDescartar, "btnInactNovaDescartar");
            this.btnInactNovaDescartar.Name = "btnInactNovaDescartar";
            this.btnInactNovaDescartar.UseVisualStyleBackColor = true;
            this.btnInactNovaDescartar.Click += new System.EventHandler(this.btnInactNovaDescartar_Click);
            // 
            // lblInactivitatMotiu
            // 
            resources.ApplyResources(this.lblInactivitatMotiu, "lblInactivitatMotiu");
            this.lblInactivitatMotiu.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblInactivitatMotiu.Name = "lblInactivitatMotiu";
            // 
            // frmInactivitat
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.lblInactivitatMotiu);
            this.Controls.Add(this.btnInactNovaDescartar);
            this.Controls.Add(this.btnInactAfegirTasca);
            this.Controls.Add(this.btnInactDescartarCont);
            this.Controls.Add(this.btnInactDescartar);
            this.Controls.Add(this.btnInactMantenir);
            this.Controls.Add(this.lblInactTemps);
            this.Controls.Add(this.lblInactHora);
            this.Controls.Add(this.lblInactivitatInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmInactivitat";
            this.Load += new System.EventHandler(this.frmInactivitat_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblInactivitatInfo;
        private System.Windows.Forms.Label lblInactHora;
        private System.Windows.Forms.Label lblInactTemps;
        private System.Windows.Forms.Button btnInactMantenir;
        private System.Windows.Forms.Button btnInactDescartar;
        private System.Windows.Forms.Button btnInactDescartarCont;
        private System.Windows.Forms.Button btnInactAfegirTasca;
        private System.Windows.Forms.Button btnInactNovaDescartar;
        private System.Windows.Forms.Label lblInactivitatMotiu;
    }
}
