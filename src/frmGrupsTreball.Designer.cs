namespace EvdaLio
{
	partial class frmGrupsTreball
	{
		/// <summary>
		/// Variable del dissenyador necessària.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Netejar els recursos que s'estan utilitzant.
		/// </summary>
		/// <param name="disposing">true si els recursos administrats s'han de eliminar; false en cas contrari.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Codi generat pel Dissenyador de Windows Forms

		/// <summary>
		/// Mètode necessari per al suport del Dissenyador. No es pot modificar
		/// el contingut d'aquest mètode amb l'editor de codi.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EvdaLio.frmGrupsTreball));
			this.pnlGrupDrag = new System.Windows.Forms.Panel();
			this.lblMainTitol = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lblGrupsTitol = new System.Windows.Forms.Label();
			this.pnlGrups = new System.Windows.Forms.FlowLayoutPanel();
			this.panelSeleccioGrup = new System.Windows.Forms.Panel();
			this.btnGrupTornar = new System.Windows.Forms.Button();
			this.pnlGrupCreat = new System.Windows.Forms.Panel();
			this.btnGrupsCancelarCrear = new System.Windows.Forms.Button();
			this.btnGrupsCrearPersonal = new System.Windows.Forms.Button();
			this.txtGrupsNomGrup = new System.Windows.Forms.TextBox();
			this.lblGrupsNomCrear = new System.Windows.Forms.Label();
			this.lblGrupsCrearGrup = new System.Windows.Forms.Label();
			this.pnlGrupDrag.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.pnlGrups.SuspendLayout();
			this.panelSeleccioGrup.SuspendLayout();
			this.pnlGrupCreat.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlGrupDrag
			// 
			resources.ApplyResources(this.pnlGrupDrag, "pnlGrupDrag");
			this.pnlGrupDrag.BackColor = System.Drawing.SystemColors.ControlLight;
			this.pnlGrupDrag.Controls.Add(this.lblMainTitol);
			this.pnlGrupDrag.Controls.Add(this.pictureBox1);
			this.pnlGrupDrag.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pnlGrupDrag.Name = "pnlGrupDrag";
			this.pnlGrupDrag.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlGrupDrag_MouseMove);
			// 
			// lblMainTitol
			// 
			resources.ApplyResources(this.lblMainTitol, "lblMainTitol");
			this.lblMainTitol.Name = "lblMainTitol";
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.BackgroundImage = global::EvdaLio.Properties.Resources.LogoControlTimeV1_4;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// lblGrupsTitol
			// 
			resources.ApplyResources(this.lblGrupsTitol, "lblGrupsTitol");
			this.lblGrupsTitol.Name = "lblGrupsTitol";
			// 
			// pnlGrups
			// 
			resources.ApplyResources(this.pnlGrups, "pnlGrups");
			this.pnlGrups.Controls.Add(this.panelSeleccioGrup);
			this.pnlGrups.Controls.Add(this.pnlGrupCreat);
			this.pnlGrups.Name = "pnlGrups";
			// 
			// panelSeleccioGrup
			// 
			resources.ApplyResources(this.panelSeleccioGrup, "panelSeleccioGrup");
			this.panelSeleccioGrup.Controls.Add(this.btnGrupTornar);
			this.panelSeleccioGrup.Name = "panelSeleccioGrup";
			// 
			// btnGrupTornar
			// 
			resources.ApplyResources(this.btnGrupTornar, "btnGrupTornar");
			this.btnGrupTornar.Image = global::EvdaLio.Properties.Resources.Forwards_disabled_16x;
			this.btnGrupTornar.Name = "btnGrupTornar";
			this.btnGrupTornar.TabStop = false;
			this.btnGrupTornar.UseVisualStyleBackColor = true;
			this.btnGrupTornar.Click += new System.EventHandler(this.btnGrupTornar_Click);
			// 
			// pnlGrupCreat
			// 
			resources.ApplyResources(this.pnlGrupCreat, "pnlGrupCreat");
			this.pnlGrupCreat.Controls.Add(this.btnGrupsCancelarCrear);
			this.pnlGrupCreat.Controls.Add(this.btnGrupsCrearPersonal);
			this.pnlGrupCreat.Controls.Add(this.txtGrupsNomGrup);
			this.pnlGrupCreat.Controls.Add(this.lblGrupsNomCrear);
			this.pnlGrupCreat.Controls.Add(this.lblGrupsCrearGrup);
			this.pnlGrupCreat.Name = "pnlGrupCreat";
			// 
			// btnGrupsCancelarCrear
			// 
			resources.ApplyResources(this.btnGrupsCancelarCrear, "btnGrupsCancelarCrear");
			this.btnGrupsCancelarCrear.Name = "btnGrupsCancelarCrear";
			this.btnGrupsCancelarCrear.UseVisualStyleBackColor = true;
			this.btnGrupsCancelarCrear.Click += new System.EventHandler(this.btnGrupsCancelarCrear_Click);
			// 
			// btnGrupsCrearPersonal
			// 
			resources.ApplyResources(this.btnGrupsCrearPersonal, "btnGrupsCrearPersonal");
			this.btnGrupsCrearPersonal.Image = global::EvdaLio.Properties.Resources.Forwards_disabled_16x;
			this.btnGrupsCrearPersonal.Name = "btnGrupsCrearPersonal";
			this.btnGrupsCrearPersonal.UseVisualStyleBackColor = true;
			this.btnGrupsCrearPersonal.Click += new System.EventHandler(this.btnGrupsCrearPersonal_Click);
			// 
			// txtGrupsNomGrup
			// 
			resources.ApplyResources(this.txtGrupsNomGrup, "txtGrupsNomGrup");
			this.txtGrupsNomGrup.Name = "txtGrupsNomGrup";
			// 
			// lblGrupsNomCrear
			// 
			resources.ApplyResources(this.lblGrupsNomCrear, "lblGrupsNomCrear");
			this.lblGrupsNomCrear.Name = "lblGrupsNomCrear";
			// 
			// lblGrupsCrearGrup
			// 
			resources.ApplyResources(this.lblGrupsCrearGrup, "lblGrupsCrearGrup");
			this.lblGrupsCrearGrup.Name = "lblGrupsCrearGrup";
			// 
			// frmGrupsTreball
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlGrupDrag);
			this.Controls.Add(this.lblGrupsTitol);
			this.Controls.Add(this.pnlGrups);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.Name = "frmGrupsTreball";
			this.Load += new System.EventHandler(this.frmGrupsTreball_Load);
			this.pnlGrupDrag.ResumeLayout(false);
			this.pnlGrupDrag.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.pnlGrups.ResumeLayout(false);
			this.panelSeleccioGrup.ResumeLayout(false);
			this.pnlGrupCreat.ResumeLayout(false);
			this.pnlGrupCreat.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
