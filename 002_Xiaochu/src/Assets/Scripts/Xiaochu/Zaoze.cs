/*
 * A bottom-layer tile whose destroy count is held by the base class. Each destorByXiaochu call
 * subtracts one and shows the sprite for the new count.
 */
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Xiaochu
{
	public class Zaoze :ButtomObject
	{
		public Zaoze(int column,int row, GameObject item, ButtomObjectType buttomType, int descount, XiaochuControler xiaochuControler,
			DataManager.TiledType tileType)
			:base(item,buttomType,xiaochuControler){
			this.setTiledType (tileType);
			this.setX(column);
			this.setY(row);
			this.setDestoryCount(descount);
			this.xiaochuControler=xiaochuControler;
			if(item!=null&&item.GetComponent<TouchItem>()!=null)
			{
				item.GetComponent<TouchItem>().setContainer(this);
			}
			this.changeImage(descount, buttomType);
		}
		/// <summary>
		/// The sprite name is the type name plus the count, so count 3 gives zaoze3. Other types,
		/// or a count of zero or less, keep the sprite they already had.
		/// </summary>
		public void changeImage(int destoryCount, ButtomObjectType type)
		{
			if(type==ButtomObjectType.zaoze&&destoryCount>0)
			{
				this.item.GetComponent<SpriteRenderer>().sprite=
					this.xiaochuControler.getXiaochuResouce().getSprite(type.ToString()+destoryCount);
			}
		}
		public void destorByXiaochu()
		{
			this.setDestoryCount(this.getDestoryCount()-1);
			this.changeImage(getDestoryCount(), ButtomObjectType.zaoze);
		}
	}
}
