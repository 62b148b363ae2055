using UnityEngine;
using System;
using System.IO;

[Serializable]
public class GameManagerScript: MonoBehaviour
{

	//Scene manager	
	[HideInInspector]
	public SceneManagerScript SManager;
	
	//Interface
	[HideInInspector]
	public GameInterfaceScript gameInterface;
	
	ConfirmBoxScript confirmBox;
	
	//STONES
	[HideInInspector]
	public GameObject currentStone;
	
	StoneScript currentStoneScript;
	
	//CAMERA
	
	[HideInInspector]
	public GameObject mainCamera; //Main camera

	MainCameraScript mainCameraScript;						//Script for camera

	[HideInInspector]
	public GameObject secondCamera; //Second camera

	ScriptingCamera SKScriptingCamera;						//Script for camera

	SecondCameraScript SKMainScript;						//Script for second camera
	//SOUND
	SoundManager soundManager;

	//CONTROL
	
	[HideInInspector]
	public ComputerHelpHandScript helpHand;
	
	Localization texts;
	
	[HideInInspector]
	public bool selectCurrentStone;
	
	[HideInInspector]
	public bool selectAngularArrow;

	[HideInInspector]
	public bool currentPlayerWent;					//Заща, что игрок совершил броск. Т.е. пересек линию решунд
	
	[HideInInspector]
	public bool currentPlayerPushedStone;			//Он же, только в текущем броске. Но про бросок, а не про пересечение линии

	[HideInInspector]
	public Vector3 forceVec;						//Вектор силы, который прилагается к камню
	
	Vector3 startForceDir;

	Vector3 touchPoint;

	[HideInInspector]
	public bool sweeping;							//Идет ли в данный момент подметание ледового поля
	Vector3 lastSweepPos;			
	Vector2 lastSweepScreenPos;

	Vector3 lastSweepLean;
	
	Vector3 lastTouchPos;
	
	float sweepLean;
	float timeSinceLastSweep;

	[HideInInspector]
	public bool shouldCallShowShoot;

	[HideInInspector]
	public bool shouldCallPerformShoot;

	[HideInInspector]
	public bool shouldCallSweeping;

	//SWEEPERS

	Vector3 firstSweepPosition;
	Vector3 secondSweepPosition;

	//GAME
	
	[HideInInspector]
	public GamePhase gamePhase;						//фаза игры
	
	[HideInInspector]
	public GameState gameState;						//состояние игры

	[HideInInspector]
	public Vector3 startStoneVelocity;				//Начальная(сложенная по каждой координате) скорость камня

	[HideInInspector]
	public float biasAngularFactor;					//Текущий коэффициент приложения вращения

	[HideInInspector]
	public float lastSelectAngle;					//Последний выбранный при выборе направления вращения угол
	
	public PlayerName winning;						//Победивший за текущий END

	[HideInInspector]
	public int firstPlayerPusherIndex;				//Текущий индекс спрайта толкаля для первого игрока

	[HideInInspector]
	public int secondPlayerPusherIndex;				//Текущий индекс спрайта толкаля для второго игрока

	[HideInInspector]
	public bool firstPusherPushFirst;				//Был ли использован первый спрайт у первого игрока для текущего кона?

	[HideInInspector]
	public bool secondPusherPushFirst;				//Был ли использован первый спрайт у второго игрока для текущего кона?

	int maxSweepCount;								//Максимально-возможное кол-во записей о подметании за текущий кон
	int sweepCountForSlur;							//Из всех подметаний, за текущий жиск камня, на какое кол-во из них влияет движение рук. Т.е. сколько замедлений может быть сделано при помощи щеток
	float minSweepLength;							//Минимально-доступное расстояние между последним подметанием и текущим. Не особо нужно, а сделал так, чтобы разгрузить текущий MonoBehaviour
	float sweepTime;								//Каждые кол-ов секунд будет обновляться циферка. Подметание
	float maxForceAngle; 							//Максимально-доступный угол, под которым можно бросать камень, с помощью названного силового вектора
	float dropLine;									//Расстояние, после которого прыгун начинает тормозить
	float skipSpeed;
	float skipStopTime;								//Время с которого прыгун выпускает камень до тех пор, пока не остановится
	float sweepersDriveUpTime;						//Время за которое подметальщики подедут к камню
	float moveStartStoneLength;						//Минимально необходимое расстояние между старотовым положением камня
	float timeForShoot;								//Время на формирование выстрела
	float minShowForceArrow;						//Минимально необходимое расстояние между начальным положением камня и текущим
	
	Vector3[] sweeps;								//Записи о подметании за текущий кон
	Vector3[] nearSweeps;							//Записи о подметании в эффективном радиусе от текущего камня, за кон
	[HideInInspector]
	public int sweepCount;							//Подметаний за кон	
	
	//PLAYERS
	
	//Искус. Инт
	public ComputerPlayer computerPlayer;

	//Первый из игроков
	public Player firstPlayer;						//1st player
	
	//Второй из игроков
	public Player secondPlayer;						//2nd player
	

	//STATE VARIABLES
	[HideInInspector]
	public int nextStoneName;				//текущее значение имени для камня
	
	[HideInInspector]
	public int totalPushStone;				//количество брошенных камней за текущий кон
	
	[HideInInspector]
	public int endPlayed;					//сколько играли KÖNE
	
	public Player currentPlayer;					//текущий игрок
	
	public Player nextStartPlayer;					//следующий стартовый игрок KÖNE
	
	Player gameWinner;						//победитель игры


	bool firstWin;

	
	//TOURNAMENT
	public TournamentManager tournamentManager;
	
	private bool isFirstStart;

	public float angularForce; //value of angular force
	
	float skipDamping; //authentic "damping ratio"

	//current damping time

	[HideInInspector]
	public float sweepersCurrentTime;
	
	[HideInInspector]
	public SkipPhase skipPhase; //phase of skip animation
	
	[HideInInspector]
	public SweepPhase sweepPhase; //phase of sweep animation
	
	AnimationState lastFirstSweeperAnim;
	AnimationState lastSecondSweeperAnim;

	SMAudioSource slideAudioSource; //sound source for slide
	
	float pauseTime; //time to pause game
	
	float currentComputerSweepTime;
	bool computerSweepLeft;
	
	[HideInInspector]
	public bool showComputerHandHelp; //show hand with demonstration power
	
	bool showedDemo; //показывали демку или нет
	
	int automaticShootMask; //маска для показа сообщений и выполнения действий

	Vector3 startMainCameraPosition; //starting camera position

	Quaternion startMainCameraRotation; //starting camera rotation

	Rect sweepRect;

	[HideInInspector]
	public bool movedHog;

	[HideInInspector]
	public bool movedBackLine;

	[HideInInspector]
	public bool movedHouseLine;

	#region Constants

	public GameManagerScript(): base()
	{
		//constant for fixed update
		maxSweepCount = 200;
	
		sweepCountForSlur = 10;
	
		minSweepLength = 0.3f;

		//Каждые кол-во секунд будет обновляться циферка. Подметание
		sweepTime = 0.1f;

		maxForceAngle = 20;
	
		dropLine = 7.6f;
	
		skipSpeed = 3;
	
		skipStopTime = 2;
	
		sweepersDriveUpTime = 2;
	
		moveStartStoneLength = 0.2f;
	
		timeForShoot = 30;
	
		startMainCameraPosition = new Vector3(2.375f, 2f, 0.7f); //starting camera position
	
		startMainCameraRotation = new Quaternion(0.3f, 0, 0, 1); //starting camera rotation
	}
	#endregion

	public virtual string MeterToFoot(float metr)
	{
		return (metr / 0.3048f).ToString("f2");
	}
	
	#region Functions for load and save
	
	/// <summary>
	/// Every field is written in a fixed order that LoadGame reads back one for one; adding,
	/// removing or reordering a write here without the matching read there misaligns every later
	/// value in the file.
	/// </summary>
	public virtual void SaveGame()
	{
		// FileMode.Create truncates any previous save, so a failure partway through leaves a short
		// file that LoadGame will fail to read past.
		FileStream file = new FileStream(Global.GetDocumentsPath() + Global.gameFile, FileMode.Create);
		
		BinaryWriter stream = new BinaryWriter(file);
		
		//Флаги для выбора().... //
		stream.Write((int)Global.gameMode);
		stream.Write((int)Global.teamSexType);
		stream.Write(Global.stoneCount);
		stream.Write(Global.endCount);
		stream.Write((int)Global.firstCountry);
		stream.Write((int)Global.secondCountry);
		stream.Write((int)Global.firstColor);
		stream.Write((int)Global.secondColor);
		stream.Write((int)Global.difficultyLevel);
		// Global match settings come first so LoadGame restores mode, stone count and end count
		// before any player or scene data that depends on them is rebuilt.
		stream.Write(Global.playTournament);
		
		//флаги ... //
		stream.Write(selectCurrentStone);
		stream.Write(currentPlayerWent);
		stream.Write(currentPlayerPushedStone);
		stream.Write(shouldCallShowShoot);
		stream.Write(shouldCallPerformShoot);
		stream.Write(shouldCallSweeping);
		stream.Write(firstPusherPushFirst);
		stream.Write(secondPusherPushFirst);
		stream.Write(movedHog);
		stream.Write(movedBackLine);
		stream.Write(movedHouseLine);
		stream.Write(showComputerHandHelp);
		stream.Write(isFirstStart);
		stream.Write(firstWin);
		
		//Текущая фаза игры //
		stream.Write((int)gamePhase);
		//Состояние игры //	
		stream.Write((int)gameState);
		//фаза камня при выбросе //
		stream.Write((int)skipPhase);
		//фаза камня при подметании //
		stream.Write((int)sweepPhase);

		//целочисленные переменные //
		stream.Write(endPlayed);
		stream.Write(nextStoneName);
		stream.Write(totalPushStone);
		stream.Write(firstPlayerPusherIndex);
		stream.Write(secondPlayerPusherIndex);
		stream.Write(automaticShootMask);
		// Enums are stored as their int values; renumbering GamePhase, GameState, SkipPhase,
		// SweepPhase or PlayerName changes the meaning of existing save files.
		stream.Write((int)winning);
		
		///плавающие переменные //
		stream.Write(biasAngularFactor);
		stream.Write(angularForce);
		stream.Write(lastSelectAngle);
		stream.Write(skipDamping);
		stream.Write(sweepersCurrentTime);
		
		//точки //
		GFunc.WriteVector3(stream, forceVec);
		GFunc.WriteVector3(stream, startForceDir);
		
		//Вектор //
		GFunc.WriteVector3(stream, startStoneVelocity);
		
		//игроки //
		firstPlayer.SaveToStream(stream);
		secondPlayer.SaveToStream(stream);
		
		//Сравнения //
		stream.Write(currentPlayer == firstPlayer);
		// If nextStartPlayer is null, as after ResetGame, this writes false and LoadGame restores
		// it as secondPlayer.
		stream.Write(nextStartPlayer == firstPlayer);

		//камеры //
		mainCameraScript.SaveToStream(stream);
		
		SKScriptingCamera.SaveToStream(stream);

		//помощь //
		helpHand.SaveToStream(stream);
		
		//Трансформация и анимация пульки //
		GameObject objSkip = (GameObject) SManager.playerSkip;
		
		GFunc.WriteVector3(stream, (objSkip.transform.position));
		
		GFunc.WriteQuaternion(stream, (objSkip.transform.rotation));
		
		stream.Write(objSkip.animation.isPlaying);
		
		// The saved time is the normalized position within whichever clip matches the skip phase;
		// Init has no clip and saves 0.
		float normTime = 0;
		
		if(skipPhase == SkipPhase.PushStone)
			normTime = objSkip.animation["jump"].normalizedTime;
		if(skipPhase == SkipPhase.SlideWithStone)
			normTime = objSkip.animation["slide"].normalizedTime;
		// Every phase from DropStone on, including DropedStone and Stoping, uses the drop clip, so
		// LoadGame must map phases to clips the same way.
		if((int)skipPhase >= (int)SkipPhase.DropStone)
			normTime = objSkip.animation["drop"].normalizedTime;
		
		stream.Write(normTime);

		GFunc.WriteVector3(stream, (SManager.playerFirst.transform.position));
		
		GFunc.WriteQuaternion(stream, (SManager.playerFirst.transform.rotation));
		
		GFunc.WriteVector3(stream, (SManager.playerSecond.transform.position));
		
		GFunc.WriteQuaternion(stream, (SManager.playerSecond.transform.rotation));
		
		// The scene manager writes the stones after the sweeper transforms and before the computer
		// player; LoadGame must read in this same order.
		SManager.SaveToStream(stream, currentStone);
		
		computerPlayer.SaveToStream(stream);

		stream.Close();
		
		file.Close();
		
		// The tournament state is saved to its own store, so it is only written when a tournament
		// is being played.
		if(Global.playTournament == true)
			tournamentManager.Save();
	}
	
