/*
 * Tests for cloud file naming and for storing photos through DropNetLoader. One builds a
 * CloudFileName from its fields, parses the resulting path back and compares every field and the
 * path itself; the other points DROPBOX_ROOT at a temporary directory, uploads bytes and reads
 * them back through the thumbnail list, a single thumbnail, the scheme URLs and a share URL.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using QuameFen.Shared.CloudStorage.Common.FileSystem;
using QuameFen.Shared.CloudStorage.Dropbox.StorageProvider;
using Xunit;

namespace QuameFen.Tests
{
    [Collection("App")]
    public class CloudStorageTests
    {
        /// <summary>
        /// The milliseconds are set so the round trip also shows that the path keeps them.
        /// </summary>
        static readonly DateTime Taken = new DateTime(2021, 5, 29, 10, 11, 12, 345);

        [Fact]
        public void CloudFileNameIsBuiltAndParsedBackToTheSameFields()
        {
            CloudFileName oName = new CloudFileName(CloudFileName.CloudFileNameTypeEnum.PhotoViolation, "12", "777", "", "55", Taken, "3", "", "901", "");

            CloudFileName oParsed = new CloudFileName(oName.getRemoteAbsolutePath());

            Assert.True(oParsed.isValid());
            Assert.Equal(CloudFileName.CloudFileNameTypeEnum.PhotoViolation, oParsed.FileType);
            Assert.Equal(Taken, oParsed.CreateDate);
            // The tuple puts the parsed values in the order the constructor took them: company,
            // job, session, violation and sequence.
            Assert.Equal(("12", "55", "777", "901", "3"), (oParsed.getCompanyId(), oParsed.getJobId(), oParsed.getSessionId(), oParsed.getViolationId(), oParsed.Sequence));
            Assert.Equal(oName.getRemoteAbsolutePath(), oParsed.getRemoteAbsolutePath());
        }

        [Fact]
        public async Task FileIsPutThroughDropNetLoaderAndListedBackWithThumbnailAndShareUrl()
        {
            // Each run gets a fresh root, so the listings below can contain only the file this
            // test uploads.
            Environment.SetEnvironmentVariable("DROPBOX_ROOT", Directory.CreateTempSubdirectory("dropbox").FullName);
            DropNetInitializer oInitializer = new DropNetInitializer
            {
                UserToken = "token", FileType = CloudFileName.CloudFileNameTypeEnum.Photo, Scheme = "dropthumb://",
                CompanyID = "12", SessionID = "777", JobID = "55", Date = Taken, Sequence = "1"
            };
            DropNetLoader oLoader = new DropNetLoader(oInitializer);
            byte[] oImage = { 0xFF, 0xD8, 1, 2, 3 };

            Assert.True(await oLoader.UploadImageToDropbox(oImage));

            string sPath = oLoader.GenerateFileName().getRemoteAbsolutePath();
            // The scheme URL is the scheme followed by the remote path without its leading slash.
            Assert.Equal(new[] { "dropthumb://" + sPath.Substring(1) }, await oLoader.GetThumbnailSchemaURLs());
            Assert.Equal(oImage, Assert.Single(await oLoader.GetThumbnailList()));
            Assert.Equal(oImage, await oLoader.GetThumbnail(oLoader.GenerateFileName(), DropboxThumbnailSize.Large));
            string sUrl = Assert.Single(await oLoader.GetThumbnailShareURLs(true));
            Assert.EndsWith("?dl=1", sUrl);
            // With "?dl=1" removed the share URL is a file URI, and the file it names must hold
            // exactly the uploaded bytes.
            Assert.Equal(oImage, File.ReadAllBytes(new Uri(sUrl.Replace("?dl=1", "")).LocalPath));
        }
    }
}
