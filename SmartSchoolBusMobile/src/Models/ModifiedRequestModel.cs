using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;
using SmartSchoolBus.Contract.Enums;
using SmartSchoolBusMobile.Resx;
using SmartSchoolBusMobile.Utils;
using Xamarin.Forms;

namespace SmartSchoolBusMobile.Models
{
    /// <summary>
    /// A change request as a row of the list: its requested day, and its status in words and colour.
    /// </summary>
    public class ModifiedRequestModel : GetMyStudentChangeRequestResponseDTO
    {
        public string StatusString => AppResources.ResourceManager.GetString(Status.ToString(), AppResources.Culture);

        public Color StatusColor => StatusColorOf(Status);

        public string RequestedDateString => new ShortDateStringCreator(RequestedDate).CreateShortDateString() + " ";

        public string RequestedDateStringPart2 => new LocalDateName().getLocalDateName(RequestedDate);

        /// <summary>
        /// Green once approved, red when refused or cancelled, blue when another stop is offered,
        /// orange while waiting.
        /// </summary>
        public static Color StatusColorOf(EApprovementStatus status)
        {
            switch (status)
            {
                case EApprovementStatus.APPROVED:
                    return Color.FromHex("#3cba54");
                case EApprovementStatus.REJECTED:
                case EApprovementStatus.CANCELLED:
                    return Color.FromHex("#db3236");
                case EApprovementStatus.DIVERTED:
                    return Color.FromHex("#3A9BD5");
                default:
                    return Color.FromHex("#f4c20d");
            }
        }
    }
}
