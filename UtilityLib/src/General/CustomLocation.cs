/*
 * Carries a position with time, provider and accuracy. ToString writes the provider part only when
 * Provider is set, then the accuracy followed by "m", then the timestamp as day/month/year time,
 * e.g. "GpsProvider:gps - GpsAccuracy:5m - GpsTS:" and the stamp.
 */
using System;

namespace UtilityLib.General
{
    public class CustomLocation
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public DateTime GpsDateTime { get; set; }
        public string Provider { get; set; }
        public int Accuracy { get; set; }

        public override string ToString()
        {
            string aRet = string.Empty;
            if (!string.IsNullOrEmpty(this.Provider))
            {
                aRet += "GpsProvider:" + this.Provider + " - ";
            }

            aRet += string.Format("GpsAccuracy:{0}m - GpsTS:{1:dd/M/yyyy HH:mm:ss}", this.Accuracy, this.GpsDateTime);

            return aRet;
        }
    }
}
