/*
 * Chooses and aims a shot for the computer side. DecideAndGetShootPoint clears the per-shot state,
 * caches the current stone's transform and rigidbody, and maps stones thrown and ends played to
 * stages 1 to 5. It then hands off to one of the Action methods. Those read the stone layout
 * through geometric helpers and call a Make method, which records the shot type, aim line and
 * shootForce and returns a target point; a zero vector means no shot was found. Update then steers
 * the stone back toward the recorded aim line, and OnExitFirstCollisionWithStone redirects
 * velocities after the first contact according to the recorded shot type. SaveToStream and
 * LoadFromStream store that shot state in one fixed order.
 */
using UnityEngine;


[System.Serializable]
public class ComputerPlayer
{

	/// <summary>
	/// Spin value. Apart from the reset to 0, this class sets it only in MakeDraw and
	/// MakeBehindGuard, as 180 times a signed factor, so factors in [-1, 1] keep it between -180
	/// and 180.
	/// </summary>
	public float angForce;

	private GameManagerScript gms;
	private SceneManagerScript sms;

	/// <summary>
	/// Stone that CheckWay ignores as a blocker, besides the start stone. Each IsWayOpen overload
	/// sets it right before calling CheckWay, so it never carries over between checks.
	/// </summary>
	private GameObject checkStone;

	private Transform csTransform;
	private Rigidbody csRigidbody;
	private float shootForce;
	private ComputerShootType shootType;
	/// <summary>
	/// While true, Update pushes the current stone sideways toward the line from firstShootStart to
	/// firstShootEnd. TurnOnShootCorrect sets it; OnExitFirstCollisionWithStone and ResetVariables
	/// clear it.
	/// </summary>
	private bool correctFirstShoot;
	private Vector2 firstShootStart;
	private Vector2 firstShootEnd;
	/// <summary>
	/// Board-plane direction that OnExitFirstCollisionWithStone imposes after the first contact: on
	/// obj1 for DoubleTakeOut1 and Raise, and on the current stone for DoubleTakeOut2 and
	/// HitAndRoll.
	/// </summary>
	private Vector2 vec1;
	private Vector2 vec2;
	/// <summary>
	/// For DoubleTakeOut1 and Raise, the stone whose velocity is turned onto vec1; for HitAndRoll,
	/// the stone that must be the one hit before the current stone is turned.
	/// </summary>
	private GameObject obj1;
	private GameObject obj2;


	/// <summary>
	/// Scratch list shared by SearchForHitAndRoll and SearchForRaise. Each clears it before filling
	/// it, so its contents only mean something during one search.
	/// </summary>
	private int tmpCount;
	private int tmpCapacity;
	private GameObject[] tmpStones;

	/// <summary>
	/// Force bounds. Placement shots scale between them by how far the target lies along gameRect's
	/// height; hitting shots multiply maxForce.
	/// </summary>
	private float minForce;
	private float maxForce;

	/// <summary>
	/// One-shot force multiplier. When it is nonzero, the next SetShootForce uses it in place of
	/// its own factor and resets it to 0. CheckForTakeOut and Action51 set it just before building
	/// a shot.
	/// </summary>
	private float forceFactor;


	/// <summary>
	/// sms is read from the manager here, so gameManager.SManager must already be set. The scratch
	/// array holds up to twice Global.maxStoneCount stones.
	/// </summary>
	public ComputerPlayer(GameManagerScript gameManager)
	{
		minForce = 3550;
		maxForce = 4150;
		gms = gameManager;
		sms = gms.SManager;
		ResetVariables();

		tmpCapacity = Global.maxStoneCount * 2;
		tmpStones = new GameObject[tmpCapacity];
	}


	/// <summary>
	/// Appends while room remains; stones past tmpCapacity are dropped without notice.
	/// </summary>
	private void StonesAdd(GameObject obj)
	{
		if (tmpCount < tmpCapacity)
		{
			tmpStones[tmpCount] = obj;
			tmpCount++;
		}
	}

	/// <summary>
	/// Clears every slot, not only the used ones, so no references from an earlier search remain.
	/// </summary>
	private void StonesClear()
	{
		tmpCount = 0;
		for (int i = 0; i < tmpCapacity; i++)
			tmpStones[i] = null;
	}


	/// <summary>
	/// The order and types written here must match LoadFromStream exactly: shot type as int, the
	/// flag, four vectors, then two stone names. The cached transform and rigidbody, shootForce,
	/// angForce and forceFactor are not stored.
	/// </summary>
	public virtual void SaveToStream(System.IO.BinaryWriter writer)
	{
		writer.Write((int)shootType);
		writer.Write(correctFirstShoot);
		GFunc.WriteVector2(writer, firstShootStart);
		GFunc.WriteVector2(writer, firstShootEnd);

		GFunc.WriteVector2(writer, vec1);
		GFunc.WriteVector2(writer, vec2);

		// 255 is written when no stone is held. LoadFromStream hands each stored name to
		// sms.GetStone to find the object again.
		int stoneName1 = 255;
		int stoneName2 = 255;
		if (obj1 != null)
			stoneName1 = obj1.GetComponent<StoneScript>().stoneName;
		if (obj2 != null)
			stoneName2 = obj2.GetComponent<StoneScript>().stoneName;

		writer.Write(stoneName1);
		writer.Write(stoneName2);
	}

	/// <summary>
	/// Reads in SaveToStream's order. csTransform and csRigidbody are not restored, so
	/// OnUpdateCurrentStone has to run before Update steers a restored shot.
	/// </summary>
	public virtual void LoadFromStream(System.IO.BinaryReader reader)
	{
		shootType = (ComputerShootType)reader.ReadInt32();
		correctFirstShoot = reader.ReadBoolean();
		firstShootStart = GFunc.ReadVector2(reader);
		firstShootEnd = GFunc.ReadVector2(reader);

		vec1 = GFunc.ReadVector2(reader);
		vec2 = GFunc.ReadVector2(reader);

		obj1 = sms.GetStone(reader.ReadInt32());
		obj2 = sms.GetStone(reader.ReadInt32());
	}


	/// <summary>
	/// DecideAndGetShootPoint calls this first. forceFactor and the cached current-stone references
	/// are left as they are.
	/// </summary>
	public virtual void ResetVariables()
	{
		shootType = ComputerShootType.None;
		correctFirstShoot = false;
		firstShootStart = Vector2.zero;
		firstShootEnd = Vector2.zero;
		angForce = 0;
		shootForce = 0;
		vec1 = Vector2.zero;
		vec2 = Vector2.zero;
		obj1 = null;
		obj2 = null;
	}


	/// <summary>
	/// Keeps the previous references when there is no current stone.
	/// </summary>
	public virtual void OnUpdateCurrentStone()
	{
		if (gms.currentStone != null)
		{
			csTransform = gms.currentStone.transform;
			csRigidbody = gms.currentStone.rigidbody;
		}
	}


	/// <summary>
	/// Perpendicular distance from dot to the infinite line through the two points: the cross
	/// product of the line direction with (dot - lineStart), divided by the line length. Example:
	/// line (0,0)-(2,0) and dot (1,3) give a = -2, b = 0, c = -6, so the result is |-6/2| = 3. When
	/// the two points coincide the result is NaN, and any &lt;= test on it is false.
	/// </summary>
	private float LineDotDistance(Vector2 lineStart, Vector2 lineFinish, Vector2 dot)
	{
		float a = lineStart.x - lineFinish.x;
		float b = lineStart.y - lineFinish.y;
		float c = a * (dot.y - lineStart.y) - b * (dot.x - lineStart.x);
		return Mathf.Abs(c / Mathf.Sqrt(a * a + b * b));
	}

	/// <summary>
	/// Counterclockwise rotation of v about pivot by angle radians. For example, (1,0) about the
	/// origin by PI/2 gives (0,1), up to float error.
	/// </summary>
	private Vector2 RotateByAngle(Vector2 v, Vector2 pivot, float angle)
	{
		Vector2 newV = v - pivot;
		float x = newV.x;
		float A = Mathf.Cos(angle);
		float B = Mathf.Sin(angle);
		newV.x = x * A - newV.y * B;
		newV.y = x * B + newV.y * A;
		newV += pivot;
		return newV;
	}

	/// <summary>
	/// The z part of the 3D cross product: positive when v2 lies counterclockwise of v1, negative
	/// when clockwise, zero when they are parallel.
	/// </summary>
	private float CrossVectors(Vector2 v1, Vector2 v2)
	{
		return v1.x * v2.y - v1.y * v2.x;
	}

	private Vector2 NegativeVector(Vector2 v)
	{
		return new Vector2(-v.x, -v.y);
	}

