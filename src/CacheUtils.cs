/*
 * Reads and writes byte files in the platform temporary cache folder, treating files older than a
 * lifespan (default 30 days, by creation time) as expired.
 */
using System;
using System.IO;
using UnityEngine;

public static class CacheUtils {

	public static string GetFileCachePath(string fileName) {
		return Path.Combine(Application.temporaryCachePath, fileName);
	}

	public static byte[] GetFromCache(string fileName) {
		return GetFromCache(fileName, TimeSpan.FromDays(30));
	}

	public static byte[] GetFromCache(string fileName, TimeSpan lifeSpan) {
		byte[] bytes = null;
		string path = GetFileCachePath(fileName);
		if(File.Exists(path)) {
			// An expired file is deleted and null is returned, the same as for a missing file.
			if((DateTime.Now - File.GetCreationTime(path)) < lifeSpan) {
				bytes = File.ReadAllBytes(path);
			} else {
				File.Delete(path);
			}
		}
		return bytes;
	}

	public static bool PutInCache(string fileName, byte[] data, bool overwrite = false) {
		string path = GetFileCachePath(fileName);
		// Without overwrite, an existing file is kept and false is returned.
		if(overwrite || !File.Exists(path)) {
			File.WriteAllBytes(path, data);
			return true;
		} else {
			return false;
		}
	}
}
