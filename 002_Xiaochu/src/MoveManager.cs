/*
 * Runs the add-move panel. It copies the level's tasks into its own TaskSet widgets and the level
 * background into its image, and links give-up to GameCtr.Fail and add-move to GYPay.Pay with code
 * 7.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MoveManager : MonoBehaviour {
	public TaskSet[] taskSet;
	[SerializeField]
	private Image BackGround;
	public Button btnGiveUp;
	public Button btnAddMove;
	private GameCtr gameCtr;
	
	public GameCtr GameCtr {
		get { return gameCtr; }
		set { gameCtr = value; }
	}
	
	private void Start () {
		btnGiveUp.onClick.AddListener(BtnGiveUpClick);
		btnAddMove.onClick.AddListener(BtnAddMoveClick);
	}
	
	private void BtnAddMoveClick() {
		GYPay.Pay(7);
	}
	
	private void BtnGiveUpClick() {
		gameCtr.Fail();
	}
	
	public void SetAddMoveTarget(List<Task> realTask) {
		for (int i = 0; i < taskSet.Length; i ++) {
			// Slots beyond the task count are hidden, and nothing here shows them again: three
			// slots and two tasks hides slot 2.
			if (i + 1 > realTask.Count) {
				taskSet[i].gameObject.SetActive(false);
			} else {
				taskSet[i].SetTaskNum(realTask[i].taskSet.GetTaskNum());
				taskSet[i].SetSprite(realTask[i].taskSet.GetTaskType());
			}
		}
	}
	
	public void SetBackground() {
		BackGround.sprite = gameCtr.bg.GetComponent<Image>().sprite;
	}
}