	/// <summary>
	/// Rotates through polar form, so the length is kept; a zero vector stays zero.
	/// </summary>
	private Vector2 RotateVector(Vector2 v, float rad)
	{
		float a = Mathf.Atan2(v.y, v.x);
		float l = v.magnitude;

		a += rad;
		return new Vector2(Mathf.Cos(a) * l, Mathf.Sin(a) * l);
	}

	private Vector2 RandomRotate(Vector2 v, float rand)
	{
		return RotateVector(v, Random.Range(-rand, rand));
	}


	/// <summary>
	/// Board coordinates: world x becomes x and world z becomes y, and height is dropped. GetVec3
	/// maps back with height 0.
	/// </summary>
	private Vector2 GetVec2(Transform objectTransform)
	{
		return new Vector2(objectTransform.position.x, objectTransform.position.z);
	}

	private Vector2 GetVec2(GameObject gameObject)
	{
		return new Vector2(gameObject.transform.position.x, gameObject.transform.position.z);
	}

	private Vector2 GetVec2(Vector3 v)
	{
		return new Vector2(v.x, v.z);
	}

	private Vector3 GetVec3(Vector2 v)
	{
		return new Vector3(v.x, 0, v.y);
	}


	/// <summary>
	/// Each offset magnitude is drawn from [minRange, maxRange] and given a random sign. With
	/// onlyX, y is unchanged. Random.Range(0, 2) on ints yields 0 or 1, so each sign is a coin
	/// flip.
	/// </summary>
	private Vector2 GetRandomV2(Vector2 v, float minRange, float maxRange, bool onlyX)
	{
		float x = Random.Range(minRange, maxRange);
		float y = 0;
		if (!onlyX)
			y = Random.Range(minRange, maxRange);
		if (Random.Range(0, 2) > 0) x *= -1;
		if (Random.Range(0, 2) > 0) y *= -1;
		return new Vector2(v.x + x, v.y + y);
	}

	/// <summary>
	/// Adds a sideways aim error along x, in either direction, scaled in stone radii by difficulty:
	/// 0.5 to 1 on Easy, 0.25 to 0.5 on Normal, 0 to 0.25 on Hard. Any other difficulty value
	/// leaves the point as it is.
	/// </summary>
	private Vector2 ApplyError(Vector2 v)
	{
		// A zero vector marks "no collision point found" and has to stay zero so callers still
		// detect it.
		if (v != Vector2.zero)
		{
			float minValue = 0;
			float maxValue = 0;
			
			switch(Global.difficultyLevel)
			{
				case DifficultyLevel.Easy:
					minValue = 0.5f;
					maxValue = 1;
					break;
				case DifficultyLevel.Normal:
					minValue = 0.25f;
					maxValue = 0.5f;
					break;
				case DifficultyLevel.Hard:
					minValue = 0;
					maxValue = 0.25f;
					break;
			}

			v = GetRandomV2(v, minValue * sms.stoneRadius, maxValue * sms.stoneRadius, true);
		}

		return v;
	}


	/// <summary>
	/// True when point's projection onto the start-to-end segment falls strictly between the ends.
	/// v1 - startPoint is the direction turned 90 degrees, so a negative cross means the point lies
	/// ahead of startPoint; the second test, from endPoint, means it lies before endPoint. Example:
	/// with start (0,0) and end (0,10), (0.1,5) passes and (0,11) fails the second test.
	/// </summary>
	private bool IsAreaContainPoint(Vector2 startPoint, Vector2 endPoint, Vector2 point)
	{
		Vector2 v1 = RotateByAngle(endPoint, startPoint, Mathf.PI / 2);
		Vector2 v2 = RotateByAngle(startPoint, endPoint, Mathf.PI / 2);
		return (CrossVectors(v1 - startPoint, point - startPoint) < 0 && CrossVectors(v2 - endPoint, point - endPoint) < 0);
	}

	/// <summary>
	/// Returns checkPoint only when (startPoint - axisPoint)·(checkPoint - axisPoint) &gt; 0, that
	/// is, when checkPoint lies on startPoint's side of the line through axisPoint perpendicular to
	/// that axis; otherwise it returns zero. This rejects contact points on the far side of the
	/// target as seen from startPoint.
	/// </summary>
	private Vector2 CheckPoint(Vector2 startPoint, Vector2 axisPoint, Vector2 checkPoint)
	{
		Vector2 v = Vector2.zero;
		Vector2 newV = RotateByAngle(startPoint, axisPoint, Mathf.PI / 2);
		if (CrossVectors(newV - axisPoint, checkPoint - axisPoint) < 0)
			v = checkPoint;
		return v;
	}


	/// <summary>
	/// The stone-to-stone form excludes endStone from the blockers, so a target never blocks its
	/// own path.
	/// </summary>
	private bool IsWayOpen(GameObject startStone, GameObject endStone)
	{
		checkStone = endStone;
		return CheckWay(startStone, GetVec2(endStone));
	}

	private bool IsWayOpen(GameObject startStone, Vector2 endPoint)
	{
		checkStone = null;
		return CheckWay(startStone, endPoint);
	}


