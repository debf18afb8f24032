/*
 * Describes one level with '|'-separated text rows that the constructor splits into a jagged
 * string table. Callers fetch a cell by row number and by a key "0" to "6" that names the column.
 * Fixed codes sit among the 14s of the seven board rows, and goal, step and score rows close the
 * table.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.Storage;
/// <summary>
/// Level 8: random pieces, diamonds (code 6) at cells (column,row) 3,1 and 3,5 and fixed leaves at 2-4,0; targets 14 water drops and 2 diamonds in 20 steps.
/// </summary>
public class  Level8: CsvDataParent
{
	const string _csvAllKey="0|1|2|3|4|5|6";
	string[] _AllKey;
	string[][] _DataArray;
	/// <summary>
	/// The split rows vary in width. The board rows have seven cells and some filler rows eight,
	/// while the goal row has six and the step and score rows four.
	/// </summary>
	string[] _csvDataArray=new string[]{"14|14|14|14|14|14|14","14|14|14|14|14|14|14","0|14|14|14|14|14|14","0|6|14|14|14|6|14","0|14|14|14|14|14|14","14|14|14|14|14|14|14","14|14|14|14|14|14|14","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","1|14|6|2|0|0","0|0|1|20","666|900|1200|-1"};
	public Level8 ()
	{
		// Each key's index is the same as its digit.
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
	/// <summary>
	/// Returns the array itself, so the caller and this object share one table.
	/// </summary>
	public override string[][] getDataArray(){
		return _DataArray;

	}

	/// <summary>
	/// Counts the board, filler and settings rows together.
	/// </summary>
	public override int num(){
		return _DataArray.Length;
	}

	public override int keynum(){
		return _AllKey.Length;
	}


	/// <summary>
	/// Compares keys in order and returns the first equal index, or -1 if no key is equal.
	/// </summary>
	int getTypeNum(string typeName){
		for (int i = 0; i < keynum (); i++) {
			if (_AllKey [i] == typeName) {
				return i;
			}
		}
		return -1;
	}
	public override string getKeyFromData(string _data){
		int row = _DataArray.Length;
		// Row 0's width of seven bounds the scan of each row, and the first equal cell decides.
		// Rows 0 to 2 hold no "6", but row 3 does at column 1, so getKeyFromData("6") returns "1".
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
	
	public override string get(int num, string typeName){
		int type = getTypeNum (typeName);
		// An unlisted key gives "-1", the same text as a filler cell.
		if (type == -1) {
			return "-1";
		}
		// num must be within num(), and the key's index within the row. get(num()-3, "1") on
		// "1|14|6|2|0|0" returns "14", while key "5" on "0|0|1|20" is past its end.
		string data = _DataArray [num] [type];
		return data;
	}

	public override float getFloat(int num, string typeName){
		string data = get (num, typeName);

		// The cell parses as a float, giving 14f for "14" and -1f for "-1".
		return float.Parse(data);
	}
}
