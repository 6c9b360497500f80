/*
 * Tests that drive Core and its forms (Options, AccessLevels, TipOfTheDay) against a fresh data
 * folder from TestData, working the forms through FormHelper and then reading the results back
 * from the settings and main databases with SQL. Most tests build a Core on the folder, seed rows
 * with TestData.Execute, open a form, set controls and click its buttons, close it, and then
 * assert on single values from TestData.Scalar or the Setting helper. CoreWithInstruments seeds
 * the two instruments that several tests refer to as IDs 1 and 2. WaitFor pumps the message loop
 * while the form's longer jobs finish.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SolvoZo.Squid.Database;
using SolvoZo.Squid.GUI;
using Xunit;

namespace SolvoZo.Squid.Tests {
    public class CoreTests {
        /// <summary>
        /// Opens the shared settings connection, reads the Value stored for one Name, and closes
        /// the connection again; the reader is disposed before Close. The result is null when no
        /// Settings row has that name.
        /// </summary>
        static string Setting(Core core, string name) {
            DBConnection conn = core.SettingsDatabase;
            conn.Open();
            DBCommand cmd = new DBCommand("SELECT Value FROM Settings WHERE Name = @Name");
            cmd.AddParameter("@Name", name);
            DBReader r = conn.ExecuteReader(cmd);
            string value = r.Read() ? r.GetString(0) : null;
            r.Dispose();
            conn.Close();
            return value;
        }

        /// <summary>
        /// Inserts the instruments 'North' and 'South' into a fresh main database, so they get IDs
        /// 1 and 2, and then reloads the settings. Later tests rely on these IDs: WeatherSharing 1
        /// → 2, Instrument = 2 in CorrelationModifier, and index 1 in the instrument combo boxes.
        /// </summary>
        static Core CoreWithInstruments(TestData data) {
            Core core = new Core(data.Folder);
            TestData.Execute(core.MainDatabase, "INSERT INTO Instrument (Name, Serial) VALUES ('North', 'S1'); INSERT INTO Instrument (Name, Serial) VALUES ('South', 'S2')");
            core.ReloadSettings();
            return core;
        }

        [Fact]
        public void AFreshDataFolderIsAFirstRunWithBothDatabases() {
            using (TestData data = new TestData()) {
                // a folder name with a quote and a semicolon stays whole in the connection string
                string folder = data.File("O'Brien;data");
                Core core = new Core(folder);
                Assert.True(core.FirstRun);
                Assert.True(File.Exists(Path.Combine(folder, "Settings.vdb")) && File.Exists(Path.Combine(folder, "Data.vdb")));
                Assert.Equal("1.0", core.MainDatabase.GetVersion());
                Assert.Empty(core.Features);
                // A second Core on the same folder finds the files that the first one created, so
                // it must not report a first run.
                Assert.False(new Core(folder).FirstRun);
            }
        }

        [Fact]
        public void OptionsSavesAValidSettingAndRefusesAnInvalidOne() {
            using (TestData data = new TestData()) {
                Core core = new Core(data.Folder);
                using (Options options = new Options(core)) {
                    options.Show();
                    TextBox length = (TextBox)options.Controls.Find("TimeHistoryLength", true)[0];

                    // "many" is not a number, so Save is refused. The error provider shows the
                    // message on the box, and the stored value keeps its default of 300.
                    length.Text = "many";
                    FormHelper.Click(options, "btnSave");
                    Assert.Equal("'Time History Length' does not contain a valid number.", FormHelper.Get<ErrorProvider>(options, "errorProvider").GetError(length));
                    Assert.Equal("300", Setting(core, "TimeHistoryLength"));

                    // The leading space is accepted, and the value is stored as "120".
                    length.Text = " 120";
                    FormHelper.Click(options, "btnSave");
                    Assert.Equal("120", Setting(core, "TimeHistoryLength"));
                    options.Close();
                }
                // No ReloadSettings is called here, so saving through Options must already have
                // updated core.Settings.
                Assert.Equal(120, core.Settings.TimeHistoryLength);
            }
        }

        [Fact]
        public void OptionsSavesWeatherSharingRebuildsTheIndexAndRemovesDuplicates() {
            using (TestData data = new TestData()) {
                Core core = CoreWithInstruments(data);
                // Events 1 and 2 are identical duplicates on instrument 1. The LAMax value belongs
                // to event 2 (Measurement 2), and the alert belongs to instrument 2. After
                // duplicates are removed, one event and no EventValue rows remain, so event 2 is
                // dropped together with its value.
                TestData.Execute(core.MainDatabase,
                    "INSERT INTO Event (Instrument, StartTime) VALUES (1, '2026-12-01 10:00:00');" +
                    "INSERT INTO Event (Instrument, StartTime) VALUES (1, '2026-12-01 10:00:00');" +
                    "INSERT INTO EventValue (Name, Value, Measurement) VALUES ('LAMax', '80', 2);" +
                    "INSERT INTO Alert (Instrument, Time) VALUES (2, '2026-12-02 11:00:00')");
                using (Options options = new Options(core)) {
                    options.Show();
                    TabControl tabs = FormHelper.Get<TabControl>(options, "tabs");
                    tabs.SelectedTab = FormHelper.Get<TabPage>(options, "tabAdvanced");
                    // Gives the message loop a turn after switching tabs, before the controls on
                    // the Advanced page are used.
                    Application.DoEvents();
                    // Index 1 chooses the second instrument as the destination, which is why row
                    // 502 expects DestinationID 2 for source 1.
                    FormHelper.Get<ComboBox>(options, "cmbWeatherDestination").SelectedIndex = 1;
                    FormHelper.Click(options, "btnWeatherAdd");
                    FormHelper.Click(options, "btnSave");
                    FormHelper.Click(options, "btnUpdateIndex");
                    FormHelper.Click(options, "btnRemoveDuplicates");
                    options.Close();
                }
                Assert.Equal(2L, TestData.Scalar(core.SettingsDatabase, "SELECT DestinationID FROM WeatherSharing WHERE SourceID = 1"));
                Assert.Equal(2L, TestData.Scalar(core.MainDatabase, "SELECT COUNT(*) FROM MeasurementIndex WHERE (Instrument = 1 AND Type = 'Event') OR (Instrument = 2 AND Type = 'Alert')"));
                Assert.Equal(1L, TestData.Scalar(core.MainDatabase, "SELECT COUNT(*) FROM Event"));
                Assert.Equal(0L, TestData.Scalar(core.MainDatabase, "SELECT COUNT(*) FROM EventValue"));
                // a failed rebuild keeps its error as the program's status
                TestData.Execute(core.MainDatabase, "DROP TABLE MeasurementIndex");
                core.RebuildMeasurementIndex();
                // Status slot 0 must hold a non-empty message after the rebuild fails on the
                // dropped table.
                Assert.NotEqual("", core.GetStatusMessage(0));
            }
        }

        [Fact]
        public void OptionsSavesCorrelationAndAircraftTypeModifiersAndDropsATooLargeOne() {
            using (TestData data = new TestData()) {
                Core core = CoreWithInstruments(data);
                using (Options options = new Options(core)) {
                    options.Show();
                    FormHelper.Get<TabControl>(options, "tabs").SelectedTab = FormHelper.Get<TabPage>(options, "tabCorrelation");
                    Application.DoEvents();
                    // the groups a licence with flight correlation opens
                    FormHelper.Get<GroupBox>(options, "grpCorrModifiers").Enabled = true;
                    FormHelper.Get<GroupBox>(options, "grpATModifiers").Enabled = true;
                    // Each row is runway, direction and modifier. The first row goes to instrument
                    // index 0 with a modifier too large to keep. The second goes to index 1, which
                    // is instrument ID 2, with a modifier of 30. Only the second row is saved, so
                    // the count is 1.
                    foreach (string[] row in new[] { new[] { "27", "D", "99999999999" }, new[] { "09", "A", "30" } }) {
                        FormHelper.Get<ComboBox>(options, "cmbInstrument").SelectedIndex = row[2] == "30" ? 1 : 0;
                        FormHelper.Get<ComboBox>(options, "cmbRunway").Text = row[0];
                        FormHelper.Get<ComboBox>(options, "cmbDirection").Text = row[1];
                        FormHelper.Get<TextBox>(options, "txtModifier").Text = row[2];
                        FormHelper.Click(options, "btnAdd");
                    }
                    FormHelper.Get<ComboBox>(options, "cmbAircraftType").Text = "B737";
                    // The text "120%" is saved as the number 120.
                    FormHelper.Get<ComboBox>(options, "cmbModifier").Text = "120%";
                    FormHelper.Click(options, "btnATModAdd");
                    FormHelper.Click(options, "btnSave");
                    options.Close();
                }
                Assert.Equal(1L, TestData.Scalar(core.SettingsDatabase, "SELECT COUNT(*) FROM CorrelationModifier"));
                Assert.Equal(30L, TestData.Scalar(core.SettingsDatabase, "SELECT Modifier FROM CorrelationModifier WHERE Instrument = 2 AND Runway = '09'"));
                Assert.Equal(120L, TestData.Scalar(core.SettingsDatabase, "SELECT Modifier FROM AircraftType WHERE Value = 'B737'"));
            }
        }

        [Fact]
        public void AccessLevelsAddsRenamesSetsAPasswordTicksAnActionAndRemoves() {
            using (TestData data = new TestData()) {
                Core core = new Core(data.Folder);
                // No save button is clicked: the assertions after Close show that the name, the
                // password and the ticked action are stored by the form itself.
                using (AccessLevels levels = new AccessLevels(core.SettingsDatabase)) {
                    levels.Show();
                    FormHelper.Click(levels, "btnAdd");
                    FormHelper.Get<TextBox>(levels, "txtName").Text = "Operator";
                    FormHelper.Get<TextBox>(levels, "txtPassword").Text = "secret";
                    FormHelper.Get<CheckBox>(levels, "checkBox1").Checked = true;
                    levels.Close();
                }
                DBConnection conn = core.SettingsDatabase;
                // The password is stored as Extra.Converter.MD5 of its text, not as the text
                // itself.
                Assert.Equal(Extra.Converter.MD5("secret"), TestData.Scalar(conn, "SELECT Password FROM AccessLevel WHERE Name = 'Operator'"));
                using (AccessLevels levels = new AccessLevels(core.SettingsDatabase)) {
                    levels.Show();
                    Assert.Equal("Operator", FormHelper.Get<TextBox>(levels, "txtName").Text);
                    Assert.True(FormHelper.Get<CheckBox>(levels, "checkBox1").Checked);
                    // Adding a second level selects it under the default name "New". The queries
                    // that follow show that the Operator level and its action, stored with code
                    // ADDI, are already in LevelActions while the form is still open.
                    FormHelper.Click(levels, "btnAdd");
                    Assert.Equal("New", FormHelper.Get<ListBox>(levels, "lstLevel").SelectedItem);
                    Assert.Equal("ADDI", TestData.Scalar(conn, "SELECT Code FROM LevelActions, AccessLevel WHERE LevelActions.Level = AccessLevel.Level AND Name = 'Operator'"));
                    Assert.Equal("New", TestData.Scalar(conn, "SELECT Name FROM AccessLevel WHERE Name <> 'Operator'"));

                    FormHelper.Get<ListBox>(levels, "lstLevel").SelectedItem = "Operator";
                    // Removing Operator leaves only "New", so one AccessLevel row remains.
                    FormHelper.Click(levels, "btnRemove");
                    Assert.Equal(1L, TestData.Scalar(conn, "SELECT COUNT(*) FROM AccessLevel"));
                    levels.Close();
                }
            }
        }

        [Fact]
        public void TipOfTheDayShowsTheFirstTipAndSavesShowOnStart() {
            using (TestData data = new TestData()) {
                Core core = new Core(data.Folder);
                // The tip form gets the first-run flag and the settings connection. Unticking the
                // box and closing the form stores the text "False". Core sees it only after
                // ReloadSettings, unlike the Options test, where saving updated core.Settings
                // directly.
                using (TipOfTheDay tip = new TipOfTheDay(core.FirstRun, core.SettingsDatabase)) {
                    tip.Show();
                    FormHelper.Get<CheckBox>(tip, "chkShowOnStart").Checked = false;
                    tip.Close();
                }
                Assert.Equal("False", Setting(core, "ShowTipsOnStart"));
                core.ReloadSettings();
                Assert.False(core.Settings.ShowTipsOnStart);
            }
        }

        [Fact]
        public void WeatherSharingCopiesWeatherAndTaggingTagsAndExcludesWindyEvents() {
            using (TestData data = new TestData()) {
                Core core = CoreWithInstruments(data);
                // Shares weather from instrument 1 to instrument 2 and turns the weather check on.
                TestData.Execute(core.SettingsDatabase, "INSERT INTO WeatherSharing (SourceID, DestinationID) VALUES (1, 2); UPDATE Settings SET Value = 'True' WHERE Name = 'WeatherCheckEnabled'");
                // Two days ago at midnight. Instrument 1 has weather from 10:00 to 11:00 on that
                // day.
                DateTime day = DateTime.Now.Date.AddDays(-2);
                DBConnection main = core.MainDatabase;
                main.Open();
                DBCommand cmd = new DBCommand("INSERT INTO Weather (Instrument, StartTime, EndTime, WindSpeed, WindDirection, AirTemperature, Humidity) VALUES (1, @Start, @End, 12.5, 270, 14, 60)");
                cmd.AddParameter("@Start", day.AddHours(10));
                cmd.AddParameter("@End", day.AddHours(11));
                main.Execute(cmd);
                // Events on instrument 2 start at 10:30, inside the weather period, and at 12:30,
                // outside it; they get IDs 1 and 2.
                foreach (int hour in new[] { 10, 12 }) {
                    cmd = new DBCommand("INSERT INTO Event (Instrument, StartTime, Duration) VALUES (2, @Start, 30)");
                    cmd.AddParameter("@Start", day.AddHours(hour).AddMinutes(30));
                    main.Execute(cmd);
                }
                // Adds one Humidity value to event 2 (Measurement 2) before sharing runs.
                main.Execute(new DBCommand("INSERT INTO EventValue (Name, Value, Measurement) VALUES ('Humidity', '90', 2)"));
                main.Close();
                core.ReloadSettings();

                using (Options options = new Options(core)) {
                    options.Show();
                    FormHelper.Get<TabControl>(options, "tabs").SelectedTab = FormHelper.Get<TabPage>(options, "tabAdvanced");
                    FormHelper.Click(options, "btnRunWeatherSharing");
                    // Sharing runs while the form stays open. The count of 5 means four rows were
                    // added beside the one inserted above.
                    WaitFor(() => Convert.ToInt64(TestData.Scalar(core.MainDatabase, "SELECT COUNT(*) FROM EventValue")) == 5);
                    FormHelper.Click(options, "btnRunWeatherTagging");
                    // Tagging also finishes later, so the test waits until event 2 has a tag.
                    WaitFor(() => TestData.Scalar(core.MainDatabase, "SELECT Tag FROM Event WHERE ID = 2") != null);
                    options.Close();
                }
                // The shared WindSpeed of 12.5 is stored as text on event 1, the event inside the
                // weather period.
                Assert.Equal("12.5", TestData.Scalar(core.MainDatabase, "SELECT Value FROM EventValue WHERE Measurement = 1 AND Name = 'WindSpeed'"));
                // Event 1 is tagged "EW" and excluded; event 2 is tagged "SW" and stays included.
                Assert.Equal("EW", TestData.Scalar(core.MainDatabase, "SELECT Tag FROM Event WHERE ID = 1"));
                Assert.Equal(true, TestData.Scalar(core.MainDatabase, "SELECT Exclude FROM Event WHERE ID = 1"));
                Assert.Equal("SW", TestData.Scalar(core.MainDatabase, "SELECT Tag FROM Event WHERE ID = 2"));
                Assert.Equal(false, TestData.Scalar(core.MainDatabase, "SELECT Exclude FROM Event WHERE ID = 2"));
            }
        }

        /// <summary>
        /// Checks the condition up to 200 times, about 20 seconds. Between checks it calls
        /// DoEvents, so messages for the open form are handled, then sleeps 100 ms. The final
        /// assert fails the test if the condition never became true.
        /// </summary>
        static void WaitFor(Func<bool> done) {
            for (int i = 0; i < 200 && !done(); i++) {
                Application.DoEvents();
                Thread.Sleep(100);
            }
            Assert.True(done());
        }
    }
}
