/*
 * Parses DragonBones data from JSON text via MiniJSON. parseDragonBonesData then uses a shared
 * static parser: the binary one for byte arrays and the object one otherwise.
 */
using System.Collections.Generic;
using DragonBones;
using Facebook.MiniJSON;

public static class DragonBonesParser {

	/// <summary>
	/// The default scale is 0.01 here, while parseDragonBonesData defaults to 1.
	/// </summary>
	public static DragonBonesData loadDragonBonesDataFromJSON(string dragonBonesJSON, float scale = 0.01f){
		/// Deserializes from json text to data.
		var data = (Dictionary<string,object>)Json.Deserialize(dragonBonesJSON);

		DragonBonesData resultData = parseDragonBonesData(data, scale);
		return resultData;
	}
	static readonly BinaryDataParser binaryParser = new BinaryDataParser();
    static readonly ObjectDataParser dataParser = new ObjectDataParser();
	static DragonBonesData parseDragonBonesData(object rawData, float scale = 1f) {
		var dataParser = rawData is byte[] ? DragonBonesParser.binaryParser : DragonBonesParser.dataParser;
		DragonBonesData data = dataParser.ParseDragonBonesData(rawData, scale);

		return data;
	}

}
