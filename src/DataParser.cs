using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;


public class DataParser {
//MAIN==CALL==Reads the dict form resources forlder
	public static Dictionary<string,Dictionary<string,string>> ReadRes(string resName){
		return ReadRes(resName, "\t");
	}
	
	public static Dictionary<string,Dictionary<string,string>> ReadRes(string resName, string delimiter){
		string strRead = ((TextAsset)Resources.Load(resName)).text;
		return parseDict(strRead, delimiter);
	}
	
//MAIN==CALL==Reads the dict either from PlayerPrefs or from resources
	public static Dictionary<string,Dictionary<string,string>> ReadPref(string resName){
		return ReadPref(resName, "\t");
	}
	
	public static Dictionary<string,Dictionary<string,string>> ReadPref(string resName, string delimiter){
		string strRead = readFile(resName);
		// A saved file in persistentDataPath wins; a missing or empty one falls back to the
		// Resources asset.
		if(strRead == string.Empty){return ReadRes(resName, delimiter);}
		return parseDict(strRead, delimiter);
	}
	
//PARSE=STRING=INTO=DICT=
	public static Dictionary<string,Dictionary<string,string>> parseDict(string strRead, string delimiter){
		
		//clean string of excess double qoutes and new lines in table data
		strRead = strRead.Replace("\\\"", string.Empty);
		strRead = strRead.Replace("\"", string.Empty);
		// Carriage returns are dropped so CRLF files split cleanly on '\n'.
		strRead = strRead.Replace("\r", string.Empty);
		
		Dictionary<string,Dictionary<string,string>> Dict = new Dictionary<string,Dictionary<string,string>>();
		List<string> keys = new List<string>();
		Dictionary<string, string> dataDict;
		
		string[] Rows = strRead.Split('\n');
		
		//Set Keys for dict
		keys = new List<string>(Rows[0].Split(delimiter[0]));
		//Strip out Trailing blank
		for(int i = keys.Count-1; i>0; i--){
			if(keys[i] == string.Empty){
				keys.RemoveAt(i);
			}
		}
		
		//format remaining rows into dict
		int rowKey = 0;
		for(int rowNum = 1; rowNum < Rows.Length; rowNum++)
		{
			
			//Split current row on delimiter
			string[] Cells = Rows[rowNum].Split(delimiter[0]);
			
			//do not add unless row has data - used for final blank readin on pref strings!
			if(Cells.Length>1 && Cells[0] != string.Empty){
				dataDict = new Dictionary<string, string>();
				
				//run through data keys and read dictionary values in
				for(int colNum = 0; colNum < keys.Count; colNum++)
				{	
					// A duplicate header name throws here.
					dataDict.Add(keys[colNum], stripQuotes(Cells[colNum]));
				}
				Dict.Add(""+rowKey, dataDict);
				rowKey++;
			}
		}
		
		return Dict;
	}
	
	
	private static string stripQuotes(string inStr){
		if(inStr == string.Empty){return string.Empty;}
		if(inStr.Substring(0, 1) == "\""){
			return inStr.Substring(1, inStr.Length-2);
		}
		return inStr;
	}
	
	public static void SaveDict(string resName, Dictionary<string,Dictionary<string,string>> data){
		float startTime = Time.time;//===TIME=
		string newFile = string.Empty;
		string  keys = string.Empty;
		
		bool doKeys=false;
		
		// The header comes from the first row's key order; later rows are written in their own
		// order and must share the same columns. Empty data writes an empty file, which ReadPref
		// treats as missing.
		foreach( KeyValuePair<string,Dictionary<string,string>> LV1 in data )
		{
			int col = 0;
			// Each row starts with a newline, so the header comes first and there is no trailing
			// newline.
			newFile += "\n";
			foreach( KeyValuePair<string,string> entry in LV1.Value )
			{
				if(!doKeys){
					//set keys
					if(col != 0){keys += "\t";}
					keys += entry.Key;
				}
							
				if(col != 0){newFile += "\t";}
				newFile += entry.Value;
				
				col++;
			}
			doKeys=true;
		}
		
		writeFile(resName, (keys+newFile));
		Debug.Log("Wrote " + resName + " : Time=" + (Time.time-startTime));//-TIME=
	}
	
	public static void DumpDict(Dictionary<string,Dictionary<string,string>> aDict){
	}
	
	public static void writeFile(string resName, string data){
		string filePath = Application.persistentDataPath + "/" + resName;
		if(File.Exists(filePath)){File.Delete(filePath);}
		
		File.WriteAllText(filePath, data);
	}
	
	public static string readFile(string resName){
		string filePath = Application.persistentDataPath + "/" + resName;
		
		
		if(!File.Exists(filePath)){
			return string.Empty;
		}
		
		return File.ReadAllText(filePath);
	}
}
