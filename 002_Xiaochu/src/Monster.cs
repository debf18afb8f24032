/*
 * Plays the monster's Animator triggers named by its read-only string fields; GameCtr assigns
 * itself through the GameCtr property when it spawns the monster.
 */
using UnityEngine;
/// <summary>
/// 怪物
/// </summary>
public class Monster : MonoBehaviour {
	private GameCtr gameCtr;
	public GameCtr GameCtr {
		get { return gameCtr; }
		set { gameCtr = value; }
	}
	
	private Animator anim;

	public readonly string Mon_Die = "die";
	public readonly string Mon_Hit = "hit";
	public readonly string Mon_Jump = "jump";
	public readonly string Mon_Skill = "skill";
	public readonly string Mon_IsHit = "ishit";

	private void Start () {
		anim = GetComponent<Animator>();
	}

    /// <summary>
    /// 播放怪物动画
    /// </summary>
    /// <param name="monState"></param>
    public void PlayAnim(string monState) {
		anim.SetTrigger (monState);
	}

    /// <summary>
    /// 英雄失败
    /// </summary>
    private void HeroDie() {
		// Plays the hero's fail animation, skipped when no hero exists.
		if (null != gameCtr.heroCtr) {
			gameCtr.heroCtr.PlayAnim (gameCtr.heroCtr.Failed);
		}
	}
}