	//function loads current game from file
	public virtual void LoadGame()
	{
		// FileMode.Open throws if no save exists; callers must only load when the file is present.
		using FileStream file = new FileStream(Global.GetDocumentsPath() + Global.gameFile, FileMode.Open);
		
		BinaryReader stream = new BinaryReader(file);
		
		Global.gameMode = (GameMode)stream.ReadInt32();
		Global.teamSexType = (TeamSexType)stream.ReadInt32();
		
		Global.stoneCount = stream.ReadInt32();
		Global.endCount = stream.ReadInt32();
		
		Global.firstCountry = (TeamCountry)stream.ReadInt32();
		Global.secondCountry = (TeamCountry)stream.ReadInt32();
		
		Global.firstColor = (StoneColor)stream.ReadInt32();
		Global.secondColor = (StoneColor)stream.ReadInt32();
		
		Global.difficultyLevel = (DifficultyLevel)stream.ReadInt32();
		
		// Global.playTournament is read back first and decides at the end whether tournament data
		// is loaded too.
		Global.playTournament = stream.ReadBoolean();
		
		selectCurrentStone = stream.ReadBoolean();
		
		currentPlayerWent = stream.ReadBoolean();
		
		currentPlayerPushedStone = stream.ReadBoolean();
		
		shouldCallShowShoot = stream.ReadBoolean();
		
		shouldCallPerformShoot = stream.ReadBoolean();
		
		shouldCallSweeping = stream.ReadBoolean();
		
		firstPusherPushFirst = stream.ReadBoolean();
		
		secondPusherPushFirst = stream.ReadBoolean();

		movedHog = stream.ReadBoolean();
		
		movedBackLine = stream.ReadBoolean();
		
		movedHouseLine = stream.ReadBoolean();
	
		showComputerHandHelp = stream.ReadBoolean();
		
		isFirstStart = stream.ReadBoolean();
		
		firstWin = stream.ReadBoolean();
		
		gamePhase = (GamePhase)stream.ReadInt32();
		
		gameState = (GameState)stream.ReadInt32();
		
		skipPhase = (SkipPhase)stream.ReadInt32();
		
		sweepPhase = (SweepPhase)stream.ReadInt32();
		
		endPlayed = stream.ReadInt32();

		nextStoneName = stream.ReadInt32();
		
		totalPushStone = stream.ReadInt32();

		firstPlayerPusherIndex = stream.ReadInt32();
		
		secondPlayerPusherIndex = stream.ReadInt32();
		
		automaticShootMask = stream.ReadInt32();
		
		winning = (PlayerName)stream.ReadInt32();
		
		biasAngularFactor = stream.ReadSingle();
		
		angularForce = stream.ReadSingle();
		
		lastSelectAngle = stream.ReadSingle();
		
		skipDamping = stream.ReadSingle();
		
		sweepersCurrentTime = stream.ReadSingle();
		
		forceVec = GFunc.ReadVector3(stream);
		
		startForceDir = GFunc.ReadVector3(stream);

		startStoneVelocity = GFunc.ReadVector3(stream);
		
		// Each player reads back exactly the bytes that its SaveToStream wrote, so the two must
		// stay matched.
		firstPlayer.LoadFromStream(stream);
		
		secondPlayer.LoadFromStream(stream);
		
		bool isFirstPlayer = stream.ReadBoolean();
		
		if(isFirstPlayer == true)
			currentPlayer = firstPlayer;
		else
			currentPlayer = secondPlayer;
		
		isFirstPlayer = stream.ReadBoolean();
		
		if(isFirstPlayer == true)
			nextStartPlayer = firstPlayer;
		else
			nextStartPlayer = secondPlayer;
		
		mainCameraScript.LoadFromStream(stream);
		
		SKScriptingCamera.LoadFromStream(stream);
		
		helpHand.LoadFromStream(stream);
		
		// Player models and scene objects are rebuilt only after all flags and phases are known,
		// since the visibility and animation steps below depend on skipPhase.
		SManager.CreatePlayerModels();
		
		SManager.ResetSceneObjects();
		
		SManager.ResetSkipAnimation();
		
		UpdateInterfaceScoreInfo();
		
		// The help panel reopens only while the tutorial hand is still active; in the ToOut phases
		// the hand is already leaving and the panel stays hidden.
		if(showComputerHandHelp == true && helpHand.handPhase != HelpPhase.ToOutA1 && helpHand.handPhase != HelpPhase.ToOutA2)
		{
			gameInterface.helpPanel.ShowPanel(0.0f);
			gameInterface.helpPanel.SetTextForHelpPhase(helpHand.handPhase);
		}
		
		// The human models stay hidden in Init because no throw has started yet.
		SManager.ShowHumanModels(skipPhase == SkipPhase.Init ? false : true);
		
		// The kinematic stone is shown only from PushStone to DropStone; in Init it is hidden, and
		// after the drop the physical stone has replaced it.
		GFunc.SetObjectVisible(SManager.kinematicStone,
			skipPhase == SkipPhase.Init ? false : ((int)skipPhase <= ((int)SkipPhase.DropStone)) ? true : false);
		
		// SaveGame always writes the skip and sweeper transforms, but this block reads them only
		// when the game has not ended; when gameState is EndPlay those bytes are left unread
		// before SManager.LoadFromStream.
		if(gameState != GameState.EndPlay)
		{
			if(skipPhase == SkipPhase.Init )
			{
				// The shot timer appears only for a human who is not being tutored and not on
				// Easy, which matches the check in Update.
				if(currentPlayer.type == PlayerType.Human && 
					showComputerHandHelp == false && Global.difficultyLevel != DifficultyLevel.Easy)
					gameInterface.timePanel.SetGUIVisible(true);
				SManager.angularForceArrowScript.SetAngle(angularForce);
			}
			
			// The stone slot in the panel stays active until the stone has been dropped; after
			// that it counts as used.
			if((int)skipPhase < ((int)SkipPhase.DropedStone))
				gameInterface.playerPanel.ActivateStone(currentPlayer == firstPlayer,
					Global.stoneCount - currentPlayer.stoneUsed);
			
			gameInterface.statisticPanel.SetTurnLabel(currentPlayer == firstPlayer);
			
			gameInterface.playerPanel.SetTurnLabel(!isFirstStart);
			
			if((int)skipPhase > (int)SkipPhase.Init)
				slideAudioSource = soundManager.PlaySound("Sounds/slide", AudioSourceType.Sound, true);
			
			//Трансформация и анимация пульки
			
			GameObject objSkip = SManager.playerSkip;
			
			objSkip.transform.position = GFunc.ReadVector3(stream);
			objSkip.transform.rotation = GFunc.ReadQuaternion(stream);
			
			bool playing = stream.ReadBoolean();
			
			float normTime = stream.ReadSingle();
			
			// An empty anim means Init, where no clip is restored.
			string anim = string.Empty;
			
			if(skipPhase == SkipPhase.PushStone)
				anim = "jump";
			if(skipPhase == SkipPhase.SlideWithStone)
				anim = "slide";
			if((int)skipPhase >= (int)SkipPhase.DropStone)
				anim = "drop";
			
			if(anim != string.Empty)
			{
				objSkip.animation.Play(anim);
				// The clip must be playing before its normalizedTime is set, so that it resumes
				// from the saved point and not from the start.
				objSkip.animation[anim].normalizedTime = normTime;
			}
			
			SManager.playerFirst.transform.position = GFunc.ReadVector3(stream);
			
			SManager.playerFirst.transform.rotation = GFunc.ReadQuaternion(stream);
			
			SManager.playerSecond.transform.position = GFunc.ReadVector3(stream);
			
			SManager.playerSecond.transform.rotation = GFunc.ReadQuaternion(stream);
			
			// Sweepers are given a fresh random sweep clip instead of the saved one, since the
			// clip itself is not stored.
			PlayRandomSweepAnimation(true);
			PlayRandomSweepAnimation(false);

			GFunc.SetUpdateForSkinnedMeshRenderer(SManager.playerSkip, true);
			
			GFunc.SetUpdateForSkinnedMeshRenderer(SManager.playerFirst, true);
			
			GFunc.SetUpdateForSkinnedMeshRenderer(SManager.playerSecond, true);

			// Every loaded turn gets the full shot time again; the remaining time is not stored.
			currentPlayer.timeToShoot = timeForShoot;
		}
		
		currentStone = SManager.LoadFromStream(stream);
		
		SManager.SetModelHeadPrefab(false, Global.teamSexType == TeamSexType.Male);
		
		UpdateSceneForPlayer();

		computerPlayer.LoadFromStream(stream);
		
		// Stones marked with shouldSetNotified point back to the computer player, which is a new
		// object after loading, so the reference is set again here.
		for(int i = 0; i<SManager.stones.length; i++)
		{
			GameObject tmpStone = SManager.stones[i] as GameObject;
			
			var tmpStoneScript = tmpStone.GetComponent(typeof(StoneScript))as StoneScript;
			
			if(tmpStoneScript.shouldSetNotified == true)
				tmpStoneScript.computerNotified = computerPlayer;
		}
		
		// The current stone is null after a stone has left play or the game has ended, so
		// stone-specific setup is skipped then.
		if(currentStone != null)
		{
			
			currentStoneScript = ((currentStone.GetComponent(typeof(StoneScript)))as StoneScript);
			
			SManager.SetColorForCurrentStone(currentStone, currentStoneScript.stoneColor);
			
			computerPlayer.OnUpdateCurrentStone();
		}
		
		stream.Close();
		
		file.Close();
		
		if(Global.playTournament == true)
		{
			// A new TournamentManager is created before loading because the one loaded with the
			// scene is not reused.
			tournamentManager = new TournamentManager();
			
			tournamentManager.Load();
		}
	}
	
	/// <summary>
	/// Unity calls this when the app is sent to the background; the game saves then so the match
	/// can be resumed. Demos, finished games and the team choice screen are never saved.
	/// </summary>
	public virtual void OnApplicationPause()
	{
		if(Global.gameAction != LoadGameAction.ShowDemo && gameState != GameState.EndPlay && gameState != GameState.ChooseTeam )
			SaveGame();
	}
	#endregion
	
	//функция установки фазы игры
	public virtual void SetGamePhase(GamePhase phaseValue, bool updateOnlyTargetForCameras)
	{
		// The field is set before the cameras are told, so any camera code that reads gamePhase
		// back sees the new value.
		gamePhase = phaseValue;
		
		mainCameraScript.UpdateGamePhase(gamePhase, false, updateOnlyTargetForCameras);

		SKScriptingCamera.UpdateGamePhase(gamePhase, false, updateOnlyTargetForCameras);
		
		// While the shot is being prepared the small second-camera view moves to the upper part of
		// the screen; in every other phase it sits lower, so it does not cover the aiming area.
		if(phaseValue == GamePhase.PrepareFieldForShoot)
		{
			SKMainScript.ResetCamera();
			
			SKMainScript.SetViewPortRect(new Rect(0.02f, 0.58f, 0.266f, 0.28f));
		}
		else
		{
			SKMainScript.SetViewPortRect(new Rect(0.02f, 0.1f, 0.266f, 0.28f));
		}
	}
	
	public virtual void ResetCameraScript()												//функция перезагрузки скриптов камеры
	{
		// The active script on each camera can change, so the cached references are fetched again
		// instead of being kept from Awake.
		mainCameraScript = (MainCameraScript)ScriptingCamera.GetActiveScript(mainCamera);
		
		SKScriptingCamera = ScriptingCamera.GetActiveScript(SKMainScript.cam);
	}
	
	/// <summary>
	/// Only a real pause starts the timer that Update counts down; the method always returns false.
	/// </summary>
	public virtual bool PauseGame(float pTime, bool realyPause)
	{
		if(realyPause)
			pauseTime = pTime;
		
		return false;
	}
	

	#region Functions of MonoBehaviour
	
	/// <summary>
	/// All scene objects are found by name, so renaming MainCamera, SecondCamera, SceneManager,
	/// GameInterface or ComputerHelpHand in the scene breaks this lookup.
	/// </summary>
	public virtual void Awake()
	{

		//Поиск камер
		mainCamera = GameObject.Find("MainCamera");
		secondCamera = GameObject.Find("SecondCamera");
		
		SKScriptingCamera = (secondCamera.GetComponent(typeof(ScriptingCamera))as ScriptingCamera);
		
		SKMainScript = (secondCamera.GetComponent(typeof(SecondCameraScript))as SecondCameraScript);
		
		//------------------------- Нахождение скриптов
		
		SManager = ((GameObject.Find("SceneManager")).GetComponent(typeof(SceneManagerScript)) as SceneManagerScript);
		
		gameInterface = ((GameObject.Find("GameInterface")).GetComponent(typeof(GameInterfaceScript)) as GameInterfaceScript);
		
		helpHand = ((GameObject.Find("ComputerHelpHand")).GetComponent(typeof(ComputerHelpHandScript)) as ComputerHelpHandScript);
		
		//-------------------------
		
		confirmBox = ConfirmBoxScript.GetInstance();
	}
	
