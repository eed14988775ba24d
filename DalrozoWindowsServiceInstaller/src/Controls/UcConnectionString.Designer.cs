namespace Dalrozo.WindowsServiceInstaller.Controls
{
    partial class UcConnectionString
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcConnectionString));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblBaseCible = new System.Windows.Forms.Label();
            this.cbBaseCible = new System.Windows.Forms.ComboBox();
            this.tabProviderBase = new Dalrozo.WindowsServiceInstaller.Controls.DalrozoTabControl();
            this.tpSQL = new System.Windows.Forms.TabPage();
            this.ucSQLConnectionString = new Dalrozo.WindowsServiceInstaller.Controls.UcSQLConnection();
            this.tpOracle = new System.Windows.Forms.TabPage();
            this.ucOracleConnectionString = new Dalrozo.WindowsServiceInstaller.Controls.UcOracleConnection();
            this.btnTester = new System.Windows.Forms.Button();
            this.lblConnecionName = new System.Windows.Forms.Label();
            this.txtConnectionName = new System.Windows.Forms.TextBox();
            this.tpPostgre = new System.Windows.Forms.TabPage();
            this.ucPostgreConnectionString = new Dalrozo.WindowsServiceInstaller.Controls.UcPostgreConnection();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabProviderBase.SuspendLayout();
            this.tpSQL.SuspendLayout();
            this.tpOracle.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(3, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(61, 53);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 21;
            this.pictureBox1.TabStop = false;
            // 
            // lblBaseCible
            // 
            this.lblBaseCible.Location = new System.Drawing.Point(69, 35);
            this.lblBaseCible.Name = "lblBaseCible";
            this.lblBaseCible.Size = new System.Drawing.Size(152, 20);
            this.lblBaseCible.TabIndex = 2;
            this.lblBaseCible.Text = "lblBaseCible";
            this.lblBaseCible.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbBaseCible
            // 
            this.cbBaseCible.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBaseCible.Location = new System.Drawing.Point(227, 35);
            this.cbBaseCible.Name = "cbBaseCible";
            this.cbBaseCible.Size = new System.Drawing.Size(163, 21);
            this.cbBaseCible.TabIndex = 3;
            this.cbBaseCible.SelectedIndexChanged += new System.EventHandler(this.cbBaseCible_SelectedIndexChanged);
            // 
            // tabProviderBase
            // 
            this.tabProviderBase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tabProviderBase.Controls.Add(this.tpSQL);
            this.tabProviderBase.Controls.Add(this.tpOracle);
            this.tabProviderBase.Controls.Add(this.tpPostgre);
            this.tabProviderBase.Location = new System.Drawing.Point(3, 62);
            this.tabProviderBase.Name = "tabProviderBase";
            this.tabProviderBase.SelectedIndex = 0;
            this.tabProviderBase.Size = new System.Drawing.Size(659, 235);
            this.tabProviderBase.TabIndex = 4;
            // 
            // tpSQL
            // 
            this.tpSQL.Controls.Add(this.ucSQLConnectionString);
            this.tpSQL.Location = new System.Drawing.Point(4, 22);
            this.tpSQL.Name = "tpSQL";
            this.tpSQL.Padding = new System.Windows.Forms.Padding(3);
            this.tpSQL.Size = new System.Drawing.Size(651, 209);
            this.tpSQL.TabIndex = 0;
            this.tpSQL.Text = "tpSQL";
            this.tpSQL.UseVisualStyleBackColor = true;
            // 
            // ucSQLConnectionString
            // 
            this.ucSQLConnectionString.ConnectionString = "Data Source=;Initial Catalog=;User ID=;Password=;MultipleActiveResultSets=True;Network Library=dbmssocn";
            this.ucSQLConnectionString.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucSQLConnectionString.Location = new System.Drawing.Point(3, 3);
            this.ucSQLConnectionString.Name = "ucSQLConnectionString";
            this.ucSQLConnectionString.Size = new System.Drawing.Size(645, 203);
            this.ucSQLConnectionString.TabIndex = 0;
            // 
            // tpOracle
            // 
            this.tpOracle.Controls.Add(this.ucOracleConnectionString);
            this.tpOracle.Location = new System.Drawing.Point(4, 22);
            this.tpOracle.Name = "tpOracle";
            this.tpOracle.Padding = new System.Windows.Forms.Padding(3);
            this.tpOracle.Size = new System.Drawing.Size(651, 209);
            this.tpOracle.TabIndex = 1;
            this.tpOracle.Text = "tpOracle";
            this.tpOracle.UseVisualStyleBackColor = true;
            // 
            // ucOracleConnectionString
            // 
            this.ucOracleConnectionString.ConnectionString = "USER ID=;CONNECTION TIMEOUT=9999;PASSWORD=;DATA SOURCE=";
            this.ucOracleConnectionString.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucOracleConnectionString.Location = new System.Drawing.Point(3, 3);
            this.ucOracleConnectionString.Name = "ucOracleConnectionString";
            this.ucOracleConnectionString.Size = new System.Drawing.Size(645, 203);
            this.ucOracleConnectionString.TabIndex = 0;
            // 
            // btnTester
            // 
            this.btnTester.Location = new System.Drawing.Point(7, 303);
            this.btnTester.Name = "btnTester";
            this.btnTester.Size = new System.Drawing.Size(183, 23);
            this.btnTester.TabIndex = 5;
            this.btnTester.Text = "btnestLaConnexion";
            this.btnTester.UseVisualStyleBackColor = true;
            this.btnTester.Click += new System.EventHandler(this.btnTestConnection_Click);
            // 
            // lblConnecionName
            // 
            this.lblConnecionName.Location = new System.Drawing.Point(69, 8);
            this.lblConnecionName.Name = "lblConnecionName";
            this.lblConnecionName.Size = new System.Drawing.Size(152, 20);
            this.lblConnecionName.TabIndex = 0;
            this.lblConnecionName.Text = "lblConnecionName";
            this.lblConnecionName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtConnectionName
            // 
            this.txtConnectionName.Location = new System.Drawing.Point(227, 8);
            this.txtConnectionName.Name = "txtConnectionName";
            this.txtConnectionName.Size = new System.Drawing.Size(163, 20);
            this.txtConnectionName.TabIndex = 1;
            // 
            // tpPostgre
            // 
            this.tpPostgre.Controls.Add(this.ucPostgreConnectionString);
            this.tpPostgre.Location = new System.Drawing.Point(4, 22);
            this.tpPostgre.Name = "tpPostgre";
            this.tpPostgre.Padding = new System.Windows.Forms.Padding(3);
            this.tpPostgre.Size = new System.Drawing.Size(651, 209);
            this.tpPostgre.TabIndex = 2;
            this.tpPostgre.Text = "tpPostgre";
            this.tpPostgre.UseVisualStyleBackColor = true;
            // 
            // ucPostgreConnectionString
            // 
            this.ucPostgreConnectionString.ConnectionString = "Server=;Port=;Database=;User ID=;Password=;";
            this.ucPostgreConnectionString.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucPostgreConnectionString.Location = new System.Drawing.Point(3, 3);
            this.ucPostgreConnectionString.Name = "ucPostgreConnectionString";
            this.ucPostgreConnectionString.Size = new System.Drawing.Size(645, 203);
            this.ucPostgreConnectionString.TabIndex = 2;
            // 
            // UcConnectionString
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblConnecionName);
            this.Controls.Add(this.txtConnectionName);
            this.Controls.Add(this.btnTester);
            this.Controls.Add(this.tabProviderBase);
            this.Controls.Add(this.lblBaseCible);
            this.Controls.Add(this.cbBaseCible);
            this.Controls.Add(this.pictureBox1);
            this.Name = "UcConnectionString";
            this.Size = new System.Drawing.Size(676, 337);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabProviderBase.ResumeLayout(false);
            this.tpSQL.ResumeLayout(false);
            this.tpOracle.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblBaseCible;
        private System.Windows.Forms.ComboBox cbBaseCible;
        private DalrozoTabControl tabProviderBase;
        private System.Windows.Forms.TabPage tpSQL;
        private UcSQLConnection ucSQLConnectionString;
        private System.Windows.Forms.TabPage tpOracle;
        private UcOracleConnection ucOracleConnectionString;
        private System.Windows.Forms.Button btnTester;
        private System.Windows.Forms.Label lblConnecionName;
        private System.Windows.Forms.TextBox txtConnectionName;
        private System.Windows.Forms.TabPage tpPostgre;
        private UcPostgreConnection ucPostgreConnectionString;
    }
}
