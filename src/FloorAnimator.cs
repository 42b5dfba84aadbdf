/*
 * Drives the breaking apart of one floor object. Init collects the Animators on direct children
 * and recursively tints tagged child renderers from DataModel's palettes. PlayAnimator then
 * disables their colliders, plays the fall and schedules DestroySelf, which notifies DataModel
 * before removing the object. Init must run first, since it sets model.
 */
using System.Collections.Generic;
using UnityEngine;

public class FloorAnimator : MonoBehaviour {
	private int colorIndex = 0;
	
	private DataModel model;

	private List<Animator> animators = new List<Animator>();

	private List<MeshRenderer> safeRenders = new List<MeshRenderer>();
	private List<MeshRenderer> dangerRenders = new List<MeshRenderer>();

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Init(int color)
	{
		model = SingleInstance<DataModel>.Instance;
		for(int i = 0;i < transform.childCount; i++)
		{
			Animator animator = transform.GetChild(i).GetComponent<Animator>();
			if(animator != null)
			{
				animators.Add(animator);
			}
		}
		colorIndex = color;
		FindAllMeshRender(transform);
	}

	/// <summary>
	/// Colliders are switched off first so the falling pieces stop colliding. Speed is 1.2 normally
	/// and 2.5 with the accelerate buff or changeColor, and the object is removed after 0.6 or 0.3
	/// seconds to match. With changeColor, every piece turns one colour, and a throwaway object
	/// under Scene/Temp plays the break sound when sound is on.
	/// </summary>
	public void PlayAnimator(bool changeColor = false)
	{
		foreach(var item in safeRenders)
		{
			item.gameObject.GetComponent<MeshCollider>().enabled = false;
		}
		foreach(var item in dangerRenders)
		{
			item.gameObject.GetComponent<MeshCollider>().enabled = false;
		}

		foreach(Animator animator in animators)
		{
			animator.speed = 1.2f;
			if(model.haveAccelerateBuff || changeColor)
			{
				animator.speed = 2.5f;
			}
			animator.Play("falling");
		}
		
			if(model.haveAccelerateBuff || changeColor)
			{
				Invoke("DestroySelf",0.3f);
			}else
			{
				Invoke("DestroySelf",0.6f);
			}
		

		if(changeColor)
		{
			foreach(var item in safeRenders)
			{
				item.materials[0].color = Helper.ColorToOne(255,36,0);
			}

			foreach(var item in dangerRenders)
			{
				item.materials[0].color = Helper.ColorToOne(255,36,0);
			}
			GameObject temp = GameObject.Find("Scene/Temp");
			GameObject tempChild = new GameObject();
			tempChild.transform.localScale = new Vector3(0.01f,0.01f,0.01f);


			tempChild.AddComponent<DestroySelf>();
			tempChild.transform.parent = temp.transform;
			if(SingleInstance<LocalStoreManager>.Instance.sound == 1)
			{
				
				AudioSource audio = tempChild.gameObject.AddComponent<AudioSource>();
				var clip = SingleInstance<ResourceManager>.Instance.LoadSound(Define.ACCELERATE_BREAK_SOUND);
				audio.clip = clip;
				audio.Play();
			}
			
			
		}
		Transform luobo = transform.Find(Define.RADISH);
		if(luobo != null)
		{
			Destroy(luobo.gameObject);
		}
	}

	void DestroySelf()
	{
		model.afterScoreAniDelegate();
		Destroy(gameObject);
	}

	/// <summary>
	/// Classifies the children of trans, not trans itself, then recurses into each one; a leaf
	/// returns at once. Safe and danger renderers are stored and tinted from the palette at
	/// colorIndex, so colorIndex must be valid for both lists. Bottom and all other tags are left
	/// alone.
	/// </summary>
	void FindAllMeshRender(Transform trans)
	{
		
		if(trans.childCount == 0)
		{
			return;
		}
		
		
		MeshRenderer render = trans.GetComponent<MeshRenderer>();
		for(int i = 0;i < trans.childCount; i++)
		{
			render = trans.GetChild(i).gameObject.GetComponent<MeshRenderer>();
			if(render != null)
			{
				switch(trans.GetChild(i).gameObject.tag)
			{
				case Define.TAG_SAFE:
					safeRenders.Add(render);
					render.materials[0].color = model.safeColors[colorIndex];
					break;
				case Define.TAG_DANGER:
					dangerRenders.Add(render);
					render.materials[0].color = model.dangerColors[colorIndex];
					break;
				case Define.TAG_BOTTOM:
					break;
			}
			}
			
			FindAllMeshRender(trans.GetChild(i).transform);
		}
	}
}
