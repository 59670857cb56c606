using System.Collections.ObjectModel;

namespace SmartSchoolBusMobile.Models
{
    /// <summary>
    /// A group of trusted people under a heading.
    /// </summary>
    public class TrustedPersonModifiedModel : ObservableCollection<ModifiedTrustedPersonDTO>
    {
        public string Heading { get; set; }
    }
}
