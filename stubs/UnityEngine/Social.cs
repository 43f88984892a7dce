// Stand-in for Unity's Social API and the leaderboard service behind it, not the service: it keeps the
// best score reported for each leaderboard while the program runs and prints the boards when shown.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        static readonly Dictionary<string, long> boards = new Dictionary<string, long>();

        internal static void Reset() { boards.Clear(); }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!boards.TryGetValue(board, out best) || score > best)
                boards[board] = score;
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("[Leaderboard]" + (boards.Count == 0 ? " no score yet" : string.Empty));
            foreach (var board in boards)
                Console.WriteLine("  " + board.Key + ": " + board.Value);
        }
    }
}
