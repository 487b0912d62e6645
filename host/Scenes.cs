// The game's three scenes, as the editor would hold them: 0 "splash" (login, menu, research,
// strongholds, achievements), 1 the level buttons, 2 "battle". Each object carries the components
// and inspector values that the scripts read; buttons are bound to the scripts' handlers.
using UnityEngine;
using static Build;

static class Scenes
{
	public static void Register()
	{
		// Scene 0 is the one Game.Start loads; Look prints these names after the index.
		Engine.RegisterScene(0, "splash", Splash);
		Engine.RegisterScene(1, "levels", Levels);
		Engine.RegisterScene(2, "battle", Battle);
	}

	static void Splash()
	{
		// Every splash script sits on the one UI Root object, and each of their fields is wired by
		// hand from the objects built below.
		GameObject root = UI("UI Root", null);
		SplashGUI splash = root.With<SplashGUI>();
		LoginScript login = root.With<LoginScript>();
		Researcher researcher = root.With<Researcher>();
		FetchStrongholds strongholds = root.With<FetchStrongholds>();
		GameNetworkScript network = root.With<GameNetworkScript>();
		AchievementPointer achievements = root.With<AchievementPointer>();
		// The loader is given the AchievementPointer made on the line above, so that pointer must
		// be added first.
		root.With<AchievementLoader>(a => a.Achievements = achievements);
		PlayButton play = root.With<PlayButton>();

		// The chained assignment makes the local variable and splash.LoginView the same object.
		GameObject loginView = splash.LoginView = UI("LoginView", root);
		// TextInput returns the UIInput, but the login script is given its child label, named
		// LogUsername. Look reports that label's text on the input line.
		login.LogUsername = TextInput("UsernameInput", loginView, "LogUsername").label;
		login.LoginButton = Button("LoginButton", loginView, login, "DoLogin");
		login.ChooseDifferent = Label("ChooseDifferent", loginView, "Choose another name: 3 to 12 letters and digits").gameObject;
		// The tweens start disabled, so nothing moves or changes colour until a script enables
		// them; the colour tween starts from red.
		login.ChooseDifferent.With<TweenPosition>(t => t.enabled = false);
		login.ChooseDifferent.With<TweenColor>(t => { t.from = Color.red; t.enabled = false; });
		// Password login is its own group inside LoginView, with a second input and a button bound
		// to DoLoginandPassword.
		login.PasswordLogin = UI("PasswordLogin", loginView);
		login.LogPassword = TextInput("PasswordInput", login.PasswordLogin, "LogPassword").label;
		login.LoginWithPassButton = Button("LoginWithPassButton", login.PasswordLogin, login, "DoLoginandPassword");
		network.LoginGoogleButton = Button("GoogleLoginButton", loginView, network, "SignInGoogle");
		network.LoginGameCenterButton = Button("GameCenterButton", loginView);
		// The error message hangs from the root, not from LoginView, and starts inactive, so Look
		// leaves it out until a script shows it.
		login.LogErrorMess = Label("LogErrorMess", root, "Wrong name or password").gameObject;
		login.LogErrorMess.SetActive(false);
		login.NewVersionAlert = Label("NewVersionAlert", root, "A new version is available").gameObject;

		GameObject main = splash.MainView = UI("MainView", root);
		// These labels start empty, and Look skips empty labels, so they appear only once the
		// login script fills them.
		login.Wins = Label("Wins", main);
		login.Losses = Label("Losses", main);
		login.TotalBattles = Label("TotalBattles", main);
		login.TrophyLabel = Label("TrophyLabel", main);
		login.ResearchCoins = Label("ResearchCoins", main);
		// The login and network scripts hold the same avatar object.
		login.AvatarImage = network.AvatarImage = UI("AvatarImage", main);
		login.AvatarImage.With<DownloadTexture>();
		GameObject setPassword = splash.SetPasswordArea = UI("SetPasswordArea", main);
		login.SetPasswordLabel = TextInput("SetPasswordInput", setPassword, "SetPasswordLabel").label;
		login.SetEmailLabel = TextInput("SetEmailInput", setPassword, "SetEmailLabel").label;
		Button("SetPasswordButton", setPassword, login, "SetPassword");

		Button("ResearchButton", main, researcher, "GenerateGrid");
		researcher.ResearchGrid = UI("ResearchGrid", main);
		researcher.ResearchGrid.With<UIWidget>();
		researcher.ResearchGrid.With<ResetGrid>();
		researcher.researchNotification = UI("ResearchNotification", main);
		Label("ResearchCount", researcher.researchNotification);
		// The researcher writes its coins to the same two labels as the login script: TrophyLabel
		// and ResearchCoins.
		researcher.coinLabel = login.TrophyLabel;
		researcher.coinLabel2 = login.ResearchCoins;
		// Both tweens start disabled; when enabled, they run from yellow and from 1.5 times the
		// normal size.
		researcher.coinLabel2.gameObject.With<TweenColor>(t => { t.from = Color.yellow; t.enabled = false; });
		researcher.coinLabel2.gameObject.With<TweenScale>(t => { t.from = new Vector3(1.5f, 1.5f, 1); t.enabled = false; });

		Button("RefreshButton", main, researcher, "RefreshAll");
		strongholds.BattlesGrid = UI("BattlesGrid", main);
		strongholds.MatchesGrid = UI("MatchesGrid", main);
		Button("BuildStrongholdButton", main, splash, "BuildStronghold");
		Button("TutorialButton", main, splash, "StartTutorial");
		Button("PlayButton", main, play, "HitPlay");
		network.AchievementsButton = Button("AchievementsButton", main, network, "OpenAchievements");
		network.LetterboardButton = Button("LetterboardButton", main, network, "OpenLetterboardAll");
		network.StoreButton = Button("StoreButton", main).GetComponent<UIButton>();
		network.MultiplayerAlertArea = Label("MultiplayerAlertArea", main, "Sign in with Google Play to battle online").gameObject;
		GameObject profile = UI("ProfileAvatar", main);
		profile.With<SpriteRenderer>();
		profile.With<AvatarTexture>(a => a.url = "http://www.game.example/avatars/0.jpg");
	}

