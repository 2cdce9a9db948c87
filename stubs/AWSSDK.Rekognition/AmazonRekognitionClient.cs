/*
 * Stand-in for the AWSSDK.Rekognition package, which NuGet does not serve here. It keeps face
 * collections in memory, shared by every client in the process, and offers only the members that
 * WindowsFormsApp.Business.Regular calls. Each non-empty image holds one face, and the similarity
 * of two faces is worked out from their image bytes (identical images give 100). Like the service,
 * it refuses an external image ID outside [a-zA-Z0-9_.\-:] and a DeleteFaces call of over 4096 IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Amazon.Rekognition.Model;
using Amazon.Runtime;

namespace Amazon.Rekognition
{
    public class AmazonRekognitionException : AmazonServiceException
    {
        public AmazonRekognitionException(string errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }
    }

    public class AmazonRekognitionClient : IDisposable
    {
        private class StoredFace
        {
            public Face Face;
            public byte[] Bytes;
            public HashSet<int> Shingles;
        }

        private static readonly Dictionary<string, List<StoredFace>> Collections = new Dictionary<string, List<StoredFace>>();

        /// <summary>
        /// Credentials and region are ignored here, unlike the SDK client, which signs each request
        /// with them and sends it to that region's endpoint.
        /// </summary>
        public AmazonRekognitionClient(string awsAccessKeyId, string awsSecretAccessKey, RegionEndpoint region)
        {
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// The reply here carries no CollectionArn or FaceModelVersion, which the service fills in.
        /// </summary>
        public CreateCollectionResponse CreateCollection(CreateCollectionRequest request)
        {
            lock (Collections)
            {
                if (Collections.ContainsKey(request.CollectionId))
                    throw new AmazonRekognitionException("ResourceAlreadyExistsException", "The collection id: " + request.CollectionId + " already exists");
                Collections[request.CollectionId] = new List<StoredFace>();
                return new CreateCollectionResponse { StatusCode = 200, HttpStatusCode = HttpStatusCode.OK };
            }
        }

        /// <summary>
        /// This only checks that the collection exists; FaceCount, CollectionARN and
        /// CreationTimestamp stay unset, unlike the service's reply.
        /// </summary>
        public DescribeCollectionResponse DescribeCollection(DescribeCollectionRequest request)
        {
            lock (Collections)
            {
                Find(request.CollectionId);
                return new DescribeCollectionResponse { HttpStatusCode = HttpStatusCode.OK };
            }
        }

        /// <summary>
        /// Any non-empty image counts as exactly one face, with no bounding box or confidence,
        /// whereas the service detects faces and may index several or none.
        /// </summary>
        public IndexFacesResponse IndexFaces(IndexFacesRequest request)
        {
            if (request.ExternalImageId != null && !Regex.IsMatch(request.ExternalImageId, @"^[a-zA-Z0-9_.\-:]{1,255}\z"))
                throw new AmazonRekognitionException("ValidationException", "externalImageId must match [a-zA-Z0-9_.\\-:]+: " + request.ExternalImageId);
            byte[] bytes = request.Image.Bytes.ToArray();
            var response = new IndexFacesResponse { HttpStatusCode = HttpStatusCode.OK };
            lock (Collections)
            {
                List<StoredFace> faces = Find(request.CollectionId);
                if (bytes.Length > 0 && request.MaxFaces > 0)
                {
                    var face = new Face { FaceId = Guid.NewGuid().ToString(), ExternalImageId = request.ExternalImageId };
                    faces.Add(new StoredFace { Face = face, Bytes = bytes, Shingles = Shingles(bytes) });
                    response.FaceRecords.Add(new FaceRecord { Face = face });
                }
            }
            return response;
        }

        public SearchFacesResponse SearchFaces(SearchFacesRequest request)
        {
            lock (Collections)
            {
                List<StoredFace> faces = Find(request.CollectionId);
                StoredFace source = faces.FirstOrDefault(f => f.Face.FaceId == request.FaceId);
                if (source == null)
                    throw new AmazonRekognitionException("InvalidParameterException", "Invalid face ID: " + request.FaceId);
                return new SearchFacesResponse { FaceMatches = Match(faces.Where(f => f != source), source.Bytes, request.FaceMatchThreshold, request.MaxFaces), HttpStatusCode = HttpStatusCode.OK };
            }
        }

        public SearchFacesByImageResponse SearchFacesByImage(SearchFacesByImageRequest request)
        {
            byte[] bytes = request.Image.Bytes.ToArray();
            lock (Collections)
            {
                List<StoredFace> faces = Find(request.CollectionId);
                if (bytes.Length == 0)
                    throw new AmazonRekognitionException("InvalidParameterException", "There are no faces in the image.");
                return new SearchFacesByImageResponse { FaceMatches = Match(faces, bytes, request.FaceMatchThreshold, request.MaxFaces), HttpStatusCode = HttpStatusCode.OK };
            }
        }

        public ListFacesResponse ListFaces(ListFacesRequest request)
        {
            lock (Collections)
            {
                List<StoredFace> faces = Find(request.CollectionId);
                // NextToken here is a plain face index; the service's token is opaque.
                int start = string.IsNullOrEmpty(request.NextToken) ? 0 : int.Parse(request.NextToken);
                int end = Math.Min(faces.Count, start + request.MaxResults);
                return new ListFacesResponse
                {
                    Faces = faces.Skip(start).Take(end - start).Select(f => f.Face).ToList(),
                    NextToken = end < faces.Count ? end.ToString() : null,
                    HttpStatusCode = HttpStatusCode.OK
                };
            }
        }

        public DeleteFacesResponse DeleteFaces(DeleteFacesRequest request)
        {
            if (request.FaceIds.Count < 1 || request.FaceIds.Count > 4096)
                throw new AmazonRekognitionException("ValidationException", "faceIds must hold 1 to 4096 IDs, not " + request.FaceIds.Count);
            lock (Collections)
            {
                List<StoredFace> faces = Find(request.CollectionId);
                var deleted = faces.Where(f => request.FaceIds.Contains(f.Face.FaceId)).Select(f => f.Face.FaceId).ToList();
                faces.RemoveAll(f => deleted.Contains(f.Face.FaceId));
                return new DeleteFacesResponse { DeletedFaces = deleted, HttpStatusCode = HttpStatusCode.OK };
            }
        }

        private static List<StoredFace> Find(string collectionId)
        {
            List<StoredFace> faces;
            if (collectionId == null || !Collections.TryGetValue(collectionId, out faces))
                throw new AmazonRekognitionException("ResourceNotFoundException", "The collection id: " + collectionId + " does not exist");
            return faces;
        }

        private static List<FaceMatch> Match(IEnumerable<StoredFace> faces, byte[] bytes, float threshold, int maxFaces)
        {
            HashSet<int> shingles = Shingles(bytes);
            return faces.Select(f => new FaceMatch { Face = f.Face, Similarity = Similarity(f, bytes, shingles) })
                .Where(m => m.Similarity >= threshold)
                .OrderByDescending(m => m.Similarity)
                .Take(maxFaces)
                .ToList();
        }

        // Identical bytes give 100; otherwise the share of sampled 4-byte runs that both images hold.
        private static float Similarity(StoredFace face, byte[] bytes, HashSet<int> shingles)
        {
            if (face.Bytes.SequenceEqual(bytes))
                return 100f;
            int union = face.Shingles.Union(shingles).Count();
            return union == 0 ? 0f : 100f * face.Shingles.Intersect(shingles).Count() / union;
        }

        private static HashSet<int> Shingles(byte[] bytes)
        {
            var set = new HashSet<int>();
            for (int i = 0; i + 4 <= bytes.Length; i++)
            {
                int run = BitConverter.ToInt32(bytes, i);
                if ((run & 7) == 0)
                    set.Add(run);
            }
            return set;
        }
    }
}
