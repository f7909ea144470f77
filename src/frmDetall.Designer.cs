namespace EvdaLio
{
    partial class frmDetall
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDetall));
            btnDetallTancar = new System.Windows.Forms.Button();
            lblDetallDescripcio = new System.Windows.Forms.Label();
            txtDetallDescripcio = new System.Windows.Forms.TextBox();
            lblDetallDataInici = new System.Windows.Forms.Label();
            lblDetallDataFinal = new System.Windows.Forms.Label();
            lblDetallContacte = new System.Windows.Forms.Label();
            lblDetallProjecte = new System.Windows.Forms.Label();
            lblDetallTraspasExtern = new System.Windows.Forms.Label();
            cmbDetallTasca = new System.Windows.Forms.ComboBox();
            dtpDetallDataInici = new System.Windows.Forms.DateTimePicker();
            dtpDetallDataFinal = new System.Windows.Forms.DateTimePicker();
            lblDetallEliminar = new System.Windows.Forms.Label();
            lblDetallSyncNom = new System.Windows.Forms.Label();
            lblDetallSyncValor = new System.Windows.Forms.Label();
            picBoxDetallLoading = new System.Windows.Forms.PictureBox();
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            pnlDetallPrincipal = new System.Windows.Forms.Panel();
            btnDetallAfegirDescripcio = new System.Windows.Forms.Button();
            btnDetallCercarDescripcio = new System.Windows.Forms.Button();
            picDetallAvisSincro = new System.Windows.Forms.PictureBox();
            lblDetallActivar = new System.Windows.Forms.Label();
            btnDetallAfegirProjecte = new System.Windows.Forms.Button();
            btnDetallAfegirClient = new System.Windows.Forms.Button();
            lblDetallDataExtern = new System.Windows.Forms.Label();
            btnDetallCercarProjecte = new System.Windows.Forms.Button();
            btnDetallCercarClient = new System.Windows.Forms.Button();
            txtDetallProjecte = new System.Windows.Forms.TextBox();
            txtDetallClient = new System.Windows.Forms.TextBox();
            lblDetallEliminarDef = new System.Windows.Forms.Label();
            pnlDetallSecundari = new System.Windows.Forms.Panel();
            btnDetallEliminarRegistre = new System.Windows.Forms.Button();
            btnDetallEditarGraella = new System.Windows.Forms.Button();
            btnDetallBorrarFiltre = new System.Windows.Forms.Button();
            lblDetallRegistreActualFiltreValor = new System.Windows.Forms.Label();
            lblDetallRegistreActualFiltre = new System.Windows.Forms.Label();
            btnDetallCancelarFiltre = new System.Windows.Forms.Button();
            btnDetallAcceptarFiltre = new System.Windows.Forms.Button();
            dgvDetallFiltre = new System.Windows.Forms.DataGridView();
            lblDetallTitolFiltre = new System.Windows.Forms.Label();
            btnDetallFiltre = new System.Windows.Forms.Button();
            txtDetallFiltre = new System.Windows.Forms.TextBox();
            pnlDetallTercerCrear = new System.Windows.Forms.Panel();
            btnDetallEditar = new System.Windows.Forms.Button();
            btnDetallCrearBorrar = new System.Windows.Forms.Button();
            lblDetallCrearContacte = new System.Windows.Forms.Label();
            btnDetallCrearContacte = new System.Windows.Forms.Button();
            txtDetallCrearProjecte = new System.Windows.Forms.TextBox();
            lblDetallCrearAlias = new System.Windows.Forms.Label();
            txtDetallAliasCrear = new System.Windows.Forms.TextBox();
            lblDetallNomCrear = new System.Windows.Forms.Label();
            txtDetallNomCrear = new System.Windows.Forms.TextBox();
            btnDetallCrearCancelar = new System.Windows.Forms.Button();
            btnDetallCrearConfirmar = new System.Windows.Forms.Button();
            lblDetallPanellCrear = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)picBoxDetallLoading).BeginInit();
            flowLayoutPanel1.SuspendLayout();
            pnlDetallPrincipal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)picDetallAvisSincro).BeginInit();
            pnlDetallSecundari.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvDetallFiltre).BeginInit();
            pnlDetallTercerCrear.SuspendLayout();
            SuspendLayout();
            // 
            // btnDetallTancar
            // 
            btnDetallTancar.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(btnDetallTancar, "btnDetallTancar");
            btnDetallTancar.Name = "btnDetallTancar";
            btnDetallTancar.UseVisualStyleBackColor = true;
            btnDetallTancar.Click += btnDetallTancar_Click;
            // 
            // lblDetallDescripcio
            // 
            resources.ApplyResources(lblDetallDescripcio, "lblDetallDescripcio");
            lblDetallDescripcio.Name = "lblDetallDescripcio";
            // 
            // txtDetallDescripcio
            // 
            resources.ApplyResources(txtDetallDescripcio, "txtDetallDescripcio");
            txtDetallDescripcio.Name = "txtDetallDescripcio";
            txtDetallDescripcio.TextChanged += txtDetallDescripcio_TextChanged;
            txtDetallDescripcio.KeyUp += txtDetallDescripcio_KeyUp;
            // 
            // lblDetallDataInici
            // 
            resources.ApplyResources(lblDetallDataInici, "lblDetallDataInici");
            lblDetallDataInici.Name = "lblDetallDataInici";
            // 
            // lblDetallDataFinal
            // 
            resources.ApplyResources(lblDetallDataFinal, "lblDetallDataFinal");
            lblDetallDataFinal.Name = "lblDetallDataFinal";
            // 
            // lblDetallContacte
            // 
            resources.ApplyResources(lblDetallContacte, "lblDetallContacte");
            lblDetallContacte.Name = "lblDetallContacte";
            // 
            // lblDetallProjecte
            // 
            resources.ApplyResources(lblDetallProjecte, "lblDetallProjecte");
            lblDetallProjecte.Name = "lblDetallProjecte";
            // 
            // lblDetallTraspasExtern
            // 
            resources.ApplyResources(lblDetallTraspasExtern, "lblDetallTraspasExtern");
            lblDetallTraspasExtern.Name = "lblDetallTraspasExtern";
            // 
            // cmbDetallTasca
            // 
            cmbDetallTasca.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbDetallTasca.FormattingEnabled = true;
            resources.ApplyResources(cmbDetallTasca, "cmbDetallTasca");
            cmbDetallTasca.Name = "cmbDetallTasca";
            // 
            // dtpDetallDataInici
            // 
            resources.ApplyResources(dtpDetallDataInici, "dtpDetallDataInici");
            dtpDetallDataInici.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            dtpDetallDataInici.Name = "dtpDetallDataInici";
            dtpDetallDataInici.Tag = "";
            dtpDetallDataInici.Value = new System.DateTime(2021, 10, 1, 0, 0, 0, 0);
            dtpDetallDataInici.ValueChanged += dtpDetallDataInici_ValueChanged;
            dtpDetallDataInici.Leave += dtpDetallDataInici_Leave;
            // 
            // dtpDetallDataFinal
            // 
            resources.ApplyResources(dtpDetallDataFinal, "dtpDetallDataFinal");
            dtpDetallDataFinal.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            dtpDetallDataFinal.Name = "dtpDetallDataFinal";
            dtpDetallDataFinal.Value = new System.DateTime(2021, 10, 1, 0, 0, 0, 0);
            dtpDetallDataFinal.ValueChanged += dtpDetallDataFinal_ValueChanged;
            dtpDetallDataFinal.Leave += dtpDetallDataFinal_LeaveAsync;
            // 
            // lblDetallEliminar
            // 
            resources.ApplyResources(lblDetallEliminar, "lblDetallEliminar");
            lblDetallEliminar.Cursor = System.Windows.Forms.Cursors.Hand;
            lblDetallEliminar.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            lblDetallEliminar.Name = "lblDetallEliminar";
            lblDetallEliminar.Click += lblDetallEliminar_Click;
            lblDetallEliminar.MouseLeave += lblDetallEliminar_MouseLeave;
            lblDetallEliminar.MouseHover += lblDetallEliminar_MouseHover;
            // 
            // lblDetallSyncNom
            // 
            resources.ApplyResources(lblDetallSyncNom, "lblDetallSyncNom");
            lblDetallSyncNom.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblDetallSyncNom.Name = "lblDetallSyncNom";
            // 
            // lblDetallSyncValor
            // 
            resources.ApplyResources(lblDetallSyncValor, "lblDetallSyncValor");
            lblDetallSyncValor.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblDetallSyncValor.Name = "lblDetallSyncValor";
            // 
            // picBoxDetallLoading
            // 
            resources.ApplyResources(picBoxDetallLoading, "picBoxDetallLoading");
            picBoxDetallLoading.Name = "picBoxDetallLoading";
            picBoxDetallLoading.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Controls.Add(pnlDetallSecundari);
            flowLayoutPanel1.Controls.Add(pnlDetallTercerCrear);
            flowLayoutPanel1.Controls.Add(pnlDetallPrincipal);
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // pnlDetallPrincipal
            // 
            pnlDetallPrincipal.Controls.Add(btnDetallAfegirDescripcio);
            pnlDetallPrincipal.Controls.Add(btnDetallCercarDescripcio);
            pnlDetallPrincipal.Controls.Add(picDetallAvisSincro);
            pnlDetallPrincipal.Controls.Add(lblDetallActivar);
            pnlDetallPrincipal.Controls.Add(btnDetallAfegirProjecte);
            pnlDetallPrincipal.Controls.Add(btnDetallAfegirClient);
            pnlDetallPrincipal.Controls.Add(lblDetallDataExtern);
            pnlDetallPrincipal.Controls.Add(btnDetallCercarProjecte);
            pnlDetallPrincipal.Controls.Add(btnDetallCercarClient);
            pnlDetallPrincipal.Controls.Add(txtDetallProjecte);
            pnlDetallPrincipal.Controls.Add(txtDetallClient);
            pnlDetallPrincipal.Controls.Add(txtDetallDescripcio);
            pnlDetallPrincipal.Controls.Add(btnDetallTancar);
            pnlDetallPrincipal.Controls.Add(picBoxDetallLoading);
            pnlDetallPrincipal.Controls.Add(lblDetallSyncValor);
            pnlDetallPrincipal.Controls.Add(lblDetallDescripcio);
            pnlDetallPrincipal.Controls.Add(lblDetallSyncNom);
            pnlDetallPrincipal.Controls.Add(lblDetallDataInici);
            pnlDetallPrincipal.Controls.Add(lblDetallEliminar);
            pnlDetallPrincipal.Controls.Add(lblDetallDataFinal);
            pnlDetallPrincipal.Controls.Add(dtpDetallDataFinal);
            pnlDetallPrincipal.Controls.Add(lblDetallContacte);
            pnlDetallPrincipal.Controls.Add(dtpDetallDataInici);
            pnlDetallPrincipal.Controls.Add(lblDetallProjecte);
            pnlDetallPrincipal.Controls.Add(cmbDetallTasca);
            pnlDetallPrincipal.Controls.Add(lblDetallTraspasExtern);
            pnlDetallPrincipal.Controls.Add(lblDetallEliminarDef);
            resources.ApplyResources(pnlDetallPrincipal, "pnlDetallPrincipal");
            pnlDetallPrincipal.Name = "pnlDetallPrincipal";
            // 
            // btnDetallAfegirDescripcio
            // 
            btnDetallAfegirDescripcio.Image = Properties.Resources.Add_grey_16x;
            resources.ApplyResources(btnDetallAfegirDescripcio, "btnDetallAfegirDescripcio");
            btnDetallAfegirDescripcio.Name = "btnDetallAfegirDescripcio";
            btnDetallAfegirDescripcio.UseVisualStyleBackColor = true;
            btnDetallAfegirDescripcio.Click += btnDetallAfegirDescripcio_Click;
            // 
            // btnDetallCercarDescripcio
            // 
            btnDetallCercarDescripcio.Image = Properties.Resources.Zoom_16x;
            resources.ApplyResources(btnDetallCercarDescripcio, "btnDetallCercarDescripcio");
            btnDetallCercarDescripcio.Name = "btnDetallCercarDescripcio";
            btnDetallCercarDescripcio.UseVisualStyleBackColor = true;
            btnDetallCercarDescripcio.Click += btnDetallCercarDescripcio_Click;
            // 
            // picDetallAvisSincro
            // 
            picDetallAvisSincro.BackgroundImage = Properties.Resources.ExclamationPoint_16x;
            resources.ApplyResources(picDetallAvisSincro, "picDetallAvisSincro");
            picDetallAvisSincro.Name = "picDetallAvisSincro";
            picDetallAvisSincro.TabStop = false;
            // 
            // lblDetallActivar
            // 
            resources.ApplyResources(lblDetallActivar, "lblDetallActivar");
            lblDetallActivar.Cursor = System.Windows.Forms.Cursors.Hand;
            lblDetallActivar.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            lblDetallActivar.Name = "lblDetallActivar";
            lblDetallActivar.Click += lblDetallActivar_Click;
            // 
            // btnDetallAfegirProjecte
            // 
            resources.ApplyResources(btnDetallAfegirProjecte, "btnDetallAfegirProjecte");
            btnDetallAfegirProjecte.Image = Properties.Resources.Add_grey_16x;
            btnDetallAfegirProjecte.Name = "btnDetallAfegirProjecte";
            btnDetallAfegirProjecte.UseVisualStyleBackColor = true;
            btnDetallAfegirProjecte.Click += btnDetallAfegirProjecte_Click;
            // 
            // btnDetallAfegirClient
            // 
            resources.ApplyResources(btnDetallAfegirClient, "btnDetallAfegirClient");
            btnDetallAfegirClient.Image = Properties.Resources.Add_grey_16x;
            btnDetallAfegirClient.Name = "btnDetallAfegirClient";
            btnDetallAfegirClient.UseVisualStyleBackColor = true;
            btnDetallAfegirClient.Click += btnDetallAfegirClient_Click;
            // 
            // lblDetallDataExtern
            // 
            resources.ApplyResources(lblDetallDataExtern, "lblDetallDataExtern");
            lblDetallDataExtern.Name = "lblDetallDataExtern";
            // 
            // btnDetallCercarProjecte
            // 
            resources.ApplyResources(btnDetallCercarProjecte, "btnDetallCercarProjecte");
            btnDetallCercarProjecte.Image = Properties.Resources.Zoom_16x;
            btnDetallCercarProjecte.Name = "btnDetallCercarProjecte";
            btnDetallCercarProjecte.UseVisualStyleBackColor = true;
            btnDetallCercarProjecte.Click += btnDetallCercarProjecte_Click;
            // 
            // btnDetallCercarClient
            // 
            resources.ApplyResources(btnDetallCercarClient, "btnDetallCercarClient");
            btnDetallCercarClient.Image = Properties.Resources.Zoom_16x;
            btnDetallCercarClient.Name = "btnDetallCercarClient";
            btnDetallCercarClient.UseVisualStyleBackColor = true;
            btnDetallCercarClient.Click += btnDetallCercarClient_Click;
            // 
            // txtDetallProjecte
            // 
            resources.ApplyResources(txtDetallProjecte, "txtDetallProjecte");
            txtDetallProjecte.Name = "txtDetallProjecte";
            txtDetallProjecte.ReadOnly = true;
            txtDetallProjecte.Click += txtDetallProjecte_Click;
            txtDetallProjecte.TextChanged += txtDetallProjecte_TextChanged;
            // 
            // txtDetallClient
            // 
            resources.ApplyResources(txtDetallClient, "txtDetallClient");
            txtDetallClient.Name = "txtDetallClient";
            txtDetallClient.ReadOnly = true;
            txtDetallClient.Click += txtDetallClient_Click;
            txtDetallClient.TextChanged += txtDetallClient_TextChanged;
            // 
            // lblDetallEliminarDef
            // 
            resources.ApplyResources(lblDetallEliminarDef, "lblDetallEliminarDef");
            lblDetallEliminarDef.Cursor = System.Windows.Forms.Cursors.Hand;
            lblDetallEliminarDef.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            lblDetallEliminarDef.Name = "lblDetallEliminarDef";
            lblDetallEliminarDef.Click += lblDetallEliminarDef_Click;
            lblDetallEliminarDef.MouseLeave += lblDetallEliminarDef_MouseLeave;
            lblDetallEliminarDef.MouseHover += lblDetallEliminarDef_MouseHover;
            // 
            // pnlDetallSecundari
            // 
            pnlDetallSecundari.Controls.Add(btnDetallEliminarRegistre);
            pnlDetallSecundari.Controls.Add(btnDetallEditarGraella);
            pnlDetallSecundari.Controls.Add(btnDetallBorrarFiltre);
            pnlDetallSecundari.Controls.Add(lblDetallRegistreActualFiltreValor);
            pnlDetallSecundari.Controls.Add(lblDetallRegistreActualFiltre);
            pnlDetallSecundari.Controls.Add(btnDetallCancelarFiltre);
            pnlDetallSecundari.Controls.Add(btnDetallAcceptarFiltre);
            pnlDetallSecundari.Controls.Add(dgvDetallFiltre);
            pnlDetallSecundari.Controls.Add(lblDetallTitolFiltre);
            pnlDetallSecundari.Controls.Add(btnDetallFiltre);
            pnlDetallSecundari.Controls.Add(txtDetallFiltre);
            resources.ApplyResources(pnlDetallSecundari, "pnlDetallSecundari");
            pnlDetallSecundari.Name = "pnlDetallSecundari";
            // 
            // btnDetallEliminarRegistre
            // 
            btnDetallEliminarRegistre.Image = Properties.Resources.Trash_16x;
            resources.ApplyResources(btnDetallEliminarRegistre, "btnDetallEliminarRegistre");
            btnDetallEliminarRegistre.Name = "btnDetallEliminarRegistre";
            btnDetallEliminarRegistre.Tag = "Eliminar registro";
            btnDetallEliminarRegistre.UseVisualStyleBackColor = true;
            btnDetallEliminarRegistre.Click += btnDetallEliminarRegistre_Click;
            // 
            // btnDetallEditarGraella
            // 
            btnDetallEditarGraella.Image = Properties.Resources.Edit_grey_16x;
            resources.ApplyResources(btnDetallEditarGraella, "btnDetallEditarGraella");
            btnDetallEditarGraella.Name = "btnDetallEditarGraella";
            btnDetallEditarGraella.Tag = "Editar registro";
            btnDetallEditarGraella.UseVisualStyleBackColor = true;
            btnDetallEditarGraella.Click += btnDetallEditarGraella_Click;
            // 
            // btnDetallBorrarFiltre
            // 
            resources.ApplyResources(btnDetallBorrarFiltre, "btnDetallBorrarFiltre");
            btnDetallBorrarFiltre.Image = Properties.Resources.Eraser_16x;
            btnDetallBorrarFiltre.Name = "btnDetallBorrarFiltre";
            btnDetallBorrarFiltre.Tag = "Borrar filtro";
            btnDetallBorrarFiltre.UseVisualStyleBackColor = true;
            btnDetallBorrarFiltre.Click += btnDetallBorrarFiltre_Click;
            // 
            // lblDetallRegistreActualFiltreValor
            // 
            lblDetallRegistreActualFiltreValor.AutoEllipsis = true;
            lblDetallRegistreActualFiltreValor.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(lblDetallRegistreActualFiltreValor, "lblDetallRegistreActualFiltreValor");
            lblDetallRegistreActualFiltreValor.Name = "lblDetallRegistreActualFiltreValor";
            // 
            // lblDetallRegistreActualFiltre
            // 
            resources.ApplyResources(lblDetallRegistreActualFiltre, "lblDetallRegistreActualFiltre");
            lblDetallRegistreActualFiltre.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblDetallRegistreActualFiltre.Name = "lblDetallRegistreActualFiltre";
            // 
            // btnDetallCancelarFiltre
            // 
            resources.ApplyResources(btnDetallCancelarFiltre, "btnDetallCancelarFiltre");
            btnDetallCancelarFiltre.Name = "btnDetallCancelarFiltre";
            btnDetallCancelarFiltre.UseVisualStyleBackColor = true;
            btnDetallCancelarFiltre.Click += btnDetallCancelarFiltre_Click;
            // 
            // btnDetallAcceptarFiltre
            // 
            btnDetallAcceptarFiltre.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(btnDetallAcceptarFiltre, "btnDetallAcceptarFiltre");
            btnDetallAcceptarFiltre.Name = "btnDetallAcceptarFiltre";
            btnDetallAcceptarFiltre.UseVisualStyleBackColor = true;
            btnDetallAcceptarFiltre.Click += btnDetallAcceptarFiltre_Click;
            // 
            // dgvDetallFiltre
            // 
            dgvDetallFiltre.AllowUserToAddRows = false;
            dgvDetallFiltre.AllowUserToDeleteRows = false;
            dgvDetallFiltre.AllowUserToResizeRows = false;
            dgvDetallFiltre.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dgvDetallFiltre.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            resources.ApplyResources(dgvDetallFiltre, "dgvDetallFiltre");
            dgvDetallFiltre.MultiSelect = false;
            dgvDetallFiltre.Name = "dgvDetallFiltre";
            dgvDetallFiltre.ReadOnly = true;
            dgvDetallFiltre.RowHeadersVisible = false;
            dgvDetallFiltre.RowTemplate.Height = 25;
            dgvDetallFiltre.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dgvDetallFiltre.CellClick += dgvDetallFiltre_CellClick;
            dgvDetallFiltre.CellDoubleClick += dgvDetallFiltre_CellDoubleClick;
            dgvDetallFiltre.CellFormatting += dgvDetallFiltre_CellFormatting;
            dgvDetallFiltre.KeyDown += dgvDetallFiltre_KeyDown;
            // 
            // lblDetallTitolFiltre
            // 
            resources.ApplyResources(lblDetallTitolFiltre, "lblDetallTitolFiltre");
            lblDetallTitolFiltre.Name = "lblDetallTitolFiltre";
            // 
            // btnDetallFiltre
            // 
            resources.ApplyResources(btnDetallFiltre, "btnDetallFiltre");
            btnDetallFiltre.Image = Properties.Resources.Zoom_16x;
            btnDetallFiltre.Name = "btnDetallFiltre";
            btnDetallFiltre.UseVisualStyleBackColor = true;
            // 
            // txtDetallFiltre
            // 
            resources.ApplyResources(txtDetallFiltre, "txtDetallFiltre");
            txtDetallFiltre.Name = "txtDetallFiltre";
            txtDetallFiltre.TextChanged += txtDetallFiltre_TextChanged;
            txtDetallFiltre.KeyDown += txtDetallFiltre_KeyDown;
            // 
            // pnlDetallTercerCrear
            // 
            pnlDetallTercerCrear.Controls.Add(btnDetallEditar);
            pnlDetallTercerCrear.Controls.Add(btnDetallCrearBorrar);
            pnlDetallTercerCrear.Controls.Add(lblDetallCrearContacte);
            pnlDetallTercerCrear.Controls.Add(btnDetallCrearContacte);
            pnlDetallTercerCrear.Controls.Add(txtDetallCrearProjecte);
            pnlDetallTercerCrear.Controls.Add(lblDetallCrearAlias);
            pnlDetallTercerCrear.Controls.Add(txtDetallAliasCrear);
            pnlDetallTercerCrear.Controls.Add(lblDetallNomCrear);
            pnlDetallTercerCrear.Controls.Add(txtDetallNomCrear);
            pnlDetallTercerCrear.Controls.Add(btnDetallCrearCancelar);
            pnlDetallTercerCrear.Controls.Add(btnDetallCrearConfirmar);
            pnlDetallTercerCrear.Controls.Add(lblDetallPanellCrear);
            resources.ApplyResources(pnlDetallTercerCrear, "pnlDetallTercerCrear");
            pnlDetallTercerCrear.Name = "pnlDetallTercerCrear";
            // 
            // btnDetallEditar
            // 
            resources.ApplyResources(btnDetallEditar, "btnDetallEditar");
            btnDetallEditar.Image = Properties.Resources.Settings_16x;
            btnDetallEditar.Name = "btnDetallEditar";
            btnDetallEditar.Tag = "OK";
            btnDetallEditar.UseVisualStyleBackColor = true;
            btnDetallEditar.Click += btnDetallEditar_Click;
            // 
            // btnDetallCrearBorrar
            // 
            resources.ApplyResources(btnDetallCrearBorrar, "btnDetallCrearBorrar");
            btnDetallCrearBorrar.Image = Properties.Resources.Close_16x;
            btnDetallCrearBorrar.Name = "btnDetallCrearBorrar";
            btnDetallCrearBorrar.UseVisualStyleBackColor = true;
            btnDetallCrearBorrar.Click += btnDetallCrearBorrar_Click;
            // 
            // lblDetallCrearContacte
            // 
            resources.ApplyResources(lblDetallCrearContacte, "lblDetallCrearContacte");
            lblDetallCrearContacte.Name = "lblDetallCrearContacte";
            // 
            // btnDetallCrearContacte
            // 
            resources.ApplyResources(btnDetallCrearContacte, "btnDetallCrearContacte");
            btnDetallCrearContacte.Image = Properties.Resources.Zoom_16x;
            btnDetallCrearContacte.Name = "btnDetallCrearContacte";
            btnDetallCrearContacte.UseVisualStyleBackColor = true;
            btnDetallCrearContacte.Click += btnDetallCrearContacte_Click;
            // 
            // txtDetallCrearProjecte
            // 
            resources.ApplyResources(txtDetallCrearProjecte, "txtDetallCrearProjecte");
            txtDetallCrearProjecte.Name = "txtDetallCrearProjecte";
            txtDetallCrearProjecte.Click += txtDetallCrearProjecte_Click;
            // 
            // lblDetallCrearAlias
            // 
            resources.ApplyResources(lblDetallCrearAlias, "lblDetallCrearAlias");
            lblDetallCrearAlias.Name = "lblDetallCrearAlias";
            // 
            // txtDetallAliasCrear
            // 
            resources.ApplyResources(txtDetallAliasCrear, "txtDetallAliasCrear");
            txtDetallAliasCrear.Name = "txtDetallAliasCrear";
            // 
            // lblDetallNomCrear
            // 
            resources.ApplyResources(lblDetallNomCrear, "lblDetallNomCrear");
            lblDetallNomCrear.Name = "lblDetallNomCrear";
            // 
            // txtDetallNomCrear
            // 
            resources.ApplyResources(txtDetallNomCrear, "txtDetallNomCrear");
            txtDetallNomCrear.Name = "txtDetallNomCrear";
            // 
            // btnDetallCrearCancelar
            // 
            resources.ApplyResources(btnDetallCrearCancelar, "btnDetallCrearCancelar");
            btnDetallCrearCancelar.Name = "btnDetallCrearCancelar";
            btnDetallCrearCancelar.UseVisualStyleBackColor = true;
            btnDetallCrearCancelar.Click += btnDetallCrearCancelar_Click;
            // 
            // btnDetallCrearConfirmar
            // 
            resources.ApplyResources(btnDetallCrearConfirmar, "btnDetallCrearConfirmar");
            btnDetallCrearConfirmar.Name = "btnDetallCrearConfirmar";
            btnDetallCrearConfirmar.UseVisualStyleBackColor = true;
            btnDetallCrearConfirmar.Click += btnDetallCrearConfirmar_Click;
            // 
            // lblDetallPanellCrear
            // 
            resources.ApplyResources(lblDetallPanellCrear, "lblDetallPanellCrear");
            lblDetallPanellCrear.Name = "lblDetallPanellCrear";
            // 
            // frmDetall
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(flowLayoutPanel1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmDetall";
            ShowInTaskbar = false;
            FormClosed += frmDetall_FormClosed;
            Load += frmDetall_LoadAsync;
            ((System.ComponentModel.ISupportInitialize)picBoxDetallLoading).EndInit();
            flowLayoutPanel1.ResumeLayout(false);
            pnlDetallPrincipal.ResumeLayout(false);
            pnlDetallPrincipal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)picDetallAvisSincro).EndInit();
            pnlDetallSecundari.ResumeLayout(false);
            pnlDetallSecundari.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dgvDetallFiltre).EndInit();
            pnlDetallTercerCrear.ResumeLayout(false);
            pnlDetallTercerCrear.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button btnDetallTancar;
        private System.Windows.Forms.Label lblDetallDescripcio;
        private System.Windows.Forms.TextBox txtDetallDescripcio;
        private System.Windows.Forms.Label lblDetallDataInici;
        private System.Windows.Forms.Label lblDetallDataFinal;
        private System.Windows.Forms.Label lblDetallContacte;
        private System.Windows.Forms.Label lblDetallProjecte;
        private System.Windows.Forms.Label lblDetallTraspasExtern;
        private System.Windows.Forms.ComboBox cmbDetallTasca;
        private System.Windows.Forms.DateTimePicker dtpDetallDataInici;
        private System.Windows.Forms.DateTimePicker dtpDetallDataFinal;
        private System.Windows.Forms.Label lblDetallEliminar;
        private System.Windows.Forms.Label lblDetallSyncNom;
        private System.Windows.Forms.Label lblDetallSyncValor;
        private System.Windows.Forms.PictureBox picBoxDetallLoading;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel pnlDetallPrincipal;
        private System.Windows.Forms.Button btnDetallCercarProjecte;
        private System.Windows.Forms.Button btnDetallCercarClient;
        private System.Windows.Forms.TextBox txtDetallProjecte;
        private System.Windows.Forms.TextBox txtDetallClient;
        private System.Windows.Forms.Panel pnlDetallSecundari;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.TextBox txtDetallFiltre;
        private System.Windows.Forms.DataGridView dgvDetallFiltre;
        private System.Windows.Forms.Button btnDetallFiltre;
        private System.Windows.Forms.Label lblDetallTitolFiltre;
        private System.Windows.Forms.Button btnDetallAcceptarFiltre;
        private System.Windows.Forms.Button btnDetallCancelarFiltre;
        private System.Windows.Forms.Label lblDetallDataExtern;
        private System.Windows.Forms.Label lblDetallRegistreActualFiltre;
        private System.Windows.Forms.Label lblDetallRegistreActualFiltreValor;
        private System.Windows.Forms.Button btnDetallAfegirProjecte;
        private System.Windows.Forms.Button btnDetallAfegirClient;
        private System.Windows.Forms.Panel pnlDetallTercerCrear;
        private System.Windows.Forms.Label lblDetallPanellCrear;
        private System.Windows.Forms.Button btnDetallCrearCancelar;
        private System.Windows.Forms.Button btnDetallCrearConfirmar;
        private System.Windows.Forms.Label lblDetallCrearAlias;
        private System.Windows.Forms.TextBox txtDetallAliasCrear;
        private System.Windows.Forms.Label lblDetallNomCrear;
        private System.Windows.Forms.TextBox txtDetallNomCrear;
        private System.Windows.Forms.Button btnDetallCrearContacte;
        private System.Windows.Forms.TextBox txtDetallCrearProjecte;
        private System.Windows.Forms.Label lblDetallCrearContacte;
        private System.Windows.Forms.Button btnDetallCrearBorrar;
        private System.Windows.Forms.Button btnDetallBorrarFiltre;
        private System.Windows.Forms.Label lblDetallActivar;
        private System.Windows.Forms.Label lblDetallEliminarDef;
        private System.Windows.Forms.PictureBox picDetallAvisSincro;
        private System.Windows.Forms.Button btnDetallEditar;
        private System.Windows.Forms.Button btnDetallEditarGraella;
        private System.Windows.Forms.Button btnDetallEliminarRegistre;
        private System.Windows.Forms.Button btnDetallCercarDescripcio;
        private System.Windows.Forms.Button btnDetallAfegirDescripcio;
    }
}
