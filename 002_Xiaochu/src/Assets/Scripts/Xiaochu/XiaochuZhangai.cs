/*
 * An obstacle piece with a hit count. Building it links its TouchItem and sets the starting
 * sprite, and each destoryByXiaochu call lowers the count by one and refreshes the sprite.
 */
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Xiaochu
{
	public class XiaochuZhangai: MiddleObject
	{
		int destoryCount;

		public XiaochuZhangai(GameObject item, XiaochuZhangaiType type, int destoryCount, int column, int row,
			MiddleType middleType, XiaochuControler xiaochuControler, DataManager.TiledType tileType)
			:base(middleType,item,xiaochuControler,column,row)
		{
			setTiledType (tileType);
			this.setZhangaiType(type);
			this.destoryCount=destoryCount;
			if(item!=null&&item.GetComponent<TouchItem>()!=null)
			{
				item.GetComponent<TouchItem>().setContainer(this);
			}
			this.setX(column);
			this.setY(row);
			this.xiaochuControler=xiaochuControler;
			changeImage(this.destoryCount, type);
		}

		public void destoryByXiaochu()
		{
			// There is no lower bound, so calls after zero make the count negative.
			this.destoryCount-=1;
			changeImage(this.destoryCount, this.getZhangaiType());
		}
		public int getDestoryCount()
		{
			return destoryCount;
		}
		/// <summary>
		/// Only guolao changes its sprite, looked up as the type name followed by the count; a
		/// count of 2 gives guolao2. At zero or below the current sprite is kept.
		/// </summary>
		public void changeImage(int destoryCount, XiaochuZhangaiType type)
		{
			if(type==XiaochuZhangaiType.guolao&&destoryCount>0)
			{
				this.item.GetComponent<SpriteRenderer>().sprite=
					this.xiaochuControler.getXiaochuResouce().getSprite(type.ToString()+destoryCount);
			}
		}
	}

}
