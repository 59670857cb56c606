using System;

namespace SmartSchoolBusMobile
{
    /// <summary>
    /// The item a list row was chosen with.
    /// </summary>
    public class MyListItemEventArgs : EventArgs
    {
        public object MyItem { get; set; }
    }
}