	public virtual void Start()
	{
		soundManager = SoundManager.GetInstance();
		
		minShowForceArrow = 0.35f;
		
		pauseTime = 0;
		
		showComputerHandHelp = false;
		
		helpHand.ResetHand();
		
		ResetCameraScript();											//перезагружаем скрипты камер
		
		// Both arrays are sized to maxSweepCount; UpdateSweeping stops recording at that count,
		// which keeps indexes inside the arrays.
		sweeps = new Vector3[maxSweepCount];							//инициализуем массив подметаний
		nearSweeps = new Vector3[maxSweepCount];						//инициализуем массив ефекктивных подметаний

		// Player objects are created fresh in Start, so LoadGame can only fill them after this has
		// run.
		firstPlayer = new Player();							//создаем первого игрока
		secondPlayer = new Player();							//создаем второго игрока
		
		computerPlayer = 	new ComputerPlayer(this);			//Создаем компьютерного игрока

		mainCamera.transform.position = startMainCameraPosition;//Устанавливаем начальную позицию камеры
		
		mainCamera.transform.rotation = startMainCameraRotation;//Устанавливаем начальный поворот камеры

		gameInterface.playerPanel.SetGUIVisible(false);			//скрываем панель игрока
			
		gameInterface.timePanel.SetGUIVisible(false);			//скрываем таймер
		
		//Устанавливаем стартовые символы
		sweepRect.width = SManager.stoneRadius * 2 + 5f;
		
		sweepRect.height = SManager.stoneRadius * 2 + 3f;
		
		texts = Localization.GetInstance();
		
		helpHand.MoveTo(new Vector3(1, 0.2f, 0));
		
		gameState = GameState.ChooseTeam;
		
		// Loading a saved game and the demo both skip the team choice screen and start at once.
		if(Global.gameAction == LoadGameAction.LoadLastGame || Global.gameAction == LoadGameAction.ShowDemo)
		{
			Destroy((GameObject.Find("ChooseTeamInterface")));
			
			StartGame();
		}
		else
		{
			SManager.CreatePlayerModels();

			SManager.ShowHumanModels(false);
		}
	}

	public virtual void StartTournamentGame()
	{
		if(Global.playTournament == true)
		{
			tournamentManager = new TournamentManager();
			
			tournamentManager.SetPlayerCountry(Global.firstCountry);
			
			tournamentManager.SetRandomCountry();
			
			gameInterface.tournamentLayer.SetTournamentManager(tournamentManager);
			
			gameInterface.tournamentLayer.SetGUIVisible(true);
			
			tournamentManager.UpdatePlayerTitle();
			
			// The match stays in ShowTournament until the player starts it from the tournament
			// layer.
			gameState = GameState.ShowTournament;
			
			tournamentManager.tournamentLayer.isNeedUseAppearMechanism = false;
		}
	}

	public virtual void StartGame()
	{
		gameState = GameState.Playing;
		
		SKMainScript.SetGUIVisible(true);
		
		gameInterface.playerPanel.SetGUIVisible(true);

		// New games and demos build a fresh match; any other game action resumes from the save
		// file.
		if(Global.gameAction == LoadGameAction.StartNewGame || Global.gameAction == LoadGameAction.ShowDemo)
		{
			SManager.CreatePlayerModels();
			
			// In a tournament the models stay hidden because the tournament layer is shown first.
			SManager.ShowHumanModels(!Global.playTournament && gameState != GameState.ShowTournament);
			
			if(Global.playTournament == true)
			{
				gameInterface.statisticPanel.ClearPanel();
				
				firstPlayer.ResetInfo();
				
				secondPlayer.ResetInfo();
			}
			
			SManager.SetModelHeadPrefab(true, Global.teamSexType == TeamSexType.Male);
			
			PrepareForNewGame();
		}
		else
		{
			
			// Turn values are reset before loading so that anything not in the save file starts
			// from its default.
			UpdateInfoOnTurn();
			
			LoadGame();
			
			if(Global.playTournament == true)
			{
				gameInterface.tournamentLayer.SetTournamentManager(tournamentManager);
				
				if(gameState == GameState.ShowTournament)
				{
					SManager.ShowHumanModels(false);
					
					SKMainScript.SetGUIVisible(false); //скрываем окно второй камеры
					
					gameInterface.playerPanel.SetGUIVisible(false);
					
					gameInterface.tournamentLayer.SetGUIVisible(true);
					
					tournamentManager.UpdatePlayerTitle();
				}
			}
			
			// After loading, only the camera targets are updated so that the cameras do not jump
			// back to the start of the phase.
			SetGamePhase(gamePhase, true);
		}
		
		//подгрузка флагов
		gameInterface.playerPanel.SetFlag(SManager.GetFlagTexture(Global.firstCountry), true);
		
		gameInterface.playerPanel.SetFlag(SManager.GetFlagTexture(Global.secondCountry), false);
		
		gameInterface.statisticPanel.SetFlag(SManager.GetFlagTexture(Global.firstCountry), true);
		
		gameInterface.statisticPanel.SetFlag(SManager.GetFlagTexture(Global.secondCountry), false);		
	}
	
	public virtual void EndGame() //конец игры
	{
		// The skip phase is reset first so that a save made after this point does not restore a
		// throw animation.
		skipPhase = SkipPhase.Init;
		
		gameState = GameState.EndPlay;				//задаем состояние игры
		
		currentStone = null;				//обнуляем текущий камень
		
		currentPlayer = null;						//обнуляем текущие игрока
		
		currentPlayerWent = false;					//обнуляем попытку броска
		
		currentPlayerPushedStone = false;			//обнуляем попытку броска 
		
		UpdateInfoOnTurn();							//обнуляем значения для номера текущего игрока
		
		SManager.ShowHumanModels(false);			//скрываем модельки
		
		SetGamePhase(GamePhase.PrepareFieldForShoot, false);//задаем состояние
		
		SManager.DeleteStones();					//удаляем камни
		
		// The save is deleted so that a finished game cannot be loaded again.
		Global.DeleteSave();						//удаляем сэйвы
		
		//добавим в информацию о статистике - инфу о игре 
		StatisticManager.GetInstance().AddNewRecord(Global.difficultyLevel,
				firstPlayer,
				Global.firstCountry,
				secondPlayer,
				Global.secondCountry,
				Global.playTournament);					
	}

	public virtual void PrepareForNewGame()
	{
		firstPlayer.name = PlayerName.First;

		secondPlayer.name = PlayerName.Second;
		
		firstPlayer.type = PlayerType.Human;
		
		secondPlayer.type = PlayerType.Human;
		
		// On Easy, and in the demo, the second player is set as current so that the first switch
		// of turns hands the first throw to the first player.
		if(Global.difficultyLevel == DifficultyLevel.Easy ||  //Если играет демо, или вид игры - с компа. И стоит сложность изи
										Global.gameAction == LoadGameAction.ShowDemo)
		{
			currentPlayer = secondPlayer; //Ставим второго, потому что будет инкрементация при побросе
			
			// The demo always shows the tutorial hand.
			if(Global.gameAction == LoadGameAction.ShowDemo)
				showComputerHandHelp = true;
			else if(Global.difficultyLevel == DifficultyLevel.Easy && 
				Global.gameMode == GameMode.Single && 
				Global.showDemonstrationShoot)
			{
				// The question about the demonstration shot is asked only once; GetAnswer decides
				// whether the computer plays and whether the hand is shown.
				if(Global.showFirstDemonstrationShoot)
				{
					confirmBox.ShowBoxAtScreenCenter( new Action(GetAnswer),  texts.GetText("Game_ConfirmDemoShoot"), 0);
					
					// The message box animation is paused while the confirm box waits for an
					// answer and is resumed in GetAnswer.
					gameInterface.messageBox.StopAnimation();
				}
				showComputerHandHelp = true;
			}
			else
			{
				if(Global.gameMode == GameMode.Single)
					secondPlayer.type = PlayerType.Computer;
			}
		}
		else
		{
			// On other levels the first thrower is picked at random, with even odds.
			if(UnityEngine.Random.Range(0, 100) >= 50)
				currentPlayer = firstPlayer;
			else
				currentPlayer = secondPlayer;
			
			if(Global.gameMode == GameMode.Single)
					secondPlayer.type = PlayerType.Computer;
		}
		
		ResetGame();				//Сброс игры
		
		// The player who throws first in this end also starts the next end, unless
		// DetermineWinnerForEnd changes it.
		nextStartPlayer = currentPlayer;
		
		if(Global.gameAction == LoadGameAction.ShowDemo)
			showedDemo = false; //не показывали пока что демку
		
		// In the demo, showedDemo is false here so that the first call shows the throw and the
		// second call leaves the scene.
		PrepareFieldForCurrentPlayer(); //подготавливаем поле для текущего игрока
	}
	
	public virtual void ResetGame() //функция сброса игры
	{
		// ResetEnd uses currentPlayer to decide who starts, so currentPlayer must be set before
		// ResetGame is called.
		ResetEnd(); //сбрасываем конец игры
		
		firstPlayer.win = 0; //очищаем статистику первого игрока
		
		firstPlayer.totalPlayedTime = 0; //очищаем общее время игры
		
		secondPlayer.win = 0; //очищаем статистику второгоо игрока
		
		secondPlayer.totalPlayedTime = 0;
		
		nextStoneName = 0; //задаем имя следующему камня

		endPlayed = 0; // задаем кол-во сыгранных кон
		
		nextStartPlayer = null; //обнуляем следующего игрока
		
		firstPlayerPusherIndex = 0; //задаем индекс спрайта толкаля для первого игрока

		secondPlayerPusherIndex = 0; //задаем индекс спрайта толкаля для второго игрока
		
		// Setting these to true makes the first throw of each player keep pusher sprite 0; see the
		// rotation in PrepareFieldForCurrentPlayer.
		firstPusherPushFirst = true; //задаем, что первый игрок использовал первый спрайт
		
		secondPusherPushFirst = true; //задаем, что второй игрок использовал первый спрайт
		
		firstPlayer.color = Global.firstColor; //подготавливаем цвет для первого игрока

		secondPlayer.color = Global.secondColor; //подготавливаем цвет для второго игрока

		gameInterface.ResetPanels();			 //скрываем панели
	}
	
	/// <summary>
	/// Clears everything that belongs to one end: stones on the ice, stones used and who is
	/// winning; match scores stay as they are.
	/// </summary>
	public virtual void ResetEnd() //сбрасывает "сделаную" часть Кона
	{
		winning = PlayerName.None; //сбрасываем переменную для победившего за KÖNE
		
		firstPlayer.stoneUsed = 0; //задаем любое кол-во использованных камней первым игроком
		
		secondPlayer.stoneUsed = 0;  //задаем любую статистику использованных камней вторым игроком
		
		totalPushStone = 0;   //сбрасываем кол-во брошеных камней
		
		currentStone = null; // сбрасываем камень

		SManager.DeleteStones(); //удаляем камни из сцены
		
		gameInterface.playerPanel.ShowStones(Global.stoneCount, true); //задаем кол-во камней для первого игрока
		
		gameInterface.playerPanel.ShowStones(Global.stoneCount, false); //задаем кол-во камней для второго игрока
		
		// isFirstStart is true when the first player begins this end; it is saved and used for the
		// turn label after loading.
		isFirstStart = (currentPlayer==firstPlayer); //определяем, начнет первый игрок или нет.
		
		gameInterface.playerPanel.SetTurnLabel(!isFirstStart); //задаем значок для игрока, который начнет, что он начинает Кон
		
		//Инициализация начальных значений для "сообщений-пошаговых блоков"
		
		automaticShootMask = 260;
	}
	
	//функция обновления инфы на каждый Jump
	public virtual void UpdateInfoOnTurn()
	{
		angularForce = 0; 						//обнуляем угловую силу
		
		lastSelectAngle = 0;					//обнуляем последний выбранный по вектору и по позиции угол
		
		currentComputerSweepTime = 0; 			//Текущая задержка перед подметанием камаря компом
		
		// 0.4 is the starting divisor for the curl force in ApplyAngularForce; sweeping raises it
		// and so weakens the curl.
		biasAngularFactor = 0.4f; 				//задаем корректирующий коэффициэнт
		
		startForceDir = Vector3.zero; 			//обнуляем вектор выброса
		
		lastSweepLean = Vector3.zero; 			//обнуляем последний вектор подметания
		
		startStoneVelocity = Vector3.zero; 		//обнуляем нач. скорость камня по векторам;
		 
		sweepLean = 0; 							//обнуляем угол зваала

		sweepCount = 0; 						//обнуляем кол-во досметаний

		sweeping = false; 						//говорим что нет подметания

		currentPlayerWent = false; 				//игрок ни чего не совершал
		
		currentPlayerPushedStone = false; 		//игрок ни чего не бросал

		// The next throw always begins in the aiming step.
		shouldCallPerformShoot = true; 			//запускаем аиметельную
		
		shouldCallShowShoot = false; 			//ничего не показываем пока
		
		shouldCallSweeping = false; 			//и не подметаем пока
		
		computerSweepLeft = false; 				//и не совершаем ход комп. подм.

		movedHog = false;						//флаг для хогиин

		movedBackLine = false;					//флаг для беклайн

		movedHouseLine = false;					//флаг для хаус

		skipPhase = SkipPhase.Init; 			//стартовая фаза - первая
		
		sweepPhase = SweepPhase.Init; 			//стартовая фаза - первая
		
		lastFirstSweeperAnim = null; 			//обнуляем ссылки на анимации
		
		lastSecondSweeperAnim = null;
	}
	
