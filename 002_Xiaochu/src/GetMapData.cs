/*
 * Builds a level object by reflection from the class named "Level" plus the given string, then
 * slices its rows into grids. Rows 0–6 are the pattern, 7–14 the 8×7 vertical hints, 15–21 the 7×8
 * horizontal hints, 22–28 the skill preset and 29–35 the correct skill pattern. Rows 36–38 hold
 * the settings and star values. Cells are read with getInt, using the column number as the key
 * string.
 */
using UnityEngine;
using System.Reflection;

public class GetMapData
{

	private Assembly assembly;

	private CsvDataParent lv;


	public GetMapData(string level)
	{
		//获取dll文件的Assembly对象
		assembly = Assembly.GetExecutingAssembly();

		string leveldllname = "Level" + level;

		// CreateInstance returns null when no type of that name exists, and the as-cast gives null
		// for a type that isn't a CsvDataParent, so lv can be null here.
		lv = assembly.CreateInstance(leveldllname) as CsvDataParent;

	}

	//获取图案数组
	public int[,] GetTitleArray()
	{
		int[,] _matrix = new int[7, 7];

		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				_matrix[i, j] = lv.getInt(i, j + "");

			}

		}

		return _matrix;
	}

	//垂直提示数组
	public int[,] GetVTitleArray()
	{
		int[,] _matrix = new int[8, 7];

		for (int i = 7; i >= 7 && i < 15; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				_matrix[i - 7, j] = lv.getInt(i, j + "");

			}

		}

		return _matrix;
	}

	//水平提示数组
	public int[,] GetHTitleArray()
	{
		int[,] _matrix = new int[7, 8];

		for (int i = 15; i >= 15 && i < 22; i++)
		{
			for (int j = 0; j < 8; j++)
			{
				_matrix[i - 15, j] = lv.getInt(i, j + "");

			}

		}

		return _matrix;
	}

	//找技能预设
	public int[,] GetTitleSkill()
	{
		int[,] _matrix = new int[7, 7];

		for (int i = 22; i >= 22 && i < 29; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				_matrix[i - 22, j] = lv.getInt(i, j + "");

			}

		}

		return _matrix;
	}

	//找技能技能正确图案
	public int[,] GetTitleTop()
	{
		int[,] _matrix = new int[7, 7];

		for (int i = 29; i >= 29 && i < 36; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				_matrix[i - 29, j] = lv.getInt(i, j + "");

			}

		}

		return _matrix;
	}

	//游戏设置
	public int[] GetGameSetting()
	{
		int[] _matrix = new int[10];

		// Row 36 fills slots 0–5 and row 37 fills slots 6–9; with Level1 the cells are 0,6,0,0,0,0
		// and then 0,0,1,15.
		for (int j = 0; j < 6; j++)
		{
			_matrix[j] = lv.getInt(36, j + "");

		}

		for (int j = 0; j < 4; j++)
		{
			_matrix[j + 6] = lv.getInt(37, j + "");

		}

		return _matrix;
	}


    //星星和属性
    public int[] GetStarAndAttri()
    {
        int[] _matrix = new int[4];

        for (int j = 0; j < 4; j++)
        {
            _matrix[j] = lv.getInt(38, j + "");

        }

        return _matrix;
    }

}
