/*
 * Runs the curling scene. It builds the three player figures with country materials and swappable
 * skinned heads, creates and tracks every stone in the shared stones list, and answers game
 * questions over that list: score, stones out of play, motion and free-guard-zone flags. Awake
 * must run first, because it finds the ice, hack and arrow objects and makes the kinematic stone
 * that CreatePlayerModels later attaches to the skip. CreatePlayerModels must run before any
 * method that uses playerSkip, playerFirst or playerSecond. Head choices live in playersHeadId and
 * are saved and loaded together with the stones, while FixedUpdate samples stone movement so
 * IsStonesMoving can tell when play has settled.
 */
using UnityEngine;
using System.IO;
		
[System.Serializable]
public class SceneManagerScript : MonoBehaviour
{	
	public GameObject stonePrefab;
	public GameObject kinematicStonePrefab;
	public GameObject iceCrumbsPrefab;
	
	/// <summary>
	/// SetColorForCurrentStone picks one of these meshes by StoneColor and puts it on both the
	/// given stone and the kinematic stone.
	/// </summary>
	public Mesh stoneYellowMesh;
	public Mesh stoneGreenMesh;
	public Mesh stoneRedMesh;
	public Mesh stoneBlueMesh;
		
	public GameObject playerMenBodyPrefab;
	public GameObject playerWomenBodyPrefab;
	
	/// <summary>
	/// Mirrored body meshes. CreatePlayerModels puts them on the skip and the first sweeper, whose
	/// x scale it sets to -1.
	/// </summary>
	public Mesh playerMenBodyFlipMesh;
	public Mesh playerWomenBodyFlipMesh;

	public GameObject playerMenHeadPrefab1;
	public GameObject playerMenHeadPrefab2;
	public GameObject playerMenHeadPrefab3;
	public GameObject playerMenHeadPrefab4;
	public GameObject playerMenHeadPrefab5;
	
	public GameObject playerWomenHeadPrefab1;
	public GameObject playerWomenHeadPrefab2;
	public GameObject playerWomenHeadPrefab3;
	public GameObject playerWomenHeadPrefab4;
	
	public AnimationClip jumpClip;
	public AnimationClip dropClip;
	public AnimationClip slideClip;
	
	public AnimationClip moveDownClip;
	public AnimationClip moveUpClip;
	
	public AnimationClip sweepLeftClip;
	public AnimationClip sweepRightClip;
	public AnimationClip sweepMove1_1Clip;
	public AnimationClip sweepMove1_2Clip;
	public AnimationClip sweepMove1_3Clip;
	public AnimationClip sweepMove1_4Clip;
	public AnimationClip sweepMove2_1Clip;
	public AnimationClip sweepMove2_2Clip;
		
	public Material brushMat;
	
	public Material RussianMenBodyMat;
	public Material CanadaMenBodyMat;	
	public Material ChinaMenBodyMat;		
	public Material DenmarkMenBodyMat;	
	public Material FranceMenBodyMat;	
	public Material GermanyMenBodyMat;	
	public Material JapanMenBodyMat;
	public Material NorwayMenBodyMat;
	public Material SwedenMenBodyMat;	
	public Material SwitzerlandMenBodyMat;	
	public Material UKMenBodyMat;	
	public Material USAMenBodyMat;
	
	public Material RussianMenHeadMat;
	public Material CanadaMenHeadMat;	
	public Material ChinaMenHeadMat;		
	public Material DenmarkMenHeadMat;	
	public Material FranceMenHeadMat;	
	public Material GermanyMenHeadMat;	
	public Material JapanMenHeadMat;
	public Material NorwayMenHeadMat;
	public Material SwedenMenHeadMat;	
	public Material SwitzerlandMenHeadMat;	
	public Material UKMenHeadMat;	
	public Material USAMenHeadMat;
	
	public Material RussianWomenBodyMat;
	public Material CanadaWomenBodyMat;	
	public Material ChinaWomenBodyMat;		
	public Material DenmarkWomenBodyMat;	
	public Material FranceWomenBodyMat;	
	public Material GermanyWomenBodyMat;	
	public Material JapanWomenBodyMat;
	public Material NorwayWomenBodyMat;
	public Material SwedenWomenBodyMat;	
	public Material SwitzerlandWomenBodyMat;	
	public Material UKWomenBodyMat;	
	public Material USAWomenBodyMat;
	
	public Material RussianWomenHeadMat;
	public Material CanadaWomenHeadMat;	
	public Material ChinaWomenHeadMat;		
	public Material DenmarkWomenHeadMat;	
	public Material FranceWomenHeadMat;	
	public Material GermanyWomenHeadMat;	
	public Material JapanWomenHeadMat;
	public Material NorwayWomenHeadMat;
	public Material SwedenWomenHeadMat;	
	public Material SwitzerlandWomenHeadMat;	
	public Material UKWomenHeadMat;	
	public Material USAWomenHeadMat;
	
	public Texture2D RussianFlagTex;
	public Texture2D CanadaFlagTex;
	public Texture2D ChinaFlagTex;
	public Texture2D DenmarkFlagTex;
	public Texture2D FranceFlagTex;
	public Texture2D GermanyFlagTex;
	public Texture2D JapanFlagTex;
	public Texture2D NorwayFlagTex;
	public Texture2D SwedenFlagTex;
	public Texture2D SwitzerlandFlagTex;
	public Texture2D UKFlagTex;
	public Texture2D USAFlagTex;
	
	/// <summary>
	/// Set by CreatePlayerModels to the skip's stone-mark child. The kinematic stone is parented
	/// here, and ApplySkipPositionForStartStonePosition uses its world position as the hand offset.
	/// </summary>
	[HideInInspector] public Transform skipStoneTransform;
	
	[HideInInspector] public GameObject playerSkip;
	[HideInInspector] public GameObject playerFirst;
	[HideInInspector] public GameObject playerSecond;
	[HideInInspector] public GameObject kinematicStone;
	[HideInInspector] public GameObject hackModel;
	[HideInInspector] public GameObject ice;
	
	[HideInInspector] public GameObject forceArrow;
	[HideInInspector] public ForceArrowScript forceArrowScript;
	
	[HideInInspector] public GameObject angularForceArrow;
	[HideInInspector] public AngularForceArrowScript angularForceArrowScript;
		
	/// <summary>
	/// houseRadius + stoneRadius = 1.945 is the distance from houseCenter within which a stone
	/// counts as touching the house, for scoring and for the free-guard-zone mark.
	/// </summary>
	[HideInInspector] public float houseRadius = 1.8f;
	[HideInInspector] public float fourFootRadius = 1.22f;
	[HideInInspector] public float stoneRadius = 0.145f;
	
