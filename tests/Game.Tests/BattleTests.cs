using System.Collections.Generic;
using System.Reflection;
using masquerade_netmodule;
using UnityEngine;
using Xunit;

/// <summary>
/// A battle as a new guest plays it: stage 1-1 started the way its start screen starts it once the
/// server has answered (that screen is not in the build yet), a room placed as the stage art would
/// hold it (a TriggerSpawn with two waves of monsters), and the player's skills from the touches.
/// </summary>
public class BattleTests
{
    const int Bandit = 2001001;
    const int IronSword = 101011002;
    const string Centre = "640 360";

    static Play EnterCity(string name)
    {
        Play play = new Play();
        play.Do("wait 3", "click UITitle.OnClick_HiveGuestLogin", "press UISimpleMsgBox(Clone)/grp_btn_two/btn_yes", "wait 1",
            "input UITitle._inputNickName " + name, "click UITitle.OnClick_OK_CreateNickName", "click UITitle.OnClick_GameStart", "wait 3");
        return play;
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static SpawnMob Mob(Transform parent, string name, bool isKey)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(0f, 0f, 2f);
        SpawnMob mob = go.AddComponent<SpawnMob>();
        Set(mob, "_npcIndex", Bandit);
        Set(mob, "_isKeyMonster", isKey);
        return mob;
    }

    // Stage 1-1 as UIPopupStartStage.RealGameStart starts it after the server's answer (its drop
    // list), with a room of two waves of one key bandit each around the player, if asked.
    static SpawnMob[] StartStage(Play play, bool withRoom)
    {
        GameMgr.Inst.ListDropItemInfo = new List<DropItemInfo> { new DropItemInfo { mDropIdx = 1, mDropItemID = IronSword, mDropItemCount = 1, mDropItemType = (int)ItemType.Equipment } };
        GameMgr.Inst.StageType = STAGE_TYPE.Normal;
        StageData stage = DataMgr.Inst.GetStageData(1201010001);
        Loading.Inst.LoadStage(stage.BackGroundScene_Name, stage.Prefap_Name, true, OPERATIONPOINT.Max, 0);
        play.Do("frames 1");
        if (!withRoom)
        {
            return null;
        }

        GameObject room = new GameObject("Room");
        room.transform.SetParent(StageMgr.Inst.Stage.transform, false);
        room.AddComponent<StageRoom>();
        GameObject trigger = new GameObject("TriggerSpawn");
        trigger.transform.SetParent(room.transform, false);
        trigger.AddComponent<BoxCollider>().size = new Vector3(10f, 10f, 10f);
        TriggerSpawn spawn = trigger.AddComponent<TriggerSpawn>();
        SpawnMob[] waves = { Mob(trigger.transform, "Wave1", true), Mob(trigger.transform, "Wave2", true) };
        List<TriggerSpawn.GroupSpawnMob> groups = new List<TriggerSpawn.GroupSpawnMob>();
        foreach (SpawnMob wave in waves)
        {
            groups.Add(new TriggerSpawn.GroupSpawnMob { ListGroupSpawnMob = new List<SpawnMob> { wave } });
        }
        Set(spawn, "_listGroupSpawnMob", groups);
        play.Do("frames 1");
        return waves;
    }

    static CommonChar Monster(SpawnMob wave)
    {
        return wave.GetComponentsInChildren<CommonChar>(true)[0];
    }

    static float HPBar(CommonChar monster)
    {
        foreach (UIProgressBar bar in InGameUIHandler.Inst.GetComponentsInChildren<UIProgressBar>(true))
        {
            if (bar.GetComponent<UIFollowTarget>().target == monster.transform) return bar.value;
        }
        return -1f;
    }

    // Touches the in-game UI until the monster dies.
    internal static int TouchUntilDead(Play play, CommonChar monster)
    {
        int touches = 0;
        while (!monster.IsDead() && touches < 200)
        {
            play.Do("touch Began " + Centre, "touch Ended " + Centre, "wait 0.2");
            touches++;
        }
        return touches;
    }

    [Fact]
    public void AStageLoadsItsSceneWithThePlayerATouchFiresItsSkillAndItClearsWithoutKeyMonsters()
    {
        using (Play play = EnterCity("Clear"))
        {
            StartStage(play, false);
            // the first frame of the stage: the game starts, the touch fires the combo skill's
            // bullet, and with no key monster in the blank art the stage is cleared
            play.Do("touch Began " + Centre);
            Assert.NotNull(GameObject.Find("Bullet(Clone)"));
            string screen = play.Do("screen");
            Assert.Contains("scene: Stage_EasternLerad", screen);
            CommonChar player = InGameMain.Inst.GamePlayer;
            Assert.Equal(GameMgr.Inst.UserInfo.ActiveCharacterSlot.CharProp, player.CharProp);
            Assert.True(player.CompareTag("Player"));
            Assert.True(InGameMain.Inst.IsCleared);
            Assert.NotNull(GameObject.Find("UIResultNormalStage"));
        }
    }

