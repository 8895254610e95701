namespace DatumListToXML
{
    partial class DatumListToXML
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
            this.butload = new System.Windows.Forms.Button();
            this.butsavexml = new System.Windows.Forms.Button();
            this.labfilenamelabel = new System.Windows.Forms.Label();
            this.labfilenamedata = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.butloadprojpres = new System.Windows.Forms.Button();
            this.butsaveprojpresxml = new System.Windows.Forms.Button();
            this.LoadProjpresXML = new System.Windows.Forms.Button();
            this.button_merge_textfile = new System.Windows.Forms.Button();
            this.mergefilenamedata = new System.Windows.Forms.Label();
            this.button_merge_csl_file = new System.Windows.Forms.Button();
            this.LoadDatumXMLfile = new System.Windows.Forms.Button();
            this.button_AddUTM = new System.Windows.Forms.Button();
            this.button_addTransverseMercator = new System.Windows.Forms.Button();
            this.buttonMinus = new System.Windows.Forms.Button();
            this.buttonExit = new System.Windows.Forms.Button();
            this.button_Save = new System.Windows.Forms.Button();
            this.comboBox_country = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.button_replicate = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // butload
            // 
            this.butload.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butload.Location = new System.Drawing.Point(337, 15);
            this.butload.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.butload.Name = "butload";
            this.butload.Size = new System.Drawing.Size(151, 37);
            this.butload.TabIndex = 2;
            this.butload.Text = "Load Datum text file";
            this.butload.UseVisualStyleBackColor = true;
            this.butload.Visible = false;
            this.butload.Click += new System.EventHandler(this.butload_Click);
            // 
            // butsavexml
            // 
            this.butsavexml.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butsavexml.Enabled = false;
            this.butsavexml.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butsavexml.Location = new System.Drawing.Point(840, 15);
            this.butsavexml.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.butsavexml.Name = "butsavexml";
            this.butsavexml.Size = new System.Drawing.Size(189, 37);
            this.butsavexml.TabIndex = 6;
            this.butsavexml.Text = "Save Datum XML text file";
            this.butsavexml.UseVisualStyleBackColor = true;
            this.butsavexml.Visible = false;
            this.butsavexml.Click += new System.EventHandler(this.butsavexml_Click);
            // 
            // labfilenamelabel
            // 
            this.labfilenamelabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labfilenamelabel.Location = new System.Drawing.Point(665, 47);
            this.labfilenamelabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labfilenamelabel.Name = "labfilenamelabel";
            this.labfilenamelabel.Size = new System.Drawing.Size(131, 17);
            this.labfilenamelabel.TabIndex = 12;
            this.labfilenamelabel.Text = "File to be converted";
            this.labfilenamelabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labfilenamelabel.Visible = false;
            // 
            // labfilenamedata
            // 
            this.labfilenamedata.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labfilenamedata.BackColor = System.Drawing.Color.White;
            this.labfilenamedata.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labfilenamedata.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labfilenamedata.Location = new System.Drawing.Point(701, 15);
            this.labfilenamedata.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labfilenamedata.Name = "labfilenamedata";
            this.labfilenamedata.Size = new System.Drawing.Size(130, 30);
            this.labfilenamedata.TabIndex = 9;
            this.labfilenamedata.Text = "?";
            this.labfilenamedata.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.labfilenamedata.Visible = false;
            // 
            // dataGridView1
            // 
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(16, 103);
            this.dataGridView1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(1013, 527);
            this.dataGridView1.TabIndex = 11;
            this.dataGridView1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellClick);
            // 
            // butloadprojpres
            // 
            this.butloadprojpres.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butloadprojpres.Location = new System.Drawing.Point(233, 59);
            this.butloadprojpres.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.butloadprojpres.Name = "butloadprojpres";
            this.butloadprojpres.Size = new System.Drawing.Size(192, 37);
            this.butloadprojpres.TabIndex = 3;
            this.butloadprojpres.Text = "Load Projpres text file";
            this.butloadprojpres.UseVisualStyleBackColor = true;
            this.butloadprojpres.Visible = false;
            this.butloadprojpres.Click += new System.EventHandler(this.butloadprojpres_Click);
            // 
            // butsaveprojpresxml
            // 
            this.butsaveprojpresxml.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butsaveprojpresxml.Enabled = false;
            this.butsaveprojpresxml.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butsaveprojpresxml.Location = new System.Drawing.Point(840, 59);
            this.butsaveprojpresxml.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.butsaveprojpresxml.Name = "butsaveprojpresxml";
            this.butsaveprojpresxml.Size = new System.Drawing.Size(189, 37);
            this.butsaveprojpresxml.TabIndex = 7;
            this.butsaveprojpresxml.Text = "Save Projpres XML text file";
            this.butsaveprojpresxml.UseVisualStyleBackColor = true;
            this.butsaveprojpresxml.Visible = false;
            this.butsaveprojpresxml.Click += new System.EventHandler(this.butsaveprojpresxml_Click);
            // 
            // LoadProjpresXML
            // 
            this.LoadProjpresXML.BackColor = System.Drawing.Color.PowderBlue;
            this.LoadProjpresXML.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LoadProjpresXML.Location = new System.Drawing.Point(16, 59);
            this.LoadProjpresXML.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.LoadProjpresXML.Name = "LoadProjpresXML";
            this.LoadProjpresXML.Size = new System.Drawing.Size(209, 37);
            this.LoadProjpresXML.TabIndex = 1;
            this.LoadProjpresXML.Text = "Load Projections";
            this.LoadProjpresXML.UseVisualStyleBackColor = false;
            this.LoadProjpresXML.Click += new System.EventHandler(this.LoadProjpresXML_Click);
            // 
            // button_merge_textfile
            // 
            this.button_merge_textfile.Enabled = false;
            this.button_merge_textfile.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_merge_textfile.Location = new System.Drawing.Point(496, 15);
            this.button_merge_textfile.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.button_merge_textfile.Name = "button_merge_textfile";
            this.button_merge_textfile.Size = new System.Drawing.Size(197, 37);
            this.button_merge_textfile.TabIndex = 4;
            this.button_merge_textfile.Text = "Merge compatible text file";
            this.button_merge_textfile.UseVisualStyleBackColor = true;
            this.button_merge_textfile.Visible = false;
            this.button_merge_textfile.Click += new System.EventHandler(this.button_merge_textfile_Click);
            // 
            // mergefilenamedata
            // 
            this.mergefilenamedata.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mergefilenamedata.BackColor = System.Drawing.Color.White;
            this.mergefilenamedata.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mergefilenamedata.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mergefilenamedata.Location = new System.Drawing.Point(701, 65);
            this.mergefilenamedata.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.mergefilenamedata.Name = "mergefilenamedata";
            this.mergefilenamedata.Size = new System.Drawing.Size(130, 30);
            this.mergefilenamedata.TabIndex = 10;
            this.mergefilenamedata.Text = "?";
            this.mergefilenamedata.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.mergefilenamedata.Visible = false;
            // 
            // button_merge_csl_file
            // 
            this.button_merge_csl_file.Enabled = false;
            this.button_merge_csl_file.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_merge_csl_file.Location = new System.Drawing.Point(496, 59);
            this.button_merge_csl_file.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.button_merge_csl_file.Name = "button_merge_csl_file";
            this.button_merge_csl_file.Size = new System.Drawing.Size(197, 37);
            this.button_merge_csl_file.TabIndex = 5;
            this.button_merge_csl_file.Text = "Merge compatible csl file";
            this.button_merge_csl_file.UseVisualStyleBackColor = true;
            this.button_merge_csl_file.Visible = false;
            this.button_merge_csl_file.Click += new System.EventHandler(this.button_merge_csl_file_Click);
            // 
            // LoadDatumXMLfile
            // 
            this.LoadDatumXMLfile.BackColor = System.Drawing.Color.PowderBlue;
            this.LoadDatumXMLfile.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LoadDatumXMLfile.Location = new System.Drawing.Point(233, 59);
            this.LoadDatumXMLfile.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.LoadDatumXMLfile.Name = "LoadDatumXMLfile";
            this.LoadDatumXMLfile.Size = new System.Drawing.Size(209, 37);
            this.LoadDatumXMLfile.TabIndex = 0;
            this.LoadDatumXMLfile.Text = "Load Datums";
            this.LoadDatumXMLfile.UseVisualStyleBackColor = false;
            this.LoadDatumXMLfile.Click += new System.EventHandler(this.LoadDatumXMLfile_Click);
            // 
            // button_AddUTM
            // 
            this.button_AddUTM.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_AddUTM.Enabled = false;
            this.button_AddUTM.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_AddUTM.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.button_AddUTM.Location = new System.Drawing.Point(81, 643);
            this.button_AddUTM.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.button_AddUTM.Name = "button_AddUTM";
            this.button_AddUTM.Size = new System.Drawing.Size(192, 37);
            this.button_AddUTM.TabIndex = 8;
            this.button_AddUTM.Text = "Add UTM";
            this.button_AddUTM.UseVisualStyleBackColor = true;
            this.button_AddUTM.Click += new System.EventHandler(this.button_AddUTM_Click);
            // 
            // button_addTransverseMercator
            // 
            this.button_addTransverseMercator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_addTransverseMercator.Enabled = false;
            this.button_addTransverseMercator.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_addTransverseMercator.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.button_addTransverseMercator.Location = new System.Drawing.Point(281, 643);
            this.button_addTransverseMercator.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.button_addTransverseMercator.Name = "button_addTransverseMercator";
            this.button_addTransverseMercator.Size = new System.Drawing.Size(209, 37);
            this.button_addTransverseMercator.TabIndex = 13;
            this.button_addTransverseMercator.Text = "Add Transverse Mercator";
            this.button_addTransverseMercator.UseVisualStyleBackColor = true;
            this.button_addTransverseMercator.Click += new System.EventHandler(this.button_addTransverseMercator_Click);
            // 
            // buttonMinus
            // 
            this.buttonMinus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonMinus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonMinus.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.buttonMinus.Location = new System.Drawing.Point(16, 638);
            this.buttonMinus.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonMinus.Name = "buttonMinus";
            this.buttonMinus.Size = new System.Drawing.Size(45, 37);
            this.buttonMinus.TabIndex = 14;
            this.buttonMinus.Text = "-";
            this.buttonMinus.UseVisualStyleBackColor = true;
            this.buttonMinus.Click += new System.EventHandler(this.buttonMinus_Click);
            // 
            // buttonExit
            // 
            this.buttonExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExit.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonExit.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.buttonExit.Location = new System.Drawing.Point(905, 640);
            this.buttonExit.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Size = new System.Drawing.Size(124, 37);
            this.buttonExit.TabIndex = 15;
            this.buttonExit.Text = "Exit";
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // button_Save
            // 
            this.button_Save.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Save.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_Save.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.button_Save.Location = new System.Drawing.Point(773, 640);
            this.button_Save.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.button_Save.Name = "button_Save";
            this.button_Save.Size = new System.Drawing.Size(124, 37);
            this.button_Save.TabIndex = 16;
            this.button_Save.Text = "Save";
            this.button_Save.UseVisualStyleBackColor = true;
            this.button_Save.Click += new System.EventHandler(this.button_Save_Click);
            // 
            // comboBox_country
            // 
            this.comboBox_country.FormattingEnabled = true;
            this.comboBox_country.Location = new System.Drawing.Point(180, 15);
            this.comboBox_country.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.comboBox_country.Name = "comboBox_country";
            this.comboBox_country.Size = new System.Drawing.Size(151, 24);
            this.comboBox_country.TabIndex = 17;
            this.comboBox_country.SelectedIndexChanged += new System.EventHandler(this.comboBox_country_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(87, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 25);
            this.label1.TabIndex = 18;
            this.label1.Text = "Country:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // button_replicate
            // 
            this.button_replicate.Location = new System.Drawing.Point(497, 643);
            this.button_replicate.Name = "button_replicate";
            this.button_replicate.Size = new System.Drawing.Size(256, 40);
            this.button_replicate.TabIndex = 19;
            this.button_replicate.Text = "Replicate Hilighted Row";
            this.button_replicate.UseVisualStyleBackColor = true;
            this.button_replicate.Visible = false;
            this.button_replicate.Click += new System.EventHandler(this.button_replicate_Click);
            // 
            // DatumListToXML
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1045, 692);
            this.Controls.Add(this.button_replicate);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox_country);
            this.Controls.Add(this.button_Save);
            this.Controls.Add(this.buttonExit);
            this.Controls.Add(this.buttonMinus);
            this.Controls.Add(this.button_addTransverseMercator);
            this.Controls.Add(this.button_AddUTM);
            this.Controls.Add(this.LoadDatumXMLfile);
            this.Controls.Add(this.button_merge_csl_file);
            this.Controls.Add(this.mergefilenamedata);
            this.Controls.Add(this.button_merge_textfile);
            this.Controls.Add(this.LoadProjpresXML);
            this.Controls.Add(this.butsaveprojpresxml);
            this.Controls.Add(this.butloadprojpres);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.labfilenamedata);
            this.Controls.Add(this.labfilenamelabel);
            this.Controls.Add(this.butsavexml);
            this.Controls.Add(this.butload);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MinimumSize = new System.Drawing.Size(1061, 604);
            this.Name = "DatumListToXML";
            this.Text = "Datum Text to XML converter";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button butload;
        private System.Windows.Forms.Button butsavexml;
        private System.Windows.Forms.Label labfilenamelabel;
        private System.Windows.Forms.Label labfilenamedata;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Button butloadprojpres;
        private System.Windows.Forms.Button butsaveprojpresxml;
        private System.Windows.Forms.Button LoadProjpresXML;
        private System.Windows.Forms.Button button_merge_textfile;
        private System.Windows.Forms.Label mergefilenamedata;
        private System.Windows.Forms.Button button_merge_csl_file;
        private System.Windows.Forms.Button LoadDatumXMLfile;
        private System.Windows.Forms.Button button_AddUTM;
        private System.Windows.Forms.Button button_addTransverseMercator;
        private System.Windows.Forms.Button buttonMinus;
        private System.Windows.Forms.Button buttonExit;
        private System.Windows.Forms.Button button_Save;
        private System.Windows.Forms.ComboBox comboBox_country;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button_replicate;
    }
}
