/*
 * Runs DataManager through the call sequences the editor window uses, reading and writing real
 * JSON files. The tests check the exact saved text, round trips, format conversion, validation
 * results, and how Compare tracks changes against the baseline. xUnit creates a new instance for
 * each test, so each test gets its own random temp folder, which Dispose deletes. Every test also
 * makes its own DataManager.
 */
using System;
using System.IO;
using Xunit;

namespace Share_File_Editor.Tests
{
    /// <summary>
    /// Drives DataManager in the order the main window does, on files in a temp folder.
    /// </summary>
    public class DataManagerTests : IDisposable
    {
        /// <summary>
        /// Random for each instance, so tests running in parallel never share files.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public DataManagerTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        private string Write(string json)
        {
            // A random name keeps several files written by one test from overwriting each other.
            string path = Path.Combine(m_dir, Path.GetRandomFileName() + ".json");
            File.WriteAllText(path, json);
            return path;
        }

        /// <summary>
        /// Reads the version that a new DataManager holds, so files built with it pass
        /// CheckShareParamVersion without the tests fixing the value.
        /// </summary>
        private static string CurrentFormatVersion()
        {
            string version;
            new DataManager().GetShareParamVersion(out version);
            return version;
        }

        [Fact]
        public void NewFileSavesOnlyTheVersionsAndReopens()
        {
            DataManager dm = new DataManager();
            string path = Path.Combine(m_dir, "new.json");

            Assert.Equal(ShareFileEditorError.SUCCESS, dm.SaveShareParamFile(path));

            // A new file writes only the two version keys, with "01.00" as the default game
            // version; the empty client ID, the overlay marker and the blocking are left out.
            Assert.Equal("{\"ps4_share_param_version\":\"" + CurrentFormatVersion() + "\",\"game_version\":\"01.00\"}",
                File.ReadAllText(path));
            Assert.Equal(ShareFileEditorError.SUCCESS, dm.OpenShareParamFile(path));
            Assert.Equal(ShareFileEditorError.SUCCESS, dm.CheckShareParamVersion());
            Assert.Equal(ShareFileEditorError.SUCCESS, dm.CheckOverlayPosition());
        }

        [Fact]
        public void EditsSaveAndReopenWithTheSameValues()
        {
            DataManager dm = new DataManager();
            // The quote and backslash check that these values are escaped on save and read back
            // unchanged.
            dm.SetFileVersion("02.03\"");
            dm.SetClientId("abc \"def\\");
            dm.SetOverlayPosition(new objectOverlayPosition() { x = 1216, y = 704 });
            dm.ClearBlockingFeatures();
            dm.SetVideoBlockingService("youtube", DataManager.ActionType.Share);
            dm.SetScreenshotBlockingService("twitch", DataManager.ActionType.Export);
            dm.SetUsbCopyBlockingContent("video", DataManager.ActionType.Export);
            Assert.False(dm.Compare());
            string path = Path.Combine(m_dir, "edited.json");

            Assert.Equal(ShareFileEditorError.SUCCESS, dm.SaveShareParamFile(path));
            Assert.True(dm.Compare());
            // Pins the key order and shows that actions and sections with nothing set are left out
            // of the saved JSON.
            Assert.EndsWith(",\"blocking_features\":{\"upload_video\":{\"share\":{\"providers\":[\"youtube\"]}},"
                + "\"upload_screenshot\":{\"export\":{\"providers\":[\"twitch\"]}},"
                + "\"usb_copy\":{\"export\":{\"media_type\":\"video\"}}}}", File.ReadAllText(path));

            DataManager reopened = new DataManager();
            Assert.Equal(ShareFileEditorError.SUCCESS, reopened.OpenShareParamFile(path));
            Assert.Equal(ShareFileEditorError.SUCCESS, reopened.CheckShareParamVersion());
            Assert.Equal(ShareFileEditorError.SUCCESS, reopened.CheckOverlayPosition());
            // Mirrors OpenFile's success path, which adopts the loaded data as the baseline.
            reopened.BaseDataUpdate();
            Assert.True(reopened.Compare());
            string text;
            string y;
            reopened.GetFileVersion(out text);
            Assert.Equal("02.03\"", text);
            reopened.GetClientId(out text);
            Assert.Equal("abc \"def\\", text);
            reopened.GetOverlayPosition(out text, out y);
            Assert.Equal("1216,704", text + "," + y);
            bool block;
            reopened.GetVideoBlockingState("youtube", DataManager.ActionType.Share, out block);
            Assert.True(block);
            reopened.GetVideoBlockingState("youtube", DataManager.ActionType.Export, out block);
            Assert.False(block);
            reopened.GetScreenshotBlockingState("twitch", DataManager.ActionType.Export, out block);
            Assert.True(block);
            reopened.GetUsbCopyBlockingMediaState(DataManager.ActionType.Export, out text);
            Assert.Equal("video", text);
            reopened.GetUsbCopyBlockingMediaState(DataManager.ActionType.Share, out text);
            // A USB action with nothing set comes back as null, which ShowMediaType shows as the
            // empty item.
            Assert.Null(text);
        }