	//функция обновления для камней
	public virtual void UpdateSceneForPlayer()
	{
		if(currentPlayer == firstPlayer)
			SManager.UpdateSceneForPlayer(true, firstPlayerPusherIndex);
		else
			SManager.UpdateSceneForPlayer(false, secondPlayerPusherIndex);
	}
	
	//задает значения для камней которые после броска убираются
	public virtual void PrepareFieldForCurrentPlayer()
	{
		// In the demo, the second call leaves for the help scene so that only one throw is shown.
		if(Global.gameAction == LoadGameAction.ShowDemo)
		{
			if(showedDemo)
			{
				soundManager.StopSources(AudioSourceType.Sound);
				
				Application.LoadLevel(ScenesList.HelpScene);
				
				return;
			}
			
			showedDemo = true;
		}
		
		currentStone = SManager.CreateStone(nextStoneName); //создаекм камень
		
		
		// Stone names only increase during a match, so each stone gets its own name.
		nextStoneName++; //перходим к следущему номеру камня
		
		//задаем свойства для текущего камня
		currentStoneScript = (currentStone.GetComponent(typeof(StoneScript))as StoneScript);
		
		currentStoneScript.playerName = currentPlayer.name; 	//имя
		
		currentStoneScript.stoneColor = currentPlayer.color;		//цвет равный цвету камня для игрока
		
		// The new stone is kinematic until it is released in the DropedStone step.
		currentStoneScript.SetPhysicalActive(false);				//задаем кинематичность камню
		
		SManager.SetColorForCurrentStone(currentStone, currentStoneScript.stoneColor); //задаем цвет для спрайтов
		
		UpdateInfoOnTurn();											//обнуляем значения для NumTurn-а
		
		UpdateInterfaceScoreInfo();									//обновляем интерфейoс

		// Each player's pusher sprite index moves on every second throw and wraps after 3; for
		// example the throws of one player use 0,1,1,2,2,3,3,0.
		if(currentPlayer == firstPlayer)
		{
			if(firstPusherPushFirst == true)
				firstPusherPushFirst = false;
			else
			{
				firstPlayerPusherIndex++;
				
				firstPusherPushFirst = true;
			}
			
			if(firstPlayerPusherIndex > 3)
				firstPlayerPusherIndex = 0;
		}
		else
		{
			if(secondPusherPushFirst == true)
				secondPusherPushFirst = false;
			else
			{
				secondPlayerPusherIndex++;
				
				secondPusherPushFirst = true;
			}
			
			if(secondPlayerPusherIndex > 3)
				secondPlayerPusherIndex = 0;
		}
		
		SManager.ShowHumanModels(false);					//скрываем модельки игроков
		
		SManager.ResetSceneObjects();       				//обнуляем объекты на сцене
		
		SetGamePhase(GamePhase.PrepareFieldForShoot, false);		//задаем режим для камер
		
		gameInterface.playerPanel.ActivateStone(currentPlayer == firstPlayer,
			Global.stoneCount - currentPlayer.stoneUsed); 	//активизируем пульку

		// Every new turn gets the full 30 seconds.
		currentPlayer.timeToShoot = timeForShoot;			//сбрасываем время выстрела

		// The message about whose turn it is appears only at the start of an end, and never in the
		// demo.
		if(totalPushStone == 0 && Global.gameAction != LoadGameAction.ShowDemo)				//Если еще не сыграли ни одного камня
		{
			gameInterface.statisticPanel.SetTurnLabel(currentPlayer == firstPlayer);	//устанавливаем чей сейчас очередь для статистики
			
			gameInterface.ShowMessage(GetStringOnTurn(currentPlayer.color));
		}
		
		UpdateSceneForPlayer();										//задаем значения для камней
		
		computerPlayer.ResetVariables();							//обнуляем переменные, которые связаны с компом
		
		
		
		// Scores are taken before the throw so that Update can tell whether this throw changed who
		// scores.
		firstPlayer.currentScore = SManager.GetPlayerScore(PlayerName.First); //задаем начальный вес 
		secondPlayer.currentScore = SManager.GetPlayerScore(PlayerName.Second);
	}
	
	//вывод для игрока, той информации, с какой командой он играет
	public virtual string GetStringOnTurn(StoneColor forPlayerColor)
	{
		string text = null;
		
		switch(forPlayerColor)
		{
			case StoneColor.Red: 
				text = texts.GetText("Game_RedPlayerTurn");
				break;
			case StoneColor.Green:
				text = texts.GetText("Game_GreenPlayerTurn");
				break;
			case StoneColor.Blue: 
				text = texts.GetText("Game_BluePlayerTurn");
				break;
			case StoneColor.Yellow: 
				text = texts.GetText("Game_YellowPlayerTurn");
				break;
		}	
		return text;
	}
	
	//вывод для игрока, той информации, какая команда победила
	public virtual string GetStringOnWin(StoneColor forPlayerColor)
	{
		string text = null;
		
		switch(forPlayerColor)
		{
			case StoneColor.Red: 
				text = texts.GetText("Game_RedPlayerWin");
				break;
			case StoneColor.Green:
				text = texts.GetText("Game_GreenPlayerWin");
				break;
			case StoneColor.Blue: 
				text = texts.GetText("Game_BluePlayerWin");
				break;
			case StoneColor.Yellow: 
				text = texts.GetText("Game_YellowPlayerWin");
				break;
		}	
		
		return text;
	}

	/// <summary>
	/// okIsLast is true when the player turned down the demonstration; then the computer becomes
	/// the opponent and the hand is not shown again.
	/// </summary>
	public virtual void GetAnswer()
	{
		if(confirmBox.okIsLast)
			secondPlayer.type = PlayerType.Computer;
		
		showComputerHandHelp = !confirmBox.okIsLast;
		
		Global.showDemonstrationShoot = !confirmBox.okIsLast;
		
		Global.SaveGameSetting();
		
		gameInterface.messageBox.ResumeAnimation();
	}
	
	//обновление интерфейса для камней (количество и счет)
	public virtual void UpdateInterfaceScoreInfo()
	{
		//устанавливаем цвета камней в панелике
		gameInterface.playerPanel.SetStoneColor(firstPlayer.color, true);
		
		gameInterface.playerPanel.SetStoneColor(secondPlayer.color, false);
		
		// The loop fills maxEndCount + 1 columns, so each score array must hold at least that many
		// entries; the extra column is the one DetermineWinnerForEnd uses for extra ends.
		for(int i = 0; i < Global.maxEndCount + 1; i++)
		{
			gameInterface.statisticPanel.SetScore(firstPlayer.score[i], i + 1, true);
			
			gameInterface.statisticPanel.SetScore(secondPlayer.score[i], i + 1, false);
		}

		// Column 12 of the statistics panel holds the match total.
		gameInterface.statisticPanel.SetScore(firstPlayer.win, 12, true);
		
		gameInterface.statisticPanel.SetScore(secondPlayer.win, 12, false);
		
		gameInterface.playerPanel.SetScore(firstPlayer.win, true);
		
		gameInterface.playerPanel.SetScore(secondPlayer.win, false);
		
		//устанавливаем количество камней для обоих игроков
		gameInterface.playerPanel.ShowStones(Global.stoneCount - firstPlayer.stoneUsed, true);
		
		gameInterface.playerPanel.ShowStones(Global.stoneCount - secondPlayer.stoneUsed, false);
		
		//отображаем кол-во сыгранных кон
		gameInterface.playerPanel.SetEnd(endPlayed + 1);
	}
	
	//функция определения выиграша за кон - ВАЖНО
	public virtual void DetermineWinnerForEnd()
	{
		GameObject nearStone = SManager.GetNearStone(PlayerName.None); //получаем "ближайший" камень
		
		// With no stone counting, the end scores 0 for both sides and nextStartPlayer stays the
		// same.
		if(nearStone == null)											 //если камень пропал
		{
			if(endPlayed < Global.endCount)									 //если кол-во сыгранных кон меньше, чем необходимое
			{
				firstPlayer.score[endPlayed] = 0;							  //обнуляем очки за кон
				secondPlayer.score[endPlayed] = 0;
			}
			
			UpdateInterfaceScoreInfo();										//обновляем интерфейс
		}
		else
		{
			Player player = null;											//текущий игрок
			Player otherPlayer = null;										//другой игрок
			
			//вот тут определим двух игроков
			var nearStoneScript = nearStone.GetComponent(typeof(StoneScript))as StoneScript;
			
			if(nearStoneScript.playerName == PlayerName.First)
			{
				player = firstPlayer;
				otherPlayer = secondPlayer;
			}
			else
			{
				player = secondPlayer;
				otherPlayer = firstPlayer;
			}
			
			//дистанция для проверки, сколько камней в ней
			float distance = 0.0f;
			
			GameObject otherNearStone = SManager.GetNearStone(otherPlayer.name);//другой игрок для странно залегшего камня
			
			if(otherNearStone)														//если камень нашелся
				distance = Vector3.Distance(otherNearStone.transform.position,
					SManager.houseCenter);											//устанавливаем для ранних проверок
			else																	//если камень не нашелся
				distance = SManager.houseRadius + SManager.stoneRadius;					//делаем все камешки кон
			
			int stoneCount = 0;										//очков за данный кон
			
			for(int i = 0; i < (SManager.stones.length); i ++) 							//проходим по всем камням
			{
				GameObject stone = SManager.stones[i] as GameObject;					//текущий камень
				
				var stoneScript = stone.GetComponent(typeof(StoneScript))as StoneScript;
				
				if(stoneScript.playerName != player.name) 				//если игрок не у нас
					continue;												//пропускаем иттерацию
				
				// The strict less-than means a stone at the same distance as the other side's best
				// stone does not score.
				if(Vector3.Distance(stone.transform.position, SManager.houseCenter) < distance)//если камень в позиции меньше дист
					stoneCount++;												//увеличиваем кон
			}
			
			if(endPlayed < Global.endCount)
			{
				if(player == firstPlayer)
				{
					firstPlayer.score[endPlayed] = stoneCount;
					
					secondPlayer.score[endPlayed] = 0;
				}
				else
				{
					firstPlayer.score[endPlayed] = 0;
					
					secondPlayer.score[endPlayed] = stoneCount;
				}
			}
			else//если кончилась игра - в тай-Конах
			{
				if(player == firstPlayer)
				{
					firstPlayer.score[10] = stoneCount;
				
					secondPlayer.score[10] = 0;
				}
				else
				{
					firstPlayer.score[10] = 0;
					
					secondPlayer.score[10] = stoneCount;
				}
			}
			
			player.win = player.win + stoneCount;//увеличиваем победы
			
			// The side that scored throws first in the next end.
			nextStartPlayer = player;//переключаемся на следующего игрока
			
			UpdateInterfaceScoreInfo();			//обновляем сцену для NumTurn-а
		}
	}
	
