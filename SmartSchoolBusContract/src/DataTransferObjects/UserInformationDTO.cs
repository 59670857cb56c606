using SmartSchoolBus.Contract.Helper;

namespace SmartSchoolBus.Contract.DataTransferObjects
{
    /// <summary>
    /// Base for ParentInformationDTO; Email is an unchecked string at this level.
    /// </summary>
    public class UserInformationDTO
    {
        public string Email { get; set; }
        /// <summary>
        /// The avatar part can be left empty.
        /// If it is left empty system assigns a default picture 
        /// https://files.example/images/icon_profile_small.png"
        ///  MimeType: 
        ///  JPG = "image/jpeg
        ///  PNG = "image/png"
        /// </summary>
        public FileDTO Avatar { get; set; }
    }
}
