/*
 * DoJa loader: reads a text file from the resources (path under the resource root, extension
 * dropped as Unity's Resources wants), keeping its line endings.
 */
using System;
using UnityEngine;

public class tips_Doja_load {

	public String load_txt(String path) {
		return Resources.Load<TextAsset>(Etc.getRootPath() + path.Substring(0, path.LastIndexOf('.'))).text;
	}
}