	public virtual bool UpdatePerformShoot()
	{
		Vector3 touchPointInternal = touchPoint;//переменная для работы с помощью созданная
		
		//переменные для помощи
		if(showComputerHandHelp)
		{
			touchPointInternal = Vector3.zero; //обнуляем точку для дальнейшей проверки
			
			// In the listed phases the hand is still moving in or out, so it gives no touch.
			if(helpHand.handPhase != HelpPhase.Init && helpHand.handPhase != HelpPhase.AngA1 &&
				helpHand.handPhase != HelpPhase.ToStoneA1 && helpHand.handPhase != HelpPhase.ToOutA1)//если рука не усатиновлена на положении - 1 экран
			{
				touchPointInternal = SManager.GetIntersectOnIce(helpHand.GetPointerPos());//получаем поинт
			}
			
			Vector3 stonePos = SManager.startPosition;//стартовая позиция камня
			
			float scale = 1; //маштаб
			
			float offset = 0.5f; //маштаб смещения
			
			float forceOffsetY1 = 0;
			
			// Small iPhone and iPod screens need the hand pulled further forward to show the same
			// length of pull.
			if(UnityEngine.SystemInfo.deviceModel == "iPhone" ||UnityEngine.SystemInfo.deviceModel == "iPod Touch")
				forceOffsetY1 = 0.78f;
			else
				forceOffsetY1 = 0.57f;
			
			if(!helpHand.isMoving)//если рука не сдивигается - 0 экран
			{
				gameInterface.helpPanel.SetTextForHelpPhase(helpHand.handPhase); //задаем прозрачность речицы от руки
				
				switch(helpHand.handPhase) //переключаем фазы
				{
					
					case HelpPhase.Init:
						gameInterface.helpPanel.ShowPanel( 0.5f ); //между перемещ.
						helpHand.MoveToWorld(new Vector3(stonePos.x, 0, stonePos.z + 1.2f), 0, scale, offset); 
						break;

					case HelpPhase.AngA1:
						helpHand.MoveToWorld(new Vector3(stonePos.x - 0.7f, 0, stonePos.z + 0.2f), -40, scale, 0); 
						break;				
				
					case HelpPhase.AngA2:
						helpHand.MoveToWorld(new Vector3(stonePos.x - 0.4f , 0, stonePos.z - 0.3f), -80, scale, offset); 
						break;				
				
					case HelpPhase.AngA3:
						helpHand.MoveToWorld(new Vector3(stonePos.x - 0.8f, 0, stonePos.z), -40, scale, 0); 
						break;				
						
					case HelpPhase.AngA4:
						helpHand.MoveToWorld(new Vector3(stonePos.x, 0, stonePos.z + 1.2f),  0, scale, 0); 
						break;	
						
					case HelpPhase.AngA5:
						helpHand.MoveToWorld(new Vector3(stonePos.x + 0.4f, 0, stonePos.z), 40, scale, 0); 
						break;				
				
					case HelpPhase.AngA6:
						helpHand.MoveToWorld(new Vector3(stonePos.x + 0.1f , 0, stonePos.z - 0.4f), 90, scale, offset); 
						break;				
				
					case HelpPhase.AngA7:
						helpHand.MoveToWorld(new Vector3(stonePos.x + 0.4f, 0, stonePos.z), 40, scale, offset); 
						break;				
						
					case HelpPhase.AngA8:
						helpHand.MoveToWorld(new Vector3(stonePos.x, 0, stonePos.z), 0, scale, offset); 
						break;	
				
					case HelpPhase.ToStoneA1:
						helpHand.MoveToWorld(new Vector3(stonePos.x, 0, stonePos.z + 1f), 0, scale, offset);
						break;
					
					case HelpPhase.ForceA1:
						helpHand.MoveToWorld(new Vector3(stonePos.x, 0, stonePos.z + forceOffsetY1), 0, scale, offset);
						break;				
					
					case HelpPhase.ForceA2:
						helpHand.MoveToWorld(new Vector3(stonePos.x + 0.4f, 0, stonePos.z + forceOffsetY1), 0, scale, offset); 
						break;				
						
					case HelpPhase.ForceA3:
						helpHand.MoveToWorld(new Vector3(stonePos.x - 0.4f, 0, stonePos.z + forceOffsetY1), 0, scale, offset); 
						break;	
						
					case HelpPhase.ForceA4:
						helpHand.MoveToWorld(new Vector3(stonePos.x - 0.02f, 0, stonePos.z + forceOffsetY1), 0, scale, offset); 
						break;	
					
					case HelpPhase.ForceA5:
						gameInterface.helpPanel.HidePanel(0.5f);
						helpHand.MoveOnScreen(new Vector3(1, 0.2f, 0), 0, scale, offset);
						break;
				}
				
				// The hand phase goes forward one step each time the hand comes to rest; the order
				// of the HelpPhase values is the tutorial script.
				if(helpHand.handPhase < HelpPhase.End)
					helpHand.handPhase++;
			}
		}
		
		if(touchPointInternal != Vector3.zero)
		{
			// Touching within one stone diameter of the start position takes hold of the stone for
			// a power pull, unless the spin arrow is already being used.
			if(selectAngularArrow == false && 
				selectCurrentStone == false && 
					Vector3.Distance(SManager.startStonePosition, touchPointInternal) < (SManager.stoneRadius * 2))
				selectCurrentStone = true;
			
			if(selectCurrentStone == true)
			{
				// A touch counts as a pull only when it is more than minShowForceArrow, 0.35,
				// ahead of the stone; closer touches hide the arrow.
				if((touchPointInternal.z - SManager.startStonePosition.z > minShowForceArrow) &&
						touchPointInternal.z >= SManager.startStonePosition.z) //если коснулись самого камня
				{
					Vector3 dirVector = touchPointInternal - SManager.startStonePosition; //вектор направления силы
					
					dirVector = new Vector3(dirVector.x, 0, dirVector.z).normalized; //нормализуем вектор
					
					float angle = Vector3.Angle(dirVector, Vector3.forward); //получаем угол
					
					int signAngle = 1; //сделаем знаком
					
					// Vector3.Angle has no sign, so the dot product with right gives the side:
					// touches left of the stone give a negative angle.
					if(Vector3.Dot(dirVector, Vector3.right) < 0)
						signAngle = -1;
					
					angle *= signAngle;
					
					// The aim is limited to ±maxForceAngle, 20 degrees; beyond that the arrow and
					// direction stay at the limit.
					if(Mathf.Abs(angle) < maxForceAngle)
					{
						startForceDir = dirVector;

						SManager.forceArrow.transform.rotation = Quaternion.Euler(new Vector3(0, angle, 0));
					}
					else
					{
						SManager.forceArrow.transform.rotation = Quaternion.Euler(new Vector3(0, maxForceAngle * signAngle, 0));
						
						startForceDir = (Quaternion.Euler(0, maxForceAngle * signAngle, 0) * Vector3.forward).normalized;
					}
					
					// The arrow length is 3.5 times the forward pull; for example a pull 0.6 ahead
					// gives length 2.1.
					float length = (touchPointInternal.z - SManager.startStonePosition.z) * 3.5f;
					
					if(SManager.forceArrowScript.currentLength < length)
					{
						if(!soundManager.Playing("impulse"))
							soundManager.PlaySound("Sounds/impulse", AudioSourceType.Sound, false);
					}
					
					if(SManager.forceArrowScript.currentLength > length)
					{
						if(!soundManager.Playing("impulse_back"))
							soundManager.PlaySound("Sounds/impulse_back", AudioSourceType.Sound, false);
					}
					
					SManager.forceArrowScript.SetLength(length);
				}
				else //если радиус выставили на выпуск, ИЛИ выставленная точка больше чем 20 см
					SManager.forceArrowScript.HideArrow(); //скрываем стрелку
			}
			else if((Vector3.Distance(touchPointInternal, SManager.startStonePosition)) > (SManager.stoneRadius * 2) 
															&& 
				Vector3.Distance(touchPointInternal, SManager.startStonePosition) < (SManager.stoneRadius * 10))		//если вышли за радиус
			{
				if(selectAngularArrow == false)
				{
					selectAngularArrow = true;
					
					soundManager.PlaySound("Sounds/rotation", AudioSourceType.Sound, true);
				}
				
				Vector3 dirVector = touchPointInternal - SManager.startStonePosition; //вектор направления силы
				
				dirVector = new Vector3(dirVector.x, 0, dirVector.z).normalized;

				float angle = Vector3.Angle(dirVector, Vector3.forward);
				
				if(Vector3.Dot(dirVector, Vector3.right) < 0) //узнаем с какой стороны камень
					angle *= -1;
				
				// A change of 90 degrees or more in one frame is taken as the touch passing behind
				// the stone; spin is then held at ±180 instead of following the jump.
				if(Mathf.Abs(lastSelectAngle - angle) < 90) //убираем баги - резкие перескоки, а может и нет?
				{
					lastSelectAngle = angle;

					angularForce = angle; 												//задаем угловую силу
					
					// Angles within ±20 degrees mean no spin, so a small movement does not add
					// curl by mistake.
					if(Mathf.Abs(angle) > maxForceAngle)
					{
						if(angularForce > 0)
							currentStone.transform.rotation = new Quaternion(0.6f, -0.3f, -0.3f, -0.6f); 
						else
							currentStone.transform.rotation = new Quaternion(0.3f, -0.6f, -0.6f, -0.3f);
						
						SManager.angularForceArrowScript.SetAngle(angle);		//устанавливаем угол у 3d стрелки
					}
					else
					{
						angularForce = 0;

						SManager.angularForceArrowScript.HideArrow();			//задаем для 3d стрелки видимость - неактивной
						
						currentStone.transform.rotation = SManager.startRotation;
					}
				}
				else	//если резкий перескок - улавливаем и работаем только с начальным углом
				{
					if(lastSelectAngle > 0)
						angularForce = 180.0f;
					else if(lastSelectAngle < 0)
						angularForce = -180.0f;

					SManager.angularForceArrowScript.SetAngle(angularForce);		//устанавливаем угол у 3d стрелки
				}
			}
		}
		
		// The throw is released when the finger lifts, or for the tutorial when the hand gives no
		// point.
		if(Input.anyKey == false && showComputerHandHelp == false || (showComputerHandHelp == true && touchPointInternal == Vector3.zero))
		{
			if(selectCurrentStone == true)
			{
				selectCurrentStone = false;
				
				// A release counts only if the arrow is shown and the last touch was more than
				// 0.35 from the stone; otherwise the touch is dropped and aiming goes on.
				if(SManager.forceArrowScript.isVisible == true && (Vector3.Distance(lastTouchPos, SManager.startStonePosition) > minShowForceArrow))
				{
					float currentLength = SManager.forceArrowScript.GetCurrentLength();
					
					// The force is direction times arrow length times 1820; for example an arrow
					// of length 2 gives a force of 3640 along the aim.
					forceVec = startForceDir * currentLength * 1820;
					
					shouldCallShowShoot = true;
					
					return false; //следующие действия мы выполним когда перейдем к UpdateShowShoot
				}	
			}
			
			if(selectAngularArrow == true)
				soundManager.StopSound("rotation");
			
			selectAngularArrow = false;
			
			selectCurrentStone = false;
		}
		
		lastTouchPos = touchPointInternal;
		
		return true;
	}

	/// <summary>
	/// Plays the throw animation one phase at a time; it returns false after the slide has
	/// finished, which ends this step in Update.
	/// </summary>
	public virtual bool UpdateShowShoot()
	{
		// showHumanModels is false only on the first call after release, so the one-time setup
		// runs once.
		if(SManager.showHumanModels == false)//в первый проход
		{
			SManager.ApplySkipPositionForStartStonePosition(); //выравниваем камень под игрока
		
			SManager.ShowHumanModels(true);		   //определяем видимость для игроков
		
			SManager.forceArrowScript.HideArrow();
		
			SManager.angularForceArrowScript.HideArrow();
		
			currentStoneScript.SetVisible(false);		   //делаем камень временно невидимым
		
			SetGamePhase(GamePhase.StartShowShoot, false);	   //устанавливаем для камер статус
		}
		
		if(skipPhase == SkipPhase.Init)	//если фаза очень-очень начальная
		{
			gameInterface.timePanel.SetGUIVisible(false);		//скрываем время
			
			skipPhase = SkipPhase.PushStone;						//переключаемся на следующую фазу
			
			SetGamePhase(GamePhase.StartPushStone, false);					//Устанавливаем фазу для камер
			
			SManager.playerSkip.animation.CrossFade("jump");			//запускаем скачущую анимацию
			
			GFunc.SetUpdateForSkinnedMeshRenderer(SManager.playerSkip, true);

			GFunc.SetUpdateForSkinnedMeshRenderer(SManager.playerFirst, true);
			
			GFunc.SetUpdateForSkinnedMeshRenderer(SManager.playerSecond, true);
		}
		
		if(skipPhase == SkipPhase.SlideWithStone) //КОГДА КАМЕШЕК ОСТОРОЖНО СКЛАДЫВАЕТСЯ - ЕГО ТАЩАТ!
		{
			if(SManager.playerSkip.animation.isPlaying) //запустилась анимация
			{
				// The thrower is moved forward at skipSpeed, 3 units a second, and the slide clip
				// is stopped at dropLine, 7.6, which lets the phase move to DropStone.
				if(SManager.playerSkip.transform.position.z < dropLine) 	//Если не зашли за линию падения
				{
					float z = SManager.playerSkip.transform.position.z + (skipSpeed * Time.deltaTime);//таскаем этот скелет в сторону
					
					Vector3 tmpPos = SManager.playerSkip.transform.position;
					
					tmpPos.z = z;

					SManager.playerSkip.transform.position = tmpPos;
				}
				else//Если инвалид пересек невидимую черту, говорим ему остановиться.
					SManager.playerSkip.animation.Stop();
			}
		}
		
		if(skipPhase == SkipPhase.DropStone || skipPhase == SkipPhase.Stoping) //Сброс и остановка
		{
			// skipDamping starts at skipStopTime, 2 seconds, and is both the time left and the
			// forward speed, so the thrower slows to a stop.
			skipDamping -= Time.deltaTime;
			
			if(skipDamping < 0) //если времечко кончаеццо
			{
				return false;	///уходим в другое место			
			}
			
			float z = SManager.playerSkip.transform.position.z + (skipDamping * Time.deltaTime); //обновляем позицию
			
			Vector3 tmpPos = SManager.playerSkip.transform.position;
			
			tmpPos.z = z;
			
			SManager.playerSkip.transform.position = tmpPos; //возвращаем обновленное значение позиции
		}
		
		// A phase ends when its clip stops; the phase goes forward one step but never beyond
		// Stoping.
		if(SManager.playerSkip.animation.isPlaying == false && (int)skipPhase < (int)SkipPhase.Stoping) //если певца умер ))
			skipPhase++;
			
		
		if(skipPhase != SkipPhase.Stoping && SManager.playerSkip.animation.isPlaying == false) //если нет ограничений к действиям
		{
			switch(skipPhase) //смотрим на фазу Phase и задаем разные значения с разными анимациями
			{
				case SkipPhase.SlideWithStone:
				
					slideAudioSource = soundManager.PlaySound("Sounds/slide", AudioSourceType.Sound, true);

					SManager.playerSkip.animation.Play("slide");		//описывается выше

					break;
				
				case SkipPhase.DropStone: //выпускаем камешек
				
					// The stop time is started here so that the DropStone and Stoping steps have
					// time left to count down.
					skipDamping = skipStopTime;
				
					SManager.playerSkip.animation.Play("drop");

					break;

				case SkipPhase.DropedStone: //отпустили камешек
				
					GFunc.SetObjectVisible(SManager.kinematicStone, false);						//делаем невидимым точку для броска

					currentStoneScript.SetVisible(true);									//делаем видимым камень

					currentStoneScript.SetPhysicalActive(true);							//делаем его физическим
					
					currentStone.transform.position = SManager.skipStoneTransform.position;//принимаем позицию камня

					currentStone.transform.rotation = SManager.skipStoneTransform.rotation;				//принимаем вращение камня
					
					// A small forward speed is set before the push.
					float figa = 0.1f;													//задаем начальную скорость движения
					
					Vector3 velocity = currentStone.rigidbody.velocity;					//делаем трансформацию верктора в простой вектор
					
					velocity.z = figa;													//задаем свойства
					
					currentStone.rigidbody.velocity = velocity;							//делаем трансформацию для обратного вектора is it don to velocity?

					// The computer's aim and spin are chosen only at release, so the force from
					// the aiming step is not used for it.
					if(currentPlayer.type == PlayerType.Computer)						//если игрок - комп
						SetForcesForStone();												//устанавливаем силу для камня

					PushStone(forceVec); //кидаем камень согласно вектору силы.
					
					shouldCallSweeping = true;	//разрешаем подметать
					
					SetGamePhase(GamePhase.PushStone, false);	//переходим на фазу - Кинули покень - понел?
					
					if(Global.teamSexType == TeamSexType.Male)
					soundManager.PlaySound("Sounds/shoot_men", AudioSourceType.Sound, false); //воспроизводим звук подкрутки
					else
					soundManager.PlaySound("Sounds/shoot_women", AudioSourceType.Sound, false); //воспроизводим звук подкрутки
					break;
				
				default: break;
			}
		}
		
		return true;
	}
	
