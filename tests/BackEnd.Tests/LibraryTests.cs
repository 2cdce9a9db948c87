/*
 * Tests the WindowsFormsApp library code directly against the services the test setup provides:
 * the gallery web API for user demo and task 9001, face collections through the Rekognition stub,
 * three SOAP clients configured by App.config, and the daily log files. Photos writes random-byte
 * files into one fresh temporary folder per run, so a seed reproduces the same photo and two seeds
 * give different ones. Each RegularTests test gets a new collection name, because xUnit creates a
 * new class instance per test, so faces indexed by one test are not seen by another.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using WindowsFormsApp.API;
using WindowsFormsApp.Business;
using Xunit;

namespace BackEnd.Tests
{
    // Photos for the tests: random bytes, so that two seeds give two unlike faces.
    static class Photos
    {
        /// <summary>
        /// A GUID in the folder name keeps the files of earlier or parallel runs apart; the static
        /// initializer creates the folder on first use of Photos.
        /// </summary>
        public static readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "photos-" + Guid.NewGuid())).FullName;

        /// <summary>
        /// Same seed, same bytes: seed 3 gives photo.jpg and imagefile identical contents, and size
        /// 0 gives an empty file, for which DoSearhFace returns null.
        /// </summary>
        public static string Make(string name, int seed, int size = 4000)
        {
            var bytes = new byte[size];
            new Random(seed).NextBytes(bytes);
            string path = Path.Combine(Folder, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }
    }

    // The gallery web API of the user "demo" (task 9001) in stubs/data.json.
    public class GalleryApiTests
    {
        [Fact]
        public async Task CredentialsGiveTheTaskAndRoles()
        {
            // Returns the task id and the roles as text holding quoted role names; a wrong token
            // yields (null, null).
            var (taskID, roles) = await GetTaskID.GetTaskId("demo", "demo-token");
            Assert.Equal("9001", taskID);
            Assert.Contains("\"Uploader\"", roles);
            Assert.Equal((null, null), await GetTaskID.GetTaskId("demo", "wrong-token"));
        }

        [Fact]
        public async Task QuotaIsReadAndItsUsedAmountSet()
        {
            // The used amount is set to 42 before it is read back beside the limit of 500; an
            // unknown task reads as (0, 0) and cannot be updated.
            Assert.True(await GetQuantityGallery.UpdateUsedGallery("9001", 42));
            Assert.Equal((500, 42), await GetQuantityGallery.GetQuantity("9001"));
            Assert.Equal((0, 0), await GetQuantityGallery.GetQuantity("404"));
            Assert.False(await GetQuantityGallery.UpdateUsedGallery("404", 1));
        }

        [Fact]
        public async Task ImagesAreRecordedUploadedAndAllDeleted()
        {
            string photo = Photos.Make("gallery.jpg", 1);
            // Records a thumbnail path and an image path, uploads the file, then removes every
            // image record of demo, which also clears what this test added.
            Assert.True(await UploadImages.UpdateImageToDatabase("9001", "thumbs/gallery.jpg", "images/gallery.jpg"));
            Assert.True(await UploadImages.UpdateImageFileToServer("9001", photo));
            Assert.True(await UploadImages.DeleteAllImagesFromDatabase("demo", "demo-token"));
        }

        [Fact]
        public async Task RejectedRecordsMissingFilesAndWrongTokensGiveFalse()
        {
            // Each call fails in one way (an unknown task, a file that was never written, a wrong
            // token), and each gives false rather than throwing.
            Assert.False(await UploadImages.UpdateImageToDatabase("404", "thumbs/a.jpg", "images/a.jpg"));
            Assert.False(await UploadImages.UpdateImageFileToServer("9001", Path.Combine(Photos.Folder, "missing.jpg")));
            Assert.False(await UploadImages.DeleteAllImagesFromDatabase("demo", "wrong-token"));
        }
    }

    // Face collections through the Rekognition stand-in; each test has a collection of its own.
    public class RegularTests
    {
        /// <summary>
        /// GetGUID yields a new value on each read, as the last helper test checks, so each
        /// instance names its own collection.
        /// </summary>
        readonly string collection = "test-" + Regular.GetGUID;

        [Fact]
        public void FacesAreIndexedThenFoundByFaceAndByImage()
        {
            Assert.False(Regular.CheckCollectionExists(collection));
            // Creating gives "200" the first time and an empty string once the collection exists.
            Assert.Equal("200", Regular.CreateRekoCollectionID(collection));
            Assert.True(Regular.CheckCollectionExists(collection));
            Assert.Equal("", Regular.CreateRekoCollectionID(collection));

            string first = Photos.Make("first.jpg", 1), second = Photos.Make("second.jpg", 2);
            Assert.NotEqual("", Regular.UpLoadFaceIndex(first, collection));
            Assert.NotEqual("", Regular.UpLoadFaceIndex(second, collection));

            // Threshold 80 on a 0 to 100 similarity scale; searching by the face of first.jpg
            // finds only first.jpg, at 100.
            var byFace = Regular.DoSearhFace(first, 80, collection);
            Assert.Equal(new[] { "first.jpg" }, byFace.Select(m => m.ExternalImageId));
            Assert.Equal(100f, byFace[0].Similarity);
            // The search by face indexed the photo once more, so its image now matches twice.
            var byImage = Regular.DoSearhFaceByImage(first, 80, collection);
            Assert.Equal(new[] { "first.jpg", "first.jpg" }, byImage.Select(m => m.ExternalImageId));
            Assert.Equal(new[] { "second.jpg" }, Regular.DoSearhFaceByImage(second, 80, collection).Select(m => m.ExternalImageId));

            // A file name with a space and Vietnamese letters is indexed under one the service takes.
            string wedding = Photos.Make("ảnh cưới.jpg", 7);
            Assert.NotEqual("", Regular.UpLoadFaceIndex(wedding, collection));
            // Each character the service does not take becomes an underscore: ả, the space, ư and
            // ớ are replaced, so "ảnh cưới.jpg" is stored as "_nh_c__i.jpg".
            Assert.Equal(new[] { "_nh_c__i.jpg" }, Regular.DoSearhFaceByImage(wedding, 80, collection).Select(m => m.ExternalImageId));
        }

        [Fact]
        public void SearchLeavesOutImagefileAndFailsWithoutAFace()
        {
            Regular.CreateRekoCollectionID(collection);
            string photo = Photos.Make("photo.jpg", 3);
            Regular.UpLoadFaceIndex(photo, collection);
            // Same seed as photo.jpg, so the bytes are identical; the searches below still list
            // only photo.jpg, so matches stored under the id imagefile are left out.
            Regular.UpLoadFaceIndex(Photos.Make("imagefile", 3), collection);

            Assert.Equal(new[] { "photo.jpg" }, Regular.DoSearhFace(photo, 80, collection).Select(m => m.ExternalImageId));
            Assert.Equal(new[] { "photo.jpg", "photo.jpg" }, Regular.DoSearhFaceByImage(photo, 80, collection).Select(m => m.ExternalImageId));
            // An empty file has no face and an unknown collection fails; both give null rather
            // than an empty list.
            Assert.Null(Regular.DoSearhFace(Photos.Make("blank.jpg", 4, 0), 80, collection));
            Assert.Null(Regular.DoSearhFace(photo, 80, "no-such-collection"));
        }

        [Fact]
        public void BothDeletesEmptyTheCollection()
        {
            Regular.CreateRekoCollectionID(collection);
            string photo = Photos.Make("delete.jpg", 5);
            Regular.UpLoadFaceIndex(photo, collection);
            Regular.UpLoadFaceIndex(Photos.Make("other.jpg", 6), collection);
            // Threshold 0 accepts any match, so an empty result shows the collection holds no
            // faces.
            Regular.DeleteDeleteAllImageFromArray(collection);
            Assert.Empty(Regular.DoSearhFaceByImage(photo, 0, collection));

            // More faces than one page of the listing, or one DeleteFaces call, holds.
            for (int i = 0; i < 4100; i++)
                Regular.UpLoadFaceIndex(photo, collection);
            // "OK" when faces were deleted; a second run on the now empty collection reports "No
            // faces deleted".
            Assert.Equal("OK", Regular.DeleteAllImageFromCollection(collection));
            Assert.Empty(Regular.DoSearhFaceByImage(photo, 0, collection));
            Assert.Equal("No faces deleted", Regular.DeleteAllImageFromCollection(collection));
        }

        [Fact]
        public void HelpersParseDatesAndReadSettings()
        {
            // Dates are day/month/year. A missing part, an impossible day, letters or null all
            // fall back to the current time, checked to within a minute either way because Now
            // moves between calls.
            Assert.Equal(new DateTime(2026, 12, 25), Regular.ParseDate("25/12/2026"));
            foreach (string bad in new[] { "25/12", "31/02/2026", "aa/bb/cccc", null })
                Assert.True((DateTime.Now - Regular.ParseDate(bad)).Duration() < TimeSpan.FromMinutes(1), bad);
            // Keys are read from the running test's config; an absent key gives null.
            Assert.Equal("https://localhost:8443/", Regular.GetAppConfig("GalleryApiBaseUrl"));
            Assert.Null(Regular.GetAppConfig("NoSuchKey"));
            Assert.NotEqual(Regular.GetGUID, Regular.GetGUID);
        }
    }

    // The SOAP services of the stand-in server, through the clients that App.config configures.
    public class SoapClientTests
    {
        [Fact]
        public void FaceMatchingGreetsAndUploadsToAKnownGallery()
        {
            // The parameterless constructor takes its endpoint from the configuration; the server
            // knows task 9001 but not 404.
            var client = new WindowsFormsApp.ServiceReference1.FaceMatchingSoapClient();
            Assert.Equal("Hello World", client.HelloWorld());
            Assert.True(client.UploadFileToGallery("9001", "soap.jpg", new byte[] { 1, 2, 3 }));
            Assert.False(client.UploadFileToGallery("404", "soap.jpg", new byte[] { 1, 2, 3 }));
        }

        [Fact]
        public void ImageHelperGreetsAndUploads()
        {
            var client = new WindowsFormsApp.APIUpload.ImageHelperSoapClient();
            Assert.Equal("Hello World", client.HelloWorld());
            Assert.True(client.UploadImage("soap.jpg", "images", new byte[] { 1, 2, 3 }));
        }

        [Fact]
        public void GalleryRenderImageHelperGreetsAndUploads()
        {
            // A separate generated client in another namespace, uploading into thumbs rather than
            // images.
            var client = new SOLRAZO.GalleryRender.API.ImageHelperSoapClient();
            Assert.Equal("Hello World", client.HelloWorld());
            Assert.True(client.UploadImage("soap.jpg", "thumbs", new byte[] { 1, 2, 3 }));
        }
    }

    public class LogTests
    {
        [Fact]
        public void ErrorsAndInfoAreWrittenBesideTheProgram()
        {
            // A fresh GUID in each message makes sure a match comes from this run and not from
            // earlier lines in the same day's file.
            string id = Guid.NewGuid().ToString();
            WindowsFormsApp.LOG.Log.Error("error " + id);
            WindowsFormsApp.LOG.Log.Info("info " + id);
            // Logs go to a LOG folder under the program's start path, with one file per kind and
            // day, the day written as dd-MM-yyyy.
            string folder = Path.Combine(System.Windows.Forms.Application.StartupPath, "LOG");
            string day = DateTime.Now.ToString("dd-MM-yyyy");
            Assert.Contains("error " + id, File.ReadAllText(Path.Combine(folder, "ERROR_" + day + ".TXT")));
            Assert.Contains("info " + id, File.ReadAllText(Path.Combine(folder, "INFO_" + day + ".TXT")));
        }
    }
}
