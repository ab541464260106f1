/*
 * Builds an editor window for a share parameter file and keeps its controls in step with one
 * DataManager. The constructor builds the controls, then ShowData fills them from the manager.
 * Each change handler writes its control's value straight into the manager, except while
 * m_isShowingData is set. The File menu handlers open, save, reset and close. Before any of them
 * drops the current data, ConfirmDiscard asks the user, using DataManager.Compare against the last
 * baseline. Opening a file first reads it, then converts an older format, then runs the checks. It
 * either adopts the result as the new baseline or restores the previous one.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Share_File_Editor
{
    /// <summary>
    /// The editor's window. It owns the one DataManager of the program: every field writes into it
    /// as the user changes it, and ShowData fills the fields from it without writing back.
    /// </summary>
    public class MainForm : Form
    {
        // The four corners that objectOverlayPosition.IsValidPos allows, in the order of the list.
        private static readonly int[,] s_overlayCorners = { { 0, 0 }, { 1216, 0 }, { 0, 704 }, { 1216, 704 } };

        /// <summary>
        /// Created once in the constructor and never replaced; New, Open and the edit handlers all
        /// change this same instance.
        /// </summary>
        private DataManager m_dataManager;
        /// <summary>
        /// Null until a file is opened or saved; OnSave uses it to pre-fill the dialog's folder and
        /// name.
        /// </summary>
        private String m_filePath;
        /// <summary>
        /// Setting Text, Checked or SelectedIndex in code raises the same events as a user edit, so
        /// this flag tells the handlers to skip their writes.
        /// </summary>
        private bool m_isShowingData;
        /// <summary>
        /// Row order of the blocking grid. The same strings are passed to DataManager as service
        /// names, so a row index picks both the label and the key.
        /// </summary>
        private String[] m_services;

        private TextBox m_formatVersionBox;
        private TextBox m_gameVersionBox;
        private TextBox m_clientIdBox;
        private ComboBox m_overlayBox;
        // One row a service; the columns are video share, video export, screenshot share and
        // screenshot export.
        private CheckBox[,] m_blockingBoxes;
        private ComboBox m_usbShareBox;
        private ComboBox m_usbExportBox;

        /// <summary>
        /// m_services must be filled before BuildControls, which sizes the grid from it.
        /// BuildControls must run before ShowData, which writes into the controls it creates.
        /// </summary>
        public MainForm()
        {
            m_dataManager = new DataManager();
            m_services = new String[]
            {
                Properties.Resources.jsonServiceFacebook,
                Properties.Resources.jsonServiceTwitter,
                Properties.Resources.jsonServiceTwitch,
                Properties.Resources.jsonServiceDailyMotion,
                Properties.Resources.jsonServiceNicoVideo,
                Properties.Resources.jsonServiceYouTube,
                Properties.Resources.jsonServicePsn,
            };
            BuildControls();
            ShowData();
        }

        private void BuildControls()
        {
            Text = "Share File Editor";

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem fileMenu = new ToolStripMenuItem("&File");
            fileMenu.DropDownItems.Add("&New", null, OnNew);
            fileMenu.DropDownItems.Add("&Open...", null, OnOpen);
            fileMenu.DropDownItems.Add("&Save...", null, OnSave);
            fileMenu.DropDownItems.Add(new ToolStripSeparator());
            fileMenu.DropDownItems.Add("E&xit", null, OnExit);
            ToolStripMenuItem helpMenu = new ToolStripMenuItem("&Help");
            helpMenu.DropDownItems.Add("&About", null, OnAbout);
            menu.Items.Add(fileMenu);
            menu.Items.Add(helpMenu);
            MainMenuStrip = menu;

            // RowCount starts at zero and AddField uses it as the next free row. The grid code
            // below continues from it and then sets it past the grid.
            TableLayoutPanel table = new TableLayoutPanel();
            table.Dock = DockStyle.Fill;
            table.ColumnCount = 5;
            table.Padding = new Padding(8);

            m_formatVersionBox = AddField(table, "Format version", new TextBox() { ReadOnly = true, Width = 200 });
            m_gameVersionBox = AddField(table, "Game version", new TextBox() { Width = 200 });
            m_gameVersionBox.TextChanged += OnGameVersionChanged;
            m_clientIdBox = AddField(table, "Client ID", new TextBox() { Width = 300 });
            m_clientIdBox.TextChanged += OnClientIdChanged;
            m_overlayBox = AddField(table, "Overlay corner", NewChoiceBox());
            // Item i + 1 of the box is corner i, because NewChoiceBox already placed the empty
            // item at index 0.
            for (int i = 0; i < s_overlayCorners.GetLength(0); i++)
            {
                m_overlayBox.Items.Add(string.Format("({0}, {1})", s_overlayCorners[i, 0], s_overlayCorners[i, 1]));
            }
            m_overlayBox.SelectedIndexChanged += OnOverlayChanged;

            String[] columns = { "Video share", "Video export", "Screenshot share", "Screenshot export" };
            // Example: after the four fields above RowCount is 4, so the header goes in row 4. The
            // seven service rows take rows 5 to 11, and RowCount becomes 12, so the USB fields
            // land in rows 12 and 13.
            int row = table.RowCount;
            table.Controls.Add(NewLabel("Blocked services"), 0, row);
            for (int c = 0; c < columns.Length; c++)
            {
                table.Controls.Add(NewLabel(columns[c]), c + 1, row);
            }
            m_blockingBoxes = new CheckBox[m_services.Length, columns.Length];
            for (int i = 0; i < m_services.Length; i++)
            {
                row++;
                table.Controls.Add(NewLabel(m_services[i]), 0, row);
                for (int c = 0; c < columns.Length; c++)
                {
                    m_blockingBoxes[i, c] = new CheckBox() { AutoSize = true, Anchor = AnchorStyles.None };
                    m_blockingBoxes[i, c].CheckedChanged += OnBlockingChanged;
                    table.Controls.Add(m_blockingBoxes[i, c], c + 1, row);
                }
            }
            table.RowCount = row + 1;

            m_usbShareBox = AddField(table, "USB copy share", NewChoiceBox());
            m_usbExportBox = AddField(table, "USB copy export", NewChoiceBox());
            // Items are the enum names in lower case. OnBlockingChanged passes the selected text
            // unchanged to SetUsbCopyBlockingContent, and ShowMediaType looks stored values up by
            // the same text.
            foreach (DataManager.ContentType contentType in Enum.GetValues(typeof(DataManager.ContentType)))
            {
                m_usbShareBox.Items.Add(contentType.ToString().ToLowerInvariant());
                m_usbExportBox.Items.Add(contentType.ToString().ToLowerInvariant());
            }
            // Both USB boxes share the blocking handler because the whole blocking state is
            // rebuilt at once.
            m_usbShareBox.SelectedIndexChanged += OnBlockingChanged;
            m_usbExportBox.SelectedIndexChanged += OnBlockingChanged;

            // The control added last is docked first, so the menu stays above the fields.
            Controls.Add(table);
            Controls.Add(menu);
            // Sized from the preferred sizes so that every grid row fits without scrolling.
            ClientSize = new Size(table.PreferredSize.Width, table.PreferredSize.Height + menu.PreferredSize.Height);
        }

        private static Label NewLabel(String text)
        {
            return new Label() { Text = text, AutoSize = true, Anchor = AnchorStyles.Left };
        }

        /// <summary>
        /// A drop-down list whose first, empty item stands for nothing chosen.
        /// </summary>
        private static ComboBox NewChoiceBox()
        {
            // DropDownList stops typed text, so SelectedItem is always one of the listed strings.
            ComboBox box = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
            box.Items.Add("");
            return box;
        }

        /// <summary>
        /// Puts the label in column 0 and the control in column 1. The control spans all four
        /// columns the blocking grid uses, and the method returns the control typed as passed in.
        /// </summary>
        private static T AddField<T>(TableLayoutPanel table, String label, T control) where T : Control
        {
            int row = table.RowCount++;
            table.Controls.Add(NewLabel(label), 0, row);
            table.Controls.Add(control, 1, row);
            table.SetColumnSpan(control, 4);
            return control;
        }

        /// <summary>
        /// Fills every field from the edited copy. The change handlers skip their writes meanwhile.
        /// </summary>
        private void ShowData()
        {
            // Without this flag, checking the first box of row 0 would make OnBlockingChanged
            // clear and rebuild the blocking from boxes that still hold the previous data. That
            // would overwrite values before they are read.
            m_isShowingData = true;
            String text;
            m_dataManager.GetShareParamVersion(out text);
            m_formatVersionBox.Text = text;
            m_dataManager.GetFileVersion(out text);
            m_gameVersionBox.Text = text;
            m_dataManager.GetClientId(out text);
            m_clientIdBox.Text = text;

            String x;
            String y;
            m_dataManager.GetOverlayPosition(out x, out y);
            // Starts at nothing chosen, so a position that is not one of the four corners,
            // including the -1, -1 marker, shows as empty.
            m_overlayBox.SelectedIndex = 0;
            for (int i = 0; i < s_overlayCorners.GetLength(0); i++)
            {
                // The position comes back as strings, so each corner is compared in its decimal
                // text form. For example, "1216" and "704" select item 4.
                if (x == s_overlayCorners[i, 0].ToString() && y == s_overlayCorners[i, 1].ToString())
                {
                    m_overlayBox.SelectedIndex = i + 1;
                }
            }

            bool block;
            for (int i = 0; i < m_services.Length; i++)
            {
                m_dataManager.GetVideoBlockingState(m_services[i], DataManager.ActionType.Share, out block);
                m_blockingBoxes[i, 0].Checked = block;
                m_dataManager.GetVideoBlockingState(m_services[i], DataManager.ActionType.Export, out block);
                m_blockingBoxes[i, 1].Checked = block;
                m_dataManager.GetScreenshotBlockingState(m_services[i], DataManager.ActionType.Share, out block);
                m_blockingBoxes[i, 2].Checked = block;
                m_dataManager.GetScreenshotBlockingState(m_services[i], DataManager.ActionType.Export, out block);
                m_blockingBoxes[i, 3].Checked = block;
            }
            m_dataManager.GetUsbCopyBlockingMediaState(DataManager.ActionType.Share, out text);
            ShowMediaType(m_usbShareBox, text);
            m_dataManager.GetUsbCopyBlockingMediaState(DataManager.ActionType.Export, out text);
            ShowMediaType(m_usbExportBox, text);
            m_isShowingData = false;
        }

        /// <summary>
        /// A media type that is not in the list is shown as nothing chosen.
        /// </summary>
        private static void ShowMediaType(ComboBox box, String mediaType)
        {
            // IndexOf gives -1 for a value not in the list, and Math.Max turns that into 0, the
            // empty item.
            int index = string.IsNullOrEmpty(mediaType) ? 0 : box.Items.IndexOf(mediaType);
            box.SelectedIndex = Math.Max(index, 0);
        }

        private void OnGameVersionChanged(object sender, EventArgs e)
        {
            if (!m_isShowingData)
            {
                m_dataManager.SetFileVersion(m_gameVersionBox.Text);
            }
        }

        private void OnClientIdChanged(object sender, EventArgs e)
        {
            if (!m_isShowingData)
            {
                m_dataManager.SetClientId(m_clientIdBox.Text);
            }
        }

        /// <summary>
        /// Nothing chosen stores the -1, -1 marker that a new file holds.
        /// </summary>
        private void OnOverlayChanged(object sender, EventArgs e)
        {
            if (m_isShowingData)
            {
                return;
            }
            objectOverlayPosition overlayPos = new objectOverlayPosition();
            // The index is shifted back past the empty item. For example, index 3 gives corner 2,
            // which is (0, 704), while index 0 gives -1 and stores the marker.
            int corner = m_overlayBox.SelectedIndex - 1;
            if (corner < 0)
            {
                overlayPos.SetInvalidPos();
            }
            else
            {
                overlayPos.x = s_overlayCorners[corner, 0];
                overlayPos.y = s_overlayCorners[corner, 1];
            }
            m_dataManager.SetOverlayPosition(overlayPos);
        }

        /// <summary>
        /// DataManager has no remove call, so every change rebuilds the blocking from the boxes.
        /// </summary>
        private void OnBlockingChanged(object sender, EventArgs e)
        {
            if (m_isShowingData)
            {
                return;
            }
            // The blocking is cleared first, so a box that was just unchecked is not carried over.
            m_dataManager.ClearBlockingFeatures();
            for (int i = 0; i < m_services.Length; i++)
            {
                if (m_blockingBoxes[i, 0].Checked)
                {
                    m_dataManager.SetVideoBlockingService(m_services[i], DataManager.ActionType.Share);
                }
                if (m_blockingBoxes[i, 1].Checked)
                {
                    m_dataManager.SetVideoBlockingService(m_services[i], DataManager.ActionType.Export);
                }
                if (m_blockingBoxes[i, 2].Checked)
                {
                    m_dataManager.SetScreenshotBlockingService(m_services[i], DataManager.ActionType.Share);
                }
                if (m_blockingBoxes[i, 3].Checked)
                {
                    m_dataManager.SetScreenshotBlockingService(m_services[i], DataManager.ActionType.Export);
                }
            }
            // An index of 0 is the empty item and -1 is no selection; neither one adds a USB
            // entry.
            if (m_usbShareBox.SelectedIndex > 0)
            {
                m_dataManager.SetUsbCopyBlockingContent((String)m_usbShareBox.SelectedItem, DataManager.ActionType.Share);
            }
            if (m_usbExportBox.SelectedIndex > 0)
            {
                m_dataManager.SetUsbCopyBlockingContent((String)m_usbExportBox.SelectedItem, DataManager.ActionType.Export);
            }
        }

        private void ShowError(String message)
        {
            MessageBox.Show(this, message, Properties.Resources.msgError, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// True when there are no unsaved edits, or the user agrees to lose them.
        /// </summary>
        private bool ConfirmDiscard()
        {
            // Compare returning true means the edited copy matches the baseline set by the last
            // open, New or save, so there is nothing to lose.
            if (m_dataManager.Compare())
            {
                return true;
            }
            return MessageBox.Show(this, Properties.Resources.msgDiscardConfirm, Properties.Resources.msgWarning,
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
        }

        /// <summary>
        /// The checks that open and save share: the game version and the client ID. Returns the
        /// message to show, or null when both are accepted; an empty client ID is allowed.
        /// </summary>
        private String CheckGameVersionAndClientId()
        {
            String text;
            m_dataManager.GetFileVersion(out text);
            // Both values are read back from the manager rather than from the text boxes. The
            // handlers have already written each edit there.
            if (m_dataManager.CheckFileVersion(text) != ShareFileEditorError.SUCCESS)
            {
                return Properties.Resources.msgParameterError;
            }
            m_dataManager.GetClientId(out text);
            ShareFileEditorError result = m_dataManager.CheckClientId(text);
            // The space case is tested before the general one, so it gets its own message and is
            // not folded into the parameter error.
            if (result == ShareFileEditorError.CLIENT_ID_INVALID_HAS_FRONT_BACK_SPACE)
            {
                return Properties.Resources.msgClientIdSpaceError;
            }
            // CLIENT_ID_NOT_SET is what an empty ID returns, and it is let through here.
            if (result != ShareFileEditorError.SUCCESS && result != ShareFileEditorError.CLIENT_ID_NOT_SET)
            {
                return Properties.Resources.msgParameterError;
            }
            return null;
        }

        private void OnNew(object sender, EventArgs e)
        {
            if (!ConfirmDiscard())
            {
                return;
            }
            m_dataManager.InitDataManager();
            ShowData();
        }

        private void OnOpen(object sender, EventArgs e)
        {
            if (!ConfirmDiscard())
            {
                return;
            }
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = Properties.Resources.openFileFilter;
                dialog.FileName = Properties.Resources.openFileInitialName;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    OpenFile(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// Reads the file, converts an older format, and checks the values. On a failure the
        /// edited copy goes back to the baseline and the fields show it again.
        /// </summary>
        private void OpenFile(String filePath)
        {
            ShareFileEditorError result = m_dataManager.OpenShareParamFile(filePath);
            // These early returns skip RestoreData, so a file that cannot be read or parsed leaves
            // the edited copy and the fields as they were.
            if (result == ShareFileEditorError.OPEN_FILE)
            {
                ShowError(Properties.Resources.msgOpenError);
                return;
            }
            if (result != ShareFileEditorError.SUCCESS)
            {
                ShowError(Properties.Resources.msgJsonFormatError);
                return;
            }

            String message = null;
            result = m_dataManager.CheckShareParamVersion();
            // A SHARE_PARAM_VERSION_FORMAT result, as for a version like "1.0", reaches the last
            // branch and gets the general parameter message.
            if (result == ShareFileEditorError.SHARE_PARAM_OLD_VERSION)
            {
                MessageBox.Show(this, Properties.Resources.msgOldVersionOpen, Properties.Resources.msgWarning,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // The steps run in this order, and the version is stamped last, so the loaded data
                // is brought to the current format before the checks below. For example, an
                // overlay at 700, 300 becomes 1216, 0 and then passes CheckOverlayPosition.
                m_dataManager.TruncateOverlayPosition();
                m_dataManager.ConvertBlockingServicesToFeatures();
                m_dataManager.SetShareParamVersion();
            }
            else if (result == ShareFileEditorError.SHARE_PARAM_UNKNOWN_VERSION)
            {
                message = Properties.Resources.msgUnknownVersionOpen;
            }
            else if (result != ShareFileEditorError.SUCCESS)
            {
                message = Properties.Resources.msgParameterError;
            }
            if (message == null && m_dataManager.CheckOverlayPosition() != ShareFileEditorError.SUCCESS)
            {
                message = Properties.Resources.msgParameterError;
            }
            if (message == null)
            {
                message = CheckGameVersionAndClientId();
            }
            if (message != null)
            {
                // ShowData runs before the message box, so the fields already show the restored
                // baseline while the error is on screen.
                m_dataManager.RestoreData();
                ShowData();
                ShowError(message);
                return;
            }

            // The loaded values become the baseline, so Compare is true right after opening.
            // m_filePath is set only on success.
            m_dataManager.BaseDataUpdate();
            m_filePath = filePath;
            ShowData();
        }

        private void OnSave(object sender, EventArgs e)
        {
            // The checks run before the dialog, so invalid values stop a save before a path is
            // chosen.
            String message = CheckGameVersionAndClientId();
            if (message != null)
            {
                ShowError(message);
                return;
            }
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = Properties.Resources.saveFileFilter;
                dialog.FileName = Properties.Resources.saveFileInitialName;
                if (m_filePath != null)
                {
                    dialog.InitialDirectory = Path.GetDirectoryName(m_filePath);
                    dialog.FileName = Path.GetFileName(m_filePath);
                }
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // A successful save also makes Compare true, so closing afterwards does not ask
                // again. A failed save keeps the edits marked as unsaved.
                if (m_dataManager.SaveShareParamFile(dialog.FileName) != ShareFileEditorError.SUCCESS)
                {
                    ShowError(Properties.Resources.msgSaveError);
                    return;
                }
                m_filePath = dialog.FileName;
            }
        }

        private void OnExit(object sender, EventArgs e)
        {
            // Close raises OnFormClosing, so Exit gets the same discard question as the window's
            // close box.
            Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!ConfirmDiscard())
            {
                // Cancelling keeps the window open. The base call still runs so that the
                // FormClosing event is raised either way.
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        private void OnAbout(object sender, EventArgs e)
        {
            String version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            MessageBox.Show(this, Properties.Resources.msgAboutDialog1 + version + Properties.Resources.msgAboutDialog3,
                Properties.Resources.msgAboutDialogTitle);
        }
    }
}
