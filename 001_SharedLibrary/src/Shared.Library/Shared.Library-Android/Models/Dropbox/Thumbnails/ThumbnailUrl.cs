using System;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.Models.Dropbox.Thumbnails
{
    public class ThumbnailUrl
    {
        public const string URI_DELIMITER = "://";

        public const string SCHEME_UNKNOWN = "unknown";
        public const string SCHEME_FILE = "file";
        public const string SCHEME_DROPBOX = "dropthumb";


        public ThumbnailUrlType Type { get; set; }
        public string Path { get; set; }

        public ThumbnailUrl()
        {
        }

        public ThumbnailUrl(string sUrl)
        {
            Parse(sUrl);
        }
        public ThumbnailUrl(ThumbnailUrlType eType, string sPath)
        {
            Type = eType;
            Path = sPath;
        }


        protected void Parse(string sUrl)
        {
            ThumbnailUrlType eType = ThumbnailUrlType.Unknown;

            // Null, empty or malformed input leaves Type as Unknown and Path as "".
            string sPath = "";

            if (sUrl != null && sUrl.Length > 0)
            {
                string[] sTokens = sUrl.Split(new string[] { URI_DELIMITER }, StringSplitOptions.None);
                if (sTokens != null && sTokens.Length == 2)
                {
                    eType = ParseType(sTokens[0]);
                    sPath = sTokens[1];
                }
            }

            Type = eType;
            Path = sPath;

            Logger.Trace("[ThumbnailUrl:ParseType] Type=" + Type.ToString());
            Logger.Trace("[ThumbnailUrl:ParseType] Path=" + Path);
        }

        protected ThumbnailUrlType ParseType(string sType)
        {
            ThumbnailUrlType eType = ThumbnailUrlType.Unknown;

            if (sType != null)
            {
                // The match is a lowercase prefix test, so "DropThumbX" is also read as Dropbox.
                // The Dropbox scheme is checked before File.
                if (sType.ToLower().StartsWith(ThumbnailUrl.SCHEME_DROPBOX))
                {
                    eType = ThumbnailUrlType.Dropbox;
                }
                else if (sType.ToLower().StartsWith(ThumbnailUrl.SCHEME_FILE))
                {
                    eType = ThumbnailUrlType.File; 
                }
            }

            Logger.Trace("[ThumbnailUrl:ParseType] eType=" + eType.ToString());

            return eType;
        }
        protected string GetScheme(ThumbnailUrlType eType)
        {
            // Any type other than File or Dropbox prints as "unknown".
            string sScheme = SCHEME_UNKNOWN;

            switch (eType)
            {
                case ThumbnailUrlType.File:
                    sScheme = SCHEME_FILE;
                    break;

                case ThumbnailUrlType.Dropbox:
                    sScheme = SCHEME_DROPBOX;
                    break;
                default:
                    break;
            }

            Logger.Trace("[ThumbnailUrl:GetScheme] sScheme=" + sScheme);

            return sScheme;
        }
        public override string ToString()
        {
            return String.Format("{0}{1}{2}", GetScheme(Type), URI_DELIMITER, Path);
        }
    }
}
