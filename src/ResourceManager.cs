/*
 * Loads prefabs and audio clips from Resources by short key and caches them per key. Init
 * registers explicit key-to-path maps, then preloads every registered entry. Unregistered keys
 * fall back to the Prefab/ or Sound/ folder followed by the key. InstanceObj clones the cached
 * prefab and returns null when loading failed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager : SingleInstance<ResourceManager> {

	private Dictionary<string, string> dicObjPath = new Dictionary<string, string> ();

	private Dictionary<string, string> dicSoundPath = new Dictionary<string, string> ();

	private Dictionary<string, GameObject> dicObj = new Dictionary<string, GameObject> ();

	private Dictionary<string, AudioClip> dicSound = new Dictionary<string, AudioClip> ();

	public void Init(){
		Register ();
		InitLoad ();
	}
	
	public GameObject InstanceObj(string res){
		GameObject prefab = LoadObj (res);
		if (prefab != null) {
			return GameObject.Instantiate (prefab);
		}
		return null;
	}

	public GameObject LoadObj(string res){

		// A cached null from a failed load falls through and retries the load on the next call.
		if (dicObj.ContainsKey(res) && dicObj[res] != null)
			return dicObj[res];

		if (dicObjPath.ContainsKey(res)){
			GameObject obj = (GameObject)Resources.Load(dicObjPath[res]);
			dicObj[res] = obj;
			return obj;
		}
		else{
			GameObject obj = (GameObject)Resources.Load("Prefab/"+ res);
			dicObj[res] = obj;
			return obj;
		}
	}

	public AudioClip LoadSound(string res){
		if (dicSound.ContainsKey(res) && dicSound[res] != null)
			return dicSound[res];
		
		if (dicSoundPath.ContainsKey(res)){
			AudioClip obj = (AudioClip)Resources.Load(dicSoundPath[res], typeof(AudioClip));
			dicSound[res] = obj;
			return obj;
		}
		else{
			AudioClip obj = (AudioClip)Resources.Load("Sound/"+ res, typeof(AudioClip));
			dicSound[res] = obj;
			return obj;
		}
	}

	/// <summary>
	/// Destroys the cached object and drops its key, so the next load goes back to Resources.
	/// </summary>
	public void DestroyObj(string res){
		if (dicObj.ContainsKey(res) && dicObj[res] != null){
			GameObject.Destroy(dicObj[res]);
			dicObj.Remove(res);
		}
	}
	
	/// <summary>
	/// 资源路径注册
	/// </summary>
	private void Register(){
		// Replaces the field dictionaries, so Register must run before InitLoad reads them.
		dicObjPath = new Dictionary<string, string> {
			{ "LobbyWindow", "Prefab/LobbyWindow"},{ "101", "Prefab/101"},{ "102", "Prefab/102"},{ "103", "Prefab/103"},
			{ "104", "Prefab/104"},{ "105", "Prefab/105"},{ "106", "Prefab/106"},{ "107", "Prefab/107"},
			{ "108", "Prefab/108"},
		};

		dicSoundPath = new Dictionary<string, string> {
			{ "back", "Sound/back"},{ "gameover", "Sound/gameover"},{ "normalcollider", "Sound/normalcollider"},
			{ "radish", "Sound/radish"},{ "victory", "Sound/victory"},{ "break", "Sound/break"},
		};
	}
	
	private void InitLoad(){
		foreach (KeyValuePair<string, string> kvp in dicObjPath) {
			LoadObj(kvp.Key);
		}
		foreach (KeyValuePair<string, string> kvp in dicSoundPath) {
			LoadSound(kvp.Key);
		}
	}
}
