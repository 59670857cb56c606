/*
 * Carries a file's contents and MIME type as strings.
 */
namespace SmartSchoolBus.Contract.Helper
{
    public class FileDTO
    {
 
        public string Contents { get; set; }
        public string MimeType { get; set; }

        public FileDTO()
        {
        }

    
        /// <summary>
        /// Leaves MimeType null; a call with one argument binds here, not to the constructor below.
        /// </summary>
        public FileDTO(string contents)
        {
            Contents = contents;
        }

   
        /// <summary>
        /// Always stores the MIME type; when contents are null or empty, it uses a default profile
        /// image address instead.
        /// </summary>
        public FileDTO(string contents, string mimeType = "image/jpeg")
        {
            MimeType = mimeType;
            if (string.IsNullOrEmpty(contents))
            {
                Contents = "https://files.example/images/icon_profile_small.png";
                return;
            }

            Contents = contents;
        }
    }
}
