namespace SmartSchoolBus.Contract.DataTransferObjects
{
    /// <summary>
    /// A point on the map with its address.
    /// </summary>
    public class LocationDTO
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Address { get; set; }
    }
}