	/// <summary>
	/// Distances in world z along the sheet. CheckMoveOutStones uses hogLine and backLine as the
	/// live-zone ends and fieldHeight as the far end of the whole sheet.
	/// </summary>
	[HideInInspector] public float fieldWidth = 4.62f;
	[HideInInspector] public float fieldHeight = 44.5f;
	[HideInInspector] public float backLine = 41.45f;
	[HideInInspector] public float houseLine = 39.62f;
	[HideInInspector] public float hogLine = 33.225f;
	
	[HideInInspector] public Vector3 startPosition = new Vector3(2.375f, 0.1f, 2.22f);
	
	/// <summary>
	/// ResetSceneObjects resets this to startPosition; ApplySkipPositionForStartStonePosition moves
	/// the skip so the held stone lands here.
	/// </summary>
	[HideInInspector] public Vector3 startStonePosition;
	
	[HideInInspector] public Vector3 firstStartPosition = new Vector3(0, 0, 14);
	[HideInInspector] public Vector3 secondStartPosition = new Vector3(5, 0, 14);
	
	[HideInInspector] public Quaternion skipStartRotation = Quaternion.Euler(new Vector3(0, 180, 0));
	[HideInInspector] public Quaternion firstStartRotation = Quaternion.Euler(new Vector3(0, 0, 0));
	[HideInInspector] public Quaternion secondStartRotation = Quaternion.Euler(new Vector3(0, 0, 0));
	
	[HideInInspector] public Quaternion firstSweepRotation = Quaternion.Euler(new Vector3(0, -90, 0));
	[HideInInspector] public Quaternion secondSweepRotation = Quaternion.Euler(new Vector3(0, 90, 0));
	
	[HideInInspector] public Vector3 pusherPosition;
	
	/// <summary>
	/// Its x matches startPosition's centre line and its z equals houseLine. Every
	/// distance-to-house query measures from this point.
	/// </summary>
	[HideInInspector] public Vector3 houseCenter =  new Vector3(2.375f, 0f, 39.62f);

	[HideInInspector] public Quaternion startRotation = new Quaternion(0.5f, -0.5f, -0.5f, -0.5f);
	
	/// <summary>
	/// Spans x from 0.14 over a width of 4.62, and z from the hog line over 8.225, ending at 33.225
	/// + 8.225 = 41.45, the back line.
	/// </summary>
	[HideInInspector] public Rect gameRect = new Rect(0.14f, 33.225f, 4.62f, 8.225f);
	
	/// <summary>
	/// Countdown to the next movement sample in FixedUpdate. Zero makes the first FixedUpdate
	/// sample at once.
	/// </summary>
	private float checkStoneTime = 0;
	
	/// <summary>
	/// The "man" or "woman" child meshes of the three figures, cached by CreatePlayerModels so
	/// ApplyMaterialForModels can recolour them.
	/// </summary>
	private GameObject skipHumanMesh;
	private GameObject firstHumanMesh;
	private GameObject secondHumanMesh;
	
	/// <summary>
	/// Indices 0 and 1 are the first sweeper's left and right sweep states; 2 and 3 are the second
	/// sweeper's.
	/// </summary>
	[HideInInspector] public AnimationState[] sweepAnim;
	
	/// <summary>
	/// Eight slots: 0 to 3 hold the first team's head prefabs and 4 to 7 the second team's.
	/// playersHeadId holds the matching ids and is what gets saved.
	/// </summary>
	public GameObject[] playersHead;		
	public int[] playersHeadId;
		
	/// <summary>
	/// Fixed head id for slot 0 of each team, which GetRandomHeads keeps and does not draw.
	/// </summary>
	[HideInInspector] public int firstPlayerHead0Id;
	[HideInInspector] public int secondPlayerHead0Id;
	
	private float rayLength = 20.0f;
	
	/// <summary>
	/// Set by ShowHumanModels and read by CreateHead, so heads made later match the current
	/// visibility.
	/// </summary>
	[HideInInspector] public bool showHumanModels;
	
	/// <summary>
	/// Every live stone GameObject. CreateStone appends to it and the delete methods remove from
	/// it, and all per-stone queries iterate it in order.
	/// </summary>
	public UnityScript.Lang.Array stones;
	
	/// <summary>
	/// Writes eight Int32 head ids, one byte for the current stone's stoneName (255 when there is
	/// none), one byte for the stone count, and then each stone's own record. LoadFromStream reads
	/// the same order back.
	/// </summary>
	public virtual void SaveToStream(BinaryWriter writer, GameObject withCurrentStone)
	{		
		int i;
		for(i = 0; i < 8; i++)
			writer.Write(playersHeadId[i]);
		
		byte curStoneName = 255;
		if(withCurrentStone)
			curStoneName = (byte)((StoneScript)withCurrentStone.GetComponent(typeof(StoneScript))).stoneName;
		writer.Write(curStoneName);
				
		// The count is stored as a single byte, so the format holds at most 255 stones.
		byte stonesCount = (byte)stones.length;
		writer.Write(stonesCount);
		for(i = 0; i < stones.length; i++)
			((StoneScript)((GameObject)stones[i]).GetComponent(typeof(StoneScript))).SaveToStream(writer);
	}
	
	/// <summary>
	/// Reads the layout written by SaveToStream and returns the stone whose stoneName matched the
	/// saved current one, or null. Loaded stones are appended to whatever the stones list already
	/// holds.
	/// </summary>
	public virtual GameObject LoadFromStream(BinaryReader reader)
	{
		int i;
		for(i = 0; i < 8; i++)
			playersHeadId[i] = reader.ReadInt32();
	
		byte curStoneName = reader.ReadByte();
		byte stonesCount = reader.ReadByte();
		GameObject curStone = null;
		if(stonesCount > 0)
		{
			for(i = 0; i < stonesCount; i++)
			{
				// Created with name -1 and then filled by the stone's own LoadFromStream, which
				// must consume exactly the bytes its SaveToStream wrote or the next stone's read
				// will misalign.
				GameObject stoneObj = CreateStone(-1);
				StoneScript stoneScr = (StoneScript)stoneObj.GetComponent(typeof(StoneScript));
				stoneScr.LoadFromStream(reader);
				SetColorForCurrentStone(stoneObj, stoneScr.stoneColor);
			}
		}
		// A saved 255 makes GetStone return null, so a save made without a current stone loads
		// back without one.
		curStone = GetStone(curStoneName);
		return curStone;
	}
	
	/// <summary>
	/// Finds the scene objects by name; if "ForceArrow" or "AngularForceArrow" is missing, the
	/// GetComponent calls after the lookups throw on null.
	/// </summary>
	public virtual void Awake()
	{
		checkStoneTime = 0;
		stones = new UnityScript.Lang.Array();
		ice = GameObject.Find("Ice");
		hackModel = GameObject.Find("Hack");
		forceArrow = GameObject.Find("ForceArrow");
		angularForceArrow = GameObject.Find("AngularForceArrow");
		forceArrowScript = (ForceArrowScript)forceArrow.GetComponent("ForceArrowScript");
		angularForceArrowScript = (AngularForceArrowScript)angularForceArrow.GetComponent("AngularForceArrowScript");
		kinematicStone = (GameObject)Instantiate(kinematicStonePrefab, Vector3.zero, Quaternion.identity);
		// These allocations replace any arrays set in the inspector with eight empty slots.
		playersHead = new GameObject[8];
		playersHeadId = new int[8];
	}
	
