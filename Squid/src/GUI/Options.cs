/*
 * Edits the program's settings and several related database tables. LoadSettings reads the
 * Settings table into per-category Option lists, then builds one hidden two-column panel of label
 * and editor pairs per category inside grpOptions; the category list shows one panel at a time.
 * The correlation and advanced tabs reload their list views from the database each time they are
 * selected. Any edit enables Apply, and btnSave_Click writes only the data of the currently
 * selected tab. Standard settings are checked by their type tag and updated by name, while the
 * modifier and weather sharing tables are cleared and refilled from the list views. Closing
 * reloads the core's settings and disposes both connections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SolvoZo.Localisation;
using SolvoZo.Squid.Data;
using SolvoZo.Squid.Database;
using SolvoZo.Squid.Languages;
using SolvoZo.Squid.Resources;

namespace SolvoZo.Squid.GUI {
    using Instrument = SolvoZo.Squid.Data.Instrument;
    /// <summary>
    /// GUI form allowing users to edit settings.
    /// </summary>
    public partial class Options : Form {

        #region Fields

        /// <summary>
        /// Both connections are taken from core.SettingsDatabase in the constructor. _Conn serves
        /// the standard settings tab and _SetConn the correlation and advanced tabs; both are
        /// disposed in Options_FormClosed.
        /// </summary>
        private DBConnection _Conn;
        private DBConnection _SetConn;
        /// <summary>
        /// Supplies the feature list, the instrument list and names, and the maintenance operations
        /// started from the advanced tab.
        /// </summary>
        private Core _Core;
        /// <summary>
        /// List of option categories and the options within them.
        /// </summary>
        private Dictionary<string, List<Option>> _Categories;
        /// <summary>
        /// False until Ctrl+Shift+A is released in OnKeyUp; while true, LoadSettings also keeps
        /// rows in the "Hidden" section.
        /// </summary>
        private bool _Advanced;
        /// <summary>
        /// Copy of the core's features, taken in Options_Load before LoadSettings runs. "FLT" gates
        /// the correlation groups and "ALT" gates the "Alert" settings section.
        /// </summary>
        List<String> _Features;
        /// <summary>
        /// Set by Options_ValueChanged when the Threshold1 or Threshold2 editor changes, and
        /// cleared once a standard save has completed and shown the reconnect message.
        /// </summary>
        private bool _alertThresholdChanged;

        #endregion

        /// <summary>
        /// The constructor for the Options GUI.
        /// </summary>
        /// <param name="core">The main Core of the program.</param>
        public Options(Core core) {
            // Must run first, since every following line sets properties on controls that
            // InitializeComponent creates.
            InitializeComponent();
            _Conn = core.SettingsDatabase;
            _SetConn = core.SettingsDatabase;
            _Core = core;
            _Categories = new Dictionary<string, List<Option>>();
            // Localised strings replace the designer's default texts, so the dialog follows the
            // current language.
            Text = Language.Options;
            btnSave.Text = Language.Apply;
            btnCancel.Text = Language.Cancel;
            btnOK.Text = Language.OK;
            grpOptions.Text = Language.OptionsDescription;
            tabStandard.Text = Language.Standard;
            tabAdvanced.Text = Language.Advanced;
            tabCorrelation.Text = Language.CorrelationOptions;
            grpCorrModifiers.Text = Language.FlightCorrelationModifiers;
            // The add and remove buttons show only an image, with the action's name moved into a
            // tooltip.
            btnAdd.Text = "";
            btnAdd.Image = ImageManager.LoadImage("add");
            toolTip.SetToolTip(btnAdd, Language.AddModifier);
            btnRemove.Text = "";
            btnRemove.Image = ImageManager.LoadImage("remove");
            toolTip.SetToolTip(btnRemove, Language.DeleteModifier);
            // Columns are addressed by position, so this order has to match the designer's column
            // order: instrument, runway, direction, modifier.
            viewModifiers.Columns[0].Text = Language.Instrument;
            viewModifiers.Columns[1].Text = Language.Runway;
            viewModifiers.Columns[2].Text = Language.Direction;
            viewModifiers.Columns[3].Text = Language.Modifier;
            grpATModifiers.Text = Language.AircraftTypeCorrelationModifiers;
            btnATModAdd.Text = "";
            btnATModAdd.Image = ImageManager.LoadImage("add");
            toolTip.SetToolTip(btnATModAdd, Language.AddModifier);
            btnATModRemove.Text = "";
            btnATModRemove.Image = ImageManager.LoadImage("remove");
            toolTip.SetToolTip(btnATModRemove, Language.DeleteModifier);
            viewAircraftModifiers.Columns[0].Text = Language.AircraftType;
            viewAircraftModifiers.Columns[1].Text = Language.Modifier;
            btnUpdateIndex.Text = Language.RebuildIndex;
            btnRemoveDuplicates.Text = Language.RemoveDuplicates;
            btnPackDatabase.Text = Language.PackDatabase;
            label1.Text = Language.RebuildIndexDescription;
            label2.Text = Language.RemoveDuplicatesDescription;
            label3.Text = Language.PackDatabaseDescription;
            grpWeather.Text = Language.WeatherSharing;
            btnWeatherAdd.Text = "";
            btnWeatherAdd.Image = ImageManager.LoadImage("add");
            btnWeatherRemove.Text = "";
            btnWeatherRemove.Image = ImageManager.LoadImage("remove");
            viewWeather.Columns[0].Text = Language.Source;
            viewWeather.Columns[1].Text = Language.Destination;
            lblWSStart.Text = Language.Start;
            lblWSEnd.Text = Language.End;
            groupBox1.Text = Language.Weather;
            btnRunWeatherSharing.Text = Language.Share;
            btnRunWeatherTagging.Text = Language.Tag;
            // The end date runs up to today and starts at today. The start date runs up to
            // yesterday and starts a week back. For a day D, the range opens as D-7 to D, and the
            // start can be moved no later than D-1.
            dtpWSEnd.MaxDate = DateTime.Now.Date;
            dtpWSEnd.Value = DateTime.Now.Date;
            dtpWSStart.MaxDate = DateTime.Now.Date.AddDays(-1);
            dtpWSStart.Value = DateTime.Now.Date.AddDays(-7);
        }

        /// <summary>
        /// Process the load event and create the settings for display.
        /// </summary>
        /// <param name="sender">The object that caused the form load event.</param>
        /// <param name="e">The event arguments passed to the event.</param>
        private void Options_Load(object sender, EventArgs e) {
            //set icons
            this.Icon = ImageManager.LoadIcon("window");
            // The error provider shows this icon beside any editor that fails validation in
            // btnSave_Click.
            this.errorProvider.Icon = ImageManager.LoadIcon("error");
            // LoadSettings reads this list, so it has to be filled before LoadSettings is called
            // below.
            _Features = new List<string>(_Core.Features);
            // remove correlation options if the FLT feature is not enabled
            if (!_Features.Contains("FLT")) {
                // Without FLT, the correlation tab still appears, but both of its groups are
                // disabled so no modifiers can be edited.
                grpCorrModifiers.Enabled = false;
                grpATModifiers.Enabled = false;
            }
            LoadSettings();
        }

        /// <summary>
        /// Load all available settings and create the necessary
        /// standard settings editing controls.
        /// </summary>
        private void LoadSettings() {
            // The reader is processed inside try and finally, so the connection is always closed.
            // A DBException is swallowed, and the panels are then built from whatever _Categories
            // holds at that point.
            try
            {
                _Conn.Open();
                // Within a section, rows arrive in OrderNum order, which sets the order of the
                // editors in that category's panel.
                DBCommand cmd = new DBCommand("SELECT Name, Value, Type, Section FROM Settings Order By Section,OrderNum");
                DBRemoteReader reader = _Conn.ExecuteRemoteReader(cmd);
                // Clearing waits until the query has run, so a failed query leaves the categories
                // from any earlier load in place.
                _Categories.Clear();
                while (reader.Read())
                {
                    string name = reader.GetString(0);
                    string value = reader.GetString(1);
                    string type = reader.GetString(2);
                    string category = reader.GetString(3);
                    // Hidden rows are shown only in advanced mode, and Alert rows only when the
                    // ALT feature is present. All other sections always pass both checks.
                    if (category != "Hidden" || _Advanced)
                    {
                        if (category != "Alert" || _Features.Contains("ALT"))
                        {
                            Option opt = new Option();
                            opt.name = name;
                            opt.type = type;
                            opt.value = value;
                            // Groups options by their section name. The first row of a section
                            // creates its list.
                            if (_Categories.ContainsKey(category))
                            {
                                _Categories[category].Add(opt);
                            }
                            else
                            {
                                List<Option> opts = new List<Option>();
                                opts.Add(opt);
                                _Categories.Add(category, opts);
                            }
                        }
                    }
                }
            }
            catch (DBException) {}
            finally { _Conn.Close(); }

            // Clearing the list and the panels lets LoadSettings run again, as OnKeyUp does,
            // without doubling the categories. Unsaved edits in the old panels are discarded.
            viewCategories.Items.Clear();
            grpOptions.Controls.Clear();
            foreach (string key in _Categories.Keys)
            {
                // The category key serves as the image key and the item name.
                // viewCategories_SelectedIndexChanged later finds the panel by "pnlOptions" plus
                // this same key.
                imageList.Images.Add(key, ImageManager.LoadImage(key));
                ListViewItem item = new ListViewItem();
                item.Text = StringManager.GetString(key);
                item.ImageKey = key;
                item.Name = key;
                viewCategories.Items.Add(item);
                // Each category gets its own panel, created hidden and shown only while its
                // category is selected. With two 50% columns, each label and editor pair fills one
                // row.
                TableLayoutPanel panel = new TableLayoutPanel();
                panel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                panel.AutoScroll = true;
                panel.ColumnCount = 2;
                panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
                panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
                panel.Location = new Point(10, 30);
                panel.Name = "pnlOptions" + key;
                panel.RowCount = 1;
                panel.RowStyles.Add(new RowStyle());
                panel.Size = new Size(380, 390);
                panel.Visible = false;
                foreach (Option opt in _Categories[key])
                {
                    // A label is localised from the setting's name, except EmailAddress, which
                    // uses its own language string.
                    Label lbl = new Label();
                    if (opt.name == "EmailAddress")
                    {
                        lbl.Text = Language.EmailFromAddress;
                    }
                    else
                    {
                        lbl.Text = StringManager.GetString(opt.name);
                    }
                    lbl.AutoSize = true;
                    lbl.TextAlign = ContentAlignment.MiddleLeft;
                    Control ctrl;
                    // Boolean settings get a check box, whose stored value must parse as a
                    // Boolean. Every other type gets a text box.
                    if (opt.type == "Boolean")
                    {
                        ctrl = new CheckBox();
                        ctrl.Name = opt.name;
                        ((CheckBox)ctrl).Checked = Boolean.Parse(opt.value);
                        ((CheckBox)ctrl).CheckedChanged += Options_ValueChanged;
                    }
                    else
                    {
                        // The setting's type is kept in Tag, and btnSave_Click reads it to choose
                        // how the text is checked and normalised.
                        ctrl = new TextBox();
                        ctrl.Name = opt.name;
                        ctrl.Text = opt.value;
                        ctrl.Tag = opt.type;
                        ctrl.Margin = new Padding(5, 3, 20, 3);
                        ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                        ((TextBox)ctrl).TextChanged += Options_ValueChanged;
                    }
                    // The label is always added just before its editor. btnSave_Click relies on
                    // this to find an editor's label at the child index one lower.
                    panel.Controls.Add(lbl);
                    panel.Controls.Add(ctrl);
                }
                // grpOptions therefore holds only these panels. btnSave_Click walks each panel's
                // children to collect values.
                grpOptions.Controls.Add(panel);

            }

            // Selecting the first category raises SelectedIndexChanged, which makes its panel
            // visible. With no categories, the group stays empty.
            if (viewCategories.Items.Count > 0) {
                viewCategories.SelectedIndices.Add(0);
            }
        }

        /// <summary>
        /// Process the ValueChanged event and enable the save button.
        /// </summary>
        /// <param name="sender">The setting that had its value changed.</param>
        /// <param name="e">The event arguments passed to the event.</param>
        void Options_ValueChanged(object sender, EventArgs e) {
            // Any edit enables Apply. Only editors named Threshold1 or Threshold2 raise the flag
            // that triggers the reconnect message after saving.
            btnSave.Enabled = true;
            if (((Control)sender).Name == "Threshold1" || ((Control)sender).Name == "Threshold2") {
                _alertThresholdChanged = true;
            }
        }

        /// <summary>
        /// Process the Click event and save any changes made to
        /// standard settings.
        /// </summary>
        /// <param name="sender">The Save button.</param>
        /// <param name="e">The event arguments passed to the event.</param>
        private void btnSave_Click(object sender, EventArgs e) {
            // Only the tab that is selected when Apply is clicked gets written. Pending edits on
            // other tabs are not saved by this call, yet Apply is still disabled at the end.
            if (tabs.SelectedTab == tabStandard) {
                // Clears the markers left by an earlier attempt, so only entries that fail this
                // time are flagged.
                errorProvider.Clear();
                try
                {
                    _Conn.Open();
                    List<DBCommand> cmds = new List<DBCommand>();
                    // Labels match neither the TextBox nor the CheckBox branch, so their name
                    // stays null and they are skipped.
                    foreach(Control ctrl in grpOptions.Controls) {
                        foreach (Control ctrl2 in ctrl.Controls)
                        {
                            string name = null;
                            string value = null;
                            if (ctrl2 is TextBox)
                            {
                                TextBox txt = (TextBox)ctrl2;
                                name = txt.Name;
                                // Each type branch replaces this message before parsing, so a
                                // parse exception reports the format that was expected for that
                                // setting.
                                string valid = Language.Input_Valid;
                                // The setting's shown name is the text of the label before its editor.
                                string shownName = ctrl.Controls[ctrl.Controls.GetChildIndex(txt) - 1].Text;
                                try
                                {
                                    // Time values must parse as a TimeSpan of at most 24 total
                                    // hours. For example, "1.00:00" is exactly 24 hours and is
                                    // accepted, while "1.02:00" is 26 hours and gets flagged.
                                    // Accepted text is stored in TimeSpan's standard form, so
                                    // "1:30" becomes "01:30:00".
                                    if ((string)txt.Tag == "Time")
                                    {
                                        valid = Language.Input_ValidTime;
                                        TimeSpan t = TimeSpan.Parse(txt.Text);
                                        if (t.TotalHours > 24)
                                        {
                                            value = null;
                                            errorProvider.SetError(txt, String.Format(valid, shownName));
                                        }
                                        else
                                        {
                                            value = TimeSpan.Parse(txt.Text).ToString();
                                        }
                                    }
                                    else if ((string)txt.Tag == "Int")
                                    {
                                        // Parsing and reformatting normalises the text, so "007"
                                        // is stored as "7". Text that is not a number, or is
                                        // outside the Int32 range, is flagged.
                                        valid = Language.Input_ValidNumber;
                                        value = Int32.Parse(txt.Text).ToString();
                                    }
                                    else if ((string)txt.Tag == "Float")
                                    {
                                        // Single.Parse and ToString use the current culture, so
                                        // the stored text follows that culture's number format.
                                        valid = Language.Input_ValidNumber;
                                        value = Single.Parse(txt.Text).ToString();
                                    }
                                    else if ((string)txt.Tag == "String")
                                    {
                                        // Strings are stored exactly as typed. A tag that matches
                                        // none of these branches leaves value null, so that
                                        // setting is not written.
                                        value = txt.Text;
                                    }
                                    else if ((string)txt.Tag == "DateTime")
                                    {
                                        // The date is stored after reformatting with the current
                                        // culture's default date and time pattern.
                                        valid = Language.Input_ValidDate;
                                        value = DateTime.Parse(txt.Text).ToString();
                                    }
                                    else if ((string)txt.Tag == "Map")
                                    {
                                        // The converted position is discarded. The call acts only
                                        // as a check, and if it returns, the text is stored
                                        // exactly as typed.
                                        valid = Language.Input_ValidMap;
                                        GpsPosition.DegMinSecToDecimal(txt.Text);
                                        value = txt.Text;
                                    }
                                }
                                catch (FormatException) { errorProvider.SetError(txt, String.Format(valid, shownName)); }
                                catch (ArgumentException) { errorProvider.SetError(txt, String.Format(valid, shownName)); }
                                catch (OverflowException) { errorProvider.SetError(txt, String.Format(valid, shownName)); }
                            }
                            else if (ctrl2 is CheckBox)
                            {
                                // Check boxes need no validation and are stored as the text of
                                // their Boolean state.
                                CheckBox chk = (CheckBox)ctrl2;
                                name = chk.Name;
                                value = chk.Checked.ToString();
                            }
                            // A setting that failed its check has a null value and is skipped,
                            // while the other valid settings in the same save are still updated.
                            if (name != null && value != null)
                            {
                                DBCommand cmd = new DBCommand("UPDATE Settings SET Value = @Value WHERE Name = @Name");
                                cmd.AddParameter("@Name", name);
                                cmd.AddParameter("@Value", value);
                                cmds.Add(cmd);
                            }
                        }
                    }
                    // All collected updates go to the connection in a single ExecuteAll call.
                    _Conn.ExecuteAll(cmds.ToArray());
                }
                // nothing was saved, so Apply stays enabled
                catch (DBException) { return; }
                finally { _Conn.Close(); }
                // The reconnect notice appears once per save that follows a threshold change, and
                // the flag is reset so later saves don't repeat it.
                if (_alertThresholdChanged)
                {
                    _alertThresholdChanged = false;
                    MessageBox.Show("You must reconnect instruments after changing the Alert Thresholds.", "Noise-Hub", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            } else if (tabs.SelectedTab == tabCorrelation) {
                // The CorrelationModifier table is cleared and then refilled from every row in the
                // list view. A failed insert drops only its own row, and a failed delete still
                // lets the inserts run.
                try {
                    _SetConn.Open();
                    try {
                        DBCommand deleteCmd = new DBCommand("DELETE FROM CorrelationModifier");
                        _SetConn.Execute(deleteCmd);
                    } catch (SolvoZo.Squid.Database.DBException) { }
                    foreach (ListViewItem item in viewModifiers.Items) {
                        try {
                            DBCommand cmd = new DBCommand("INSERT INTO CorrelationModifier (Instrument, Runway, Direction, Modifier) VALUES (@Instrument, @Runway, @Direction, @Modifier)");
                            // The list shows instrument names, so each name is turned back into an
                            // id. When no available instrument matches, the id stays 0.
                            int instrumentId = 0;
                            foreach (Instrument instrument in _Core.AvailableInstruments) {
                                if (instrument.Name == item.Text) {
                                    instrumentId = instrument.Id;
                                    break;
                                }
                            }
                            cmd.AddParameter("@Instrument", instrumentId);
                            cmd.AddParameter("@Runway", item.SubItems[1].Text);
                            cmd.AddParameter("@Direction", item.SubItems[2].Text);
                            // The modifier text was not checked when the row was added. A
                            // non-numeric or too large value throws FormatException or
                            // OverflowException here, and only that row is dropped.
                            cmd.AddParameter("@Modifier", Int32.Parse(item.SubItems[3].Text));
                            _SetConn.Execute(cmd);
                        } catch (FormatException) {
                        } catch (OverflowException) {
                        } catch (SolvoZo.Squid.Database.DBException) { }
                    }
                    // Aircraft types are saved in three passes. The first pass deletes every row
                    // that has a modifier.
                    try {
                        DBCommand t1Cmd = new DBCommand("DELETE FROM AircraftType WHERE Modifier IS NOT NULL");
                        _SetConn.Execute(t1Cmd);
                    } catch (SolvoZo.Squid.Database.DBException) { }
                    foreach (ListViewItem item in viewAircraftModifiers.Items) {
                        try
                        {
                            // The second pass deletes any remaining row for each listed type, so
                            // the insert below leaves exactly one row per listed type.
                            DBCommand t2Cmd = new DBCommand("DELETE FROM AircraftType WHERE Value=@Aircraft");
                            t2Cmd.AddParameter("@Aircraft", item.Text);
                            _SetConn.Execute(t2Cmd);
                        }
                        catch (SolvoZo.Squid.Database.DBException) { }
                    }
                    // The third pass inserts each listed type with its modifier. The "%" suffix is
                    // stripped by ConvertFromPercent, so "115%" is stored as 115.
                    foreach (ListViewItem item in viewAircraftModifiers.Items)
                    {
                        try {
                            DBCommand cmd = new DBCommand("INSERT INTO AircraftType (Value, Modifier) VALUES (@Aircraft, @Modifier)");
                            cmd.AddParameter("@Aircraft", item.Text);
                            cmd.AddParameter("@Modifier", ConvertFromPercent(item.SubItems[1].Text));
                            _SetConn.Execute(cmd);
                        } catch (SolvoZo.Squid.Database.DBException) { }
                    }
                } catch (SolvoZo.Squid.Database.DBException) { } finally { _SetConn.Close(); }
            } else if (tabs.SelectedTab == tabAdvanced) {
                // The WeatherSharing table is cleared and refilled from every source and
                // destination pair in the list view, in the same way as the correlation table.
                try
                {
                    _SetConn.Open();
                    try
                    {
                        DBCommand wd = new DBCommand("DELETE FROM WeatherSharing");
                        _SetConn.Execute(wd);
                    }
                    catch (SolvoZo.Squid.Database.DBException) { }
                    foreach (ListViewItem item in viewWeather.Items)
                    {
                        try
                        {
                            DBCommand cmd = new DBCommand("INSERT INTO WeatherSharing (SourceID, DestinationID) VALUES (@SourceID, @DestinationID)");
                            // Both ids stay 0 when a name matches no available instrument. The
                            // loop does not stop at the first match, so the last instrument with a
                            // matching name wins.
                            int srcId = 0;
                            int dstId = 0;
                            foreach (Instrument instrument in _Core.AvailableInstruments)
                            {
                                if (instrument.Name == item.Text)
                                {
                                    srcId = instrument.Id;
                                }
                                // not else: the source may also be the destination
                                if (instrument.Name == item.SubItems[1].Text)
                                {
                                    dstId = instrument.Id;
                                }
                            }
                            cmd.AddParameter("@SourceID", srcId);
                            cmd.AddParameter("@DestinationID", dstId);
                            _SetConn.Execute(cmd);
                        }
                        catch (FormatException) { }
                        catch (SolvoZo.Squid.Database.DBException) { }
                    }
                }
                catch (SolvoZo.Squid.Database.DBException) { }
                finally { _SetConn.Close(); }
            
            }
            // The button is cleared even when the correlation or advanced tab's database calls
            // failed, since those errors are swallowed above; a failed standard save returns first.
            btnSave.Enabled = false;
        }

        /// <summary>
        /// Helper function to convert a string percentage to a whole number.
        /// </summary>
        /// <param name="percentage">The percentage to convert.</param>
        /// <returns>The integer equavalent to the provided percentage.</returns>
        private int ConvertFromPercent(string percentage) {
            // A trailing "%" is removed before parsing, so "115%" gives 115 and "90" gives 90.
            // Text that is empty, not a number or too large for Int32, such as "abc", falls back
            // to 100.
            if (percentage.EndsWith("%")) {
                percentage = percentage.Substring(0, percentage.Length - 1);
            }
            try {
                return Int32.Parse(percentage);
            } catch (FormatException) {
            } catch (OverflowException) { }
            return 100;
        }

        /// <summary>
        /// Process the SelectedIndexChanged event and show the correct category
        /// of options.
        /// </summary>
        /// <param name="sender">The category list.</param>
        /// <param name="e">The event arguments passed to the event.</param>
        private void viewCategories_SelectedIndexChanged(object sender, EventArgs e) {
            // Only a single selection shows a panel. When the selection is cleared or changes, the
            // event can fire with no item selected, and that call returns early.
            if (viewCategories.SelectedItems.Count != 1) { return; }
            foreach(Control ctrl in grpOptions.Controls) {
                ctrl.Visible = false;
            }
            // The panel is found by the name LoadSettings gave it, built from the category key
            // stored in the item's Name.
            Control c = grpOptions.Controls["pnlOptions" + viewCategories.SelectedItems[0].Name];
            c.Visible = true;
        }

        /// <summary>
        /// Process the Click event and close the form.
        /// </summary>
        /// <param name="sender">The Cancel button.</param>
        /// <param name="e">The event arguments passed to the event,</param>
        private void btnCancel_Click(object sender, EventArgs e) {
            // Closing raises FormClosed, which reloads the core's settings and disposes the
            // connections.
            Close();
        }

        /// <summary>
        /// Process the FormClosed event and update the settings for the program.
        /// </summary>
        /// <param name="sender">The Options form.</param>
        /// <param name="e">The event arguments passed to the event.</param>
        private void Options_FormClosed(object sender, FormClosedEventArgs e) {
            // The core rereads its settings so saved values take effect, and only then are the
            // form's connections disposed.
            _Core.ReloadSettings();
            DBConnection.Dispose(_Conn);
            DBConnection.Dispose(_SetConn);
        }

        /// <summary>
        /// Process the Click event and save any changes, then close form.
        /// </summary>
        /// <param name="sender">The OK button.</param>
        /// <param name="e">The event arguments passed to the event.</param>
        private void btnOK_Click(object sender, EventArgs e) {
            // Pending changes go through the same handler as Apply, so only the selected tab's
            // data is saved. The form closes even if that save failed.
            if (btnSave.Enabled) { btnSave_Click(sender, e); }
            Close();
        }

        /// <summary>
        /// Process the Selected event and possibly load settings.
        /// </summary>
        /// <param name="sender">The settings tab panel.</param>
        /// <param name="e">The event arguments passed to the event.</param>
        private void tabs_Selected(object sender, TabControlEventArgs e) {
            // The correlation lists are reloaded from the database each time the tab is selected,
            // which replaces any rows added or removed but not yet applied.
            if (e.Action == TabControlAction.Selected && e.TabPage == tabCorrelation) {
                try {
                    _SetConn.Open();
                    DBCommand cmd = new DBCommand();
                    cmd.CommandText = "SELECT Instrument, Runway, Direction, Modifier From CorrelationModifier ORDER BY Instrument";
                    DBReader reader = _SetConn.ExecuteReader(cmd);
                    viewModifiers.Items.Clear();
                    while (reader.Read()) {
                        ListViewItem item = new ListViewItem();
                        // Instrument ids are shown as names, and btnSave_Click converts the names
                        // back to ids.
                        item.Text = _Core.GetInstrumentName(reader.GetInt(0));
                        item.SubItems.Add(reader.GetString(1));
                        item.SubItems.Add(reader.GetString(2));
                        item.SubItems.Add(reader.GetInt(3).ToString());
                        viewModifiers.Items.Add(item);
                    }
                    reader.Close();
                    reader.Dispose();
                } catch (SolvoZo.Squid.Database.DBException) { } finally { _SetConn.Close(); }
                cmbInstrument.Items.Clear();
                // The combo box holds Instrument objects, and btnAdd_Click casts its selected item
                // back to Instrument.
                cmbInstrument.Items.AddRange(_Core.AvailableInstruments);
                if (cmbInstrument.Items.Count > 0) {
                    cmbInstrument.SelectedIndex = 0;
                }
                cmbDirection.Items.Clear();
                // Direction is chosen from just two entries, A and D, and the first is selected by
                // default.
                cmbDirection.Items.Add("A");
                cmbDirection.Items.Add("D");
                cmbDirection.SelectedIndex = 0;
                // A runway is preselected only when the runway list has items. Otherwise
                // cmbRunway.Text stays empty and btnAdd_Click adds nothing.
                if (cmbRunway.Items.Count > 0) {
                    cmbRunway.SelectedIndex = 0;
                }
                try {
                    _SetConn.Open();
                    DBCommand cmd = new DBCommand();
                    // Only aircraft types that have a modifier are listed. The "%" added for
                    // display is removed again by ConvertFromPercent on save.
                    cmd.CommandText = "SELECT Value, Modifier FROM AircraftType WHERE Modifier IS NOT NULL";
                    DBReader reader = _SetConn.ExecuteReader(cmd);
                    viewAircraftModifiers.Items.Clear();
                    while (reader.Read()) {
                        ListViewItem item = new ListViewItem();
                        item.Text = reader.GetString(0);
                        item.SubItems.Add(reader.GetString(1) + "%");
                        viewAircraftModifiers.Items.Add(item);
                    }
                    reader.Close();
                    reader.Dispose();
                } catch (SolvoZo.Squid.Database.DBException) { } finally { _SetConn.Close(); }
                try {
                    _SetConn.Open();
                    DBCommand cmd = new DBCommand();
                    // Every aircraft type, with or without a modifier, is offered as a choice for
                    // a new modifier.
                    cmd.CommandText = "SELECT Value FROM AircraftType";
                    DBReader reader = _SetConn.ExecuteReader(cmd);
                    cmbAircraftType.Items.Clear();
                    while (reader.Read()) {
                        cmbAircraftType.Items.Add(reader.GetString(0));
                    }
                    reader.Close();
                    reader.Dispose();
                } catch (SolvoZo.Squid.Database.DBException) { } finally { _SetConn.Close(); }
                if (cmbAircraftType.Items.Count > 0) {
                    cmbAircraftType.SelectedIndex = 0;
                }
                // Each visit resets the modifier input to 100%.
                cmbModifier.Text = "100%";
            }
            // The advanced tab reloads its weather sharing pairs from the database on every
            // selection, which discards unapplied pair edits.
            if (e.Action == TabControlAction.Selected && e.TabPage == tabAdvanced)
            {
                try {
                    _SetConn.Open();
                    DBCommand cmd = new DBCommand();
                    cmd.CommandText = "SELECT SourceID, DestinationID From WeatherSharing";
                    DBReader reader = _SetConn.ExecuteReader(cmd);
                    viewWeather.Items.Clear();
                    while (reader.Read())
                    {
                        ListViewItem item = new ListViewItem();
                        item.Text = _Core.GetInstrumentName(reader.GetInt(0));
                        item.SubItems.Add(_Core.GetInstrumentName(reader.GetInt(1)));
                        viewWeather.Items.Add(item);
                    }
                    reader.Close();
                    reader.Dispose();
                }
                catch (DBException) { }
                finally { _SetConn.Close(); }
                // Both combo boxes receive Instrument objects, which replaces the percentage items
                // set in the designer. btnWeatherAdd_Click casts the selected items back to
                // Instrument.
                cmbWeatherSource.Items.Clear();
                cmbWeatherSource.Items.AddRange(_Core.AvailableInstruments);
                if (cmbWeatherSource.Items.Count > 0)
                {
                    cmbWeatherSource.SelectedIndex = 0;
                }
                cmbWeatherDestination.Items.Clear();
                cmbWeatherDestination.Items.AddRange(_Core.AvailableInstruments);
                if (cmbWeatherDestination.Items.Count > 0)
                {
                    cmbWeatherDestination.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Process the Click event and remove selected modifiers.
        /// </summary>
        /// <param name="sender">The remove button.</param>
        /// <param name="e">The event paramters passed to the event.</param>
        private void btnRemove_Click(object sender, EventArgs e) {
            // Removes every selected row. Apply is enabled even when nothing was selected.
            foreach (ListViewItem item in viewModifiers.SelectedItems) {
                viewModifiers.Items.Remove(item);
            }
            btnSave.Enabled = true;
        }
        
        /// <summary>
        /// Process the Click event and add a new modifier.
        /// </summary>
        /// <param name="sender">The add button.</param>
        /// <param name="e">The event parameters passed to the event.</param>
        private void btnAdd_Click(object sender, EventArgs e) {
            // A row is added only when every input has text and an instrument is selected. The
            // modifier text is not checked here.
            if (txtModifier.Text.Length > 0 && cmbRunway.Text.Length > 0
                    && cmbDirection.Text.Length > 0 && cmbInstrument.SelectedItem != null) {
                ListViewItem item = new ListViewItem();
                item.Text = ((Instrument)cmbInstrument.SelectedItem).Name;
                item.SubItems.Add(cmbRunway.Text);
                item.SubItems.Add(cmbDirection.Text);
                item.SubItems.Add(txtModifier.Text);
                // An existing row with the same instrument, runway and direction is replaced in
                // place and keeps its position. For example, adding a new modifier for an
                // instrument, runway and direction already in the list at index 2 puts the new row
                // at index 2.
                int expel = -1;
                for (int i = 0; i < viewModifiers.Items.Count; i++) {
                    ListViewItem itm = (ListViewItem)viewModifiers.Items[i];
                    if (itm.Text == item.Text && itm.SubItems.Count == 4 &&
                            itm.SubItems[1].Text == item.SubItems[1].Text &&
                            itm.SubItems[2].Text == item.SubItems[2].Text) {
                        expel = i;
                        break;
                    }
                }
                if (expel >= 0) {
                    viewModifiers.Items.RemoveAt(expel);
                    viewModifiers.Items.Insert(expel, item);
                } else {
                    viewModifiers.Items.Add(item);
                }
                // After a successful add, the inputs return to their first entries and the
                // modifier box is emptied, ready for the next row.
                if (cmbInstrument.Items.Count > 0) {
                    cmbInstrument.SelectedIndex = 0;
                }
                cmbDirection.SelectedIndex = 0;
                if (cmbRunway.Items.Count > 0) {
                    cmbRunway.SelectedIndex = 0;
                }
                txtModifier.Text = "";
                btnSave.Enabled = true;
            }
        }

        /// <summary>
        /// Process the KeyUp event and load advanced options.
        /// </summary>
        /// <param name="e">The event arguments passed to the event.</param>
        protected override void OnKeyUp(KeyEventArgs e) {
            // The form has KeyPreview set, so Ctrl+Shift+A is seen here even when a child control
            // has focus. The settings are then reloaded with the Hidden section included,
            // discarding unsaved standard edits.
            base.OnKeyUp(e);
            if (e.Control && e.Shift && e.KeyCode == Keys.A) {
                _Advanced = true;
                LoadSettings();
            }
        }

        /// <summary>
        /// Process the Click event and remove selected aircraft modifiers.
        /// </summary>
        /// <param name="sender">The remove button.</param>
        /// <param name="e">The event parameters passed to the event.</param>
        private void btnATModRemove_Click(object sender, EventArgs e) {
            // Removes every selected aircraft type row. Apply is enabled even when nothing was
            // selected.
            foreach (ListViewItem item in viewAircraftModifiers.SelectedItems) {
                viewAircraftModifiers.Items.Remove(item);
            }
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Process the Click event and add a new aircraft modifier.
        /// </summary>
        /// <param name="sender">The add button.</param>
        /// <param name="e">The event parameters passed to the event.</param>
        private void btnATModAdd_Click(object sender, EventArgs e) {
            // The aircraft type is the key. A row for the same type is replaced in place, and any
            // other type is appended.
            if (cmbAircraftType.Text.Length > 0 && cmbModifier.Text.Length > 0) {
                ListViewItem item = new ListViewItem();
                item.Text = cmbAircraftType.Text;
                item.SubItems.Add(cmbModifier.Text);
                int expel = -1;
                for (int i = 0; i < viewAircraftModifiers.Items.Count; i++) {
                    ListViewItem itm = (ListViewItem)viewAircraftModifiers.Items[i];
                    if (itm.Text == item.Text) {
                        expel = i;
                        break;
                    }
                }
                if (expel >= 0) {
                    viewAircraftModifiers.Items.RemoveAt(expel);
                    viewAircraftModifiers.Items.Insert(expel, item);
                } else {
                    viewAircraftModifiers.Items.Add(item);
                }
                if (cmbAircraftType.Items.Count > 0) {
                    cmbAircraftType.SelectedIndex = 0;
                }
                cmbModifier.Text = "100%";
                btnSave.Enabled = true;
            }
        }

        /// <summary>
        /// Process the Click event and rebuild the index of measurements.
        /// </summary>
        /// <param name="sender">The button.</param>
        /// <param name="e">The paraemters passed to the method.</param>
        private void btnUpdateIndex_Click(object sender, EventArgs e) {
            // The button stays disabled after one run for as long as the form is open.
            _Core.RebuildMeasurementIndex();
            btnUpdateIndex.Enabled = false;
        }

        /// <summary>
        /// Hands duplicate removal to the core, and the button then stays disabled for as long as
        /// the form is open.
        /// </summary>
        private void btnRemoveDuplicates_Click(object sender, EventArgs e) {
            _Core.RemoveDuplicateMeasurements();
            btnRemoveDuplicates.Enabled = false;
        }

        /// <summary>
        /// OK, Cancel and Apply are disabled and the progress display appears before packing
        /// starts. They return only in database_PackComplete, which also restarts the core that is
        /// paused here.
        /// </summary>
        private void btnPackDatabase_Click(object sender, EventArgs e) {
            DBConnection conn = _Core.MainDatabase;
            btnSave.Enabled = false;
            btnCancel.Enabled = false;
            btnOK.Enabled = false;
            proPack.Visible = true;
            lblPackStatus.Visible = true;
            lblPackStatus.Text = "";
            proPack.Style = ProgressBarStyle.Marquee;
            _Core.Pause();
            // The handlers are attached before Pack is called, so status and completion events
            // raised by Pack are not missed.
            conn.PackStatus += new DBConnection.PackStatusEventHandler(PackStatus);
            conn.PackComplete += new EventHandler(database_PackComplete);
            conn.Pack();
            DBConnection.Dispose(conn);
        }
        
        /// <summary>
        /// Lets database_PackComplete be re-invoked through Control.Invoke with the same arguments.
        /// </summary>
        private delegate void PackCompleteCallback(object sender, EventArgs e);
        void database_PackComplete(object sender, EventArgs e)
        {
            // Completion may be raised off the UI thread. In that case the handler calls itself
            // again through Invoke on the progress bar's thread before touching any controls.
            if (proPack.InvokeRequired)
            {
                PackCompleteCallback d = new PackCompleteCallback(database_PackComplete);
                proPack.Invoke(d, new object[] { sender, e });
            }
            else
            {
                // Restart pairs with the Pause in btnPackDatabase_Click. Apply is re-enabled here
                // whether or not anything was edited.
                _Core.Restart();
                btnSave.Enabled = true;
                btnCancel.Enabled = true;
                btnOK.Enabled = true;
                proPack.Visible = false;
                lblPackStatus.Visible = false;
            }
        }

        /// <summary>
        /// Lets PackStatus be re-invoked on the UI thread with the same status and progress values.
        /// </summary>
        private delegate void PackStatusCallback(string status, int progress);
        private void PackStatus(String status, int progress)
        {
            // Status updates may arrive off the UI thread, and are forwarded through Invoke in the
            // same way as completion.
            if (proPack.InvokeRequired)
            {
                PackStatusCallback d = new PackStatusCallback(PackStatus);
                proPack.Invoke(d, new object[] { status, progress });
            }
            else
            {
                lblPackStatus.Text = status;
                // A progress of -1 switches to the indeterminate marquee. Any other value is shown
                // as a block position and must lie within the bar's range, which is 0 to 100 by
                // default.
                if (progress == -1)
                {
                    proPack.Style = ProgressBarStyle.Marquee;
                }
                else
                {
                    proPack.Style = ProgressBarStyle.Blocks;
                    proPack.Value = progress;
                }
            }
        }

        private void btnWeatherRemove_Click(object sender, EventArgs e)
        {
            // Removes every selected pair. Apply is enabled even when nothing was selected.
            foreach (ListViewItem item in viewWeather.SelectedItems)
            {
                viewWeather.Items.Remove(item);
            }
            btnSave.Enabled = true;
        }

        private void btnWeatherAdd_Click(object sender, EventArgs e)
        {
            // Each destination keeps at most one source. The first row with the same destination
            // is removed, and the new pair is appended at the end. For example, with A to C
            // listed, adding B to C leaves only B to C, now as the last row.
            if (cmbWeatherSource.SelectedItem != null && cmbWeatherDestination.SelectedItem != null)
            {
                ListViewItem item = new ListViewItem();
                item.Text = ((Instrument)cmbWeatherSource.SelectedItem).Name;
                item.SubItems.Add(((Instrument)cmbWeatherDestination.SelectedItem).Name);
                for (int i = 0; i < viewWeather.Items.Count; i++)
                {
                    ListViewItem itm = (ListViewItem)viewWeather.Items[i];
                    if (itm.SubItems.Count == 2 &&
                        itm.SubItems[1].Text == item.SubItems[1].Text)
                    {
                        viewWeather.Items.RemoveAt(i);
                        break;
                    }
                }
                viewWeather.Items.Add(item);
                if (cmbWeatherSource.Items.Count > 0)
                {
                    cmbWeatherSource.SelectedIndex = 0;
                }
                if (cmbWeatherDestination.Items.Count > 0)
                {
                    cmbWeatherDestination.SelectedIndex = 0;
                }
                btnSave.Enabled = true;
            }
        }

        private void viewModifiers_ColumnClick(object sender, ColumnClickEventArgs e)
        {

        }

        private void btnRunWeatherSharing_Click(object sender, EventArgs e)
        {
            // The button is disabled and the wait cursor shown until the worker's completion
            // handler restores both.
            btnRunWeatherSharing.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += bw_DoWork;
            bw.RunWorkerCompleted += bw_RunWorkerCompleted;
            bw.RunWorkerAsync();
            
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started the work, so the UI can be
        /// touched directly. It runs whether the work succeeded or threw.
        /// </summary>
        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btnRunWeatherSharing.Enabled = true;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Runs on a worker thread, reading the date range from the pickers and passing it to
        /// FlightCorrelation.ShareWeather.
        /// </summary>
        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            DateTime start = dtpWSStart.Value;
            DateTime end = dtpWSEnd.Value;
            FlightCorrelation fc = new FlightCorrelation(_Core);
            fc.ShareWeather(start, end);
        }

        private void btnRunWeatherTagging_Click(object sender, EventArgs e)
        {

            // Same pattern as weather sharing, with its own button and handlers, so both jobs can
            // be started independently.
            btnRunWeatherTagging.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += bw2_DoWork;
            bw.RunWorkerCompleted += bw2_RunWorkerCompleted;
            bw.RunWorkerAsync();

        }

        /// <summary>
        /// Re-enables the tag button and restores the cursor once the work has ended, whatever its
        /// outcome.
        /// </summary>
        void bw2_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btnRunWeatherTagging.Enabled = true;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Passes the same picker range to FlightCorrelation.CheckWeather on a worker thread.
        /// </summary>
        void bw2_DoWork(object sender, DoWorkEventArgs e)
        {
            DateTime start = dtpWSStart.Value;
            DateTime end = dtpWSEnd.Value;
            FlightCorrelation fc = new FlightCorrelation(_Core);
            fc.CheckWeather(start, end);
        }
        /// <summary>
        /// Holds one Settings row as read by LoadSettings: the setting's name, its value as stored
        /// text, and the type tag that decides which editor it gets and how its text is checked on
        /// save.
        /// </summary>
        private class Option {
            public string name;
            public string value;
            public string type;
        }
    }
}
