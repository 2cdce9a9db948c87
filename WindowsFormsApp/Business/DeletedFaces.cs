/*
 * Holds two string identifiers for one deleted face record, both starting as empty strings rather
 * than null.
 */
namespace WindowsFormsApp.Business
{
    #region DeletedFaces

    public class DeletedFaces
    {
        private string _facesID = string.Empty;
        public string FacesID
        {
            get { return _facesID; }
            // Any value, null included, is stored unchanged, so the empty default lasts only until
            // the first assignment.
            set { _facesID = value; }
        }

        private string _extID = string.Empty;
        public string ExtID
        {
            get { return _extID; }
            set { _extID = value; }
        }
    }

    #endregion
}
