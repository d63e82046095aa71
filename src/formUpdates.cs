/*
 * Shows a borderless, screen-centred update prompt with a heading and a program label, and closes
 * with OK or Cancel when one of its two links is clicked. The window is dragged by the left mouse
 * button: MouseDown records the grab offset and MouseMove repositions the form from it. White is
 * the transparency key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ActualizaAplicacoesNET
{
    public class formUpdates : Form
    {
        private IContainer components = null;

        /// <summary>
        /// Negated client coordinates of the last mouse-down; pressing at (30,10) stores (-30,-10).
        /// </summary>
        private Point ptOffset;

        public formUpdates(string AppFilename, bool ActUpdates, bool EXE)
        {
            InitializeComponent();
            // ActUpdates wins over EXE; if both are false the label stays empty.
            if (ActUpdates == true)
            {
                labelPrograma.Text = " Serviço de Actualizações ";
            }
            else if (EXE == true)
            {
                labelPrograma.Text = AppFilename;
            }
        }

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
            this.butActualizar = new System.Windows.Forms.Button();
            this.butCancelar = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.labelPrograma = new System.Windows.Forms.Label();
            this.linkActualizar = new System.Windows.Forms.LinkLabel();
            this.linkCancelar = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // butActualizar
            // 
            this.butActualizar.BackColor = System.Drawing.Color.Transparent;
            this.butActualizar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.butActualizar.Enabled = false;
            this.butActualizar.FlatAppearance.BorderSize = 0;
            this.butActualizar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butActualizar.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butActualizar.ForeColor = System.Drawing.Color.Khaki;
            this.butActualizar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butActualizar.Location = new System.Drawing.Point(52, 99);
            this.butActualizar.Name = "butActualizar";
            this.butActualizar.Size = new System.Drawing.Size(142, 47);
            this.butActualizar.TabIndex = 0;
            this.butActualizar.Text = "Actualizar Agora";
            this.butActualizar.UseVisualStyleBackColor = false;
            this.butActualizar.Visible = false;
            this.butActualizar.Click += new System.EventHandler(this.butActualizar_Click);
            // 
            // butCancelar
            // 
            this.butCancelar.BackColor = System.Drawing.Color.Transparent;
            this.butCancelar.Enabled = false;
            this.butCancelar.FlatAppearance.BorderSize = 0;
            this.butCancelar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butCancelar.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butCancelar.ForeColor = System.Drawing.Color.Khaki;
            this.butCancelar.Location = new System.Drawing.Point(214, 99);
            this.butCancelar.Name = "butCancelar";
            this.butCancelar.Size = new System.Drawing.Size(142, 47);
            this.butCancelar.TabIndex = 1;
            this.butCancelar.Text = "Não Actualizar";
            this.butCancelar.UseVisualStyleBackColor = false;
            this.butCancelar.Visible = false;
            this.butCancelar.Click += new System.EventHandler(this.butCancelar_Click);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Khaki;
            this.label1.Location = new System.Drawing.Point(22, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(357, 27);
            this.label1.TabIndex = 2;
            this.label1.Text = "Foi detectada uma nova versão do programa!";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelPrograma
            // 
            this.labelPrograma.BackColor = System.Drawing.Color.Transparent;
            this.labelPrograma.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPrograma.ForeColor = System.Drawing.Color.Khaki;
            this.labelPrograma.Location = new System.Drawing.Point(25, 57);
            this.labelPrograma.Name = "labelPrograma";
            this.labelPrograma.Size = new System.Drawing.Size(354, 29);
            this.labelPrograma.TabIndex = 3;
            this.labelPrograma.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // linkActualizar
            // 
            this.linkActualizar.AutoSize = true;
            this.linkActualizar.BackColor = System.Drawing.Color.Transparent;
            this.linkActualizar.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkActualizar.LinkColor = System.Drawing.Color.Khaki;
            this.linkActualizar.Location = new System.Drawing.Point(46, 180);
            this.linkActualizar.Name = "linkActualizar";
            this.linkActualizar.Size = new System.Drawing.Size(142, 18);
            this.linkActualizar.TabIndex = 4;
            this.linkActualizar.TabStop = true;
            this.linkActualizar.Text = "Actualizar Agora";
            this.linkActualizar.VisitedLinkColor = System.Drawing.Color.Khaki;
            this.linkActualizar.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkActualizar_LinkClicked);
            // 
            // linkCancelar
            // 
            this.linkCancelar.AutoSize = true;
            this.linkCancelar.BackColor = System.Drawing.Color.Transparent;
            this.linkCancelar.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkCancelar.LinkColor = System.Drawing.Color.Khaki;
            this.linkCancelar.Location = new System.Drawing.Point(229, 180);
            this.linkCancelar.Name = "linkCancelar";
            this.linkCancelar.Size = new System.Drawing.Size(127, 18);
            this.linkCancelar.TabIndex = 5;
            this.linkCancelar.TabStop = true;
            this.linkCancelar.Text = "Não Actualizar";
            this.linkCancelar.VisitedLinkColor = System.Drawing.Color.Khaki;
            this.linkCancelar.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkCancelar_LinkClicked);
            // 
            // formUpdates
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::ActualizaAplicacoesNET.Properties.Resources.AlvFund7;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(403, 248);
            this.Controls.Add(this.linkCancelar);
            this.Controls.Add(this.linkActualizar);
            this.Controls.Add(this.labelPrograma);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.butCancelar);
            this.Controls.Add(this.butActualizar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "formUpdates";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "formUpdates";
            this.TransparencyKey = System.Drawing.Color.White;
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.formUpdates_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.formUpdates_MouseMove);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Button butActualizar;
        private Button butCancelar;
        private Label label1;
        private Label labelPrograma;
        private LinkLabel linkActualizar;
        private LinkLabel linkCancelar;

        private void formUpdates_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                Point ptNewCoordinates = Control.MousePosition;
                // Cursor at screen (500,300) plus (-30,-10) puts the form's corner at (470,290),
                // keeping the grab point under the cursor.
                ptNewCoordinates.Offset(ptOffset.X, ptOffset.Y);
                this.Location = ptNewCoordinates;
            }
        }

        private void formUpdates_MouseDown(object sender, MouseEventArgs e)
        {
            ptOffset = new Point(-e.X, -e.Y);
        }

        private void butActualizar_Click(object sender, EventArgs e)
        {

        }

        private void butCancelar_Click(object sender, EventArgs e)
        {

        }

        private void linkActualizar_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // On a form shown with ShowDialog, this closes it and returns the result to the
            // caller.
            this.DialogResult = DialogResult.OK;
        }

        private void linkCancelar_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
