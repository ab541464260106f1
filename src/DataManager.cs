/*
 * Holds the share parameters being edited, plus a baseline copy, and moves them between the caller
 * and a JSON file. Loading reads the file with DataContractJsonSerializer into the working copy.
 * Saving builds the JSON text by hand and then copies the working data into the baseline. Compare,
 * RestoreData and BaseDataUpdate act on that pair, so a caller can tell whether there are unsaved
 * edits and can roll them back. The Check methods report problems as ShareFileEditorError codes
 * and do not throw. The getters and setters use ActionType to pick between the share and export
 * sides of each blocking section.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Json;

namespace Share_File_Editor
{
    public class DataManager
    {
        /// <summary>
        /// Picks which side a blocking call works on: Share uses the share lists or media, and
        /// Export uses the export ones. Any other cast value makes the setters and getters return
        /// INTERNAL.
        /// </summary>
        public enum ActionType
        {
            Share,
            Export,
        }
        public enum ContentType
        {
            Video,
            Screenshot,
        }

        /// <summary>
        /// Working copy. Every setter, every check, ConvertBlockingServicesToFeatures and the JSON
        /// writer act on this object.
        /// </summary>
        private JsonShareParamObject0100 m_shareParam;
        /// <summary>
        /// Baseline snapshot used by Compare and RestoreData. Only SaveShareParamFile and
        /// BaseDataUpdate refresh it; OpenShareParamFile does not.
        /// </summary>
        private JsonShareParamObject0100 m_baseShareParam;

        public DataManager()
        {
            m_shareParam = new JsonShareParamObject0100();
            m_baseShareParam = new JsonShareParamObject0100();
            InitDataManager();
        }
        /// <summary>
        /// Resets both objects in place, so references to them stay valid. The constructor calls
        /// it, and callers can call it again to start over.
        /// </summary>
        public void InitDataManager()
        {
            m_shareParam.InitObject();
            m_baseShareParam.InitObject();
        }

        /// <summary>
        /// Tells the caller whether the working data still matches the baseline, using
        /// JsonShareParamObject0100.Equals.
        /// </summary>
        public bool Compare()
        {
            return m_baseShareParam.Equals(m_shareParam);
        }
        /// <summary>
        /// Deletes any existing file, creates it again, and writes the JSON built by
        /// CreateShareParamJsonData. A delete or create failure returns SAVE_FILE before anything
        /// is written.
        /// </summary>
        public ShareFileEditorError SaveShareParamFile(String filePath)
        {
            try
            {
                // File.Delete does not throw for a path that does not exist, so a new file passes
                // this step. A locked file or a bad path ends up in the catch.
                File.Delete(filePath);
            }
            catch
            {
                return ShareFileEditorError.SAVE_FILE;
            }

            FileStream fs;
            try
            {
                fs = File.Create(filePath);
            }
            catch
            {
                return ShareFileEditorError.SAVE_FILE;
            }

            Byte[] bs = new UTF8Encoding(true).GetBytes(CreateShareParamJsonData());
            fs.Write(bs, 0, bs.Length);

            fs.Close();
            // The baseline is updated only after the write, so Compare then reports no changes. An
            // early SAVE_FILE return leaves the baseline as it was.
            m_baseShareParam.CopyData(m_shareParam);
            return ShareFileEditorError.SUCCESS;
        }
        /// <summary>
        /// Deserializes the file into a fresh object and copies it into m_shareParam. The working
        /// object keeps its identity, but the baseline is not touched, so callers that want the
        /// loaded data as the baseline call BaseDataUpdate afterwards.
        /// </summary>
        public ShareFileEditorError OpenShareParamFile(String filePath)
        {
            FileStream fs;
            try
            {
                fs = File.Open(filePath, FileMode.Open, FileAccess.Read);
            }
            catch
            {
                return ShareFileEditorError.OPEN_FILE;
            }
            JsonShareParamObject0100 jsShareParam;
            DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(JsonShareParamObject0100));
            try
            {
                jsShareParam = (JsonShareParamObject0100)js.ReadObject(fs);
            }
            catch
            {
                // The stream is closed on this path too, so the file is not left open after a
                // parse error.
                fs.Close();
                return ShareFileEditorError.JSON_FORMAT;
            }
            m_shareParam.CopyData(jsShareParam);
            fs.Close();

            return ShareFileEditorError.SUCCESS;
        }

        /// <summary>
        /// Makes the current working data the new baseline, for example right after
        /// OpenShareParamFile.
        /// </summary>
        public void BaseDataUpdate()
        {
            m_baseShareParam.CopyData(m_shareParam);
        }
        /// <summary>
        /// Throws away edits by copying the baseline back over the working data.
        /// </summary>
        public void RestoreData()
        {
            m_shareParam.CopyData(m_baseShareParam);
        }
        /// <summary>
        /// Snaps the overlay position to the nearest of four fixed corner points by straight-line
        /// distance. A null position is left alone. Example: for (700,300) the distances are about
        /// 761.6, 808.2, 596.9 and 655.3, so the position becomes (1216,0).
        /// </summary>
        public void TruncateOverlayPosition()
        {
            if (m_shareParam.m_overlayPosition == null)
            {
                return;
            }

            // candidate
            objectOverlayPosition cand1 = new objectOverlayPosition() { x = 0, y = 0 };
            objectOverlayPosition cand2 = new objectOverlayPosition() { x = 0, y = 704 };
            objectOverlayPosition cand3 = new objectOverlayPosition() { x = 1216, y = 0 };
            objectOverlayPosition cand4 = new objectOverlayPosition() { x = 1216, y = 704 };

            // initial value
            double distCurrent = double.MaxValue;
            // The first candidate always wins against double.MaxValue, so this starting value is
            // always replaced.
            objectOverlayPosition posCurrent = new objectOverlayPosition() { x = 0, y = 0 };

            // cand1
            double distTmp = getCoordinateDistance(cand1, m_shareParam.m_overlayPosition);
            // A strict less-than keeps the earlier candidate when two are the same distance away.
            // For (608,352), which is equally far from all four, the result is (0,0).
            if (distTmp < distCurrent)
            {
                distCurrent = distTmp;
                posCurrent = cand1;
            }
            // cand2
            distTmp = getCoordinateDistance(cand2, m_shareParam.m_overlayPosition);
            if (distTmp < distCurrent)
            {
                distCurrent = distTmp;
                posCurrent = cand2;
            }
            // cand3
            distTmp = getCoordinateDistance(cand3, m_shareParam.m_overlayPosition);
            if (distTmp < distCurrent)
            {
                distCurrent = distTmp;
                posCurrent = cand3;
            }
            // cand4
            distTmp = getCoordinateDistance(cand4, m_shareParam.m_overlayPosition);
            if (distTmp < distCurrent)
            {
                distCurrent = distTmp;
                posCurrent = cand4;
            }

            // Assigns the candidate object itself. The candidates are created fresh on each call,
            // so later changes through SetOverlayPosition(int,int) do not affect another call.
            m_shareParam.m_overlayPosition = posCurrent;
        }
        /// <summary>
        /// Euclidean distance between two points. Math.Pow works on doubles, so the integer
        /// differences are squared without int overflow.
        /// </summary>
        private double getCoordinateDistance(objectOverlayPosition c1, objectOverlayPosition c2)
        {
            return Math.Sqrt(Math.Pow(c1.x - c2.x, 2) + Math.Pow(c1.y - c2.y, 2));
        }
        /// <summary>
        /// Rebuilds the blocking features from the m_blockingService name list. Each recognised
        /// name goes into all four provider lists: video and screenshot, share and export. Names
        /// that isValidService rejects are dropped, and a name listed twice is added twice. A null
        /// list leaves the features empty.
        /// </summary>
        public void ConvertBlockingServicesToFeatures()
        {
            // The old features are replaced outright, not merged, so blocking entries set earlier
            // are lost.
            m_shareParam.m_blockingFeatures = new objectBlockingFeatures();
            if (m_shareParam.m_blockingService != null)
            {
                foreach (objectServiceName objServiceName in m_shareParam.m_blockingService)
                {
                    String service = objServiceName.m_serviceName;
                    if (isValidService(service))
                    {
                        m_shareParam.m_blockingFeatures.uploadVideo.shareProviders.providers.Add(service);
                        m_shareParam.m_blockingFeatures.uploadVideo.exportProviders.providers.Add(service);
                        m_shareParam.m_blockingFeatures.uploadScreenshot.shareProviders.providers.Add(service);
                        m_shareParam.m_blockingFeatures.uploadScreenshot.exportProviders.providers.Add(service);
                    }
                }
            }
        }
        /// <summary>
        /// Exact, case-sensitive match against seven service names held in the resources. Any other
        /// string, including null, gives false.
        /// </summary>
        private bool isValidService(String service)
        {
            return service == Properties.Resources.jsonServiceFacebook ||
                 service == Properties.Resources.jsonServiceTwitter ||
                 service == Properties.Resources.jsonServiceTwitch ||
                 service == Properties.Resources.jsonServiceDailyMotion ||
                 service == Properties.Resources.jsonServiceNicoVideo ||
                 service == Properties.Resources.jsonServiceYouTube ||
                 service == Properties.Resources.jsonServicePsn;
        }
        /// <summary>
        /// Writes the JSON by hand so that empty parts are left out. Both version keys are always
        /// written. The client id is written only when it is non-empty. The overlay is written only
        /// when it is set and IsValidPos passes. Each blocking section, and the blocking object
        /// itself, is written only when it holds at least one entry. Every string value goes through
        /// EscapeJsonString.
        /// </summary>
        private String CreateShareParamJsonData()
        {
            // The version key is always written first without a comma, so every optional key after
            // it can safely start with a comma.
            String shareParamData = "";
            shareParamData += "{";
            shareParamData += string.Format("\"{0}\":\"{1}\"", Properties.Resources.jsonStringPs4ShareParamVersion, EscapeJsonString(m_shareParam.m_ps4ShareParamVersion));
            shareParamData += string.Format(",\"{0}\":\"{1}\"", Properties.Resources.jsonStringGameVersion, EscapeJsonString(m_shareParam.m_gameVersion));
            if (!string.IsNullOrEmpty(m_shareParam.m_clientId))
            {
                shareParamData += string.Format(",\"{0}\":\"{1}\"", Properties.Resources.jsonStringClientId, EscapeJsonString(m_shareParam.m_clientId));
            }
            if (m_shareParam.m_overlayPosition != null && m_shareParam.m_overlayPosition.IsValidPos())
            {
                shareParamData += string.Format(",\"{0}\":", Properties.Resources.jsonObjectOverlayPosition);
                shareParamData += "{";
                shareParamData += string.Format("\"{0}\":{1}", Properties.Resources.jsonNumOverlayPositionX, m_shareParam.m_overlayPosition.x);
                shareParamData += string.Format(",\"{0}\":{1}", Properties.Resources.jsonNumOverlayPositionY, m_shareParam.m_overlayPosition.y);
                shareParamData += "}";
            }
            List<string> videoShareProviders = m_shareParam.m_blockingFeatures.uploadVideo.shareProviders.providers;
            List<string> videoExportProviders = m_shareParam.m_blockingFeatures.uploadVideo.exportProviders.providers;
            List<string> screenshotShareProviders = m_shareParam.m_blockingFeatures.uploadScreenshot.shareProviders.providers;
            List<string> screenshotExportProviders = m_shareParam.m_blockingFeatures.uploadScreenshot.exportProviders.providers;
            String usbShareMediaType = m_shareParam.m_blockingFeatures.usbCopy.shareMedia.mediaType;
            String usbExportMediaType = m_shareParam.m_blockingFeatures.usbCopy.exportMedia.mediaType;
            // These flags decide both whether each section is written and where commas go between
            // sibling sections inside the blocking object.
            bool isVideoBlock = videoShareProviders.Count != 0 || videoExportProviders.Count != 0;
            bool isScreenshotBlock = screenshotShareProviders.Count != 0 || screenshotExportProviders.Count != 0;
            // USB blocking holds one media-type string per side instead of a list, so a null or
            // empty string means that side is unset.
            bool isUsbBlock = !string.IsNullOrEmpty(usbShareMediaType) || !string.IsNullOrEmpty(usbExportMediaType);
            bool isBlockingFeature = (isVideoBlock || isScreenshotBlock || isUsbBlock);
            if (isBlockingFeature)
            {
                // The doubled braces in the format string produce a single literal "{" that opens
                // the blocking object. The matching "}" comes at the end of this if block.
                shareParamData += string.Format(",\"{0}\":{{", Properties.Resources.jsonObjectBlockingFeature);
                if (isVideoBlock)
                {
                    // video share/export
                    shareParamData += string.Format("\"{0}\":{{", Properties.Resources.jsonObjectUploadVideo);
                    bool isVideoShareWritten = false;
                    if (videoShareProviders.Count != 0)
                    {
                        isVideoShareWritten = true;
                        shareParamData += string.Format("\"{0}\":{{", Properties.Resources.jsonObjectBlockingFeatureShare);
                        shareParamData += string.Format("\"{0}\":[", Properties.Resources.jsonObjectBlockingFeatureProviders);
                        for (int i = 0; i < videoShareProviders.Count; i++)
                        {
                            // A comma goes before every element except the first. For ["A","B"]
                            // the output is "A","B" with no trailing comma.
                            if (i != 0)
                            {
                                shareParamData += ",";
                            }
                            shareParamData += string.Format("\"{0}\"", EscapeJsonString(videoShareProviders[i]));
                        }
                        shareParamData += "]}";
                    }
                    if (videoExportProviders.Count != 0)
                    {
                        // The export entry needs a leading comma only when the share entry was
                        // written just before it in the same object.
                        if (isVideoShareWritten)
                        {
                            shareParamData += ",";
                        }
                        shareParamData += string.Format("\"{0}\":{{", Properties.Resources.jsonObjectBlockingFeatureExport);
                        shareParamData += string.Format("\"{0}\":[", Properties.Resources.jsonObjectBlockingFeatureProviders);
                        for (int i = 0; i < videoExportProviders.Count; i++)
                        {
                            if (i != 0)
                            {
                                shareParamData += ",";
                            }
                            shareParamData += string.Format("\"{0}\"", EscapeJsonString(videoExportProviders[i]));
                        }
                        shareParamData += "]}";
                    }
                    shareParamData += "}";
                }
                if (isScreenshotBlock)
                {
                    // screenshot share/export
                    if (isVideoBlock)
                    {
                        shareParamData += ",";
                    }
                    shareParamData += string.Format("\"{0}\":{{", Properties.Resources.jsonObjectUploadScreenshot);
                    bool isScreenshotShareWritten = false;
                    if (screenshotShareProviders.Count != 0)
                    {
                        isScreenshotShareWritten = true;
                        shareParamData += string.Format("\"{0}\":{{", Properties.Resources.jsonObjectBlockingFeatureShare);
                        shareParamData += string.Format("\"{0}\":[", Properties.Resources.jsonObjectBlockingFeatureProviders);
                        for (int i = 0; i < screenshotShareProviders.Count; i++)
                        {
                            if (i != 0)
                            {
                                shareParamData += ",";
                            }
                            shareParamData += string.Format("\"{0}\"", EscapeJsonString(screenshotShareProviders[i]));
                        }
                        shareParamData += "]}";
                    }
                    if (screenshotExportProviders.Count != 0)
                    {
                        if (isScreenshotShareWritten)
                        {
                            shareParamData += ",";
                        }
                        shareParamData += string.Format("\"{0}\":{{", Properties.Resources.jsonObjectBlockingFeatureExport);
                        shareParamData += string.Format("\"{0}\":[", Properties.Resources.jsonObjectBlockingFeatureProviders);
                        for (int i = 0; i < screenshotExportProviders.Count; i++)
                        {
                            if (i != 0)
                            {
                                shareParamData += ",";
                            }
                            shareParamData += string.Format("\"{0}\"", EscapeJsonString(screenshotExportProviders[i]));
                        }
                        shareParamData += "]}";
                    }
                    shareParamData += "}";
                }
                if (isUsbBlock)
                {
                    // usb share/export
                    if (isVideoBlock || isScreenshotBlock)
                    {
                        shareParamData += ",";
                    }
                    shareParamData += string.Format("\"{0}\":{{", Properties.Resources.jsonObjectUsbCopy);
                    bool isUsbShareWritten = false;
                    if (!string.IsNullOrEmpty(usbShareMediaType))
                    {
                        isUsbShareWritten = true;
                        shareParamData += string.Format("\"{0}\":{{", Properties.Resources.jsonObjectBlockingFeatureShare);
                        shareParamData += string.Format("\"{0}\":\"{1}\"", Properties.Resources.jsonObjectBlockingFeatureMediaType, EscapeJsonString(usbShareMediaType));
                        shareParamData += "}";
                    }
                    if (!string.IsNullOrEmpty(usbExportMediaType))
                    {
                        if (isUsbShareWritten)
                        {
                            shareParamData += ",";
                        }
                        shareParamData += string.Format("\"{0}\":{{", Properties.Resources.jsonObjectBlockingFeatureExport);
                        shareParamData += string.Format("\"{0}\":\"{1}\"", Properties.Resources.jsonObjectBlockingFeatureMediaType, EscapeJsonString(usbExportMediaType));
                        shareParamData += "}";
                    }
                    shareParamData += "}";
                }
                // Closes the blocking object opened above. The final "}" below closes the root
                // object in every case.
                shareParamData += "}";
            }

            shareParamData += "}";
            return shareParamData;
        }
        /// <summary>
        /// Escapes backslashes and double quotes, so that a value holding them, such as a game
        /// version "01.00\"" that passes CheckVersionFormat, still gives a file that opens again.
        /// A null value, such as a null entry in a loaded provider list, stays null, so that
        /// string.Format writes it as an empty string.
        /// </summary>
        private static String EscapeJsonString(String value)
        {
            return value?.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }
        /// <summary>
        /// Checks the format first, so versionData is built only from a well-formed string. It then
        /// compares the resource version with the working version. The two non-equal results of
        /// VersionCompare map to the OLD and UNKNOWN errors, and any other result is SUCCESS.
        /// </summary>
        public ShareFileEditorError CheckShareParamVersion()
        {
            if (!versionData.CheckVersionFormat(m_shareParam.m_ps4ShareParamVersion))
            {
                return ShareFileEditorError.SHARE_PARAM_VERSION_FORMAT;
            }
            versionData verData = new versionData(Properties.Resources.initValueShareFileFormatVersion);
            ShareFileEditorError compareResult = verData.VersionCompare(new versionData(m_shareParam.m_ps4ShareParamVersion));
            if (compareResult == ShareFileEditorError.VERSION_DOWN)
            {
                return ShareFileEditorError.SHARE_PARAM_OLD_VERSION;
            }
            if (compareResult == ShareFileEditorError.VERSION_UPPER)
            {
                return ShareFileEditorError.SHARE_PARAM_UNKNOWN_VERSION;
            }
            return ShareFileEditorError.SUCCESS;
        }
        /// <summary>
        /// A null overlay passes, which matches the writer leaving a null overlay out of the file.
        /// A set overlay must pass IsValidPos.
        /// </summary>
        public ShareFileEditorError CheckOverlayPosition()
        {
            if (m_shareParam.m_overlayPosition != null && !m_shareParam.m_overlayPosition.IsValidPos())
            {
                return ShareFileEditorError.OVERLAY_POS_NOT_ALLOWED;
            }
            return ShareFileEditorError.SUCCESS;
        }
        /// <summary>
        /// Checks only the format of the given string. It does not look at the stored game version.
        /// </summary>
        public ShareFileEditorError CheckFileVersion(String version)
        {
            if (!versionData.CheckVersionFormat(version))
            {
                return ShareFileEditorError.FILE_VERSION_FORMAT;
            }
            return ShareFileEditorError.SUCCESS;
        }
        /// <summary>
        /// Checks run in this order: empty, then a leading or trailing space, then ASCII range. So
        /// " é" reports the space error, while "ab é" reports CLIENT_ID_INVALID because 'é' is 233.
        /// </summary>
        public ShareFileEditorError CheckClientId(String clientId)
        {
            // An empty id gives a separate code, not SUCCESS. The writer leaves an empty id out of
            // the file.
            if (string.IsNullOrEmpty(clientId))
            {
                // Not set (Allow)
                return ShareFileEditorError.CLIENT_ID_NOT_SET;
            }
            // Only the space character counts here. Tabs and other whitespace at the ends fall
            // through to the ASCII check.
            if (clientId[0] == ' ' || clientId[clientId.Length - 1] == ' ')
            { // it has front or back space
                return ShareFileEditorError.CLIENT_ID_INVALID_HAS_FRONT_BACK_SPACE;
            }
            foreach (char c in clientId)
            {
                int i = c;
                if (i > 127 || i < 0) // pos:0~127, neg:Invalid
                {
                    return ShareFileEditorError.CLIENT_ID_INVALID;
                }
            }
            return ShareFileEditorError.SUCCESS;
        }
        /// <summary>
        /// Always sets the version to the format version from the resources, whatever was loaded.
        /// </summary>
        public ShareFileEditorError SetShareParamVersion()
        {
            m_shareParam.m_ps4ShareParamVersion = Properties.Resources.initValueShareFileFormatVersion;
            return ShareFileEditorError.SUCCESS;
        }
        public ShareFileEditorError GetShareParamVersion(out string version)
        {
            version = m_shareParam.m_ps4ShareParamVersion;
            return ShareFileEditorError.SUCCESS;
        }
        public ShareFileEditorError SetFileVersion(String version)
        {
            m_shareParam.m_gameVersion = version;
            return ShareFileEditorError.SUCCESS;
        }
        public ShareFileEditorError GetFileVersion(out string version)
        {
            version = m_shareParam.m_gameVersion;
            return ShareFileEditorError.SUCCESS;
        }
        /// <summary>
        /// Changes the existing overlay object in place, so m_overlayPosition must already be
        /// non-null. Otherwise this throws NullReferenceException.
        /// </summary>
        public void SetOverlayPosition(int x, int y)
        {
            m_shareParam.m_overlayPosition.x = x;
            m_shareParam.m_overlayPosition.y = y;
        }
        /// <summary>
        /// Replaces the reference. Passing null removes the overlay, so it is left out on save and
        /// passes CheckOverlayPosition.
        /// </summary>
        public void SetOverlayPosition(objectOverlayPosition overlayPos)
        {
            m_shareParam.m_overlayPosition = overlayPos;
        }
        /// <summary>
        /// Returns the coordinates as text for display. A null overlay gives two empty strings.
        /// Each coordinate equal to 10000 gives an empty string for that coordinate only, so
        /// (10000,5) gives "" and "5".
        /// </summary>
        public ShareFileEditorError GetOverlayPosition(out string x, out string y)
        {
            if(m_shareParam.m_overlayPosition == null)
            {
                x = "";
                y = "";
            }
            else
            {
                if(m_shareParam.m_overlayPosition.x == 10000)
                {
                    x = "";
                }
                else
                {
                    x = m_shareParam.m_overlayPosition.x.ToString();
                }
                if(m_shareParam.m_overlayPosition.y == 10000)
                {
                    y = "";
                }
                else
                {
                    y = m_shareParam.m_overlayPosition.y.ToString();
                }
            }
            return ShareFileEditorError.SUCCESS;
        }
        /// <summary>
        /// Appends with no duplicate check. Adding the same name twice stores it twice, and the
        /// writer outputs both.
        /// </summary>
        public ShareFileEditorError SetVideoBlockingService(String serviceName, ActionType actionType)
        {
            if (actionType == ActionType.Share)
            {
                m_shareParam.m_blockingFeatures.uploadVideo.shareProviders.providers.Add(serviceName);
            }
            else if (actionType == ActionType.Export)
            {
                m_shareParam.m_blockingFeatures.uploadVideo.exportProviders.providers.Add(serviceName);
            }
            else
            {
                return ShareFileEditorError.INTERNAL;
            }
            return ShareFileEditorError.SUCCESS;
        }
        public ShareFileEditorError SetScreenshotBlockingService(String serviceName, ActionType actionType)
        {
            if (actionType == ActionType.Share)
            {
                m_shareParam.m_blockingFeatures.uploadScreenshot.shareProviders.providers.Add(serviceName);
            }
            else if (actionType == ActionType.Export)
            {
                m_shareParam.m_blockingFeatures.uploadScreenshot.exportProviders.providers.Add(serviceName);
            }
            else
            {
                return ShareFileEditorError.INTERNAL;
            }
            return ShareFileEditorError.SUCCESS;
        }
        /// <summary>
        /// Stores a single media-type string per side and overwrites any earlier value. Setting
        /// null or an empty string makes that side count as unset when saving.
        /// </summary>
        public ShareFileEditorError SetUsbCopyBlockingContent(String contentType, ActionType actionType)
        {
            if (actionType == ActionType.Share)
            {
                m_shareParam.m_blockingFeatures.usbCopy.shareMedia.mediaType = contentType;
            }
            else if (actionType == ActionType.Export)
            {
                m_shareParam.m_blockingFeatures.usbCopy.exportMedia.mediaType = contentType;
            }
            else
            {
                return ShareFileEditorError.INTERNAL;
            }
            return ShareFileEditorError.SUCCESS;
        }
        /// <summary>
        /// List Contains uses ordinary string equality, so the match is case-sensitive. block stays
        /// false when INTERNAL is returned.
        /// </summary>
        public ShareFileEditorError GetVideoBlockingState(String serviceName, ActionType actionType, out bool block)
        {
            block = false;
            if (actionType == ActionType.Share)
            {
                block = m_shareParam.m_blockingFeatures.uploadVideo.shareProviders.providers.Contains(serviceName);
            }
            else if (actionType == ActionType.Export)
            {
                block = m_shareParam.m_blockingFeatures.uploadVideo.exportProviders.providers.Contains(serviceName);
            }
            else
            {
                return ShareFileEditorError.INTERNAL;
            }
            return ShareFileEditorError.SUCCESS;
        }
        public ShareFileEditorError GetScreenshotBlockingState(String serviceName, ActionType actionType, out bool block)
        {
            block = false;
            if (actionType == ActionType.Share)
            {
                block = m_shareParam.m_blockingFeatures.uploadScreenshot.shareProviders.providers.Contains(serviceName);
            }
            else if (actionType == ActionType.Export)
            {
                block = m_shareParam.m_blockingFeatures.uploadScreenshot.exportProviders.providers.Contains(serviceName);
            }
            else
            {
                return ShareFileEditorError.INTERNAL;
            }
            return ShareFileEditorError.SUCCESS;
        }
        /// <summary>
        /// mediaType is null when INTERNAL is returned. Otherwise it is the stored value, which may
        /// itself be null or empty.
        /// </summary>
        public ShareFileEditorError GetUsbCopyBlockingMediaState(ActionType actionType, out String mediaType)
        {
            mediaType = null;
            if (actionType == ActionType.Share)
            {
                mediaType = m_shareParam.m_blockingFeatures.usbCopy.shareMedia.mediaType;
            }
            else if (actionType == ActionType.Export)
            {
                mediaType = m_shareParam.m_blockingFeatures.usbCopy.exportMedia.mediaType;
            }
            else
            {
                return ShareFileEditorError.INTERNAL;
            }
            return ShareFileEditorError.SUCCESS;
        }
        /// <summary>
        /// Clears only the blocking features of the working copy. The baseline keeps them until the
        /// next save or BaseDataUpdate.
        /// </summary>
        public void ClearBlockingFeatures()
        {
            m_shareParam.m_blockingFeatures.Clear();
        }
        /// <summary>
        /// Stores the id without checking it. Callers run CheckClientId on their own.
        /// </summary>
        public ShareFileEditorError SetClientId(string clientId)
        {
            m_shareParam.m_clientId = clientId;
            return ShareFileEditorError.SUCCESS;
        }
        public ShareFileEditorError GetClientId(out string clientId)
        {
            clientId = m_shareParam.m_clientId;
            return ShareFileEditorError.SUCCESS;
        }
    }
}
