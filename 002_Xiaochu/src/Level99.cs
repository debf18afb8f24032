/*
 * Holds another level as a table written into the code, with the same layout and lookups as the
 * other level classes. The constructor splits the key string and each data row on '|' into _AllKey
 * and _DataArray. get looks up a cell by row index and key name, and getFloat parses that cell.
 * Most rows have 7 fields, seven have 8, and the last three have 6, 4 and 4.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.Storage;
public class  Level99: CsvDataParent
{
	const string _csvAllKey="0|1|2|3|4|5|6";
	string[] _AllKey;
	string[][] _DataArray;
	string[] _csvDataArray=new string[]{"5|5|5|14|14|14|14","5|5|14|14|14|14|14","5|14|14|14|14|14|14","14|14|14|14|14|14|14","14|14|14|14|14|14|5","14|14|14|14|14|5|5","14|14|14|14|5|5|5","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","1|-1|-1|-1|-1|-1|-1","-1|1|-1|-1|-1|-1|-1","-1|-1|1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1|-1","-1|1|-1|-1|-1|-1|-1|-1","-1|-1|1|-1|-1|-1|-1|-1","-1|-1|-1|1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|-1|-1|-1|-1|-1","-1|-1|3|-1|-1|-1|-1","-1|3|3|3|-1|-1|-1","-1|-1|3|3|3|-1|-1","0|-1|-1|3|3|3|-1","0|0|-1|-1|3|-1|-1","0|0|0|-1|-1|-1|-1","13|6|4|0|0|0","0|0|1|25","666|2000|3000|-1"};
	public Level99 ()
	{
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
	/// Linear search of _AllKey: "0" to "6" give columns 0 to 6, and anything else gives -1.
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
	/// Returns the key of the column where _data first appears, scanning row by row; "5" is first
	/// found at row 0, column 0, so it gives "0". A value that is not found gives an empty string.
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
	/// A key get does not know returns "-1" instead of indexing the row.
	/// </summary>
	public override string get(int num, string typeName){
		int type = getTypeNum (typeName);
		if (type == -1) {
			return "-1";
		}
		string data = _DataArray [num] [type];
		return data;
	}
	public override float getFloat(int num, string typeName){
		string data = get (num, typeName);
		
		return float.Parse(data);
	}
}
