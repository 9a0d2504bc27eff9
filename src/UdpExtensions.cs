/*
 * Reads the data a remote UdpSession advertises in its UserData string: "##"-separated fields
 * holding the assembly version, the bundle version and a premium flag. Any missing or unparseable
 * field falls back to an empty default rather than throwing, and the bundle version is compared
 * with the local one to decide compatibility.
 */
using System;
using UdpKit;

public static class UdpExtensions
{
   /// <summary>
   /// Returns the sign of remote.CompareTo(local): positive when the remote bundle is newer,
   /// negative when it is older, and zero when they match.
   /// </summary>
   public static int CalculateVersionRelationToLocal (this UdpSession session)
   {
      Version localVersion = tkd.Version.BundleVersion;
      Version remoteVersion = session.GetBundleVersion ();
      return remoteVersion.CompareTo (localVersion);
   }

   public static Version GetAssemblyVersion (this UdpSession session)
   {
      return session.GetVersions () [0];
   }

   public static Version GetBundleVersion (this UdpSession session)
   {
      return session.GetVersions () [1];
   }

   public static bool GetHasPremium (this UdpSession session)
   {
      try
      {
         string[] parts = session.UserData.Split (new string[] { "##" }, StringSplitOptions.None);
         // The third field counts as premium only if it reads "true" in any letter case. A short
         // or null UserData lands in the catch and yields false.
         return parts [2].ToLower () == "true";
      }
      catch
      {
      }
      return false;
   }

   /// <summary>
   /// Field 0 is parsed as the assembly version and field 1 as the bundle version. On any failure,
   /// both become new Version(), which is 0.0.
   /// </summary>
   public static Version[] GetVersions (this UdpSession session)
   {
      try
      {
         string[] parts = session.UserData.Split (new string[] { "##" }, StringSplitOptions.None);
         Version assemblyVersion = new Version (parts [0]);
         Version bundleVersion = new Version (parts [1]);
         return new Version[] { assemblyVersion, bundleVersion };
      }
      catch
      {
      }
      return new Version[] { new Version (), new Version () };
   }

   public static bool MatchesLocalVersion (this UdpSession session)
   {
      // Only the bundle version is compared, so sessions differing only in assembly version still
      // match.
      return session.CalculateVersionRelationToLocal () == 0;
   }
}
