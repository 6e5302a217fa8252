// The games services and cloud save objects of the game scene, as the scene and its prefabs hold
// them: RankingCloudAdapter with its inspector config, RankingLogin, NetworkChecker, the rank of the
// selected world on the main and restart menus, the rank of the centred world on the world menu,
// the cloud button's loading and conflict marks, and the cloud options screen where the player
// settles a conflict. The achievements themselves are the Play Console's side, defined here in the
// Google Play plug-in stand-in's cloud.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    public static class ServicesScene
    {
        /// <summary>The worlds' names, in world order (RCLeaderboard order).</summary>
        public static readonly string[] WorldNames = { "CUBUS", "DESERTUM", "SPHAERA" };

        /// <summary>The games-services IDs of the worlds' leaderboards, in world order.</summary>
        public static readonly string[] LeaderboardIds = { "leaderboard_cubus", "leaderboard_desertum", "leaderboard_sphaera" };

        /// <summary>
        /// The achievements that come in tiers: each tier is hidden until the one before it is
        /// unlocked, which reveals it.
        /// </summary>
        static readonly RCAchievement[][] Tiers =
        {
            new[] { RCAchievement.achievement_1k_racer, RCAchievement.achievement_2k_racer, RCAchievement.achievement_4k_racer, RCAchievement.achievement_10k_racer, RCAchievement.achievement_20k_racer },
            new[] { RCAchievement.achievement_cubus_master, RCAchievement.achievement_desertum_master, RCAchievement.achievement_sphaera_master },
            new[] { RCAchievement.achievement_long_distance_racer_1, RCAchievement.achievement_long_distance_racer_2, RCAchievement.achievement_long_distance_racer_3, RCAchievement.achievement_long_distance_racer_4, RCAchievement.achievement_long_distance_racer_5 },
            new[] { RCAchievement.achievement_rich_man_1, RCAchievement.achievement_rich_man_2, RCAchievement.achievement_rich_man_3, RCAchievement.achievement_rich_man_4, RCAchievement.achievement_rich_man_5 },
            new[] { RCAchievement.achievement_coins_collector_1, RCAchievement.achievement_coins_collector_2, RCAchievement.achievement_coins_collector_3, RCAchievement.achievement_coins_collector_4 }
        };

        /// <summary>
        /// Steps of the incremental achievements: GameOver adds the race's metres (scaled down for
        /// the higher tiers) and credits (scaled) to them.
        /// </summary>
        public const int IncrementalSteps = 10000;

        /// <summary>
        /// Call first in the game scene's building, before anything that wakes SaveLoadManager:
        /// adds RankingCloudAdapter (root) with its inspector config, and defines the achievements
        /// in the plug-in stand-in's cloud, as the Play Console holds them, so every start has them.
        /// </summary>
        public static RankingCloudAdapter AddAdapter()
        {
            var adapter = Go("RankingCloudAdapter").AddComponent<RankingCloudAdapter>();
            adapter.leaderboardsCfg = new LeaderboardCfg[WorldNames.Length];
            for (int i = 0; i < WorldNames.Length; i++)
                adapter.leaderboardsCfg[i] = new LeaderboardCfg { leaderboardEnum = (RCLeaderboard)i, leaderboardId = LeaderboardIds[i], leaderboardName = WorldNames[i] };
            var achievements = (RCAchievement[])Enum.GetValues(typeof(RCAchievement));
            adapter.achievementsCfg = Array.ConvertAll(achievements, a => new AchievementsCfg { achievementEnum = a, achievementId = a.ToString() });
            var reveals = new List<AchivementReveal>();
            foreach (RCAchievement[] tiers in Tiers)
                for (int i = 1; i < tiers.Length; i++)
                    reveals.Add(new AchivementReveal { achivementTrigger = tiers[i - 1], achivementToReveal = tiers[i] });
            adapter.hiddenAchievements = reveals.ToArray();

            foreach (RCAchievement a in achievements)
            {
                string name = a.ToString().Substring("achievement_".Length).Replace('_', ' ');
                bool incremental = name.StartsWith("long distance") || name.StartsWith("rich man");
                GooglePlayGamesCloud.DefineAchievement(a.ToString(), name, incremental ? IncrementalSteps : 0, reveals.Exists(r => r.achivementToReveal == a));
            }
            return adapter;
        }

        /// <summary>
        /// Call at the end of the menus' building, with every screen under canvas: adds
        /// RankingLogin and NetworkChecker (root), a RankingUpdater under MainMenu and RestartMenu
        /// and a RankingVisual under WorldMenu (their holders with RankingDeactivator), CloudButton
        /// on MainMenu/CloudButton, and fills the CloudOptions screen with CloudSaveConflictManager.
        /// </summary>
        public static void AddToGameScene(GameManager gm, Transform canvas)
        {
            Go("RankingLogin").AddComponent<RankingLogin>();
            Go("NetworkChecker").AddComponent<NetworkChecker>();
            Transform mainMenu = canvas.Find("MainMenu");
            Rank(gm, mainMenu);
            Rank(gm, canvas.Find("RestartMenu"));
            WorldRank(canvas.Find("WorldMenu"));
            CloudState(mainMenu.Find("CloudButton"));
            CloudOptions(canvas.Find("CloudOptions").GetComponent<MenuScreen>());
        }

        /// <summary>
        /// The player's place on the selected world's leaderboard with the world's name, up while
        /// signed in with a place; tapping it shows that leaderboard.
        /// </summary>
        static void Rank(GameManager gm, Transform screen)
        {
            var updater = Ui<RankingUpdater>("Rank", screen);
            var holder = Button("RankButton", updater.transform, gm.OnShowCurrentWorldRankingPressed);
            holder.gameObject.AddComponent<RankingDeactivator>();
            updater.holder = holder.gameObject;
            updater.text = Text("Place", holder.transform);
            var namer = Ui<WorldNamer>("World", holder.transform);
            namer.text = namer.gameObject.AddComponent<Text>();
            namer.worldNames = WorldNames;
            updater.worldNamer = namer;
        }

        /// <summary>The place on the centred world's leaderboard, with a button that shows it.</summary>
        static void WorldRank(Transform worldMenu)
        {
            var rank = Ui("Rank", worldMenu);
            rank.AddComponent<CanvasGroup>();
            var visual = rank.AddComponent<RankingVisual>();
            visual.holder = Ui("Holder", rank.transform);
            visual.holder.AddComponent<RankingDeactivator>();
            visual.rankingText = Text("Place", visual.holder.transform);
            visual.rankingButton = Button("WorldRankingButton", visual.holder.transform, visual.OnRankingPressed);
        }

        /// <summary>
        /// The main menu's cloud button: it can be pressed only while a cloud save conflicts with
        /// this device's, and marks a load going on or a conflict.
        /// </summary>
        static void CloudState(Transform button)
        {
            var cloud = button.gameObject.AddComponent<CloudButton>();
            cloud.conflictButton = button.GetComponent<Button>();
            cloud.holder = Ui("CloudState", button);
            cloud.loadingImage = Ui<Image>("Loading", cloud.holder.transform);
            cloud.conflictImage = Ui<Image>("Conflict", cloud.holder.transform);
        }

        /// <summary>The two saves side by side, each with the button that keeps it.</summary>
        static void CloudOptions(MenuScreen screen)
        {
            var manager = screen.gameObject.AddComponent<CloudSaveConflictManager>();
            manager.backButton = screen.backButton;
            manager.localInfo = SaveInfo(screen.transform, "Local", "本机存档");
            manager.cloudInfo = SaveInfo(screen.transform, "Cloud", "云端存档");
            Button("LocalSaveButton", screen.transform.Find("Local"), manager.ChooseLocalSave);
            Button("CloudSaveButton", screen.transform.Find("Cloud"), manager.ChooseCloudSave);
        }

        static CloudSaveConflictManager.SaveConflictInfo SaveInfo(Transform screen, string name, string title)
        {
            Transform panel = Ui(name, screen).transform;
            Text("Title", panel, title);
            return new CloudSaveConflictManager.SaveConflictInfo
            {
                shipCountText = Text("Ships", panel),
                upgradeCountText = Text("Upgrades", panel),
                worldCountText = Text("Worlds", panel),
                coinCountText = Text("Coins", panel),
                dateText = Text("Date", panel),
                timeText = Text("Time", panel)
            };
        }
    }
}