	//функция для воспроизведения рандомной анимации с элементами толканимаций
	public virtual void PlayRandomSweepAnimation(bool forFirst)
	{
		string anim = null;
	
		int r = UnityEngine.Random.Range(0, 4);
	
		if(r == 0)
			anim = "sweepMove1_1";
		else if(r == 1)
			anim = "sweepMove1_2";
		else if(r == 2)
			anim = "sweepMove1_3";
		else if(r == 3)
			anim = "sweepMove1_4";

		if(forFirst==true)
		{
			lastFirstSweeperAnim = SManager.playerFirst.animation[anim];
			SManager.playerFirst.animation.CrossFade(anim);
		}
		else
		{
			lastSecondSweeperAnim = SManager.playerSecond.animation[anim];
			SManager.playerSecond.animation.CrossFade(anim);
		}
	}
	
	public virtual void PlayRandomBlendSweepAnimation(bool forFirst)
	{
		GameObject sweeper = null;
		
		if(forFirst==true)
			sweeper = SManager.playerFirst;
		else
			sweeper = SManager.playerSecond;
		
		// A new blend clip starts only when neither clip is in progress, so one sweep stroke is
		// not cut off by another.
		if(sweeper.animation["sweepMove2_1"].time == 0 && sweeper.animation["sweepMove2_2"].time == 0)
			if(UnityEngine.Random.Range(0, 2) == 0)
				sweeper.animation.CrossFade("sweepMove2_1");
			else
				sweeper.animation.CrossFade("sweepMove2_2");
		
	}
	
	/// <summary>
	/// Runs every frame while the stone travels; it always returns true and is stopped only by
	/// CurrentPlayerWent.
	/// </summary>
	public virtual bool UpdateSweeping()
	{
		Vector3 touchPointInternal = touchPoint;//переменная для работы с помощью созданная
		
		//переменные для помощи
		if(showComputerHandHelp)
		{
			
			touchPointInternal = Vector3.zero; //обнуляем точку для дальнейшей проверки
			
			Vector3 stonePos = currentStone.transform.position;
			
			float offset = 2; //маштаб смещения
			
			// The tutorial hand makes sweepCount strokes, each lasting offset seconds, with a
			// pause of one second between them.
			if(helpHand.handPhase == HelpPhase.Sweeping && helpHand.sweepCount > 0)
			{
				if(helpHand.sweepTimePause > 0)
				{
					helpHand.sweepTimePause = helpHand.sweepTimePause  - Time.deltaTime;
						
					if(helpHand.sweepTimePause <= 0)
						helpHand.sweepTime = offset;
				}
				else
				{
					if(helpHand.sweepTime >= 0)
						helpHand.sweepTime = helpHand.sweepTime  - Time.deltaTime;
					else
					{
						helpHand.sweepCount--;
						
						if(helpHand.sweepCount > 0)
						{
							helpHand.sweepTimePause = 1;
						}
						else
						{
							helpHand.sweepTimePause = 0;
							
							helpHand.sweepTime = 0;
						}
					}
					
					touchPointInternal = SManager.GetIntersectOnIce(helpHand.GetPointerPos());//получаем поинт
						
					// The hand swings left and right of the stone, half a unit to each side and
					// half a unit ahead, while it moves with the stone.
					if(!helpHand.isMoving && !(helpHand.sweepTimePause > 0))
					{
						helpHand.sweepLeft = !helpHand.sweepLeft;
						
						if(helpHand.sweepLeft)
							helpHand.MoveToWorld(new Vector3(stonePos.x - 0.5f, 0, stonePos.z + 0.5f), 0, 0.2f, 0);
						else
							helpHand.MoveToWorld(new Vector3(stonePos.x + 0.5f, 0, stonePos.z + 0.5f), 0, 0.2f, 0);
					} 
				}
			}
			
			// The tutorial moves on only once the sweepers have arrived, the hand is at rest and
			// no stroke or pause is in progress.
			if(!(helpHand.isMoving) && !(helpHand.sweepTimePause > 0) && sweepPhase > SweepPhase.MoveToStone && !(helpHand.sweepTime > 0))//если рука не сдивигается - 0 экран
			{
				gameInterface.helpPanel.SetTextForHelpPhase(helpHand.handPhase); //задаем прозрачность речицы от руки
				
				switch(helpHand.handPhase) //переключаем фазы
				{
					
					case HelpPhase.ToOutA1:
						gameInterface.helpPanel.ShowPanel( 0.5f );
						helpHand.MoveToObject(currentStone, 0, 1.0f, 0.5f); 
						break;
					
					case HelpPhase.ToStoneA2:
						helpHand.sweepCount = 3;
						
						helpHand.sweepTime = offset;
						
						helpHand.sweepTimePause = 0;
						break;
					
					case HelpPhase.ToOutA2:
						gameInterface.helpPanel.HidePanel( 0.5f );
						helpHand.MoveOnScreen(new Vector3(1, 0.2f, 0.2f), 0, 1.0f, 0.5f); 
						break;
				}
				
				if(helpHand.handPhase < HelpPhase.End2)
					helpHand.handPhase++;
			}
			
		}
		//вычисляем точки для свиперов, чтобы продолжить подметание у камня теоретически
		
		firstSweepPosition = currentStone.transform.position + new Vector3(-0.7f, 0, 0.2f);
		secondSweepPosition = currentStone.transform.position + new Vector3(0.6f, 0, -0.1f);
		
		if(!movedHog && currentStone.transform.position.z > SManager.hogLine)
		{
			movedHog = true;

			SetGamePhase(GamePhase.MovedHog, false);
		}
		
		// startStoneVelocity keeps the highest speed the stone has reached; later steps treat it
		// as the full speed.
		if(startStoneVelocity.magnitude < currentStone.rigidbody.velocity.magnitude)
			startStoneVelocity = currentStone.rigidbody.velocity;
		
		if(!movedHouseLine && currentStone.transform.position.z > SManager.houseLine)
			movedHouseLine = true;
		
		if(!movedBackLine && currentStone.transform.position.z > SManager.backLine)
		{
			movedBackLine = true;

			SetGamePhase(GamePhase.MovedBackLine, false);
		}
		
		if(sweepPhase == SweepPhase.Init)//если это начальная фаза
		{
			sweepersCurrentTime = sweepersDriveUpTime;//задаем что еще время не потратили
			
			sweepPhase = SweepPhase.MoveToStone; //переключаем стадию
		}
		
		// The slide sound fades with the stone's speed compared with its top speed; checking for
		// more than zero avoids a division by zero.
		if(slideAudioSource != null && startStoneVelocity.magnitude > 0)
		
			soundManager.SetVolumeForSource(slideAudioSource, currentStone.rigidbody.velocity.magnitude / startStoneVelocity.magnitude);
		
		if(currentPlayer.type == PlayerType.Human)
		{
			sweepRect.x = currentStone.transform.position.x - (sweepRect.width / 2);
		
			sweepRect.y = currentStone.transform.position.z - (sweepRect.height / 2);
		
			if(Input.anyKey == false && showComputerHandHelp == false)
				touchPointInternal = Vector3.zero;
		
			// Only touches inside the area around the stone count as sweeping.
			if(touchPointInternal != Vector3.zero && sweepRect.Contains(new Vector2(touchPointInternal.x, touchPointInternal.z)))
			{
				if(sweeping == false)
				{
					sweeping = true;
					timeSinceLastSweep = 0;
					
					lastSweepPos = touchPointInternal;
					
					lastSweepScreenPos = Input.mousePosition;
					
					soundManager.PlaySound("Sounds/sweep", AudioSourceType.Sound, true);
				}
				
				timeSinceLastSweep += Time.deltaTime;
			
				// A sweep is recorded at most once every sweepTime, 0.1 seconds, and only if the
				// touch moved more than 0.3 units on the ice and on the screen; this stops a held
				// finger from adding sweeps.
				if(sweeping == true && timeSinceLastSweep > sweepTime)
				{
					var dist = Vector3.Distance(touchPointInternal, lastSweepPos);
			
					// sweepCount below maxSweepCount keeps the write inside the sweeps array.
					if(dist > minSweepLength && sweepCount < maxSweepCount && lastSweepScreenPos != (Vector2)Input.mousePosition)
					{
						GameObject crumbs = Instantiate (SManager.iceCrumbsPrefab, touchPointInternal, Quaternion.Euler (new Vector3 (0, 0, 0))) as GameObject ;
						
						if(touchPointInternal.x > lastSweepPos.x)
						{
							( crumbs.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter).localVelocity = new Vector3(1, 0, 0);
						   	( crumbs.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter).rndVelocity = new Vector3(1, 1, 0);
						}
						else
						{
							( crumbs.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter).localVelocity = new Vector3(-1, 0, 0);
						   	( crumbs.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter).rndVelocity = new Vector3(-1, 1, 0);
						}
						// Each sweep is stored at the midpoint between this touch and the last
						// one.
						sweeps[sweepCount] = Vector3.Lerp(touchPointInternal, lastSweepPos, 0.5f);
						
						sweepCount ++;
					
						lastSweepPos = touchPointInternal;
					
						lastSweepScreenPos = Input.mousePosition;
					}
					
					timeSinceLastSweep = 0;
				}
			}
			else if(sweeping == true)
			{
				sweepLean = 0;
				
				sweeping = false;
				
				soundManager.StopSound("sweep");
			}
		}
		else
		{
			if(sweepPhase!=SweepPhase.MoveToStone)
			{
				currentComputerSweepTime += Time.deltaTime;
				
				if(currentComputerSweepTime >= 1)
				{
					currentComputerSweepTime = 0;
					
					// The computer decides once a second, with an 8 in 10 chance of sweeping, and
					// stops when the stone moves at 0.5 or less.
					if(UnityEngine.Random.Range(0, 10) > 1 && currentStone.rigidbody.velocity.magnitude > 0.5f)
					{
						if(!sweeping)
							soundManager.PlaySound("Sounds/sweep", AudioSourceType.Sound, true);
						
						sweeping = true;
					}
					else
					{
						if(sweeping == true)
							soundManager.StopSound("sweep");
					
						sweeping = false;
					}
				}
			}
		}
		
		// While the sweepers move in, their places come from the blend below instead.
		if(sweepPhase != SweepPhase.MoveToStone)
		{
			SManager.playerFirst.transform.position = firstSweepPosition;
		
			SManager.playerSecond.transform.position = secondSweepPosition;
		}
		
		//Вычисляем скорость проигрывания
		if(lastFirstSweeperAnim)
			lastFirstSweeperAnim.speed = currentStone.rigidbody.velocity.magnitude * 0.6f;
		
		if(lastSecondSweeperAnim)
			lastSecondSweeperAnim.speed = currentStone.rigidbody.velocity.magnitude * 0.6f;
		
		//Переключаем фазу
		switch(sweepPhase)
		{
			//то-то и то-то?
			case SweepPhase.MoveToStone:
				
				if(SManager.playerFirst.animation.isPlaying == false)
					PlayRandomSweepAnimation(true);
				
				if(SManager.playerSecond.animation.isPlaying == false)
					PlayRandomSweepAnimation(false);
				
				// lerpValue goes from 0 to 1 over sweepersDriveUpTime, 2 seconds; for example with
				// 0.5 seconds left it is 0.75.
				float lerpValue = 1 - (sweepersCurrentTime / sweepersDriveUpTime);
				
				SManager.playerFirst.transform.rotation = Quaternion.Lerp(SManager.firstStartRotation, SManager.firstSweepRotation, lerpValue);
				
				SManager.playerSecond.transform.rotation = Quaternion.Lerp(SManager.secondStartRotation, SManager.secondSweepRotation, lerpValue);
				
				SManager.playerFirst.transform.position = Vector3.Lerp(SManager.firstStartPosition, firstSweepPosition, lerpValue);
				
				SManager.playerSecond.transform.position = Vector3.Lerp(SManager.secondStartPosition, secondSweepPosition, lerpValue);
				
				sweepersCurrentTime -= Time.deltaTime;
				
				if(sweepersCurrentTime <= 0)
					sweepPhase = SweepPhase.Moving;
				break;
					
			//то-то и то-то?
			case SweepPhase.Moving:
				
				if(SManager.playerFirst.animation.isPlaying == false)
					PlayRandomSweepAnimation(true);
				
				if(SManager.playerSecond.animation.isPlaying == false)
					PlayRandomSweepAnimation(false);
				
				if(sweeping == true)
					sweepPhase = SweepPhase.StartMoveDown;
				break;
			
			//то-то и то-то?
			case SweepPhase.StartMoveDown:
				SManager.CrossFadeSweepers("moveDown");
				
				sweepPhase = SweepPhase.MoveDown;
				break;
				
			//двигаем вертушки на объект
			case SweepPhase.MoveDown:
				if(SManager.playerFirst.animation.isPlaying == false && SManager.playerSecond.animation.isPlaying == false)
				{
					SManager.CrossFadeSweepers("sweepMove2_1");
				
					SManager.sweepAnim[0].enabled=true;
						
					SManager.sweepAnim[1].enabled=true;
					
					SManager.sweepAnim[2].enabled=true;
						
					SManager.sweepAnim[3].enabled=true;
				
					sweepPhase = SweepPhase.Sweep;
				}
				break;
			
			//отодвигаем на начальную позицию
			case SweepPhase.StartMoveUp:
				SManager.CrossFadeSweepers("moveUp");
				
				SManager.sweepAnim[0].enabled = false;
						
				SManager.sweepAnim[1].enabled = false;
					
				SManager.sweepAnim[2].enabled = false;
						
				SManager.sweepAnim[3].enabled = false;
				
				sweepPhase = SweepPhase.MoveUp;
				break;
			
			case SweepPhase.MoveUp:
				if(SManager.playerFirst.animation.isPlaying == false && SManager.playerSecond.animation.isPlaying == false)
					sweepPhase = SweepPhase.Moving;
				break;
			
			//то-то и то-то?
			case SweepPhase.Sweep:
				//Стартуем воспроизведение
				PlayRandomBlendSweepAnimation(true);
				PlayRandomBlendSweepAnimation(false);
				
				//Вычисляем скорость проигрывания анимации
				SManager.playerFirst.animation["sweepMove2_1"].speed = currentStone.rigidbody.velocity.magnitude * 0.4f;
				SManager.playerSecond.animation["sweepMove2_1"].speed = currentStone.rigidbody.velocity.magnitude * 0.4f;
				
				SManager.playerFirst.animation["sweepMove2_2"].speed = currentStone.rigidbody.velocity.magnitude * 0.4f;
				SManager.playerSecond.animation["sweepMove2_2"].speed = currentStone.rigidbody.velocity.magnitude * 0.4f;
				
				// The brush angle changes only before the house line.
				if(!movedHouseLine)
				{
					//Если ходит человек - устанавливаем наклон метелок
					if(currentPlayer.type == PlayerType.Human)
					{
						// The lean adds up the sideways movement of the touch; the first frame
						// only stores a position.
						if(lastSweepLean != Vector3.zero)
							sweepLean += lastSweepLean.x - touchPointInternal.x;
						
						lastSweepLean = touchPointInternal;
					}
					else
					{
						// The computer swings its lean between -1 and 1 at a random rate.
						if(computerSweepLeft == true)
							sweepLean -= Time.deltaTime * 3.0f * UnityEngine.Random.Range(1, 5);
						else
							sweepLean += Time.deltaTime * 3.0f * UnityEngine.Random.Range(1, 5);
							
						if(sweepLean < -1)
							computerSweepLeft = false;
						
						if(sweepLean > 1)
							computerSweepLeft = true;
					}
					
					if(sweepLean < -1)
						sweepLean = -1;
					
					if(sweepLean > 1)
						sweepLean = 1;
		
					// The lean in -1..1 sets the brush clips directly; the first and last brushes
					// get the opposite sign.
					SManager.sweepAnim[0].normalizedTime = -sweepLean;
							
					SManager.sweepAnim[1].normalizedTime = sweepLean;
						
					SManager.sweepAnim[2].normalizedTime = sweepLean;
								
					SManager.sweepAnim[3].normalizedTime = -sweepLean;
				}		
	
				//Если игрок отпустил курсор, говорим, что надо убирать человечков назад
				if(sweeping == false)
					sweepPhase = SweepPhase.StartMoveUp;
				break;
		}

		return true;
	}
	
