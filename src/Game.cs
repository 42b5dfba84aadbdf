/*
 * Boots the game. Start initializes every manager singleton in a fixed order and opens the lobby
 * window, and after that each physics step is forwarded to LifeManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Game : MonoBehaviour
{
	public GameObject tower;
	private bool inited=false;

	void Start()
	{
		Init();
		Work();
	}
	
	void Init()
	{
		inited = false;
		SingleInstance<AdManager>.Instance.Init();
		SingleInstance<ResourceManager>.Instance.Init();
		SingleInstance<LifeManager>.Instance.Init();
		SingleInstance<XmlManager>.Instance.Init();
		SingleInstance<WindowsManger>.Instance.Init();
		SingleInstance<DataModel>.Instance.Init();
		// LocalStoreManager.Init writes into DataModel and FlurryManager.Init reads loginCount, so
		// this order must hold.
		SingleInstance<LocalStoreManager>.Instance.Init();
		SingleInstance<FlurryManager>.Instance.Init();
		
		inited = true;
	}
	void Work()
	{
		SingleInstance<WindowsManger>.Instance.Show("LobbyWindow");

	}

	void FixedUpdate()
	{
		if (inited)
		{
			SingleInstance<LifeManager>.Instance.Tick(Time.fixedDeltaTime);
		}
	}

	/// <summary>
	/// Reports Logout on pause and Login on resume, with gameStatus "2" when an ad is playing.
	/// </summary>
	void OnApplicationPause(bool pause)
    {
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("initiative", "2");
		dict.Add("gameStatus", SingleInstance<AdManager>.Instance.IsPlayingAd() ? "2" : "1");
		SingleInstance<FlurryManager>.Instance.Log(pause ? "Logout" : "Login", pause ? Action.LoginOut : Action.Login, dict);
    }
}
