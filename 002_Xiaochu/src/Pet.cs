/*
 * Animates one pet tied to a tile type. On a hit, PlayAnim asks the board to create a trail of
 * that type, and JumpEvent later plays the hero's skill once and clears the flag. Action type 2
 * also fires the pet's skill from 0.8 units above the pet and resets its progress bar.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 宠物
/// </summary>
public class Pet : MonoBehaviour {
	private Animator anim;
	private GameCtr gameCtr;
	public readonly string JUMP = "jump";
	[HideInInspector]
	public DataManager.TiledType tiledType;
	[HideInInspector]
	public Image progress;
	private bool iHit;

	private void Start () {
		anim = GetComponent<Animator>();
		// GameCtr is found on the main camera, not assigned by a spawner.
		gameCtr = Camera.main.GetComponent<GameCtr>();
	}

    /// <summary>
    /// 播放宠物动画
    /// </summary>
    /// <param name="actType"></param>
    /// <param name="iHit"></param>
    public void PlayAnim(int actType, bool iHit) {
		this.iHit = iHit;
		if (iHit) {
			gameCtr.xiaochuController.creatTuowei(tiledType);
		}
		if (actType == 1) {
			anim.SetTrigger(JUMP);
		} else if (actType == 2) {
			anim.SetTrigger(JUMP);
			gameCtr.xiaochuController.monsterFireSkill(tiledType, transform.position + new Vector3(0, 0.8f, 0));
			progress.fillAmount = 1;
			progress.transform.parent.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// 起跳
    /// </summary>
    private void jumpStart() {
	}

    /// <summary>
    /// 起跳事件
    /// </summary>
    private void JumpEvent() {
		if (iHit) {
			// The flag is cleared first so repeat jump events do not replay the hero's skill.
			iHit = false;
			gameCtr.heroCtr.PlayAnim(tiledType);
		}
	}
}
