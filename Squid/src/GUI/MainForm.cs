/*
 * Builds the main window in code and links it to Core both ways. Button and menu handlers call
 * Core with the selected instrument's id. A CoreEvents object, subscribed in the constructor,
 * carries Core's status, alert and level notifications back. Because these notifications can
 * arrive off the window's thread, SetStatus and Core_LevelChanged re-post themselves with
 * BeginInvoke before they touch a control. Saved bounds are read on Load and written on
 * FormClosing, where the events are also detached. The instrument list is refilled on load and
 * again after the options dialog closes.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using SolvoZo.Squid.Communication;
using SolvoZo.Squid.Extra;
using SolvoZo.Squid.GUI.Live;
using SolvoZo.Squid.Languages;
using SolvoZo.Squid.Resources;

namespace SolvoZo.Squid.GUI {
    /// <summary>
    /// The main window: the instrument list with Connect and Disconnect, a live graph of the
    /// selected instrument's level, a status line fed by Core's events, and the menu that opens the
    /// other screens. Its size and place are kept in the data folder.
    /// </summary>
    public class MainForm : Form {

        #region Fields

        private Core _Core;
        /// <summary>
        /// Subscribed to in the constructor and handed back to Core in FormClosing, so this one
        /// object is both attached and detached.
        /// </summary>
        private CoreEvents _Events;
        /// <summary>
        /// Holds the window bounds as invariant-culture strings, stored under the name "MainForm"
        /// in Core's data folder.
        /// </summary>
        private FormStateStore _State;
        private ListBox lstInstruments;
        private Button btnConnect;
        private Button btnDisconnect;
        private LineGraph graph;
        private ToolStripStatusLabel lblStatus;

        #endregion

        public MainForm(Core core) {
            _Core = core;
            _State = new FormStateStore("MainForm", core.DataFolder);
            // The controls must exist before any handler is subscribed, because the handlers write
            // to lstInstruments, graph and lblStatus.
            InitializeComponent();

            _Events = new CoreEvents();
            _Events.StatusChangedEvent += Core_StatusChanged;
            _Events.AlertEvent += Core_Alert;
            _Events.LevelChangedEvent += Core_LevelChanged;
            // The handlers are in place before Core is given _Events.
            _Core.AttachEvents(_Events, new string[] { "StatusChanged", "Alert", "LevelChanged" });
        }

        private void InitializeComponent() {
            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem(Language.File);
            file.DropDownItems.Add(Language.Exit, null, delegate { Close(); });
            ToolStripMenuItem tools = new ToolStripMenuItem(Language.Tools);
            tools.DropDownItems.Add(Language.Options, null, mnuOptions_Click).Name = "mnuOptions";
            tools.DropDownItems.Add(Language.AccessLevels, null, mnuAccessLevels_Click).Name = "mnuAccessLevels";
            ToolStripMenuItem help = new ToolStripMenuItem(Language.Help);
            help.DropDownItems.Add(Language.TipOfTheDay, null, mnuTipOfTheDay_Click).Name = "mnuTipOfTheDay";
            menu.Items.AddRange(new ToolStripItem[] { file, tools, help });

            GroupBox grpInstruments = new GroupBox();
            grpInstruments.Text = Language.Instruments;
            grpInstruments.Dock = DockStyle.Left;
            grpInstruments.Width = 220;
            lstInstruments = new ListBox();
            lstInstruments.Name = "lstInstruments";
            lstInstruments.Dock = DockStyle.Fill;
            lstInstruments.IntegralHeight = false;
            lstInstruments.SelectedIndexChanged += lstInstruments_SelectedIndexChanged;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 36;
            btnConnect = new Button();
            btnConnect.Name = "btnConnect";
            btnConnect.Text = Language.Connect;
            btnConnect.Click += btnConnect_Click;
            btnDisconnect = new Button();
            btnDisconnect.Name = "btnDisconnect";
            btnDisconnect.Text = Language.Disconnect;
            btnDisconnect.Click += btnDisconnect_Click;
            buttons.Controls.AddRange(new Control[] { btnConnect, btnDisconnect });
            grpInstruments.Controls.Add(lstInstruments);
            grpInstruments.Controls.Add(buttons);

            graph = new LineGraph();
            graph.Name = "graph";
            graph.Dock = DockStyle.Fill;

            StatusStrip status = new StatusStrip();
            lblStatus = new ToolStripStatusLabel(Language.Ready);
            status.Items.Add(lblStatus);

            Controls.Add(graph);
            Controls.Add(grpInstruments);
            Controls.Add(status);
            Controls.Add(menu);
            MainMenuStrip = menu;
            Text = Language.SquidMonitor;
            Icon = ImageManager.LoadIcon("window");
            ClientSize = new Size(640, 400);
            Load += MainForm_Load;
            FormClosing += MainForm_FormClosing;
        }

        #region Window state

        private void MainForm_Load(object sender, EventArgs e) {
            _State.Load();
            int left, top, width, height;
            if (_State.State.ContainsKey("Width") &&
                Int32.TryParse(_State.State["Left"], out left) && Int32.TryParse(_State.State["Top"], out top) &&
                Int32.TryParse(_State.State["Width"], out width) && Int32.TryParse(_State.State["Height"], out height)) {
                // Manual start position is needed, or showing the form would move it away from the
                // saved Left and Top. If any of the four values fails to parse, the window opens
                // at the default place with the 640 by 400 client size.
                StartPosition = FormStartPosition.Manual;
                Bounds = new Rectangle(left, top, width, height);
            }
            // Selecting an item here raises SelectedIndexChanged, which fills the graph and the
            // status line for the first shown instrument.
            LoadInstruments();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e) {
            _Core.DetachEvents(_Events);
            // When the window is maximized or minimized, RestoreBounds gives its normal rectangle,
            // so the next start opens at the normal size rather than full screen.
            Rectangle bounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
            _State.State["Left"] = bounds.Left.ToString(CultureInfo.InvariantCulture);
            _State.State["Top"] = bounds.Top.ToString(CultureInfo.InvariantCulture);
            _State.State["Width"] = bounds.Width.ToString(CultureInfo.InvariantCulture);
            _State.State["Height"] = bounds.Height.ToString(CultureInfo.InvariantCulture);
            _State.Save();
        }

        #endregion

        /// <summary>
        /// Fills the instrument list, keeping the selected instrument when it is still there.
        /// </summary>
        private void LoadInstruments() {
            // Id 0 stands for no selection. For example, if id 5 was selected and the refreshed
            // list holds ids 3 and 5, FindIndex gives 1. If id 5 is gone, FindIndex gives -1 and
            // Math.Max turns it into 0, the first item.
            int selected = SelectedInstrument == null ? 0 : SelectedInstrument.Id;
            Data.Instrument[] instruments = _Core.AvailableInstruments;
            lstInstruments.Items.Clear();
            lstInstruments.Items.AddRange(instruments);
            if (lstInstruments.Items.Count > 0) {
                // Clear resets the selection to -1, so this assignment always raises
                // SelectedIndexChanged and redraws the graph, even when the same instrument is
                // chosen again.
                lstInstruments.SelectedIndex = Math.Max(0, Array.FindIndex(instruments, i => i.Id == selected));
            }
        }

        private Data.Instrument SelectedInstrument {
            get { return lstInstruments.SelectedItem as Data.Instrument; }
        }

        #region Instruments

        private void lstInstruments_SelectedIndexChanged(object sender, EventArgs e) {
            if (SelectedInstrument != null) {
                graph.Label = SelectedInstrument.Name + " " + _Core.GetCurrentLevelType(SelectedInstrument.Id);
                // Loads the graph's earlier values for this id from Core, so the graph does not
                // start empty when the selection changes.
                graph.SetTimeHistory(SelectedInstrument.Id, _Core);
                SetStatus(_Core.GetStatusMessage(SelectedInstrument.Id));
            }
        }

        private void btnConnect_Click(object sender, EventArgs e) {
            if (SelectedInstrument != null) {
                try {
                    _Core.Connect(SelectedInstrument.Id);
                } catch (CommunicationException ex) {
                    SetStatus(SelectedInstrument.Name + ": " + ex.Message);
                }
            }
        }

        private void btnDisconnect_Click(object sender, EventArgs e) {
            if (SelectedInstrument != null) {
                _Core.Disconnect(SelectedInstrument.Id);
            }
        }

        #endregion

        #region Menu

        private void mnuOptions_Click(object sender, EventArgs e) {
            using (Options options = new Options(_Core)) {
                options.ShowDialog(this);
            }
            // The list is refilled after the dialog closes, keeping the selection by id.
            LoadInstruments();
        }

        private void mnuAccessLevels_Click(object sender, EventArgs e) {
            using (AccessLevels accessLevels = new AccessLevels(_Core.SettingsDatabase)) {
                accessLevels.ShowDialog(this);
            }
        }

        private void mnuTipOfTheDay_Click(object sender, EventArgs e) {
            using (TipOfTheDay tip = new TipOfTheDay(false, _Core.SettingsDatabase)) {
                tip.ShowDialog(this);
            }
        }

        #endregion

        #region Core events

        /// <summary>
        /// Events come from Core's threads; the status line is set on the window's own thread.
        /// </summary>
        private void SetStatus(string text) {
            if (InvokeRequired) {
                // BeginInvoke queues the call and returns at once, so the text is set later on the
                // window's thread.
                BeginInvoke(new Action<string>(SetStatus), text);
            } else {
                // An empty message shows Ready instead of a blank line.
                lblStatus.Text = text.Length > 0 ? text : Language.Ready;
            }
        }

        private void Core_StatusChanged(int instrument, string status) {
            // Instrument 0 marks a message for no particular instrument, so it gets no prefix. An
            // empty status is also passed as it is, so SetStatus shows Ready. For example,
            // instrument 3 named North with status Connected shows "North: Connected".
            SetStatus(instrument == 0 || status.Length == 0 ? status : _Core.GetInstrumentName(instrument) + ": " + status);
        }

        /// <summary>
        /// Each level of the selected instrument moves the graph on by one value.
        /// </summary>
        private void Core_LevelChanged(int instrument, float level, string levelType) {
            if (InvokeRequired) {
                // Re-posts itself with the same arguments, so the selection check below runs on
                // the window's thread. Levels of any instrument other than the selected one are
                // dropped there.
                BeginInvoke(new CoreEvents.LevelChangedEventHandler(Core_LevelChanged), instrument, level, levelType);
            } else if (SelectedInstrument != null && SelectedInstrument.Id == instrument) {
                // The label is rewritten with each level because the level type arrives with every
                // reading.
                graph.Label = SelectedInstrument.Name + " " + levelType;
                graph.Value = level;
            }
        }

        private void Core_Alert(int instrument, DateTime time, float[] levels, float threshold1, float threshold2, string levelType, bool complete) {
            // Shows the last value of levels with one decimal in the user's culture. SetStatus
            // moves the text to the window's thread.
            SetStatus(Language.Alert + ": " + _Core.GetInstrumentName(instrument) + " " + levels[levels.Length - 1].ToString("0.0", CultureInfo.CurrentCulture) + " " + levelType);
        }

        #endregion
    }
}
