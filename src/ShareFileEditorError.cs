/*
 * Lists the result codes shared by validation, file handling and versionData. Values are grouped
 * by hex range: 0x1xxx for share-parameter checks, 0x2xxx for file open/save and the discard
 * confirmation, 0x3000 for data update, 0x4xxx for client id checks and 0xFxxx for internal and
 * version results. SUCCESS is zero.
 */
namespace Share_File_Editor{
    public enum ShareFileEditorError {
            SUCCESS = 0x0000,

            // シェア共通設定パラメーター
            SHARE_PARAM_VERSION_FORMAT = 0x1020,
            SHARE_PARAM_OLD_VERSION = 0x1021,
            SHARE_PARAM_UNKNOWN_VERSION = 0x1022,

            // ファイル形式バージョン

            FILE_VERSION_FORMAT = 0x1040,

            // オーバーレイ表示位置指定

            OVERLAY_POS_X_FORMAT = 0x1060,
            OVERLAY_POS_Y_FORMAT = 0x1061,
            OVERLAY_POS_X_OUT_OF_RANGE = 0x1062,
            OVERLAY_POS_Y_OUT_OF_RANGE = 0x1063,
            OVERLAY_POS_X_ALIGN = 0x1064,
            OVERLAY_POS_Y_ALIGN = 0x1065,
            OVERLAY_POS_NOT_ALLOWED = 0x1066,

            // 機能利用制限

            BLOCKING_SERVICE_FORMAT = 0x1080,
            BLOCKING_SERVICE_UNKNOWN_SERVICE = 0x1081,
            BLOCKING_SERVICE_VIDEO_BLOCK_NOT_SET = 0x1082,

            // ファイルオープン
            OPEN_FILE=0X2000,
			JSON_FORMAT=0X2001,
            SAVE_FILE = 0X2100,

            WARNING_DISCARD_CONFIRM=0X2800,
            DATA_UPDATE=0x3000, 
            
            INTERNAL=0XF000,
			VERSION_FORMAT=0XF001,
			/// <summary>
			/// The four VERSION_ codes are what versionData.SetVersion and VersionCompare return,
			/// not only errors; VERSION_SAME means equality.
			/// </summary>
			VERSION_DOWN=0XF002,
            VERSION_SAME = 0XF003,
			VERSION_UPPER=0XF004,
			MEMORY_SHORTAGE=0Xf100,
			
			// ゲームコンテンツのClient ID
			CLIENT_ID_NOT_SET = 0x4000,
			CLIENT_ID_INVALID = 0x4001,
            CLIENT_ID_INVALID_HAS_FRONT_BACK_SPACE = 0x4002,
    }
}
