// A caller of the WindowsFormsApp and GalleryRender libraries: from a gallery username, its token
// and a few photos, it fills the task's gallery and face collection, searches it, then empties both.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using WindowsFormsApp.API;
using WindowsFormsApp.Business;

namespace Example
{
    /// <summary>
    /// Console driver that runs the full gallery cycle once; it returns 0 on success and 1 for too
    /// few arguments or when no task ID comes back.
    /// </summary>
    internal class Program
    {
        /// <summary>
        /// Blocking with GetAwaiter().GetResult() lets an exception from Run surface as itself
        /// rather than wrapped in an AggregateException.
        /// </summary>
        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("Usage: Example.exe USERNAME TOKEN PHOTO [PHOTO ...]");
                return 1;
            }
            // Every argument after the second is taken as a photo path.
            return Run(args[0], args[1], args.Skip(2).ToArray()).GetAwaiter().GetResult();
        }

        static async Task<int> Run(string username, string token, string[] photos)
        {
            var (taskID, roles) = await GetTaskID.GetTaskId(username, token);
            Console.WriteLine("Task ID: " + taskID + ", roles: " + roles);
            if (taskID == null)
                return 1;
            var (limit, used) = await GetQuantityGallery.GetQuantity(taskID);
            Console.WriteLine("Gallery quota: " + used + " used of " + limit);

            // The collection name comes from the task ID, so task "42" uses "gallery-42"; it is
            // only created when the check says it is missing.
            string collection = "gallery-" + taskID;
            if (!Regular.CheckCollectionExists(collection))
                Console.WriteLine("Created collection " + collection + ": " + Regular.CreateRekoCollectionID(collection));

            // All three SOAP clients are built with their default endpoint configuration.
            var faceMatching = new WindowsFormsApp.ServiceReference1.FaceMatchingSoapClient();
            var imageHelper = new WindowsFormsApp.APIUpload.ImageHelperSoapClient();
            var galleryImageHelper = new SOLRAZO.GalleryRender.API.ImageHelperSoapClient();
            Console.WriteLine("Services say: " + faceMatching.HelloWorld() + " / " + imageHelper.HelloWorld() + " / " + galleryImageHelper.HelloWorld());
            // Each photo's bytes are read once and sent to all three SOAP uploads, under the names
            // "images" and "thumbs" with the same content; the face index and server upload get
            // the path instead.
            foreach (string photo in photos)
            {
                string name = Path.GetFileName(photo);
                byte[] bytes = File.ReadAllBytes(photo);
                // The concatenation is evaluated left to right, so the six operations run in the
                // order shown, and an exception in any of them ends the run.
                Console.WriteLine(name + ": face " + Regular.UpLoadFaceIndex(photo, collection)
                    + ", file " + await UploadImages.UpdateImageFileToServer(taskID, photo)
                    + ", record " + await UploadImages.UpdateImageToDatabase(taskID, "thumbs/" + name, "images/" + name)
                    + ", gallery " + faceMatching.UploadFileToGallery(taskID, name, bytes)
                    + ", image " + imageHelper.UploadImage(name, "images", bytes)
                    + ", thumb " + galleryImageHelper.UploadImage(name, "thumbs", bytes));
            }
            // The used count grows by the number of photos whether or not each upload succeeded,
            // so 3 used plus 2 photos gives 5.
            Console.WriteLine("Used quota set: " + await GetQuantityGallery.UpdateUsedGallery(taskID, used + photos.Length));

            // float.Parse uses the current culture, so the configured value must use that
            // culture's decimal separator.
            float threshold = float.Parse(Regular.GetAppConfig("FaceMatchThreshold"));
            Print("Search by face", Regular.DoSearhFace(photos[0], threshold, collection));
            Print("Search by image", Regular.DoSearhFaceByImage(photos[0], threshold, collection));

            // Faces are then indexed again so that the single-call delete below has something to
            // remove.
            Regular.DeleteDeleteAllImageFromArray(collection);
            foreach (string photo in photos)
                Regular.UpLoadFaceIndex(photo, collection);
            Console.WriteLine("Delete all faces in one call: " + Regular.DeleteAllImageFromCollection(collection));
            Console.WriteLine("Gallery images deleted: " + await UploadImages.DeleteAllImagesFromDatabase(username, token));
            return 0;
        }

        /// <summary>
        /// A null list prints as "failed" and is looped over as empty.
        /// </summary>
        static void Print(string title, List<SearchFaceResult> matches)
        {
            Console.WriteLine(title + ": " + (matches == null ? "failed" : matches.Count + " matches"));
            foreach (var match in matches ?? new List<SearchFaceResult>())
                Console.WriteLine("  " + match.ExternalImageId + " " + match.Similarity + "% face " + match.FaceID);
        }
    }
}
