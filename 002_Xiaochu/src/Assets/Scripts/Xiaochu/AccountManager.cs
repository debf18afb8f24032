/*
 * Runs the end-of-level bonus as a chain of coroutines driven through the controller.
 * accountLessSkillObject detonates and scores every special piece still on the board, then hands
 * over to the controller's AccountFireSkill. accountFireSkill spends the remaining moves on
 * rockets; each rocket flies to a cell, turns it into a line piece and records that line's cells
 * in expList. AccountExpSkill then replays expList one list at a time through expInOrder, converts
 * the moves still left into score and calls AccountEnd. expList is the state the last two phases
 * share: accountFireSkill fills it before AccountExpSkill reads it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using DG.Tweening;
using PathologicalGames;
using System;
namespace Assets.Scripts.Xiaochu
{
    public class AccountManager
    {
        private XiaochuControler xiaochuController;

        /// <summary>
        /// 是否可以进行结算
        /// </summary>
        private bool canAccount;

        /// <summary>
        /// 是否有经验
        /// </summary>
        private bool havaExpSkilll;

        public bool HavaExpSkilll
        {
            get { return havaExpSkilll; }
            set { havaExpSkilll = value; }
        }

        /// <summary>
        /// 待爆炸的位置列表
        /// </summary>
        private ArrayList expList;

        /// <summary>
        /// 是否有过火箭、化学弹、光圈
        /// </summary>
        private bool havaFireSkill;

        /// <summary>
        /// Starts with all three flags false and an empty expList; the controller is used for every
        /// board, score and step call.
        /// </summary>
        public AccountManager(XiaochuControler xiaochuController)
        {
            CanAccount = false;
            havaFireSkill = false;
            HavaExpSkilll = false;

            this.xiaochuController = xiaochuController;
            expList = new ArrayList();
        }
        /// <summary>
        /// 是否有过火箭、化学弹、光圈
        /// </summary>
        public bool HavaFireSkill
        {
            get { return havaFireSkill; }
            set { havaFireSkill = value; }
        }

        /// <summary>
        /// 是否可以进行结算
        /// </summary>
        public bool CanAccount
        {
            get { return canAccount; }
            set { canAccount = value; }
        }

        /// <summary>
        /// Bonus phase one. It sets the combo to 1 and raises HavaExpSkilll. If checkNeedAccount
        /// finds nothing to do, it clears both flags and ends the level at once. Otherwise it shows
        /// the bonusTime banner for 2 seconds, then walks the grid column by column and removes
        /// every cell that passes the same filters checkNeedAccount counts.
        /// </summary>
        public IEnumerator accountLessSkillObject()
        {
            xiaochuController.ScoleManger.setCombo(1);
            HavaExpSkilll = true;
            bool havaPlaySound = false;
            int skillCount = 0;
            if (!checkNeedAccount())
            {
                CanAccount = false;
                HavaExpSkilll = false;
                xiaochuController.getGameCtrl().AccountEnd();
                yield break;
            }
            Transform bounstime = PoolManager.Pools["objectPool"].Spawn("bonusTime");
            xiaochuController.playSound("Sound_bonusTime", bounstime.gameObject);
            bounstime.position = new Vector3(0, 0, 0);
            yield return new WaitForSeconds(2);
            for (int i = 0; i < xiaochuController.getMaxColumn(); i++)
            {
                for (int j = 0; j < xiaochuController.getMaxRow(); j++)
                {
                    // A cell qualifies only if it is linkable, has nothing on the top layer and
                    // holds a special piece, meaning one whose skill type is not normal.
                    if (!xiaochuController.ifCanbeLianxian(i, j)) { continue; }
                    if (xiaochuController.getTopObjects()[i, j].getTopObjectType() != TopObjectType.none) { continue; }
                    if (xiaochuController.getMiddleObject()[i, j].getSkillType() == SkillType.normal) { continue; }
                    GameObject effect = xiaochuController.playEffect("zhadanbaozha", xiaochuController.indexToLocalPositionXiaochu(i, j));
                    // The bomb sound plays once per pass, on the first explosion only.
                    if (!havaPlaySound)
                    {
                        havaPlaySound = true;
                        xiaochuController.playSound("Sound_bombhs", effect);
                    }
                    skillCount++;
                    // The piece goes back to the pool and an empty middle object takes its slot,
                    // so the later fall sees a gap; each removal scores through AccountAddScole(0,
                    // 1) with popup style 5.
                    xiaochuController.DeswapanXiaochuObject(xiaochuController.getMiddleObject()[i, j]);
                    xiaochuController.getMiddleObject()[i, j] = xiaochuController.creatEmptyMiddleObject(i, j);
                    xiaochuController.ScoleManger.playPiaozi(xiaochuController.indexToLocalPositionXiaochu(i, j), 5);
                    xiaochuController.ScoleManger.AccountAddScole(0, 1);
                }
            }
            // If nothing was removed there is no fall to wait for, so the next phase starts with
            // no delay; otherwise the board falls first and the next phase gets 0.7 seconds.
            if (skillCount == 0) { xiaochuController.AccountFireSkill(0); }
            else
            {
                xiaochuController.fallingObject(false, true);
                xiaochuController.AccountFireSkill(0.7f);
            }

        }

        /// <summary>
        /// Counts the cells accountLessSkillObject would detonate and returns false only when that
        /// count is zero and no moves remain; for example, 0 special pieces with 3 moves left still
        /// returns true, so the moves can become rockets.
        /// </summary>
        private bool checkNeedAccount()
        {
            int havaValueXiaochu = 0;
            for (int i = 0; i < xiaochuController.getMaxColumn(); i++)
            {
                for (int j = 0; j < xiaochuController.getMaxRow(); j++)
                {
                    if (!xiaochuController.ifCanbeLianxian(i, j)) { continue; }
                    if (xiaochuController.getTopObjects()[i, j].getTopObjectType() != TopObjectType.none) { continue; }
                    if (xiaochuController.getMiddleObject()[i, j].getSkillType() == SkillType.normal) { continue; }
                    havaValueXiaochu++;
                }
            }
            if (havaValueXiaochu == 0 && xiaochuController.getGameCtrl().stepManager.StepNum <= 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 火箭、 化学弹 、 光圈计算
        /// </summary>
        /// <returns>The fire skill.</returns>
        public IEnumerator accountFireSkill(float dely)
        {
            // Bonus phase two, started after dely seconds: fires one rocket per remaining move,
            // waits for the flights, then asks the controller for the explosion phase and clears
            // CanAccount.
            yield return new WaitForSeconds(dely);
            int lessStep = xiaochuController.getGameCtrl().stepManager.StepNum;
            // The rocket count is the number of moves, capped by the number of candidate cells: 5
            // moves and 3 candidates give 3 rockets, 2 moves and 3 candidates give 2.
            int fireCount = Mathf.Min(lessStep, xiaochuController.ranAccountSkillPos().Count);
            // With no moves left the level is ended here; fireCount is then at most 0, so no
            // rocket launches and expList stays empty.
            if (lessStep <= 0)
            { xiaochuController.getGameCtrl().AccountEnd(); }
            // expList is rebuilt for this pass; each flyUp call below appends one cell list at
            // once, before its tween finishes.
            expList.Clear();
            for (int i = 0; i < fireCount; i++)
            {
                yield return new WaitForSeconds(0.2f);
                Transform tuowei = PoolManager.Pools["objectPool"].Spawn("trailAccount");
                tuowei.position = new Vector3(2.2f, 4.1f, 0);
                // The index is drawn afresh for each rocket from the controller's current
                // candidate list, so the same cell can be chosen more than once.
                int ran = UnityEngine.Random.Range(0, xiaochuController.ranAccountSkillPos().Count);
                flyUp(tuowei, (Vector2)xiaochuController.ranAccountSkillPos()[ran]);
                xiaochuController.getGameCtrl().stepManager.UpdateStep();
            }
            
            // The 1.5 second wait outlasts the last rocket's 0.5 second tween, so its OnComplete
            // has swapped in the line piece before the explosions run.
            yield return new WaitForSeconds(1.5f);
            xiaochuController.AccountExpSkill();
            CanAccount = false;
           
        }
        /// <summary>
        /// 经验计算
        /// </summary>
        /// <returns>The exp skill.</returns>
        public IEnumerator AccountExpSkill()
        {

            // The end score and AccountEnd run inside the last pass of this loop. With moves left but
            // no cell for a rocket the list is empty, so one empty pass scores them and ends the level.
            if (expList.Count == 0 && xiaochuController.getGameCtrl().stepManager.StepNum > 0)
            {
                expList.Add(new ArrayList());
            }
            // Each list is one rocket's line, and the lists explode 0.2 seconds apart. When
            // expList is empty and StepNum is 0 the loop does not run; coming from
            // accountFireSkill, that case has already called AccountEnd.
            for (int j = 0; j < expList.Count; j++)
            {
                ArrayList list = expList[j] as ArrayList;
                expInOrder(list);
                yield return new WaitForSeconds(0.2f);
                if (j == expList.Count - 1)
                {
                    // Moves still left after the rockets are added as score through
                    // AccountAddScole(0, StepNum), then set to zero before the level ends.
                    xiaochuController.ScoleManger.AccountAddScole(0, xiaochuController.getGameCtrl().stepManager.StepNum);
                    xiaochuController.getGameCtrl().stepManager.SetStep(0);
                    xiaochuController.getGameCtrl().AccountEnd();
                }
            }
        }
        /// <summary>
        /// Explodes one rocket's cell list. Element 0 is the rocket's own cell; the rest lie along
        /// its row or column. Each cell first loses any blast marker. Then the first layer present
        /// takes the hit: a top object, else an obstacle, else a piece; if none is present, only
        /// destoryZaoze runs. destoryRoundLianxianZhangai runs for every cell.
        /// </summary>
        public void expInOrder(ArrayList list)
        {
            bool haveExpSound = false;
            for (int t = 0; t < list.Count; t++)
            {
                Vector2 p1 = (Vector2)list[t];
                int x = (int)p1.x;
                int y = (int)p1.y;
                if (xiaochuController.getExpCircles()[x, y] != null)
                {
                    PoolManager.Pools["objectPool"].Despawn(xiaochuController.getExpCircles()[x, y].getItem().transform);
                    xiaochuController.getExpCircles()[x, y] = null;
                }

                GameObject effect = xiaochuController.playEffect("zhadanbaozha", xiaochuController.indexToLocalPositionXiaochu(x, y));
                // The sound plays once per list.
                if (!haveExpSound)
                {
                    haveExpSound = true;
                    xiaochuController.playSound("Sound_bombhs", effect);
                }

                if (xiaochuController.getTopObjects()[x, y].getTopObjectType() != TopObjectType.none)
                {
                    xiaochuController.destoryMaoqiuAndBingzhao(x, y);
                    xiaochuController.destoryBasketAndZhizhuwang(x, y, 5, true);
                }
                else if (xiaochuController.getMiddleObject()[x, y].getMiddleType() == MiddleType.zhangai)
                {
                    xiaochuController.destoryXiaochuZhangai(x, y);
                    xiaochuController.destoryZaoze(x, y);
                }
                else if (xiaochuController.getMiddleObject()[x, y].getMiddleType() == MiddleType.xiaochuObject)
                {
                    // Only these five piece types are scored or removed; other piece types stay in
                    // place but still get destoryPresent and destoryZaoze.
                    if ((xiaochuController.getMiddleObject()[x, y].getXiaochuType() == XiaochuType.flower
                        || xiaochuController.getMiddleObject()[x, y].getXiaochuType() == XiaochuType.leaf
                        || xiaochuController.getMiddleObject()[x, y].getXiaochuType() == XiaochuType.stawberry
                        || xiaochuController.getMiddleObject()[x, y].getXiaochuType() == XiaochuType.waterDrop
                        || xiaochuController.getMiddleObject()[x, y].getXiaochuType() == XiaochuType.mush))
                    {
                        // A normal piece scores through AccountAddScole(1, 0) with popup 4; a
                        // special piece scores through AccountAddScole(0, 1) with popup 5.
                        if (xiaochuController.getMiddleObject()[x, y].getSkillType() == SkillType.normal)
                        {
                            xiaochuController.ScoleManger.AccountAddScole(1, 0);
                            xiaochuController.ScoleManger.playPiaozi(xiaochuController.indexToLocalPositionXiaochu(x, y), 4);
                        }
                        else
                        {
                            xiaochuController.ScoleManger.AccountAddScole(0, 1);
                            xiaochuController.ScoleManger.playPiaozi(xiaochuController.indexToLocalPositionXiaochu(x, y), 5);
                        }
                        // The rocket's own cell is always cleared. Other cells are cleared only if
                        // they hold a normal piece, so a special piece in the line is scored but
                        // stays. For example, in [(3,4),(2,4),(4,4)] with a special piece at
                        // (2,4), only (3,4) and (4,4) become empty.
                        if (t == 0 || (t != 0 && xiaochuController.getMiddleObject()[x, y].getSkillType() == SkillType.normal))
                        {
                            xiaochuController.DeswapanXiaochuObject(xiaochuController.getMiddleObject()[x, y]);
                            xiaochuController.getMiddleObject()[x, y] = xiaochuController.creatEmptyMiddleObject(x, y);
                        }

                    }

                    xiaochuController.destoryPresent(x, y);
                    xiaochuController.destoryZaoze(x, y);
                }
                else
                {
                    xiaochuController.destoryZaoze(x, y);
                }
                xiaochuController.destoryRoundLianxianZhangai(x, y);
            }
        }
        /// <summary>
        /// Launches one rocket. It marks the target piece hengxiao at once and tweens the trail to
        /// the target over 0.5 seconds. It picks hengxiao or zhongxiao as the final skill from
        /// Random.Range(0, 2), and records that line in expList right away. When the tween ends,
        /// the trail returns to the pool and the piece is replaced by a pooled one named by its
        /// piece type followed by the chosen skill type.
        /// </summary>
        private Tweener flyUp(Transform tuowei, Vector2 vect)
        {
            xiaochuController.playSound("Sound_accountFire", tuowei.gameObject);
            Vector2 tar = vect;
            int targetX = (int)tar.x;
            int targetY = (int)tar.y;
            xiaochuController.getMiddleObject()[targetX, targetY].setXiaochuType(xiaochuController.getMiddleObject()[targetX, targetY].getXiaochuType(), SkillType.hengxiao);

            Tweener tween = tuowei.DOMove(xiaochuController.indexToLocalPositionXiaochu(targetX, targetY), 0.5f);
            // This is read after setXiaochuType, which passes the same piece type back, so xType
            // is the target's existing type.
            XiaochuType xType = xiaochuController.getMiddleObject()[targetX, targetY].getXiaochuType();
            SkillType sType;
            int ran = UnityEngine.Random .Range(0, 2);
            if (ran == 0)
            {
                sType = SkillType.hengxiao;
            }
            else
            {
                sType = SkillType.zhongxiao;
            }

            // The recorded blast line follows sType, not the hengxiao set above.
            addExpIndex(targetX, targetY, sType);
            tween.OnComplete(
                () =>

                {
                    PoolManager.Pools["objectPool"].Despawn(tuowei);
                    xiaochuController.DeswapanXiaochuObject(xiaochuController.getMiddleObject()[targetX, targetY]);
                    xiaochuController.getMiddleObject()[targetX, targetY] = xiaochuController.creatXiaochuObjectFromPool(xType.ToString() + sType.ToString(), targetX, targetY, xType, sType, xiaochuController.indexToLocalPositionXiaochu(targetX, targetY));

                }
            );
            return tween;
        }
        /// <summary>
        /// Places blast markers on a cell and along its line. hengxiao spreads over columns x±1 to
        /// x±getHengExpPower(); any other skill spreads over rows y±1 to y±getShuExpPower().
        /// Positions outside the board are dropped.
        /// </summary>
        void creatSkillExp(int x, int y, SkillType skilltype)
        {
            creatExpCircle(x, y);


            if (skilltype == SkillType.hengxiao)
            {
                int p = xiaochuController.getHengExpPower();
                for (int i = 1; i <= p; i++)
                {
                    if ((x - i >= 0) && (x - i < xiaochuController.getMaxColumn()))
                    {
                        creatExpCircle(x - i, y);
                    }
                    if ((x + i >= 0) && (x + i < xiaochuController.getMaxColumn()))
                    {
                        creatExpCircle(x + i, y);
                    }
                }
            }
            else
            {
                int p = xiaochuController.getShuExpPower();
                for (int i = 1; i <= p; i++)
                {
                    if ((y - i >= 0) && (y - i < xiaochuController.getMaxRow()))
                    {

                        creatExpCircle(x, y - i);
                    }
                    if ((y + i >= 0) && (y + i < xiaochuController.getMaxRow())) { creatExpCircle(x, y + i); }
                }
            }
        }
        /// <summary>
        /// Builds the cell list expInOrder will explode: the centre first, then pairs at growing
        /// distance. For example, hengxiao at x=1 with power 2 on a 7-column board gives (1,y),
        /// (0,y), (2,y), (3,y), because x-2=-1 is skipped. The order matters, since expInOrder
        /// treats index 0 as the rocket's own cell.
        /// </summary>
        void addExpIndex(int x, int y, SkillType skilltype)
        {
            ArrayList list = new ArrayList();
            list.Add(new Vector2(x, y));
            if (skilltype == SkillType.hengxiao)
            {
                int p = xiaochuController.getHengExpPower();
                for (int i = 1; i <= p; i++)
                {
                    if ((x - i >= 0) && (x - i < xiaochuController.getMaxColumn()))
                    {
                        list.Add(new Vector2(x - i, y));
                    }
                    if ((x + i >= 0) && (x + i < xiaochuController.getMaxColumn()))
                    {
                        list.Add(new Vector2(x + i, y));
                    }
                }

            }
            else
            {
                int p = xiaochuController.getShuExpPower();
                for (int i = 1; i <= p; i++)
                {
                    if ((y - i >= 0) && (y - i < xiaochuController.getMaxRow()))
                    {

                        list.Add(new Vector2(x, y - i));
                    }
                    if ((y + i >= 0) && (y + i < xiaochuController.getMaxRow()))
                    {
                        list.Add(new Vector2(x, y + i));

                    }
                }

            }
            expList.Add(list);
        }
        /// <summary>
        /// A marker is created only for an empty slot, so lines that overlap share one marker per
        /// cell; expInOrder empties the slot again.
        /// </summary>
        void creatExpCircle(int x, int y)
        {
            if (xiaochuController.getExpCircles()[x, y] == null)
            {

                xiaochuController.getExpCircles()[x, y] = xiaochuController.creatExpCircleFromPool("expCircle", x, y);
            }
        }
    }
}
