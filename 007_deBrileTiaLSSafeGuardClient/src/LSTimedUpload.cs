/*
 * Decides when the timed uploads run. TimeFilter holds an hour part and a minute part separated by
 * a space. Each part is "*", or a comma list of numbers and "/N" steps. GetExecutionTimes expands
 * the filter into every matching hour and minute of one day. CanExecuteNow checks the current
 * local time against that list, which is computed once and then cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace de.BrileTia.LSSafeGuardClient
{
    [Serializable]
    public class LSTimedUpload
    {
        public const int MillisecondsInMinute = 1000 * 60;
        public const int MinutesInDay = 60 *24;

        [NonSerialized]
        private List<Tuple<int, int>> CanExeuteTimes;

        /// <summary>
        /// For example, "/6 0,30" matches 0:00, 0:30, 6:00, 6:30, 12:00, 12:30, 18:00 and 18:30.
        /// </summary>
        [XmlAttribute()]
        public string TimeFilter { get; set; } = "* *";

        public LSTimedUpload()
        {
            Files = new List<string>();
        }

        public List<String> Files { get; set; }

        public bool CanExecuteNow()
        {
            if (CanExeuteTimes == null)
                CanExeuteTimes = GetExecutionTimes();

            var now = DateTime.Now;
            
            foreach (var item in CanExeuteTimes)
            {
                // Seconds are ignored, so this is true for the whole matching minute.
                if (now.Hour == item.Item1 && now.Minute == item.Item2)
                    return true;
            }

            return false;
        }

        public List<Tuple<int, int>> GetExecutionTimes()
        {
            if (String.IsNullOrWhiteSpace(TimeFilter))
                TimeFilter = "* *";//sollte nichts exestiren setzten wir es direkt

            var exc = new List<Tuple<int, int>>();

            var spaceIndex = TimeFilter.IndexOf(' ');

            // Without a space the list stays empty, and CanExecuteNow never returns true.
            if (spaceIndex < 0)//kein space das Format ist falsch 
                return exc;

            var hourFilter = FilterPlaceholderTo(TimeFilter.Substring(0, spaceIndex), 24);
            // Everything after the first space is the minute part; an empty part counts as "*".
            var minuteFilter = FilterPlaceholderTo(TimeFilter.Substring(spaceIndex+1), 60);

            DateTime basicTime = new DateTime(2000, 1, 1, 0, 0, 0);

            // Walks all 1440 minutes of a sample day, so only hours 0 to 23 and minutes 0 to 59
            // can match. Out-of-range numbers in the filter are simply never hit.
            for (int i = 0; i < MinutesInDay; i++)
            {
                var curTime = basicTime.AddMinutes(i);
                if (hourFilter.Contains(curTime.Hour) && minuteFilter.Contains(curTime.Minute))
                    exc.Add(new Tuple<int, int>(curTime.Hour, curTime.Minute));
            }

            return exc;
        }

        /// <summary>
        /// Returns the allowed values for one part. Duplicates are skipped and unparsable items are
        /// ignored.
        /// </summary>
        private List<int> FilterPlaceholderTo(string filter, int max)
        {
            if (String.IsNullOrWhiteSpace(filter))
                filter = "*"; // sollte nichts exestiren setzten wir es direkt

            var exc = new List<int>();


            if (filter == "*")
            {
                for (int i = 0; i < max; i++) // "*" alle in den beriech holen
                {
                    exc.Add(i);
                }
            }

            else
            { // alles ander ist Würfelkote in einem Substring mit ',' Trenner
                // Beispiel 1,2,/15

                var fItems = filter.Split(',');

                foreach (var item in fItems)
                {
                    if (item.IndexOf('/') == 0) // Schrittkoten
                    {
                        int step;
                        if(Int32.TryParse(item.Substring(1), out step))
                        {
                            // Zero or negative steps are ignored, which also keeps the modulo
                            // below from dividing by zero.
                            if(step > 0)
                            {
                                for (int i = 0; i < max; i++)
                                {
                                    // A step counts from 0; for example, "/15" with max 60 yields
                                    // 0, 15, 30 and 45.
                                    if (i % step == 0 && !exc.Contains(i))
                                        exc.Add(i); 
                                }
                            }
                        }
                    }
                    else
                    {
                        int konkretZahl;
                        if (Int32.TryParse(item, out konkretZahl))
                        {
                            // Numbers are taken as given, without a range check.
                            if(!exc.Contains(konkretZahl))
                                exc.Add(konkretZahl);
                        }
                    }
                }
            }

            return exc;
        }
    }
}
