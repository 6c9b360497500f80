namespace SolvoZo.Squid.GUI {
    partial class Options {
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

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.tabs = new System.Windows.Forms.TabControl();
            this.tabStandard = new System.Windows.Forms.TabPage();
            this.grpOptions = new System.Windows.Forms.GroupBox();
            this.viewCategories = new System.Windows.Forms.ListView();
            this.tabCorrelation = new System.Windows.Forms.TabPage();
            this.grpATModifiers = new System.Windows.Forms.GroupBox();
            this.cmbModifier = new System.Windows.Forms.ComboBox();
            this.btnATModAdd = new System.Windows.Forms.Button();
            this.btnATModRemove = new System.Windows.Forms.Button();
            this.cmbAircraftType = new System.Windows.Forms.ComboBox();
            this.viewAircraftModifiers = new System.Windows.Forms.ListView();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.grpCorrModifiers = new System.Windows.Forms.GroupBox();
            this.cmbDirection = new System.Windows.Forms.ComboBox();
            this.cmbRunway = new System.Windows.Forms.ComboBox();
            this.cmbInstrument = new System.Windows.Forms.ComboBox();
            this.txtModifier = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.viewModifiers = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.tabAdvanced = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblWSEnd = new System.Windows.Forms.Label();
            this.lblWSStart = new System.Windows.Forms.Label();
            this.btnRunWeatherSharing = new System.Windows.Forms.Button();
            this.dtpWSEnd = new System.Windows.Forms.DateTimePicker();
            this.dtpWSStart = new System.Windows.Forms.DateTimePicker();
            this.grpWeather = new System.Windows.Forms.GroupBox();
            this.cmbWeatherDestination = new System.Windows.Forms.ComboBox();
            this.btnWeatherAdd = new System.Windows.Forms.Button();
            this.btnWeatherRemove = new System.Windows.Forms.Button();
            this.cmbWeatherSource = new System.Windows.Forms.ComboBox();
            this.viewWeather = new System.Windows.Forms.ListView();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.grpMaintenance = new System.Windows.Forms.GroupBox();
            this.proPack = new System.Windows.Forms.ProgressBar();
            this.lblPackStatus = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnRemoveDuplicates = new System.Windows.Forms.Button();
            this.btnUpdateIndex = new System.Windows.Forms.Button();
            this.btnPackDatabase = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnRunWeatherTagging = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tabs.SuspendLayout();
            this.tabStandard.SuspendLayout();
            this.tabCorrelation.SuspendLayout();
            this.grpATModifiers.SuspendLayout();
            this.grpCorrModifiers.SuspendLayout();
            this.tabAdvanced.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grpWeather.SuspendLayout();
            this.grpMaintenance.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new System.Drawing.Size(48, 48);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // tabs
            // 
            this.tabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabs.Controls.Add(this.tabStandard);
            this.tabs.Controls.Add(this.tabCorrelation);
            this.tabs.Controls.Add(this.tabAdvanced);
            this.tabs.Location = new System.Drawing.Point(1, 3);
            this.tabs.Name = "tabs";
            this.tabs.SelectedIndex = 0;
            this.tabs.Size = new System.Drawing.Size(541, 465);
            this.tabs.TabIndex = 17;
            this.tabs.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabs_Selected);
            // 
            // tabStandard
            // 
            this.tabStandard.Controls.Add(this.grpOptions);
            this.tabStandard.Controls.Add(this.viewCategories);
            this.tabStandard.Location = new System.Drawing.Point(4, 22);
            this.tabStandard.Name = "tabStandard";
            this.tabStandard.Padding = new System.Windows.Forms.Padding(3);
            this.tabStandard.Size = new System.Drawing.Size(533, 439);
            this.tabStandard.TabIndex = 0;
            this.tabStandard.Text = "Standard";
            this.tabStandard.UseVisualStyleBackColor = true;
            // 
            // grpOptions
            // 
            this.grpOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpOptions.Location = new System.Drawing.Point(132, 6);
            this.grpOptions.Name = "grpOptions";
            this.grpOptions.Size = new System.Drawing.Size(395, 427);
            this.grpOptions.TabIndex = 19;
            this.grpOptions.TabStop = false;
            this.grpOptions.Text = "Choose a Category then change any options below";
            // 
            // viewCategories
            // 
            this.viewCategories.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.viewCategories.HideSelection = false;
            this.viewCategories.LargeImageList = this.imageList;
            this.viewCategories.Location = new System.Drawing.Point(6, 6);
            this.viewCategories.Name = "viewCategories";
            this.viewCategories.Size = new System.Drawing.Size(120, 427);
            this.viewCategories.TabIndex = 17;
            this.viewCategories.UseCompatibleStateImageBehavior = false;
            this.viewCategories.SelectedIndexChanged += new System.EventHandler(this.viewCategories_SelectedIndexChanged);
            // 
            // tabCorrelation
            // 
            this.tabCorrelation.Controls.Add(this.grpATModifiers);
            this.tabCorrelation.Controls.Add(this.grpCorrModifiers);
            this.tabCorrelation.Location = new System.Drawing.Point(4, 22);
            this.tabCorrelation.Name = "tabCorrelation";
            this.tabCorrelation.Padding = new System.Windows.Forms.Padding(3);
            this.tabCorrelation.Size = new System.Drawing.Size(533, 439);
            this.tabCorrelation.TabIndex = 2;
            this.tabCorrelation.Text = "Correlation Options";
            this.tabCorrelation.UseVisualStyleBackColor = true;
            // 
            // grpATModifiers
            // 
            this.grpATModifiers.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.grpATModifiers.Controls.Add(this.cmbModifier);
            this.grpATModifiers.Controls.Add(this.btnATModAdd);
            this.grpATModifiers.Controls.Add(this.btnATModRemove);
            this.grpATModifiers.Controls.Add(this.cmbAircraftType);
            this.grpATModifiers.Controls.Add(this.viewAircraftModifiers);
            this.grpATModifiers.Location = new System.Drawing.Point(9, 233);
            this.grpATModifiers.Name = "grpATModifiers";
            this.grpATModifiers.Size = new System.Drawing.Size(282, 200);
            this.grpATModifiers.TabIndex = 2;
            this.grpATModifiers.TabStop = false;
            this.grpATModifiers.Text = "Aircraft Type Correlation Modifiers";
            // 
            // cmbModifier
            // 
            this.cmbModifier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbModifier.FormattingEnabled = true;
            this.cmbModifier.Items.AddRange(new object[] {
            "75%",
            "80%",
            "85%",
            "90%",
            "95%",
            "100%",
            "105%",
            "110%",
            "115%",
            "120%",
            "125%",
            "130%",
            "140%",
            "145%",
            "150%"});
            this.cmbModifier.Location = new System.Drawing.Point(132, 170);
            this.cmbModifier.Name = "cmbModifier";
            this.cmbModifier.Size = new System.Drawing.Size(70, 21);
            this.cmbModifier.TabIndex = 6;
            // 
            // btnATModAdd
            // 
            this.btnATModAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnATModAdd.Location = new System.Drawing.Point(246, 164);
            this.btnATModAdd.Name = "btnATModAdd";
            this.btnATModAdd.Size = new System.Drawing.Size(30, 30);
            this.btnATModAdd.TabIndex = 5;
            this.btnATModAdd.Text = "A";
            this.btnATModAdd.UseVisualStyleBackColor = true;
            this.btnATModAdd.Click += new System.EventHandler(this.btnATModAdd_Click);
            // 
            // btnATModRemove
            // 
            this.btnATModRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnATModRemove.Location = new System.Drawing.Point(246, 19);
            this.btnATModRemove.Name = "btnATModRemove";
            this.btnATModRemove.Size = new System.Drawing.Size(30, 30);
            this.btnATModRemove.TabIndex = 4;
            this.btnATModRemove.Text = "R";
            this.btnATModRemove.UseVisualStyleBackColor = true;
            this.btnATModRemove.Click += new System.EventHandler(this.btnATModRemove_Click);
            // 
            // cmbAircraftType
            // 
            this.cmbAircraftType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbAircraftType.FormattingEnabled = true;
            this.cmbAircraftType.Location = new System.Drawing.Point(6, 170);
            this.cmbAircraftType.Name = "cmbAircraftType";
            this.cmbAircraftType.Size = new System.Drawing.Size(120, 21);
            this.cmbAircraftType.TabIndex = 1;
            // 
            // viewAircraftModifiers
            // 
            this.viewAircraftModifiers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.viewAircraftModifiers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader6});
            this.viewAircraftModifiers.FullRowSelect = true;
            this.viewAircraftModifiers.Location = new System.Drawing.Point(6, 19);
            this.viewAircraftModifiers.Name = "viewAircraftModifiers";
            this.viewAircraftModifiers.Size = new System.Drawing.Size(234, 145);
            this.viewAircraftModifiers.TabIndex = 0;
            this.viewAircraftModifiers.UseCompatibleStateImageBehavior = false;
            this.viewAircraftModifiers.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Aircraft Type";
            this.columnHeader5.Width = 120;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Modifier";
            this.columnHeader6.Width = 70;
            // 
            // grpCorrModifiers
            // 
            this.grpCorrModifiers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpCorrModifiers.Controls.Add(this.cmbDirection);
            this.grpCorrModifiers.Controls.Add(this.cmbRunway);
            this.grpCorrModifiers.Controls.Add(this.cmbInstrument);
            this.grpCorrModifiers.Controls.Add(this.txtModifier);
            this.grpCorrModifiers.Controls.Add(this.btnAdd);
            this.grpCorrModifiers.Controls.Add(this.btnRemove);
            this.grpCorrModifiers.Controls.Add(this.viewModifiers);
            this.grpCorrModifiers.Location = new System.Drawing.Point(9, 6);
            this.grpCorrModifiers.Name = "grpCorrModifiers";
            this.grpCorrModifiers.Size = new System.Drawing.Size(516, 221);
            this.grpCorrModifiers.TabIndex = 1;
            this.grpCorrModifiers.TabStop = false;
            this.grpCorrModifiers.Text = "Flight Correlation Modifiers";
            // 
            // cmbDirection
            // 
            this.cmbDirection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbDirection.FormattingEnabled = true;
            this.cmbDirection.Location = new System.Drawing.Point(288, 192);
            this.cmbDirection.Name = "cmbDirection";
            this.cmbDirection.Size = new System.Drawing.Size(70, 21);
            this.cmbDirection.TabIndex = 9;
            // 
            // cmbRunway
            // 
            this.cmbRunway.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbRunway.FormattingEnabled = true;
            this.cmbRunway.Location = new System.Drawing.Point(212, 192);
            this.cmbRunway.Name = "cmbRunway";
            this.cmbRunway.Size = new System.Drawing.Size(70, 21);
            this.cmbRunway.TabIndex = 8;
            // 
            // cmbInstrument
            // 
            this.cmbInstrument.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbInstrument.FormattingEnabled = true;
            this.cmbInstrument.Location = new System.Drawing.Point(6, 192);
            this.cmbInstrument.Name = "cmbInstrument";
            this.cmbInstrument.Size = new System.Drawing.Size(200, 21);
            this.cmbInstrument.TabIndex = 6;
            // 
            // txtModifier
            // 
            this.txtModifier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtModifier.Location = new System.Drawing.Point(364, 192);
            this.txtModifier.Name = "txtModifier";
            this.txtModifier.Size = new System.Drawing.Size(70, 20);
            this.txtModifier.TabIndex = 4;
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Location = new System.Drawing.Point(480, 186);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(30, 30);
            this.btnAdd.TabIndex = 3;
            this.btnAdd.Text = "A";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemove.Location = new System.Drawing.Point(480, 19);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(30, 30);
            this.btnRemove.TabIndex = 2;
            this.btnRemove.Text = "R";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // viewModifiers
            // 
            this.viewModifiers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.viewModifiers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.viewModifiers.FullRowSelect = true;
            this.viewModifiers.HideSelection = false;
            this.viewModifiers.Location = new System.Drawing.Point(6, 19);
            this.viewModifiers.Name = "viewModifiers";
            this.viewModifiers.Size = new System.Drawing.Size(468, 167);
            this.viewModifiers.TabIndex = 1;
            this.viewModifiers.UseCompatibleStateImageBehavior = false;
            this.viewModifiers.View = System.Windows.Forms.View.Details;
            this.viewModifiers.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.viewModifiers_ColumnClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Instrument";
            this.columnHeader1.Width = 200;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Runway";
            this.columnHeader2.Width = 70;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Direction";
            this.columnHeader3.Width = 70;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Modifier";
            this.columnHeader4.Width = 70;
            // 
            // tabAdvanced
            // 
            this.tabAdvanced.Controls.Add(this.groupBox1);
            this.tabAdvanced.Controls.Add(this.grpWeather);
            this.tabAdvanced.Controls.Add(this.grpMaintenance);
            this.tabAdvanced.Location = new System.Drawing.Point(4, 22);
            this.tabAdvanced.Name = "tabAdvanced";
            this.tabAdvanced.Padding = new System.Windows.Forms.Padding(3);
            this.tabAdvanced.Size = new System.Drawing.Size(533, 439);
            this.tabAdvanced.TabIndex = 1;
            this.tabAdvanced.Text = "Advanced";
            this.tabAdvanced.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnRunWeatherTagging);
            this.groupBox1.Controls.Add(this.lblWSEnd);
            this.groupBox1.Controls.Add(this.lblWSStart);
            this.groupBox1.Controls.Add(this.btnRunWeatherSharing);
            this.groupBox1.Controls.Add(this.dtpWSEnd);
            this.groupBox1.Controls.Add(this.dtpWSStart);
            this.groupBox1.Location = new System.Drawing.Point(319, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(205, 141);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Weather";
            // 
            // lblWSEnd
            // 
            this.lblWSEnd.AutoSize = true;
            this.lblWSEnd.Location = new System.Drawing.Point(6, 65);
            this.lblWSEnd.Name = "lblWSEnd";
            this.lblWSEnd.Size = new System.Drawing.Size(26, 13);
            this.lblWSEnd.TabIndex = 4;
            this.lblWSEnd.Text = "End";
            // 
            // lblWSStart
            // 
            this.lblWSStart.AutoSize = true;
            this.lblWSStart.Location = new System.Drawing.Point(6, 20);
            this.lblWSStart.Name = "lblWSStart";
            this.lblWSStart.Size = new System.Drawing.Size(29, 13);
            this.lblWSStart.TabIndex = 3;
            this.lblWSStart.Text = "Start";
            // 
            // btnRunWeatherSharing
            // 
            this.btnRunWeatherSharing.Location = new System.Drawing.Point(6, 111);
            this.btnRunWeatherSharing.Name = "btnRunWeatherSharing";
            this.btnRunWeatherSharing.Size = new System.Drawing.Size(75, 23);
            this.btnRunWeatherSharing.TabIndex = 2;
            this.btnRunWeatherSharing.Text = "Share";
            this.btnRunWeatherSharing.UseVisualStyleBackColor = true;
            this.btnRunWeatherSharing.Click += new System.EventHandler(this.btnRunWeatherSharing_Click);
            // 
            // dtpWSEnd
            // 
            this.dtpWSEnd.Location = new System.Drawing.Point(6, 83);
            this.dtpWSEnd.Name = "dtpWSEnd";
            this.dtpWSEnd.Size = new System.Drawing.Size(193, 20);
            this.dtpWSEnd.TabIndex = 1;
            // 
            // dtpWSStart
            // 
            this.dtpWSStart.Location = new System.Drawing.Point(6, 38);
            this.dtpWSStart.Name = "dtpWSStart";
            this.dtpWSStart.Size = new System.Drawing.Size(193, 20);
            this.dtpWSStart.TabIndex = 0;
            // 
            // grpWeather
            // 
            this.grpWeather.Controls.Add(this.cmbWeatherDestination);
            this.grpWeather.Controls.Add(this.btnWeatherAdd);
            this.grpWeather.Controls.Add(this.btnWeatherRemove);
            this.grpWeather.Controls.Add(this.cmbWeatherSource);
            this.grpWeather.Controls.Add(this.viewWeather);
            this.grpWeather.Location = new System.Drawing.Point(7, 6);
            this.grpWeather.Name = "grpWeather";
            this.grpWeather.Size = new System.Drawing.Size(306, 200);
            this.grpWeather.TabIndex = 3;
            this.grpWeather.TabStop = false;
            this.grpWeather.Text = "Weather Sharing";
            // 
            // cmbWeatherDestination
            // 
            this.cmbWeatherDestination.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbWeatherDestination.FormattingEnabled = true;
            this.cmbWeatherDestination.Items.AddRange(new object[] {
            "75%",
            "80%",
            "85%",
            "90%",
            "95%",
            "100%",
            "105%",
            "110%",
            "115%",
            "120%",
            "125%",
            "130%",
            "140%",
            "145%",
            "150%"});
            this.cmbWeatherDestination.Location = new System.Drawing.Point(132, 170);
            this.cmbWeatherDestination.Name = "cmbWeatherDestination";
            this.cmbWeatherDestination.Size = new System.Drawing.Size(120, 21);
            this.cmbWeatherDestination.TabIndex = 6;
            // 
            // btnWeatherAdd
            // 
            this.btnWeatherAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnWeatherAdd.Location = new System.Drawing.Point(270, 164);
            this.btnWeatherAdd.Name = "btnWeatherAdd";
            this.btnWeatherAdd.Size = new System.Drawing.Size(30, 30);
            this.btnWeatherAdd.TabIndex = 5;
            this.btnWeatherAdd.Text = "A";
            this.btnWeatherAdd.UseVisualStyleBackColor = true;
            this.btnWeatherAdd.Click += new System.EventHandler(this.btnWeatherAdd_Click);
            // 
            // btnWeatherRemove
            // 
            this.btnWeatherRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnWeatherRemove.Location = new System.Drawing.Point(270, 19);
            this.btnWeatherRemove.Name = "btnWeatherRemove";
            this.btnWeatherRemove.Size = new System.Drawing.Size(30, 30);
            this.btnWeatherRemove.TabIndex = 4;
            this.btnWeatherRemove.Text = "R";
            this.btnWeatherRemove.UseVisualStyleBackColor = true;
            this.btnWeatherRemove.Click += new System.EventHandler(this.btnWeatherRemove_Click);
            // 
            // cmbWeatherSource
            // 
            this.cmbWeatherSource.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbWeatherSource.FormattingEnabled = true;
            this.cmbWeatherSource.Location = new System.Drawing.Point(6, 170);
            this.cmbWeatherSource.Name = "cmbWeatherSource";
            this.cmbWeatherSource.Size = new System.Drawing.Size(120, 21);
            this.cmbWeatherSource.TabIndex = 1;
            // 
            // viewWeather
            // 
            this.viewWeather.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.viewWeather.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader7,
            this.columnHeader8});
            this.viewWeather.FullRowSelect = true;
            this.viewWeather.Location = new System.Drawing.Point(6, 19);
            this.viewWeather.Name = "viewWeather";
            this.viewWeather.Size = new System.Drawing.Size(258, 145);
            this.viewWeather.TabIndex = 0;
            this.viewWeather.UseCompatibleStateImageBehavior = false;
            this.viewWeather.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Source";
            this.columnHeader7.Width = 120;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Destination";
            this.columnHeader8.Width = 120;
            // 
            // grpMaintenance
            // 
            this.grpMaintenance.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.grpMaintenance.Controls.Add(this.proPack);
            this.grpMaintenance.Controls.Add(this.lblPackStatus);
            this.grpMaintenance.Controls.Add(this.label3);
            this.grpMaintenance.Controls.Add(this.label2);
            this.grpMaintenance.Controls.Add(this.label1);
            this.grpMaintenance.Controls.Add(this.btnRemoveDuplicates);
            this.grpMaintenance.Controls.Add(this.btnUpdateIndex);
            this.grpMaintenance.Controls.Add(this.btnPackDatabase);
            this.grpMaintenance.Location = new System.Drawing.Point(7, 283);
            this.grpMaintenance.Name = "grpMaintenance";
            this.grpMaintenance.Size = new System.Drawing.Size(518, 150);
            this.grpMaintenance.TabIndex = 2;
            this.grpMaintenance.TabStop = false;
            this.grpMaintenance.Text = "System Maintenance";
            // 
            // proPack
            // 
            this.proPack.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.proPack.Location = new System.Drawing.Point(132, 118);
            this.proPack.Name = "proPack";
            this.proPack.Size = new System.Drawing.Size(380, 19);
            this.proPack.Step = 1;
            this.proPack.TabIndex = 6;
            this.proPack.Visible = false;
            // 
            // lblPackStatus
            // 
            this.lblPackStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPackStatus.Location = new System.Drawing.Point(132, 101);
            this.lblPackStatus.Name = "lblPackStatus";
            this.lblPackStatus.Size = new System.Drawing.Size(380, 20);
            this.lblPackStatus.TabIndex = 3;
            this.lblPackStatus.Text = "label4";
            this.lblPackStatus.Visible = false;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.Location = new System.Drawing.Point(132, 104);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(382, 40);
            this.label3.TabIndex = 5;
            this.label3.Text = "Pack and Repair the main database file.\r\nThis requires the database to be unloaded which will disable most features.";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.Location = new System.Drawing.Point(132, 63);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(382, 38);
            this.label2.TabIndex = 4;
            this.label2.Text = "Find and Remove duplicate measurements of all types.";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(132, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(382, 40);
            this.label1.TabIndex = 3;
            this.label1.Text = "Remove and Recreate all entries in the Measurement Index. \r\nThe measurement index is used to highlight which days contain records.";
            // 
            // btnRemoveDuplicates
            // 
            this.btnRemoveDuplicates.Location = new System.Drawing.Point(6, 63);
            this.btnRemoveDuplicates.Name = "btnRemoveDuplicates";
            this.btnRemoveDuplicates.Size = new System.Drawing.Size(120, 30);
            this.btnRemoveDuplicates.TabIndex = 2;
            this.btnRemoveDuplicates.Text = "Remove Duplicates";
            this.btnRemoveDuplicates.UseVisualStyleBackColor = true;
            this.btnRemoveDuplicates.Click += new System.EventHandler(this.btnRemoveDuplicates_Click);
            // 
            // btnUpdateIndex
            // 
            this.btnUpdateIndex.Location = new System.Drawing.Point(6, 22);
            this.btnUpdateIndex.Name = "btnUpdateIndex";
            this.btnUpdateIndex.Size = new System.Drawing.Size(120, 30);
            this.btnUpdateIndex.TabIndex = 1;
            this.btnUpdateIndex.Text = "Rebuild Index";
            this.btnUpdateIndex.UseVisualStyleBackColor = true;
            this.btnUpdateIndex.Click += new System.EventHandler(this.btnUpdateIndex_Click);
            // 
            // btnPackDatabase
            // 
            this.btnPackDatabase.Location = new System.Drawing.Point(6, 104);
            this.btnPackDatabase.Name = "btnPackDatabase";
            this.btnPackDatabase.Size = new System.Drawing.Size(120, 30);
            this.btnPackDatabase.TabIndex = 0;
            this.btnPackDatabase.Text = "Pack Database";
            this.btnPackDatabase.UseVisualStyleBackColor = true;
            this.btnPackDatabase.Click += new System.EventHandler(this.btnPackDatabase_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(218, 474);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(100, 30);
            this.btnOK.TabIndex = 21;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(430, 474);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 30);
            this.btnCancel.TabIndex = 20;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(324, 474);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(100, 30);
            this.btnSave.TabIndex = 18;
            this.btnSave.Text = "Apply";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnRunWeatherTagging
            // 
            this.btnRunWeatherTagging.Location = new System.Drawing.Point(124, 111);
            this.btnRunWeatherTagging.Name = "btnRunWeatherTagging";
            this.btnRunWeatherTagging.Size = new System.Drawing.Size(75, 23);
            this.btnRunWeatherTagging.TabIndex = 5;
            this.btnRunWeatherTagging.Text = "Tag";
            this.btnRunWeatherTagging.UseVisualStyleBackColor = true;
            this.btnRunWeatherTagging.Click += new System.EventHandler(this.btnRunWeatherTagging_Click);
            // 
            // Options
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(542, 516);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tabs);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "Options";
            this.Text = "Options";
            this.Load += new System.EventHandler(this.Options_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Options_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tabs.ResumeLayout(false);
            this.tabStandard.ResumeLayout(false);
            this.tabCorrelation.ResumeLayout(false);
            this.grpATModifiers.ResumeLayout(false);
            this.grpCorrModifiers.ResumeLayout(false);
            this.grpCorrModifiers.PerformLayout();
            this.tabAdvanced.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grpWeather.ResumeLayout(false);
            this.grpMaintenance.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TabControl tabs;
        private System.Windows.Forms.TabPage tabStandard;
        private System.Windows.Forms.GroupBox grpOptions;
        private System.Windows.Forms.ListView viewCategories;
        private System.Windows.Forms.TabPage tabAdvanced;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.GroupBox grpMaintenance;
        private System.Windows.Forms.Button btnRemoveDuplicates;
        private System.Windows.Forms.Button btnUpdateIndex;
        private System.Windows.Forms.Button btnPackDatabase;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ProgressBar proPack;
        private System.Windows.Forms.Label lblPackStatus;
        private System.Windows.Forms.TabPage tabCorrelation;
        private System.Windows.Forms.GroupBox grpATModifiers;
        private System.Windows.Forms.ComboBox cmbModifier;
        private System.Windows.Forms.Button btnATModAdd;
        private System.Windows.Forms.Button btnATModRemove;
        private System.Windows.Forms.ComboBox cmbAircraftType;
        private System.Windows.Forms.ListView viewAircraftModifiers;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.GroupBox grpCorrModifiers;
        private System.Windows.Forms.ComboBox cmbDirection;
        private System.Windows.Forms.ComboBox cmbRunway;
        private System.Windows.Forms.ComboBox cmbInstrument;
        private System.Windows.Forms.TextBox txtModifier;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.ListView viewModifiers;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.GroupBox grpWeather;
        private System.Windows.Forms.ComboBox cmbWeatherDestination;
        private System.Windows.Forms.Button btnWeatherAdd;
        private System.Windows.Forms.Button btnWeatherRemove;
        private System.Windows.Forms.ComboBox cmbWeatherSource;
        private System.Windows.Forms.ListView viewWeather;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnRunWeatherSharing;
        private System.Windows.Forms.DateTimePicker dtpWSEnd;
        private System.Windows.Forms.DateTimePicker dtpWSStart;
        private System.Windows.Forms.Label lblWSEnd;
        private System.Windows.Forms.Label lblWSStart;
        private System.Windows.Forms.Button btnRunWeatherTagging;
    }
}
