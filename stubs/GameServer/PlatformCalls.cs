// Part of the server stand-in (the game's servers): the survey. An answer is kept per survey for
// the account (a later answer to the same survey replaces it).
using masquerade_netmodule;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class GameCalls
    {
        object SetSurveyInfo(Account a, JObject req)
        {
            a.SurveyAnswers[(int)req["mSurveyIndex"]] = (byte)req["mAnswerIndex"];
            return new Res_General_SetSurveyInfo();
        }
    }
}