	/// <summary>
	/// A stone blocks when its center lies within two stone radii of the path line and its
	/// projection falls strictly between the ends, so it would touch a stone sliding along that
	/// path. The check stops at the first blocker and returns true when there is none.
	/// </summary>
	private bool CheckWay(GameObject startStone, Vector2 endPoint)
	{
		Vector2 startPoint = GetVec2(startStone);
		GameObject stone;
		Vector2 stonePoint;
		for (int i = 0; i < sms.stones.length; i++)
		{
			stone = sms.stones[i] as GameObject;
			stonePoint = GetVec2(stone);
			if ((stone == startStone) || (stone == checkStone))
				continue;

			if (LineDotDistance(startPoint, endPoint, stonePoint) <= sms.stoneRadius * 2)
			{
				if (IsAreaContainPoint(startPoint, endPoint, stonePoint))
					return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Uses CheckWay's corridor test but keeps only stones whose playerName differs from
	/// player.name. With near, it returns the one closest in 3D to startStone, with ties keeping
	/// the earlier stone; without near, it returns the first in sms.stones order. Null when no
	/// stone qualifies.
	/// </summary>
	private GameObject GetEnemyBetween(Player player, GameObject startStone, GameObject endStone, bool near)
	{
		Vector2 startPoint = GetVec2(startStone);
		Vector2 endPoint = GetVec2(endStone);

		float minValue = Mathf.Infinity;
		GameObject resultStone = null;
		GameObject stone;
		for (int i = 0; i < sms.stones.length; i++)
		{
			stone = sms.stones[i] as GameObject;
			StoneScript stoneScript = stone.GetComponent<StoneScript>();
			Vector2 stonePoint = GetVec2(stone);
			if ((stone == startStone) || (stone == endStone))
				continue;

			if (LineDotDistance(startPoint, endPoint, stonePoint) <= sms.stoneRadius * 2)
			{
				if (IsAreaContainPoint(startPoint, endPoint, stonePoint))
				{
					if (stoneScript.playerName != player.name)
					{
						if (near)
						{
							float dist = Vector3.Distance(stone.transform.position, startStone.transform.position);
							if (dist < minValue)
							{
								minValue = dist;
								resultStone = stone;
							}
						}
						else
							return stone;
					}
				}
			}
		}

		return resultStone;
	}

	/// <summary>
	/// Finds, in the corridor, the nearest stone not owned by opponent and the nearest not owned by
	/// player. When every stone belongs to one of the two, these are player's and opponent's
	/// nearest blockers. Returns player's blocker unless an opponent blocker sits at a z no greater
	/// than it; null when player has no blocker.
	/// </summary>
	private GameObject StoneHaveGuard(Player player, Player opponent, GameObject startStone, GameObject endStone)
	{
		GameObject result = null;

		GameObject opponentStone = GetEnemyBetween(opponent, startStone, endStone, true);
		if (opponentStone != null)
		{
			GameObject playerStone = GetEnemyBetween(player, startStone, endStone, true);
			if (playerStone != null)
			{
				if (playerStone.transform.position.z > opponentStone.transform.position.z)
					result = opponentStone;
			}
			else
				result = opponentStone;
		}

		return result;
	}


	/// <summary>
	/// Point two radii from targetStone, opposite to targetBounce. This is where pushStone's center
	/// must be at contact for the line of centers to point along targetBounce. Example: target
	/// (0,10), bounce (0,1) and radius 0.15 give (0,9.7). Zero when that point is behind the target
	/// as seen from pushStone.
	/// </summary>
	private Vector2 GetCollisionPointForStone(GameObject pushStone, GameObject targetStone, Vector2 targetBounce)
	{
		Vector2 pushPoint = GetVec2(pushStone);
		Vector2 targetPoint = GetVec2(targetStone);
		Vector2 newBounce = NegativeVector(targetBounce.normalized) * (sms.stoneRadius * 2) + targetPoint;
		return CheckPoint(pushPoint, targetPoint, newBounce);
	}

	/// <summary>
	/// Contact point for a shot that hits targetStone and then carries on toward pushPoint. The
	/// line from the contact to pushPoint is tangent to the two-radius circle around the target, so
	/// it is perpendicular to the line of centers.
	/// </summary>
	private Vector2 GetCollisionPointForStone2(GameObject pushStone, GameObject targetStone, Vector2 pushPoint)
	{
		Vector2 collisionPoint = Vector2.zero;
		Vector2 p1 = GetVec2(pushStone);
		Vector2 p2 = GetVec2(targetStone);

		bool dirC = CrossVectors(p2 - p1, pushPoint - p1) < 0;
		float dist = Vector2.Distance(pushPoint, p2);
		float d = sms.stoneRadius * 2;
		// Zero unless pushPoint is more than two radii from the target and the target's y is not
		// past pushPoint's y, and also when CheckPoint rejects the point.
		if ((dist > d) && (p2.y <= pushPoint.y))
		{
			// Equals acos(d / dist), the angle at the target between the direction to pushPoint
			// and the tangent point; dist = 2d gives 60 degrees. dirC, the side of the push line
			// on which pushPoint lies, sets the sign of the rotation. The length of 1.95 radii
			// puts the point just inside the two-radius circle.
			float ang = Mathf.PI - Mathf.Asin(d / dist) - Mathf.PI / 2;
			if (dirC)
				ang *= -1;

			Vector2 collisionPoint2 = RotateVector(pushPoint - p2, ang).normalized * (sms.stoneRadius * 1.95f) + p2;
			collisionPoint = CheckPoint(p1, p2, collisionPoint2);
		}

		return collisionPoint;
	}


	/// <summary>
	/// Hands this player to the shot stone through computerNotified and records the straight aim
	/// line that Update steers toward, from the stone's current board position to shootEnd.
	/// </summary>
	private void TurnOnShootCorrect(GameObject shootStone, Vector2 shootEnd)
	{
		shootStone.GetComponent<StoneScript>().computerNotified = this;
		correctFirstShoot = true;
		firstShootStart = GetVec2(shootStone);
		firstShootEnd = shootEnd;
	}


	/// <summary>
	/// Two-stage aim. First comes the point where stone1 must strike stone2 to drive it along the
	/// stone1-to-stone2 line, then the point where the shooter must strike stone1 to send it there.
	/// vec1 and obj1 let OnExitFirstCollisionWithStone force stone1 onto that line after contact.
	/// Force is 1.1 times maxForce, 4565, unless forceFactor is pending.
	/// </summary>
	private Vector3 MakeDoubleTakeOut1(GameObject shootStone, GameObject stone1, GameObject stone2)
	{
		shootType = ComputerShootType.DoubleTakeOut1;

		Vector2 collisionPoint1 = GetCollisionPointForStone(stone1, stone2, GetVec2(stone2) - GetVec2(stone1));
		Vector2 collisionPoint2 = GetCollisionPointForStone(shootStone, stone1, collisionPoint1 - GetVec2(stone1));

		collisionPoint2 = ApplyError(collisionPoint2);
		TurnOnShootCorrect(shootStone, collisionPoint2);

		vec1 = (GetVec2(stone2) - GetVec2(stone1)).normalized;
		obj1 = stone1;

		SetShootForce(maxForce, 1.1f);

		return GetVec3(collisionPoint2);
	}

	/// <summary>
	/// Aims so the shooter glances off stone1 and rolls on to shootPoint. vec1 is that roll
	/// direction, applied to the current stone when the stone hit is stone1. A failed contact point
	/// leaves the result zero, which callers check.
	/// </summary>
	private Vector3 MakeHitAndRoll(GameObject shootStone, GameObject stone1, Vector2 shootPoint)
	{
		shootType = ComputerShootType.HitAndRoll;

		Vector2 collisionPoint = GetCollisionPointForStone2(shootStone, stone1, shootPoint);

		collisionPoint = ApplyError(collisionPoint);
		TurnOnShootCorrect(shootStone, collisionPoint);

		vec1 = (shootPoint - collisionPoint).normalized;
		obj1 = stone1;

		SetShootForce(maxForce, 1.1f);

		return GetVec3(collisionPoint);
	}

	/// <summary>
	/// Reuses the hit-and-roll aim with stone2 as the roll target. It then fixes the force at 1.2
	/// times maxForce, replacing whatever SetShootForce chose, including any pending forceFactor it
	/// consumed.
	/// </summary>
	private Vector3 MakeDoubleTakeOut2(GameObject shootStone, GameObject stone1, GameObject stone2)
	{
		Vector3 v = MakeHitAndRoll(shootStone, stone1, GetVec2(stone2));
		shootType = ComputerShootType.DoubleTakeOut2;
		shootForce = maxForce * 1.2f;
		return v;
	}


	/// <summary>
	/// Example: with forceFactor 1.3 pending, SetShootForce(maxForce, 1.1f) gives 4150 * 1.3 = 5395
	/// and clears the factor; with none pending it gives 4150 * 1.1 = 4565.
	/// </summary>
	private void SetShootForce(float forceValue, float factor)
	{
		if (forceFactor != 0)
		{
			shootForce = forceValue * forceFactor;
			forceFactor = 0;
		}
		else
			shootForce = forceValue * factor;
	}


	/// <summary>
	/// Takes the first two of player's stones within house reach, in sms.stones order, and tries to
	/// remove both through CheckForTakeOut. Zero when fewer than two are found. The caller passes
	/// the opponent as player.
	/// </summary>
	private Vector3 MakeCheckForTakeOut(Player player, GameObject shootStone)
	{
		float dist = sms.houseRadius + sms.stoneRadius;
		Vector3 result = Vector3.zero;

		GameObject stone1 = null;
		GameObject stone2 = null;
		GameObject stone;
		float checkDist;
		for (int i = 0; i < sms.stones.length; i++)
		{
			stone = sms.stones[i] as GameObject;
			checkDist = Vector3.Distance(stone.transform.position, sms.houseCenter);
			if ((checkDist < dist) && (stone.GetComponent<StoneScript>().playerName == player.name))
			{
				if (stone1 == null)
					stone1 = stone;
				else
				{
					if (stone2 == null)
						stone2 = stone;
					break;
				}
			}
		}

		if (stone1 != null && stone2 != null)
		{
			result = CheckForTakeOut(shootStone, stone1, stone2);
			// Runs after CheckForTakeOut, so any forceFactor it left unused applies here; a factor
			// that its shot already used is not overwritten. When CheckForTakeOut found no way, it
			// has already reset the factor.
			if (forceFactor != 0)
				SetShootForce(maxForce, 1.2f);
		}

		return result;
	}


	/// <summary>
	/// Aims at the contact point that sends stone1 along targetBounce, at 1.2 times maxForce (4980)
	/// unless forceFactor is pending.
	/// </summary>
	private Vector3 MakeTakeOut(GameObject shootStone, GameObject stone1, Vector2 targetBounce)
	{
		shootType = ComputerShootType.TakeOut;

		Vector2 collisionPoint = GetCollisionPointForStone(shootStone, stone1, targetBounce);
		// On Easy, half the time the aim moves a full stone width left or right, and otherwise by
		// ApplyError. Normal and Hard keep the exact point.
		if (Global.difficultyLevel == DifficultyLevel.Easy)
		{
			//easy
			if (Random.Range(0, 2) == 0)
			{
				float r1 = 1;
				if (Random.Range(0, 2) == 0)
					r1 = -1;
				collisionPoint.x += sms.stoneRadius * 2 * r1;
			}
			else
				collisionPoint = ApplyError(collisionPoint);
		}

		TurnOnShootCorrect(shootStone, collisionPoint);
		SetShootForce(maxForce, 1.2f);

		return GetVec3(collisionPoint);
	}

	/// <summary>
	/// Same aim and force as a take-out. Recording Raise with the bounce direction makes
	/// OnExitFirstCollisionWithStone turn obj1's post-hit velocity onto targetBounce at its own
	/// speed.
	/// </summary>
	private Vector3 MakeRaise(GameObject shootStone, GameObject stone1, Vector2 targetBounce)
	{
		Vector3 v = MakeTakeOut(shootStone, stone1, targetBounce);
		shootType = ComputerShootType.Raise;
		vec1 = targetBounce.normalized;
		obj1 = stone1;
		return v;
	}


	/// <summary>
	/// Places a stone 2 to 4 units past gameRect.y. With toAge, x shifts by 1.5 times val, which is
	/// 0.45 to 1.2 units either way; otherwise by a quarter of fieldWidth times val. Direct stays
	/// on the house center's x.
	/// </summary>
	private Vector3 MakeGuard(GameObject shootStone, DrawShootType drawType, bool toAge)
	{
		shootType = ComputerShootType.Guard;

		float val = 0;
		switch (drawType)
		{
			case DrawShootType.Direct:
				val = 0;
				break;
			case DrawShootType.Left:
				val = Random.Range(-0.8f, -0.3f);
				break;
			case DrawShootType.Right:
				val = Random.Range(0.3f, 0.8f);
				break;
		}

		Vector2 collisionPoint = new Vector2(sms.houseCenter.x, sms.gameRect.y + 2);
		if (toAge)
			collisionPoint.x += val + 0.5f * val;
		else
			collisionPoint.x += sms.fieldWidth / 4 * val;
		collisionPoint.y += Random.Range(0f, 2f);

		// Force rises linearly from minForce at gameRect.y to maxForce at its far edge. Example: a
		// target 3 units in with height 30 gives p = 0.1 and 3550 + 600 * 0.1 = 3610.
		float p = (collisionPoint.y - sms.gameRect.y) / sms.gameRect.height;
		shootForce = minForce + (maxForce - minForce) * p;

		return GetVec3(collisionPoint);
	}

	/// <summary>
	/// Puts a stone 2 to 3 units past gameRect.y on the straight line from the shooter to
	/// openStone. It is then scattered on each axis by up to 2, 1.5 or 0.5 stone radii for Easy,
	/// Normal and Hard. Force follows the same height scale as MakeGuard.
	/// </summary>
	private Vector3 MakeGuardForStone(GameObject shootStone, GameObject openStone)
	{
		shootType = ComputerShootType.GuardForStone;

		Vector2 shootVec = GetVec2(shootStone);
		Vector2 openVec = GetVec2(openStone);

		Vector2 collisionPoint = Vector2.zero;
		collisionPoint.y = Random.Range(sms.gameRect.y + 2, sms.gameRect.y + 3);
		// The fraction is where the chosen y lies between the two stones' y values; 0.25 picks x a
		// quarter of the way from the shooter to openStone.
		collisionPoint.x = GFunc.LerpFloat(shootVec.x, openVec.x, (collisionPoint.y - shootVec.y) / (openVec.y - shootVec.y));

		float randVal = 0;
		switch(Global.difficultyLevel)
		{
			case DifficultyLevel.Easy:
				randVal = sms.stoneRadius * 2;
				break;
			case DifficultyLevel.Normal:
				randVal = sms.stoneRadius * 1.5f;
				break;
			case DifficultyLevel.Hard:
				randVal = sms.stoneRadius * 0.5f;
				break;
		}
		collisionPoint.x += Random.Range(-randVal, randVal);
		collisionPoint.y += Random.Range(-randVal, randVal);

		float p = (collisionPoint.y - sms.gameRect.y) / sms.gameRect.height;
		TurnOnShootCorrect(shootStone, collisionPoint);
		shootForce = minForce + (maxForce - minForce) * p;
		return GetVec3(collisionPoint);
	}


	/// <summary>
	/// Targets the house line at the guard's x. shootType is not set here, so after ResetVariables
	/// it stays None and OnExitFirstCollisionWithStone does nothing for this shot, and no aim
	/// correction is turned on.
	/// </summary>
	private Vector3 MakeBehindGuard(GameObject shootStone, GameObject guard, DrawShootType drawType)
	{
		Vector2 guardVec = GetVec2(guard);
		Vector2 collisionPoint = new Vector2(guardVec.x, sms.houseLine);
		// 1 for a guard on the house center's x, falling toward 0 at the side edges. Left negates
		// it; Right and Direct keep it.
		float val = 1 - Mathf.Abs((sms.houseCenter.x - collisionPoint.x) / (sms.gameRect.width / 2));
		switch (drawType)
		{
			case DrawShootType.Left:
				val *= -1;
				break;
			case DrawShootType.Right:
				val *= 1;
				break;
		}

		float randVal = 0;
		switch(Global.difficultyLevel)
		{
			case DifficultyLevel.Easy:
				randVal = sms.houseRadius * 0.5f;
				break;
			case DifficultyLevel.Normal:
				randVal = sms.houseRadius * 0.25f;
				break;
			case DifficultyLevel.Hard:
				randVal = sms.houseRadius * 0;
				break;
		}
		collisionPoint.x += Random.Range(-randVal, randVal);
		collisionPoint.y += Random.Range(-randVal, randVal);
		// Example: a centered guard with Right moves the target 2.2 units toward -x and sets spin
		// 180.
		collisionPoint.x -= val * 2.2f;
		angForce = 180 * val;

		float p = (collisionPoint.y - sms.gameRect.y) / sms.gameRect.height;
		shootForce = minForce + (maxForce - minForce) * p;

		return GetVec3(collisionPoint);
	}

	/// <summary>
	/// Targets the house center offset by about one houseRadius, toward +x for Left and -x for
	/// Right. The y scatter is up to 1, 0.7 or 0.25 house radii for Easy, Normal and Hard. Direct
	/// aims at the center with no spin.
	/// </summary>
	private Vector3 MakeDraw(GameObject shootStone, DrawShootType drawType)
	{
		shootType = ComputerShootType.Draw;

		float val = 0;
		switch (drawType)
		{
			case DrawShootType.Direct:
				val = 0;
				break;
			case DrawShootType.Left:
				val = Random.Range(0.99f, 1f);
				break;
			case DrawShootType.Right:
				val = Random.Range(-1f, -0.99f);
				break;
		}

		float r = 0;
		switch(Global.difficultyLevel)
		{
			case DifficultyLevel.Easy:
				r = sms.houseRadius;
				break;
			case DifficultyLevel.Normal:
				r = sms.houseRadius * 0.7f;
				break;
			case DifficultyLevel.Hard:
				r = sms.houseRadius * 0.25f;
				break;
		}

		Vector2 collisionPoint = GetVec2(sms.houseCenter);
		collisionPoint.x += sms.houseRadius * val;
		collisionPoint.y += Random.Range(-r, r);
		// About -162 for Left and +162 for Right: opposite in sign to the x offset.
		angForce = 180 * (-val * 0.9f);
		float p = (collisionPoint.y - sms.gameRect.y) / sms.gameRect.height;
		shootForce = minForce + (maxForce - minForce) * p;

		return GetVec3(collisionPoint);
	}

	/// <summary>
	/// x lands 0.8 to 0.9 house radii from the center (0.6 to 0.9 on Easy): toward +x for Right,
	/// toward -x for Left and Direct. y stays within one stone radius. The 1.07 stretch gives
	/// slightly more force than MakeDraw for the same y. angForce stays 0.
	/// </summary>
	private Vector3 MakeDrawToTiLine(GameObject shootStone, DrawShootType drawType)
	{
		shootType = ComputerShootType.Draw;

		Vector2 collisionPoint = GetVec2(sms.houseCenter);
		float val = sms.houseRadius * 0.8f;
		if (Global.difficultyLevel == DifficultyLevel.Easy)
			val = sms.houseRadius * 0.6f;
		if (drawType == DrawShootType.Right)
			collisionPoint.x += Random.Range(val, sms.houseRadius * 0.9f);
		else
			collisionPoint.x += Random.Range(-sms.houseRadius * 0.9f, -val);
		collisionPoint.y += Random.Range(-sms.stoneRadius, sms.stoneRadius);
		float p = (collisionPoint.y - sms.gameRect.y) / sms.gameRect.height * 1.07f;
		shootForce = minForce + (maxForce - minForce) * p;

		return GetVec3(collisionPoint);
	}


	/// <summary>
	/// When the opponent's stone is the closest to the house center and its path is open, it is
	/// taken out, with the bounce turned 0.025 to 0.05 radians either way off the straight line.
	/// Otherwise a centered guard is played.
	/// </summary>
	private Vector3 MakeBlankingEnd(Player opponent, GameObject shootStone)
	{
		GameObject stone = GetNearestStone(opponent, true);
		if (stone != null && IsWayOpen(shootStone, stone))
		{
			float randVal = Random.Range(0.025f, 0.05f);
			if (Random.Range(0, 2) > 0)
				randVal *= -1;
			return MakeTakeOut(shootStone, stone, RotateVector(GetVec2(stone) - GetVec2(shootStone), randVal));
		}
		return MakeGuard(shootStone, DrawShootType.Direct, false);
	}


	/// <summary>
	/// Unsigned angle in degrees, 0 to 180, between v1's board projection and v2.
	/// </summary>
	public virtual float GetAngle(Vector3 v1, Vector2 v2)
	{
		return Vector2.Angle(GetVec2(v1), v2);
	}

	/// <summary>
	/// Ends steering, then applies the planned outcome. DoubleTakeOut1 and Raise keep obj1's speed
	/// but turn it onto vec1. DoubleTakeOut2, and HitAndRoll when the stone hit is obj1, turn the
	/// current stone onto vec1 with speed scaled by 1 - angle/90. At 30 degrees off, two thirds of
	/// the speed remain; at 90 the stone stops; beyond 90 it is sent backward against vec1.
	/// </summary>
	public virtual void OnExitFirstCollisionWithStone(GameObject stone)
	{
		correctFirstShoot = false;
		switch (shootType)
		{
			case ComputerShootType.DoubleTakeOut1:
				obj1.rigidbody.velocity = GetVec3(vec1) * obj1.rigidbody.velocity.magnitude;
				break;

			case ComputerShootType.DoubleTakeOut2:
				csRigidbody.rigidbody.velocity = GetVec3(vec1) * csRigidbody.rigidbody.velocity.magnitude * (1 - GetAngle(csRigidbody.rigidbody.velocity,vec1) / 90);
				break;

			case ComputerShootType.HitAndRoll:
				if (obj1 == stone)
					csRigidbody.rigidbody.velocity = GetVec3(vec1) * csRigidbody.rigidbody.velocity.magnitude * (1 - GetAngle(csRigidbody.rigidbody.velocity,vec1) / 90);
				break;

			case ComputerShootType.Raise:
				obj1.rigidbody.velocity = GetVec3(vec1) * obj1.rigidbody.velocity.magnitude;
				break;
		}
	}

	/// <summary>
	/// Runs while a correction is active and gms reports the stone pushed but not yet gone. It adds
	/// a force perpendicular to the aim line, toward the line, in proportion to current speed, so
	/// the pull fades as the stone slows.
	/// </summary>
	public virtual void Update()
	{
		if (correctFirstShoot)
		{
			if (gms.currentPlayerPushedStone)
			{
				if (!gms.currentPlayerWent)
				{
					// v is the aim direction turned 90 degrees counterclockwise. A positive cross
					// means the stone is already on that side, so v is flipped to point back
					// toward the line.
					Vector2 v = RotateVector(firstShootEnd - firstShootStart, Mathf.PI / 2).normalized;
					if (CrossVectors(firstShootEnd - firstShootStart, GetVec2(csTransform) - firstShootStart) > 0)
						v = NegativeVector(v);
					csRigidbody.AddForce(GetVec3(v) * csRigidbody.velocity.magnitude);
				}
			}
		}
	}


	/// <summary>
	/// inHouse limits the test to stones whose centers are within houseRadius + stoneRadius of
	/// houseCenter; otherwise any distance counts.
	/// </summary>
	private bool PlayerHaveStone(Player player, bool inHouse, GameObject without)
	{
		float dist = Mathf.Infinity;
		if (inHouse)
			dist = sms.houseRadius + sms.stoneRadius;
		return sms.PlayerHaveStoneInRadius(player, dist, without);
	}

	private bool PlayerHaveStoneInFour(Player player, GameObject without)
	{
		float dist = sms.fourFootRadius + sms.stoneRadius;
		return sms.PlayerHaveStoneInRadius(player, dist, without);
	}


	/// <summary>
	/// Counts player's stones whose centers lie within houseRadius + stoneRadius of houseCenter, by
	/// 3D distance.
	/// </summary>
	private int GetStoneCount(Player player)
	{
		float dist = sms.houseRadius + sms.stoneRadius;
		GameObject stone;
		int result = 0;
		for (int i = 0; i < sms.stones.length; i++)
		{
			stone = (sms.stones[i] as GameObject);
			float v = Vector3.Distance(stone.transform.position, sms.houseCenter);
			if ((v < dist) && (stone.GetComponent<StoneScript>().playerName == player.name))
				result++;
		}
		return result;
	}

	/// <summary>
	/// First stone of player, in sms.stones order, lying beyond house reach, skipping without. Null
	/// when there is none.
	/// </summary>
	private GameObject GetGuard(Player player, GameObject without)
	{
		float dist = sms.houseRadius + sms.stoneRadius;
		GameObject stone;
		for (int i = 0; i < sms.stones.length; i++)
		{
			stone = (sms.stones[i] as GameObject);
			if (stone == without) continue;

			float v = Vector3.Distance(stone.transform.position, sms.houseCenter);
			if ((v > dist) && (stone.GetComponent<StoneScript>().playerName == player.name))
			{
				return stone;
			}
		}
		return null;
	}

	/// <summary>
	/// First narrows dist to the opponent's closest stone within house reach, then counts player's
	/// stones strictly closer than that. Example: the opponent's best at 1.0 and player stones at
	/// 0.4, 0.8 and 1.2 give 2. With no opponent stone in reach, it counts all of player's stones
	/// in reach.
	/// </summary>
	private int GetNearestStoneCount(Player player, Player opponent)
	{
		float dist = sms.houseRadius + sms.stoneRadius;
		int result = 0;
		GameObject stone;
		StoneScript stoneScript;
		float v;
		for (int i = 0; i < sms.stones.length; i++)
		{
			stone = (sms.stones[i] as GameObject);
			stoneScript = stone.GetComponent<StoneScript>();
			v = Vector3.Distance(stone.transform.position, sms.houseCenter);
			if ((stoneScript.playerName == opponent.name) && (v < dist))
			{
				dist = v;
			}
		}

		for (int i = 0; i < sms.stones.length; i++)
		{
			stone = (sms.stones[i] as GameObject);
			stoneScript = stone.GetComponent<StoneScript>();
			v = Vector3.Distance(stone.transform.position, sms.houseCenter);
			if ((stoneScript.playerName == player.name) && (v < dist))
			{
				result++;
			}
		}

		return result;
	}


	/// <summary>
	/// Tracks the single closest stone (within house reach when inHouse) and returns it only if
	/// player owns it, so a non-null result means player holds the stone nearest houseCenter. On
	/// equal distances, the earlier stone in sms.stones wins.
	/// </summary>
	private GameObject GetNearestStone(Player player, bool inHouse)
	{
		float dist;
		if (inHouse)
			dist = sms.houseRadius + sms.stoneRadius;
		else
			dist = Mathf.Infinity;
		GameObject result = null;
		GameObject stone;
		StoneScript stoneScript;
		float v;
		for (int i = 0; i < sms.stones.length; i++)
		{
			stone = (sms.stones[i] as GameObject);
			stoneScript = stone.GetComponent<StoneScript>();
			v = Vector3.Distance(stone.transform.position, sms.houseCenter);
			if (v < dist)
			{
				dist = v;
				if (stoneScript.playerName == player.name)
					result = stone;
				else
					result = null;
			}
		}
		return result;
	}


	/// <summary>
	/// Collects player's stones in reach that have an open path from shootStone, then returns the
	/// first with a hit-and-roll contact toward houseCenter. Callers pass the opponent as player.
	/// </summary>
	private GameObject SearchForHitAndRoll(Player player, GameObject shootStone, bool inHouse)
	{
		StonesClear();
		float dist;
		if (inHouse)
			dist = sms.houseRadius + sms.stoneRadius;
		else
			dist = Mathf.Infinity;
		GameObject stone;
		StoneScript stoneScript;
		float v;
		for (int i = 0; i < sms.stones.length; i++)
		{
			stone = (sms.stones[i] as GameObject);
			stoneScript = stone.GetComponent<StoneScript>();
			v = Vector3.Distance(stone.transform.position, sms.houseCenter);
			if ((v < dist) && IsWayOpen(shootStone, stone) && (stoneScript.playerName == player.name))
			{
				StonesAdd(stone);
			}
		}

		Vector2 v2 = Vector2.zero;
		for (int i = 0; i < tmpCount; i++)
		{
			v2 = GetCollisionPointForStone2(shootStone, tmpStones[i], GetVec2(sms.houseCenter));
			if (v2 != Vector2.zero)
			{
				return tmpStones[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the first of player's stones, at any distance, that has a contact point toward
	/// houseCenter, can be reached by shootStone, and has its own path to houseCenter open. Null
	/// otherwise.
	/// </summary>
	private GameObject SearchForRaise(Player player, GameObject shootStone)
	{
		StonesClear();
		GameObject stone;
		for (int i = 0; i < sms.stones.length; i++)
		{
			stone = (sms.stones[i] as GameObject);
			if (stone.GetComponent<StoneScript>().playerName == player.name)
			{
				StonesAdd(stone);
			}
		}

		Vector2 v2 = Vector2.zero;
		for (int i = 0; i < tmpCount; i++)
		{
			v2 = GetCollisionPointForStone(shootStone, tmpStones[i], GetVec2(sms.houseCenter) - GetVec2(tmpStones[i]));
			if (v2 != Vector2.zero)
			{
				bool a = IsWayOpen(shootStone, tmpStones[i]);
				if (a && IsWayOpen(tmpStones[i], GetVec2(sms.houseCenter)))
				{
					return tmpStones[i];
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Plans to clear two stones: s1 is the one with smaller y, nearer gameRect.y, and s2 is the
	/// other. s1 is aimed at a point within one stone radius of s2 on each axis. With a clear path
	/// to s1 this is a take-out. Otherwise a hit-and-roll off s1 toward s2 is tried if its contact
	/// point can be reached; failing that, forceFactor is cleared and zero is returned.
	/// </summary>
	private Vector3 CheckForTakeOut(GameObject shootStone, GameObject stone1, GameObject stone2)
	{
		Vector2 v1 = GetVec2(stone1);
		Vector2 v2 = GetVec2(stone2);
		GameObject s1 = null;
		GameObject s2 = null;
		if (v1.y < v2.y)
		{
			s1 = stone1;
			s2 = stone2;
		}
		else
		{
			s1 = stone2;
			s2 = stone1;
		}

		v2 = GetVec2(s2);
		v2 += new Vector2(Random.Range(-sms.stoneRadius, sms.stoneRadius), Random.Range(-sms.stoneRadius, sms.stoneRadius));
		// Pending so that the take-out branch's SetShootForce gives 1.3 times maxForce instead of
		// 1.2. The double take-out branch consumes it too, but then fixes its own force.
		forceFactor = 1.3f;

		Vector2 collisionPoint = GetCollisionPointForStone(shootStone, s1, v2 - GetVec2(s1));

		Vector3 result;
		if (IsWayOpen(shootStone, s1))
		{
			result = MakeTakeOut(shootStone, s1, v2 - GetVec2(s1));
		}
		else
		{
			collisionPoint = GetCollisionPointForStone2(shootStone, s1, v2);
			if (IsWayOpen(shootStone, collisionPoint))
			{
				result = MakeDoubleTakeOut2(shootStone, s1, s2);
			}
			else
			{
				forceFactor = 0;
				result = Vector3.zero;
			}
		}

		return result;
	}

	private GameObject GetOpenStone(Player player, GameObject shootStone, bool inHouse)
	{
		GameObject stone;
		StoneScript stoneScript;
		for (int i = 0; i < sms.stones.length; i++)
		{
			stone = (sms.stones[i] as GameObject);
			stoneScript = stone.GetComponent<StoneScript>();
			if (stoneScript.playerName == player.name)
			{
				if (inHouse)
				{
					if (Vector2.Distance(GetVec2(stone), GetVec2(sms.houseCenter)) > sms.houseRadius + sms.stoneRadius)
						continue;
				}
				if (IsWayOpen(shootStone, stone))
					return stone;
			}
		}

		return null;
	}


	/// <summary>
	/// Counts the other stones on each side of the shooter-to-target line: a negative cross counts
	/// left, a positive cross counts right, and stones on the line count for neither. With forTurn
	/// false, it returns Right when right has no more stones than left, otherwise Left; forTurn
	/// swaps the answer. Example: 1 right and 3 left with forTurn true gives Left.
	/// </summary>
	private DrawShootType GetFreeSide(GameObject shootStone, GameObject targetStone, bool forTurn)
	{
		int cntRight = 0;
		int cntLeft = 0;

		Vector2 v = GetVec2(targetStone) - GetVec2(shootStone);

		GameObject stone;
		for (int i = 0; i < sms.stones.length; i++)
		{
			stone = sms.stones[i] as GameObject;
			if ((stone == shootStone) || (stone == targetStone))
				continue;
			Vector2 v2 = GetVec2(stone) - GetVec2(shootStone);
			float cr = CrossVectors(v, v2);
			if (cr < 0)
				cntLeft++;
			if (cr > 0)
				cntRight++;
		}

		bool drawForTurn;
		if (cntRight <= cntLeft)
		{
			if (!forTurn)
				drawForTurn = true;
			else
				drawForTurn = false;
		}
		else
		{
			if (!forTurn)
				drawForTurn = false;
			else
				drawForTurn = true;
		}
		return drawForTurn ? DrawShootType.Right : DrawShootType.Left;
	}

	/// <summary>
	/// Same choice, but the sides are split at fieldWidth / 2 on world x: stones below it count as
	/// right, stones above it as left.
	/// </summary>
	private DrawShootType GetFreeSide(GameObject without, bool forTurn)
	{
		int cntRight = 0;
		int cntLeft = 0;

		float v = sms.fieldWidth / 2;

		GameObject stone;
		for (int i = 0; i < sms.stones.length; i++)
		{
			stone = sms.stones[i] as GameObject;
			if (stone == without)
				continue;
			float v1 = stone.transform.position.x;
			if (v1 < v)
				cntRight++;
			if (v1 > v)
				cntLeft++;
		}

		bool drawForTurn;
		if (cntRight <= cntLeft)
		{
			if (!forTurn)
				drawForTurn = true;
			else
				drawForTurn = false;
		}
		else
		{
			if (!forTurn)
				drawForTurn = false;
			else
				drawForTurn = true;
		}
		return drawForTurn ? DrawShootType.Right : DrawShootType.Left;
	}


	/// <summary>
	/// First stone of a round. endAction is the end stage, 1 to 5, and param1 is a percentage from
	/// the caller. Random.Range(0, 100) returns 0 to 99, so "&gt; param1" holds with (99 - param1)%
	/// chance and "&lt; param1" with param1%. A missing take-out target leaves zero, which the
	/// caller turns into a draw.
	/// </summary>
	public virtual Vector3 Action11(bool forFirst, Player opponent, int endAction, int param1)
	{
		Vector3 result = Vector3.zero;

		if (forFirst)
		{
			if ((endAction == 4) || (endAction == 5))
			{
				// A draw needs the current player to have more than three stones closer than the
				// opponent's best, plus the roll; otherwise a centered guard is played.
				if ((GetNearestStoneCount(gms.currentPlayer, opponent) > 3) && (Random.Range(0, 100) > param1))
					result = MakeDraw(gms.currentStone, GetFreeSide(gms.currentStone, true));
				else
					result = MakeGuard(gms.currentStone, DrawShootType.Direct, true);
			}
			else
			{
				if (Random.Range(0, 100) < param1)
					result = MakeDraw(gms.currentStone, DrawShootType.Direct);
				else
					result = MakeGuard(gms.currentStone, DrawShootType.Direct, true);
			}
		}
		else
		{
			if (PlayerHaveStone(opponent, true, null))
			{
				if (Random.Range(0, 100) > param1)
				{
					GameObject stone = GetOpenStone(opponent, gms.currentStone, true);
					if (stone != null)
						result = MakeTakeOut(gms.currentStone, stone, GetVec2(stone) - GetVec2(gms.currentStone));
				}
				else
					result = MakeGuard(gms.currentStone, GetFreeSide(gms.currentStone, false), true);
			}
			else
			{
				// The "<= 50" test makes this a 51% chance.
				if (Random.Range(0, 100) <= 50)
					result = MakeDrawToTiLine(gms.currentStone, GetFreeSide(gms.currentStone, false));
				else
					result = MakeGuard(gms.currentStone, GetFreeSide(gms.currentStone, false), true);
			}
		}

		return result;
	}

	/// <summary>
	/// Second stone. Blocks are tried in order, and the first that yields a shot returns it. The
	/// first thrower has separate tries for end stages 1–2, 3 and 4–5; when none applies, zero is
	/// returned. param1 only drives the later thrower's take-out-or-guard roll.
	/// </summary>
	public virtual Vector3 Action21(bool forFirst, Player opponent, int endAction, int param1)
	{
		Vector3 result = Vector3.zero;
		GameObject stone;
		GameObject stone2;

		if (forFirst)
		{
			if ((endAction == 1) || (endAction == 2))
			{
				// Take-out only when the current player has no other stone in play and the
				// opponent has one in the four-foot circle.
				if (!PlayerHaveStone(gms.currentPlayer, false, gms.currentStone) && PlayerHaveStoneInFour(opponent, gms.currentStone))
				{
					stone = GetOpenStone(opponent, gms.currentStone, true);
					if (stone != null)
						return MakeTakeOut(gms.currentStone, stone, GetVec2(stone) - GetVec2(gms.currentStone));
				}

				stone2 = GetGuard(gms.currentPlayer, gms.currentStone);
				if (stone2 != null)
					return MakeBehindGuard(gms.currentStone, stone2, GetFreeSide(gms.currentStone, stone2, true));

				if (PlayerHaveStone(gms.currentPlayer, true, null))
				{
					stone2 = GetOpenStone(gms.currentPlayer, gms.currentStone, true);
					if (stone2 != null)
						return MakeGuardForStone(gms.currentStone, stone2);
				}
			}

			if (endAction == 3)
			{
				stone = GetGuard(gms.currentPlayer, gms.currentStone);
				if (stone != null)
					return MakeBehindGuard(gms.currentStone, stone, GetFreeSide(gms.currentStone, stone, true));
			}

			if ((endAction == 4) || (endAction == 5))
			{
				if (Global.difficultyLevel == DifficultyLevel.Hard)
				{
					stone = SearchForHitAndRoll(opponent, gms.currentStone, true);
					if (stone != null)
						return MakeHitAndRoll(gms.currentStone, stone, GetVec2(sms.houseCenter));
				}
			}
		}
		else
		{
			if (!PlayerHaveStone(gms.currentPlayer, false, gms.currentStone))
			{
				stone2 = GetOpenStone(opponent, gms.currentStone, true);
				if (stone2 != null)
				{
					if (Random.Range(0, 100) > param1)
						return MakeTakeOut(gms.currentStone, stone2, GetVec2(stone2) - GetVec2(gms.currentStone));
					else
						return MakeGuard(gms.currentStone, GetFreeSide(gms.currentStone, false), true);
				}
				else
				{
					// Rolls 51–99 (49%) draw; the rest guard.
					if (Random.Range(0, 100) > 50)
						return MakeDraw(gms.currentStone, GetFreeSide(gms.currentStone, true));
					else
						return MakeGuard(gms.currentStone, GetFreeSide(gms.currentStone, false), true);
				}
			}
			else
			{
				if (PlayerHaveStone(gms.currentPlayer, true, null))
				{
					stone = GetOpenStone(gms.currentPlayer, gms.currentStone, true);
					if (stone != null)
						return MakeGuardForStone(gms.currentStone, stone);
					else
						return MakeGuard(gms.currentStone, GetFreeSide(gms.currentStone, false), false);
				}
				else
				{
					stone2 = GetGuard(gms.currentPlayer, gms.currentStone);
					if (stone2 != null)
						return MakeBehindGuard(gms.currentStone, stone2, GetFreeSide(gms.currentStone, stone2, true));
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Middle stones. When the current player holds the closest stone, it is guarded if its path is
	/// open or the current player has no blocker in front of it; otherwise one roll picks draw,
	/// take-out or guard. When the opponent holds it, the options are take-out, raise or double
	/// take-out. With neither holding it, a behind-guard or a centered guard is played.
	/// </summary>
	public virtual Vector3 Action31(Player opponent, int param1, int param2, int param3)
	{
		Vector3 test = Vector3.zero;

		Vector3 result = Vector3.zero;
		GameObject stone = GetNearestStone(gms.currentPlayer, true);
		if (stone != null)
		{
			if (IsWayOpen(gms.currentStone, stone) || StoneHaveGuard(gms.currentPlayer, opponent, gms.currentStone, stone) == null)
				return MakeGuardForStone(gms.currentStone, stone);

			if (!IsWayOpen(gms.currentStone, stone))
			{
				int r = Random.Range(0, 100);
				// With the caller's 40 and 40: rolls 0–39 draw, 40–79 take out an open opponent
				// house stone, 80–99 play a side guard. A take-out roll with no open target falls
				// through to the checks below.
				if ((r >= 0) && (r < param1))
					return MakeDraw(gms.currentStone, GetFreeSide(gms.currentStone, true));
				else if ((r >= param1) && (r < param1 + param2))
				{
					GameObject s = GetOpenStone(opponent, gms.currentStone, true);
					if (s != null) return MakeTakeOut(gms.currentStone, s, GetVec2(s) - GetVec2(gms.currentStone));
				}
				else if ((r >= param1 + param2) && (r < 100))
				{
					return MakeGuard(gms.currentStone, GetFreeSide(gms.currentStone, false), false);
				}
			}
		}

		GameObject stone2 = GetNearestStone(opponent, true);
		if (stone2 != null)
		{
			if (IsWayOpen(gms.currentStone, stone2))
			{
				// random take out
				int prop = 50;
				if (Global.difficultyLevel == DifficultyLevel.Normal)
					prop = 40;
				if (Global.difficultyLevel == DifficultyLevel.Hard)
					prop = 20;
				// Take-out chance is 49%, 59% or 79% for Easy, Normal and Hard; otherwise zero,
				// which the caller turns into a draw. Hard first tries a hit-and-roll to the
				// center and keeps it only if the path to its contact point is open.
				if (Random.Range(0, 100) > prop)
				{
					if (Global.difficultyLevel == DifficultyLevel.Hard)
					{
						test = MakeHitAndRoll(gms.currentStone, stone2, GetVec2(sms.houseCenter));
						if ((test != Vector3.zero) && IsWayOpen(gms.currentStone, GetVec2(test)))
							return test;

					}
					return MakeTakeOut(gms.currentStone, stone2, GetVec2(stone2) - GetVec2(gms.currentStone));
				}
				else
					return Vector3.zero;
			}
			else
			{
				GameObject stone3 = StoneHaveGuard(opponent, gms.currentPlayer, gms.currentStone, stone2);
				if (stone3 != null && IsWayOpen(stone3, stone2))
				{
					if (Random.Range(0, 100) >= 50)
					{
						// test holds a board point with z = 0, and the casts move it back to 2D.
						// The raise sends stone3 toward a point exactly one stone radius left or
						// right of stone2.
						test = GetRandomV2(GetVec2(stone2), sms.stoneRadius, sms.stoneRadius, true);
						return MakeRaise(gms.currentStone, stone3, (Vector2)(test - (Vector3)GetVec2(stone3)));
					}
				}

				stone3 = StoneHaveGuard(gms.currentPlayer, opponent, gms.currentStone, stone2);
				if (stone3 != null && IsWayOpen(stone3, stone2))
				{
					int prop = 100;
					if (Global.difficultyLevel == DifficultyLevel.Hard)
					{
						prop = 60;
					}
					// Random.Range(0, 100) never reaches 100, so this double take-out happens only
					// on Hard, with 40% chance.
					if (Random.Range(0, 100) >= prop)
						return MakeDoubleTakeOut1(gms.currentStone, stone3, stone2);
				}

			}
		}

		// Neither side holds the closest stone in reach. Half the time the current player plays
		// behind its guard (zero when there is none); otherwise a centered guard.
		if (stone == null && stone2 == null)
		{
			if (Random.Range(0, 100) < 50)
			{
				GameObject stone3 = GetGuard(gms.currentPlayer, gms.currentStone);
				if (stone3 != null)
					return MakeBehindGuard(gms.currentStone, stone3, GetFreeSide(gms.currentStone, stone3, true));
			}
			else
				return MakeGuard(gms.currentStone, DrawShootType.Direct, false);
		}

		return result;
	}

	/// <summary>
	/// Second-to-last stone. When the current player holds the closest stone, it tries to take out
	/// an open opponent house stone: 30% of the time as first thrower, 70% as second; the first
	/// thrower guards otherwise. If the opponent holds it instead, it is taken out when open;
	/// otherwise the shot plays against a blocker.
	/// </summary>
	public virtual Vector3 Action41(bool forFirst, Player opponent)
	{
		Vector3 result = Vector3.zero;

		if (GetNearestStone(gms.currentPlayer, true) != null)
		{
			if (forFirst)
			{
				if (Random.Range(0, 100) >= 70)
				{
					GameObject coll = GetOpenStone(opponent, gms.currentStone, true);
					if (coll != null)
						return MakeTakeOut(gms.currentStone, coll, GetVec2(coll) - GetVec2(gms.currentStone));
				}
				else
					return MakeGuard(gms.currentStone, DrawShootType.Direct, false);
			}
			else
			{
				if (Random.Range(0, 100) >= 30)
				{
					GameObject coll = GetOpenStone(opponent, gms.currentStone, true);
					if (coll != null)
						return MakeTakeOut(gms.currentStone, coll, GetVec2(coll) - GetVec2(gms.currentStone));
				}
			}
		}

		GameObject stone = GetNearestStone(opponent, true);
		Vector3 tmpVec = Vector3.zero;
		if (stone != null)
		{
			if (IsWayOpen(gms.currentStone, stone))
			{
				return MakeTakeOut(gms.currentStone, stone, GetVec2(stone) - GetVec2(gms.currentStone));
			}

			//opponent partition
			GameObject stone2 = StoneHaveGuard(opponent, gms.currentPlayer, gms.currentStone, stone);
			if (stone2 != null)
			{
				// 19% chance (rolls 81–99): a hit-and-roll off the opponent's blocker toward the
				// center. When no contact point exists, the blocker is taken out with the line
				// turned up to 0.05 radians either way.
				if (Random.Range(0, 100) > 80)
				{
					tmpVec = MakeHitAndRoll(gms.currentStone, stone2, GetVec2(sms.houseCenter));
					if (tmpVec != Vector3.zero)
						return tmpVec;
					else
						return MakeTakeOut(gms.currentStone, stone2, RandomRotate(GetVec2(stone2) - GetVec2(gms.currentStone), 0.05f));
				}
			}

			//player partition
			stone2 = StoneHaveGuard(gms.currentPlayer, opponent, gms.currentStone, stone);
			if (stone2 != null)
			{

				int prop = 100;
				if (Global.difficultyLevel == DifficultyLevel.Hard)
					prop = 40;
				// Double take-out only on Hard, 60% of the time (rolls 40–99), and only when the
				// current player's blocker has a clear path to the target.
				if (Random.Range(0, 100) >= prop)
				{
					if (IsWayOpen(stone2, stone))
						return MakeDoubleTakeOut1(gms.currentStone, stone2, stone);
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Last stone. The first thrower protects or attacks the closest stone. The later thrower
	/// chooses among hit-and-roll, raise, double removal and blanking, based on stone counts in the
	/// house. Every fall-through returns zero, which the caller turns into a draw.
	/// </summary>
	public virtual Vector3 Action51(bool forFirst, Player opponent)
	{
		GameObject stone = GetNearestStone(gms.currentPlayer, true);
		Vector3 result;
		GameObject coll;

		if (forFirst)
		{
			if (stone != null)
			{
				// Guard the current player's closest stone when its path is open or the opponent
				// already has a blocker there. When only a current-player blocker exists, there is
				// a 19% take-out of an open opponent house stone; otherwise zero.
				if (IsWayOpen(gms.currentStone, stone) || StoneHaveGuard(opponent, gms.currentPlayer, gms.currentStone, stone) != null)
					return MakeGuardForStone(gms.currentStone, stone);
				else if (StoneHaveGuard(gms.currentPlayer, opponent, gms.currentStone, stone) != null)
				{
					if (Random.Range(0, 100) > 80)
					{
						coll = GetOpenStone(opponent, gms.currentStone, true);
						if (coll != null) return MakeTakeOut(gms.currentStone, coll, GetVec2(coll) - GetVec2(gms.currentStone));
					}
					return Vector3.zero;
				}
			}

			GameObject stone2 = GetNearestStone(opponent, true);
			if (stone2 != null)
			{
				if (IsWayOpen(gms.currentStone, stone2))
				{
					result = MakeHitAndRoll(gms.currentStone, stone2, GetVec2(sms.houseCenter));
					if (result != Vector3.zero)
						return result;
					return MakeTakeOut(gms.currentStone, stone2, GetVec2(stone2) - GetVec2(gms.currentStone));
				}
				else
				{
					if (StoneHaveGuard(opponent, gms.currentPlayer, gms.currentStone, stone2) != null)
						return Vector3.zero;

					GameObject stone3 = StoneHaveGuard(gms.currentPlayer, opponent, gms.currentStone, stone2);
					if (stone3 != null)
					{
						int prop = 100;
						if (Global.difficultyLevel == DifficultyLevel.Hard)
							prop = 60;
						if (Random.Range(0, 100) >= prop)
							return MakeDoubleTakeOut1(gms.currentStone, stone3, stone2);
					}
				}
			}
		}
		else
		{
			int stoneCount = GetStoneCount(gms.currentPlayer);
			int stoneCountEn = GetStoneCount(opponent);
			int prop = 0;

			if (stoneCount > 0)
			{
				switch (Global.difficultyLevel)
				{
					case DifficultyLevel.Easy:
						prop = 20;
						break;

					case DifficultyLevel.Normal:
						prop = 50;
						break;

					case DifficultyLevel.Hard:
						prop = 80;
						break;
				}

				// Hit-and-roll chance is 20%, 50% or 80% by difficulty, off an opponent house
				// stone toward the center.
				if (Random.Range(0, 100) < prop)
				{
					GameObject shootStone = SearchForHitAndRoll(opponent, gms.currentStone, true);
					if (shootStone != null)
						return MakeHitAndRoll(gms.currentStone, shootStone, GetVec2(sms.houseCenter));
				}
			}
			else
			{
				if (stoneCountEn > 2)
				{
					prop = 100;
					if (Global.difficultyLevel == DifficultyLevel.Hard)
						prop = 60;

					if (Random.Range(0, 100) < prop)
					{
						GameObject stone4 = SearchForRaise(gms.currentPlayer, gms.currentStone);
						if (stone4 != null)
						{
							Vector2 v1 = GetVec2(stone4) - GetVec2(gms.currentStone);
							Vector2 v2 = GetVec2(sms.houseCenter) - GetVec2(stone4);
							// The factor is 1 plus GFunc.GetValueF1 applied to the angle between
							// the shooter-to-stone and stone-to-center directions, in units of 90
							// degrees. MakeRaise's SetShootForce consumes it.
							forceFactor = (1 + GFunc.GetValueF1(Vector2.Angle(v1,v2) / 90, 1, 2.5501f));
							return MakeRaise(gms.currentStone, stone4, GetVec2(sms.houseCenter) - GetVec2(stone4));
						}
					}
				}

				if ((stoneCount == 0) && (stoneCountEn == 2))
				{
					if (Global.difficultyLevel == DifficultyLevel.Hard)
					{
						if (Random.Range(0, 100) > 20)
							return MakeCheckForTakeOut(opponent, gms.currentStone);
					}
				}
			}

			// With no own stones and at most one opponent stone in the house, MakeBlankingEnd
			// removes that stone or plays a centered guard.
			if (((stoneCount == 0) && (stoneCountEn == 0)) || ((stoneCount == 0) && (stoneCountEn == 1)))
			{
				return MakeBlankingEnd(opponent, gms.currentStone);
			}
		}

		return Vector3.zero;
	}


	/// <summary>
	/// Returns the launch force vector, not a point. gms.currentStone has to be set so that
	/// csTransform is available for the final subtraction.
	/// </summary>
	public virtual Vector3 DecideAndGetShootPoint(Player opponent)
	{
		ResetVariables();
		OnUpdateCurrentStone();

		Vector3 result = Vector3.zero;

		//endAction
		int endAction = gms.endPlayed;

		//stoneUsed
		int stoneUsed = gms.currentPlayer.stoneUsed;

		int sCount = Global.stoneCount;
		int eCount = Global.endCount;

		// Stage from stones used. With 8 stones: 0→1, 1→2, 2 to 5→3, 6→4, 7→5. The end stage below
		// uses the same scheme with ends played. A value past the last stone leaves 0, which
		// matches no case and ends in the fallback draw.
		int action = 0;
		if (stoneUsed < 2)
			action = stoneUsed + 1;
		if ((stoneUsed > 1) && (stoneUsed < (Global.stoneCount - 2)))
			action = 3;
		if (stoneUsed == (sCount - 2))
			action = 4;
		if (stoneUsed == (sCount - 1))
			action = 5;

		int eAction = 0;
		if (endAction < 2)
			eAction = endAction + 1;
		if ((endAction > 1) && (endAction < (Global.endCount - 2)))
			eAction = 3;
		if (endAction == (eCount - 2))
			eAction = 4;
		if (endAction == (eCount - 1))
			eAction = 5;

		// Equal stones used means the current player throws before the opponent in this exchange.
		bool first = stoneUsed == opponent.stoneUsed;
		int param1 = 0;


		switch (action)
		{
			case 1:
				if (first)
				{
					switch(eAction)
					{
						case 1:
							param1 = 50;
							break;
						case 2:
							param1 = 20;
							break;
						case 3:
							param1 = 0;
							break;
						case 4:
							param1 = 40;
							break;
						case 5:
							param1 = 20;
							break;
					}
				}
				else
				{
					switch(eAction)
					{
						case 1:
							param1 = 20;
							break;
						case 2:
							param1 = 20;
							break;
						case 3:
							param1 = 50;
							break;
						case 4:
							param1 = 0;
							break;
						case 5:
							param1 = 80;
							break;
					}
				}

				result = Action11(first, opponent, eAction, param1);
				break;


			case 2:
				switch(eAction)
				{
					case 1:
						param1 = 20;
						break;
					case 2:
						param1 = 20;
						break;
					case 3:
						param1 = 50;
						break;
					case 4:
						param1 = 0;
						break;
					case 5:
						param1 = 80;
						break;
				}
				result = Action21(first, opponent, eAction, param1);
				break;


			case 3:
				if (first)
					param1 = 30;
				else
					param1 = 20;

				result = Action31(opponent, 40, 40, param1);
				break;

			case 4:
				result = Action41(first, opponent);
				break;


			// A later thrower on Normal or Hard, outside the final end, with no own stone in the
			// house and the opponent holding fewer than two, plays a centered guard instead of
			// going through Action51.
			case 5:
				if ((!first) && (Global.difficultyLevel != DifficultyLevel.Easy) &&
					(eAction != 5) && (GetStoneCount(gms.currentPlayer) == 0) &&
					(GetStoneCount(opponent) < 2))
				{
					result = MakeGuard(gms.currentStone, DrawShootType.Direct, false);
				}
				else
					result = Action51(first, opponent);
				break;
		}

		// Zero from the chosen path means no shot was found, so a draw toward the freer side is
		// used.
		if (result == Vector3.zero)
			result = MakeDraw(gms.currentStone, GetFreeSide(gms.currentStone, true));

		// Direction from the stone's current position to the target, normalized and scaled by
		// shootForce.
		return (result - csTransform.position).normalized * shootForce;
	}

}