	static void Levels()
	{
		GameObject root = UI("UI Root", null);
		// With runs its setter at once, so s.ThisLevelID takes this pass's i, 1 to 6, even though
		// the lambda shares the loop variable. Each button also shows "Level i" on a child label,
		// so "click Level 4" finds it through Find's label fallback. Its LOCK child is what Look
		// reports as locked.
		for (int i = 1; i <= 6; i++)
		{
			GameObject button = Button("Level" + i, root);
			Label("Label", button, "Level " + i);
			SubmitLevels level = button.With<SubmitLevels>(s => { s.ThisLevelID = i; s.Lock = UI("LOCK", button); });
			button.GetComponent<UIButton>().onClick.Add(new EventDelegate(level, "HitLevel"));
		}
	}

	static void Battle()
	{
		// The ground box is centred at (250, -3) and measures 1000 by 6, so its top is at y 0 and
		// it spans x -250 to 750.
		GameObject ground = Obj("GroundPeice", null, 250, -3);
		ground.With<BoxCollider>(b => b.size = new Vector3(1000, 6, 4));
		ground.With<BoxCollider2D>(b => b.size = new Vector2(1000, 6));

		// The capital is built here by hand, not from the maintower prefab, and its Health has
		// IsOwner set, so Find prefers it and Look calls it mine. Centred at y 6 with a height of
		// 12, its bottom rests on the ground's top at y 0.
		GameObject capital = Obj("maintower", null, 30, 6);
		capital.tag = "UserObject";
		capital.With<SpriteRenderer>();
		capital.With<BoxCollider>(b => b.size = new Vector3(8, 12, 1));
		capital.With<BoxCollider2D>(b => b.size = new Vector2(8, 12));
		capital.With<Health>(h => h.IsOwner = true);
		capital.With<ChatParticipant>(c => c.prefab = (GameObject)Resources.Load("HUDText"));

		GameObject satellite = Obj("Satellite", null, 0, 80);
		satellite.With<Rigidbody2D>(r => r.gravityScale = 0);
		satellite.With<SpaceLauncher>(s => s.Launched = true);
		GameObject clouds = Obj("Clouds", null, 0, 40);
		clouds.With<SpriteRenderer>();
		clouds.With<ScrollingScript>(s => s.OffSpeed = 0.5f);

		GameObject cam = Obj("Main Camera", null, 30, 4);
		cam.tag = "MainCamera";
		// Obj placed the camera at z 0; this line moves it back to z -10, in front of the scene it
		// looks at.
		cam.transform.position = new Vector3(30, 4, -10);
		Camera camera = cam.With<Camera>(c => c.orthographicSize = 40);
		// Both tweens start disabled with a 3 second run, and when the position tween finishes it
		// calls TweenEnemy.FinishedTween.
		TweenPosition move = cam.With<TweenPosition>(t => { t.duration = 3; t.enabled = false; });
		TweenOrthoSize zoom = cam.With<TweenOrthoSize>(t => { t.duration = 3; t.enabled = false; });
		TweenEnemy intro = cam.With<TweenEnemy>(t => { t.thisCamera = camera; t.thisTweenPosition = move; t.thisTweenOrtho = zoom; });
		move.onFinished.Add(new EventDelegate(intro, "FinishedTween"));
		cam.With<Movements>();
		CameraPinchZoom pinch = cam.With<CameraPinchZoom>();
		cam.With<CameraShake>();
		GameObject placement = Obj("PlacementExact", cam);
		// The placement marker is a child of the camera. With the camera at (30, 4, -10), the
		// local position (0, 20, 10) puts it at world (30, 24, 0). It starts inactive, so Look and
		// Find miss it until a script activates it.
		placement.transform.localPosition = new Vector3(0, 20, 10);
		PointerPlace pointer = placement.With<PointerPlace>(p => p.MyCapitalTower = capital);
		pointer.PlacementCloud = Obj("PlacementCloud", placement);
		pointer.PlacementCloud.With<ParticleSystem>();
		placement.SetActive(false);

		GameObject root = UI("UI Root", null);
		// FuelGuageWidth 200 matches the width given to both fuel gauges below.
		MasterGUI master = root.With<MasterGUI>(m => { m.MyCapitalTower = capital; m.PlacementExactLocation = placement; m.FuelGuageWidth = 200; });
		PowerBars bars = root.With<PowerBars>();
		root.With<MyAmmo>();
		UnlockObjects unlock = root.With<UnlockObjects>();
		StrongBuilder builder = root.With<StrongBuilder>();
		UI("HUD", root).With<HUDRoot>();

		GameObject left = UI("LeftSide", root);
		GameObject buildings = master.BuildingMenu = UI("BuildingMenu", left);
		GameObject cannons = master.CannonMenu = UI("CannonMenu", left);
		GameObject aircraft = master.AirCraftMenu = UI("AirCraftMenu", left);
		GameObject ammo = master.AmmoMenu = UI("AmmoMenu", left);
		// Buy takes the menu, the button name, the prefab, the price and the power. Only the power
		// plant and the money generator start unlocked. Each power figure here equals the power
		// that the same prefab passes to Building.
		Buy(buildings, "PowerPlantIcon", "powerplant", 30, 0, false);
		Buy(buildings, "MoneyGenIcon", "MoneyGenerator", 25, 10, false);
		unlock.ComTowerIcon = Buy(buildings, "ComTowerIcon", "ComTower", 50, 15);
		unlock.BattleLabIcon = Buy(buildings, "BattleLabIcon", "BattleLab", 60, 20);
		unlock.LaunchPadIcon = Buy(buildings, "LaunchPadIcon", "LaunchPad", 40, 10);
		unlock.HealthRegen = Buy(buildings, "HealthRegen", "HealthRegen", 60, 20);
		unlock.RebarHoriIcon = Buy(buildings, "RebarHoriIcon", "RebarHori", 10, 0);
		unlock.RebarVertIcon = Buy(buildings, "RebarVertIcon", "RebarVert", 10, 0);
		unlock.HeavyRebarHori = Buy(buildings, "HeavyRebarHori", "HeavyRebarHori", 20, 0);
		unlock.HeavyRebarVert = Buy(buildings, "HeavyRebarVert", "HeavyRebarVert", 20, 0);
		unlock.AdvancedMoneyGen = Buy(buildings, "AdvancedMoneyGen", "HeavyMoneyGen", 80, 30);
		unlock.AdvancedPowerGen = Buy(buildings, "AdvancedPowerGen", "NukePowerGen", 90, 0);
		unlock.ShieldGenerator = Buy(buildings, "ShieldGenerator", "ShieldBuilding", 100, 40);
		unlock.BasicCannon = Buy(cannons, "BasicCannon", "Cannon", 40, 10);
		unlock.TallCannonIcon = Buy(cannons, "TallCannonIcon", "TallCannon", 60, 15);
		unlock.LaserCannon = Buy(cannons, "LaserCannon", "Laser", 80, 30);
		unlock.AntiAirCannon = Buy(cannons, "AntiAirCannon", "AntiAirCannon", 70, 20);
		unlock.ShortRangeMissileIcon = Buy(aircraft, "ShortRangeMissileIcon", "Missile", 50, 10);
		unlock.Missile2Icon = Buy(aircraft, "Missile2Icon", "Missile2", 60, 10);
		unlock.AirplaneIcon = Buy(aircraft, "AirplaneIcon", "AirPlane", 70, 10);
		unlock.JetPlaneIcon = Buy(aircraft, "JetPlaneIcon", "Jet", 90, 10);
		// Only the basic bullet starts unlocked, and the numbers are prices.
		unlock.BasicBUlletIcon = Ammo(ammo, "BasicBUlletIcon", "BulletBasic", 2, false);
		unlock.LongRangeBulletIcon = Ammo(ammo, "LongRangeBulletIcon", "LongRangeBullet", 5);
		unlock.TriBombIcon = Ammo(ammo, "TriBombIcon", "TriBomb", 8);
		unlock.EMPBombIcon = Ammo(ammo, "EMPBombIcon", "EMPBomb", 10);
		unlock.SmallNukeIcon = Ammo(ammo, "SmallNukeIcon", "SmallNuke", 25);
		// BuyAmmo writes its name and price over a placement under way, so an ammo tap ends it
		foreach (AmmoPurchase a in ammo.GetComponentsInChildren<AmmoPurchase>()) a.GetComponent<UIButton>().onClick.Add(new EventDelegate(master, "EndPlacement"));

		GameObject selected = Button("SelectedAmmo", root);
		// TotalTypes 5 matches the five ammo buttons and the five sprites; the sprites are blank.
		ChangeAmmo change = selected.With<ChangeAmmo>(c =>
		{
			c.TotalTypes = 5;
			c.BasicBullet = new Sprite();
			c.LongRangeBullet = new Sprite();
			c.TriBullet = new Sprite();
			c.EMPBomb = new Sprite();
			c.SmallNuke = new Sprite();
			c.BulletLabel = Label("BulletLabel", selected);
			c.BulletsAmount = Label("BulletsAmount", selected);
		});
		// SwitchAmmo is bound only after ChangeAmmo exists, since Button was called with no
		// target.
		selected.GetComponent<UIButton>().onClick.Add(new EventDelegate(change, "SwitchAmmo"));

		GameObject shoot = master.CannonShootMenu = UI("CannonShootMenu", root);
		Button("FireButton", shoot, master, "ShootSelected");
		// A hold control runs its first handler on press and its second on release. So "press
		// CannonLeft" calls RotateSelectedLeft, and "release CannonLeft" then calls StopSelected.
		Hold("CannonLeft", shoot, master, "RotateSelectedLeft", "StopSelected");
		Hold("CannonRight", shoot, master, "RotateSelectedRight", "StopSelected");
		Button("CloseShootMenu", shoot, master, "HideAllMenus");

		GameObject flight = master.AircraftFlightMenu = UI("AircraftFlightMenu", root);
		Button("AirplaneFireButton", flight, master, "DropBombSelected");
		Hold("AirRotLeft", flight, master, "FlyLeftSelected", "StopFlyRotateSelected");
		Hold("AirRotRight", flight, master, "FlyRightSelected", "StopFlyRotateSelected");
		Button("AirLiftUp", flight, master, "LiftUpSelected");
		Button("AirLiftDown", flight, master, "LandSelected");
		// Each gauge is nested in a holder and its name ends in Guage, so Look reports it as a
		// bar, with a width of 200 at first.
		UI("FuelGuage", UI("FlightFuelHolder", flight)).With<UI2DSprite>(s => s.width = 200);
		Label("AirplaneAltitudeLabel", flight);
		Label("AirplaneSpeedLabel", flight);

		// The missile menu is not handed to MasterGUI, and its hold controls use the same flight
		// handlers as the aircraft ones.
		GameObject missiles = UI("MissileFlightMenu", root);
		UI("MissileFuelGuage", UI("MissileFlightFuelHolder", missiles)).With<UI2DSprite>(s => s.width = 200);
		Label("MissileAltitudeLabel", missiles);
		Label("MissileSpeedLabel", missiles);
		Hold("MissileRotLeft", missiles, master, "FlyLeftSelected", "StopFlyRotateSelected");
		Hold("MissileRotRight", missiles, master, "FlyRightSelected", "StopFlyRotateSelected");

		Button("ExitButton", root, master, "OpenExitMenu");
		// ExitYes calls GoHome. ExitNo hides the menus through the same HideAllMenus as the other
		// close and cancel buttons.
		GameObject exit = master.ConfirmExitMenu = UI("ConfirmExitMenu", root);
		Button("ExitYes", exit, master, "GoHome");
		Button("ExitNo", exit, master, "HideAllMenus");

		// MasterGUI and PointerPlace share one placement icon area.
		GameObject icons = master.PlacementIconArea = pointer.PlacementIconArea = UI("PlacementIconArea", root);
		master.ConfirmObjectButton = Button("ConfirmObjectButton", icons, master, "ConfirmPlaceObject");
		Button("CancelPlacement", icons, master, "HideAllMenus");
		master.CostMoneyLabel = Label("CostMoneyLabel", root);
		master.CostEnergyLabel = Label("CostEnergyLabel", root);
		master.GameObjectText = Label("GameObjectText", root, "Choose something to build").gameObject;
		master.LightArea = UI("LightArea", root);
		master.LightArea.With<UI2DSprite>();
		// This label starts inactive, so Look shows the warning only once a script activates it.
		pointer.CannotPlaceHere = Label("CannotPlaceHere", root, "Cannot place here").gameObject;
		pointer.CannotPlaceHere.SetActive(false);

		bars.TotalHealthBar = UI("TotalHealthBar", root);
		// The total bars are 214 wide, and the current bars are given no width here. Once enabled,
		// the health tween ping-pongs toward red every half second.
		bars.TotalHealthBar.With<UI2DSprite>(s => s.width = 214);
		bars.TotalHealthBar.With<TweenColor>(t => { t.to = Color.red; t.style = UITweener.Style.PingPong; t.duration = 0.5f; t.enabled = false; });
		bars.CurrentHealthBar = UI("CurrentHealthBar", root);
		bars.CurrentHealthBar.With<UI2DSprite>();
		bars.TotalPowerBar = UI("TotalPowerBar", root);
		bars.TotalPowerBar.With<UI2DSprite>(s => s.width = 214);
		bars.CurrentPowerBar = UI("CurrentPowerBar", root);
		bars.CurrentPowerBar.With<UI2DSprite>();
		bars.MyMoneyLabel = Label("MyMoneyLabel", root).gameObject;
		// The win/lose window's labels start empty, so Look lists none of them until they are
		// filled.
		GameObject window = bars.WinLoseWindow = UI("WinLoseWindow", root);
		bars.Title = Label("Title", window);
		bars.Desc = Label("Desc", window);
		bars.Stars = UI("Stars", window);
		bars.NewCoinsTab = UI("NewCoinsTab", window);
		UI("NewCoinsIcon", bars.NewCoinsTab).With<UI2DSprite>();
		Label("NewCoins", bars.NewCoinsTab);
		bars.TotalCoinsTab = UI("TotalCoinsTab", window);
		Label("TotalCoins", bars.TotalCoinsTab);

		// The intro tween script is given the avatar area and the level label area.
		GameObject avatar = intro.BattleAvatarArea = UI("BattleAvatarArea", root);
		UI("AvatarFrame", avatar).With<UI2DSprite>();
		Label("VsLabel", avatar, "VS");
		UI("EnemyAvatar", avatar).With<DownloadTexture>();
		Label("EnemyName", avatar);
		intro.LevelLabelArea = UI("LevelLabelArea", root);
		Label("LevelLabel", intro.LevelLabelArea);
		pinch.SpaceViewButton = Button("SpaceViewButton", root);

		builder.SavedLabel = Label("SavedLabel", root, "Saved").gameObject;
		// The Saved label's colour tween starts disabled and runs from green.
		builder.SavedLabel.With<TweenColor>(t => { t.from = Color.green; t.enabled = false; });
		builder.SaveButton = Button("SaveButton", root, builder, "SaveMyObjects");
		builder.ResetButton = Button("ResetButton", root, builder, "ResetLayout");

		GameObject tutorial = UI("Tutorial", root);
		// The tutorial gets the root and the placement marker. All twelve of its messages are
		// built active, and each shows in Look while it stays active.
		tutorial.With<FirstLevelTutorial>(t =>
		{
			t.UIRoot = root;
			t.PlacementExact = placement;
			t.Popup0 = Label("Popup0", tutorial, "Welcome, commander! Let's build your stronghold.").gameObject;
			t.Popup1 = Label("Popup1", tutorial, "Build a money generator.").gameObject;
			t.Popup2 = Label("Popup2", tutorial, "Now build a power plant.").gameObject;
			t.Popup3 = Label("Popup3", tutorial, "Now build a cannon.").gameObject;
			t.Popup4 = Label("Popup4", tutorial, "Tap your cannon.").gameObject;
			t.Popup5 = Label("Popup5", tutorial, "Buy a basic bullet.").gameObject;
			t.Popup6 = Label("Popup6", tutorial, "Turn your cannon toward the enemy.").gameObject;
			t.Popup7 = Label("Popup7", tutorial, "Pinch to zoom all the way out.").gameObject;
			t.Popup8 = Label("Popup8", tutorial, "Drag over to the enemy's stronghold.").gameObject;
			t.Popup9 = Label("Popup9", tutorial, "Well done! You are ready for battle.").gameObject;
			t.PlaceMeDialog = Label("PlaceMeDialog", tutorial, "Tap the tick to build it here.").gameObject;
			t.ScrollDialog = Label("ScrollDialog", tutorial, "Drag to a free spot near your capital.").gameObject;
		});
	}