	/// <summary>
	/// Maps an id to a head prefab: men use ids 0 to 4 and women ids 0 to 3. Any other id returns
	/// null.
	/// </summary>
	public virtual GameObject GetHeadPrefabById(int prefabId, bool forMen)
	{
		GameObject headPrefab = null;
		if(forMen)
		{
			switch(prefabId)
			{
			case 0: headPrefab = playerMenHeadPrefab1; break;
			case 1: headPrefab = playerMenHeadPrefab2; break;
			case 2: headPrefab = playerMenHeadPrefab3; break;
			case 3: headPrefab = playerMenHeadPrefab4; break;
			case 4: headPrefab = playerMenHeadPrefab5; break;
			}
		}
		else
		{
			switch(prefabId)
			{
			case 0: headPrefab = playerWomenHeadPrefab1; break;
			case 1: headPrefab = playerWomenHeadPrefab2; break;
			case 2: headPrefab = playerWomenHeadPrefab3; break;
			case 3: headPrefab = playerWomenHeadPrefab4; break;
			}
		}
		return headPrefab;
	}
	
	/// <summary>
	/// Returns a head id for one figure. China and Japan always get the reserved id (2 for men, 3
	/// for women); other countries get a random id that is neither the reserved one nor `without`.
	/// </summary>
	public virtual int GetRandomHeadPrefabId(TeamCountry forCountry, bool forMen, int without)
	{
		int headPrefabId = 0;
		if(forCountry == TeamCountry.China || forCountry == TeamCountry.Japan)
		{		
			headPrefabId = (!forMen) ? 3 : 2;
		}
		else
		{
			int resultId = -1;
			int maxHeadId = 0;
			int framedId = 0;
			if(forMen)
			{
				framedId = 2;
				maxHeadId = 5;
			}
			else
			{
				framedId = 3;
				maxHeadId = 4;
			}
			
			while(resultId == -1)
			{
				// Unity's integer Random.Range excludes its upper bound. For men this draws 0 to
				// 4, and with reserved id 2 and without = 0 the loop can only accept 1, 3 or 4.
				int headId = Random.Range(0, maxHeadId);
				if(headId != without && headId != framedId)
					resultId = headId;
			}
			headPrefabId = resultId;
		}
		return headPrefabId;
	}
	
	public virtual Texture2D GetFlagTexture(TeamCountry forCountry)
	{
		Texture2D flagTex = null;
		switch(forCountry)
		{
		case TeamCountry.Russia: flagTex = RussianFlagTex; break;
		case TeamCountry.Canada: flagTex = CanadaFlagTex; break;
		case TeamCountry.China: flagTex = ChinaFlagTex; break;
		case TeamCountry.Denmark: flagTex = DenmarkFlagTex; break;
		case TeamCountry.France: flagTex = FranceFlagTex; break;
		case TeamCountry.Germany: flagTex = GermanyFlagTex; break;
		case TeamCountry.Japan: flagTex = JapanFlagTex; break;
		case TeamCountry.Norway: flagTex = NorwayFlagTex; break;
		case TeamCountry.Sweden: flagTex = SwedenFlagTex; break;
		case TeamCountry.Switzerland: flagTex = SwitzerlandFlagTex; break;
		case TeamCountry.UK: flagTex = UKFlagTex; break;
		case TeamCountry.USA: flagTex = USAFlagTex; break;
		}
		return flagTex;
	}
	
	public virtual string GetCountryName(TeamCountry forCountry)
	{
		string countryName = null;
		switch(forCountry)
		{
		case TeamCountry.Russia: countryName = Localization.GetInstance().GetText("CountryName_Russia"); break;
		case TeamCountry.Canada: countryName = Localization.GetInstance().GetText("CountryName_Canada"); break;
		case TeamCountry.China: countryName = Localization.GetInstance().GetText("CountryName_China"); break;
		case TeamCountry.Denmark: countryName = Localization.GetInstance().GetText("CountryName_Denmark"); break;
		case TeamCountry.France: countryName = Localization.GetInstance().GetText("CountryName_France"); break;
		case TeamCountry.Germany: countryName = Localization.GetInstance().GetText("CountryName_Germany"); break;
		case TeamCountry.Japan: countryName = Localization.GetInstance().GetText("CountryName_Japan"); break;
		case TeamCountry.Norway: countryName = Localization.GetInstance().GetText("CountryName_Norway"); break;
		case TeamCountry.Sweden: countryName = Localization.GetInstance().GetText("CountryName_Sweden"); break;
		case TeamCountry.Switzerland: countryName = Localization.GetInstance().GetText("CountryName_Switzerland"); break;
		case TeamCountry.UK: countryName = Localization.GetInstance().GetText("CountryName_UK"); break;
		case TeamCountry.USA: countryName = Localization.GetInstance().GetText("CountryName_USA"); break;
		}
		return countryName;
	}
	
	/// <summary>
	/// Puts team heads on the three figures for the given pusher. The skip gets slot base +
	/// pusherIndex and the sweepers get the next two slots, wrapping inside the team's four. For
	/// the first team with pusherIndex 3, the sweepers get slots 0 and 1.
	/// </summary>
	public virtual void UpdateSceneForPlayer(bool forFirst, int pusherIndex)
	{
		ApplyMaterialForModels(forFirst);
		TeamCountry curCountry = TeamCountry.None;
		bool curSex = Global.teamSexType == TeamSexType.Male;
		int headDataIndex = 0;
		int headIndex = 0;
		
		if(forFirst)
		{
			headDataIndex = 0;
			curCountry = Global.firstCountry;
		}
		else
		{
			headDataIndex = 4;
			curCountry = Global.secondCountry;
		}
		
		CreateHead(playerSkip, playersHead[headDataIndex + (int)pusherIndex]);
		
		// With pusherIndex 3 this is base + 4, past the last slot, so it wraps to base.
		headIndex = headDataIndex + (int)pusherIndex + 1;
		if(headIndex > headDataIndex + 3)
			headIndex = headDataIndex;
		CreateHead(playerFirst, playersHead[headIndex]);
		
		// Wraps base + 4 to base and base + 5 to base + 1. For the second team with pusherIndex 3:
		// 9 becomes 4 + (9 - 7) - 1 = 5.
		headIndex = headDataIndex + (int)pusherIndex + 2;
		if(headIndex > headDataIndex + 3)
			headIndex = headDataIndex + (headIndex - (headDataIndex + 3)) - 1;
		CreateHead(playerSecond, playersHead[headIndex]);
	}
	
