/*
 * Computes distances between coordinates and picks the nearest pin. GetDistance converts degrees
 * to radians, takes the central angle by the spherical law of cosines and scales it by 6371, the
 * value later stored as Km. GetClosestPoint wraps each pin with its distance in a Distance object,
 * sorts these by Km and returns the first pin, or null for an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UtilityLib.General
{
    public static class GeoHelper
    {

        private static double ToRad(this double degrees)
        {
            return degrees * Math.PI / 180;
        }
        private static double ToDeg(this double radians)
        {
            return radians * 180 / Math.PI;
        }

        public static double GetDistance(double lat1, double lon1, double lat2, double lon2)
        {
            lat1 = ToRad(lat1);
            lon1 = ToRad(lon1);
            lat2 = ToRad(lat2);
            lon2 = ToRad(lon2);

            // Math.Min clamps the cosine to 1 because rounding can push it slightly above 1 for
            // identical or very close points, where Acos would give NaN. The same point twice
            // gives cosine 1, angle 0 and distance 0.
            return (Math.Acos(Math.Min(1.0, (Math.Sin(lat1) * Math.Sin(lat2)) + (Math.Cos(lat1) * Math.Cos(lat2) * Math.Cos(lon2 - lon1)))) * 6371) ;
        }

        public static cPinItem GetClosestPoint(double originLat, double originLong, List<cPinItem> points)
        {
            var distances = points.Select(p => new Distance(p, GetDistance(originLat, originLong, p.Latitude, p.Longitude)))
                                  .ToList();

            if (!distances.Any())
                return null;

            // List.Sort uses Distance.CompareTo, ordering by ascending Km. The sort is not stable,
            // so which of two equally distant pins comes first is not fixed.
            distances.Sort();
            return distances.First().pinItem;
        }
    }

    public class Distance : IComparable
    {
        public double Km { get; set; }
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public cPinItem pinItem { get; set; }

        public Distance(cPinItem iLocation, double km)
        {
            this.pinItem = iLocation;
            this.Latitude = iLocation.Latitude;
            this.Longitude = iLocation.Longitude;
            this.Km = km;
        }

        public int CompareTo(object obj)
        {
            Distance other = (Distance)obj;
            return this.Km.CompareTo(other.Km);
        }
    }
}