	// A purchase button: the building it places, its price and the power it needs; locked until
	// UnlockObjects opens it.
	static GameObject Buy(GameObject menu, string name, string prefab, int cost, int power, bool locked = true)
	{
		// Every purchase button gets a LOCK child, which Look shows as locked while it is active,
		// and IsLocked is set from the flag.
		GameObject button = Button(name, menu);
		UI("LOCK", button);
		(float w, float h) = Prefabs.Size[prefab];
		// Size gives half extents for placement: Cannon (4, 3) gives an objwidth of 2 and an
		// IncreaseYAmount of 1.5. PowerUsed is kept as text, "10" for 10.
		ObjectPurchases purchase = button.With<ObjectPurchases>(p =>
		{
			p.ObjectName = p.ResourceName = prefab;
			p.MoneyCost = cost;
			p.PowerUsed = "" + power;
			p.objwidth = w / 2;
			p.IncreaseYAmount = h / 2;
			p.IsLocked = locked;
		});
		button.GetComponent<UIButton>().onClick.Add(new EventDelegate(purchase, "ChooseObjects"));
		return button;
	}

	/// <summary>
	/// Works like Buy, but adds an AmountLabel child and binds BuyAmmo on click. Battle then adds
	/// EndPlacement to each ammo button after BuyAmmo, so BuyAmmo runs first.
	/// </summary>
	static GameObject Ammo(GameObject menu, string name, string ammo, int cost, bool locked = true)
	{
		GameObject button = Button(name, menu);
		UI("LOCK", button);
		AmmoPurchase purchase = button.With<AmmoPurchase>(a =>
		{
			a.AmmoName = ammo;
			a.MoneyCost = cost;
			a.IsLocked = locked;
			a.AmountLabel = Label("AmountLabel", button);
		});
		button.GetComponent<UIButton>().onClick.Add(new EventDelegate(purchase, "BuyAmmo"));
		return button;
	}
}