	/// <summary>
	/// Either draws new heads for both teams, or rebuilds the eight prefabs from the stored
	/// playersHeadId, for example after LoadFromStream.
	/// </summary>
	public virtual void SetModelHeadPrefab(bool isRandom, bool forMen)
	{
		if(isRandom)
		{			
			GetRandomHeads(true, forMen);			
			GetRandomHeads(false, forMen);
		}
		else
		{
			int i;
			for(i = 0; i < 8; i++)
				playersHead[i] = GetHeadPrefabById(playersHeadId[i], forMen);
		}
	}
	
	/// <summary>
	/// Applies the chosen team's body material to all three cached figure meshes, so
	/// CreatePlayerModels must have run first.
	/// </summary>
	public virtual void ApplyMaterialForModels(bool forFirst)
	{
		TeamCountry curCountry = TeamCountry.None;
		if(forFirst)
			curCountry = Global.firstCountry;
		else
			curCountry = Global.secondCountry;
		SetMaterialForModel(skipHumanMesh, curCountry);
		SetMaterialForModel(firstHumanMesh, curCountry);
		SetMaterialForModel(secondHumanMesh, curCountry);
	}
	
	/// <summary>
	/// StoneColor.None leaves both meshes unchanged. Any other colour sets the same mesh on the
	/// given stone and on the kinematic stone.
	/// </summary>
	public virtual void SetColorForCurrentStone(GameObject stone, StoneColor stoneColor)
	{
		if(stoneColor != StoneColor.None)
		{
			MeshFilter stoneMesh = (MeshFilter)stone.GetComponent(typeof(MeshFilter));
			MeshFilter kinematicStoneMesh = (MeshFilter)kinematicStone.GetComponent(typeof(MeshFilter));
			Mesh curStoneMesh = null;
			switch(stoneColor)
			{
			case StoneColor.Yellow: curStoneMesh = stoneYellowMesh; break;
			case StoneColor.Green: curStoneMesh = stoneGreenMesh; break;
			case StoneColor.Blue: curStoneMesh = stoneBlueMesh; break;
			case StoneColor.Red: curStoneMesh = stoneRedMesh; break;
			}
			stoneMesh.mesh = kinematicStoneMesh.mesh = curStoneMesh;		
		}
	}
	
	/// <summary>
	/// Fills one team's four head slots, 0 to 3 or 4 to 7, in both playersHead and playersHeadId.
	/// </summary>
	public virtual void GetRandomHeads(bool forFirst, bool forMen)
	{
		TeamCountry currentCountry = TeamCountry.None;
		int[] curTeamHeadsId = null;
		int dataIndex = 0;
		int maxHeadId = 0;
		int curFrameHeadId = 0;
		int headIndex = 0;
		
		if(forMen)
		{
			curFrameHeadId = 2;
			maxHeadId = 5;
		}
		else
		{
			curFrameHeadId = 3;
			maxHeadId = 4;
		}
		
		// Entry 0 is seeded from the team's fixed head id, and entries 1 to 3 are drawn below.
		curTeamHeadsId = new int[4];
		
		if(forFirst)
		{
			dataIndex = 0;
			currentCountry = Global.firstCountry;
			curTeamHeadsId[0] = firstPlayerHead0Id;
		}
		else
		{
			dataIndex = 4;
			currentCountry = Global.secondCountry;
			curTeamHeadsId[0] = secondPlayerHead0Id;
		}
			
		// China and Japan teams get the reserved head in all four slots; the fixed slot-0 id is
		// ignored here.
		if(currentCountry == TeamCountry.China || currentCountry == TeamCountry.Japan)
		{	
			for(headIndex = dataIndex; headIndex < dataIndex + 4; headIndex++)
			{
				if(forMen)
				{
					playersHead[headIndex] = playerMenHeadPrefab3;
					playersHeadId[headIndex] = 2;
				}
				else
				{
					playersHead[headIndex] = playerWomenHeadPrefab4;
					playersHeadId[headIndex] = 3;
				}
			}
		}
		else
		{	
			// i only advances when a draw is accepted, so the loop repeats draws until three are
			// kept.
			for(int i = 1; i < 4;)
			{
				int headId = Random.Range(0, maxHeadId);
				if(headId ==  curFrameHeadId) 
				{
					continue;
				}
				else
				{
					// Counts matches across all four entries, including ones not yet filled, which
					// still hold 0 from the array allocation.
					int count = 0;
					for(headIndex = 0; headIndex < 4; headIndex++)
					{
						if(curTeamHeadsId[headIndex] == headId)
							count++;
					}

					// For men, id 1 is accepted only if no entry holds it yet. Every other id is
					// accepted while fewer than two entries hold it.
					if(headId == 1 && forMen != false)
					{
						if(count < 1)
						{
							curTeamHeadsId[i] = headId;
							i++;
						}
					}
					else
					{
						if(count < 2)
						{
							curTeamHeadsId[i] = headId;
							i++;
						}
					}
				}
			}
			
			// Prefabs and ids are written into the team's block of slots, so slot dataIndex + k
			// gets entry k.
			playersHead[dataIndex] = GetHeadPrefabById(curTeamHeadsId[0], forMen);
			
			for(headIndex = dataIndex + 1; headIndex < dataIndex + 4; headIndex++)
				playersHead[headIndex] = GetHeadPrefabById(curTeamHeadsId[headIndex - dataIndex], forMen);
			
			for(headIndex = dataIndex; headIndex < dataIndex + 4; headIndex++)
				playersHeadId[headIndex] = curTeamHeadsId[headIndex-dataIndex];
		}
	}
	
