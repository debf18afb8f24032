/*
 * Plays the hero's Animator triggers named in its public string fields and plays sounds by index
 * 0–8 through PlaySoundArray. HitMonster and HitEnd link the hero back to GameCtr: the monster
 * plays die or is-hit depending on the task state, and the end of the hit hides the board mask and
 * lets tiles fall again.
 */
using UnityEngine;
/// <summary>
/// 英雄类
/// </summary>
public class Hero : MonoBehaviour {
	private GameCtr gameCtr;
	private HeroEye heroEye;
	public string Idle = "idle";
	public string SkillGreen = "skill1";
	public string SkillPurple = "skill2";
	public string SkillRed = "skill3";
	public string SkillYellow = "skill4"; 
	public string SkillBlue = "skill5";
	public string Sucess = "sucess";
	public string Failed = "fail";
	private PlaySoundArray playSound;
	private Animator anim;

	public GameCtr GameCtr {
		set { gameCtr = value; }
	}
	
	private void Start () {
		// The components are found in Start, so PlayAnim called before Start has run would find
		// anim null.
		anim = GetComponent<Animator>();
		heroEye = GetComponent<HeroEye>();
		playSound = GetComponent<PlaySoundArray>();
	}
	
	private void Update () {
	}

    /// <summary>
    /// 播放英雄动画
    /// </summary>
    /// <param name="heroState"></param>
    public void PlayAnim(string heroState) {
		// The idle trigger also puts the eyes back to normal through HeroEye.ToNormal.
		anim.SetTrigger (heroState);
		if (heroState == Idle) {
			heroEye.ToNormal();
		}
	}

    /// <summary>
    /// 播放英雄动画
    /// </summary>
    /// <param name="tiledType"></param>
    public void PlayAnim(DataManager.TiledType tiledType) {
		// Only five tile types map to skill triggers; any other type plays nothing.
		if (tiledType == DataManager.TiledType.Leave) {
			anim.SetTrigger (SkillGreen);
		} else if (tiledType == DataManager.TiledType.Water) {
			anim.SetTrigger (SkillBlue);
		} else if (tiledType == DataManager.TiledType.Strawberry) {
			anim.SetTrigger (SkillRed);
		} else if (tiledType == DataManager.TiledType.Mush) {
			anim.SetTrigger (SkillPurple);
		} else if (tiledType == DataManager.TiledType.Flower) {
			anim.SetTrigger (SkillYellow);
		}
	}

    /// <summary>
    /// 英雄攻击动画
    /// </summary>
    public void HitMonster() {
		// Skipped when no monster is set; ReturnMonsterDie picks the die animation over the is-hit
		// one.
		if (null != gameCtr.monCtr) {
			if (gameCtr.ReturnMonsterDie()) {
				gameCtr.monCtr.PlayAnim(gameCtr.monCtr.Mon_Die);
			} else {
				gameCtr.monCtr.PlayAnim(gameCtr.monCtr.Mon_IsHit);
			}
		}
	}

    /// <summary>
    /// 打击结束
    /// </summary>
    private void HitEnd() {
		gameCtr.HideQiPanMask ();
	}

    /// <summary>
    /// 播放成功音效
    /// </summary>
    private void PlaySucessSound() {
		playSound.Play (0);
	}

    /// <summary>
    /// 播放被击中音效
    /// </summary>
    private void PlayIsHitSound() {
		playSound.Play (1);
	}

    /// <summary>
    /// 死亡音效
    /// </summary>
    private void PlayDieSound() {
		playSound.Play (2);
	}

    /// <summary>
    /// 播放成功音乐
    /// </summary>
    public void PlaySucessMusic() {
		playSound.Play (3);
	}

    /// <summary>
    /// 紫色
    /// </summary>
    private void PlayPurpleSound() {
		playSound.Play (4);
	}
	
	private void PlayRedSound() {
		playSound.Play (5);
	}

	private void PlayGreenSound() {
		playSound.Play (6);
	}

	private void PlayBluedSound() {
		playSound.Play (7);
	}
	
	private void PlayYellowSound() {
		playSound.Play (8);
	}
}
