using System.Collections.Generic;

namespace Autodesk.Pelvotor.OdViewDll
{
    /// <summary>
    /// A source of statistics shown in the stats bar.
    /// </summary>
    internal interface IStatsProvider
    {
    }

    public enum Statistic
    {
        eRENDER_PROGRESS
    }

    public enum StatisticState
    {
        eNONE,
        eIDLE,
        eWORKING,
        eERROR
    }

    /// <summary>
    /// Keeps the last value and state reported for each statistic; DoUpdate counts the refreshes.
    /// </summary>
    public static class StatsCollector
    {
        static readonly Dictionary<Statistic, KeyValuePair<float, StatisticState>> s_values =
            new Dictionary<Statistic, KeyValuePair<float, StatisticState>>();

        public static int Updates { get; private set; }

        public static void ReportValue(Statistic stat, float value, StatisticState state)
        {
            s_values[stat] = new KeyValuePair<float, StatisticState>(value, state);
        }

        public static bool TryGetValue(Statistic stat, out float value, out StatisticState state)
        {
            var found = s_values.TryGetValue(stat, out var v);
            value = v.Key;
            state = v.Value;
            return found;
        }

        public static void DoUpdate()
        {
            Updates++;
        }
    }
}