        [Fact]
        public void OpenFailuresLeaveTheEditedCopy()
        {
            DataManager dm = new DataManager();
            dm.SetClientId("edited");

            Assert.Equal(ShareFileEditorError.OPEN_FILE, dm.OpenShareParamFile(Path.Combine(m_dir, "missing.json")));
            Assert.Equal(ShareFileEditorError.JSON_FORMAT, dm.OpenShareParamFile(Write("not json")));
            // A file with only the format version and no game_version also counts as a format
            // error.
            Assert.Equal(ShareFileEditorError.JSON_FORMAT,
                dm.OpenShareParamFile(Write("{\"ps4_share_param_version\":\"" + CurrentFormatVersion() + "\"}")));

            string clientId;
            dm.GetClientId(out clientId);
            // No failed open replaced the edited copy. This is what lets OpenFile return early
            // without calling RestoreData.
            Assert.Equal("edited", clientId);
        }

        [Theory]
        [InlineData("01.00", ShareFileEditorError.SHARE_PARAM_OLD_VERSION)]
        [InlineData("99.00", ShareFileEditorError.SHARE_PARAM_UNKNOWN_VERSION)]
        [InlineData("1.0", ShareFileEditorError.SHARE_PARAM_VERSION_FORMAT)]
        public void OtherFormatVersionsAreReportedAndRestored(string version, ShareFileEditorError expected)
        {
            DataManager dm = new DataManager();
            string path = Write("{\"ps4_share_param_version\":\"" + version + "\",\"game_version\":\"01.00\"}");

            // Opening succeeds whatever the version is; only CheckShareParamVersion classifies it.
            // After RestoreData the manager is back at its new state.
            Assert.Equal(ShareFileEditorError.SUCCESS, dm.OpenShareParamFile(path));
            Assert.Equal(expected, dm.CheckShareParamVersion());

            dm.RestoreData();
            Assert.True(dm.Compare());
            Assert.Equal(ShareFileEditorError.SUCCESS, dm.CheckShareParamVersion());
        }

        [Fact]
        public void OlderFileIsConvertedToTheCurrentFormat()
        {
            DataManager dm = new DataManager();
            string path = Write("{\"ps4_share_param_version\":\"01.00\",\"game_version\":\"01.02\","
                + "\"overlay_position\":{\"x\":700,\"y\":300},"
                + "\"blocking_service\":[{\"name\":\"youtube\"},{\"name\":\"unknown\"},{\"name\":\"psn\"}]}");
            Assert.Equal(ShareFileEditorError.SUCCESS, dm.OpenShareParamFile(path));
            Assert.Equal(ShareFileEditorError.SHARE_PARAM_OLD_VERSION, dm.CheckShareParamVersion());

            // Same order as OpenFile's old-version branch.
            dm.TruncateOverlayPosition();
            dm.ConvertBlockingServicesToFeatures();
            dm.SetShareParamVersion();

            Assert.Equal(ShareFileEditorError.SUCCESS, dm.CheckShareParamVersion());
            Assert.Equal(ShareFileEditorError.SUCCESS, dm.CheckOverlayPosition());
            string x;
            string y;
            dm.GetOverlayPosition(out x, out y);
            Assert.Equal("1216,0", x + "," + y);
            foreach (DataManager.ActionType action in new[] { DataManager.ActionType.Share, DataManager.ActionType.Export })
            {
                bool video;
                bool screenshot;
                foreach (string service in new[] { "youtube", "psn" })
                {
                    dm.GetVideoBlockingState(service, action, out video);
                    dm.GetScreenshotBlockingState(service, action, out screenshot);
                    // Each known old service name becomes a block on both video and screenshot,
                    // for both share and export.
                    Assert.True(video && screenshot);
                }
                dm.GetVideoBlockingState("unknown", action, out video);
                dm.GetScreenshotBlockingState("unknown", action, out screenshot);
                Assert.False(video || screenshot);
            }

            string saved = Path.Combine(m_dir, "converted.json");
            Assert.Equal(ShareFileEditorError.SUCCESS, dm.SaveShareParamFile(saved));
            string json = File.ReadAllText(saved);
            Assert.DoesNotContain("blocking_service", json);
            // The providers keep the old file's order, youtube then psn.
            Assert.Contains("\"upload_video\":{\"share\":{\"providers\":[\"youtube\",\"psn\"]}", json);
        }

