/*
 * Holds one face match as built by the search methods: the similarity score, the external image ID
 * the face was indexed under, and the matched face ID.
 */
namespace WindowsFormsApp.Business
{
  public class SearchFaceResult
  {
    private float _similarity = 0;
    public float Similarity
    {
      get { return _similarity; }
      set { _similarity = value; }
    }
    private string _externalImageId = string.Empty;
    public string ExternalImageId
    {
      get { return _externalImageId; }
      set { _externalImageId = value; }
    }
    public string FaceID { get; set; }
    public string ImageFileName { get; set; }
  }
}
