// Stand-in for the engine's Resources and PlayerPrefs (UnityEngine): files under src/Resources,
// copied beside the build, the prefabs that the start registers, and saved values in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		private static Dictionary<string, Object> mLoaded = new Dictionary<string, Object>();
		private static Dictionary<string, string> mFiles;

		/// <summary>The start registers each prefab; it leaves the scene and becomes an asset.</summary>
		public static void Register(string pPath, GameObject pPrefab)
		{
			Engine.MarkDestroyed(pPrefab);
			MarkAsset(pPrefab);
			mLoaded[pPath] = pPrefab;
		}

		private static void MarkAsset(GameObject pObj)
		{
			pObj.mDestroyed = false;
			pObj.mIsAsset = true;
			foreach (Component c in pObj.mComponents) c.mDestroyed = false;
			foreach (Transform child in pObj.transform.mChildren) MarkAsset(child.gameObject);
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found = Load(path);
			return systemTypeInstance.IsInstanceOfType(found) ? found : null;
		}

		// Found by its path without extension: text as TextAsset, images as Texture2D, sounds as
		// AudioClip; null where there is none.
		public static Object Load(string path)
		{
			Object found;
			if (mLoaded.TryGetValue(path, out found)) return found;
			if (mFiles == null)
			{
				mFiles = new Dictionary<string, string>();
				string root = Path.Combine(AppContext.BaseDirectory, "Resources");
				if (Directory.Exists(root))
					foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
					{
						string key = Path.ChangeExtension(Path.GetRelativePath(root, file), null).Replace('\\', '/');
						mFiles[key] = file;
					}
			}
			string fileName;
			if (!mFiles.TryGetValue(path, out fileName)) return null;
			switch (Path.GetExtension(fileName).ToLowerInvariant())
			{
				case ".png": found = new Texture2D(); break;
				case ".wav": found = new AudioClip(); break;
				default: found = new TextAsset { text = File.ReadAllText(fileName) }; break;
			}
			found.name = Path.GetFileNameWithoutExtension(fileName);
			found.mIsAsset = true;
			mLoaded[path] = found;
			return found;
		}
	}

	/// <summary>Kept in the file that PLAYERPREFS_FILE names (by default beside the build), so
	/// progress outlives a run.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> mValues;
		private static string mLoadedFrom;

		private static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.txt"); }
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (mValues == null || mLoadedFrom != FilePath)
				{
					mLoadedFrom = FilePath;
					mValues = new Dictionary<string, string>();
					if (File.Exists(mLoadedFrom))
						foreach (string line in File.ReadAllLines(mLoadedFrom))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) mValues[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return mValues;
			}
		}

		// Keys are kept with their kind, so a value read as another kind gives the default.
		private static string Get(string pKind, string pKey) { string v; return Values.TryGetValue(pKind + pKey, out v) ? v : null; }
		private static void Set(string pKind, string pKey, string pValue)
		{
			Values[pKind + pKey] = pValue;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in mValues) lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(mLoadedFrom, lines);
		}

		public static int GetInt(string key, int defaultValue = 0) { string v = Get("i:", key); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float defaultValue = 0) { string v = Get("f:", key); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return Get("s:", key) ?? defaultValue; }
		public static void SetInt(string key, int value) { Set("i:", key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set("f:", key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set("s:", key, value); }

		public static void DeleteAll()
		{
			Values.Clear();
			File.Delete(mLoadedFrom);
		}
	}
}
