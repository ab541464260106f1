/*
 * Parses a version string of the form two digits, dot, two digits into a major and minor number,
 * and orders two such versions. Results come back as ShareFileEditorError codes, not exceptions or
 * integers.
 */
using System.Text.RegularExpressions;

namespace Share_File_Editor {
    public class versionData {
        private short m_major;
        private short m_minor;

        public versionData() {
            m_major = 0;
            m_minor = 0;
        }
        public versionData( string strVersion ) {
            SetVersion( strVersion );
        }

        static public bool CheckVersionFormat( string strVersion ) {
            // The pattern is anchored only at the start, so trailing text is allowed: "01.00abc"
            // passes and "1.0" fails.
            return Regex.IsMatch( strVersion, @"^\d{2}\.\d{2}" );
        }

        /// <summary>
        /// On a mismatch the previous major and minor stay unchanged; the string constructor
        /// ignores this result, so a bad string leaves 0.0. For "02.15" the groups give major 2 and
        /// minor 15.
        /// </summary>
        public ShareFileEditorError SetVersion( string strVersion ) {
            Regex regVersion = new Regex( @"^(\d{2})\.(\d{2})", RegexOptions.None );
            Match mchVersion = regVersion.Match( strVersion );
            if ( mchVersion.Success == false ) {
                return ShareFileEditorError.VERSION_FORMAT;
            }
            m_major = short.Parse( mchVersion.Groups[1].Value );
            m_minor = short.Parse( mchVersion.Groups[2].Value );
            return ShareFileEditorError.SUCCESS;
        }

        /// <summary>
        /// The result describes the argument relative to this object: this 01.05 against 02.00
        /// gives VERSION_UPPER, and this 02.00 against 01.05 gives VERSION_DOWN. Major is compared
        /// first, and minor only breaks ties.
        /// </summary>
        public ShareFileEditorError VersionCompare( versionData compareVersion ) {
            if ( m_major < compareVersion.m_major ) {
                return ShareFileEditorError.VERSION_UPPER;
            }
            if ( m_major > compareVersion.m_major ) {
                return ShareFileEditorError.VERSION_DOWN;
            }
            if ( m_minor < compareVersion.m_minor ) {
                return ShareFileEditorError.VERSION_UPPER;
            }
            if ( m_minor > compareVersion.m_minor ) {
                return ShareFileEditorError.VERSION_DOWN;
            }
            return ShareFileEditorError.VERSION_SAME;
        }
    }
}
