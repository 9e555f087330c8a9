/*
 * Builds the scene in a fixed order. BuildAssets first registers every prefab, so later
 * Engine.FindAsset calls for the foods, CatBomb, FloatingText, Axe and the rest find them. Build
 * then makes the world objects and managers and stores the Canvas transform in the canvas field.
 * BuildScreens, BuildMap, BuildCheats and the screen helpers all parent to that field, so they can
 * only run after it is set. GameManager and GamePlayManager are created after the objects they
 * hold. Private fields are filled by name through Set, and Find gives Host lookups by exact name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LevelsData;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BeatTheFood.Example
{
    // Builds what the game's Unity scene holds, as blank placeholders: the managers, the camera, the walls,
    // the canvas with every screen and the controls that the scripts read, the map, and the prefabs that the
    // data names, registered as assets. Only what the scripts read is wired.
    public class Scene
    {
        /// <summary>
        /// Prefab names of the foods, in the order CacheManager.shapesPrefabs receives them.
        /// BuildAssets makes one food prefab and one "&lt;name&gt;PieceTemplate" for each.
        /// </summary>
        public static readonly string[] Foods = { "Burger", "Donut", "Hotdog", "Sushi" };
        /// <summary>
        /// BuildAssets makes knife prefabs Knife1 through Knife10.
        /// </summary>
        public const int KnifeCount = 10;
        /// <summary>
        /// Each WeaponPage prefab holds this many WeaponElement buttons.
        /// </summary>
        public const int WeaponsOnPage = 4;

        /// <summary>
        /// Set in Build before any screen, popup, map or cheat window is made, since all of those
        /// are parented to it. Host's Show lists its active children as screens.
        /// </summary>
        private Transform canvas;

        public void Build()
        {
            // Assets come first so the FindAsset lookups below return the prefabs.
            BuildAssets();

            // The camera is tagged MainCamera and placed 10 units back from the z 0 plane that the
            // other objects use.
            GameObject camera = Obj("Main Camera", null);
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.transform.position = new Vector3(0, 0, -10);

            GameObject player = Obj("Player", null);
            Player playerScript = player.AddComponent<Player>();

            // The static instance is cleared before a new LocalizationManager is added.
            LocalizationManager.instance = null;
            Obj("LocalizationManager", null).AddComponent<LocalizationManager>();
            Obj("GameSparkesManager", null).AddComponent<GameSparkesManager>();

            SettingsManager settings = Obj("SettingsManager", null).AddComponent<SettingsManager>();
            // Each sound is its own child object with an AudioSource. bossDeath and
            // lockChainSource are private, so Set writes them by name.
            settings.buttonSound = Sound("ButtonSound", settings.transform);
            settings.bombExplosion = Sound("BombExplosionSound", settings.transform);
            Set(settings, "bossDeath", Sound("BossDeathSound", settings.transform));

            SoundManager sounds = Obj("SoundManager", null).AddComponent<SoundManager>();
            Set(sounds, "lockChainSource", Sound("LockChainSound", sounds.transform));

            GameObject cacheObject = Obj("CacheManager", null);
            CacheManager cache = cacheObject.AddComponent<CacheManager>();
            cache.cacheParent = Obj("Cache", cacheObject.transform);
            // The food prefabs, in Foods order.
            cache.shapesPrefabs = Foods.Select(Engine.FindAsset).ToList();

            // The wheel sits at (0, 2), the same point as the GamePlayManager, with the
            // RotationFreezer as a child one unit above it.
            GameObject wheel = Obj("Wheel", null);
            wheel.transform.position = new Vector3(0, 2, 0);
            FoodTweener tweener = wheel.AddComponent<FoodTweener>();
            tweener.defaultSpeed = 100;
            tweener.timeBetweenChangeDirection = 2;
            Obj("RotationFreezer", wheel.transform).AddComponent<RotationFreezer>().transform.localPosition = new Vector3(0, 1, 0);

            // The cat starts inactive with its MeshRenderer off. Cat gets the skeleton through its
            // private catSkeletonAnimation field.
            GameObject catObject = Obj("Cat", null, false);
            catObject.tag = "Cat";
            Animator catAnimator = catObject.AddComponent<Animator>();
            catObject.AddComponent<MeshRenderer>().enabled = false;
            SkeletonMecanim skeleton = catObject.AddComponent<SkeletonMecanim>();
            Cat cat = catObject.AddComponent<Cat>();
            Set(cat, "catSkeletonAnimation", skeleton);
            cat.chawingSource = Sound("ChewingSound", catObject.transform);
            GameObject catsShadow = Obj("CatsShadow", null, false);

            // Three walls tagged Wall, each with a box collider: one above at y 9 and one on each
            // side at x -5 and 5.
            foreach (Vector3 place in new[] { new Vector3(0, 9, 0), new Vector3(-5, 0, 0), new Vector3(5, 0, 0) })
            {
                GameObject wall = Obj("Wall", null);
                wall.tag = "Wall";
                wall.transform.position = place;
                wall.AddComponent<BoxCollider2D>();
            }

            // The background uses the Background sprite; Host prints this object's scale.
            GameObject background = Obj("FullScreenSprite", null);
            background.AddComponent<SpriteRenderer>().sprite = Resources.GetSprite("Background");
            background.AddComponent<FullScreenSprite>();
            Obj("Rotator", null).AddComponent<Rotator>();

            // From here on, canvas is set and the canvas-parented helpers may be used.
            canvas = Obj("Canvas", null).transform;
            ((RectTransform)canvas).sizeDelta = new Vector2(Screen.width, Screen.height);

            // The shooter sits at (0, -6), 8 units below the wheel, and shoots straight up.
            GameObject shooterObject = Obj("Shooter", null);
            shooterObject.transform.position = new Vector3(0, -6, 0);
            Shooter shooter = shooterObject.AddComponent<Shooter>();
            shooter.weponShootingSoundSource = Sound("ShootingSound", shooterObject.transform);
            shooter.weaponsShadow = Obj("WeaponsShadow", shooterObject.transform);
            shooter.shootDirection = new Vector2(0, 1);
            shooter.accelerationOfShooting = 30;
            shooter.accelerationOfRotation = 1;

            // The fortune wheel starts hidden; its close button calls BackToPlaying.
            GameObject fortuneWheel = Obj("FortuneWheel", canvas, false);
            fortuneWheel.AddComponent<FortuneWheel>();
            Button(fortuneWheel.transform, "FortuneWheelCloseButton", fortuneWheel.GetComponent<FortuneWheel>().BackToPlaying);

            // The map has to exist before GameManager, which takes it below.
            MapController map = BuildMap();

            GameObject managers = Obj("GameManager", null);
            GameManager gameManager = managers.AddComponent<GameManager>();
            // maxHealthCount here and countOfMaxLife on GamePlayManager are both 2.
            gameManager.maxHealthCount = 2;
            gameManager.player = playerScript;
            gameManager.fortuneWheel = fortuneWheel;
            gameManager.map = map;
            gameManager.cacheManager = cache;

            GameObject gamePlay = Obj("GamePlayManager", null);
            gamePlay.transform.position = new Vector3(0, 2, 0);
            GamePlayManager gpm = gamePlay.AddComponent<GamePlayManager>();
            gpm.player = playerScript;
            gpm.wheel = wheel;
            gpm.foodTweener = tweener;
            gpm.missingGradient = Obj("MissingGradient", null).AddComponent<Animator>();
            gpm.catAnimator = catAnimator;
            gpm.catsShadow = catsShadow;
            gpm.foodHittingSound = Sound("FoodHittingSound", null);
            // CatBomb and the FloatingText prefab come from BuildAssets.
            gpm.catBomb = Engine.FindAsset("CatBomb");
            gpm.bombSprite = Resources.GetSprite("Bomb");
            gpm.timeBeforeCreatingFood = 0.5f;
            gpm.countOfMaxLife = 2;

            FloatingTextController floating = Obj("FloatingTextController", null).AddComponent<FloatingTextController>();
            floating.popupText = Engine.FindAsset("FloatingText").GetComponent<FloatingText>();
            floating.canvas = canvas.gameObject;

            // The object named Tweener carries a Tweener component; Host reports its angle and
            // rotationSpeed.
            Tweener spinner = Obj("Tweener", null).AddComponent<Tweener>();
            spinner.defaultSpeed = 100;
            spinner.accelerationTime = 1;

            BuildScreens(playerScript, cat.gameObject);
            // ShootPanel is made inside BuildScreens, so this lookup has to follow it; before
            // that, Find returns null.
            gpm.shootPanel = Find("ShootPanel");
            BuildCheats();
            BuildDebugSender();
        }

        private void BuildScreens(Player player, GameObject cat)
        {
            // The ScreenManager object is created inactive and turned active only at the end,
            // after every screen and popup field is filled.
            ScreenManager screens = Obj("ScreenManager", null, false).AddComponent<ScreenManager>();
            screens.blockScreen = Obj("BlockScreen", canvas, false);
            // Each popup is an inactive canvas child with one localized text. The key is the
            // second argument, and several popups share coming_soon.
            screens.bossFightPopup = Popup("BossFightPopup", "boss_fight");
            screens.beforeFortuneWheelPopup = Popup("BeforeFortuneWheelPopup", "fortune_wheel");
            screens.onAllLevelsCompletePopup = Popup("AllLevelsCompletePopup", "all_levels");
            screens.notAwailablePopup = Popup("NotAvailablePopup", "coming_soon");
            screens.weaponComingSoon = Popup("WeaponComingSoonPopup", "coming_soon");
            screens.comingSoon = Popup("ComingSoonPopup", "coming_soon");

            // The preloading screen is the only screen created active; every other one starts
            // hidden.
            PreloadingScreen preloading = MakeScreen<PreloadingScreen>("PreloadingScreen", true);
            preloading.loader = Image(preloading.transform, "Loader");
            preloading.loaderRotationSpeed = 120;
            preloading.noInternetPopup = Obj("NoInternetPopup", preloading.transform, false);
            preloading.continueButton = Button(preloading.transform, "ContinueWithoutInternetButton", preloading.ContinueWithoutInternet).gameObject;
            // The continue-without-internet button starts hidden.
            preloading.continueButton.SetActive(false);
            preloading.cat = cat;
            preloading.timeBetweenChecking = 1;
            screens.preloadingScreen = preloading;

            HomeScreen home = MakeScreen<HomeScreen>("HomeScreen");
            home.score = Text(home.transform, "BestScore");
            home.gold = Text(home.transform, "HomeGold");
            home.levelText = Text(home.transform, "HomeLevel", "level");
            home.progressImage = Image(home.transform, "HomeProgress");
            home.buttonSound = Sound("HomeButtonSound", home.transform);
            Button(home.transform, "PlayButton", home.OnPlayButtonTap);
            Button(home.transform, "HomeVideoButton", home.ShowRewardedAd);
            Text version = Text(home.transform, "VersionText");
            // The version text object also carries the VersionController that writes into it.
            version.gameObject.AddComponent<VersionController>().appVersionText = version;
            screens.homeScreen = home;

            SetUserNameScreen setName = MakeScreen<SetUserNameScreen>("SetUserNameScreen");
            setName.nameInputField = Obj("NameField", setName.transform).AddComponent<InputField>();
            // Any change to the name field clears the error text; Host's set command raises this
            // event.
            setName.nameInputField.onValueChanged.AddListener(value => setName.ClearErrorText());
            setName.errorText = Text(setName.transform, "NameError");
            Button(setName.transform, "SetNameButton", setName.SetUserName);
            screens.setUserNameScreen = setName;

            GameScreen game = MakeScreen<GameScreen>("GameScreen");
            game.score = Text(game.transform, "Score");
            game.gold = Text(game.transform, "Gold");
            // Life1 to Life4 are on the game screen; the boss screen below has three.
            game.lifes = Enumerable.Range(1, 4).Select(i => Image(game.transform, "Life" + i)).ToArray();
            game.progressBar = Image(game.transform, "LevelProgress");
            game.levelText = Text(game.transform, "LevelText", "level");
            game.showPauseScreen = true;
            game.player = player;
            game.backButton = Button(game.transform, "PauseButton", game.ShowPauseScreen);
            // Tapping ShootPanel calls Shooter.Instance.Shoot. This is how Host's tap fires a
            // knife and records it as in flight.
            Button(game.transform, "ShootPanel", () => Shooter.Instance.Shoot());
            // PlayField holds the Thrower that makes Axe copies; Host's touch command watches its
            // weapons list.
            Obj("PlayField", game.transform).AddComponent<Thrower>().weaponPrefab = Engine.FindAsset("Axe");
            screens.gameScreen = game;

            ContinueScreen cont = MakeScreen<ContinueScreen>("ContinueScreen");
            cont.countdownTime = 5;
            cont.priceForContinue = 30;
            // ContinueScreen's fields here are private, so each goes through Set. A mistyped name
            // throws MissingFieldException while the scene is built.
            Set(cont, "countdownImage", Image(cont.transform, "Countdown"));
            Set(cont, "countdownImageShadow", Image(cont.transform, "CountdownShadow"));
            Set(cont, "spendGoldButtonText", Text(cont.transform, "ContinuePrice"));
            Set(cont, "levelSliderText", Text(cont.transform, "ContinueLevel", "level"));
            Set(cont, "goldText", Text(cont.transform, "ContinueGold"));
            Set(cont, "levelSliderImage", Image(cont.transform, "ContinueProgress"));
            // The video button gets an Animator on its own object, and that Animator is what the
            // screen holds.
            Set(cont, "videoButtonAnimator", Button(cont.transform, "ContinueVideoButton", cont.OnWatchingVideo).gameObject.AddComponent<Animator>());
            Set(cont, "cryingCatAnimator", Obj("CryingCat", cont.transform).AddComponent<Animator>());
            Set(cont, "maxHealthButton", Button(cont.transform, "ContinueGoldButton", cont.OnBuyContinueByGold));
            Set(cont, "coundownSound", Sound("CountdownSound", cont.transform));
            screens.continueScreen = cont;

            BossDefeatedScreen boss = MakeScreen<BossDefeatedScreen>("BossDefeatedScreen");
            boss.killedBossForFortuneWheel = 3;
            // Gold prices: 30 for max health and 40 for max health plus one, matching the continue
            // screen's price of 30.
            boss.timeForUpdateSlider = 0.5f;
            boss.priceForMaxHealth = 30;
            boss.priceForMaxHealthAndOneMore = 40;
            boss.bossKilledSlider = Image(boss.transform, "BossesToFortuneWheel");
            // The fill toward the fortune wheel starts empty.
            boss.bossKilledSlider.fillAmount = 0;
            boss.maxHealthButton = Button(boss.transform, "MaxHealthGoldButton", boss.MaxHealthByGold);
            boss.maxHeathAndOneMoreButtonsByGold = Button(boss.transform, "MaxHealthPlusOneGoldButton", boss.MaxAndOneMoreHealthByGold);
            boss.maxHeathAndOneMoreButtonsByVideo = Button(boss.transform, "MaxHealthPlusOneVideoButton", boss.MaxHealthByVideo);
            boss.lifes = Enumerable.Range(1, 3).Select(i => Image(boss.transform, "BossScreenLife" + i)).ToArray();
            boss.maxHealthPriceText = Text(boss.transform, "MaxHealthPrice");
            boss.maxHeathAndOneMorePriceText = Text(boss.transform, "MaxHealthPlusOnePrice");
            boss.goldText = Text(boss.transform, "BossScreenGold");
            boss.progressBar = Image(boss.transform, "BossScreenProgress");
            boss.scoreText = Text(boss.transform, "BossScreenScore");
            boss.levelText = Text(boss.transform, "BossScreenLevel", "level");
            Button(boss.transform, "NextButton", boss.Next);
            Button(boss.transform, "BossScreenPauseButton", boss.ShowPauseScreen);
            screens.bossDefeatedScreen = boss;

            GameOverScreen over = MakeScreen<GameOverScreen>("GameOverScreen");
            over.scoreText = Text(over.transform, "GameOverScore");
            over.highscoreText = Text(over.transform, "HighscoreLabel", "highscore");
            over.highscoreNumber = Text(over.transform, "Highscore");
            over.levelText = Text(over.transform, "LevelLabel", "level");
            over.levelNumber = Text(over.transform, "LevelNumber");
            over.goldText = Text(over.transform, "GameOverGold");
            over.levelSliderText = Text(over.transform, "GameOverLevel", "level");
            over.levelSliderImage = Image(over.transform, "GameOverProgress");
            over.rewardButton = Button(over.transform, "RewardButton", over.OnTapRewardButton);
            // RewardText is a child of the reward button, not of the screen.
            over.rewardButtonText = Text(over.rewardButton.transform, "RewardText");
            over.mapButton = Button(over.transform, "GameOverMapButton", over.BackToMap);
            over.rewardCount = 10;
            over.countOfLosingForVideo = 3;
            Button(over.transform, "PlayAgainButton", over.PlayAgain);
            Button(over.transform, "GameOverBackButton", over.OnTapBackButton);
            Button(over.transform, "ShareButton", over.Share);
            screens.gameOverScreen = over;

            // The weapons, leaderboard and settings screens each put their opening button on the
            // home screen.
            screens.weaponsScreen = BuildWeaponsScreen(home);

            PauseScreen pause = MakeScreen<PauseScreen>("PauseScreen");
            pause.mapButton = Button(pause.transform, "PauseMapButton", pause.OpenMap);
            // Each off sign is an image inside its button and starts hidden.
            pause.soundOffSign = Image(Button(pause.transform, "PauseSoundButton", pause.SoundTrigger).transform, "SoundOffSign").gameObject;
            pause.soundOffSign.SetActive(false);
            pause.vibrationOffSign = Image(Button(pause.transform, "PauseVibrationButton", pause.VibrateTrigger).transform, "VibrationOffSign").gameObject;
            pause.vibrationOffSign.SetActive(false);
            Button(pause.transform, "ResumeButton", pause.BackToPlaying);
            screens.pauseScreen = pause;

            ShopScreen shop = MakeScreen<ShopScreen>("ShopScreen");
            shop.goldText = Text(shop.transform, "ShopGold");
            Button(shop.transform, "ShopBackButton", shop.Hide);
            // ShopButton lives on the home screen but opens the shop.
            Button(home.transform, "ShopButton", shop.Show);
            screens.shopScreen = shop;

            screens.leaderboardScreen = BuildLeaderboards(home);
            BuildSettings(home);

            // Each popup gets an OK button named after it that only hides that popup. foreach
            // gives each lambda its own popup variable.
            foreach (GameObject popup in new[] { screens.bossFightPopup, screens.comingSoon, screens.notAwailablePopup, screens.weaponComingSoon, screens.onAllLevelsCompletePopup, screens.beforeFortuneWheelPopup })
            {
                Button(popup.transform, popup.name + "OkButton", () => popup.SetActive(false));
            }
            screens.gameObject.SetActive(true);
        }

        private WeaponsScreen BuildWeaponsScreen(HomeScreen home)
        {
            WeaponsScreen weapons = MakeScreen<WeaponsScreen>("WeaponsScreen");
            ImageSlider slider = Obj("WeaponSlider", weapons.transform).AddComponent<ImageSlider>();
            // The slider takes its page and dot prefabs from the assets. The viewport is 1000 by
            // 1200, with Pages inside it and PageDots beside it.
            slider.countOfPages = 2;
            slider.pagePrefab = Engine.FindAsset("WeaponPage");
            slider.pagesCharacterPrefab = Engine.FindAsset("PageDot");
            slider.viewport = (RectTransform)Obj("Viewport", slider.transform).transform;
            slider.viewport.sizeDelta = new Vector2(1000, 1200);
            slider.pagesParent = (RectTransform)Obj("Pages", slider.viewport).transform;
            slider.pagesCharactersParent = (RectTransform)Obj("PageDots", slider.transform).transform;
            weapons.weaponShopSlider = slider;
            weapons.activeWeaponImage = Image(weapons.transform, "ActiveWeapon");
            weapons.goldText = Text(weapons.transform, "WeaponsGold");
            weapons.unlockButton = Button(weapons.transform, "UnlockButton", weapons.BuyWeapon);
            // The price text is a child of the unlock button.
            weapons.priceTextOnButton = Text(weapons.unlockButton.transform, "UnlockPrice");
            Button(weapons.transform, "WeaponsVideoButton", weapons.ShowRewardedAd);
            Button(weapons.transform, "WeaponsBackButton", weapons.Hide);
            Button(home.transform, "WeaponsButton", weapons.Show);
            return weapons;
        }

        private LeaderboardScreen BuildLeaderboards(HomeScreen home)
        {
            LeaderboardScreen boards = MakeScreen<LeaderboardScreen>("LeaderboardScreen");
            boards.leaderboardItemPrefab = Engine.FindAsset("LeaderboardItem");
            // The three boards start hidden. Each opening button shows its board and then asks for
            // that board's data, and each board's own close button hides it.
            boards.topScoreLeaderboard = Obj("TopScoreLeaderboard", boards.transform, false);
            boards.topLevelLeaderboard = Obj("TopLevelLeaderboard", boards.transform, false);
            boards.bossFightLeaderboard = Obj("BossFightLeaderboard", boards.transform, false);
            boards.topScoreLeaderboardContent = Obj("TopScoreContent", boards.topScoreLeaderboard.transform);
            boards.topLevelLeaderboardContent = Obj("TopLevelContent", boards.topLevelLeaderboard.transform);
            boards.bossFightLeaderboardContent = Obj("BossFightContent", boards.bossFightLeaderboard.transform);
            Button(boards.transform, "TopScoreButton", () => { boards.topScoreLeaderboard.SetActive(true); boards.GetTopScoreLeaderBoardData(); });
            Button(boards.transform, "TopLevelButton", () => { boards.topLevelLeaderboard.SetActive(true); boards.GetTopLevelLeaderBoardData(); });
            Button(boards.transform, "BossFightButton", () => { boards.bossFightLeaderboard.SetActive(true); boards.GetBossFightLeaderBoardData(); });
            Button(boards.topScoreLeaderboard.transform, "CloseTopScoreButton", boards.HideTopScoreLeaderboard);
            Button(boards.topLevelLeaderboard.transform, "CloseTopLevelButton", boards.HideTopLevelLeaderboard);
            Button(boards.bossFightLeaderboard.transform, "CloseBossFightButton", boards.HideBossFightLeaderboard);
            Button(boards.transform, "LeaderboardBackButton", boards.Hide);
            Button(home.transform, "LeaderboardButton", boards.Show);
            return boards;
        }

        private void BuildSettings(HomeScreen home)
        {
            SettingsScreen settings = MakeScreen<SettingsScreen>("SettingsScreen");
            settings.languageDropdown = Obj("LanguageDropdown", settings.transform).AddComponent<Dropdown>();
            // The listener ignores the new index and only calls OnChangeLanguage.
            settings.languageDropdown.onValueChanged.AddListener(value => settings.OnChangeLanguage());
            // The sound and vibration toggles are Buttons with a Slider added to the same object.
            // Host's Describe therefore prints them as buttons with a value.
            settings.soundToggle = Button(settings.transform, "SettingsSoundButton", settings.SoundTrigger).gameObject.AddComponent<Slider>();
            settings.soundFilledImage = Image(settings.soundToggle.transform, "SoundFill");
            settings.vibrationToggle = Button(settings.transform, "SettingsVibrationButton", settings.VibrateTrigger).gameObject.AddComponent<Slider>();
            settings.vibrationFilledImage = Image(settings.vibrationToggle.transform, "VibrationFill");
            Text(settings.transform, "SettingsTitle", "settings");
            Button(settings.transform, "FacebookButton", settings.AddFacebook);
            Button(settings.transform, "InstagramButton", settings.AddInstagram);
            Button(settings.transform, "SettingsBackButton", settings.Hide);
            Button(home.transform, "SettingsButton", settings.Show);
        }

        private MapController BuildMap()
        {
            // The map is an inactive canvas child and is its own panel.
            GameObject mapObject = Obj("Map", canvas, false);
            MapController map = mapObject.AddComponent<MapController>();
            map.mapPanel = mapObject;
            RectTransform content = (RectTransform)Obj("MapContent", mapObject.transform).transform;
            // The content is 4000 by 1920, wider than the screen. It sits inside a ScrollRect
            // sized to the screen, with a mask object of the same size.
            content.sizeDelta = new Vector2(4000, 1920);
            Set(map, "contentTransform", content);
            map._chatScrollRect = mapObject.AddComponent<ScrollRect>();
            map._chatScrollRect.content = content;
            map._chatScrollRectTransform = (RectTransform)mapObject.transform;
            map._chatScrollRectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
            map._chatScrollRectMaskTransform = (RectTransform)Obj("MapMask", mapObject.transform).transform;
            map._chatScrollRectMaskTransform.sizeDelta = new Vector2(Screen.width, Screen.height);

            List<Transform> waypoints = new List<Transform>();
            // Twenty waypoints in a row along x, two units apart: Waypoint i sits at (2i, 0), so
            // Waypoint19 is at x 38.
            for (int i = 0; i < 20; i++)
            {
                GameObject point = Obj("Waypoint" + i, content);
                point.transform.localPosition = new Vector3(i * 2, 0, 0);
                waypoints.Add(point.transform);
            }

            GameObject mapCatObject = Obj("MapCat", content);
            MapCat mapCat = mapCatObject.AddComponent<MapCat>();
            mapCat.rt = (RectTransform)mapCatObject.transform;
            Set(mapCat, "catSkeletonAnimation", mapCatObject.AddComponent<SkeletonMecanim>());
            // MapCat gets the full waypoint list through its private wayPoints field.
            Set(mapCat, "wayPoints", waypoints);
            map.catImage = mapCatObject;

            // level, its waypoint, its country
            int[,] buttons = { { 1, 0, 0 }, { 2, 5, 0 }, { 3, 10, 0 }, { 4, 16, 1 } };
            // Each row makes a LevelNButton at its waypoint's position. Level 4 sits on Waypoint16
            // at x 32 and is the only Japan level; the rest are USA. wayPoint and
            // startPointOnComplete get the same index.
            for (int i = 0; i < buttons.GetLength(0); i++)
            {
                GameObject buttonObject = Obj("Level" + buttons[i, 0] + "Button", content);
                buttonObject.transform.localPosition = waypoints[buttons[i, 1]].localPosition;
                buttonObject.AddComponent<Image>();
                buttonObject.AddComponent<Animator>();
                // Each level button carries a LockChain child with its own Image and Animator.
                GameObject chain = Obj("LockChain", buttonObject.transform);
                chain.AddComponent<Image>();
                chain.AddComponent<Animator>();
                MapButton mapButton = buttonObject.AddComponent<MapButton>();
                mapButton.level = buttons[i, 0];
                Set(mapButton, "wayPoint", buttons[i, 1]);
                Set(mapButton, "startPointOnComplete", buttons[i, 1]);
                Set(mapButton, "country", buttons[i, 2] == 1 ? GameManager.Countries.Japan : GameManager.Countries.USA);
                // The Button calls MapButton.OnButtonPressed. The object already has an Image,
                // which Host's pressable test reads.
                buttonObject.AddComponent<Button>().onClick.AddListener(mapButton.OnButtonPressed);
            }
            Button(mapObject.transform, "MapBackButton", map.BackToHomeScreen);
            Button(mapObject.transform, "MapVideoButton", map.ShowRewardedAd);
            return map;
        }

        private void BuildCheats()
        {
            // The cheat window starts hidden. Its FPS text starts off, and an FPSCounter writes
            // into that same Text.
            GameObject windowObject = Obj("CheatWindow", canvas, false);
            CheatWindow window = windowObject.AddComponent<CheatWindow>();
            window.fpsText = Text(windowObject.transform, "FPSText").gameObject;
            window.fpsText.AddComponent<FPSCounter>().fpsText = window.fpsText.GetComponent<Text>();
            window.fpsText.SetActive(false);
            window.vibrationWindow = Obj("VibrationWindow", windowObject.transform, false);
            Button(windowObject.transform, "ImmortalityButton", window.ChangeImmortality);
            Button(windowObject.transform, "FPSButton", window.ChangeFPSActivity);
            // The coins button always adds 40.
            Button(windowObject.transform, "CoinsButton", () => window.AddCoins(40));
            Button(windowObject.transform, "VibrationWindowButton", window.ShowVibrationWindow);
            Button(windowObject.transform, "CheatCloseButton", window.Hide);

            // OpenCheats sits outside the canvas and holds the combo 1, 2, 3, 4 and the window it
            // opens.
            OpenCheats cheats = Obj("OpenCheats", null).AddComponent<OpenCheats>();
            cheats.combo = new List<int> { 1, 2, 3, 4 };
            cheats.cheatWindow = window;
        }

        private void BuildDebugSender()
        {
            // Unlike the other canvas panels, this one is created active, so Show always lists it
            // with its three send buttons and the DebugData field that Exampl holds.
            GameObject sender = Obj("DebugSender", canvas);
            Exampl exampl = sender.AddComponent<Exampl>();
            exampl.data = Obj("DebugData", sender.transform).AddComponent<InputField>();
            Button(sender.transform, "SendScoreButton", exampl.SendScore);
            Button(sender.transform, "SendLevelButton", exampl.SendLevel);
            Button(sender.transform, "SendBossButton", exampl.SendBoss);
        }

        // The prefabs that the data and the scene name.
        private void BuildAssets()
        {
            // BuildingAssets is on for the whole method and turned off at its end. Each top-level
            // prefab made here is passed to Engine.RegisterAsset through Asset.
            Engine.BuildingAssets = true;
            for (int k = 1; k <= KnifeCount; k++)
            {
                Asset(Knife("Knife" + k));
            }

            GameObject beaten = Obj("BeatenPiece", null);
            beaten.AddComponent<Rigidbody2D>();
            BeatenFoodPiece beatenScript = beaten.AddComponent<BeatenFoodPiece>();
            beatenScript.rotationSpeed = 5;
            beatenScript.forceDirection = new Vector2(0, 3);
            Asset(beaten);

            foreach (string food in Foods)
            {
                // Pieces per food: Donut 6, Hotdog 3, Sushi 5, and any other food (here Burger) 4.
                Asset(Food(food, food == "Donut" ? 6 : food == "Hotdog" ? 3 : food == "Sushi" ? 5 : 4));
                GameObject template = Obj(food + "PieceTemplate", null);
                FoodPieceTemplate t = template.AddComponent<FoodPieceTemplate>();
                t.sprite = Resources.GetSprite(food + "Piece");
                // Every template points at the single BeatenPiece prefab.
                t.beatenFoodPieces = new[] { beaten };
                Asset(template);
            }

            for (int b = 1; b <= 4; b++)
            {
                // Boss1 to Boss4 get health 100 + 100 × b, that is 200, 300, 400 and 500.
                Asset(Boss("Boss" + b, 100 + 100 * b));
            }

            Asset(Obj("CatBomb", null));

            GameObject floating = Obj("FloatingText", null);
            // The floating text's Animator has a clip length of 0.5.
            floating.AddComponent<Animator>().clipLength = 0.5f;
            floating.AddComponent<Text>();
            floating.AddComponent<FloatingText>().animator = floating.GetComponent<Animator>();
            Asset(floating);

            GameObject item = Obj("LeaderboardItem", null);
            LeaderBoardItem itemScript = item.AddComponent<LeaderBoardItem>();
            itemScript.rankText = Text(item.transform, "Rank");
            itemScript.playerNameText = Text(item.transform, "PlayerName");
            itemScript.pointsText = Text(item.transform, "Points");
            Asset(item);

            GameObject page = Obj("WeaponPage", null);
            WeaponsTypeBlock block = page.AddComponent<WeaponsTypeBlock>();
            block.titleText = Text(page.transform, "WeaponPageTitle");
            // Each WeaponElement is its own Image and has a Lock image child; its Button calls
            // ClickOnElement.
            for (int i = 1; i <= WeaponsOnPage; i++)
            {
                GameObject element = Obj("WeaponElement", page.transform);
                WeaponShopElement shopElement = element.AddComponent<WeaponShopElement>();
                shopElement.itemImage = element.AddComponent<Image>();
                shopElement.lockImage = Image(element.transform, "Lock");
                element.AddComponent<Button>().onClick.AddListener(shopElement.ClickOnElement);
                block.shopElements.Add(shopElement);
            }
            Asset(page);

            GameObject dot = Obj("PageDot", null);
            dot.AddComponent<Image>();
            Asset(dot);

            // The axe prefab is a parent with a single child, AxeHead, which carries the tag, the
            // body, a 0.6 by 0.6 collider and AxeWaepon. Host's Touch takes child 0 of each thrown
            // axe, which is this head, and Hit waits for its disabled collider to turn on.
            GameObject axe = Obj("Axe", null);
            GameObject head = Obj("AxeHead", axe.transform);
            head.tag = "Axe";
            head.AddComponent<SpriteRenderer>();
            head.AddComponent<Rigidbody2D>();
            head.AddComponent<PolygonCollider2D>().points = Box(0.3f, 0.3f);
            head.GetComponent<PolygonCollider2D>().enabled = false;
            head.AddComponent<AxeWaepon>();
            Asset(axe);
            Engine.BuildingAssets = false;
        }

        /// <summary>
        /// The knife has a 0.2 by 1 collider. The Blade child's 0.2 by 0.5 collider is placed at
        /// local y 0.25, so it covers y 0 to 0.5, the upper half, and it starts disabled.
        /// </summary>
        private static GameObject Knife(string name)
        {
            GameObject knife = Obj(name, null);
            knife.tag = "Weapon";
            Rigidbody2D body = knife.AddComponent<Rigidbody2D>();
            PolygonCollider2D collider = knife.AddComponent<PolygonCollider2D>();
            collider.points = Box(0.1f, 0.5f);
            PolygonCollider2D blade = Obj("Blade", knife.transform).AddComponent<PolygonCollider2D>();
            blade.points = Box(0.1f, 0.25f);
            blade.transform.localPosition = new Vector3(0, 0.25f, 0);
            blade.enabled = false;
            Weapon weapon = knife.AddComponent<Weapon>();
            // Weapon's collider, body and blade references are private fields, set by name.
            Set(weapon, "_collider", collider);
            Set(weapon, "_rigidBody", body);
            Set(weapon, "_bladeCollider", blade);
            weapon.weaponAnimator = knife.AddComponent<Animator>();
            weapon.rikochetSound = knife.AddComponent<AudioSource>();
            // Handle is a separate child with a BoxCollider2D.
            weapon.handleCollider = Obj("Handle", knife.transform).AddComponent<BoxCollider2D>();
            weapon.damping = 10;
            weapon.desiredRotation = 1;
            return knife;
        }

        /// <summary>
        /// Pieces are spread evenly around the centre. Each sits 1.5 units out on a Wrapper turned
        /// 360·i/pieces degrees, so a Hotdog's three pieces are at 0, 120 and 240 degrees. Each
        /// piece is a trigger tagged FoodPiece and named Piece, which is the name Host's Show
        /// counts.
        /// </summary>
        private static GameObject Food(string name, int pieces)
        {
            GameObject food = Obj(name, null);
            Food foodScript = food.AddComponent<Food>();
            for (int i = 0; i < pieces; i++)
            {
                GameObject wrapper = Obj("Wrapper", food.transform);
                wrapper.transform.localRotation = Quaternion.Euler(0, 0, 360f * i / pieces);
                GameObject piece = Obj("Piece", wrapper.transform);
                piece.tag = "FoodPiece";
                piece.transform.localPosition = new Vector3(0, 1.5f, 0);
                piece.AddComponent<SpriteRenderer>();
                piece.AddComponent<PolygonCollider2D>().isTrigger = true;
                piece.AddComponent<FoodPiece>();
                foodScript.foodsPieces.Add(piece);
            }
            // pieceCount equals the number of pieces added to foodsPieces.
            foodScript.pieceCount = pieces;
            return food;
        }

        /// <summary>
        /// Bosses are tagged BOSS and have a 3 by 3 trigger collider; the BossHealth child holds
        /// their health slider.
        /// </summary>
        private static GameObject Boss(string name, float health)
        {
            GameObject boss = Obj(name, null);
            boss.tag = "BOSS";
            boss.AddComponent<SpriteRenderer>();
            PolygonCollider2D collider = boss.AddComponent<PolygonCollider2D>();
            collider.points = Box(1.5f, 1.5f);
            collider.isTrigger = true;
            Boss bossScript = boss.AddComponent<Boss>();
            bossScript.health = health;
            bossScript.anim = boss.AddComponent<Animator>();
            bossScript.healhtbar = Obj("BossHealth", boss.transform).AddComponent<Slider>();
            bossScript.soundSource = Sound("BossHitSound", boss.transform);
            Set(bossScript, "deathSound", Sound("BossDeathSound", boss.transform));
            bossScript.timeForSmoothUpdateSlider = 0.3f;
            return boss;
        }

        /// <summary>
        /// Returns the four corners of an axis-aligned box centred on the origin, counterclockwise
        /// from the lower left. The box is twice each half size, so Box(0.1f, 0.5f) is 0.2 wide and
        /// 1 tall.
        /// </summary>
        private static Vector2[] Box(float halfWidth, float halfHeight)
        {
            return new[] { new Vector2(-halfWidth, -halfHeight), new Vector2(halfWidth, -halfHeight), new Vector2(halfWidth, halfHeight), new Vector2(-halfWidth, halfHeight) };
        }

        private static void Asset(GameObject prefab)
        {
            Engine.RegisterAsset(prefab);
        }

        /// <summary>
        /// An inactive object is switched off before it gets a parent. SetParent with
        /// worldPositionStays false keeps the new object's identity local transform, so it lands on
        /// its parent's position.
        /// </summary>
        private static GameObject Obj(string name, Transform parent, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (!active)
            {
                go.SetActive(false);
            }
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        /// <summary>
        /// The screen component is added while its object is inactive, then the object is set to
        /// the requested state.
        /// </summary>
        private T MakeScreen<T>(string name, bool active = false) where T : BaseScreen
        {
            GameObject go = Obj(name, canvas, false);
            T screen = go.AddComponent<T>();
            go.SetActive(active);
            return screen;
        }

        /// <summary>
        /// Popups start hidden. Their text child is named after the popup plus Text and localized
        /// by textKey.
        /// </summary>
        private GameObject Popup(string name, string textKey)
        {
            GameObject go = Obj(name, canvas, false);
            Text(go.transform, name + "Text", textKey);
            return go;
        }

        /// <summary>
        /// A LocalizedText with the key is added only when a key is given; plain texts get none.
        /// </summary>
        private static Text Text(Transform parent, string name, string localizationKey = null)
        {
            GameObject go = Obj(name, parent);
            Text text = go.AddComponent<Text>();
            if (localizationKey != null)
            {
                go.AddComponent<LocalizedText>().key = localizationKey;
            }
            return text;
        }

        private static Image Image(Transform parent, string name)
        {
            return Obj(name, parent).AddComponent<Image>();
        }

        private static AudioSource Sound(string name, Transform parent)
        {
            return Obj(name, parent).AddComponent<AudioSource>();
        }

        /// <summary>
        /// Every button made here has an Image, so Host's pressable test reads that Image's
        /// raycastTarget.
        /// </summary>
        private static Button Button(Transform parent, string name, UnityAction onClick)
        {
            GameObject go = Obj(name, parent);
            go.AddComponent<Image>();
            Button button = go.AddComponent<Button>();
            button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>
        /// Matches the exact name, with no activity filter and no "(Clone)" handling, unlike
        /// Host.Named. The first object in Engine.AllSceneObjects order wins, or the result is null
        /// if none matches.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.AllSceneObjects().FirstOrDefault(go => go.name == name);
        }

        // A [SerializeField] private field, as the scene file would fill it.
        private static void Set(object target, string field, object value)
        {
            // Walks up the base types, because a private field declared in a base class is not
            // found through the derived type. The first class that declares the name gets the
            // value.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
            // No class in the chain declares the field, so building stops here instead of leaving
            // it unset.
            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
