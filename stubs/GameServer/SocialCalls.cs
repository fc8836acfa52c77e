// Part of the server stand-in (GameCalls): the social calls. It answers friends between the
// accounts it holds (requests, accepting or denying them, recommendations, deleting, a daily gift
// of friendship points that arrives as mail, another player's details), the mail box (posts from
// users and from the game: list, read, take the gift, delete, send to friends), and the missions
// and achievements (each account's progress, counted from the calls their tables name, the
// completion check and the rewards).
using System;
using System.Collections.Generic;
using masquerade_netmodule;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class GameCalls
    {
        public const int ErrAlreadyFriend = 90040;
        public const int ErrNoSuchFriend = 90041;
        public const int ErrGiftSentToday = 90042;
        public const int ErrNoSuchPost = 90043;
        public const int ErrNoGift = 90044;
        public const int ErrMissionNotComplete = 90045;

        // Post_Info.mType of the posts from the game and from users.
        const byte PostFromGame = 1, PostFromUser = 4;
        const int RecommendCount = 10;
        // The goods a gift type (GiftType) carries, as the reward type (REWARDTYPE) that adds them.
        static readonly REWARDTYPE[] GiftGoods = { REWARDTYPE.NONE, REWARDTYPE.GOLD, REWARDTYPE.RUBY, REWARDTYPE.FRIENDSHIPPOINT, REWARDTYPE.ACTIONPOINT, REWARDTYPE.TOPAZ, REWARDTYPE.TOPAZ, REWARDTYPE.EVENT_MONEY };
        const byte GiftFriendshipPoint = 3, GiftGold = 1;
        const int WelcomeGold = 1000;

        long _lastPostIdx;

        Account FindByIdx(long userIdx)
        {
            foreach (Account other in _accounts.Values)
            {
                if (other.UserIdx == userIdx) return other;
            }
            return null;
        }

        // The leading character with its combat power (of the leader preset), and its attack and
        // armour as the game works them out from what others see of it (the plunder screens).
        masquerade_netmodule.UserInfo UserInfoOf(Account a)
        {
            CharacterInfo character = a.FindCharacter(a.PresentCharID);
            Res_General_GetOtherUserInfo shown = OtherUserInfo(a, new JObject { { "mUserIdx", a.UserIdx } }) as Res_General_GetOtherUserInfo;
            CharacterProperty stats = shown != null ? ItemMgr.GetOtherUserCharProp(shown.mOtherUserInfo) : null;
            return new masquerade_netmodule.UserInfo
            {
                mUserIdx = a.UserIdx,
                mNickname = a.Name,
                mLevel = character != null ? character.mLevel : 1,
                mUsingCharacterID = a.PresentCharID,
                mBadgeID = character != null ? character.mBadgeID : 0,
                mMetaData = CombatPower(a, a.PresentCharID, LeaderPreset(a)),
                mAttack = stats != null ? (int)Math.Round(stats.GetAttackPower(), MidpointRounding.AwayFromZero) : 0,
                mArmor = stats != null ? (int)Math.Round(stats.GetBaseArmorPower(), MidpointRounding.AwayFromZero) : 0,
                mPassConnectTime = (int)(Now - a.LastSignIn).TotalSeconds,
            };
        }

        object UserList(List<long> userIdxs)
        {
            Res_Friend_GetLinkList res = new Res_Friend_GetLinkList();
            foreach (long userIdx in userIdxs)
            {
                Account other = FindByIdx(userIdx);
                if (other != null) res.mListUserInfo.Add(UserInfoOf(other));
            }
            return res;
        }

        // Named players that are neither this account, its friends nor asked either way.
        object GetRecommendList(Account a, JObject req)
        {
            List<long> users = new List<long>();
            foreach (Account other in _accounts.Values)
            {
                if (users.Count < RecommendCount && other != a && other.Name.Length > 0 && !a.Friends.Contains(other.UserIdx)
                    && !a.FriendRequests.Contains(other.UserIdx) && !other.FriendRequests.Contains(a.UserIdx))
                {
                    users.Add(other.UserIdx);
                }
            }
            return UserList(users);
        }

        static long UserIdxOf(JObject req)
        {
            return (long?)req["mUserIdx"] ?? 0;
        }

        static void FriendsChanged(params Account[] accounts)
        {
            foreach (Account a in accounts) a.FriendVersion++;
        }

        object RequestLink(Account a, JObject req)
        {
            Account other = FindByIdx(UserIdxOf(req));
            if (other == null || other == a)
            {
                return Error(ErrNoSuchUser);
            }
            if (a.Friends.Contains(other.UserIdx) || other.FriendRequests.Contains(a.UserIdx))
            {
                return Error(ErrAlreadyFriend);
            }
            other.FriendRequests.Add(a.UserIdx);
            FriendsChanged(other);
            return new ResBase();
        }

        object AcceptLink(Account a, JObject req)
        {
            Account other = FindByIdx(UserIdxOf(req));
            if (other == null || !a.FriendRequests.Remove(other.UserIdx))
            {
                return Error(ErrNoSuchFriend);
            }
            a.Friends.Add(other.UserIdx);
            other.Friends.Add(a.UserIdx);
            other.FriendRequests.Remove(a.UserIdx);
            FriendsChanged(a, other);
            return new ResBase();
        }

        object DenyLink(Account a, JObject req)
        {
            if (!a.FriendRequests.Remove(UserIdxOf(req)))
            {
                return Error(ErrNoSuchFriend);
            }
            FriendsChanged(a);
            return new ResBase();
        }

        object DeleteLink(Account a, JObject req)
        {
            Account other = FindByIdx(UserIdxOf(req));
            if (other == null || !a.Friends.Remove(other.UserIdx))
            {
                return Error(ErrNoSuchFriend);
            }
            other.Friends.Remove(a.UserIdx);
            FriendsChanged(a, other);
            return new ResBase();
        }

        // Once a day (from one daily reset to the next) per friend: the friend gets a post with
        // friendship points (Friend_Receiver_Friendshippoint) and the sender gains
        // Friend_Sender_Friendshippoint.
        object GiveGift(Account a, JObject req)
        {
            List<long> userIdxs = req["mGiveGiftUserList"] != null ? req["mGiveGiftUserList"].ToObject<List<long>>() : new List<long>();
            DateTime today = LastReset(Now.ToLocalTime(), 0);
            foreach (long userIdx in userIdxs)
            {
                DateTime day;
                if (!a.Friends.Contains(userIdx) || FindByIdx(userIdx) == null)
                {
                    return Error(ErrNoSuchFriend);
                }
                if (a.GiftSentDay.TryGetValue(userIdx, out day) && day == today)
                {
                    return Error(ErrGiftSentToday);
                }
            }
            foreach (long userIdx in userIdxs)
            {
                a.GiftSentDay[userIdx] = today;
                AddPost(FindByIdx(userIdx), PostFromUser, a, "A gift from " + a.Name, null, GiftFriendshipPoint, (int)FormulaValue("Friend_Receiver_Friendshippoint"));
                a.FriendPoint += (int)FormulaValue("Friend_Sender_Friendshippoint");
            }
            return new Res_Friend_GiveGift { mRemainFriendPoint = a.FriendPoint };
        }

        // from: the sending account, or null for the game. A post lasts Post_Reward_ExpireDay days
        // from the game, Post_UserPost_ExpireDay from a user.
        void AddPost(Account to, byte type, Account from, string title, string message, byte giftType, int amount)
        {
            double days = FormulaValue(from == null ? "Post_Reward_ExpireDay" : "Post_UserPost_ExpireDay");
            Post_Info post = new Post_Info
            {
                mPostIdx = ++_lastPostIdx,
                mType = type,
                mUserName = from != null ? from.Name : string.Empty,
                mCharID = from != null ? from.PresentCharID : 0,
                mTitle = title,
                mIsMessage = (byte)(message != null ? 1 : 0),
                mRemainExpireTime = (int)(days * 24 * 3600),
                mGiftType = giftType,
                mAmount = amount,
            };
            to.Posts.Add(post);
            to.PostExpireAt[post.mPostIdx] = Now.AddDays(days);
            if (message != null) to.PostMessages[post.mPostIdx] = message;
        }

        // A new account's first post: gold from the game.
        void AddWelcomePost(Account a)
        {
            AddPost(a, PostFromGame, null, "Welcome", "Welcome to the game!", GiftGold, WelcomeGold);
        }

        // The received box (mType 1) of the posts of that sender type; the server keeps no sent box.
        static object PostList(Account a, JObject req, byte postType)
        {
            if (((byte?)req["mType"] ?? 0) != 1)
            {
                return Error(ErrBadRequest);
            }
            return new Res_Post_GetList { mListPost = a.Posts.FindAll(p => p.mType == postType) };
        }

        static Post_Info FindPost(Account a, JToken postIdx)
        {
            long idx = (long?)postIdx ?? 0;
            return a.Posts.Find(p => p.mPostIdx == idx);
        }

        object ReadPost(Account a, JObject req)
        {
            Post_Info post = FindPost(a, req["mPostIdx"]);
            if (post == null)
            {
                return Error(ErrNoSuchPost);
            }
            post.mReadPost = 1;
            string message;
            a.PostMessages.TryGetValue(post.mPostIdx, out message);
            return new Res_Post_Read { mMessage = message ?? string.Empty };
        }

        // The gifts of all the posts named, or none when one is missing or has no gift left.
        object ReceiveGift(Account a, JObject req)
        {
            List<Post_Info> posts = new List<Post_Info>();
            foreach (JToken idx in req["mPostListIdx"] ?? new JArray())
            {
                Post_Info post = FindPost(a, idx);
                if (post == null)
                {
                    return Error(ErrNoSuchPost);
                }
                if (post.mGiftType == 0 || post.mGiftType >= GiftGoods.Length || post.mTakeItem != 0)
                {
                    return Error(ErrNoGift);
                }
                posts.Add(post);
            }
            Res_Post_ReceiveGift res = new Res_Post_ReceiveGift();
            foreach (Post_Info post in posts)
            {
                AddGoods(a, GiftGoods[post.mGiftType], post.mAmount);
                post.mTakeItem = 1;
                post.mReadPost = 1;
                res.mListPostIdx.Add(post.mPostIdx);
            }
            res.mRemainGold = a.Gold;
            res.mRemainRuby = a.Ruby;
            res.mRemainTopaz = a.Topaz;
            res.mRemainFriendPoint = a.FriendPoint;
            res.mRemainStamina = a.Stamina;
            res.mRemainEventMoney = a.EventMoney;
            return res;
        }

        static void AddGoods(Account a, REWARDTYPE type, int amount)
        {
            switch (type)
            {
                case REWARDTYPE.GOLD: a.Gold += amount; break;
                case REWARDTYPE.RUBY: a.Ruby += amount; break;
                case REWARDTYPE.TOPAZ: a.Topaz += amount; break;
                case REWARDTYPE.FRIENDSHIPPOINT: a.FriendPoint += amount; break;
                case REWARDTYPE.ACTIONPOINT: a.Stamina += amount; break;
                case REWARDTYPE.EVENT_MONEY: a.EventMoney += amount; break;
            }
        }

        object DeletePost(Account a, JObject req)
        {
            Post_Info post = FindPost(a, req["mPostIdx"]);
            if (post == null)
            {
                return Error(ErrNoSuchPost);
            }
            a.Posts.Remove(post);
            a.PostMessages.Remove(post.mPostIdx);
            return new ResBase();
        }

        // A post with the title and message to each friend named.
        object SendPost(Account a, JObject req)
        {
            Req_Post_Send send = req.ToObject<Req_Post_Send>();
            if (send.mReceiverUserList.Count == 0)
            {
                return Error(ErrBadRequest);
            }
            foreach (long userIdx in send.mReceiverUserList)
            {
                if (!a.Friends.Contains(userIdx) || FindByIdx(userIdx) == null)
                {
                    return Error(ErrNoSuchFriend);
                }
            }
            foreach (long userIdx in send.mReceiverUserList)
            {
                AddPost(FindByIdx(userIdx), PostFromUser, a, send.mTitle ?? string.Empty, send.mMessage ?? string.Empty, 0, 0);
            }
            return new ResBase();
        }

        // The missions and achievements, each row with the table it stands in.
        IEnumerable<KeyValuePair<string, Dictionary<string, string>>> MissionRows()
        {
            foreach (string table in new[] { "MissionData", "AchievementData" })
            {
                foreach (Dictionary<string, string> row in DataTable.Rows(_dataDir, table))
                {
                    yield return new KeyValuePair<string, Dictionary<string, string>>(table, row);
                }
            }
        }

        // One point for each mission and achievement whose Counts names the call that succeeded;
        // one that reaches its goal is complete (mReward 1).
        void CountProgress(Account a, string call, object res)
        {
            masquerade_netmodule.ResBase answer = res as masquerade_netmodule.ResBase;
            if (answer == null || answer.mResult != 0)
            {
                return;
            }
            foreach (KeyValuePair<string, Dictionary<string, string>> row in MissionRows())
            {
                if (row.Value["Counts"] == call) AddPoint(a, row.Value);
            }
        }

        void AddPoint(Account a, Dictionary<string, string> row)
        {
            int id = int.Parse(row["Index"]);
            Mission_Info info;
            if (!a.Missions.TryGetValue(id, out info))
            {
                info = a.Missions[id] = new Mission_Info { mMissionID = id };
            }
            if (info.mReward != 0)
            {
                return;
            }
            info.mPoint++;
            if (info.mPoint >= int.Parse(row["GoalCount"])) info.mReward = 1;
        }

        object CheckMissionComplete(Account a, JObject req)
        {
            Res_Mission_CheckComplete res = new Res_Mission_CheckComplete();
            foreach (Mission_Info info in a.Missions.Values)
            {
                if (info.mReward == 1) res.mCompleteMissionList.Add(info.mMissionID);
            }
            return res;
        }

        // The rewards of a complete mission or achievement (StructREWARDGROUP: type, index,
        // amount; a GACHA reward draws its amount from the item pocket of the random box of its
        // index, sent as the draws that the mission popup reveals); a mission's reward counts for
        // the master missions of its tab (the MissionData rows whose argument ObjArgument.MissionType
        // names its MissionType).
        object MissionReward(Account a, JObject req)
        {
            int id = (int?)req["mMissionID"] ?? 0;
            Mission_Info info;
            KeyValuePair<string, Dictionary<string, string>> found = default(KeyValuePair<string, Dictionary<string, string>>);
            foreach (KeyValuePair<string, Dictionary<string, string>> row in MissionRows())
            {
                if (row.Value["Index"] == id.ToString()) found = row;
            }
            if (found.Value == null || !a.Missions.TryGetValue(id, out info) || info.mReward != 1)
            {
                return Error(ErrMissionNotComplete);
            }
            Res_Mission_Reward res = new Res_Mission_Reward();
            foreach (string reward in found.Value["StructREWARDGROUP"].Split(';'))
            {
                string[] cells = reward.Split(',');
                if (cells.Length != 3) continue;
                if ((REWARDTYPE)int.Parse(cells[0]) != REWARDTYPE.GACHA)
                {
                    AddGoods(a, (REWARDTYPE)int.Parse(cells[0]), int.Parse(cells[2]));
                    continue;
                }
                Dictionary<string, string> box = Row("ShopData", int.Parse(cells[1]));
                Dictionary<string, string> pocket = box != null ? Row("ItemPocketData", int.Parse(box["Index_Min"])) : null;
                for (int i = 0; pocket != null && i < int.Parse(cells[2]); i++)
                {
                    int[] drawn = Draw(pocket);
                    GiveItem(a, drawn[0], drawn[1], res.mListAddItem, res.mListAddItem_Equip, res.mListAddItem_Jewel);
                    res.mListGacha_Result.Add(new Gacha_Result { mItemType = RewardItem, mItemID = drawn[0], mItemCount = drawn[1] });
                }
            }
            info.mReward = 2;
            if (found.Key == "MissionData")
            {
                string masterArgument = (int)ObjArgument.MissionType + "," + found.Value["MissionType"];
                foreach (Dictionary<string, string> row in DataTable.Rows(_dataDir, "MissionData"))
                {
                    if (row["StructARGU1GROUP"].Split(';')[0].Trim() == masterArgument) AddPoint(a, row);
                }
            }
            res.mRemainGold = a.Gold;
            res.mRemainRuby = a.Ruby;
            res.mRemainTopaz = a.Topaz;
            res.mRemainEventMoney = a.EventMoney;
            res.mRemainStamina = (short)a.Stamina;
            res.mItemVersion = a.ItemVersion;
            res.mListMissionID.Add(id);
            return res;
        }

        // The unread posts or gifts not taken, the rewards waiting, and the friends' version.
        Res_General_GetCityInfo SocialCityInfo(Account a, Res_General_GetCityInfo res)
        {
            res.mNonReadPostCnt = a.Posts.FindAll(p => p.mReadPost == 0 || (p.mGiftType != 0 && p.mTakeItem == 0)).Count;
            foreach (KeyValuePair<string, Dictionary<string, string>> row in MissionRows())
            {
                Mission_Info info;
                if (!a.Missions.TryGetValue(int.Parse(row.Value["Index"]), out info) || info.mReward != 1) continue;
                if (row.Key == "MissionData") res.mMissionRewardCount++;
                else res.mAchievementRewardCount++;
            }
            res.mFriendVersion = a.FriendVersion;
            return res;
        }
    }
}