	public virtual void  Update()
	{
		// While paused nothing else runs, including the end of game and timer checks.
		if(pauseTime > 0)
		{
			pauseTime -= Time.deltaTime;
			
			return;
		}
		
		if(confirmBox.isShowing) // если показывают confirm окошко, ТО
			return;

		if(gameState == GameState.EndPlay && gameInterface.WillShowStatistic() && Global.playTournament == false)
			mainCameraScript.ShowParticle();
		
		// Messages are held back until the main camera stops moving; then no other step runs that
		// frame.
		if(gameInterface.canShowInfo == false && !mainCameraScript.Moving())
		{
			gameInterface.canShowInfo = true;
		}
		else
		{
			// Play does not move on while messages are waiting or shown, or while the second
			// camera is large.
			if(gameInterface.HaveInfo() || // если есть сообщения
				gameInterface.IsShowInfo() || //или показываем сообшения
				SKMainScript.showBigRect) //или убегает камера за игроком
				return;//то скрипт не выполняенться дальше
				
			if (gameState == GameState.EndPlay)
				if(Global.playTournament == true)//Если это турнир, идет дальше
				{
					// Aiming is stopped so the tournament screen is not taken for a throw.
					shouldCallPerformShoot = false;
					
					gameState = GameState.ShowTournament;
					
					if(firstWin==true)
					{
						tournamentManager.tournamentLayer.isPlayerLose = false;
						
						tournamentManager.OnEndPlayerGame(Global.firstCountry, firstPlayer.type);
					}
					else
					{
						tournamentManager.tournamentLayer.isPlayerLose = true;
						
						tournamentManager.OnEndPlayerGame(Global.secondCountry, secondPlayer.type);
					}
					
					tournamentManager.UpdatePlayerTitle();
					
					SKMainScript.SetGUIVisible(false);
										
					gameInterface.playerPanel.SetGUIVisible(false);
					
					gameInterface.tournamentLayer.SetGUIVisible(true);
					
					gameInterface.tournamentLayer.isNeedUseAppearMechanism = true;
					
					gameInterface.tournamentLayer.appearenceFlagsTimer = 0;
					
					gameInterface.tournamentLayer.isNeedAppearFlags = true;
					
					// When the player has lost, the play button and its text are hidden so the
					// tournament cannot go on.
					if(firstWin==false)
					{
						(tournamentManager.tournamentLayer.playButton.guiTexture as GUITexture).enabled = false;
				
						tournamentManager.tournamentLayer.buttonText.renderer.enabled = false;
					}
				}
				else//Если обычная игра, переходим в статистику
				{
					soundManager.StopSources(AudioSourceType.Sound);
					
					// The scene changes at once; the rest of this frame must not run on this
					// scene.
					Application.LoadLevel(ScenesList.StatisticsScene);
					
					return;
				}
			
			
			// currentPlayer is null after EndGame, which skips the timer and turn steps.
			if(currentPlayer != null)
			{
				if(shouldCallPerformShoot == true || shouldCallSweeping == true)
					currentPlayer.totalPlayedTime+=Time.deltaTime;
				
				if(shouldCallPerformShoot == true)
				{
					if(currentPlayer.type == PlayerType.Computer)
					{
						// The computer skips aiming and goes straight to the throw animation,
						// where its forces are set.
						if(shouldCallPerformShoot == true)
							shouldCallPerformShoot = false;
						
						shouldCallShowShoot = true;
					}
					else
					{
						if(Global.difficultyLevel != DifficultyLevel.Easy && showComputerHandHelp == false)
						{
							if(gameInterface.timePanel.isVisible == false)
								gameInterface.timePanel.SetGUIVisible(true);
								
							gameInterface.timePanel.SetTime(currentPlayer.timeToShoot);

							currentPlayer.timeToShoot-=Time.deltaTime;

							// When time runs out the stone is removed but still counts as thrown,
							// and the turn moves to the other player.
							if(currentPlayer.timeToShoot <= 0)
							{
								CurrentPlayerWent();
								
								SManager.DeleteStone(currentStone);
								
								currentStone = null;
								
								UpdateUsedStonesForCurrentPlayer();
								
								gameInterface.canShowInfo = false;
								
								string textOnTurn = null;
								
								if(currentPlayer.name == PlayerName.First)
									textOnTurn = ". " + GetStringOnTurn(secondPlayer.color);
								else
									textOnTurn = ". " + GetStringOnTurn(firstPlayer.color);
								
								gameInterface.ShowMessage(texts.GetText("Game_Msg_TimeIsUp") + textOnTurn);
							}
						}
					}
				}
			}
			
			touchPoint = Vector3.zero;							//задаем для touchPoint значение
			
			if(Input.anyKey)											//проверяем, есть ли действия
				touchPoint = SManager.GetIntersectOnIce(Input.mousePosition);	//устанавливаем точку косания/мыши на плоскости 
			
			// The three steps run in order in one frame, so a release in aiming starts the throw
			// animation in the same frame.
			if(shouldCallPerformShoot == true)										//проверяем можно ли выполнять симуляцию?
				shouldCallPerformShoot = UpdatePerformShoot();							//обновляем информацию в UpdatePerformShoot
			
			if(shouldCallShowShoot == true)										//проверяем можно ли выполнять симуляцию?
				shouldCallShowShoot = UpdateShowShoot();								//обновляем информацию в UpdateShowShoot
			
			if(shouldCallSweeping == true)											//проверяем можно ли выполнять симуляцию?
				shouldCallSweeping = UpdateSweeping();									//обновляем информацию в UpdateSweeping
			
			PlayerName nearStonePlayerName = PlayerName.First;			//Зачем это тут? =) 
			
			bool stoneOut = false;
			
			bool pastHog = false;
			
			bool tryHog = false;
			
			bool needResetEnd = false;
			
			int outStoneCount = 0;
			
			//если камень брошен и игрок еще не все сделал.
			if(currentPlayerPushedStone && !currentPlayerWent)
			{
				stoneOut = SManager.CheckMoveOutStones(currentStone, false);//проверяем камни

				if(stoneOut && slideAudioSource != null)													//если камень вывалился с площадки, то...
				{
					soundManager.StopSource(slideAudioSource);

					slideAudioSource = null;
				}
				
				if(!SManager.IsStonesMoving() && !currentPlayerWent)				//если все камни остановились, и сделали бросок
				{
					//игрок ушел
					CurrentPlayerWent();
					
					gameInterface.canShowInfo = false;
			
					soundManager.PlaySound("Sounds/fon", AudioSourceType.Sound, true);
					
					if(slideAudioSource != null)
					{
						soundManager.StopSource(slideAudioSource);
						
						slideAudioSource = null;
					}
					
					// The second check also removes stones that left play, before scores and
					// messages are worked out.
					stoneOut = SManager.CheckMoveOutStones(currentStone, true);					//проверяем и удаляем камни во избежание ошибок в дальнейшем
					
					if(currentPlayer.name == PlayerName.First)
						nearStonePlayerName = PlayerName.Second;
					
					pastHog = currentStone.transform.position.z >= SManager.hogLine; //проверяем, передвинулся ли камень за границу оглушения, так сказать
					
					tryHog = currentStone.transform.position.z >= SManager.houseLine; //проверяем, передвинулся ли камень за границу цели, а не только хог линию
					
					// During the first five throws, moving a guarded stone out of play breaks the
					// free guard zone rule: the thrown stone is removed and the others go back to
					// where they were.
					if(totalPushStone < 5 && SManager.CheckFreeGuardZone(currentPlayer))											//проверяем если камней МЕНЬШЕ 5 (не привысил необходимый порядок) И FGZ
					{
						gameInterface.ShowMessage(texts.GetText("Game_Msg_FGZ"));							//Отобразить сообщение
					
						SManager.DeleteStone(currentStone);										//Удалить камень пользователя из игры
					
						SManager.MoveStonesToOldPosition();										//Удалить и вернуть одновременно камни (для камней в Теньке)
					
						needResetEnd = true;													//поставить переменную для смены кона
					}
					else
					{
						outStoneCount = SManager.GetMoveOutStoneCount(nearStonePlayerName);										//кол-во камней для текущего игрока
						
						SManager.DeleteMoveOutStones();																	//КОРРЕКТНОЕ

						if(Global.gameAction == LoadGameAction.ShowDemo)//в демо-версии - возвращаем камеру на стартовую позицию
							mainCameraScript.Stop();
						
						if(stoneOut)																					//если камень выпал
						{																								
							string textOnTurn = string.Empty;
							
							// The next player's name is added only while either side still has
							// stones to throw.
							if(firstPlayer.stoneUsed != Global.stoneCount || secondPlayer.stoneUsed != Global.stoneCount)
							{
								if(currentPlayer.name == PlayerName.First)
								{
									textOnTurn = ". " + GetStringOnTurn(secondPlayer.color);
								}
								else
								{
									textOnTurn = ". " + GetStringOnTurn(firstPlayer.color);
								}
							}
							
							gameInterface.ShowMessage(texts.GetText("Game_Msg_StoneIsOut") + textOnTurn);//выводим сообщение
						}
						else//если камень отлетел очень далеко, выводим его дистанцию относительно дома
						{
							float distance = Vector3.Distance(currentStone.transform.position, SManager.houseCenter);
							
							string textOnTurn = null;
							
							if(firstPlayer.stoneUsed != Global.stoneCount || secondPlayer.stoneUsed != Global.stoneCount)
							{
								textOnTurn = ". " + GetStringOnTurn(currentPlayer.color);
								
								if(currentPlayer.name == PlayerName.First)
									textOnTurn = ". " + GetStringOnTurn(secondPlayer.color);
								else
									textOnTurn = ". " + GetStringOnTurn(firstPlayer.color);
							}
							
							MessageBoxScript.isNeedShowAD = true;
							
							gameInterface.ShowMessage(string.Format(texts.GetText("Game_Msg_DistanceToCenter"), MeterToFoot(distance)) + textOnTurn);
						}
					}

					if(stoneOut)
						currentStone = null;
				}
			}
			
			// This runs in the frame after the stones stop, or after time runs out, and decides
			// the outcome of the throw and whose turn is next.
			if(currentPlayerWent)																						//Если игрок сыграл
			{
				Player playerLocal = firstPlayer;
				
				if((currentPlayer == firstPlayer))
					playerLocal = secondPlayer;
				
				string playerStr = "winner1";																			//WHAT WE ARE DO?
				
				PlayerName otherPlayer = PlayerName.None;
				
				bool currentPlayerIsEnded = (currentPlayer.stoneUsed == Global.stoneCount && playerLocal.stoneUsed == Global.stoneCount) ? true : false; //выясняем, закончился ли ход у игроков
				
				GameObject nearStone = SManager.GetNearStone(PlayerName.None);												//получаем ближ. камешек
				
				if(nearStone)																							//если камешек зафиксирован
					otherPlayer = (nearStone.GetComponent(typeof(StoneScript)) as StoneScript).playerName;				//имя игрока
				
				//если текущий игрок чего-то там наподметал
				if(SManager.GetPlayerScore(currentPlayer.name) > currentPlayer.currentScore ||
					SManager.GetPlayerScore(playerLocal.name) < playerLocal.currentScore)
				{
					if(SManager.PlayerHaveStoneInRadius(currentPlayer, SManager.fourFootRadius + SManager.stoneRadius, null) == true) //если в радиусе текущего игрока
					{
						if(UnityEngine.Random.Range(0, 2) == 0)
							playerStr = "winner2";
						else
							playerStr = "winner3";
					}
					
					winning = otherPlayer;
				}
				
				// A stone short of the hog line, a stone out without taking any other stone out,
				// or a guard zone foul all play the losing sound.
				if(!pastHog || (stoneOut && !tryHog && outStoneCount == 0) || needResetEnd == true)	//ops
					playerStr = "looser2";
				
				if(stoneOut)
				{
					if(tryHog && outStoneCount == 0 && !currentPlayerIsEnded)
						playerStr = "looser1";
				}
				
				// The end is over only when both sides have thrown all their stones.
				if(currentPlayerIsEnded)
				{
					DetermineWinnerForEnd(); //определяем победителя за кон
					
					endPlayed++;
					
					gameInterface.ShowStatistic();
					
					bool needMoreKon = false;////
					
					gameWinner = firstPlayer;
					
					firstWin = true; //определяем, что победили первые
					
					// A tied match never ends; extra ends are played until the totals differ.
					if(firstPlayer.win != secondPlayer.win)
						needMoreKon = true;
					
					if(secondPlayer.win > firstPlayer.win)
					{
						gameWinner = secondPlayer;
						
						firstWin = false; //определяем, что победили вторые
					}
					
					if(endPlayed >= Global.endCount && needMoreKon != false)
					{
						gameInterface.ShowMessage(GetStringOnWin(gameWinner.color));
						
						if(UnityEngine.Random.Range(0, 2) == 0)
							playerStr = "winner4";
						else
							playerStr = "winner5";
						
						EndGame();//конец игры
						
						soundManager.PlaySound("Sounds/" + playerStr, AudioSourceType.Sound, true);
					}
					else
					{
						// The side that scored in the last end throws first in the next; after a
						// blank end the starter stays the same.
						currentPlayer = nextStartPlayer;
						
						ResetEnd();				//Сброс кона
						
						PrepareFieldForCurrentPlayer();//подготавливаем поле для следующего игрока
						
						soundManager.PlaySound("Sounds/" + playerStr, AudioSourceType.Sound, false);
					}
				}
				else//если кона окончен нихера
				{
					soundManager.PlaySound("Sounds/" + playerStr, AudioSourceType.Sound, false);
					
					SManager.SaveStonesPosition();												//сохраняем позиции камней
					
					// Stones thrown in the first six throws are marked for the free guard zone
					// check.
					if(totalPushStone < 6)															//если камней МЕНЬШЕ 6 (не привысил необходимый порядок)
						SManager.MarkStoneInFreeGuardZone();									//устанавливаем индекс камня в ФГЗ.

					// After the one tutorial throw the hand is turned off and that player becomes
					// the computer from then on.
					if(showComputerHandHelp)
					{
						showComputerHandHelp = false;
						
						currentPlayer.type = PlayerType.Computer;
						
						gameInterface.helpPanel.HidePanel( 0.0f );//между перемещ.
						
						helpHand.isActive = false;
						
						Global.showFirstDemonstrationShoot = true;
						
						Global.SaveGameSetting();
					}
					
					if(currentPlayer.name == PlayerName.First)
						currentPlayer = secondPlayer;
					else
						currentPlayer = firstPlayer;
					
					gameInterface.statisticPanel.SetTurnLabel(currentPlayer.name == PlayerName.First);				//устанавливаем чей сейчас очередь для статистики
					
					PrepareFieldForCurrentPlayer();																	//подготавливаем поле для новых ходов (Переход от оного кона к другому)
				}
			}
		}
	}
	