        [Fact]
        public void OffCornerOverlayAndBadGameVersionAreRejected()
        {
            DataManager dm = new DataManager();
            string path = Write("{\"ps4_share_param_version\":\"" + CurrentFormatVersion() + "\",\"game_version\":\"1.2\","
                + "\"overlay_position\":{\"x\":10,\"y\":0}}");
            // Opening does not check these values. The window runs CheckOverlayPosition and
            // CheckFileVersion afterwards, and each one reports its own code here.
            Assert.Equal(ShareFileEditorError.SUCCESS, dm.OpenShareParamFile(path));

            Assert.Equal(ShareFileEditorError.OVERLAY_POS_NOT_ALLOWED, dm.CheckOverlayPosition());
            string version;
            dm.GetFileVersion(out version);
            Assert.Equal(ShareFileEditorError.FILE_VERSION_FORMAT, dm.CheckFileVersion(version));
        }

        [Fact]
        public void ClientIdRules()
        {
            DataManager dm = new DataManager();

            // An empty ID gives NOT_SET, which CheckGameVersionAndClientId accepts. Spaces are
            // refused only at the ends, and the accented letter makes the ID invalid.
            Assert.Equal(ShareFileEditorError.CLIENT_ID_NOT_SET, dm.CheckClientId(""));
            Assert.Equal(ShareFileEditorError.CLIENT_ID_INVALID_HAS_FRONT_BACK_SPACE, dm.CheckClientId(" ab"));
            Assert.Equal(ShareFileEditorError.CLIENT_ID_INVALID_HAS_FRONT_BACK_SPACE, dm.CheckClientId("ab "));
            Assert.Equal(ShareFileEditorError.CLIENT_ID_INVALID, dm.CheckClientId("caf\u00e9"));
            Assert.Equal(ShareFileEditorError.SUCCESS, dm.CheckClientId("a b"));
        }

        [Fact]
        public void CompareTracksEditsAgainstTheBaseline()
        {
            DataManager dm = new DataManager();
            string clientId;

            dm.SetClientId("only the client id");
            Assert.False(dm.Compare());
            dm.RestoreData();
            Assert.True(dm.Compare());
            dm.GetClientId(out clientId);
            Assert.Equal("", clientId);

            dm.SetVideoBlockingService("psn", DataManager.ActionType.Share);
            dm.BaseDataUpdate();
            Assert.True(dm.Compare());
            dm.ClearBlockingFeatures();
            Assert.False(dm.Compare());
            dm.SetVideoBlockingService("psn", DataManager.ActionType.Share);
            // Compare looks at content, not at edit history: clearing and then adding back the
            // same service brings it back to true.
            Assert.True(dm.Compare());

            dm.SetClientId("x");
            // InitDataManager also resets the baseline, so edits made before it no longer count as
            // unsaved.
            dm.InitDataManager();
            Assert.True(dm.Compare());
        }

        [Fact]
        public void SaveIntoMissingFolderFailsAndKeepsTheEdits()
        {
            DataManager dm = new DataManager();
            dm.SetFileVersion("03.00");

            Assert.Equal(ShareFileEditorError.SAVE_FILE, dm.SaveShareParamFile(Path.Combine(m_dir, "missing", "x.json")));
            // The failed save leaves the baseline unchanged, so the edit still shows as unsaved.
            Assert.False(dm.Compare());
        }
    }
}