	/// <summary>
	/// Instantiates the skip and two sweepers from the body prefab for the current team sex. It
	/// mirrors the skip and the first sweeper, registers the animation clips, and attaches the
	/// kinematic stone to the skip's hand mark.
	/// </summary>
	public virtual void CreatePlayerModels()
	{
		GameObject playerModelPrefab = null;
		if(Global.teamSexType == TeamSexType.Male)
			playerModelPrefab = playerMenBodyPrefab;
		else
			playerModelPrefab = playerWomenBodyPrefab;
		
		playerSkip = (GameObject)Instantiate(playerModelPrefab, Vector3.zero, skipStartRotation);
		playerFirst = (GameObject)Instantiate(playerModelPrefab, firstStartPosition, firstStartRotation);		
		playerSecond = (GameObject)Instantiate(playerModelPrefab, secondStartPosition, secondStartRotation);
		
		string humanObjName = null;
		Mesh humanObjFlipMesh = null;
		if(Global.teamSexType == TeamSexType.Male)
		{
			humanObjName = "man";
			humanObjFlipMesh = playerMenBodyFlipMesh;
		}
		else
		{
			humanObjName = "woman";
			humanObjFlipMesh = playerWomenBodyFlipMesh;
		}
		// These lookups need the prefab to have a child named "man" or "woman".
		// ApplyMaterialForModels depends on the cached results.
		skipHumanMesh = GFunc.GetChildByName(playerSkip, humanObjName);
		firstHumanMesh = GFunc.GetChildByName(playerFirst, humanObjName);
		secondHumanMesh = GFunc.GetChildByName(playerSecond, humanObjName);
		
		playerSkip.name = "Skip";
		playerFirst.name = "First";
		playerSecond.name = "Second";
				
		// The x scale is set to -1 to mirror the figure, and the flipped mesh is assigned below to
		// go with that mirroring.
		float skipFlipX = -1;
		Vector3 skipScale = playerSkip.transform.localScale;
		skipScale.x = skipFlipX;
		playerSkip.transform.localScale = skipScale;
		float firstFlipX = -1;
		Vector3 firstScale = playerFirst.transform.localScale;
		firstScale.x = firstFlipX;
		playerFirst.transform.localScale = firstScale;
		
		((SkinnedMeshRenderer)skipHumanMesh.GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh = humanObjFlipMesh;
		((SkinnedMeshRenderer)firstHumanMesh.GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh = humanObjFlipMesh;
		
		playerSkip.animation.AddClip(jumpClip, "jump");
		playerSkip.animation.AddClip(slideClip, "slide");
		playerSkip.animation.AddClip(dropClip, "drop");
		
		playerFirst.animation.AddClip(moveDownClip, "moveDown");
		playerFirst.animation.AddClip(moveUpClip, "moveUp");
		playerFirst.animation.AddClip(sweepLeftClip, "sweepLeft");
		playerFirst.animation.AddClip(sweepRightClip, "sweepRight");
		playerFirst.animation.AddClip(sweepMove1_1Clip, "sweepMove1_1");
		playerFirst.animation.AddClip(sweepMove1_2Clip, "sweepMove1_2");
		playerFirst.animation.AddClip(sweepMove1_3Clip, "sweepMove1_3");
		playerFirst.animation.AddClip(sweepMove1_4Clip, "sweepMove1_4");
		playerFirst.animation.AddClip(sweepMove2_1Clip, "sweepMove2_1");
		playerFirst.animation.AddClip(sweepMove2_2Clip, "sweepMove2_2");
		
		playerSecond.animation.AddClip(moveDownClip, "moveDown");
		playerSecond.animation.AddClip(moveUpClip, "moveUp");
		playerSecond.animation.AddClip(sweepLeftClip, "sweepLeft");
		playerSecond.animation.AddClip(sweepRightClip, "sweepRight");
		playerSecond.animation.AddClip(sweepMove1_1Clip, "sweepMove1_1");
		playerSecond.animation.AddClip(sweepMove1_2Clip, "sweepMove1_2");
		playerSecond.animation.AddClip(sweepMove1_3Clip, "sweepMove1_3");
		playerSecond.animation.AddClip(sweepMove1_4Clip, "sweepMove1_4");
		playerSecond.animation.AddClip(sweepMove2_1Clip, "sweepMove2_1");
		playerSecond.animation.AddClip(sweepMove2_2Clip, "sweepMove2_2");
		
		// Clips play once and stop, except the skip's slide, which loops.
		playerSkip.animation.wrapMode = WrapMode.Once;
		playerSkip.animation["slide"].wrapMode = WrapMode.Loop;
		playerFirst.animation.wrapMode = WrapMode.Once;
		playerSecond.animation.wrapMode = WrapMode.Once;
		// The sweepMove2 clips are additive, so they add on top of whatever base motion is
		// playing.
		playerFirst.animation["sweepMove2_1"].blendMode = AnimationBlendMode.Additive;
		playerSecond.animation["sweepMove2_1"].blendMode = AnimationBlendMode.Additive;
		playerFirst.animation["sweepMove2_2"].blendMode = AnimationBlendMode.Additive;
		playerSecond.animation["sweepMove2_2"].blendMode = AnimationBlendMode.Additive;
		
		playerFirst.animation["moveDown"].speed = 2;
		playerFirst.animation["moveUp"].speed = 2;
		playerSecond.animation["moveDown"].speed = 2;
		playerSecond.animation["moveUp"].speed = 2;
		
		sweepAnim = new AnimationState[4];
		
		sweepAnim[0] = playerFirst.animation["sweepLeft"];
		sweepAnim[1] = playerFirst.animation["sweepRight"];
		sweepAnim[2] = playerSecond.animation["sweepLeft"];
		sweepAnim[3] = playerSecond.animation["sweepRight"];
		
		int i;
		for(i = 0; i < 4; i++)
		{
			// The left and right sweep states sit on layer 1 above the base clips and hold their
			// last frame (ClampForever) until replaced.
			sweepAnim[i].layer = 1;
        	sweepAnim[i].weight = 1.0f;
        	sweepAnim[i].wrapMode = WrapMode.ClampForever;
			sweepAnim[i].blendMode = AnimationBlendMode.Blend;
		}
		// The kinematic stone is zeroed under this mark, so it follows the skip's hand through the
		// jump, slide and drop clips.
		skipStoneTransform = GFunc.GetChildByName(playerSkip, "METKA KAMEN").transform;
		kinematicStone.transform.parent = skipStoneTransform;
		kinematicStone.transform.localPosition = Vector3.zero;
		kinematicStone.transform.localRotation = Quaternion.identity;
	}
	
	/// <summary>
	/// Both sweepers cross-fade to the same clip name, which must be one registered in
	/// CreatePlayerModels.
	/// </summary>
	public virtual void CrossFadeSweepers(string animName)
	{
		playerFirst.animation.CrossFade(animName);
		playerSecond.animation.CrossFade(animName);
	}
	
	/// <summary>
	/// Replaces the "Head" child of rootObject. It instantiates the prefab briefly, copies its
	/// skinned renderer onto a new child bound to rootObject's skeleton, and then destroys the
	/// temporary copy.
	/// </summary>
	public virtual GameObject CreateHead(GameObject rootObject, GameObject headPrefab)
	{
		GameObject headObject = null;	
		GameObject oldHeadObj = GFunc.GetChildByName(rootObject, "Head");
		// Unity's Destroy takes effect at the end of the frame, not at once.
		if(oldHeadObj)
			Destroy(oldHeadObj);
		GameObject headObj = (GameObject)Instantiate(headPrefab, Vector3.zero, Quaternion.identity);
		
		// The new head is bound to the body's bones by name, so it deforms with the body's
		// animation rather than with the temporary prefab's.
		headObject = AddSkinnedObject("Head", (SkinnedMeshRenderer)headObj.GetComponentInChildren(typeof(SkinnedMeshRenderer)), rootObject);		
		headObject.transform.localScale = Vector3.one;
		((SkinnedMeshRenderer)headObject.GetComponent(typeof(SkinnedMeshRenderer))).enabled = showHumanModels;
		
		Destroy(headObj);
		return headObject;
	}
	
	/// <summary>
	/// Makes a child named objName with a SkinnedMeshRenderer that reuses smr's mesh and materials,
	/// but with each bone replaced by the transform of the same name under rootObj.
	/// </summary>
	private GameObject AddSkinnedObject(string objName, SkinnedMeshRenderer smr, GameObject rootObj)
	{
		GameObject newObj = new GameObject(objName);
		newObj.transform.parent = rootObj.transform;
		newObj.AddComponent(typeof(SkinnedMeshRenderer));
		
		SkinnedMeshRenderer thisRenderer = (SkinnedMeshRenderer)newObj.GetComponent(typeof(SkinnedMeshRenderer));
		
		// A bone name not found under rootObj leaves a null entry in the array.
		Transform[] localBones = new Transform[smr.bones.Length];
		for(int i = 0; i < smr.bones.Length; i++)
		{
			localBones[i] = FindChildByName(smr.bones[i].name, rootObj.transform);
		}
		
		thisRenderer.bones = localBones;
		thisRenderer.sharedMesh = smr.sharedMesh;		
		thisRenderer.sharedMaterials = smr.sharedMaterials;
		return newObj;		
	}
	
	/// <summary>
	/// Returns the transform itself if its name matches, otherwise the first transform of that name
	/// among its active children, or null.
	/// </summary>
	private Transform FindChildByName(string objName, Transform ThisGObj)
	{
		Transform RetObj = null;		
		if(ThisGObj.name == objName)
			RetObj = (Transform)ThisGObj.transform;
		else
		{
			Component[] components = ThisGObj.GetComponentsInChildren(typeof(Transform));
			foreach(Component obj in components)
				if(obj.name == objName)
					return obj as Transform;
			RetObj = null;
		}					
		return RetObj;
	}
	
	/// <summary>
	/// Sets the body material for the team's country and sex on the given object's renderer.
	/// TeamCountry.None matches no case and leaves the material as it is.
	/// </summary>
	public virtual void SetMaterialForModel(GameObject @object, TeamCountry country)
	{
		if(Global.teamSexType == TeamSexType.Male)
		{
			switch(country)
			{
			case TeamCountry.Russia: @object.renderer.material = RussianMenBodyMat; break;
			case TeamCountry.Canada: @object.renderer.material = CanadaMenBodyMat; break;				
			case TeamCountry.China: @object.renderer.material = ChinaMenBodyMat; break;				
			case TeamCountry.Denmark: @object.renderer.material = DenmarkMenBodyMat; break;			
			case TeamCountry.France: @object.renderer.material = FranceMenBodyMat; break;				
			case TeamCountry.Germany: @object.renderer.material = GermanyMenBodyMat; break;						
			case TeamCountry.Japan: @object.renderer.material = JapanMenBodyMat; break;
			case TeamCountry.Norway: @object.renderer.material = NorwayMenBodyMat; break;
			case TeamCountry.Sweden: @object.renderer.material = SwedenMenBodyMat; break;			
			case TeamCountry.Switzerland: @object.renderer.material = SwitzerlandMenBodyMat; break;				
			case TeamCountry.UK: @object.renderer.material = UKMenBodyMat; break;				
			case TeamCountry.USA: @object.renderer.material = USAMenBodyMat; break;
			}			
		}
		else
		{
			switch(country)
			{
			case TeamCountry.Russia: @object.renderer.material = RussianWomenBodyMat; break;
			case TeamCountry.Canada: @object.renderer.material = CanadaWomenBodyMat; break;				
			case TeamCountry.China: @object.renderer.material = ChinaWomenBodyMat; break;				
			case TeamCountry.Denmark: @object.renderer.material = DenmarkWomenBodyMat; break;			
			case TeamCountry.France: @object.renderer.material = FranceWomenBodyMat; break;				
			case TeamCountry.Germany: @object.renderer.material = GermanyWomenBodyMat; break;						
			case TeamCountry.Japan: @object.renderer.material = JapanWomenBodyMat; break;
			case TeamCountry.Norway: @object.renderer.material = NorwayWomenBodyMat; break;
			case TeamCountry.Sweden: @object.renderer.material = SwedenWomenBodyMat; break;			
			case TeamCountry.Switzerland: @object.renderer.material = SwitzerlandWomenBodyMat; break;				
			case TeamCountry.UK: @object.renderer.material = UKWomenBodyMat; break;				
			case TeamCountry.USA: @object.renderer.material = USAWomenBodyMat; break;
			}
		}
	}
	
	/// <summary>
	/// Spawns a stone at startPosition with startRotation and adds it to stones. It returns null
	/// and adds nothing when no stone prefab is assigned.
	/// </summary>
	public virtual GameObject CreateStone(int stoneName)
	{
		GameObject createdStone;
		if(stonePrefab)
		{
			GameObject stone = (GameObject)Instantiate(stonePrefab, startPosition, startRotation);
			((StoneScript)stone.GetComponent(typeof(StoneScript))).stoneName = stoneName;
			stones.Add(stone);
			createdStone = stone;
		}
		else
			createdStone = null;
		
		return createdStone;
	}
	
	/// <summary>
	/// Destroys the stone only if it is in the stones list, and removes it from the list at the
	/// same time. Null or unlisted stones are ignored.
	/// </summary>
	public virtual void DeleteStone(GameObject stone)
	{
		if(stone)
		{
			for(int i = 0; i < stones.length; i++)
			{
				if(stones[i] as GameObject == stone)
				{
					Destroy(stone);
					stones.RemoveAt(i);
					break;
				}
			}
			stone = null;
		}
	}
	
	/// <summary>
	/// 255 is the "no stone" marker written by SaveToStream. Otherwise it returns the first stone
	/// with that stoneName, or null.
	/// </summary>
	public virtual GameObject GetStone(int stoneName)
	{
		GameObject stone = null;
		if(stoneName != 255)
		{
			for(int i = 0; i < stones.length; i++)
			{
				stone = (GameObject)stones[i];
				StoneScript stoneScr = (StoneScript)stone.GetComponent(typeof(StoneScript));
				if(stoneScr.stoneName == stoneName)
				{
					return (GameObject)stones[i];
				}
			}
			return null;
		}
		else return null;
	}
	
	/// <summary>
	/// Destroys every stone and empties the list.
	/// </summary>
	public virtual void DeleteStones()
	{
		for(int i = 0; i < stones.length; ++i)
		{
			GameObject stone = (GameObject)stones[i];
			Destroy(stone);
		}
		stones.Clear();
		stones.length = 0;
	}
	
	/// <summary>
	/// Counts stones marked isOut; PlayerName.None counts them for both teams.
	/// </summary>
	public virtual int GetMoveOutStoneCount(PlayerName plName)
	{
		int count = 0;
		for(int i = 0; i < stones.length; ++i)
		{
			GameObject stone = (GameObject)stones[i];
			StoneScript stoneScr = (StoneScript)stone.GetComponent(typeof(StoneScript));
			if(stoneScr.isOut)
				if(plName == PlayerName.None || plName == stoneScr.playerName)
					++count;
		}
		return count;
	}
	
	/// <summary>
	/// Curling score: points go only to the player who owns the stone nearest the house centre.
	/// That player scores one point for each of their stones closer than the opponent's nearest
	/// stone in the house, or within 1.945 when the opponent has none there.
	/// </summary>
	public virtual int GetPlayerScore(PlayerName plName)
	{
		int pointScore = 0;
		GameObject nearStone = GetNearStone(PlayerName.None);
		if(nearStone)
		{
			StoneScript nearStoneScr = (StoneScript)nearStone.GetComponent(typeof(StoneScript));
			if(nearStoneScr.playerName == plName)
			{
				PlayerName secPlName = PlayerName.First;
				if(plName == PlayerName.First)
					secPlName = PlayerName.Second;
				nearStone = GetNearStone(secPlName);
				// For example, if the opponent's nearest in-house stone is 0.9 from the centre,
				// only the player's stones closer than 0.9 count.
				float checkRadius = houseRadius + stoneRadius;
				if(nearStone)
					checkRadius = Vector3.Distance(nearStone.transform.position, houseCenter);
				for(int i = 0; i < stones.length; ++i)
				{
					GameObject stone = (GameObject)stones[i];
					StoneScript stoneScr = (StoneScript)stone.GetComponent(typeof(StoneScript));
					if(stoneScr.playerName != plName) continue;
					
					if(Vector3.Distance(stone.transform.position, houseCenter) < checkRadius)
					{
						++pointScore;
					}
				}
			}
		}
		return pointScore;
	}
	
	/// <summary>
	/// The index advances only when nothing is removed, because RemoveAt shifts the next stone into
	/// slot i.
	/// </summary>
	public virtual void DeleteMoveOutStones()
	{
		int i = 0;
		while(i < stones.length)
		{
			GameObject stone = (GameObject)stones[i];
			StoneScript stoneScr = (StoneScript)stone.GetComponent(typeof(StoneScript));
			if(stoneScr.isOut)
			{
				Destroy(stone);
				stones.RemoveAt(i);
			}
			else
				++i;
		}
	}
	
	/// <summary>
	/// Takes a snapshot of each stone's position, which MoveStonesToOldPosition restores.
	/// </summary>
	public virtual void SaveStonesPosition()
	{
		for(int i = 0; i < stones.length; ++i)
		{
			((StoneScript)((GameObject)stones[i]).GetComponent(typeof(StoneScript))).SavePosition();
		}
	}
	
	/// <summary>
	/// Zeroes linear and angular velocity on every stone's rigidbody.
	/// </summary>
	public virtual void StopAllStones()
	{
		for(int i = 0; i < stones.length; ++i)
		{
			GameObject stone = (GameObject)stones[i];
			stone.rigidbody.velocity = Vector3.zero;
			stone.rigidbody.angularVelocity = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Restores the saved positions and brings every stone back into play: the out flag is cleared,
	/// physics is re-enabled, the stone is stopped and made visible.
	/// </summary>
	public virtual void MoveStonesToOldPosition()
	{
		for(int i = 0; i < stones.length; ++i)
		{
			GameObject stone = (GameObject)stones[i];
			StoneScript stoneScr = (StoneScript)stone.GetComponent(typeof(StoneScript));
			stoneScr.MoveToOldPosition();
			stoneScr.isOut = false;
			stoneScr.SetPhysicalActive(true);
			stoneScr.StopStone();
			stoneScr.SetVisible(true);
		}
	}
	
	/// <summary>
	/// Every 0.5 s it stores, for each stone, the distance moved since the previous sample.
	/// IsStonesMoving reads these values.
	/// </summary>
	public virtual void FixedUpdate()
	{
		// Unity returns the fixed timestep for Time.deltaTime inside FixedUpdate, so this counts
		// fixed-step time.
		if(checkStoneTime > 0)
			checkStoneTime -= Time.deltaTime;
		if(checkStoneTime <= 0)
		{
			checkStoneTime = 0.5f;
			for(int i = 0; i < stones.length; i++)
			{
				GameObject stone = (GameObject)stones[i];
				StoneScript stoneScript = (StoneScript)stone.GetComponent(typeof(StoneScript));
			
				// A zero lastMovePosition is treated as "never sampled" and gives an infinite
				// distance, so a new stone reads as moving until its second sample.
				if(stoneScript.lastMovePosition != Vector3.zero)
					stoneScript.lastMoveDistance = Vector3.Distance(stoneScript.lastMovePosition, stone.transform.position);
				else
					stoneScript.lastMoveDistance = Mathf.Infinity;
				stoneScript.lastMovePosition = stone.transform.position;
			}
		}
	}
	
	/// <summary>
	/// True if any stone still on the sheet moved more than 0.01 during the last 0.5 s sample, or
	/// has not yet been sampled.
	/// </summary>
	public virtual bool IsStonesMoving()
	{
		float moveDistance = 0;
		for(int i = 0; i < stones.length; ++i)
		{
			GameObject stone = (GameObject)stones[i];
			StoneScript stoneScr = (StoneScript)stone.GetComponent(typeof(StoneScript));
			// Stones below y = -1 have fallen off the ice and are ignored.
			if(stone.transform.position.y < -1) continue;
			
			moveDistance = Mathf.Infinity;
			if(stoneScr.lastMovePosition != Vector3.zero)
				moveDistance = stoneScr.lastMoveDistance;
			if(moveDistance > 0.01f)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Flags each stone lying entirely outside the house, more than 1.945 from the centre.
	/// CheckFreeGuardZone later reads this flag.
	/// </summary>
	public virtual void MarkStoneInFreeGuardZone()
	{
		for(int i = 0; i < stones.length; i++)
		{
			GameObject stone = (GameObject)stones[i];
			StoneScript stoneScr = (StoneScript)stone.GetComponent(typeof(StoneScript));
			stoneScr.inFreeGuardZone = false;
			if(Vector3.Distance(houseCenter, stone.transform.position) > houseRadius + stoneRadius)
				stoneScr.inFreeGuardZone = true;
		}
	}
	
	/// <summary>
	/// True if a stone flagged by the last MarkStoneInFreeGuardZone is now out and belongs to a
	/// player other than currentPlayer. It relies on isOut having been set by CheckMoveOutStones.
	/// </summary>
	public virtual bool CheckFreeGuardZone(Player currentPlayer)
	{		
		for(int i = 0; i < stones.length; i++)
		{
			StoneScript stoneScr = (StoneScript)((GameObject)stones[i]).GetComponent(typeof(StoneScript));
			if(stoneScr.inFreeGuardZone && stoneScr.isOut && stoneScr.playerName != currentPlayer.name)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Marks any stone that has left the allowed area as out: the stone is stopped, its physics is
	/// disabled and it is hidden. It returns whether currentStone is out, whether it was already
	/// out or went out just now.
	/// </summary>
	public virtual bool CheckMoveOutStones(GameObject currentStone, bool inGameZone)
	{
		bool currentIsOut = false;
		
		float endHoleLine = 0;		
		float startLine = fieldHeight;
		
		if(inGameZone)
		{
			endHoleLine = hogLine;
			startLine = backLine;
		}
		
		for(int i = 0; i < stones.length; i++)
		{
			GameObject stone = (GameObject)stones[i];
			StoneScript stoneScr = (StoneScript)stone.GetComponent(typeof(StoneScript));
			Transform stoneTransform = (Transform)stone.transform;
			
			if(stone == currentStone && stoneScr.isOut)
				currentIsOut = true;
				
			// A stone is out if it is past either side edge, outside the z range, or has dropped
			// below y = -5. Stones within all these bounds skip to the next one.
			if(stoneTransform.localPosition.x < 0.14f || 
				stoneTransform.localPosition.x > fieldWidth || 
				stoneTransform.position.z < endHoleLine ||
				stoneTransform.position.z > startLine ||
				stoneTransform.position.y < -5)
			{}
			else continue;
			
			if(stone == currentStone)
				currentIsOut = true;
			
			// Stones already out are not stopped or hidden again.
			if(stoneScr.isOut)
				continue;
			
			stoneScr.isOut = true;
			stoneScr.StopStone();
			stoneScr.SetPhysicalActive(false);
			stoneScr.SetVisible(false);
		}
		return currentIsOut;
	}
	
	/// <summary>
	/// True if any stone of the player other than `without` lies strictly closer than radius to the
	/// house centre.
	/// </summary>
	public virtual bool PlayerHaveStoneInRadius(Player player, float radius, GameObject without)
	{
		for(int i = 0; i < stones.length; i++)
		{
			GameObject stone = (GameObject)stones[i];
			if(stone == without)
				continue;
			StoneScript stoneScr = (StoneScript)stone.GetComponent(typeof(StoneScript));
			if(stoneScr.playerName == player.name && Vector3.Distance(stone.transform.position, houseCenter) < radius)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns the stone nearest the house centre that lies within 1.945 of it, limited to plName
	/// unless that is None. A tie keeps the earlier stone in the list.
	/// </summary>
	public virtual GameObject GetNearStone(PlayerName plName)
	{
		GameObject resultStone = null;
		float r = houseRadius + stoneRadius;
		for(int i = 0; i < stones.length; i++)
		{
			GameObject stone = (GameObject)stones[i];
			if(plName != PlayerName.None && plName != ((StoneScript)stone.GetComponent(typeof(StoneScript))).playerName)
				continue;
			float d = Vector3.Distance(houseCenter, stone.transform.position);	
			if(d < r)
			{
				r = d;
				resultStone = stone;
			}
		}
		return resultStone;
	}
	
	/// <summary>
	/// Moves the skip so that its stone mark sits over startStonePosition, with the skip's feet
	/// kept at y = 0.
	/// </summary>
	public virtual void ApplySkipPositionForStartStonePosition()
	{
		ResetSkipAnimation();
		playerSkip.transform.position = Vector3.zero;
		
		// With the skip at the origin and in its reset pose, the mark's world position is just its
		// offset. For example, a mark at (0.3, 0.1, 0.8) and a start of (2.375, 0.1, 2.22) place
		// the skip at (2.075, 0, 1.42).
		playerSkip.transform.position = startStonePosition - skipStoneTransform.position;
		playerSkip.transform.position = new Vector3(playerSkip.transform.position.x, 0, playerSkip.transform.position.z);
	}
	
	/// <summary>
	/// Hides both arrows and zeroes their length and angle. It then puts the arrows and the start
	/// stone position back at startPosition and returns the sweepers to their start positions and
	/// rotations.
	/// </summary>
	public virtual void ResetSceneObjects()
	{
		forceArrowScript.HideArrow();
		forceArrowScript.currentLength = 0;
		
		angularForceArrowScript.HideArrow();
		angularForceArrowScript.SetAngle(0);
		
		startStonePosition = startPosition;
		forceArrow.transform.position = startPosition;
		angularForceArrow.transform.position = startPosition;
		
		playerFirst.transform.position = firstStartPosition;
		playerFirst.transform.rotation = firstStartRotation;
		playerSecond.transform.position = secondStartPosition;
		playerSecond.transform.rotation = secondStartRotation;
	}
	
	/// <summary>
	/// Playing a clip at time 0, sampling it and then stopping poses each figure at that clip's
	/// first frame without leaving an animation running.
	/// </summary>
	public virtual void ResetSkipAnimation()
	{
		playerSkip.animation.Play("jump");
		playerSkip.animation["jump"].time = 0;
		playerSkip.animation.Sample();
		playerSkip.animation.Stop();
		
		playerFirst.animation.Play("sweepMove1_1");
		playerFirst.animation["sweepMove1_1"].time = 0;
		playerFirst.animation.Sample();
		playerFirst.animation.Stop();

		playerSecond.animation.Play("sweepMove1_1");
		playerSecond.animation["sweepMove1_1"].time = 0;
		playerSecond.animation.Sample();
		playerSecond.animation.Stop();
	}
	
	/// <summary>
	/// Shows or hides the figures, hack and kinematic stone, and stores the flag so heads created
	/// later follow it.
	/// </summary>
	public virtual void ShowHumanModels(bool show)
	{
		GFunc.SetObjectVisible(playerSkip, show);
		GFunc.SetObjectVisible(playerFirst, show);
		GFunc.SetObjectVisible(playerSecond, show);
		
		((MeshObjectScript)hackModel.GetComponent(typeof(MeshObjectScript))).SetVisible(show);
		((StoneScript)kinematicStone.GetComponent(typeof(StoneScript))).SetVisible(show);
		
		showHumanModels = show;
	}
	
	/// <summary>
	/// Casts a ray from the main camera through a screen point against the ice collider alone, up
	/// to 20 units. It returns Vector3.zero on a miss or when there is no ice, which a caller
	/// cannot tell apart from a hit at the origin.
	/// </summary>
	public virtual Vector3 GetIntersectOnIce(Vector3 screenPos)
	{
		if(ice)
		{
			Ray ray = Camera.main.ScreenPointToRay(screenPos);
			RaycastHit hit = new RaycastHit();
			Collider col = (Collider)ice.GetComponent(typeof(Collider));
			if(col)
			{
				if(col.Raycast(ray, out hit, rayLength))
				{
					return hit.point;
				}
			}
		}
		return Vector3.zero;
	}
}
