/*
 * A top-layer object built with a position, tile type, top type and destroy count, which gives
 * itself to its item's TouchItem when one exists.
 */
using UnityEngine;

namespace Assets.Scripts.Xiaochu
{
	public class Zhizhuwang:TopObject
	{
		public Zhizhuwang(int column,int row,GameObject item, XiaochuControler xiaochuControler,
			TopObjectType topType, int destoryCount, DataManager.TiledType tileType)
			:base(topType,item,destoryCount,xiaochuControler){
			this.setTiledType (tileType);
			this.setX(column);
			this.setY(row);
			this.setTopType(topType);
			if(item!=null&&item.GetComponent<TouchItem>()!=null)
			{
			item.GetComponent<TouchItem>().setContainer(this);
			}
		}

	}
}
