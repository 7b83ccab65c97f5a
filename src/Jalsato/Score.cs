/*
 * Implements Unity's IScore over scores that the plugins describe in JSON. userID, rank and date
 * are read-only through the interface, and only FromHashtable sets them, one optional key at a
 * time. A score built from a leaderboard id and a value reports itself through
 * Leaderboard.ReportScore.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Jalsato
{
    /// <summary>
    /// A score on a leaderboard; one made with (leaderboardId, value) is reported with ReportScore.
    /// </summary>
    public class Score : IScore
    {
        string _userID = string.Empty;
        int _rank;
        /// <summary>
        /// A table without a "date" key leaves the time at which the Score was constructed.
        /// </summary>
        DateTime _date = DateTime.Now;

        public Score ()
        {
        }

        public Score (string leaderboardId, long value)
        {
            leaderboardID = leaderboardId;
            this.value = value;
        }

        public string leaderboardID { get; set; }

        public long value { get; set; }

        public DateTime date {
            get { return _date; }
        }

        public string formattedValue {
            // Invariant culture gives digits only: 1234567 gives "1234567", with no group
            // separators on any device locale.
            get { return value.ToString (CultureInfo.InvariantCulture); }
        }

        public string userID {
            get { return _userID; }
        }

        public int rank {
            get { return _rank; }
        }

        public void ReportScore (Action<bool> callback)
        {
            Leaderboard.ReportScore (value, leaderboardID, callback, null);
        }

        public static Score FromHashtable (Hashtable table)
        {
            Score score = new Score ();
            if (table.ContainsKey ("leaderboardID")) {
                score.leaderboardID = (string)table ["leaderboardID"];
            }
            if (table.ContainsKey ("value")) {
                // The cast requires the decoded number to be a boxed double. Fractions are
                // truncated toward zero, so 12.7 gives 12.
                score.value = (long)(double)table ["value"];
            }
            if (table.ContainsKey ("userID")) {
                score._userID = (string)table ["userID"];
            }
            if (table.ContainsKey ("rank")) {
                score._rank = (int)(double)table ["rank"];
            }
            if (table.ContainsKey ("date")) {
                // The date string is parsed with invariant culture, so the device's locale does
                // not change how it reads.
                score._date = DateTime.Parse ((string)table ["date"], CultureInfo.InvariantCulture);
            }
            return score;
        }

        public override string ToString ()
        {
            return "leaderboardID: " + leaderboardID + " value: " + value + " userID: " + _userID + " rank: " + _rank;
        }
    }
}
