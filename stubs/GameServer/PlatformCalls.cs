// Part of the server stand-in (the game's servers): the survey and the profile frame. An answer is
// kept per survey for the account (a later answer to the same survey replaces it). The frame
// chosen is kept as the badge of the character in play: a frame of FaceData (Category 2) that the
// account's VIP level opens (its VIPData row's PC_Frame rewards, VIPReward 5, as
// UserInfo.ApplyVIPRewardByVIPLevel adds them), plus the face in the badge's last three digits.
// The server keeps no VIP experience, so every account is at VIP level 0.
using System.Collections.Generic;
using masquerade_netmodule;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class GameCalls
    {
        const string FaceFrame = "2";
        const int VIPRewardFrame = 5;

        object SetSurveyInfo(Account a, JObject req)
        {
            a.SurveyAnswers[(int)req["mSurveyIndex"]] = (byte)req["mAnswerIndex"];
            return new Res_General_SetSurveyInfo();
        }

        object SetBadgeID(Account a, JObject req)
        {
            int frame = (int?)req["mFrameIndex"] ?? 0, face = (int?)req["mBadgeValue"] ?? 0;
            Dictionary<string, string> row = Row("FaceData", frame);
            List<int> rewards = DataTable.Ints(Row("VIPData", 0)["StructREWARDGROUP"]);
            int open = 0;
            for (int i = 0; i + 2 < rewards.Count; i += 3)
            {
                if (rewards[i] == VIPRewardFrame) open += rewards[i + 2];
            }
            CharacterInfo character = a.FindCharacter(a.SelectCharID);
            if (row == null || row["Category"] != FaceFrame || frame > open || face < 0 || face >= 1000 || character == null)
            {
                return Error(ErrBadRequest);
            }
            character.mBadgeID = frame + face;
            return new ResBase();
        }
    }
}
