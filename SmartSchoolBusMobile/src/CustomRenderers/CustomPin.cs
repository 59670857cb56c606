using Xamarin.Forms.Maps;

namespace SmartSchoolBusMobile.CustomRenderers
{
    /// <summary>
    /// A pin the platform's map renderer draws itself, with an id to find it by.
    /// </summary>
    public class CustomPin
    {
        public string Id { get; set; }
        public Pin Pin { get; set; }
    }

    /// <summary>
    /// A pin of the map that shows a requested and an offered location.
    /// </summary>
    public class CustomPin3
    {
        public string Id { get; set; }
        public Pin Pin { get; set; }
    }
}
