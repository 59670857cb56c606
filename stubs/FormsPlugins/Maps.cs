// Stand-in for Xamarin.Forms.Maps (the Forms side): positions, spans, pins and the map view. What the
// phone draws is the Android renderer's (stubs/Android).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    public struct Position : IEquatable<Position>
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }

        public bool Equals(Position other) => Latitude == other.Latitude && Longitude == other.Longitude;
        public override bool Equals(object obj) => obj is Position other && Equals(other);
        public override int GetHashCode() => (Latitude, Longitude).GetHashCode();
        public static bool operator ==(Position left, Position right) => left.Equals(right);
        public static bool operator !=(Position left, Position right) => !left.Equals(right);
    }

    public struct Distance
    {
        public Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public static Distance FromMiles(double miles) => new Distance(miles * 1609.344);
        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * 1000);
    }

    public sealed class MapSpan
    {
        MapSpan(Position center, Distance radius)
        {
            Center = center;
            Radius = radius;
        }

        public Position Center { get; }
        public Distance Radius { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius) => new MapSpan(center, radius);
    }

    public enum PinType
    {
        Generic,
        Place
    }

    public class Pin
    {
        public Position Position { get; set; }
        public string Label { get; set; }
        public string Address { get; set; }
        public PinType Type { get; set; }
    }

    public class Map : View
    {
        public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();

        /// <summary>
        /// The part of the map in view, as last moved to.
        /// </summary>
        public MapSpan VisibleRegion { get; private set; }

        public void MoveToRegion(MapSpan mapSpan)
        {
            VisibleRegion = mapSpan;
        }
    }
}
