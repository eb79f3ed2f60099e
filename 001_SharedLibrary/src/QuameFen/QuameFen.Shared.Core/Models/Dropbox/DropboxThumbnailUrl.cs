using System;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;


namespace QuameFen.Shared.Core.Models.Dropbox
{

  /// <summary>
  /// Used to hold a "Dropbox Thumnail Scheme URI" which can only be used
  ///  to retrieve the image from within a given job or violation.
  /// </summary>
  public class DropboxThumbnailURL
  {
    /// <summary>
    /// This Scheme is used to indicate "Thumbnail within a Job".
    /// </summary>
    public const string SCHEME_THUMBNAIL = "dropthumb://";

    public DropboxThumbnailURL()
    {
      
    }


    /// <summary>
    /// Determines if the given string is a Dropbox Thumbnail Scheme URI.
    /// </summary>
    public static bool IsDropboxThumbnailURL(string sURL)
    {
      bool
        bMatch = false;

      if (sURL != null &&
          sURL.StartsWith(SCHEME_THUMBNAIL))
      {
        bMatch = true;
      }


      Logger.Trace("[DropboxThumbnailURL:IsDropboxThumbnailURL] " +
                   "bMatch=" + bMatch);


      return bMatch;
    }


    /// <summary>
    /// Returns the Dropbox path of the given Dropbox Thumbnail Scheme URI.
    /// Returns empty string if input was not a Dropbox Thumbnail URI.
    /// </summary>
    public static string GetPath(string sURL)
    {
      string
        sPath = "";

      if (IsDropboxThumbnailURL(sURL))
      {
        sPath = StringUtilities.ForceString(sURL.Substring(SCHEME_THUMBNAIL.Length));
      }


      Logger.Trace("[DropboxThumbnailURL:GetPath] " +
                   "sPath=" + sPath);


      return sPath;
    }


  } // End of Class

} // End of Namespace
