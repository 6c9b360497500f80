/*
 * Windows form for editing access levels stored in the AccessLevel table: each level has a name,
 * an optional password kept as an MD5 hash, and a set of allowed action codes linked through
 * LevelActions. On load the list is filled with level names and one checkbox is shown per row of
 * the Actions table. Choosing a level first saves the edits on screen for the previous level, then
 * fills the name, password and checkboxes from the database. The currentLevel field ties these
 * steps together: it names the level whose data the fields hold, and Save does nothing while it is
 * empty. Each database step opens the shared connection and closes it again.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SolvoZo.Localisation;
using SolvoZo.Squid.Database;
using SolvoZo.Squid.Extra;
using SolvoZo.Squid.Languages;
using SolvoZo.Squid.Resources;

#endregion

namespace SolvoZo.Squid.GUI
{
    public class AccessLevels : Form
    {
        /// <summary>
        /// Name of the level whose data the fields hold; an empty string means there is nothing to
        /// save, which the add, remove, reload and error paths use to skip Save.
        /// </summary>
        private string currentLevel = "";
        private IContainer components;
        /// <summary>
        /// Twelve fixed, initially hidden boxes that the code looks up by the name "checkBox" plus
        /// a number; each shown box carries its action code in Tag.
        /// </summary>
        private CheckBox checkBox1, checkBox2, checkBox3, checkBox4, checkBox5, checkBox6, checkBox7, checkBox8, checkBox9, checkBox10, checkBox11, checkBox12;
        private GroupBox grpActions;
        private Button btnAdd, btnRemove, btnClose;
        private ListBox lstLevel;
        private TextBox txtName, txtPassword;
        private Label label1, label2;
        private ToolTip toolTip;
        private DBConnection connection;

        /// <summary>
        /// The connection is only stored here and is opened and closed by each handler, starting
        /// with the Load event.
        /// </summary>
        public AccessLevels(DBConnection settingsDB)
        {
            InitializeComponent();
            connection = settingsDB;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            checkBox1 = new CheckBox();
            checkBox2 = new CheckBox();
            checkBox3 = new CheckBox();
            checkBox4 = new CheckBox();
            checkBox5 = new CheckBox();
            checkBox6 = new CheckBox();
            checkBox7 = new CheckBox();
            checkBox8 = new CheckBox();
            checkBox9 = new CheckBox();
            checkBox10 = new CheckBox();
            grpActions = new GroupBox();
            checkBox11 = new CheckBox();
            checkBox12 = new CheckBox();
            btnAdd = new Button();
            btnRemove = new Button();
            lstLevel = new ListBox();
            txtName = new TextBox();
            label1 = new Label();
            label2 = new Label();
            txtPassword = new TextBox();
            btnClose = new Button();
            toolTip = new ToolTip(components);
            grpActions.SuspendLayout();
            SuspendLayout();
            // 
            // checkBox1
            // 
            checkBox1.AutoSize = true;
            checkBox1.Location = new Point(15, 19);
            checkBox1.Name = "checkBox1";
            checkBox1.Size = new Size(80, 17);
            checkBox1.TabIndex = 2;
            checkBox1.Text = "checkBox1";
            checkBox1.UseVisualStyleBackColor = true;
            checkBox1.Visible = false;
            // 
            // checkBox2
            // 
            checkBox2.AutoSize = true;
            checkBox2.Location = new Point(15, 42);
            checkBox2.Name = "checkBox2";
            checkBox2.Size = new Size(80, 17);
            checkBox2.TabIndex = 3;
            checkBox2.Text = "checkBox2";
            checkBox2.UseVisualStyleBackColor = true;
            checkBox2.Visible = false;
            // 
            // checkBox3
            // 
            checkBox3.AutoSize = true;
            checkBox3.Location = new Point(15, 65);
            checkBox3.Name = "checkBox3";
            checkBox3.Size = new Size(80, 17);
            checkBox3.TabIndex = 4;
            checkBox3.Text = "checkBox3";
            checkBox3.UseVisualStyleBackColor = true;
            checkBox3.Visible = false;
            // 
            // checkBox4
            // 
            checkBox4.AutoSize = true;
            checkBox4.Location = new Point(15, 88);
            checkBox4.Name = "checkBox4";
            checkBox4.Size = new Size(80, 17);
            checkBox4.TabIndex = 5;
            checkBox4.Text = "checkBox4";
            checkBox4.UseVisualStyleBackColor = true;
            checkBox4.Visible = false;
            // 
            // checkBox5
            // 
            checkBox5.AutoSize = true;
            checkBox5.Location = new Point(15, 111);
            checkBox5.Name = "checkBox5";
            checkBox5.Size = new Size(80, 17);
            checkBox5.TabIndex = 6;
            checkBox5.Text = "checkBox5";
            checkBox5.UseVisualStyleBackColor = true;
            checkBox5.Visible = false;
            // 
            // checkBox6
            // 
            checkBox6.AutoSize = true;
            checkBox6.Location = new Point(15, 134);
            checkBox6.Name = "checkBox6";
            checkBox6.Size = new Size(80, 17);
            checkBox6.TabIndex = 11;
            checkBox6.Text = "checkBox6";
            checkBox6.UseVisualStyleBackColor = true;
            checkBox6.Visible = false;
            // 
            // checkBox7
            // 
            checkBox7.AutoSize = true;
            checkBox7.Location = new Point(165, 19);
            checkBox7.Name = "checkBox7";
            checkBox7.Size = new Size(80, 17);
            checkBox7.TabIndex = 10;
            checkBox7.Text = "checkBox7";
            checkBox7.UseVisualStyleBackColor = true;
            checkBox7.Visible = false;
            // 
            // checkBox8
            // 
            checkBox8.AutoSize = true;
            checkBox8.Location = new Point(165, 42);
            checkBox8.Name = "checkBox8";
            checkBox8.Size = new Size(80, 17);
            checkBox8.TabIndex = 9;
            checkBox8.Text = "checkBox8";
            checkBox8.UseVisualStyleBackColor = true;
            checkBox8.Visible = false;
            // 
            // checkBox9
            // 
            checkBox9.AutoSize = true;
            checkBox9.Location = new Point(165, 65);
            checkBox9.Name = "checkBox9";
            checkBox9.Size = new Size(80, 17);
            checkBox9.TabIndex = 8;
            checkBox9.Text = "checkBox9";
            checkBox9.UseVisualStyleBackColor = true;
            checkBox9.Visible = false;
            // 
            // checkBox10
            // 
            checkBox10.AutoSize = true;
            checkBox10.Location = new Point(165, 88);
            checkBox10.Name = "checkBox10";
            checkBox10.Size = new Size(86, 17);
            checkBox10.TabIndex = 7;
            checkBox10.Text = "checkBox10";
            checkBox10.UseVisualStyleBackColor = true;
            checkBox10.Visible = false;
            // 
            // grpActions
            // 
            grpActions.Controls.Add(checkBox11);
            grpActions.Controls.Add(checkBox12);
            grpActions.Controls.Add(checkBox7);
            grpActions.Controls.Add(checkBox8);
            grpActions.Controls.Add(checkBox9);
            grpActions.Controls.Add(checkBox10);
            grpActions.Controls.Add(checkBox1);
            grpActions.Controls.Add(checkBox6);
            grpActions.Controls.Add(checkBox2);
            grpActions.Controls.Add(checkBox3);
            grpActions.Controls.Add(checkBox4);
            grpActions.Controls.Add(checkBox5);
            grpActions.Location = new Point(12, 139);
            grpActions.Name = "grpActions";
            grpActions.Size = new Size(308, 162);
            grpActions.TabIndex = 12;
            grpActions.TabStop = false;
            grpActions.Text = "Allowed Actions";
            // 
            // checkBox11
            // 
            checkBox11.AutoSize = true;
            checkBox11.Location = new Point(165, 111);
            checkBox11.Name = "checkBox11";
            checkBox11.Size = new Size(86, 17);
            checkBox11.TabIndex = 13;
            checkBox11.Text = "checkBox11";
            checkBox11.UseVisualStyleBackColor = true;
            checkBox11.Visible = false;
            // 
            // checkBox12
            // 
            checkBox12.AutoSize = true;
            checkBox12.Location = new Point(165, 134);
            checkBox12.Name = "checkBox12";
            checkBox12.Size = new Size(86, 17);
            checkBox12.TabIndex = 12;
            checkBox12.Text = "checkBox12";
            checkBox12.UseVisualStyleBackColor = true;
            checkBox12.Visible = false;
            // 
            // btnAdd
            // 
            btnAdd.Location = new Point(175, 12);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new Size(30, 30);
            btnAdd.TabIndex = 15;
            btnAdd.UseVisualStyleBackColor = true;
            btnAdd.Click += btnAdd_Click;
            // 
            // btnRemove
            // 
            btnRemove.Location = new Point(211, 12);
            btnRemove.Name = "btnRemove";
            btnRemove.Size = new Size(30, 30);
            btnRemove.TabIndex = 16;
            btnRemove.UseVisualStyleBackColor = true;
            btnRemove.Click += btnRemove_Click;
            // 
            // lstLevel
            // 
            lstLevel.FormattingEnabled = true;
            lstLevel.Location = new Point(12, 12);
            lstLevel.Name = "lstLevel";
            lstLevel.Size = new Size(157, 121);
            lstLevel.TabIndex = 17;
            lstLevel.SelectedIndexChanged += lstLevel_SelectedIndexChanged;
            // 
            // txtName
            // 
            txtName.Location = new Point(175, 72);
            txtName.MaxLength = 30;
            txtName.Name = "txtName";
            txtName.Size = new Size(145, 20);
            txtName.TabIndex = 18;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(175, 55);
            label1.Name = "label1";
            label1.Size = new Size(60, 13);
            label1.TabIndex = 19;
            label1.Text = "Description";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(175, 96);
            label2.Name = "label2";
            label2.Size = new Size(53, 13);
            label2.TabIndex = 21;
            label2.Text = "Password";
            // 
            // txtPassword
            // 
            txtPassword.Location = new Point(175, 113);
            txtPassword.MaxLength = 30;
            txtPassword.Name = "txtPassword";
            txtPassword.Size = new Size(145, 20);
            txtPassword.TabIndex = 20;
            txtPassword.UseSystemPasswordChar = true;
            // 
            // btnClose
            // 
            btnClose.Location = new Point(220, 307);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(100, 30);
            btnClose.TabIndex = 22;
            btnClose.Text = "btnClose";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // AccessLevels
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(332, 349);
            Controls.Add(btnClose);
            Controls.Add(label2);
            Controls.Add(txtPassword);
            Controls.Add(label1);
            Controls.Add(txtName);
            Controls.Add(lstLevel);
            Controls.Add(btnRemove);
            Controls.Add(btnAdd);
            Controls.Add(grpActions);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Name = "AccessLevels";
            Text = "Access Levels";
            Load += AccessLevels_Load;
            FormClosing += AccessLevels_FormClosing;
            grpActions.ResumeLayout(false);
            grpActions.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// The first selection raises SelectedIndexChanged, which loads that level's data;
        /// currentLevel is still empty then, so its Save call writes nothing.
        /// </summary>
        private void AccessLevels_Load(object sender, EventArgs e)
        {
            Icon = ImageManager.LoadIcon("window");
            btnAdd.Image = ImageManager.LoadImage("add");
            btnRemove.Image = ImageManager.LoadImage("remove");
            Text = Language.AccessLevels;
            btnClose.Text = Language.Close;
            label1.Text = Language.Description;
            label2.Text = Language.Password;
            grpActions.Text = Language.AllowedActions;
            toolTip.SetToolTip(btnAdd, Language.AddAccessLevel);
            toolTip.SetToolTip(btnRemove, Language.RemoveAccessLevel);


            loadLevels();
            loadActions();

            if (lstLevel.Items.Count > 0) lstLevel.SelectedIndex = 0;
        }

        private void loadLevels()
        {
            try
            {
                connection.Open();
                DBCommand sc = new DBCommand();
                sc.CommandText = "SELECT Name FROM AccessLevel";
                DBRemoteReader dr = connection.ExecuteRemoteReader(sc);
                lstLevel.Items.Clear();
                while (dr.Read()) lstLevel.Items.Add(dr.GetString(0));

                DBCommand sc2 = new DBCommand();
                sc2.CommandText = "SELECT Code FROM Actions";
                DBRemoteReader dr2 = connection.ExecuteRemoteReader(sc2);
                int i = 1;
                while (dr2.Read()) {
                    // The post-increment maps the first Actions row to checkBox1, the second to
                    // checkBox2, and so on, so box order follows the order of the query result.
                    Control cb = grpActions.Controls["checkBox" + i++.ToString()];
                    cb.Tag = dr2.GetString(0);
                    // The text shown comes from StringManager for the code, while the raw code
                    // stays in Tag for the queries.
                    cb.Text = StringManager.GetString(dr2.GetString(0));
                    cb.Visible = true;
                }

                connection.Close();
            }
            catch (DBException ex)
            {
                ErrorLogger.Log(ex);
                MessageBox.Show("Error reading security settings from database");
            }
            finally
            {
                connection.Close();
            }
        }

        private void loadActions()
        {
            try
            {
                connection.Open();
                DBCommand sc2 = new DBCommand();
                sc2.CommandText = "SELECT Code FROM Actions";
                DBRemoteReader dr2 = connection.ExecuteRemoteReader(sc2);
                int i = 1;
                while (dr2.Read()) {
                    Control cb = grpActions.Controls["checkBox" + i++.ToString()];
                    cb.Tag = dr2.GetString(0);
                    cb.Text = StringManager.GetString(dr2.GetString(0));
                    cb.Visible = true;
                }
                connection.Close();
            }
            catch (DBException ex)
            {
                ErrorLogger.Log(ex);
                MessageBox.Show("Error reading security settings from database");
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Only clears the ticks; visibility, text and Tag stay as loadActions set them.
        /// </summary>
        private void resetCheckboxes()
        {
            foreach (Control c in grpActions.Controls) if (c is CheckBox) ((CheckBox)c).Checked = false;
        }

        /// <summary>
        /// Writes the fields back to the level named by currentLevel in one transaction, so a
        /// rename and the action changes are stored or dropped together.
        /// </summary>
        private void Save()
        {
            if (currentLevel.Length == 0) return;
            DBTransaction trans = null;
            try
            {

                try
                {

                    connection.Open();
                    trans = connection.BeginTransaction(); //Open database transaction
                    DBCommand cmd = new DBCommand(); //Update AccessLevel
                    cmd.CommandText = "UPDATE AccessLevel SET Name = @NewName";
                    // "xxxxxx" is the placeholder shown for a stored password; while it is left
                    // unchanged the Password column is not part of the update.
                    if (txtPassword.Text != "xxxxxx") cmd.CommandText += ", Password = @Password";
                    cmd.CommandText += " WHERE Name = @Name";
                    cmd.AddParameter("@Name", currentLevel);
                    cmd.AddParameter("@NewName", txtName.Text);
                    // An emptied box stores null and removes the password; any other new text is
                    // stored as its MD5 hash, never as plain text.
                    if (txtPassword.Text.Length == 0) cmd.AddParameter("@Password", null);
                    else if (txtPassword.Text != "xxxxxx") cmd.AddParameter("@Password", Converter.MD5(txtPassword.Text));
                    connection.Execute(cmd, trans);
                    foreach (Control c in grpActions.Controls)
                    {
                        if (c is CheckBox)
                        {
                            cmd = new DBCommand();
                            // The lookup uses the new name from txtName because the UPDATE above
                            // has already renamed the row inside this transaction.
                            cmd.CommandText = "SELECT LevelActions.Level, Code FROM AccessLevel, LevelActions";
                            cmd.CommandText += " WHERE AccessLevel.Level = LevelActions.Level";
                            cmd.CommandText += " AND AccessLevel.Name = @Name";
                            cmd.CommandText += " AND Code = @Code";
                            cmd.AddParameter("@Name", txtName.Text);
                            cmd.AddParameter("@Code", c.Tag);
                            DBRemoteReader dr = connection.ExecuteRemoteReader(cmd, trans);
                            // Only differences are written: a ticked box without a link row gets
                            // one inserted, an unticked box with a row has it deleted, and
                            // matching states cause no write.
                            if (!dr.HasRows() && ((CheckBox) c).Checked)
                            {
                                cmd = new DBCommand();
                                cmd.CommandText =
                                    "INSERT INTO LevelActions (Level, Code) VALUES ((SELECT Level FROM AccessLevel WHERE Name = @Name), @Code)";
                                cmd.AddParameter("@Name", txtName.Text);
                                cmd.AddParameter("@Code", c.Tag);
                                connection.Execute(cmd, trans);
                            }
                            else if (dr.HasRows() && !((CheckBox) c).Checked)
                            {
                                cmd = new DBCommand();
                                cmd.CommandText = "DELETE FROM LevelActions";
                                cmd.CommandText += " WHERE Level = (SELECT Level FROM AccessLevel";
                                cmd.CommandText += " WHERE Name = @Name) AND Code = @Code";
                                cmd.AddParameter("@Name", txtName.Text);
                                cmd.AddParameter("@Code", c.Tag);
                                connection.Execute(cmd, trans);
                            }
                        }
                    }
                    trans.Commit(); //Commit transaction
                    connection.Close();
                    // When reached from a selection change, the list already points at the newly
                    // chosen level, so this restores that choice after the reload clears the list.
                    string prev = lstLevel.SelectedItem.ToString();
                    loadLevels(); //Reload the levels
                    // Clearing currentLevel before reselecting means the selection event raised by
                    // the next line skips Save instead of writing the same fields again.
                    currentLevel = "";
                    lstLevel.SelectedItem = prev; //Reselect previously selected level
                }
                catch (DBException)
                {
                    // A failure at any step rolls back the rename and every link change made so
                    // far.
                    if (trans != null) trans.Rollback(); //Rollback transaction
                    connection.Close();
                    MessageBox.Show("Error saving security settings to database");
                }
            }
            finally
            {
                if (trans != null) trans.Dispose();
            }
        }

        /// <summary>
        /// Adds a level named "New" with no password and no actions, then reloads the list and
        /// selects the last listed level.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                connection.Open();
                DBCommand cmd = new DBCommand();
                cmd.CommandText = "INSERT INTO AccessLevel (Name) VALUES (@Name)";
                cmd.AddParameter("@Name", "New");
                connection.Execute(cmd);
                connection.Close();
            }
            catch (DBException ex)
            {
                ErrorLogger.Log(ex);
                MessageBox.Show("Error saving security settings to database");
            }
            finally
            {
                connection.Close();
            }

            loadLevels();
            // With currentLevel cleared, the selection change below loads that level without first
            // saving the fields into another level.
            currentLevel = "";
            lstLevel.SelectedIndex = lstLevel.Items.Count - 1;
        }

        /// <summary>
        /// Deletes the selected level by name; a database error is only logged here, and the list
        /// is reloaded either way.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (lstLevel.SelectedItem == null) return;
            try
            {
                connection.Open();
                DBCommand cmd = new DBCommand();
                cmd.CommandText = "DELETE FROM AccessLevel WHERE Name = @Name";
                cmd.AddParameter("@Name", lstLevel.SelectedItem.ToString());
                connection.Execute(cmd);
                connection.Close();
            }
            catch (DBException ex)
            {
                ErrorLogger.Log(ex);
            }
            finally
            {
                connection.Close();
            }
            loadLevels();
            // Clearing currentLevel keeps the following selection change from saving the deleted
            // level's fields.
            currentLevel = "";
            if (lstLevel.Items.Count > 0) lstLevel.SelectedIndex = 0;
        }

        /// <summary>
        /// Runs whenever the selection changes, including when a reload clears the list; a null
        /// selection skips both saving and loading.
        /// </summary>
        private void lstLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            if (lstLevel.SelectedItem != null)
            {
                // Saving before the fields are overwritten keeps edits to the previous level,
                // because currentLevel still names that level here.
                Save();
                try
                {
                    connection.Open();
                    DBCommand cmd = new DBCommand();
                    // The outer join returns one row per linked action, or a single row with a
                    // null Code when the level has none; a level with three actions gives three
                    // rows.
                    cmd.CommandText = "SELECT Name, Password, Code FROM AccessLevel LEFT OUTER JOIN LevelActions";
                    cmd.CommandText += " ON AccessLevel.Level = LevelActions.Level";
                    cmd.CommandText += " WHERE AccessLevel.Name = @Name";
                    cmd.AddParameter("@Name", lstLevel.SelectedItem.ToString());
                    DBRemoteReader dr = connection.ExecuteRemoteReader(cmd);
                    resetCheckboxes();
                    while (dr.Read())
                    {
                        foreach (Control c in grpActions.Controls)
                        {
                            // Boxes with no Tag belong to no action, and a null Code from the join
                            // never matches, so an action-less level leaves every box clear.
                            if (c is CheckBox && c.Tag != null && c.Tag.Equals(dr.GetString(2))) ((CheckBox)c).Checked = true;
                        }
                        // The name and password are the same on every row, so setting them inside
                        // the loop leaves the single level's values.
                        txtName.Text = dr.GetString(0);
                        // The stored hash is never shown; the placeholder only tells Save that the
                        // password is unchanged.
                        if (dr.GetString(1) != null && dr.GetString(1).Length > 0) txtPassword.Text = "xxxxxx";
                        else txtPassword.Text = "";
                    }
                }
                catch (DBException ex)
                {
                    // the fields may still hold the last level, so nothing is saved over this one
                    ErrorLogger.Log(ex);
                    currentLevel = "";
                    Cursor = Cursors.Default;
                    return;
                }
                finally
                {
                    connection.Close();
                }
                // currentLevel is set only after a successful load, so Save later writes back to
                // the level whose data is on screen.
                currentLevel = lstLevel.SelectedItem.ToString();
            }
            Cursor = Cursors.Default;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void AccessLevels_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stores any pending edits to the shown level before the form goes away.
            Save();
        }
    }
}
