/*
 * Holds event-detection parameters as public fields: two float thresholds, a minimum duration,
 * bounds on fall and rise, and a guard time. XmlSerializer maps them under the root element
 * EventTemplate.
 */
using System.Xml.Serialization;

namespace SolvoZo.Squid.Instrument {
    [XmlRoot("EventTemplate")]
    public class EventTemplate {
        public float threshold1;
        public float threshold2;
        public int minDuration;
        public bool thresholdAbsolute;
        public bool thresholdRelative;
        public decimal minFall;
        public decimal maxFall;
        public decimal minRise;
        public decimal maxRise;
        public int guardTime;
    }
}