	public virtual void CurrentPlayerWent()
	{
		currentPlayerWent = true;
		
		shouldCallPerformShoot = false;
		
		shouldCallShowShoot = false;
		
		shouldCallSweeping = false;
		
		mainCameraScript.Stop();
		
		SKScriptingCamera.Stop();
		
		SetGamePhase(GamePhase.PlayerWent, false);
		
		if(slideAudioSource != null)
		{
			soundManager.StopSource(slideAudioSource);//останавливаем звук скольжения камня по льду
			
			slideAudioSource = null;
		}
		
		soundManager.StopSound("sweep");//останавливаем звук шороблевния метелками
	}

	public virtual void UpdateUsedStonesForCurrentPlayer()
	{
		totalPushStone++; //выводом - увеличиваем кол-во запущеных камешек

		currentPlayer.stoneUsed = currentPlayer.stoneUsed + 1; //увеличиваем число дунофф используемых камешек
	}
	

	/// <summary>
	/// Does nothing if there is no current stone. The stone counts as used here, at release, not
	/// when it stops.
	/// </summary>
	public virtual void PushStone(Vector3 pushForce)
	{
		if(currentStone)
		{
			currentStone.rigidbody.AddForce(pushForce); //добавляем силушку
			
			currentStone.rigidbody.velocity = new Vector3(0, 0, 0.1f);

			UpdateUsedStonesForCurrentPlayer();         //определяем именно для текущего игрока, летящую пулечку.

			UpdateInterfaceScoreInfo();					//обновляем сцену для текущего игрока

			currentPlayerPushedStone = true;			//оповещаем о том, что пулька была выпулена.
			
			currentStoneScript.SetVisible(true); //делаем камешек видимым
			
			// A stone thrown with no spin is given a small random spin of 1 to 5 in either
			// direction, so every stone curls a little.
			if(angularForce == 0)
			{
				angularForce = UnityEngine.Random.Range(1f, 5f);
				
				if(UnityEngine.Random.Range(0, 2) == 0)
					angularForce *= -1;
			}

			currentStoneScript.lastMovePosition = Vector3.zero;					//обнуляем последнюю позицию сдвига

			// Infinity means no move has been measured yet, so the first real measure is always
			// smaller.
			currentStoneScript.lastMoveDistance = Single.PositiveInfinity;		//задаем дистанцию сдвига
		}
	}

	/// <summary>
	/// Forces are added in FixedUpdate so they follow the physics step, not the frame rate.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if(shouldCallSweeping)
		{
			ApplyAngularForce();			//корректирование силы закручивания
			
			if(currentPlayer.type == PlayerType.Human)
				ApplySweeping();				//корректирование силы подметания
			
			computerPlayer.Update();		//работает алгоритм компа по подмету
		}
	}
	
	public virtual void ApplyAngularForce()
	{	
		if(currentStone.rigidbody.isKinematic == false)
		{
			float value = currentStone.rigidbody.velocity.magnitude;
			
			if(angularForce < 0) value = -value;
			
				// Sideways curl force is added only after the stone drops below 60 percent of its
				// top speed, so it curls late in its path.
				if(currentStone.rigidbody.velocity.magnitude < startStoneVelocity.magnitude * 0.6f)
					currentStone.rigidbody.AddForce(new Vector3((value) * Mathf.Abs(angularForce / 180) / biasAngularFactor, 0, 0));
				
			value = Mathf.Abs(currentStone.rigidbody.velocity.magnitude);
			
			// Spin speed is the travel speed scaled by the spin angle over 180; for example angle
			// 90 at speed 2 gives 1.
			value = Mathf.Abs(Mathf.Min(180.0f, angularForce * 1.00f) / 180.0f * value);
			
			if(angularForce < 0) value = -value * 1.0f;
			
			// magnitude goes from 0 at top speed to 1 at rest, and never less than the curve from
			// GFunc.GetValueF1, so spin grows as the stone slows.
			float magnitude = 1 - currentStone.rigidbody.velocity.magnitude / startStoneVelocity.magnitude;
			
			magnitude = Mathf.Max(GFunc.GetValueF1(magnitude, 0.5f, 2), magnitude);
			
			float force = 5.0f;


			currentStone.rigidbody.angularVelocity = new Vector3(0, value * force * magnitude, 0);//задаем угловую скорость
		}
	}
	
	public virtual void ApplySweeping()
	{
		int count = 0;
		
		float forceStone = 0.8f;
		float forceStone2 = 0.55f;
		
		if(currentStone && sweepCount > 0)
		{
			Vector3 stoneDir = currentStone.rigidbody.velocity.normalized;
			
			Vector3 topStonePosition = currentStone.transform.position;
			
			for(int i = 0; i < sweepCount; i++)
			{
				Vector3 sweepPos = sweeps[i];
				
				// Only sweeps within four stone radii ahead or behind the stone count this step;
				// sweeps stay recorded for the whole throw.
				if(sweepPos.z > topStonePosition.z - SManager.stoneRadius * (2 * 2) && 
					sweepPos.z < topStonePosition.z + SManager.stoneRadius * (2 * 2))
				{
					nearSweeps[count] = sweepPos;
					
					count ++;
				}
			}
			
			if(count == 0) return;
			
			// Each counted sweep raises the curl divisor by 0.1/200; for example 10 sweeps add
			// 0.005.
			biasAngularFactor += 0.1f / maxSweepCount  * count;
			
			
			// The push forward is capped at 10 sweeps, so at most 8 force is added each step.
			int fisokSlur = Mathf.Min(count, sweepCountForSlur);
			
			currentStone.rigidbody.AddForce(stoneDir * fisokSlur * forceStone);
			
			float lastLean = 0;
			
			for(int i = 0; i < count; i++)
				lastLean += Mathf.Min(topStonePosition.x - nearSweeps[i].x, 0.5f);

			currentStone.rigidbody.AddForce(new Vector3(lastLean * -1.0f * forceStone2, 0, 0));
		}
	}
	
	public virtual void SetForcesForStone()
	{
		// The computer aims against the other player's stones.
		if(currentPlayer.name == PlayerName.First)
		{
			forceVec = computerPlayer.DecideAndGetShootPoint(secondPlayer);
		}
		else
		{
			forceVec = computerPlayer.DecideAndGetShootPoint(firstPlayer);
		}
	
		angularForce = computerPlayer.angForce;
	}

	#endregion
}
