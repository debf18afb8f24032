/*
 * Abstract base for level tables held as string rows: subclasses supply the key row, the data rows
 * and lookup by row index and key name.
 */
using UnityEngine;
using CodeStage.AntiCheat.Storage;

public abstract class  CsvDataParent 
{
	public  abstract void print();
	public  abstract  string[] getKeyArray();
	public  abstract  string[][] getDataArray();
	public  abstract  int num();
	public  abstract  int keynum();
	int getTypeNum(string typeName){
		return -1;
	}
	public  abstract string getKeyFromData(string _data);
	public abstract string get(int num, string typeName);
	/// <summary>
	/// Reads the cell through get and parses it with int.Parse, which throws if the text is not an
	/// integer.
	/// </summary>
	public  int getInt(int num, string typeName){
		string data = get (num, typeName);
		return int.Parse(data);
	}

	public  abstract float getFloat(int num, string typeName);

}
