// Part of the server stand-in (GameCalls): the periods the screens count down to, on the server's
// clock (Now; the resets in local time, as the mission popup counts down to them). The daily reset
// is at DAILYRESETTIME_HOUR:DAILYRESETTIME_MINUTE (FormulaData), the weekly one at that time on
// the day of week WEEKLYRESETTIME_DOW (0 Sunday), the monthly one on the day MONTHLYRESETTIME_DAY.
// With each daily reset the gamble hammer's free tries come back to GambleHammer_DailyLimit and the
// corps battle tickets up to CORPSBATTLETICKET_AUTORECOVERY_MAX (the tables give them no other
// period); the missions of a tab whose period began since the account's last call start again (a
// master mission with its tab's). A post is gone once its days (AddPost) are over.
using System;
using System.Collections.Generic;
using masquerade_netmodule;

namespace GameServer
{
    public sealed partial class GameCalls
    {
        // MissionData.MissionType.
        const int MissionWeekly = 1, MissionMonthly = 2, MissionMaster = 3;

        // The last reset of the missions of the type at or before now.
        DateTime LastReset(DateTime now, int missionType)
        {
            DateTime reset = now.Date.AddHours(FormulaValue("DAILYRESETTIME_HOUR")).AddMinutes(FormulaValue("DAILYRESETTIME_MINUTE"));
            if (reset > now) reset = reset.AddDays(-1);
            if (missionType != MissionWeekly && missionType != MissionMonthly) return reset;
            int day = (int)FormulaValue(missionType == MissionWeekly ? "WEEKLYRESETTIME_DOW" : "MONTHLYRESETTIME_DAY");
            while ((missionType == MissionWeekly && (int)reset.DayOfWeek != day) || (missionType == MissionMonthly && reset.Day != day))
            {
                reset = reset.AddDays(-1);
            }
            return reset;
        }

        // Before each call of the account: its posts' remaining time, and what the resets since its
        // last call renew.
        void Renew(Account a)
        {
            foreach (Post_Info post in a.Posts.ToArray())
            {
                post.mRemainExpireTime = (int)Math.Ceiling((a.PostExpireAt[post.mPostIdx] - Now).TotalSeconds);
                if (post.mRemainExpireTime > 0) continue;
                a.Posts.Remove(post);
                a.PostMessages.Remove(post.mPostIdx);
            }
            DateTime now = Now.ToLocalTime();
            if (a.RenewedAt == DateTime.MinValue) a.RenewedAt = now;
            if (LastReset(now, 0) <= a.RenewedAt)
            {
                return;
            }
            a.GambleCount = (int)FormulaValue("GambleHammer_DailyLimit");
            a.CorpsBattleTicket = Math.Max(a.CorpsBattleTicket, (int)FormulaValue("CORPSBATTLETICKET_AUTORECOVERY_MAX"));
            foreach (Dictionary<string, string> row in DataTable.Rows(_dataDir, "MissionData"))
            {
                int type = int.Parse(row["MissionType"]);
                if (type == MissionMaster) type = DataTable.Ints(row["StructARGU1GROUP"])[1];
                if (LastReset(now, type) > a.RenewedAt) a.Missions.Remove(int.Parse(row["Index"]));
            }
            a.RenewedAt = now;
        }
    }
}
