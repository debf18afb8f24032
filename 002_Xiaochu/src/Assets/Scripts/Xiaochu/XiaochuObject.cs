/*
 * A board piece that keeps its column, row, piece type and skill type, hands itself to its
 * GameObject's TouchItem, and plays DOTween punch, shake and path tweens on that object. preSkill
 * is the main entry: it acts only when the piece is in the controller's chosen list, first
 * dropping skill pieces that are no longer chosen and clearing the explosion lists, then
 * registering this piece and building explosion data for its skill type. The decideAdd methods
 * fill the controller's explosion fly list with cell groups and ask it for explosion circles.
 * decideAddKuosan gathers nearby cells into the controller's kuosan list. All state is shared
 * through controller lists, so preSkill clears them before any decide method adds to them.
 */
using System;
using System.Collections;
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Xiaochu
{
	public class XiaochuObject : MiddleObject
	{
		/// <summary>
		/// Copied from the TouchItem when one exists; otherwise both sprites stay null.
		/// </summary>
		public Sprite chosed;
		public Sprite unchosed;

		int fruitCount = 0;

		/// <summary>
		/// Stays 0 unless the second constructor or setPresentDestoryCount supplies a value.
		/// </summary>
		int destoryCount = 0;

		/// <summary>
		/// Sets the tile type and position first, then links the TouchItem and copies its two
		/// sprites, then sets the piece and skill type last.
		/// </summary>
		public XiaochuObject (int column, int row, GameObject item, XiaochuType xiaochuType, SkillType skillType, XiaochuControler xiaochuControler, MiddleType middleType, DataManager.TiledType tileType)
			:base(middleType,item,xiaochuControler,column,row)
		{
			setTiledType (tileType);
			setX (column);
			setY (row);
			// Both checks matter: a null item, or one without a TouchItem, skips the link and
			// leaves chosed and unchosed null.
			if(item!=null&&item.GetComponent<TouchItem>()!=null)
			{
				item.GetComponent<TouchItem>().setContainer(this);
				chosed = this.item.GetComponent<TouchItem>().chosed;
				unchosed = this.item.GetComponent<TouchItem>().unchosed;
				}
			this.xiaochuControler=xiaochuControler;
			setXiaochuType(xiaochuType, skillType);
		}

		/// <summary>
		/// Same as the first constructor, but also stores the given destoryCount before the
		/// TouchItem link and the type setup.
		/// </summary>
		public XiaochuObject (int column, int row, GameObject item, XiaochuType xiaochuType, SkillType skillType, XiaochuControler xiaochuControler, MiddleType middleType,int destoryCount, DataManager.TiledType tiledtype)
			: base(middleType, item, xiaochuControler, column, row)
		{
			setTiledType (tiledtype);
			setX (column);
			setY (row);
			this.destoryCount = destoryCount;
			if(item!=null&&item.GetComponent<TouchItem>()!=null)
			{
			item.GetComponent<TouchItem>().setContainer(this);
				chosed = this.item.GetComponent<TouchItem>().chosed;
				unchosed = this.item.GetComponent<TouchItem>().unchosed;
			}
			this.xiaochuControler=xiaochuControler;
			setXiaochuType(xiaochuType, skillType);
		}
		/// <summary>
		/// Returns null when canOverLapp is false and the transform is already tweening, so callers
		/// must check the result before chaining on it.
		/// </summary>
		public Tweener punchScale(bool canOverLapp)
		{
			Tweener tween = null;
			if(canOverLapp)
			{
				// Punches scale by +0.15 on x and -0.15 on y over 1 s with 5 vibrations and
				// elasticity 1, then forces the scale back to (1,1,1) when the tween completes.
				tween = item.transform.DOPunchScale(new Vector3(0.15f,-0.15f,0f),1f,5,1f);
				tween.OnComplete(()=>{
					item.transform.localScale =new Vector3(1,1,1);
				});
			}else{
				DOTween.TweensByTarget(item.transform);
				// Starting only when no tween is running on this transform keeps repeated calls
				// from stacking punches on top of each other.
				if( !DOTween.IsTweening(item.transform))
				{
					tween = item.transform.DOPunchScale(new Vector3(0.15f,-0.15f,0f),1f,5,1f);
					tween.OnComplete(()=>{
						item.transform.localScale =new Vector3(1,1,1);
					});
				}
			}
			return tween;
		}

		/// <summary>
		/// Uses the same overlap rule as punchScale: a 10 degree z rotation punch over 1.5 s with 3
		/// vibrations, and it returns null if it was skipped.
		/// </summary>
		public Tweener shakeRotation(bool canOverLapp)
		{
			Tweener tween = null;
			if(canOverLapp)
			{
				tween = item.transform.DOPunchRotation(new Vector3(0,0,10),1.5f,3,1);
			}
			else
			{
				DOTween.TweensByTarget(item.transform);
				if( !DOTween.IsTweening(item.transform))
				{
					tween = item.transform.DOPunchRotation(new Vector3(0,0,10),1.5f,3,1);
				}
			}
			return tween;
		}
		/// <summary>
		/// Moves the item along the given waypoints with linear segments in 2D side-scroller mode,
		/// easing in by sine over time seconds, and returns the tween so the caller can sequence
		/// it.
		/// </summary>
		public Tweener fallingAction(float time,ArrayList getFallingLoad,Vector3[] path)
		{
			Tweener tween = item.transform.DOPath(path,time,PathType.Linear,PathMode.Sidescroller2D,5);
			tween.SetEase(Ease.InSine);
			return tween;
		}
		/// <summary>
		/// Does nothing unless this piece is in the controller's chosen list.
		/// </summary>
		public void preSkill()
		{
			if(xiaochuControler.getChosedObject().Contains(this))
			{
				xiaochuControler.getExpSkillObject().Clear();

				int tempIndex= xiaochuControler.getChosedObject().IndexOf(this);

				// Walks the skill list from the end so RemoveAt never shifts an entry not yet
				// visited; with 3 entries it checks indices 2, 1, then 0.
				if(xiaochuControler.getSkillObject().Count!=0)
				{
					int count = xiaochuControler.getSkillObject().Count;

					XiaochuObject skillTemp;

					for(int i=0;i<count;i++)
					{
						skillTemp=xiaochuControler.getSkillObject()[count-1-i] as XiaochuObject;

						if(!xiaochuControler.getChosedObject().Contains(skillTemp))
						{
							// A kuoshan piece also has removeKuosan called with the same index
							// before it leaves the skill list.
							if(skillTemp.getSkillType()==SkillType.kuoshan)
							{
								xiaochuControler.removeKuosan(count-1-i);
							}
							xiaochuControler.getSkillObject().RemoveAt(count-1-i);
						}


					}
					// If pruning removed every skill piece, the controller's skill state is
					// cancelled.
					if(xiaochuControler.getSkillObject().Count==0)
					{
						xiaochuControler.cancleSkill();
					}
				}
				// Clears the fly list and the circles so the data built below replaces the earlier
				// preview instead of adding to it.
				xiaochuControler.getExpFlyObject().Clear();

				xiaochuControler.clearExpCircle(false);

				// Each skill piece registers through triggerSkill and then draws its own pattern
				// centred on itself.
				switch(this.getSkillType()){
				case SkillType.hengxiao:
					triggerSkill();

					this.decideAddHengExpCircle();
					break;
				case SkillType.zhongxiao:
					triggerSkill();
					this.decideAddShuExpCircle();
					break;
				case SkillType.shizi:
					triggerSkill();
					this.decideAddShiziExpCircle();
					break;
				case SkillType.kuoshan:
					// The spread cells are gathered only on the first pass, while this piece is
					// not yet a skill object, so repeat calls don't add the cells again.
					if (!xiaochuControler.getSkillObject().Contains(this)) {
					triggerSkill();

					decideAddKuosan(this.getX(), this.getY(), this.getXiaochuType());
					}

					break;
				case SkillType.normal:
					// A plain piece draws the pattern of the first skill object, centred on
					// itself, but only while a skill is triggered.
					if(xiaochuControler.getTriggerExp()&&xiaochuControler.getSkillObject()[0]!=null)
					{
						XiaochuObject temp=xiaochuControler.getSkillObject()[0] as XiaochuObject;
						if(temp.getSkillType()==SkillType.hengxiao)
						{
							this.decideAddHengExpCircle();
						}else if(temp.getSkillType()==SkillType.zhongxiao)
						{
							this.decideAddShuExpCircle();
						}else if(temp.getSkillType()==SkillType.shizi)
						{
							this.decideAddShiziExpCircle();
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Adds this piece to the skill list by its coordinates unless it is already there, and
		/// sets the trigger flag only if it isn't already set.
		/// </summary>
		void triggerSkill()
		{
			if(!xiaochuControler.getSkillObject().Contains(this))
			{
				xiaochuControler.addSkillObject(this.getX(), this.getY());
			}

			if(!xiaochuControler.getTriggerExp())
			{
				xiaochuControler.setTriggerSkill(true);

			}
		}

		/// <summary>
		/// With fewer than 2 skill objects it only asks for one plain circle, with the flag false.
		/// Otherwise it builds a band three rows high, records it in the fly list and asks for a
		/// circle on each row that is on the board.
		/// </summary>
		public void decideAddHengExpCircle()
		{
			if(xiaochuControler.getSkillObject().Count>=2)
			{
				ArrayList temp = new ArrayList();
				// The third component is 1 here, 2 in the vertical version and 4 in the cross
				// version. It is followed by one cell list per distance.
				temp.Add(new Vector3(this.getX(), this.getY(), 1));
				// _units[i] holds the cells i columns away from this piece, so the array has
				// power+1 slots.
				ArrayList[] _units = new ArrayList[xiaochuControler.getHengExpPower()+1];
				for(int i=0;i<_units.Length;i++)
				{
					_units[i] = new ArrayList();
				}
				_units[0].Add(new Vector2(this.getX(), this.getY()));

				// The row above is used only when it lies on the board. At i = 0 both checks pass,
				// so the centre cell of each row is added twice.
				if(this.getY()-1>=0)
				{
					// For example, with x = 1, power 2 and 5 columns: i = 0 adds column 1 twice, i
					// = 1 adds columns 0 and 2, and i = 2 adds only column 3, because column -1
					// fails the check.
					for(int i=0;i<=xiaochuControler.getHengExpPower();i++)
					{
						if(this.getX()-i>=0)
						{
							_units[i].Add(new Vector2(this.getX()-i,this.getY()-1));
						}
						if(this.getX()+i<xiaochuControler.getMaxColumn())
						{
							_units[i].Add(new Vector2(this.getX()+i,this.getY()-1));
						}

					}
				}

				if(this.getY()+1<xiaochuControler.getMaxRow())
				{
					for(int i=0;i<=xiaochuControler.getHengExpPower();i++)
					{
						if(this.getX()-i>=0)
						{
							_units[i].Add(new Vector2(this.getX()-i,this.getY()+1));
						}
						if(this.getX()+i<xiaochuControler.getMaxColumn())
						{
							_units[i].Add(new Vector2(this.getX()+i,this.getY()+1));
						}
					}
				}
				// The piece's own row is always included.
				for(int i=0;i<=xiaochuControler.getHengExpPower();i++)
				{
					if(this.getX()-i>=0)
					{
						_units[i].Add(new Vector2(this.getX()-i,this.getY()));
					}
					if(this.getX()+i<xiaochuControler.getMaxColumn())
					{
						_units[i].Add(new Vector2(this.getX()+i,this.getY()));
					}
				}
				for(int i=0;i<_units.Length;i++)
				{
					temp.Add(_units[i]);
				}
				// Circles are requested for the rows above and below first, then for the centre
				// row.
				xiaochuControler.getExpFlyObject().Add(temp);
				if (this.getY()-1>=0) {
					xiaochuControler.addHengExpCircle(this.getX(),this.getY()-1,xiaochuControler.getHengExpPower(), true);
				}
				if(this.getY()+1<xiaochuControler.getMaxRow())
				{
					xiaochuControler.addHengExpCircle(this.getX(),this.getY()+1,xiaochuControler.getHengExpPower(), true);
				}
				xiaochuControler.addHengExpCircle(this.getX(),this.getY(),xiaochuControler.getHengExpPower(), true);

			}else{
				Debug.Log("--------------");
				xiaochuControler.addHengExpCircle(this.getX(),this.getY(),xiaochuControler.getHengExpPower(), false);
			}
		}
		/// <summary>
		/// This mirrors the horizontal version on the columns x-1, x and x+1. Here _units[i] holds
		/// cells i rows away, the tag is 2, and circles go through addZhongExpCircle.
		/// </summary>
		public void decideAddShuExpCircle()
		{
			if(xiaochuControler.getSkillObject().Count>=2)
			{
				ArrayList temp = new ArrayList();
				temp.Add(new Vector3(this.getX(), this.getY(), 2));
				ArrayList[] _units = new ArrayList[xiaochuControler.getShuExpPower()+1];
				for(int i=0;i<_units.Length;i++)
				{
					_units[i] = new ArrayList();
				}
				_units[0].Add(new Vector2(this.getX(), this.getY()));

				if(this.getX()-1>=0)
				{
					for(int i=0;i<=xiaochuControler.getShuExpPower();i++)
					{
						if(this.getY()-i>=0)
						{
							_units[i].Add(new Vector2(this.getX()-1,this.getY()-i));
						}
						if(this.getY()+i<xiaochuControler.getMaxRow())
						{
							_units[i].Add(new Vector2(this.getX()-1,this.getY()+i));
						}
					}
				}

				if(this.getX()+1<xiaochuControler.getMaxColumn())
				{
					for(int i=0;i<=xiaochuControler.getShuExpPower();i++)
					{
						if(this.getY()-i>=0)
						{
							_units[i].Add(new Vector2(this.getX()+1,this.getY()-i));
						}
						if(this.getY()+i<xiaochuControler.getMaxRow())
						{
							_units[i].Add(new Vector2(this.getX()+1,this.getY()+i));
						}
					}
				}
				for(int i=0;i<=xiaochuControler.getShuExpPower();i++)
				{
					if(this.getY()-i>=0)
					{
						_units[i].Add(new Vector2(this.getX(),this.getY()-i));
					}
					if(this.getY()+i<xiaochuControler.getMaxRow())
					{
						_units[i].Add(new Vector2(this.getX(),this.getY()+i));
					}
				}
				for(int i=0;i<_units.Length;i++)
				{
					temp.Add(_units[i]);
				}
				xiaochuControler.getExpFlyObject().Add(temp);
				if (this.getX()-1>=0) {
					xiaochuControler.addZhongExpCircle(this.getX()-1,this.getY(),xiaochuControler.getShuExpPower(), true);
				}
				if(this.getX()+1<xiaochuControler.getMaxColumn())
				{
					xiaochuControler.addZhongExpCircle(this.getX()+1,this.getY(),xiaochuControler.getShuExpPower(), true);
				}
				xiaochuControler.addZhongExpCircle(this.getX(),this.getY(),xiaochuControler.getShuExpPower(), true);

			}else{
				Debug.Log("||||||||||||||");
				xiaochuControler.addZhongExpCircle(this.getX(),this.getY(),xiaochuControler.getShuExpPower(), false);
			}
		}
		/// <summary>
		/// Combines the horizontal and vertical bands into one set of distance lists tagged 4. It
		/// then asks for horizontal circles on up to three rows and vertical circles on up to three
		/// columns. With fewer than 2 skill objects it makes a single addShiziExpCircle call
		/// instead.
		/// </summary>
		public void decideAddShiziExpCircle()
		{
			if(xiaochuControler.getSkillObject().Count>=2)
			{
				ArrayList temp = new ArrayList();
				temp.Add(new Vector3(this.getX(), this.getY(), 4));
				ArrayList[] _units = new ArrayList[xiaochuControler.getShiziExpPower()+1];
				for(int i=0;i<_units.Length;i++)
				{
					_units[i] = new ArrayList();
				}
				_units[0].Add(new Vector2(this.getX(), this.getY()));

				if(this.getY()-1>=0)
				{
					for(int i=0;i<=xiaochuControler.getShiziExpPower();i++)
					{
						if(this.getX()-i>=0)
						{
							_units[i].Add(new Vector2(this.getX()-i,this.getY()-1));
						}
						if(this.getX()+i<xiaochuControler.getMaxColumn())
						{
							_units[i].Add(new Vector2(this.getX()+i,this.getY()-1));
						}
					}
				}

				if(this.getY()+1<xiaochuControler.getMaxRow())
				{
					for(int i=0;i<=xiaochuControler.getShiziExpPower();i++)
					{
						if(this.getX()-i>=0)
						{
							_units[i].Add(new Vector2(this.getX()-i,this.getY()+1));
						}
						if(this.getX()+i<xiaochuControler.getMaxColumn())
						{
							_units[i].Add(new Vector2(this.getX()+i,this.getY()+1));
						}
					}
				}

				if(this.getX()-1>=0)
				{
					for(int i=0;i<=xiaochuControler.getShiziExpPower();i++)
					{
						if(this.getY()-i>=0)
						{
							_units[i].Add(new Vector2(this.getX()-1,this.getY()-i));
						}
						if(this.getY()+i<xiaochuControler.getMaxRow())
						{
							_units[i].Add(new Vector2(this.getX()-1,this.getY()+i));
						}
					}
				}

				if(this.getX()+1<xiaochuControler.getMaxColumn())
				{
					for(int i=0;i<=xiaochuControler.getShiziExpPower();i++)
					{
						if(this.getY()-i>=0)
						{
							_units[i].Add(new Vector2(this.getX()+1,this.getY()-i));
						}
						if(this.getY()+i<xiaochuControler.getMaxRow())
						{
							_units[i].Add(new Vector2(this.getX()+1,this.getY()+i));
						}
					}
				}

				// The centre row and centre column share this loop, so they land in the same
				// distance lists as the side bands.
				for(int i=0;i<=xiaochuControler.getShiziExpPower();i++)
				{
					if(this.getY()-i>=0)
					{
						_units[i].Add(new Vector2(this.getX(),this.getY()-i));
					}
					if(this.getY()+i<xiaochuControler.getMaxRow())
					{
						_units[i].Add(new Vector2(this.getX(),this.getY()+i));
					}
					if(this.getX()-i>=0)
					{
						_units[i].Add(new Vector2(this.getX()-i,this.getY()));
					}
					if(this.getX()+i<xiaochuControler.getMaxColumn())
					{
						_units[i].Add(new Vector2(this.getX()+i,this.getY()));
					}
				}
				for(int i=0;i<_units.Length;i++)
				{
					temp.Add(_units[i]);
				}
				xiaochuControler.getExpFlyObject().Add(temp);
				if (this.getY()-1>=0) {
					xiaochuControler.addHengExpCircle(this.getX(),this.getY()-1,xiaochuControler.getShiziExpPower(), true);
				}
				if(this.getY()+1<xiaochuControler.getMaxRow())
				{
					xiaochuControler.addHengExpCircle(this.getX(),this.getY()+1,xiaochuControler.getShiziExpPower(), true);
				}
				if (this.getX()-1>=0) {
					xiaochuControler.addZhongExpCircle(this.getX()-1,this.getY(),xiaochuControler.getShiziExpPower(), true);
				}
				if(this.getX()+1<xiaochuControler.getMaxColumn())
				{
					xiaochuControler.addZhongExpCircle(this.getX()+1,this.getY(),xiaochuControler.getShiziExpPower(), true);
				}
				xiaochuControler.addHengExpCircle(this.getX(),this.getY(),xiaochuControler.getShiziExpPower(), true);
				xiaochuControler.addZhongExpCircle(this.getX(),this.getY(),xiaochuControler.getShiziExpPower(), true);
			}else{
				xiaochuControler.addShiziExpCircle(this.getX(),this.getY(),xiaochuControler.getShiziExpPower(), false);
			}
		}
		/// <summary>
		/// Collects the cells at grid distance 1 or 2 from (x, y), at most 12 of them, checking
		/// each against the board edges. From the corner (0,0) only (1,0), (2,0), (0,1), (0,2) and
		/// (1,1) are tried.
		/// </summary>
		public void decideAddKuosan(int x,int y,XiaochuType type)
		{
			ArrayList temp = new ArrayList();
			if(x-2>=0)
			{
				temp.Add(xiaochuControler.addXiaochuObjectToKuosanObject(x-2,y,type));
			}
			if(x-1>=0)
			{
				if(y+1<xiaochuControler.getMaxRow())
				{
					temp.Add(xiaochuControler.addXiaochuObjectToKuosanObject(x-1,y+1,type));
				}

				if(y-1>=0)
				{
					temp.Add(xiaochuControler.addXiaochuObjectToKuosanObject(x-1,y-1,type));
				}
				temp.Add(xiaochuControler.addXiaochuObjectToKuosanObject(x-1,y,type));
			}
			if(y+2<xiaochuControler.getMaxRow())
			{
				temp.Add(xiaochuControler.addXiaochuObjectToKuosanObject(x,y+2,type));
			}
			if(y+1<xiaochuControler.getMaxRow())
			{
				temp.Add(xiaochuControler.addXiaochuObjectToKuosanObject(x,y+1,type));
			}

			if(y-1>=0)
			{
				temp.Add(xiaochuControler.addXiaochuObjectToKuosanObject(x,y-1,type));
			}
			if(y-2>=0)
			{
				temp.Add(xiaochuControler.addXiaochuObjectToKuosanObject(x,y-2,type));
			}
			if(x+1<xiaochuControler.getMaxColumn())
			{
				if(y+1<xiaochuControler.getMaxRow())
				{
					temp.Add(xiaochuControler.addXiaochuObjectToKuosanObject(x+1,y+1,type));
				}

				if(y-1>=0)
				{
					temp.Add(xiaochuControler.addXiaochuObjectToKuosanObject(x+1,y-1,type));
				}
				temp.Add(xiaochuControler.addXiaochuObjectToKuosanObject(x+1,y,type));
			}
			if(x+2<xiaochuControler.getMaxColumn())
			{
				temp.Add(xiaochuControler.addXiaochuObjectToKuosanObject(x+2,y,type));
			}

			int count = temp.Count;

			// Removes the null results from the back of the list, so the indices still to be
			// checked don't shift.
			for(int i=0;i<count;i++)
			{
				if(temp[count-1-i]==null)
				{
					temp.RemoveAt(count-1-i);
				}
			}

			// Each call appends one list of cells, so the kuosan list grows by one entry per
			// spreading piece.
			xiaochuControler.getKuosanObject().Add(temp);
		}
		public int getFruitCount()
		{
			return fruitCount;
		}
		public void setFruitCount(int count)
		{
			fruitCount=count;
		}
		public int getPresentDestoryCount()
		{
			return destoryCount;
		}
		public void setPresentDestoryCount(int count)
		{
			destoryCount=count;
		}
		void dd()
		{
			item.transform.localScale = new Vector3 (1, 1, 1);
		}
		void de()
		{
			item.transform.localScale = new Vector3(1,1,1);
		}
	}
}
