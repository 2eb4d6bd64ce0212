// Stand-in for the Koreographer rhythm plug-in (SonicBloom.Koreo): keeps event callbacks by event id.
// Nothing in the project loads a Koreography, so callbacks run only when a track is played through Play.
using System.Collections.Generic;

namespace SonicBloom.Koreo
{
    public delegate void KoreographyEventCallback(KoreographyEvent koreoEvent);

    public class KoreographyEvent
    {
        public int StartSample;
    }

    public class KoreographyTrack
    {
        public string EventID;
        private List<KoreographyEvent> m_events = new List<KoreographyEvent>();

        public void AddEvent(KoreographyEvent koreoEvent)
        {
            m_events.Add(koreoEvent);
        }

        public List<KoreographyEvent> GetAllEvents()
        {
            return new List<KoreographyEvent>(m_events);
        }
    }

    public class Koreographer
    {
        private static Koreographer s_instance;
        private Dictionary<string, KoreographyEventCallback> m_callbacks = new Dictionary<string, KoreographyEventCallback>();

        public static Koreographer Instance
        {
            get { return s_instance ?? (s_instance = new Koreographer()); }
        }

        public void RegisterForEvents(string eventId, KoreographyEventCallback callback)
        {
            KoreographyEventCallback existing;
            m_callbacks.TryGetValue(eventId, out existing);
            m_callbacks[eventId] = existing + callback;
        }

        // Sends each of the track's events, in sample order, to the callbacks registered for its id.
        public void Play(KoreographyTrack track)
        {
            KoreographyEventCallback callback;
            if (track.EventID == null || !m_callbacks.TryGetValue(track.EventID, out callback) || callback == null) return;
            List<KoreographyEvent> events = track.GetAllEvents();
            events.Sort((a, b) => a.StartSample.CompareTo(b.StartSample));
            foreach (KoreographyEvent e in events) callback(e);
        }
    }
}