    [Fact]
    public void ThePlayersSkillsHitTheWavesTheShieldTakesAHitADeathDropsTheServersItemAndTheLastDeathClears()
    {
        using (Play play = EnterCity("Battle"))
        {
            SpawnMob[] waves = StartStage(play, true);
            CommonChar player = InGameMain.Inst.GamePlayer;
            CommonChar first = Monster(waves[0]), second = Monster(waves[1]);
            // the player stands in the trigger's box: the first wave is out, the second on standby
            Assert.True(first.gameObject.activeSelf);
            Assert.False(second.gameObject.activeSelf);
            Assert.False(InGameMain.Inst.IsCleared);

            // a touch on the in-game UI fires the combo skill: its bullet hits the bandit in front
            float life = first.Life;
            play.Do("touch Began " + Centre, "touch Ended " + Centre);
            Assert.True(first.Life < life);
            Assert.Equal(first.Life / life, HPBar(first), 3);
            Assert.Contains("UIBuffText/_lblBuffText: " + Mathf.RoundToInt(life - first.Life), play.Do("screen"));

            // a swipe up raises the poison shield: a bandit's hit on the player is taken by a shield
            play.Do("touch Began " + Centre, "touch Moved 640 420", "touch Ended 640 420");
            float playerLife = player.Life;
            player.gameObject.SendMessage("OnApplyDamage", new DamageInfo { Attacker = first });
            Assert.Equal(playerLife, player.Life);

            // the first death drops the server's item and lets the second wave out
            TouchUntilDead(play, first);
            Assert.Equal(1, StageMgr.Inst.TotalMonsterKillCount);
            Assert.True(second.gameObject.activeSelf);
            Assert.Single(player.StackSoulList);
            play.Do("wait 4");
            Assert.Equal(IronSword, GameMgr.Inst.UserInfo.GetItemMgr().DropItemList[0].mDropItemID);
            Assert.False(InGameMain.Inst.IsCleared);

            // a swipe down sends the soul orb at the second bandit
            life = second.Life;
            StackSoul orb = player.StackSoulList[0];
            play.Do("touch Began " + Centre, "touch Moved 640 300", "touch Ended 640 300", "wait 2");
            Assert.DoesNotContain(orb, player.StackSoulList);
            Assert.True(second.Life < life);

            // the last key monster's death clears the stage: the result screen of a normal stage
            TouchUntilDead(play, second);
            play.Do("frames 1");
            Assert.True(InGameMain.Inst.IsCleared);
            Assert.Equal(2, StageMgr.Inst.TotalMonsterKillCount);
            Assert.NotNull(GameObject.Find("UIResultNormalStage"));
        }
    }

    [Fact]
    public void TheNextStageStartedFromItsPopupEndsWithOnlyItsOwnPickups()
    {
        using (Play play = EnterCity("Drops"))
        {
            // the first stage's bandits fall, the first one's drop is picked up
            SpawnMob[] waves = StartStage(play, true);
            TouchUntilDead(play, Monster(waves[0]));
            TouchUntilDead(play, Monster(waves[1]));
            play.Do("wait 4");
            Assert.Single(GameMgr.Inst.UserInfo.GetItemMgr().DropItemList);

            // stage 1-1 again from its start popup, cleared on the blank art: the server takes its end
            string result = play.Do("click UIResultNormalStageClear.OnClick_RetryGame", "wait 3", "click UIPopupStartStage.OnGameStart", "wait 1", "frames 2", "wait 3", "screen");
            Assert.Contains("_uiResultNormalStageClear/_gainExp: 120", result);
            Assert.Empty(GameMgr.Inst.UserInfo.GetItemMgr().DropItemList);
        }
    }

    [Fact]
    public void TheDamageFollowsAttackArmorAndCriticalAndThePvPFactorHalvesIt()
    {
        using (Play play = EnterCity("Damage"))
        {
            SpawnMob[] waves = StartStage(play, true);
            CommonChar player = InGameMain.Inst.GamePlayer, bandit = Monster(waves[0]);
            CharacterProperty attacker = player.CharProp;
            // the combo skill: rate 1, melee; the bandit's armor 5 against level 1 with the scale 100
            float hit = attacker.GetAttackPower() * (1f - 5f / 105f) * (1f + attacker.GetMeleeDamageRate());
            float critical = attacker.GetCriticalDamage();
            DamageInfo info = new DamageInfo { Attacker = player, Victim = bandit, ActiveSKillData = DataMgr.Inst.GetActiveSkillData(1460360001), SkillDmgRate = 1f };
            for (int i = 0; i < 20; i++)
            {
                DamageResult result = new DamageResult();
                float damage = DamageCalculator.Calculate(info, ref result);
                float rate = result.IsCritical ? critical : 1f;
                Assert.InRange(damage, hit * 0.9f * rate - 0.01f, hit * rate + 0.01f);
            }

            GameMgr.Inst.StageType = STAGE_TYPE.PVP_PLUNDER;
            DamageResult pvp = new DamageResult();
            float halved = DamageCalculator.Calculate(info, ref pvp);
            float pvpRate = pvp.IsCritical ? critical : 1f;
            Assert.InRange(halved, hit * 0.45f * pvpRate - 0.01f, hit * 0.5f * pvpRate + 0.01f);
        }
    }

    [Fact]
    public void AZoneTriggerTakesThePlayerOnToTheNextStage()
    {
        using (Play play = EnterCity("Zone"))
        {
            StartStage(play, true);
            GameObject zone = new GameObject("TriggerZone");
            zone.transform.SetParent(StageMgr.Inst.Stage.transform, false);
            zone.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 4f);
            Set(zone.AddComponent<TriggerZone>(), "_nextSceneName", "Dungeon_Gold");
            Set(zone.GetComponent<TriggerZone>(), "_stagePrefabName", "Dungeon_Gold_1");
            Assert.Contains("scene: Dungeon_Gold", play.Do("frames 2", "screen"));
            Assert.Equal("Dungeon_Gold_1(Clone)", StageMgr.Inst.Stage.name);
        }
    }
}
