// Stand-in for the game server: the PvP server, kept in memory and in a file of the save folder;
// every reply is computed from the request and the stored players.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace com.veltevia.gameserver.shooter
{
    public class ShooterServer
    {
        // Number of computer opponents seeded when the server is created.
        private const int COMPUTER_COUNT = 12;
        // Number of opponents offered by AddOrUpdateUser and RefreshUser.
        private const int ENEMY_COUNT = 3;
        // Opponents are drawn at random from this many players closest in score.
        private const int NEAR_COUNT = 6;
        // Number of leaderboard places that win a weekly prize.
        public const int PRIZE_PLACES = 10;

        private static readonly string[] COMPUTER_NAMES = new string[]
        {
            "Hawk", "Viper", "Ghost", "Wolf", "Falcon", "Cobra",
            "Raven", "Tiger", "Eagle", "Shadow", "Bear", "Fox"
        };

        // Weeks are whole 7-day periods counted from this Monday (UTC).
        private static readonly DateTime EPOCH = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        // The server's clock; a test may replace it.
        public Func<DateTime> now = () => DateTime.UtcNow;

        // The file the players are kept in: the current week, then a player a line (id, name,
        // score, the place of the uncollected weekly prize or -1).
        private string file;
        private List<ShooterUser> users = new List<ShooterUser>();
        private Dictionary<string, ShooterUser> usersById = new Dictionary<string, ShooterUser>();
        private Random random = new Random();
        private bool weekKnown;
        private long currentWeek;

        public ShooterServer(string file)
        {
            this.file = file;
            if (File.Exists(file))
            {
                string[] lines = File.ReadAllLines(file);
                weekKnown = true;
                currentWeek = long.Parse(lines[0]);
                for (int i = 1; i < lines.Length; i++)
                {
                    string[] cells = lines[i].Split('\t');
                    ShooterUser user = AddUser(cells[0], cells[1], int.Parse(cells[2]));
                    int place = int.Parse(cells[3]);
                    if (place >= 0)
                    {
                        user.prize = WeeklyPrize(place);
                        user.prizeRank = place;
                    }
                }
                return;
            }
            for (int i = 0; i < COMPUTER_COUNT; i++)
            {
                string name = COMPUTER_NAMES[i % COMPUTER_NAMES.Length] + random.Next(10, 100);
                AddUser(Guid.NewGuid().ToString("N"), name, random.Next(0, 1000));
            }
        }

        public ShooterResponse Execute(ShooterRequest request)
        {
            ShooterResponse response = Run(request);
            List<string> lines = new List<string>();
            lines.Add(currentWeek.ToString());
            foreach (ShooterUser u in users)
            {
                lines.Add(u.publicId + "\t" + u.name + "\t" + u.score + "\t" + (u.prize == null ? -1 : u.prizeRank));
            }
            File.WriteAllLines(file, lines);
            return response;
        }

        private ShooterResponse Run(ShooterRequest request)
        {
            SettleWeek();

            ShooterUser user = null;
            if (request.userId != null)
            {
                usersById.TryGetValue(request.userId, out user);
            }
            else if (request.call == ShooterCall.AddOrUpdateUser && request.name != null)
            {
                user = AddUser(Guid.NewGuid().ToString("N"), request.name, 0);
            }
            if (user == null)
            {
                return new ShooterResponse(null, new List<UserInfo>(), 0, null);
            }

            switch (request.call)
            {
                case ShooterCall.AddOrUpdateUser:
                    if (request.name != null)
                    {
                        user.name = request.name;
                    }
                    return Reply(user, PickEnemies(user));
                case ShooterCall.RefreshUser:
                    return Reply(user, PickEnemies(user));
                case ShooterCall.Rewarded:
                    user.prize = null;
                    user.prizeRank = 0;
                    return Reply(user, new List<UserInfo>());
                case ShooterCall.Fight:
                    Fight(user, request.enemyId, request.result);
                    return Reply(user, new List<UserInfo>());
            }
            return Reply(user, new List<UserInfo>());
        }

        // Military rank: 1 + score / 100, from 1 up to 10.
        private static int RankOf(int score)
        {
            return Math.Min(10, 1 + Math.Max(0, score) / 100);
        }

        // The prizes for beating a player of the given rank: score 10 + 5 * rank, gold
        // 100 * rank, and one medal for ranks 1-4 or a "PVP_chest1" chest for ranks 5-10.
        private static Rewards FightRewards(int rank)
        {
            List<Reward> list = new List<Reward>();
            list.Add(new Reward("score", 10 + 5 * rank, "icon_score"));
            list.Add(new Reward("item01", 100 * rank, "icon_gold"));
            if (rank < 5)
            {
                list.Add(new Reward("medal", 1, "icon_medal"));
            }
            else
            {
                list.Add(new Reward("PVP_chest1", 1, "icon_chest"));
            }
            return new Rewards(list);
        }

        // The weekly prize for a 0-based leaderboard position (places 0 to 9).
        public static Rewards WeeklyPrize(int position)
        {
            int gold = 200;
            int cash = 2;
            int medals = 1;
            if (position == 0)
            {
                gold = 1000;
                cash = 10;
                medals = 3;
            }
            else if (position <= 2)
            {
                gold = 500;
                cash = 5;
                medals = 2;
            }
            List<Reward> list = new List<Reward>();
            list.Add(new Reward("item01", gold, "icon_gold"));
            list.Add(new Reward("item02", cash, "icon_cash"));
            list.Add(new Reward("medal", medals, "icon_medal"));
            return new Rewards(list);
        }

        private ShooterUser AddUser(string publicId, string name, int score)
        {
            ShooterUser user = new ShooterUser();
            user.publicId = publicId;
            user.name = name;
            user.score = score;
            users.Add(user);
            usersById[user.publicId] = user;
            return user;
        }

        // When the week has changed since the last request, the past week is settled once: the
        // first PRIZE_PLACES players by score (ties keep joining order) get a pending prize, then
        // every score goes back to 0. The first request only records the week.
        private void SettleWeek()
        {
            long week = (long)Math.Floor((now() - EPOCH).TotalDays / 7.0);
            if (!weekKnown)
            {
                weekKnown = true;
                currentWeek = week;
                return;
            }
            if (week == currentWeek)
            {
                return;
            }
            currentWeek = week;

            List<ShooterUser> board = users.OrderByDescending(u => u.score).ToList();
            for (int i = 0; i < board.Count && i < PRIZE_PLACES; i++)
            {
                board[i].prize = WeeklyPrize(i);
                board[i].prizeRank = i;
            }
            foreach (ShooterUser u in users)
            {
                u.score = 0;
            }
        }

        // Win: the user gains the opponent's "score" prize and the opponent loses half of it.
        // Lose: the user loses half of it and the opponent gains a quarter. Scores stay >= 0.
        private void Fight(ShooterUser user, string enemyId, string result)
        {
            ShooterUser enemy = null;
            if (enemyId == null || !usersById.TryGetValue(enemyId, out enemy) || enemy == user)
            {
                return;
            }
            int points = FightRewards(RankOf(enemy.score)).GetReward(0).ItemCount;
            if ("Win".Equals(result))
            {
                user.score += points;
                enemy.score = Math.Max(0, enemy.score - points / 2);
            }
            else if ("Lose".Equals(result))
            {
                user.score = Math.Max(0, user.score - points / 2);
                enemy.score += points / 4;
            }
        }

        // Up to ENEMY_COUNT other players picked at random among the NEAR_COUNT closest in score.
        private List<UserInfo> PickEnemies(ShooterUser user)
        {
            List<ShooterUser> near = users
                .Where(u => u != user)
                .OrderBy(u => Math.Abs(u.score - user.score))
                .Take(NEAR_COUNT)
                .ToList();
            List<UserInfo> enemies = new List<UserInfo>();
            while (enemies.Count < ENEMY_COUNT && near.Count > 0)
            {
                int index = random.Next(near.Count);
                enemies.Add(ToInfo(near[index]));
                near.RemoveAt(index);
            }
            return enemies;
        }

        private ShooterResponse Reply(ShooterUser user, List<UserInfo> enemies)
        {
            return new ShooterResponse(ToInfo(user), enemies, user.prizeRank, user.prize);
        }

        private static UserInfo ToInfo(ShooterUser user)
        {
            int rank = RankOf(user.score);
            return new UserInfo(user.publicId, user.name, user.score, rank, FightRewards(rank));
        }
    }
}
