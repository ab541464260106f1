/*
 * Defines the value objects for a share-parameter JSON file: a root object with version strings,
 * an overlay position, a list of blocked service names, a client id and a tree of blocking
 * settings for video, screenshot and USB copy. DataContract names set the JSON keys, while the C#
 * property names can differ. Each nested type has a copy constructor that builds fresh child
 * objects, and a null source yields defaults. Equals overrides compare by content down the tree.
 * The root object is filled by InitObject or CopyData, and is compared with Equals.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Share_File_Editor {

    #region sharing service provider list objects

    /// <summary>
    /// Holds provider name strings under the JSON key "providers"; the share and export settings of
    /// both upload blocks reuse it.
    /// </summary>
    [DataContract()]
    public class objectProviders {
        [DataMember(Name = "providers")]
        public List<string> providers { get; set; }

        public objectProviders() {
            providers = new List<string>();
        }

        /// <summary>
        /// Copies into a new list, so later edits to either object's list do not reach the other; a
        /// null source gives an empty list.
        /// </summary>
        public objectProviders( objectProviders p ) {
            providers = ( p != null )?
                new List<string>( p.providers ) :
                new List<string>();
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals( object obj ) {
            if ( ( obj == null ) || ( this.GetType() != obj.GetType() ) ) {
                return false;
            }
            objectProviders source = (objectProviders)obj;
            // The count check plus set comparison ignores order and only partly checks duplicates:
            // ["a","a","b"] and ["a","b","b"] both have three entries and the same set, so they
            // compare equal.
            if ( source.providers.Count != this.providers.Count ) {
                return false;
            }
            return new HashSet< string >( source.providers ).SetEquals( this.providers );
        }

    }

    #endregion // sharing service provider list objects
    #region sharing type objects

    /// <summary>
    /// Wraps one media-type string; the parameterless constructor leaves it null.
    /// </summary>
    [DataContract()]
    public class objectMediaType {
        [DataMember( Name = "media_type" )]
        public string mediaType { get; set; }

        public objectMediaType() {
        }

        public objectMediaType( objectMediaType m ) {
            mediaType = ( m != null )?
                m.mediaType :
                null;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals( object obj ) {
            if ( ( obj == null ) || ( this.GetType() != obj.GetType() ) ) {
                return false;
            }
            objectMediaType source = (objectMediaType)obj;
            // String != compares content ordinally, and two null values count as equal, so two
            // freshly built objects compare equal.
            if ( source.mediaType != this.mediaType ) {
                return false;
            }
            return true;
        }
    }

    #endregion // sharing type objects
    #region video upload blocking setting parameter objects

    /// <summary>
    /// Pairs a share provider list with an export provider list for video uploads; the constructor
    /// makes both empty, not null.
    /// </summary>
    [DataContract()]
    public class objectUploadVideo {
        [DataMember( Name = "share" )]
        public objectProviders shareProviders { get; set; }
        [DataMember( Name = "export" )]
        public objectProviders exportProviders { get; set; }

        public objectUploadVideo() {
            shareProviders = new objectProviders();
            exportProviders = new objectProviders();
        }

        /// <summary>
        /// Deep-copies both lists through the objectProviders copy constructor, so no list instance
        /// is shared with uv.
        /// </summary>
        public objectUploadVideo( objectUploadVideo uv ) {
            shareProviders = ( uv != null )?
                new objectProviders( uv.shareProviders ) :
                new objectProviders();
            exportProviders = ( uv != null )?
                new objectProviders( uv.exportProviders ) :
                new objectProviders();
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals( object obj ) {
            if ( ( obj == null ) || ( this.GetType() != obj.GetType() ) ) {
                return false;
            }
            objectUploadVideo source = (objectUploadVideo)obj;
            // Equality needs both lists to match under objectProviders.Equals, which ignores
            // order.
            if ( this.shareProviders.Equals( source.shareProviders ) == false ) {
                return false;
            }
            if ( this.exportProviders.Equals( source.exportProviders ) == false ) {
                return false;
            }
            return true;
        }

    }

    #endregion // video upload blocking setting parameter objects
    #region screenshot upload blocking setting parameter objects

    /// <summary>
    /// Has the same share/export shape and copy/equality rules as objectUploadVideo, but for
    /// screenshot uploads.
    /// </summary>
    [DataContract()]
    public class objectUploadScreenshot {
        [DataMember( Name = "share" )]
        public objectProviders shareProviders { get; set; }
        [DataMember( Name = "export" )]
        public objectProviders exportProviders { get; set; }

        public objectUploadScreenshot() {
            shareProviders = new objectProviders();
            exportProviders = new objectProviders();
        }

        public objectUploadScreenshot( objectUploadScreenshot us ) {
            shareProviders = ( us != null )?
                new objectProviders( us.shareProviders ) :
                new objectProviders();
            exportProviders = ( us != null )?
                new objectProviders( us.exportProviders ) :
                new objectProviders();
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals( object obj ) {
            if ( ( obj == null ) || ( this.GetType() != obj.GetType() ) ) {
                return false;
            }
            objectUploadScreenshot source = (objectUploadScreenshot)obj;
            if ( this.shareProviders.Equals( source.shareProviders ) == false ) {
                return false;
            }
            if ( this.exportProviders.Equals( source.exportProviders ) == false ) {
                return false;
            }
            return true;
        }

    }

    #endregion // screenshot upload blocking setting parameter objects
    #region USB copy blocking setting parameter objects

    /// <summary>
    /// Pairs share and export media-type settings for USB copy; both start as objects whose
    /// mediaType is null.
    /// </summary>
    [DataContract()]
    public class objectUsbCopy {
        [DataMember( Name = "share" )]
        public objectMediaType shareMedia { get; set; }
        [DataMember( Name = "export" )]
        public objectMediaType exportMedia { get; set; }

        public objectUsbCopy() {
            shareMedia = new objectMediaType();
            exportMedia = new objectMediaType();
        }

        /// <summary>
        /// Builds new objectMediaType instances, so changing a copied mediaType does not affect uc.
        /// </summary>
        public objectUsbCopy( objectUsbCopy uc ) {
            shareMedia = ( uc != null )?
                new objectMediaType( uc.shareMedia ) :
                new objectMediaType();
            exportMedia = ( uc != null )?
                new objectMediaType( uc.exportMedia ) :
                new objectMediaType();
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals( object obj ) {
            if ( ( obj == null ) || ( this.GetType() != obj.GetType() ) ) {
                return false;
            }
            objectUsbCopy source = (objectUsbCopy)obj;
            if ( this.shareMedia.Equals( source.shareMedia ) == false ) {
                return false;
            }
            if ( this.exportMedia.Equals( source.exportMedia ) == false ) {
                return false;
            }
            return true;
        }

    }

    #endregion // USB copy blocking setting parameter objects

    #region usage-restricted function parameter objects

    /// <summary>
    /// Groups the three blocking settings under the "blocking_features" object. The parameterless
    /// constructor creates every child, so Clear and Equals can reach into them without null
    /// checks.
    /// </summary>
    [DataContract()]
    public class objectBlockingFeatures {
        /// <summary>
        /// 動画アップロードのブロック
        /// </summary>
        [DataMember( Name = "upload_video" )]
        public objectUploadVideo uploadVideo { get; set; }
        /// <summary>
        /// スクリーンショットアップロードのブロック
        /// </summary>
        [DataMember( Name = "upload_screenshot" )]
        public objectUploadScreenshot uploadScreenshot { get; set; }
        /// <summary>
        /// USBメディアへの書き出し設定
        /// </summary>
        [DataMember( Name = "usb_copy" )]
        public objectUsbCopy usbCopy { get; set; }

        public objectBlockingFeatures() {
            uploadVideo = new objectUploadVideo();
            uploadScreenshot = new objectUploadScreenshot();
            usbCopy = new objectUsbCopy();
        }

        /// <summary>
        /// Copies the whole tree down to the provider lists; CopyData uses this so the copy shares
        /// no mutable state with its source.
        /// </summary>
        public objectBlockingFeatures( objectBlockingFeatures bf ) {
            uploadVideo = ( bf != null ) ?
                new objectUploadVideo( bf.uploadVideo ) :
                new objectUploadVideo();
            uploadScreenshot = ( bf != null ) ?
                new objectUploadScreenshot( bf.uploadScreenshot ) :
                new objectUploadScreenshot();
            usbCopy = ( bf != null ) ?
                new objectUsbCopy( bf.usbCopy ) :
                new objectUsbCopy();
        }

        /// <summary>
        /// 機能利用制限
        /// </summary>
        public void Clear() {
            // Clears in place rather than making new children, so any code holding references to
            // these child objects sees the emptied values. Every child must be non-null, as the
            // constructors leave them.
            uploadVideo.shareProviders.providers.Clear();
            uploadVideo.exportProviders.providers.Clear();
            uploadScreenshot.shareProviders.providers.Clear();
            uploadScreenshot.exportProviders.providers.Clear();
            // The media objects are kept and only their value is reset to null, which matches a
            // freshly constructed objectMediaType under Equals.
            usbCopy.shareMedia.mediaType = null;
            usbCopy.exportMedia.mediaType = null;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals( object obj ) {
            if ( ( obj == null ) || ( this.GetType() != obj.GetType() ) ) {
                return false;
            }
            objectBlockingFeatures source = (objectBlockingFeatures)obj;
            // All three groups must match; each delegates to its own content comparison.
            if ( ( this.uploadVideo.Equals( source.uploadVideo ) ) &&
                 ( this.uploadScreenshot.Equals( source.uploadScreenshot ) ) &&
                 ( this.usbCopy.Equals( source.usbCopy ) ) ) {
                return true;
            }
            return false;
        }
    }

    #endregion // usage-restricted function parameter objects

    /// <summary>
    /// Root of the share-parameter document. Members marked IsRequired must be present when the
    /// JSON is read by a DataContract serializer, or it raises a SerializationException.
    /// </summary>
    [DataContract()]
    public class JsonShareParamObject0100 {

        #region Constructor
        /// <summary>
        /// Only the object members are created here; both version strings and the client id stay
        /// null until InitObject or CopyData sets them.
        /// </summary>
        public JsonShareParamObject0100() {
            m_overlayPosition = new objectOverlayPosition();
            m_blockingService = new List<objectServiceName>();
            m_blockingFeatures = new objectBlockingFeatures();
        }
        #endregion // Constructor

        #region Fields

        #region Property

        // version of PS4 Share parameter
        [DataMember( Name = "ps4_share_param_version", IsRequired = true )]
        // Share機能関連設定ファイル形式バージョン
        public string m_ps4ShareParamVersion { get; set; }

        // game version
        [DataMember( Name = "game_version", IsRequired = true )]
        // ゲーム側が参照するバージョン
        public string m_gameVersion { get; set; }

        // オーバーレイ表示位置指定
        [DataMember( Name = "overlay_position", IsRequired = false )]
        public objectOverlayPosition m_overlayPosition { get; set; }

        [DataMember( Name = "blocking_service", IsRequired = false )]
        //利用制限サービス
        public List<objectServiceName> m_blockingService { get; set; }

        [DataMember( Name = "client_id", IsRequired = false )]
        //ゲームコンテンツのClient id
        public string m_clientId { get; set; }

        // 動画、スクリーンショットアップロードのブロック
        [DataMember( Name = "blocking_features", IsRequired = false )]
        public objectBlockingFeatures m_blockingFeatures { get; set; }

        #endregion // Property

        #region Method

        /// <summary>
        /// オブジェクトの初期化
        /// </summary>
        public void InitObject() {
            // Takes default version strings from the application resources instead of clearing
            // them.
            m_ps4ShareParamVersion = Properties.Resources.initValueShareFileFormatVersion;
            m_gameVersion = Properties.Resources.initValueGameVersion;
            if ( m_overlayPosition == null ) {
                m_overlayPosition = new objectOverlayPosition();
            }
            // Marks the overlay as unset with (-1,-1), a value IsValidPos rejects, so a corner
            // must be chosen explicitly.
            m_overlayPosition.SetInvalidPos();
            // Clears m_blockingService and m_blockingFeatures in place; both must be non-null,
            // which the constructor ensures.
            m_blockingService.Clear();
            // Uses an empty string, not null, so an initialized object and a newly constructed one
            // differ under Equals on m_clientId.
            m_clientId = string.Empty;
            m_blockingFeatures.Clear();
        }

        /// <summary>
        /// 内容のコピー
        /// </summary>
        public void CopyData( JsonShareParamObject0100 obj ) {
            // Copies every field from obj, with a different depth per field: the overlay
            // coordinates go into this object's own instance, the service list gets the same
            // element objects, and blocking features get a full deep copy.
            m_ps4ShareParamVersion = obj.m_ps4ShareParamVersion;
            m_gameVersion = obj.m_gameVersion;
            // A null source overlay makes this one null too; otherwise only x and y are copied, so
            // the two objects never share one position instance.
            if ( obj.m_overlayPosition == null ) {
                m_overlayPosition = obj.m_overlayPosition;
            } else {
                if ( m_overlayPosition == null ) {
                    m_overlayPosition = new objectOverlayPosition();
                }
                m_overlayPosition.x = obj.m_overlayPosition.x;
                m_overlayPosition.y = obj.m_overlayPosition.y;
            }
            // A null source list is replaced in obj itself with an empty list, which changes the
            // argument as well as this object.
            if ( obj.m_blockingService == null ) {
                obj.m_blockingService = new List<objectServiceName>();
            }
            // Keeps this list instance but fills it with the same objectServiceName references as
            // obj, so the element objects are shared between the two.
            m_blockingService.Clear();
            for ( int i = 0; i < obj.m_blockingService.Count; i++ ) {
                m_blockingService.Add( obj.m_blockingService[i] );
            }
            // Null becomes an empty string, as in InitObject.
            m_clientId = ( obj.m_clientId == null ) ?
                string.Empty :
                obj.m_clientId;
            // Replaces the instance instead of copying into it, so references held elsewhere to
            // the old blocking-features object no longer track this one.
            m_blockingFeatures = new objectBlockingFeatures( obj.m_blockingFeatures );
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals( object obj ) {
            // Fields are checked in order: versions, overlay, client id, blocked services and
            // blocking features; the first mismatch returns false. String fields use ordinal
            // comparison, so null and "" differ.
            if ( ( obj == null ) || ( this.GetType() != obj.GetType() ) ) {
                return false;
            }
            JsonShareParamObject0100 source = (JsonShareParamObject0100)obj;
            if ( this.m_ps4ShareParamVersion != source.m_ps4ShareParamVersion ) {
                return false;
            }
            if ( this.m_gameVersion != source.m_gameVersion ) {
                return false;
            }
            // Two null overlays count as equal; if only one side is null, the result is false.
            if ( this.m_overlayPosition != null ) {
                if ( this.m_overlayPosition.Equals( source.m_overlayPosition ) == false ) {
                    return false;
                }
            } else if ( source.m_overlayPosition != null ) {
                return false;
            }
            if ( this.m_clientId != source.m_clientId ) {
                return false;
            }
            if ( CompareForBlockingService( source.m_blockingService ) == false ) {
                return false;
            }
            if ( this.m_blockingFeatures.Equals( source.m_blockingFeatures ) == false ) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compares as collections with order ignored: the counts must match and each entry of this
        /// list must appear in list under objectServiceName.Equals. With [A,A,B] against [A,B,B]
        /// both checks pass, so they compare equal. list must be non-null.
        /// </summary>
        private bool CompareForBlockingService( List<objectServiceName> list ) {
            if ( this.m_blockingService.Count != list.Count ) {
                return false;
            }
            for ( int i = 0; i < this.m_blockingService.Count; i++ ) {
                if ( list.Contains( this.m_blockingService[i] ) == false ) {
                    return false;
                }
            }
            return true;
        }
        #endregion // Method
        #endregion // Fields
    }

    #region Overlay display position specification

    /// <summary>
    /// Holds the system overlay's start coordinates; both default to 0.
    /// </summary>
    [DataContract()]
    public class objectOverlayPosition {
        /// <summary>
        /// Begin the x coordinate of the display area of system overlay on the 1920 × 1080 screen
        /// </summary>
        [DataMember( Name = "x" )]
        public int x { get; set; }

        /// <summary>
        /// Start y coordinate of the display area of system overlay on the 1920 × 1080 screen
        /// </summary>
        [DataMember( Name = "y" )]
        public int y { get; set; }

        public override bool Equals( object obj ) {
            if ( obj == null || GetType() != obj.GetType() ) {
                return false;
            }
            objectOverlayPosition source = (objectOverlayPosition)obj;
            return x == source.x && y == source.y;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// 指定座標値が有効であるかのチェック
        /// </summary>
        /// <returns>true:有効,false:無効</returns>
        public bool IsValidPos() {
            // Only the four pairs below are accepted; any other pair, including (-1,-1) from
            // SetInvalidPos, is rejected. The default (0,0) of a new object passes.
            if ( x == 0 && y == 0 ) {
                return true;
            }
            if ( x == 1216 && y == 0 ) {
                return true;
            }
            if ( x == 1216 && y == 704 ) {
                return true;
            }
            if ( x == 0 && y == 704 ) {
                return true;
            }
            return false;
        }

        public void SetInvalidPos() {
            // Both values are set to -1, which no accepted pair uses, so it works as the unset
            // marker.
            x = -1;
            y = -1;
        }
    }

    #endregion // Overlay display position specification

    #region Functions usage restriction parameter

    /// <summary>
    /// Holds one blocked service name under the JSON key "name". The only constructor takes the
    /// name, so none is created without one.
    /// </summary>
    [DataContract()]
    public class objectServiceName {
        [DataMember( Name = "name" )]
        public string m_serviceName { get; set; }

        public override bool Equals( object obj ) {
            if ( ( obj == null ) || ( this.GetType() != obj.GetType() ) ) {
                return false;
            }
            objectServiceName source = (objectServiceName)obj;
            // Equality is by ordinal name comparison, which lets List.Contains in
            // CompareForBlockingService match separate instances with the same name.
            return m_serviceName == source.m_serviceName;
        }
        public override int GetHashCode() {
            return base.GetHashCode();
        }
        public objectServiceName( string serviceName ) {
            m_serviceName = serviceName;
        }
    }

    #endregion // Functions usage restriction parameter
}
