namespace MiraRio.Dialogs.Controls.Selectors
{
    partial class DocumentFieldSelector
    {
        /// <summary> 
        /// Variable del diseñador requerida.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gbCampos;
        private System.Windows.Forms.Button btnMoverAbajo;
        private System.Windows.Forms.Button btnMoverArriba;
        private System.Windows.Forms.Button btnMoverIzquierda;
        private System.Windows.Forms.Button btnMoverDerecha;
        private System.Windows.Forms.Button btnMoverIzquierdaTodos;
        private System.Windows.Forms.Button btnMoverDerechaTodos;
        private System.Windows.Forms.ListView lvCamposSeleccionados;
        private System.Windows.Forms.ColumnHeader lvchLabel2;
        private System.Windows.Forms.ColumnHeader lvchOrder2;
        private System.Windows.Forms.ColumnHeader lvchGroup2;
        private System.Windows.Forms.ListView lvCamposDisponibles;
        private System.Windows.Forms.ColumnHeader lvchLabel;
        private System.Windows.Forms.ColumnHeader lvchOrden;
        private System.Windows.Forms.ColumnHeader lvchGroup;


        /// <summary> 
        /// Limpiar los recursos que se estén utilizando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben desechar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Diseñador de componentes

        /// <summary> 
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbCampos = new System.Windows.Forms.GroupBox();
            this.btnMoverAbajo = new System.Windows.Forms.Button();
            this.btnMoverArriba = new System.Windows.Forms.Button();
            this.btnMoverIzquierda = new System.Windows.Forms.Button();
            this.btnMoverDerecha = new System.Windows.Forms.Button();
            this.btnMoverIzquierdaTodos = new System.Windows.Forms.Button();
            this.btnMoverDerechaTodos = new System.Windows.Forms.Button();
            this.lvCamposSeleccionados = new System.Windows.Forms.ListView();
            this.lvchLabel2 = new System.Windows.Forms.ColumnHeader();
            this.lvchOrder2 = new System.Windows.Forms.ColumnHeader();
            this.lvchGroup2 = new System.Windows.Forms.ColumnHeader();
            this.lvCamposDisponibles = new System.Windows.Forms.ListView();
            this.lvchLabel = new System.Windows.Forms.ColumnHeader();
            this.lvchOrden = new System.Windows.Forms.ColumnHeader();
            this.lvchGroup = new System.Windows.Forms.ColumnHeader();
            this.gbCampos.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbCampos
            // 
            this.gbCampos.Controls.Add(this.btnMoverAbajo);
            this.gbCampos.Controls.Add(this.btnMoverArriba);
            this.gbCampos.Controls.Add(this.btnMoverIzquierda);
            this.gbCampos.Controls.Add(this.btnMoverDerecha);
            this.gbCampos.Controls.Add(this.btnMoverIzquierdaTodos);
            this.gbCampos.Controls.Add(this.btnMoverDerechaTodos);
            this.gbCampos.Controls.Add(this.lvCamposSeleccionados);
            this.gbCampos.Controls.Add(this.lvCamposDisponibles);
            this.gbCampos.Location = new System.Drawing.Point(3, 3);
            this.gbCampos.Name = "gbCampos";
            this.gbCampos.Size = new System.Drawing.Size(455, 370);
            this.gbCampos.TabIndex = 1;
            this.gbCampos.TabStop = false;
            this.gbCampos.Text = "Campos a imprimir";
            // 
            // btnMoverAbajo
            // 
            this.btnMoverAbajo.Location = new System.Drawing.Point(422, 48);
            this.btnMoverAbajo.Name = "btnMoverAbajo";
            this.btnMoverAbajo.Size = new System.Drawing.Size(23, 23);
            this.btnMoverAbajo.TabIndex = 8;
            this.btnMoverAbajo.Text = "D";
            this.btnMoverAbajo.UseVisualStyleBackColor = true;
            this.btnMoverAbajo.Click += new System.EventHandler(this.btnMoverAbajo_Click);
            // 
            // btnMoverArriba
            // 
            this.btnMoverArriba.Location = new System.Drawing.Point(422, 20);
            this.btnMoverArriba.Name = "btnMoverArriba";
            this.btnMoverArriba.Size = new System.Drawing.Size(23, 23);
            this.btnMoverArriba.TabIndex = 7;
            this.btnMoverArriba.Text = "U";
            this.btnMoverArriba.UseVisualStyleBackColor = true;
            this.btnMoverArriba.Click += new System.EventHandler(this.btnMoverArriba_Click);
            // 
            // btnMoverIzquierda
            // 
            this.btnMoverIzquierda.Location = new System.Drawing.Point(197, 76);
            this.btnMoverIzquierda.Name = "btnMoverIzquierda";
            this.btnMoverIzquierda.Size = new System.Drawing.Size(31, 23);
            this.btnMoverIzquierda.TabIndex = 4;
            this.btnMoverIzquierda.Text = "<";
            this.btnMoverIzquierda.UseVisualStyleBackColor = true;
            this.btnMoverIzquierda.Click += new System.EventHandler(this.btnMoverIzquierda_Click);
            // 
            // btnMoverDerecha
            // 
            this.btnMoverDerecha.Location = new System.Drawing.Point(197, 48);
            this.btnMoverDerecha.Name = "btnMoverDerecha";
            this.btnMoverDerecha.Size = new System.Drawing.Size(31, 23);
            this.btnMoverDerecha.TabIndex = 3;
            this.btnMoverDerecha.Text = ">";
            this.btnMoverDerecha.UseVisualStyleBackColor = true;
            this.btnMoverDerecha.Click += new System.EventHandler(this.btnMoverDerecha_Click);
            // 
            // btnMoverIzquierdaTodos
            // 
            this.btnMoverIzquierdaTodos.Location = new System.Drawing.Point(197, 104);
            this.btnMoverIzquierdaTodos.Name = "btnMoverIzquierdaTodos";
            this.btnMoverIzquierdaTodos.Size = new System.Drawing.Size(31, 23);
            this.btnMoverIzquierdaTodos.TabIndex = 5;
            this.btnMoverIzquierdaTodos.Text = "<<";
            this.btnMoverIzquierdaTodos.UseVisualStyleBackColor = true;
            this.btnMoverIzquierdaTodos.Click += new System.EventHandler(this.btnMoverIzquierdaTodos_Click);
            // 
            // btnMoverDerechaTodos
            // 
            this.btnMoverDerechaTodos.Location = new System.Drawing.Point(197, 20);
            this.btnMoverDerechaTodos.Name = "btnMoverDerechaTodos";
            this.btnMoverDerechaTodos.Size = new System.Drawing.Size(31, 23);
            this.btnMoverDerechaTodos.TabIndex = 2;
            this.btnMoverDerechaTodos.Text = ">>";
            this.btnMoverDerechaTodos.UseVisualStyleBackColor = true;
            this.btnMoverDerechaTodos.Click += new System.EventHandler(this.btnMoverDerechaTodos_Click);
            // 
            // lvCamposSeleccionados
            // 
            this.lvCamposSeleccionados.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvchLabel2,
            this.lvchOrder2,
            this.lvchGroup2});
            this.lvCamposSeleccionados.FullRowSelect = true;
            this.lvCamposSeleccionados.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvCamposSeleccionados.Location = new System.Drawing.Point(235, 20);
            this.lvCamposSeleccionados.Name = "lvCamposSeleccionados";
            this.lvCamposSeleccionados.Size = new System.Drawing.Size(179, 338);
            this.lvCamposSeleccionados.TabIndex = 6;
            this.lvCamposSeleccionados.UseCompatibleStateImageBehavior = false;
            this.lvCamposSeleccionados.View = System.Windows.Forms.View.Details;
            this.lvCamposSeleccionados.DoubleClick += new System.EventHandler(this.lvCamposSeleccionados_DoubleClick);
            this.lvCamposSeleccionados.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.lvCamposSeleccionados_KeyPress);
            // 
            // lvchLabel2
            // 
            this.lvchLabel2.Tag = "";
            this.lvchLabel2.Text = "";
            this.lvchLabel2.Width = 167;
            // 
            // lvchOrder2
            // 
            this.lvchOrder2.Text = "";
            this.lvchOrder2.Width = 0;
            // 
            // lvchGroup2
            // 
            this.lvchGroup2.Text = "";
            this.lvchGroup2.Width = 0;
            // 
            // lvCamposDisponibles
            // 
            this.lvCamposDisponibles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvchLabel,
            this.lvchOrden,
            this.lvchGroup});
            this.lvCamposDisponibles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvCamposDisponibles.Location = new System.Drawing.Point(10, 20);
            this.lvCamposDisponibles.Name = "lvCamposDisponibles";
            this.lvCamposDisponibles.Size = new System.Drawing.Size(179, 338);
            this.lvCamposDisponibles.TabIndex = 1;
            this.lvCamposDisponibles.UseCompatibleStateImageBehavior = false;
            this.lvCamposDisponibles.View = System.Windows.Forms.View.Details;
            this.lvCamposDisponibles.DoubleClick += new System.EventHandler(this.lvCamposDisponibles_DoubleClick);
            this.lvCamposDisponibles.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.lvCamposDisponibles_KeyPress);
            // 
            // lvchLabel
            // 
            this.lvchLabel.Text = "Etiquetas Disponibles";
            this.lvchLabel.Width = 166;
            // 
            // lvchOrden
            // 
            this.lvchOrden.Text = "Orden";
            this.lvchOrden.Width = 0;
            // 
            // lvchGroup
            // 
            this.lvchGroup.Text = "Grupo";
            this.lvchGroup.Width = 0;
            // 
            // DocumentFieldSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbCampos);
            this.Name = "DocumentFieldSelector";
            this.Size = new System.Drawing.Size(462, 376);
            this.gbCampos.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
