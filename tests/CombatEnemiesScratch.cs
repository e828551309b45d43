using System.Linq;
using System.Reflection;
using com.lanbenex;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CombatEnemiesScratch
    {
        [Fact]
        public void Probe()
        {
            if (TestGame.Isolated()) return;
            var w = new System.IO.StreamWriter("/tmp/cb3-probe.txt");
            var shell = TestGame.Booted();
            shell.Tap("UIManager/MainPage", "MainPage.OnFirstBtnClick");
            Engine.Seconds(1f);
            shell.Tap("UIManager/MapViewPage", "MapViewPage.OnBtnGoOnClick");
            Engine.Seconds(1f);
            shell.Tap("UIManager/PrepareViewPage", "PrepareViewPage.OnBtnStartClick");
            Engine.Until(() => Application.loadedLevelName == "ZLevel.1.1.0" && WaveManager.Instance != null && LevelManager.IsSceneDoneLoaded && AgentPlayer.Player != null && PlayerController.WeaponsCtrl != null && PlayerController.WeaponsCtrl.IsReady, 3000);
            int n0 = Engine.Errors.Count;
            WaveManager.Instance.IsSkipAi = false;
            var spawn = new SpawnModel { ID = "Tank_01", Points = new[] { "SpawnPoint_2" }, Level = 1 };
            typeof(WaveManager).GetMethod("Spawn", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(WaveManager.Instance, new object[] { spawn });
            WaveManager.Instance.IsSkipAi = true;
            Engine.Frames(3);
            var t = Object.FindObjectOfType<AgentEnemyWarGear>();
            var wc = t.GetComponent<EnemyWarGearWeaponController>();
            t.Animator.SetFloat(GlobalKeys.ANIMATOR_HASH_CHANGE_WEAPON_PROGRESS, 1f);
            var count = typeof(AIAttackState).GetField("AttackCount", BindingFlags.Instance | BindingFlags.NonPublic);
            var canExit = typeof(AIAttackState).GetField("CanExit", BindingFlags.Instance | BindingFlags.NonPublic);
            for (int i = 0; i < 600; i++)
            {
                Engine.Frames(1);
                var st = t.StateMachine?.currentState;
                w.WriteLine(Time.time + " st " + st?.GetType().Name + " cnt " + (st is AIAttackState ? count.GetValue(st) + " exit " + canExit.GetValue(st) : "") + " wi " + wc.CurrentWeaponIndex + " chg " + wc.ChangingWeapon + " last " + wc.IsLastWeapon() + " n " + wc.Weapons.Length);
            }
            foreach (var e in Engine.Errors.Skip(n0)) w.WriteLine(e.ToString());
            w.Close();
        }
    }
}
