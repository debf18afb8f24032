/*
 * Stores the level table as literal strings, 39 rows of pipe-separated cells, which the
 * constructor splits once into _DataArray. Lookups take a row index and a key. get finds the key's
 * column through getTypeNum and returns the raw cell text, getFloat parses that text, and
 * getKeyFromData searches for a cell value and returns its column key. Most rows have seven cells,
 * rows 15–21 have eight, and the last three rows have six, four and four.
 */
using UnityEngine;



public class Level10 : CsvDataParent
{
    /// <summary>
    /// The keys are "0" through "6", matched with string equality, so any other key string,
    /// including "7", yields column -1.
    /// </summary>
    const string _csvAllKey = @"0|1|2|3|4|5|6";

    private string[] _AllKey;
    private string[][] _DataArray;
    private string[] _csvDataArray = new string[]   {                  
"-1|-1|-1|-1|5|5|5",

"-1|10|10|10|10|5|5",

"-1|10|2|2|2|2|4",

"-1|10|2|0|0|3|0",

"-1|10|2|2|2|2|0",

"-1|10|10|10|10|5|5",

"-1|-1|-1|-1|5|5|5",

"-1|-1|-1|-1|-1|-1|-1",

"-1|-1|-1|-1|-1|-1|-1",

"-1|-1|-1|-1|-1|-1|-1",

"-1|-1|-1|-1|-1|-1|-1",

"-1|-1|-1|-1|-1|-1|-1",

"-1|-1|-1|-1|-1|-1|-1",

"-1|-1|-1|-1|-1|-1|-1",

"-1|-1|-1|-1|-1|-1|-1",

"-1|-1|-1|-1|-1|-1|-1|-1",

"-1|-1|-1|-1|-1|-1|-1|-1",

"-1|-1|-1|-1|-1|-1|-1|-1",

"-1|-1|-1|-1|-1|-1|-1|-1",

"-1|-1|-1|-1|-1|-1|-1|-1",

"-1|-1|-1|-1|-1|-1|-1|-1",

"-1|-1|-1|-1|-1|-1|-1|-1",

"0|-1|-1|-1|-1|-1|-1",

"0|-1|-1|-1|-1|-1|-1",

"0|-1|-1|-1|-1|-1|-1",

"0|-1|-1|-1|-1|-1|-1",

"0|-1|-1|-1|-1|-1|-1",

"0|-1|-1|-1|-1|-1|-1",

"0|-1|-1|-1|-1|-1|-1",

"-1|-1|-1|-1|-1|-1|-1",

"-1|-1|-1|-1|-1|-1|-1",

"-1|-1|-1|-1|-1|-1|-1",

"-1|-1|-1|-1|-1|-1|-1",

"-1|-1|-1|-1|-1|-1|-1",

"-1|-1|-1|-1|-1|-1|-1",

"-1|-1|-1|-1|-1|-1|-1",

"5|7|0|0|0|0",

"0|0|1|20",

"666|777|888|-1"
 };


    public Level10()
    {

        // _AllKey must be filled before any lookup, since getTypeNum and keynum both read it.
        _AllKey = _csvAllKey.Split('|');

        int arrayNum = _csvDataArray.Length;

        _DataArray = new string[arrayNum][];

        for (int i = 0; i < arrayNum; i++)
        {

            _DataArray[i] = _csvDataArray[i].Split('|');

        }

    }

    //打印矩阵
    public override void print()
    {

        int arrayNum = _DataArray.Length;

        int len = _DataArray[0].Length;

        for (int i = 0; i < arrayNum; i++)
        {
            string tmpstr = i + "row: ";
            for (int w = 0; w < len; w++)
            {
                tmpstr += _DataArray[i][w] + " ";
            }

        }


    }


    public override string[] getKeyArray()
    {
        return _AllKey;
    }

    public override string[][] getDataArray()
    {

        return _DataArray;
    }

    //取得行数
    public override int num()
    {
        return _DataArray.Length;
    }

    //取得列数
    public override int keynum()
    {

        return _AllKey.Length;

    }

    private int getTypeNum(string typeName)
    {
        for (int i = 0; i < keynum(); i++)
        {
            if (_AllKey[i] == typeName)
            {
                return i;
            }

        }

        return -1;
    }

    public override string getKeyFromData(string _data)
    {

        int arrayNum = _DataArray.Length;

        int len = _DataArray[0].Length;

        for (int i = 0; i < arrayNum; i++)
        {

            for (int w = 0; w < len; w++)
            {
                // Rows are searched in order and the first equal cell wins: "10" is first met in
                // row 1, column 1, so the key returned is "1".
                if (_DataArray[i][w].Equals(_data))
                {
                    return _AllKey[w];
                }
            }

        }

        return string.Empty;


    }

    //取得值
    public override string get(int num, string typeName)
    {
        int type = getTypeNum(typeName);

        if (type == -1)
        {
            return "-1";
        }

        // Example: get(37, "3") returns "20" from row 37; the row index isn't range-checked.
        return _DataArray[num][type];

    }



    public override float getFloat(int num, string typeName)
    {
        string data = get(num, typeName);

        return float.Parse(data);

    }

}
