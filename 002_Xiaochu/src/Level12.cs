/*
 * Holds one level's table as pipe-separated strings, which the constructor splits once into a
 * jagged array. Lookups then go by row number and column key. The keys are the strings "0" to "6",
 * so a key name selects the column at that index. Callers read cells with get or getFloat, or map
 * a cell value back to its column key with getKeyFromData.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.Storage;
/// <summary>
/// Level 12: random pieces, a fruit basket of 5 (top code 45) over a fixed leaf at cell (column,row) 3,2, with fixed leaves at 2,2-3 and 4,2-3; targets 18 mushrooms and 1 basket in 22 steps.
/// </summary>
public class  Level12: CsvDataParent
{
	const string _csvAllKey="0|1|2|3|4|5|6";
	string[] _AllKey;
	string[][] _DataArray;
	/// <summary>
	/// Board code rows come first, then rows of -1 (one of them carrying 45), then three shorter
	/// rows at the end. Rows hold seven, eight, six or four entries, and no key reaches an eighth.
	/// </summary>
	string[] _csvDataArray=new string[]{"14|14|14|14|14|14|14","14|14|14|14|14|14|14","14|14|0|0|14|14|14","14|14|0|14|14|14|14","14|14|0|0|14|14|14","14|14|14|14|14|14|14","14|14|14|14|14|14|14","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|45|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","4|18|9|1|0|0","0|0|1|22","666|1000|1400|-1"};
	public Level12 ()
	{
		// Splitting happens once here, so lookups index arrays without reparsing; entries stay
		// untrimmed strings.
		_AllKey = _csvAllKey.Split(new Char [] { '|' });
		int row = _csvDataArray.Length;
		_DataArray = new string[row][];
		for (int i = 0; i < row; i++) {
			_DataArray [i] = _csvDataArray [i].Split (new Char [] { '|' });
		}

	}

	public override void print ()
	{
		int row = _DataArray.Length;
		int colum = _DataArray[0].Length;
		for (int i = 0; i < row; i++) {
			string line=i+"row: ";
			for (int j = 0; j < colum; j++) {
				line=line+_DataArray [i] [j] + " ";
			}
		}
	}

	public override string[] getKeyArray(){
		return _AllKey;
		
	}
	public override string[][] getDataArray(){
		return _DataArray;

	}

	public override int num(){
		return _DataArray.Length;
	}

	public override int keynum(){
		return _AllKey.Length;
	}


	/// <summary>
	/// Linear search that returns -1 for a name not among the keys.
	/// </summary>
	int getTypeNum(string typeName){
		for (int i = 0; i < keynum (); i++) {
			if (_AllKey [i] == typeName) {
				return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// Returns the key of the first cell equal to _data, scanning rows top down and columns left to
	/// right across row 0's width. For example, "0" is first met in row 2, column 2, giving "2".
	/// </summary>
	public override string getKeyFromData(string _data){
		int row = _DataArray.Length;
		int colum = _DataArray[0].Length;
		for (int i = 0; i < row; i++) {
			for (int j = 0; j < colum; j++) {
				if(_DataArray[i][j].Equals(_data)){
					return _AllKey[j];
				}
			}
		}
		return string.Empty;
	} 
	
	/// <summary>
	/// num must be below num(). An unknown key yields "-1", the same text the filler rows hold.
	/// </summary>
	public override string get(int num, string typeName){
		int type = getTypeNum (typeName);
		if (type == -1) {
			return "-1";
		}
		string data = _DataArray [num] [type];
		return data;
	}

	/// <summary>
	/// float.Parse of the cell text; e.g. getFloat(num() - 3, "3") reads "1" from 4|18|9|1|0|0 and
	/// returns 1.
	/// </summary>
	public override float getFloat(int num, string typeName){
		string data = get (num, typeName);

		return float.Parse(data);
	}
}
