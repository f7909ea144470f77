namespace EvdaLio
{
    partial class frmLlistat
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLlistat));
            this.dtpDataInici = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.dtpDataFinal = new System.Windows.Forms.DateTimePicker();
            this.btnFiltrePrint = new System.Windows.Forms.Button();
            this.txtFiltreRuta = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.folderBrowserDialogPrint = new System.Windows.Forms.FolderBrowserDialog();
            this.btnFiltreCercarRuta = new System.Windows.Forms.Button();
            this.prgBarLlistat = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // dtpDataInici
            // 
            resources.ApplyResources(this.dtpDataInici, "dtpDataInici");
            this.dtpDataInici.Name = "dtpDataInici";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // dtpDataFinal
            // 
            resources.ApplyResources(this.dtpDataFinal, "dtpDataFinal");
            this.dtpDataFinal.Name = "dtpDataFinal";
            // 
            // btnFiltrePrint
            // 
            resources.ApplyResources(this.btnFiltrePrint, "btnFiltrePrint");
            this.btnFiltrePrint.Name = "btnFiltrePrint";
            this.btnFiltrePrint.UseVisualStyleBackColor = true;
            this.btnFiltrePrint.Click += new System.EventHandler(this.btnFiltrePrint_Click);
            // 
            // txtFiltreRuta
            // 
            resources.ApplyResources(this.txtFiltreRuta, "txtFiltreRuta");
            this.txtFiltreRuta.Name = "txtFiltreRuta";
            this.txtFiltreRuta.Click += new System.EventHandler(this.txtFiltreRuta_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // btnFiltreCercarRuta
            // 
            this.btnFiltreCercarRuta.BackgroundImage = global::EvdaLio.Properties.Resources.Zoom_16x;
            resources.ApplyResources(this.btnFiltreCercarRuta, "btnFiltreCercarRuta");
            this.btnFiltreCercarRuta.Name = "btnFiltreCercarRuta";
            this.btnFiltreCercarRuta.UseVisualStyleBackColor = true;
            this.btnFiltreCercarRuta.Click += new System.EventHandler(this.btnFiltreCercarRuta_Click);
            // 
            // prgBarLlistat
            // 
            resources.ApplyResources(this.prgBarLlistat, "prgBarLlistat");
            this.prgBarLlistat.Name = "prgBarLlistat";
            // 
            // frmLlistat
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.prgBarLlistat);
            this.Controls.Add(this.btnFiltreCercarRuta);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtFiltreRuta);
            this.Controls.Add(this.btnFiltrePrint);
            this.Controls.Add(this.dtpDataFinal);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dtpDataInici);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLlistat";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.frmLlistat_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DateTimePicker dtpDataInici;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dtpDataFinal;
        private System.Windows.Forms.Button btnFiltrePrint;
        private System.Windows.Forms.TextBox txtFiltreRuta;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogPrint;
        private System.Windows.Forms.Button btnFiltreCercarRuta;
        private System.Windows.Forms.ProgressBar prgBarLlistat;
    }
}
