/*
 * Resolves a round after the player links pieces: decideFlyObject tallies the chosen pieces and
 * moves them into choseFlyObject, then the flyObject coroutine sends each one flying to its pet or
 * to the hero and clears what lies under, over and around it. Bomb chains held in expFlyObject are
 * then played batch by batch through expObjectInorder, which can start further chains when a blast
 * reaches another skill piece. expObjectCompletMove runs once, waiting until every flight tween
 * counted in expFlyObjectCount has ended. It then picks the most eliminated kind, triggers pet
 * animations from the accumulated skill counts and advances the step. All of this shares the
 * middleObjects, topObjects and buttomObjects grids, indexed [x, y], and the per-round count table
 * currentRoundXiaochuCount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Xiaochu;
using DG.Tweening;
using System;
using PathologicalGames;


public partial class XiaochuControler : MonoBehaviour
{
	/**
	 * 将小触转变为普通小触
	 * @param kuosanObject
	 * @param type
	 */
	public void changeKuosanObjectToNomal(Assets.Scripts.Xiaochu.XiaochuObject kuosanObject, Assets.Scripts.Xiaochu.XiaochuType type)
	{
		// The old piece is despawned first, then a pooled piece of the given type with skill
		// normal takes the same cell and local position.
		int x = kuosanObject.getX();
		int y = kuosanObject.getY();
		DeswapanXiaochuObject(middleObjects[x,y]);
		middleObjects[x,y] = creatXiaochuObjectFromPool(type.ToString(), x, y, type, Assets.Scripts.Xiaochu.SkillType.normal, indexToLocalPositionXiaochu(x,y));
	}
	//记录消除小触后技能的计数总和
	private void  recordTriggerSkillNum()
	{
		// Adds this round's eliminations of each of the five pet kinds to the running total that
		// decideAtackMethod compares with DataManager.PetSkillMaxNum. Both tables are keyed by the
		// enum name and must hold an entry for every one of the five kinds, or the int casts fail.
		trigerSkillNum[""+DataManager.TiledType.Flower.ToString()] = (int)trigerSkillNum[""+DataManager.TiledType.Flower.ToString()] + (int)currentRoundXiaochuCount[""+DataManager.TiledType.Flower.ToString()];
		trigerSkillNum[""+DataManager.TiledType.Leave.ToString()] = (int)trigerSkillNum[""+DataManager.TiledType.Leave.ToString()] + (int)currentRoundXiaochuCount[""+DataManager.TiledType.Leave.ToString()];
		trigerSkillNum[""+DataManager.TiledType.Mush.ToString()] = (int)trigerSkillNum[""+DataManager.TiledType.Mush.ToString()] + (int)currentRoundXiaochuCount[""+DataManager.TiledType.Mush.ToString()];
		trigerSkillNum[""+DataManager.TiledType.Strawberry.ToString()] = (int)trigerSkillNum[""+DataManager.TiledType.Strawberry.ToString()] + (int)currentRoundXiaochuCount[""+DataManager.TiledType.Strawberry.ToString()];
		trigerSkillNum[""+DataManager.TiledType.Water.ToString()] = (int)trigerSkillNum[""+DataManager.TiledType.Water.ToString()] + (int)currentRoundXiaochuCount[""+DataManager.TiledType.Water.ToString()];
	}
	/*
	 *  播放消除小触加分动画飘字 小触消除类型
	 */
	public void playPiaozi(Assets.Scripts.Xiaochu.XiaochuObject flyObject, bool belongXiaochu)
	{
		// Line and cross skill pieces (hengxiao, zhongxiao, shizi) use score style 2 when removed
		// by the link itself and 3 when reached by a later blast; every other piece uses style 1.
		if (flyObject.getSkillType() == Assets.Scripts.Xiaochu.SkillType.hengxiao || flyObject.getSkillType() == Assets.Scripts.Xiaochu.SkillType.zhongxiao || flyObject.getSkillType() == Assets.Scripts.Xiaochu.SkillType.shizi)
		{
			if (belongXiaochu)
			{
				scoleManger.playPiaozi(indexToLocalPositionXiaochu(flyObject.getX(), flyObject.getY()), 2);//消除爆炸
			}
			else
			{
				scoleManger.playPiaozi(indexToLocalPositionXiaochu(flyObject.getX(), flyObject.getY()), 3);//后续爆炸
			}
		}
		else
		{
			scoleManger.playPiaozi(indexToLocalPositionXiaochu(flyObject.getX(), flyObject.getY()), 1);
		}
	}
	/**
	 * 消除小触 朝宠物飞出元素飞向 宠物位置
	 * @return
	 */
	private IEnumerator flyObject()
	{
		// Lets the launch sound play once per round, from the first piece that really flies away,
		// rather than once per piece.
		bool ifhavaPlaySound = false;
		// Pieces leave one at a time with a 0.05 s gap. For example, six linked pieces take about
		// 0.3 s to launch.
		for (int i = 0; i < choseFlyObject.Count; i++)
		{
			Assets.Scripts.Xiaochu.XiaochuObject flyObject = (choseFlyObject[i] as Assets.Scripts.Xiaochu.XiaochuObject);
			int x = flyObject.getX();
			int y = flyObject.getY();
			// A piece outside a fruit basket or spider web is removed outright. A piece in a
			// basket is removed only when this round's link count uses up the basket's remaining
			// count. A piece in a web is never removed here.
			if (topObjects[x,y].getTopObjectType() != Assets.Scripts.Xiaochu.TopObjectType.fruitBsket && topObjects[x,y].getTopObjectType() != Assets.Scripts.Xiaochu.TopObjectType.zhizhuwang)
			{
				playEffect("xiaochubaozha",indexToLocalPositionXiaochu(x,y));//播放小触破碎特效
				destoryZaoze(x, y);
				int kind = getPetState(flyObject.getTileType());
				//-------------------小触飞出--------------------------
				UnityEngine.Vector3 targePos;
				// getPetState gives -1 when no pet is mapped to the piece's kind, so the piece
				// flies to the hero instead.
				if (kind == -1)
				{
					targePos = gameCtr.heroCtr.transform.position;
				}
				else
				{
					targePos = getPetPos(flyObject.getTileType());
				}
				playPiaozi(flyObject, true);
				if (!ifhavaPlaySound)
				{
					ifhavaPlaySound = true;
					playSoundWithVolumn("Sound_fireobject", flyObject.item, 0.5f);
				}
				flyUp(flyObject, targePos, 0.4f, true, true);
				// When the tap animation is showing and this piece sits in the cell that was
				// tapped last, that cell becomes where the new skill piece is put together.
				if (pointAni != null && pointAni.activeSelf == true && lastPointIndex.x == x && lastPointIndex.y == y)
				{//点击触发动画飘出小触合成时，第一触消除飞出时的位置一样执行
					composeSkillObjcect(flyObject, new UnityEngine.Vector2(x, y));
				}
			}
			else if (topObjects[x,y].getTopObjectType() == Assets.Scripts.Xiaochu.TopObjectType.fruitBsket && (topObjects[x,y].getDestoryCount() - choseFlyObject.Count) <= 0)
			{
				playEffect("xiaochubaozha", indexToLocalPositionXiaochu(x, y));//播放小触破碎特效
				destoryZaoze(x, y);
				int kind = getPetState(flyObject.getTileType());
				//-------------------小触飞出--------------------------
				Vector3 targePos;
				if (kind == -1)
				{
					targePos = gameCtr.heroCtr.transform.position;
				}
				else
				{
					targePos = getPetPos(flyObject.getTileType());
				}
				playPiaozi(flyObject, true);
				flyUp(flyObject, targePos, 0.4f, true, true);
			}
			else
			{
				// A piece that stays, in a web or in a basket that is not used up, gets a flight
				// to its own position with no scaling and no despawn. The tween still counts in
				// expFlyObjectCount, so the round-end wait includes it.
				flyUp(flyObject, flyObject.item.transform.position, 0.4f, false, false);
			}
			// Nearby obstacles, link obstacles and the cell's basket or web are handled for every
			// linked cell, whether or not the piece flew away.
			destoryRoundZhangai(x, y);
			destoryRoundLianxianZhangai(x, y);
			destoryBasketAndZhizhuwang(x, y, 0, true);
			yield return new UnityEngine.WaitForSeconds(0.05f);
		}
		// Every chosen cell has now had its chance to damage nearby obstacles, so the list of
		// obstacles already hit this round is cleared.
		beAffectXiaochuZhangai.Clear();
		// The number of chains is saved so expObjectInorder can tell when the chain at the last
		// index has finished.
		skillCount = expFlyObject.Count;
		if (expFlyObject.Count > 0)
		{
			System.Collections.ArrayList firestSkillArray = (expFlyObject[0] as System.Collections.ArrayList);
			// Element 0 of each chain is a Vector3 header: x and y give the triggering cell, z
			// holds the skill type as an int. Later elements are batches of Vector2 cells.
			Assets.Scripts.Xiaochu.SkillType firstBombType = (Assets.Scripts.Xiaochu.SkillType)(int)((UnityEngine.Vector3)firestSkillArray[0]).z;//取得第一触爆炸技能的类型
			UnityEngine.GameObject playObject = (choseFlyObject[choseFlyObject.Count - 1] as Assets.Scripts.Xiaochu.XiaochuObject).item;
			if (firstBombType == Assets.Scripts.Xiaochu.SkillType.shizi)
			{
				playSoundWithVolumn("Sound_bombshizi", playObject, 1);
			}
			else if (firstBombType == Assets.Scripts.Xiaochu.SkillType.hengxiao || firstBombType == Assets.Scripts.Xiaochu.SkillType.zhongxiao)
			{
				playSoundWithVolumn("Sound_bombhs", playObject, 1);
			}
			// Only the first chain is started here; the rest are started from inside
			// expObjectInorder when a blast reaches their header cell.
			StartCoroutine(expObjectInorder(firestSkillArray, 0));
		}
		else
		{
			// With no bombs, the round goes straight to the wait for flights to land.
			StartCoroutine(expObjectCompletMove());
		}
	}
	/**
	 * 爆炸时小触全部到位后检查技能计数
	 * @return
	 */
	private IEnumerator expObjectCompletMove()
	{
		int count = 0;
		while (true)
		{
			// Polls once per frame. Each flyUp adds 1 to the counter and its tween completion
			// takes 1 away, so this waits for every flight, including ones started by blasts.
			if (expFlyObjectCount <= 0)
			{
				break;
			}
			yield return null;
			count++;
		}
		choseFlyObject.Clear();
		expFlyObject.Clear();
		string attackPet = string.Empty;
		int max = 0;
		// Only a strictly larger count replaces the leader, so on a tie the kind met first keeps
		// it. If every count is 0, attackPet stays empty and no kind counts as the target.
		foreach (var item in currentRoundXiaochuCount.Keys)
		{
			if ((int)currentRoundXiaochuCount[item] > max)
			{
				attackPet = item.ToString();//记录本次消除最多的种类
				max = (int)currentRoundXiaochuCount[item];
			}
		}
		// Each of the five pet kinds is checked in turn, so several pets can animate in one round.
		decideAtackMethod(DataManager.TiledType.Flower, attackPet);
		decideAtackMethod(DataManager.TiledType.Water, attackPet);
		decideAtackMethod(DataManager.TiledType.Mush, attackPet);
		decideAtackMethod(DataManager.TiledType.Strawberry, attackPet);
		decideAtackMethod(DataManager.TiledType.Leave, attackPet);
		// The table is emptied and then handed to resetRoundXiaochuCount before the next step,
		// since recordTriggerSkillNum and recordXiaochuCount depend on its entries.
		currentRoundXiaochuCount.Clear();
		resetRoundXiaochuCount();
		gameCtr.stepManager.UpdateStep();
	}

	private IEnumerator expObjectInorder(System.Collections.ArrayList eachSkillArray, int count)
	{
		// count arrives as the chain's index in expFlyObject and becomes index + 1. Only the chain
		// at the last index reaches skillCount and starts the round end; for example, with 3
		// chains, chain 2 gives count 3.
		count++;
		// Index 0 is the header, so batches start at 1, each preceded by a 0.2 s delay; a chain of
		// 4 batches lasts at least 0.8 s.
		for (int i = 1; i < eachSkillArray.Count; i++)
		{
			yield return new UnityEngine.WaitForSeconds(0.2f);
			System.Collections.ArrayList batch = eachSkillArray[i] as System.Collections.ArrayList;
			bool havaPlaySound = false;
			for (int j = 0; j < batch.Count; j++)
			{
				UnityEngine.Vector2 vect = (UnityEngine.Vector2)batch[j];
				int x = (int)vect.x;
				int y = (int)vect.y;
				UnityEngine.GameObject bombEffect = playEffect("zhadanbaozha", indexToLocalPositionXiaochu(x, y));
				// The follow-up blast sound plays once per batch, from the first cell's middle
				// object.
				if (!havaPlaySound)
				{
					havaPlaySound = true;
					playSoundWithVolumn("Sound_bombfollow", middleObjects[x,y].item, 1);
				}
				// A cell covered by a top object only damages that cover (fur ball or ice, then
				// basket or web); the piece underneath is left in place.
				if (topObjects[x,y].getTopObjectType() != Assets.Scripts.Xiaochu.TopObjectType.none)
				{
					destoryMaoqiuAndBingzhao (x, y);
					destoryBasketAndZhizhuwang (x, y, 0,true);
				}
				else
				{
					if (middleObjects [x, y].getMiddleType () == Assets.Scripts.Xiaochu.MiddleType.zhangai)
					{
						destoryXiaochuZhangai (x, y);
						destoryZaoze (x, y);
					}
					else if (middleObjects [x, y].getMiddleType () == Assets.Scripts.Xiaochu.MiddleType.xiaochuObject)
					{
						// XiaochuType value 0 and leaf, strawberry, waterDrop and mush are the
						// ordinary collectible pieces; bombs are handled in the branch below.
						if ((int)middleObjects[x, y].getXiaochuType() == 0 || middleObjects[x, y].getXiaochuType() == Assets.Scripts.Xiaochu.XiaochuType.leaf || middleObjects[x, y].getXiaochuType() == Assets.Scripts.Xiaochu.XiaochuType.stawberry || middleObjects[x, y].getXiaochuType() == Assets.Scripts.Xiaochu.XiaochuType.waterDrop || middleObjects[x, y].getXiaochuType() == Assets.Scripts.Xiaochu.XiaochuType.mush)
						{//类型为小触
							// A skill piece other than kuoshan that is caught in a blast sets off
							// every chain whose header cell matches this cell, passing that
							// chain's index k.
							if ((int)middleObjects[x, y].getSkillType() != 0 && middleObjects[x, y].getSkillType() != Assets.Scripts.Xiaochu.SkillType.kuoshan)
							{
								for (int k = 0; k < expFlyObject.Count; k++)
								{
									System.Collections.ArrayList eachSkillArray2 = expFlyObject[k] as System.Collections.ArrayList;
									if (eachSkillArray2.Count > 0)
									{
										if (((UnityEngine.Vector3)eachSkillArray2[0]).x == x)
										{
											if (((UnityEngine.Vector3)eachSkillArray2[0]).y == y)
											{
												if (middleObjects[ x, y].getSkillType() == Assets.Scripts.Xiaochu.SkillType.shizi)
												{
													playSoundWithVolumn("Sound_bombshizi", middleObjects[x, y].item, 1);
												}
												else
												{
													playSoundWithVolumn("Sound_bombhs", middleObjects[x, y].item, 1);
												}
												StartCoroutine(expObjectInorder(eachSkillArray2, k));
											}
										}
									}
								}
							}
							//--------------飞出------------
							int kind = getPetState(middleObjects[x, y].getTileType());
							UnityEngine.Vector3 targePos;
							if (kind == -1)
							{
								targePos = gameCtr.heroCtr.transform.position;
							}
							else
							{
								targePos = getPetPos(middleObjects[x, y].getTileType());
							}
							playPiaozi((middleObjects[x, y] as Assets.Scripts.Xiaochu.XiaochuObject), false);
							flyUp((middleObjects[x, y] as Assets.Scripts.Xiaochu.XiaochuObject), targePos, 0.4f, true, true);
							// The cell is emptied right away, while the piece's GameObject is
							// despawned only when its flight ends.
							middleObjects[x, y] = creatEmptyMiddleObject(x, y);
						}
						else if (middleObjects[x, y].getXiaochuType() == Assets.Scripts.Xiaochu.XiaochuType.bomb)
						{
							// A bomb is counted, despawned without a flight, and then its own
							// chains are started, using the blast effect just spawned as the sound
							// source.
							recordXiaochuCount(middleObjects[x, y].getTileType(), 1);
							DeswapanXiaochuObject(middleObjects[x, y]);
							middleObjects[x, y] = creatEmptyMiddleObject(x, y);
							for (int k = 0; k < expFlyObject.Count; k++)
							{
								System.Collections.ArrayList eachSkillArray2 = expFlyObject[k] as System.Collections.ArrayList;
								if (eachSkillArray2.Count > 0)
								{
									if (((UnityEngine.Vector3)eachSkillArray2[0]).x == x)
									{
										if (((UnityEngine.Vector3)eachSkillArray2[0]).y == y)
										{
											StartCoroutine(expObjectInorder(eachSkillArray2, k));
											playSoundWithVolumn("Sound_bombshizi", bombEffect, 1);
										}
									}
								}
							}
						}
						destoryPresent(x, y);
						destoryZaoze(x, y);
					}
					else
						destoryZaoze(x, y);
				}
				destoryRoundLianxianZhangai(x, y);
			}
		}
		// Chains started from inside this loop run as separate coroutines, so this check runs when
		// this chain's batches are done, not when the ones it started are.
		if (count == skillCount)
		{ //爆炸如果播放完正常走爆炸完成逻辑
			StartCoroutine(expObjectCompletMove());
		}
	}

	void decideAtackMethod(DataManager.TiledType tiledType, string attackPet)
	{
		// Once a kind's running total reaches the threshold, it is reset to 0 rather than reduced,
		// so any excess is lost. For example, with a threshold of 10 and a total of 12, the total
		// goes back to 0.
		if ((int)trigerSkillNum[ tiledType.ToString()] >= DataManager.PetSkillMaxNum)
		{
			trigerSkillNum[ tiledType.ToString()] = 0;
			// Animation 2 plays for the full gauge; its flag marks whether this kind was the
			// round's most eliminated one.
			if (attackPet == tiledType.ToString())
			{//是需要消除的目标
				gameCtr.PlayPetAnim(tiledType, 2, true);
			}
			else
			{
				gameCtr.PlayPetAnim(tiledType, 2, false);
			}
		}
		else if (attackPet == tiledType.ToString())
		{
			// Below the threshold, only the round's leading kind plays animation 1; other kinds do
			// nothing.
			gameCtr.PlayPetAnim(tiledType, 1, true);
		}
	}


	public void pauseQipan()
	{
		// Turns off the board's ability to play, and resumeQipan turns it back on.
		setCanplay(false);
	}

	public void resumeQipan()
	{
		setCanplay(true);
	}
	/**
	 * 选择台消小触的feixiaochu对象
	 */
	private void decideFlyObject()
	{
		int eliminateCount = 0;
		int myCount = 0;

		// The first chosen piece sets the round's kind, and all linked pieces are counted under
		// that kind below.
		currentRoundXiaochuKind = (choseIndex[0] as Assets.Scripts.Xiaochu.XiaochuObject).getTileType();
		for (int i = 0; i < choseIndex.Count; i++)
		{
			Assets.Scripts.Xiaochu.XiaochuObject each = (choseIndex[i] as Assets.Scripts.Xiaochu.XiaochuObject);
			int x = each.getX();
			int y = each.getY();
			// Ordinary cells are emptied in the grid at once, while the piece object goes on to
			// choseFlyObject for its flight. Basket cells keep their middle piece, which
			// destoryBasketAndZhizhuwang later flies away or despawns.
			if (topObjects[x, y].getTopObjectType() != Assets.Scripts.Xiaochu.TopObjectType.fruitBsket && topObjects[x, y].getTopObjectType() != Assets.Scripts.Xiaochu.TopObjectType.zhizhuwang)
			{//只有非果筐才设置死钢空
				myCount++;

				middleObjects[x,y] = creatEmptyMiddleObject(x, y);

			}
			else if (topObjects[x,y].getTopObjectType() == Assets.Scripts.Xiaochu.TopObjectType.fruitBsket && topObjects[x,y].getDestoryCount() <= choseIndex.Count)
			{
				myCount++;
			}
			recordZhangaiXiaochu(x, y);//记录被消除的小触所在的行列 的障碍小触每次只影响一次
		}
		recordXiaochuCount((choseIndex[0]as Assets.Scripts.Xiaochu.XiaochuObject).getTileType(), myCount);
		eliminateCount += myCount;
		// choseFlyObject is the list that flyObject walks next; choseIndex is cleared so the next
		// link starts empty.
		for (int i = 0; i < choseIndex.Count; i++)
		{
			choseFlyObject.Add(choseIndex[i]);
		}
		choseIndex.Clear();
		//-----------------------飞出对象--------------------
		for (int i = 0; i < expCircle.GetLength(0); i++)
		{
			for (int j = 0; j < expCircle.GetLength(1); j++)
			{
				// Each non-null expCircle cell that holds an ordinary piece adds one elimination
				// of that piece's own kind.
				if (expCircle[ i, j] != null)
				{
					if (middleObjects[i, j].getMiddleType() == Assets.Scripts.Xiaochu.MiddleType.xiaochuObject)
					{//类型为小触
						if ((int)middleObjects[i, j].getXiaochuType() == 0 || middleObjects[i, j].getXiaochuType() == Assets.Scripts.Xiaochu.XiaochuType.leaf || middleObjects[i, j].getXiaochuType() == Assets.Scripts.Xiaochu.XiaochuType.stawberry || middleObjects[i, j].getXiaochuType() == Assets.Scripts.Xiaochu.XiaochuType.waterDrop || middleObjects[i, j].getXiaochuType() == Assets.Scripts.Xiaochu.XiaochuType.mush)
						{//类型为小触

							recordXiaochuCount(middleObjects[i, j].getTileType(), 1);
							eliminateCount++;
						}
					}
				}
			}
		}
		// Must run after all recordXiaochuCount calls above so the running totals include this
		// whole round.
		recordTriggerSkillNum();
		//x分f个 y技能分 z额外加分
		scoleManger.XiaochuAddScole(eliminateCount, tiggerSkillObject.Count, expTriggerExpSkillObject.Count);
	}
	/**
	 * 根据小触种类 小触个数改变对应小触的任务完成度
	 * @param tiledType
	 * @param count
	 */
	public void recordXiaochuCount(DataManager.TiledType tiledType, int count)
	{
		// Kinds missing from the round table (for example Swamp) are not added to the round tally,
		// but are still passed on to gameCtr.GetEliminate and the demo effect.
		if (currentRoundXiaochuCount.ContainsKey(tiledType.ToString()))
			currentRoundXiaochuCount[tiledType.ToString()] = (int)currentRoundXiaochuCount[tiledType.ToString()] + count;
		gameCtr.GetEliminate(tiledType, count);
		demoTargetCompleteEffect(tiledType);//小萌人完成目标动画
	}

	void demoTargetCompleteEffect(DataManager.TiledType tiledType)
	{//小萌人目标完成 完成目标特效
		// Range(0, 5) on ints returns 0 to 4, so each of the five hero animations has a
		// one-in-five chance.
		if (tiledType == DataManager.TiledType.Diamond && accountManager.CanAccount)
		{
			DataManager.TiledType blashType;
			int random = UnityEngine.Random.Range(0, 5);
			if (random == 0)
			{
				blashType = DataManager.TiledType.Flower;
			}
			else if (random == 1)
			{
				blashType = DataManager.TiledType.Leave;
			}
			else if (random == 2)
			{
				blashType = DataManager.TiledType.Water;
			}
			else if (random == 3)
			{
				blashType = DataManager.TiledType.Strawberry;
			}
			else
			{
				blashType = DataManager.TiledType.Mush;
			}
			gameCtr.heroCtr.PlayAnim(blashType);
		}
	}
	/*
	 * 获取种类对应宠物
	 * * 判断该种类宠物是否产生
	 */
	int getPetState(DataManager.TiledType tiledType)
	{
		// Maps Mush, Strawberry, Leave, Water and Flower to DataManager.pet entries 0 to 4; any
		// other kind returns -1. Callers treat -1, from either source, as "fly to the hero".
		if (tiledType ==  DataManager.TiledType.Mush)
		{
			return DataManager.pet[0];
		}
		else if (tiledType ==  DataManager.TiledType.Strawberry)
		{
			return DataManager.pet[1];
		}
		else if (tiledType ==  DataManager.TiledType.Leave)
		{
			return DataManager.pet[2];
		}
		else if (tiledType ==  DataManager.TiledType.Water)
		{
			return DataManager.pet[3];
		}
		else if (tiledType ==  DataManager.TiledType.Flower)
		{
			return DataManager.pet[4];
		}
		return -1;
	}

	//flyObject 当前飞行的所要飞行的物体targetsPos 目标位置  time飞行时间   scaleChange是否更改大小
	DG.Tweening.Tweener flyUp(Assets.Scripts.Xiaochu.XiaochuObject flyObject, UnityEngine.Vector3 targetPos, float time, bool scaleChange, bool endDestory)
	{
		// The time argument is overwritten, so every flight takes 0.4 s whatever the caller
		// passes.
		time = 0.4f;
		Vector3 currentPos = flyObject.item.transform.position;
		float xDistance = targetPos.x - currentPos.x, yDistance = targetPos.y - currentPos.y;
		Vector3[] xpath = new Vector3[3];//记录飞出的路径
		xpath[0] = currentPos;
		xpath[1] = new Vector3(currentPos.x + xDistance / 16, currentPos.y + yDistance / 5);
		xpath[2] = targetPos;
		// Paired with the decrement in OnComplete; expObjectCompletMove waits for this counter to
		// return to 0.
		expFlyObjectCount++;
		// Pieces that leave the board move to the UI layer so they draw above the board; pieces
		// held by a basket or web keep their layer.
		if (topObjects[flyObject.getX(), flyObject.getY()].getTopObjectType() != Assets.Scripts.Xiaochu.TopObjectType.fruitBsket && topObjects[flyObject.getX(), flyObject.getY()].getTopObjectType() != Assets.Scripts.Xiaochu.TopObjectType.zhizhuwang)
		{
			flyObject.item.GetComponent<SpriteRenderer>().sortingLayerName = "UIPlayer";
			flyObject.item.GetComponent<SpriteRenderer>().sortingOrder = 50;
		}
		Tweener twz = flyObject.item.transform.DOMove(targetPos, time);
		twz.SetEase(Ease.Linear);
		if (scaleChange)
		{
			// The scale pulse runs beside the move: up to 1.5 over 0.32 s, then down to 0.9 over
			// 0.06 s, ending just before the 0.4 s move does.
			Sequence qsequence = DG.Tweening.DOTween.Sequence();
			qsequence.Append(flyObject.item.transform.DOScale(new Vector3(1.5f, 1.5f, 0), 0.8f * time));
			qsequence.Append(flyObject.item.transform.DOScale(new Vector3(0.9f, 0.9f, 0), 0.15f * time));
		}
		twz.OnComplete(() =>
		{
			expFlyObjectCount--;
			flyObject.item.gameObject.GetComponent<SpriteRenderer>().sprite = flyObject.unchosed;
			flyObject.item.transform.localScale = new Vector3(1, 1, 1);
			flyObject.item.GetComponent<SpriteRenderer>().sortingLayerName = "MiddleObject";
			// The cover is checked again when the tween ends, so despawning depends on the board
			// at that moment and on endDestory.
			if (topObjects[flyObject.getX(), flyObject.getY()].getTopObjectType() != Assets.Scripts.Xiaochu.TopObjectType.fruitBsket && topObjects[flyObject.getX(), flyObject.getY()].getTopObjectType() != Assets.Scripts.Xiaochu.TopObjectType.zhizhuwang && endDestory)
			{
				DeswapanXiaochuObject(flyObject);
			}
		});
		return twz;
	}
	/**
	 * 播放 东西从小萌人身上被带走时的动画
	 * @param flyObject
	 * @param time
	 * @param getFallingLoad
	 * @param path
	 * @param scaleChange
	 */
	public void demoFlyUp(Assets.Scripts.Xiaochu.XiaochuObject flyObject, float time, System.Collections.ArrayList getFallingLoad, UnityEngine.Vector3[] path, bool scaleChange)
	{
		// The drop sound is delayed by the same time value given to fallingAction.
		StartCoroutine(playDemoDropSound(flyObject.item, time));
		// checkHavaDemo returns true when no falling-capable demo is left on the board, so
		// demoEmpty is true in that case.
		demoEmpty = checkHavaDemo();
		Sequence qsequence = DOTween.Sequence();
		Tweener failTween = flyObject.fallingAction(time, getFallingLoad, path);
		Sequence seq2 = DOTween.Sequence();
		flyObject.item.GetComponent<SpriteRenderer>().sortingLayerName = "UIPlayer";
		// After the fall, the piece moves for 1 s to a fixed world point while it grows to 1.3 in
		// 0.6 s and shrinks to 0.4 in 0.37 s, both starting at the same moment.
		Tweener mover = flyObject.item.transform.DOMove(new Vector3(-3, 5.5f, 0f), 1f);//demo隐没坐标
		mover.SetEase(Ease.Linear);
		seq2.Append(mover);
		if (scaleChange)
		{
			Sequence qseque = DOTween.Sequence();
			qseque.Append(flyObject.item.transform.DOScale(new Vector3(1.3f, 1.3f, 0f), 0.6f));
			qseque.Append(flyObject.item.transform.DOScale(new Vector3(0.4f, 0.4f, 0f), 0.37f));
			seq2.Insert(0, qseque);
		}
		qsequence.Append(failTween);
		qsequence.Append(seq2);
		// Scale and layer are restored before the piece goes back to the pool, so a reused piece
		// starts normal.
		qsequence.OnComplete(() =>
		{
			flyObject.item.transform.localScale = new Vector3(1, 1, 1);
			flyObject.item.GetComponent<SpriteRenderer>().sortingLayerName = "MiddleObject";
			DeswapanXiaochuObject(flyObject);
		});
	}
	//demo将小触掉落下来时的声音
	IEnumerator playDemoDropSound(GameObject player, float time)
	{
		yield return new WaitForSeconds(time);
		playSound("Sound_demoDrop", player);
	}
	//判断棋盘上是否还存在活着的小萌人
	public bool checkHavaDemo()
	{
		// Scans column by column and stops at the first demo that ifCanFall accepts.
		for (int j = 0; j < getMaxColumn(); j++)
		{
			for (int k = 0; k < getMaxRow(); k++)
			{
				if (middleObjects[j,k].getMiddleType() == Assets.Scripts.Xiaochu.MiddleType.xiaochuObject && middleObjects[j,k].getXiaochuType() == Assets.Scripts.Xiaochu.XiaochuType.demo && ifCanFall(middleObjects[j, k]))
				{
					return false;
				}
			}
		}
		return true;
	}
	/**
	 *  果框消除改变状态 如果最后达到0变成none
	 *  changeCount  要改变数量  fruitFlyUp  果筐消除是否飞出其中内容
	 */
	public void destoryBasketAndZhizhuwang(int x, int y, int changeCount, bool fruitFlyUp)
	{
		if (topObjects[x,y].getTopObjectType() == Assets.Scripts.Xiaochu.TopObjectType.fruitBsket || topObjects[x,y].getTopObjectType() == Assets.Scripts.Xiaochu.TopObjectType.zhizhuwang)
		{
			if (topObjects[x,y].getTopObjectType() == Assets.Scripts.Xiaochu.TopObjectType.fruitBsket)
			{
				// A changeCount of 0 does not lower the count; it reloads it from TextNum and
				// redraws the number.
				if (changeCount == 0)
				{//初始化
					(topObjects[x, y] as Assets.Scripts.Xiaochu.FruitBasket).setDestoryCount((topObjects[x,y]as Assets.Scripts.Xiaochu.FruitBasket).TextNum);
					(topObjects[x, y] as Assets.Scripts.Xiaochu.FruitBasket).setPreDestoryCount(topObjects[x, y].getDestoryCount());
					addNumToObject.setNum(topObjects[x,y].item.transform, topObjects[x, y].getDestoryCount(), 0);
				}
				else
				{
					(topObjects[x,y]as Assets.Scripts.Xiaochu.FruitBasket).setDestoryCount((topObjects[x, y] as Assets.Scripts.Xiaochu.FruitBasket).getDestoryCount() - changeCount);
					(topObjects[x, y] as Assets.Scripts.Xiaochu.FruitBasket).setPreDestoryCount(topObjects[x, y].getDestoryCount());
					addNumToObject.setNum(topObjects[x, y].item.transform, topObjects[x, y].getDestoryCount(), 0);
					(topObjects[x, y] as Assets.Scripts.Xiaochu.FruitBasket).TextNum = (topObjects[x, y] as Assets.Scripts.Xiaochu.FruitBasket).getDestoryCount();
				}
			}
			else if (topObjects[x, y].getTopObjectType() == Assets.Scripts.Xiaochu.TopObjectType.zhizhuwang)
			{
				// Any hit on a web removes exactly one layer and ignores changeCount.
				UnityEngine.GameObject eff = playEffect("zhadanbaozha", indexToLocalPositionXiaochu(x, y));//播放小触破碎特效
				playSound("Sound_zhizhuwangexp", eff);
				topObjects[x, y].setDestoryCount(topObjects[x, y].getDestoryCount() - 1);
				topObjects[x, y].changeImage(topObjects[x, y].getDestoryCount(), topObjects[x, y].getTopObjectType());
			}
			if (topObjects[x, y].getDestoryCount() <= 0)
			{
				if (topObjects[x, y].getTopObjectType() == Assets.Scripts.Xiaochu.TopObjectType.fruitBsket)
				{
					// When a basket is cleared, its fruit flies to its pet or hero, or is just
					// despawned if fruitFlyUp is false, and the cell is emptied.
					Assets.Scripts.Xiaochu.XiaochuObject flyObject = (middleObjects[x, y] as Assets.Scripts.Xiaochu.XiaochuObject);
					int kind = getPetState(flyObject.getTileType());
					Vector3 targePos;
					if (kind == -1)
					{
						targePos = gameCtr.heroCtr.transform.position;
					}
					else
					{
						targePos = getPetPos(flyObject.getTileType());
					}
					if (fruitFlyUp)
						flyUp((middleObjects[x, y] as Assets.Scripts.Xiaochu.XiaochuObject), targePos, 0.4f, true, true);//飞出果实特效
					else
						DeswapanXiaochuObject(middleObjects[x, y]);
					middleObjects[x, y] = creatEmptyMiddleObject(x, y);
				}
				// Both covers count once toward the task under the cover's own tile type, and are
				// replaced by an empty TopObject so later type checks see none.
				recordXiaochuCount(topObjects[x, y].getTileType(), 1);
				DeswapanTopObject(topObjects[x, y]);
				topObjects[x, y] = new Assets.Scripts.Xiaochu.TopObject(Assets.Scripts.Xiaochu.TopObjectType.none,null, 0, this);
			}
			else
			{
				// When the cover survives, the piece under it goes back to its unselected sprite.
				middleObjects[x, y].item.GetComponent<SpriteRenderer>().sprite = (middleObjects[x, y] as Assets.Scripts.Xiaochu.XiaochuObject).unchosed;
			}
		}
	}
	/**
	 * 消除旁边造泽
	 * @param x
	 * @param y
	 */
	public void destoryZaoze(int x, int y)
	{
		// Only a swamp tile reacts; destorByXiaochu is called on it, then an effect is spawned
		// from the objectPool pool.
		if (buttomObjects[x, y].getButtomType() == Assets.Scripts.Xiaochu.ButtomObjectType.zaoze)
		{
			(buttomObjects[x, y] as Assets.Scripts.Xiaochu.Zaoze).destorByXiaochu();
			Transform zdoctor = PathologicalGames.PoolManager.Pools["objectPool"].Spawn("dizhuanExp");
			playSound("Sound_zaozeexp", zdoctor.gameObject);
			zdoctor.transform.position = indexToLocalPositionXiaochu(x, y);
			// When its count reaches 0, the tile counts as one Swamp elimination and is replaced
			// with an empty bottom object.
			if (buttomObjects[x, y].getDestoryCount() <= 0)
			{
				recordXiaochuCount(DataManager.TiledType.Swamp, 1);
				DeswapanButtomObject(buttomObjects[x, y]);
				buttomObjects[x, y] = new Assets.Scripts.Xiaochu.ButtomObject(null, Assets.Scripts.Xiaochu.ButtomObjectType.none, this);
			}
		}
	}
	/**
	 * 清理周围障碍小触
	 * @param x
	 * @param y
	 */
	public void destoryRoundZhangai(int x, int y)
	{
		// Walks the list from the end so RemoveAt does not shift entries not yet visited.
		int zhangaiCount = beAffectXiaochuZhangai.Count;
		for (int i = 0; i < zhangaiCount; i++)
		{
			int beAffectX = (beAffectXiaochuZhangai[zhangaiCount - 1 - i] as Assets.Scripts.Xiaochu.MiddleObject).getX();
			int beAffectY = (beAffectXiaochuZhangai[zhangaiCount - 1 - i] as Assets.Scripts.Xiaochu.MiddleObject).getY();
			// Each obstacle that ifBetween accepts for this cell takes one hit and is removed from
			// the list, so one round hits it at most once.
			if (ifBetween(new UnityEngine.Vector2(beAffectX, beAffectY), new UnityEngine.Vector2(x, y)))
			{
				destoryXiaochuZhangai(beAffectX, beAffectY);
				destoryPresent(beAffectX, beAffectY);
				destoryMaoqiuAndBingzhao(beAffectX, beAffectY);
				beAffectXiaochuZhangai.RemoveAt(zhangaiCount - 1 - i);
			}
		}
	}
}
