/*
 * Shows tips as HTML pages in an embedded browser and saves whether tips should appear at startup.
 * On load it shows the first-run page or a random tip chosen from the help folder, and Next picks
 * another random tip. On closing, it writes the checkbox state to the Settings table, then closes
 * the connection given to the constructor and passes it to DBConnection.Dispose.
 */
using System;
using SolvoZo.Squid.Database;
using SolvoZo.Squid.Languages;
using SolvoZo.Squid.Resources;
using System.Windows.Forms;

namespace SolvoZo.Squid.GUI
{
    public class TipOfTheDay : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private WebBrowser webTip;
        private CheckBox chkShowOnStart;
        private Button btnClose;
        private Button btnNext;
        private bool firstRun;
        /// <summary>
        /// Held unused until the form closes; it is opened, used and released only in
        /// TipOfTheDay_FormClosing.
        /// </summary>
        private DBConnection connection;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        #region Windows Forms Designer generated code
        private void InitializeComponent()
        {
            this.webTip = new WebBrowser();
            this.chkShowOnStart = new CheckBox();
            this.btnClose = new Button();
            this.btnNext = new Button();
            this.SuspendLayout();
            // 
            // webTip
            // 
            this.webTip.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.webTip.Location = new System.Drawing.Point(-1, -1);
            this.webTip.MinimumSize = new System.Drawing.Size(20, 20);
            this.webTip.Name = "webTip";
            this.webTip.Size = new System.Drawing.Size(395, 229);
            this.webTip.TabIndex = 0;
            // 
            // chkShowOnStart
            // 
            this.chkShowOnStart.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.chkShowOnStart.AutoSize = true;
            this.chkShowOnStart.Checked = true;
            this.chkShowOnStart.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowOnStart.Location = new System.Drawing.Point(12, 242);
            this.chkShowOnStart.Name = "chkShowOnStart";
            this.chkShowOnStart.Size = new System.Drawing.Size(128, 17);
            this.chkShowOnStart.TabIndex = 1;
            this.chkShowOnStart.Text = "Show Tips on Startup";
            this.chkShowOnStart.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(282, 234);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(100, 30);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnNext.Location = new System.Drawing.Point(176, 234);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(100, 30);
            this.btnNext.TabIndex = 3;
            this.btnNext.Text = "Next >";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // TipOfTheDay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(394, 276);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.chkShowOnStart);
            this.Controls.Add(this.webTip);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "TipOfTheDay";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Tip Of The Day";
            this.Load += new System.EventHandler(this.TipOfTheDay_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TipOfTheDay_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public TipOfTheDay(bool firstRun, DBConnection connection)
        {
            InitializeComponent();
            this.firstRun = firstRun;
            this.connection = connection;

            this.Icon = ImageManager.LoadIcon("window");

            // Replaces the designer's English captions with the current language's strings.
            this.Text = Language.TipOfTheDay;
            this.btnClose.Text = Language.Close;
            this.chkShowOnStart.Text = Language.ShowTipsOnStart;
            this.btnNext.Text = Language.Next;
        }

        private void TipOfTheDay_Load(object sender, System.EventArgs e)
        {
            if (firstRun)
            {
                webTip.Navigate("file://" + Core.GetLocalisedFile(System.Globalization.CultureInfo.CurrentCulture,
                    Core.HELP_PATH + "tipFirst.html"));
            }
            else
                ShowRandomTip();
        }

        private void ShowRandomTip()
        {
            try
            {
                int tip = 0;
                string[] files;
                Random r = new Random();
                // The search runs in the unlocalised help folder, and each match is then mapped
                // through GetLocalisedFile; "tipFirst.html" never matches because the pattern
                // requires the "tipN" prefix.
                files = System.IO.Directory.GetFiles(Core.HELP_PATH, "tipN??.html");

                // Next(n) returns 0 to n-1, so five files give an index from 0 to 4; with no files
                // it returns 0 and files[0] throws, which the handler below swallows, leaving the
                // page unchanged.
                tip = r.Next(files.Length);
                webTip.Navigate("file://" + Core.GetLocalisedFile(System.Globalization.CultureInfo.CurrentCulture, files[tip]));
            }
            catch (System.IO.IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (IndexOutOfRangeException)
            {
            }
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        // There are some error prone actions performed during the closing 
        // of this form that allows us to just clean up rather than 
        // do the save to go back to being in a consistent state
        private void TipOfTheDay_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            try
            {
                // Runs on every way of closing, whether the Close button or the title bar.
                connection.Open();

                DBCommand comm = new DBCommand("UPDATE Settings SET Value = @Value WHERE Name = @Name");
                comm.AddParameter("@Name", "ShowTipsOnStart");
                // Stored as the text "True" or "False".
                comm.AddParameter("@Value", chkShowOnStart.Checked.ToString());

                connection.Execute(comm);
            }
            catch(DBException)
            {
                // The settings are just nice to have
            }
            finally
            {
                // Runs even when the update fails, so the connection is released on every close.
                connection.Close();
                DBConnection.Dispose(connection);
            }
        }

        private void btnNext_Click(object sender, System.EventArgs e)
        {
            ShowRandomTip();
        }
    }
}
