/*
 * Stand-in for the request, response and model types of the AWSSDK.Rekognition package: only the
 * members that WindowsFormsApp.Business.Regular reads or sets. See AmazonRekognitionClient.cs.
 */
using System.Collections.Generic;
using System.IO;
using Amazon.Runtime;

namespace Amazon.Rekognition.Model
{
    /// <summary>
    /// Only the in-memory form exists here; the SDK's Image can also point at an S3 object instead
    /// of carrying bytes.
    /// </summary>
    public class Image
    {
        public MemoryStream Bytes { get; set; }
    }

    /// <summary>
    /// The SDK's Face also carries a bounding box, confidence and image id, which this stub leaves
    /// out.
    /// </summary>
    public class Face
    {
        public string FaceId { get; set; }
        public string ExternalImageId { get; set; }
    }

    public class FaceRecord
    {
        public Face Face { get; set; }
    }

    public class FaceMatch
    {
        public Face Face { get; set; }
        public float Similarity { get; set; }
    }

    public class CreateCollectionRequest
    {
        public string CollectionId { get; set; }
    }

    public class CreateCollectionResponse : AmazonWebServiceResponse
    {
        public int StatusCode { get; set; }
    }

    public class DescribeCollectionRequest
    {
        public string CollectionId { get; set; }
    }

    public class DescribeCollectionResponse : AmazonWebServiceResponse
    {
    }

    public class IndexFacesRequest
    {
        public string CollectionId { get; set; }
        public List<string> DetectionAttributes { get; set; } = new List<string>();
        public string ExternalImageId { get; set; }
        public int MaxFaces { get; set; }
        public Image Image { get; set; }
    }

    public class IndexFacesResponse : AmazonWebServiceResponse
    {
        public List<FaceRecord> FaceRecords { get; set; } = new List<FaceRecord>();
    }

    public class SearchFacesRequest
    {
        public string CollectionId { get; set; }
        public string FaceId { get; set; }
        public int MaxFaces { get; set; }
        public float FaceMatchThreshold { get; set; }
    }

    public class SearchFacesResponse : AmazonWebServiceResponse
    {
        public List<FaceMatch> FaceMatches { get; set; } = new List<FaceMatch>();
    }

    public class SearchFacesByImageRequest
    {
        public string CollectionId { get; set; }
        public float FaceMatchThreshold { get; set; }
        public Image Image { get; set; }
        public int MaxFaces { get; set; }
    }

    public class SearchFacesByImageResponse : AmazonWebServiceResponse
    {
        public List<FaceMatch> FaceMatches { get; set; } = new List<FaceMatch>();
    }

    public class ListFacesRequest
    {
        public string CollectionId { get; set; }
        public int MaxResults { get; set; }
        public string NextToken { get; set; }
    }

    public class ListFacesResponse : AmazonWebServiceResponse
    {
        public List<Face> Faces { get; set; } = new List<Face>();
        public string NextToken { get; set; }
    }

    public class DeleteFacesRequest
    {
        public string CollectionId { get; set; }
        public List<string> FaceIds { get; set; } = new List<string>();
    }

    public class DeleteFacesResponse : AmazonWebServiceResponse
    {
        public List<string> DeletedFaces { get; set; } = new List<string>();
    }
}
