/*
 * Wraps Amazon Rekognition calls for one fixed region: creating and probing face collections,
 * indexing a photo's faces, searching a collection either by an indexed face or by raw image
 * bytes, and deleting faces. Every method builds its own client from the two credential
 * properties and disposes of it when done, so no connection is shared between calls. The two
 * delete methods share the static faces list and counter: each clears them, then GetAWSFaces
 * fills them page by page before the IDs are deleted, so these methods must not run at the same
 * time. Most errors are logged and turned into empty, false or null results instead of being
 * thrown.
 */
using Amazon.Rekognition;
using Amazon.Rekognition.Model;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace WindowsFormsApp.Business
{
    public class Regular
    {

        /// <summary>
        /// Accumulator that GetAWSFaces fills across all pages of a listing. Both delete methods
        /// clear it first, so faces left from an earlier run or another collection are not deleted
        /// again.
        /// </summary>
        private static List<DeletedFaces> faces = new List<DeletedFaces>();
        /// <summary>
        /// Running total of faces that GetAWSFaces added. It is reset together with the faces list,
        /// and DeleteAllImageFromCollection logs it as its delete count.
        /// </summary>
        private static int awsFaceCount = 0;
        /// <summary>
        /// Gives a new random GUID string on each read, so two reads give different values.
        /// </summary>
        public static string GetGUID
        {
            get
            {
                return Guid.NewGuid().ToString();
            }
        }
        /// <summary>
        /// Probes the collection with DescribeCollection, and any successful response means it
        /// exists. The ResourceNotFoundException error code gives false without logging. Other
        /// Rekognition errors are logged and also give false, so false does not prove the
        /// collection is absent. Exceptions of other types are not caught here and reach the
        /// caller.
        /// </summary>
        public static bool CheckCollectionExists(string collectionId)
        {
            // Khởi tạo đối tượng Rekognition
            try
            {
                using var rekognitionClient = new AmazonRekognitionClient(GetAmazoneAccessKey, GetAmazoneSecrectKey, Amazon.RegionEndpoint.APSoutheast1);

                var describeCollectionRequest = new DescribeCollectionRequest
                {
                    CollectionId = collectionId
                };

                rekognitionClient.DescribeCollection(describeCollectionRequest);

                return true;

            }
            catch (AmazonRekognitionException ex)
            {
                if (ex.ErrorCode == "ResourceNotFoundException")
                {
                    return false;
                }
                else
                {
                    LOG.Log.Error(ex.ToString());
                    return false;
                }
            }
        }
        /// <summary>
        /// Creates a collection with the given name and returns the response's status code as text,
        /// for example "200". Any exception, including the one Rekognition raises for a collection
        /// that already exists, is logged and gives an empty string.
        /// </summary>
        public static string CreateRekoCollectionID(string name)
        {
            try
            {


                using var rekognitionClient = new AmazonRekognitionClient(GetAmazoneAccessKey, GetAmazoneSecrectKey, Amazon.RegionEndpoint.APSoutheast1);

                var createCollectionRequest = new CreateCollectionRequest
                {
                    CollectionId = name
                };

                var createCollectionResponse = rekognitionClient.CreateCollection(createCollectionRequest);

                return createCollectionResponse.StatusCode.ToString();
            }
            catch (Exception ex)
            {
                LOG.Log.Error(ex.ToString());
            }
            return string.Empty;
        }
        /// <summary>
        /// Credential passed, together with the secret key below, to every Rekognition client built
        /// in this class.
        /// </summary>
        public static string GetAmazoneAccessKey
        {
            get
            {
                string key = "YOUR_AWS_ACCESS_KEY";
                if (string.IsNullOrEmpty(key))
                    return "YOUR_FALLBACK_AWS_ACCESS_KEY";
                return key;
            }
        }
        public static string GetAmazoneSecrectKey
        {
            get
            {
                string key = "YOUR_AWS_SECRET_KEY";
                if (string.IsNullOrEmpty(key))
                    return "YOUR_FALLBACK_AWS_SECRET_KEY";
                return key;
            }
        }
        /// <summary>
        /// Searches by face ID. It first indexes sourceFile into the same collection through
        /// UpLoadFaceIndex, so the source face stays stored there. It then asks for up to 100
        /// matches at or above threshold, which is a percentage. Any exception is logged and yields
        /// null. A completed search yields a list, which may be empty.
        /// </summary>
        public static List<SearchFaceResult> DoSearhFace(string sourceFile, float threshold, string AWSCollectionID)
        {
            try
            {
                using var rekognitionClient = new AmazonRekognitionClient(GetAmazoneAccessKey, GetAmazoneSecrectKey, Amazon.RegionEndpoint.APSoutheast1);
                var faceId = UpLoadFaceIndex(sourceFile, AWSCollectionID);

                var searchFacesRequest = new SearchFacesRequest()
                {
                    CollectionId = AWSCollectionID,
                    FaceId = faceId,
                    MaxFaces = 100,
                    FaceMatchThreshold = threshold
                };


                var searchFacesResponse = rekognitionClient.SearchFaces(searchFacesRequest);
                var listFaces = new List<SearchFaceResult>();
                String matchFacesId = String.Empty;
                foreach (var match in searchFacesResponse.FaceMatches)
                {
                    matchFacesId = match.Face.ExternalImageId.ToString();
                    // Matches whose external image ID is the literal "imagefile" are left out.
                    // Every other match keeps its similarity, external image ID and face ID.
                    if (matchFacesId != "imagefile")
                    {
                        listFaces.Add(new SearchFaceResult() { Similarity = match.Similarity, ExternalImageId = matchFacesId, FaceID = match.Face.FaceId });
                    }
                }
                return listFaces;
            }
            catch (Exception ex)
            {
                LOG.Log.Error(ex.ToString());
            }
            return null;

        }
        /// <summary>
        /// Searches with the image bytes directly and adds nothing to the collection. Rekognition
        /// uses the largest face it detects in the image and returns up to 30 matches at or above
        /// threshold. Results and errors take the same shape as in DoSearhFace.
        /// </summary>
        public static List<SearchFaceResult> DoSearhFaceByImage(string sourceFile, float threshold, string AWSCollectionID)
        {
            try
            {
                using var rekognitionClient = new AmazonRekognitionClient(GetAmazoneAccessKey, GetAmazoneSecrectKey, Amazon.RegionEndpoint.APSoutheast1);
                Amazon.Rekognition.Model.Image img = new Amazon.Rekognition.Model.Image();

                // Reads the whole file into a byte array that backs the request's image stream.
                // The file is closed before the network call.
                using (FileStream fs = new FileStream(sourceFile, FileMode.Open, FileAccess.Read))
                {
                    byte[] bytes = new byte[fs.Length];
                    fs.Read(bytes, 0, (int)fs.Length);
                    img.Bytes = new MemoryStream(bytes);
                }
                var searchFacesByImageRequest = new SearchFacesByImageRequest()
                {
                    CollectionId = AWSCollectionID,
                    FaceMatchThreshold = threshold,
                    Image = img,
                    MaxFaces = 30
                };
                var searchFacesByImageResponse = rekognitionClient.SearchFacesByImage(searchFacesByImageRequest);
                String matchFacesId = String.Empty;
                var listFaces = new List<SearchFaceResult>();
                foreach (var match in searchFacesByImageResponse.FaceMatches)
                {
                    matchFacesId = match.Face.ExternalImageId.ToString();

                    if (matchFacesId != "imagefile")
                    {
                        listFaces.Add(new SearchFaceResult() { Similarity = match.Similarity, ExternalImageId = matchFacesId, FaceID = match.Face.FaceId });
                    }
                }
                return listFaces;
            }
            catch (Exception ex)
            {
                LOG.Log.Error(ex.ToString());
            }
            return null;

        }
        /// <summary>
        /// Reads a slash-separated day/month/year string: part 2 is the year, part 1 the month and
        /// part 0 the day. Null, empty or fewer than three parts give the current local time.
        /// Non-numeric or out-of-range parts throw inside the try, are logged, and also give the
        /// current time. Parts beyond the third are ignored.
        /// </summary>
        public static DateTime ParseDate(string data)
        {
            DateTime dt = DateTime.Now;
            try
            {


                if (!string.IsNullOrEmpty(data))
                {
                    string[] strData = data.Split(new char[] { '/' });
                    if (strData.Length > 2)
                    {
                        dt = new DateTime(int.Parse(strData[2]), int.Parse(strData[1]), int.Parse(strData[0]));

                    }
                }
            }
            catch (Exception ex)
            {
                LOG.Log.Error(ex.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Returns the appSettings value for key, or null when the key is absent.
        /// </summary>
        public static string GetAppConfig(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }

        /// <summary>
        /// Deletes every face in the collection with one DeleteFaces call per face ID and prints
        /// progress to the console. It shares the static list with DeleteAllImageFromCollection, so
        /// it clears the list and the counter before listing. A failure part-way is logged and
        /// stops the loop, leaving the remaining faces in place.
        /// </summary>
        public static void DeleteDeleteAllImageFromArray(string AWSCollectionID)
        {
            try
            {
                Console.WriteLine("Begin reading data to delete...");
                faces.Clear();
                awsFaceCount = 0;
                GetAWSFaces(string.Empty, AWSCollectionID);
                Console.WriteLine("Prearing delete " + faces.Count + " faces");
                var lst = new List<string>();
                foreach (var obj in faces)
                {
                    // Entries without a face ID are skipped, so every request carries a real ID.
                    if (!string.IsNullOrEmpty(obj.FacesID))
                        lst.Add(obj.FacesID);
                }
                // Starts at 1 so each progress line shows a 1-based position. The final total
                // subtracts 1 back out: after 3 deletions the value is 4 and the line prints 3.
                var numberDeleted = 1;
                foreach (var obj in lst)
                {
                    Console.WriteLine("Delete faces " + obj);
                    using var rekognitionClient = new AmazonRekognitionClient(GetAmazoneAccessKey, GetAmazoneSecrectKey, Amazon.RegionEndpoint.APSoutheast1);
                    rekognitionClient.DeleteFaces(new DeleteFacesRequest() { CollectionId = AWSCollectionID, FaceIds = new List<string>() { obj } });
                    Console.WriteLine("--> Number faces deleted is:" + numberDeleted + "/" + lst.Count);
                    numberDeleted++;
                }
                Console.WriteLine("Deleted success " + (numberDeleted - 1) + " images");
            }
            catch (Exception ex)
            {
                LOG.Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Lists every face, then removes them all in DeleteFaces calls of up to 4096 IDs and returns
        /// the last call's HTTP status name, such as "OK". It returns "No faces deleted" both when the collection
        /// had no face IDs and when any step failed, so that text alone does not tell the two cases
        /// apart.
        /// </summary>
        public static string DeleteAllImageFromCollection(string AWSCollectionID)
        {
            try
            {
                System.Console.WriteLine("Begin reading data to delete...");
                faces.Clear();
                awsFaceCount = 0;
                GetAWSFaces(string.Empty, AWSCollectionID);
                var lst = new List<string>();
                foreach (var obj in faces)
                {
                    if (!string.IsNullOrEmpty(obj.FacesID))
                        lst.Add(obj.FacesID);
                }
                if (lst.Count > 0)
                {
                    using var rekognitionClient = new AmazonRekognitionClient(GetAmazoneAccessKey, GetAmazoneSecrectKey, Amazon.RegionEndpoint.APSoutheast1);
                    DeleteFacesResponse deleteFacesResponse = null;
                    // A DeleteFaces call takes at most 4096 face IDs.
                    for (int i = 0; i < lst.Count; i += 4096)
                        deleteFacesResponse = rekognitionClient.DeleteFaces(new DeleteFacesRequest() { CollectionId = AWSCollectionID, FaceIds = lst.GetRange(i, Math.Min(4096, lst.Count - i)) });
                    // The logged count is how many faces were listed, not the length of the
                    // service's deleted-faces list.
                    System.Console.WriteLine("Image delete " + awsFaceCount);
                    LOG.Log.Info("Image delete " + awsFaceCount);
                    return deleteFacesResponse.HttpStatusCode.ToString();
                }


            }
            catch (Exception ex)
            {
                LOG.Log.Error(ex.ToString());
            }

            return "No faces deleted";

        }
        /// <summary>
        /// Appends one page of up to 4096 faces to the static list and counter, then calls itself
        /// with the returned NextToken until no token comes back. Pages are therefore fetched in
        /// order, and each page adds one level of recursion. An empty nextToken requests the first
        /// page. Exceptions are not caught here, so they reach the calling delete method.
        /// </summary>
        private static void GetAWSFaces(string nextToken, string AWSCollectionID)
        {
            using var rekognitionClient = new AmazonRekognitionClient(GetAmazoneAccessKey, GetAmazoneSecrectKey, Amazon.RegionEndpoint.APSoutheast1);
            ListFacesRequest listFacesRequest = new ListFacesRequest();
            listFacesRequest.CollectionId = AWSCollectionID;
            listFacesRequest.MaxResults = 4096;
            if (!String.IsNullOrEmpty(nextToken))
                listFacesRequest.NextToken = nextToken;
            var faceResult = rekognitionClient.ListFaces(listFacesRequest);
            var listFaces = faceResult.Faces;
            foreach (var face in listFaces)
            {
                DeletedFaces facesData = new DeletedFaces();
                facesData.ExtID = face.ExternalImageId;
                facesData.FacesID = face.FaceId;
                faces.Add(facesData);
                awsFaceCount++;
            }
            var nextTokenNew = faceResult.NextToken;
            if (!string.IsNullOrEmpty(nextTokenNew))
            {
                GetAWSFaces(nextTokenNew, AWSCollectionID);
            }

        }
        /// <summary>
        /// Indexes every face found in the file, up to 100, under the trimmed file name as
        /// ExternalImageId, each character that the service refuses (outside a-z, A-Z, 0-9, "_.-:")
        /// made "_". For example, a path ending in "a b.jpg " is stored as "a_b.jpg". It returns
        /// the ID of the first face record, which DoSearhFace then searches with. A missing file,
        /// an image with no detected face, or any exception gives an empty string.
        /// </summary>
        public static string UpLoadFaceIndex(string fullPath, string AWSCollectionID)
        {
            try
            {
                using AmazonRekognitionClient rekognitionClient = new AmazonRekognitionClient(GetAmazoneAccessKey, GetAmazoneSecrectKey, Amazon.RegionEndpoint.APSoutheast1);
                if (File.Exists(fullPath))
                {
                    MemoryStream memoryStream = new MemoryStream();
                    using (FileStream fs = File.OpenRead(fullPath))
                    {
                        // Sizes the stream to the file length and reads straight into its internal
                        // buffer. The stream's length then matches the file, and its position
                        // stays 0 for the request.
                        memoryStream.SetLength(fs.Length);
                        fs.Read(memoryStream.GetBuffer(), 0, (int)fs.Length);
                    }

                    IndexFacesResponse indexFacesResponse = rekognitionClient.IndexFaces(new IndexFacesRequest()
                    {
                        CollectionId = AWSCollectionID,
                        DetectionAttributes = new List<string>() { "ALL" },
                        ExternalImageId = System.Text.RegularExpressions.Regex.Replace(Path.GetFileName(fullPath.Trim()), @"[^a-zA-Z0-9_.\-:]", "_"),
                        MaxFaces = 100,
                        Image = new Amazon.Rekognition.Model.Image() { Bytes = memoryStream }
                    });
                    memoryStream.Dispose();
                    if (indexFacesResponse.FaceRecords.Count > 0)
                        return indexFacesResponse.FaceRecords[0].Face.FaceId;
                }
            }
            catch (Exception ex)
            {
                LOG.Log.Error(ex.ToString());
            }
            return string.Empty;

        }
    }
}
