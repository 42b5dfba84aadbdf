/*
 * Drives the falling ball. Each physics step adds to a vertical speed, keeps the ball at a fixed x
 * and z, and stops it at a floor height; any drop below that height goes to the shared DataModel's
 * falling listeners instead. Collisions choose the outcome by tag: bounce, break the current
 * floor, gain a speed buff, or end the game through the model. State is split between private
 * fields and DataModel counters such as breakCount and haveAccelerateBuff. The model's start and
 * revival callbacks reset both before play resumes.
 */
using UnityEngine;


public class Ball : MonoBehaviour {

	public Transform trans;
	public Animator animator;
	public Rigidbody rigid;
	public GameObject fallingEffect;
	public ParticleSystem colliderEffect;
	public GameObject accelerateEffect;
	public ParticleSystem diedEffect;
	public ParticleSystem markEffect;
	public AudioSource audioSource;
	public AudioSource accelerateAudioSource;
	
	/// <summary>
	/// Speeds are units per physics step. A bounce sets the vertical speed to the negation of this
	/// value, 0.09 upward.
	/// </summary>
	public const float InitSpeedValue = -0.09f;

	/// <summary>
	/// Added once per unpaused step. From a 0.09 bounce, the ball rises for about 17 steps before
	/// the apex pause.
	/// </summary>
	public const float speedAccValue = -0.005f;
	public const float maxSpeedValue = -0.11f;
	public const float superMaxSpeedValue = -0.13f;
	private const float BALL_X_BOUNDS = 6.42f;
	/// <summary>
	/// Lowest local height the ball reaches. Any drop below it is passed to the model instead of
	/// moving the ball.
	/// </summary>
	private const float BALL_Y_BOUNDS = 7.74f;
	private const float BALL_Z_BOUNDS = -28.0f;

	private const float SHAKE_DELAY = 0.02f;
	private const int SHAKE_TIME = 1;

	/// <summary>
	/// Shake reads this value when the delayed Invoke fires, so each caller sets it just before
	/// scheduling.
	/// </summary>
	private int shakeLength = 10;
	private Vector3 currentSpeed;
	private int accelerateCount;
	
	private DataModel model;
	private float currentY;
	private bool gameOver;
	private bool win;

	/// <summary>
	/// Counts steps held at the top of a bounce. Zero means the ball is not paused.
	/// </summary>
	private int pauseCount;
	
	void Start () {
		model = SingleInstance<DataModel>.Instance;
		model.startGameDelegate += OnStartGame;
		model.revivalGameDelegate += OnRevivalGame;
		Reset ();
	}

	public void Reset(){
		win = false;
		gameOver = false;
		accelerateCount = 0;
		fallingEffect.SetActive (true);
		accelerateEffect.SetActive (false);
		currentSpeed = new Vector3 (0,InitSpeedValue,0);
		trans.localPosition = new Vector3 (Define.BALL_BORN_X, Define.BALL_BORN_Y, Define.BALL_BORN_Z);
		transform.gameObject.GetComponent<CapsuleCollider> ().enabled = true;
		transform.gameObject.GetComponent<Rigidbody> ().isKinematic = false;
	}
	
	void OnStartGame (string levelId){
		Reset ();
	}

	void OnRevivalGame(string levelId){
		win = false;
		// DataModel.RevivalGame zeroes breakCount before raising this callback. Raising it to
		// BREAK_COUNT here makes the first landing a break, so a danger tile counts as safe.
		model.breakCount = Define.BREAK_COUNT;
		gameOver = false;
		accelerateCount = 0;
		fallingEffect.SetActive (true);
		accelerateEffect.SetActive (false);
		currentSpeed = new Vector3 (0,speedAccValue,0);
		// Restarts from height 10 with a slow -0.005 speed, not from the born position used by
		// Reset.
		trans.localPosition = new Vector3 (BALL_X_BOUNDS, 10.0f, Define.BALL_BORN_Z);
		transform.gameObject.GetComponent<CapsuleCollider> ().enabled = true;
		transform.gameObject.GetComponent<Rigidbody> ().isKinematic = false;
	}

	void FixedUpdate () {
		// After a win or loss the ball stops moving, and the accelerate sound is stopped on every
		// step.
		if (gameOver) {
			StopAccelerateSound();
			fallingEffect.SetActive (false);
			accelerateEffect.SetActive (false);
			fallingEffect.SetActive (false);
			return;
		}

		// Catches the step where upward speed would cross zero. Speed is pinned to 0 and the pause
		// starts at 1.
		if (currentSpeed.y > 0 && currentSpeed.y + speedAccValue <= 0){
			pauseCount = 1;
			currentSpeed.y = 0;
			return;
		}
		// Trace: the crossing step and the steps with pauseCount 1, 2 and 3 all return, so four
		// steps are held. At 4 the counter resets and motion resumes.
		if (0 < pauseCount && pauseCount <= 4){
			if (pauseCount < 4){
				pauseCount ++;
				return;
			}else{
				pauseCount = 0;
			}
		}

		currentSpeed.y += speedAccValue;

		// Uses Max because falling speeds are negative; -0.115 clamps to -0.11.
		currentSpeed.y = Mathf.Max(currentSpeed.y, maxSpeedValue);
		
		EffectHandler ();

		bool breakFloor = false;
		currentY = trans.localPosition.y + currentSpeed.y;
		
		// Below 7.74 the ball is pinned there, and the unclamped height and the speed go to the
		// model's falling listeners.
		if (currentY < BALL_Y_BOUNDS) {
			model.SetBallTrans(currentY, currentSpeed, true);
			currentY = BALL_Y_BOUNDS;
			breakFloor = true;
		}

		Vector3 sourcePosition = transform.position;
		// TransformPoint applies rotation and scale, so the velocity is the local forward axis
		// scaled by the speed. The position is then set directly anyway.
		Vector3 targetPosition = transform.TransformPoint(Vector3.forward * currentSpeed.y);
		rigid.velocity = targetPosition - sourcePosition;
		
		trans.localPosition = new Vector3(BALL_X_BOUNDS,currentY,BALL_Z_BOUNDS);
		model.ballY = trans.localPosition.y;

		// With no overshoot, listeners still get a call every step, with the resting height and
		// zero distance.
		if (!breakFloor)
			model.SetBallTrans (BALL_Y_BOUNDS,Vector3.zero, true);
	}

	/// <summary>
	/// 下落火焰和加速火焰的效果管理
	/// </summary> 
	private void EffectHandler(){
		// Runs only while falling without the buff; rising, paused or buffed steps leave both
		// effects unchanged.
		if (currentSpeed.y < 0 && !model.haveAccelerateBuff) {
			if (currentSpeed.y <= InitSpeedValue && currentSpeed.y >= maxSpeedValue){
				// A breakCount above 2 swaps to the accelerate flame and its sound.
				if (model.breakCount > 2){
					if (fallingEffect.activeSelf == true) {
						fallingEffect.SetActive (false);
					}
					
					if (accelerateEffect.activeSelf == false) {
						accelerateEffect.SetActive (true);
						PlayAccelerateSound(Define.ACCELERATE_SOUND);
					}
				}
				else{
					if (accelerateEffect.activeSelf == true) {
						accelerateEffect.SetActive (false);
						StopAccelerateSound();
					}
					if (fallingEffect.activeSelf == false ) {
						fallingEffect.SetActive (true);
					}
					
					float scaleValue = (currentSpeed.y - maxSpeedValue)*20;

					scaleValue = 0.3f;
					// Z scale becomes 0.15 + 0.3 = 0.45, longer than the 0.15 used for slow falls.
					fallingEffect.transform.localScale = new Vector3(0.4f, 0.5f, 0.15f + scaleValue);
				}
			}else if (currentSpeed.y < maxSpeedValue){
				if (fallingEffect.activeSelf == true) {
					fallingEffect.SetActive (false);
				}
				
				if (accelerateEffect.activeSelf == false) {
					accelerateEffect.SetActive (true);
					PlayAccelerateSound(Define.ACCELERATE_SOUND);
				}
			}else{
				if (accelerateEffect.activeSelf == true) {
					accelerateEffect.SetActive (false);
					StopAccelerateSound();
				}
				// Speeds between 0 and -0.09 keep the short flame; its scale resets only when it
				// is re-enabled.
				if (fallingEffect.activeSelf == false ) {
					fallingEffect.SetActive (true);
					fallingEffect.transform.localScale = new Vector3(0.5f, 0.5f, 0.15f);
				}
			}
		}
	}


	/// <summary>
	/// Called by name through Invoke, so renaming it stops the shakes with no compile error.
	/// </summary>
	private void Shake(){
		SingleInstance<AdManager>.Instance.Shake (shakeLength);
	}

	void OnCollisionEnter(Collision collision) {
		if (gameOver)
			return;

		// Ignores further hits on the floor being broken, found by its grandparent's name. Each
		// hit collider therefore needs two parents or this line throws.
		if (model.breakFloorName == collision.gameObject.transform.parent.parent.name)
			return;
		
		if(collision.collider.tag == Define.TAG_ACCELERATE){//奖励
			AccelerateCollider (collision.collider.gameObject);
		}
		else if (collision.collider.tag == Define.TAG_BOTTOM){//胜利
			BottomCollider();
		}
		else if (collision.collider.tag == Define.TAG_DANGER){//危险
			// A danger tile counts as safe under the buff or once breakCount reaches BREAK_COUNT.
			if (model.haveAccelerateBuff || model.breakCount >= Define.BREAK_COUNT){
				SafeCollider(collision);
			}else{
				DangerCollider();
			}
		}
		else if (collision.collider.tag == Define.TAG_SAFE){//安全
			SafeCollider(collision);
		}
	}

	private void OnCollisionExit (Collision collision) {
		
	}

	private void OnCollisionStay (Collision collision) {

	}

	/// <summary>
	/// 安全碰撞
	/// </summary>
	/// <param name="collision">Collision.</param>
	private void SafeCollider(Collision collision){

		// Under the buff the speed is untouched, and each new grandparent name breaks once until
		// accelerateFloor reaches ACCELERATE_FLOOR. After that the buff ends with a normal bounce.
		if (model.haveAccelerateBuff) {
			model.breakCount = 0;
			if (model.accelerateFloor < Define.ACCELERATE_FLOOR) {
				string str = collision.collider.gameObject.transform.parent.parent.name;
				if (model.breakFloorName != str){
					shakeLength = 5;
					Invoke ("Shake", SHAKE_DELAY);
					model.breakFloorName = str;
					// Called without a null check, so something must subscribe to
					// breakdownDelegate before the first break.
					model.breakdownDelegate();
				}
			} else {
				model.accelerateFloor = 0;
				model.haveAccelerateBuff = false;
				currentSpeed.y = -InitSpeedValue;
				animator.Play ("balling", 0, 0f);
				if (accelerateEffect.activeSelf == true) {
					accelerateEffect.SetActive (false);
					StopAccelerateSound();
				}
				if (fallingEffect.activeSelf == false) {
					fallingEffect.SetActive (true);
				}
				fallingEffect.transform.localScale = new Vector3(0.5f, 0.5f, 0.15f);
				colliderEffect.transform.localPosition = this.transform.localPosition;
				markEffect.transform.localPosition = this.transform.localPosition;
				colliderEffect.Play ();
				markEffect.Play ();
				shakeLength = 1;
				Invoke ("Shake", SHAKE_DELAY);
			}
		} else {
			// Plain bounce: speed flips to +0.09 and the landing effects play at the ball's
			// position.
			currentSpeed.y = -InitSpeedValue;
			animator.Play ("balling", 0, 0f);
			if (accelerateEffect.activeSelf == true) {
				accelerateEffect.SetActive (false);
				StopAccelerateSound();
			}
			if (fallingEffect.activeSelf == false) {
				fallingEffect.SetActive (true);
			}
			fallingEffect.transform.localScale = new Vector3(0.5f, 0.5f, 0.15f);
			colliderEffect.transform.localPosition = this.transform.localPosition;
			markEffect.transform.localPosition = this.transform.localPosition;
			colliderEffect.Play ();
			markEffect.Play ();
            if (model.breakCount >= Define.BREAK_COUNT) {
                string str = collision.collider.gameObject.transform.parent.parent.name;
                if (model.breakFloorName != str)
                {
                    shakeLength = 5;
					Invoke("Shake", SHAKE_DELAY);
					model.breakFloorName = str;
					model.breakdownDelegate();
                }
            } else {
				shakeLength = 1;
				Invoke("Shake", SHAKE_DELAY);
				PlaySound (Define.NORMAL_COLLIDER_SOUND);
			}
            // Cleared last so the break check above still sees the count built up before this
            // landing.
            model.breakCount = 0;
		}
	}


	private void DangerCollider(){
		currentSpeed.y = -InitSpeedValue;
		// With the collider off, no more collision callbacks arrive; Reset and revival re-enable
		// it.
		transform.gameObject.GetComponent<CapsuleCollider> ().enabled = false;
		diedEffect.transform.localPosition = this.transform.localPosition;
		ParticleSystem ps = diedEffect.GetComponent<ParticleSystem>();
		var mainModule = ps.main;
		// colorIndex must index dangerColors, which DataModel.Init fills with five entries.
		mainModule.startColor = model.dangerColors [model.colorIndex];
		diedEffect.Play ();
		gameOver = true;
		win = false;
		model.GameOver (false);
		animator.Play ("balling", 0, 0f);
        PlaySound(Define.GAMEOVER_SOUND);
		shakeLength = 5;
		Invoke ("Shake", SHAKE_DELAY);
	}

	private void BottomCollider(){
		currentSpeed.y = -InitSpeedValue;
		transform.gameObject.GetComponent<CapsuleCollider> ().enabled = false;
		// Unlike a loss, a win also makes the body kinematic, so physics stops moving it.
		transform.gameObject.GetComponent<Rigidbody> ().isKinematic = true;
		diedEffect.transform.localPosition = this.transform.localPosition;
		ParticleSystem ps = diedEffect.GetComponent<ParticleSystem>();
		var mainModule = ps.main;
		mainModule.startColor = Color.white;
		diedEffect.Play ();
		gameOver = true;
		win = true;
		model.GameOver (true);
		animator.Play ("balling", 0, 0f);
        PlaySound(Define.VICTORY_SOUND);
		shakeLength = 5;
		Invoke ("Shake", SHAKE_DELAY);
	}

	private void AccelerateCollider(GameObject go){
		accelerateCount ++;
		if (accelerateEffect.activeSelf == false) {
			accelerateEffect.SetActive (true);
			PlayAccelerateSound(Define.ACCELERATE_SOUND);
		}
		if (fallingEffect.activeSelf == true) {
			fallingEffect.SetActive (false);
		}
		
		model.haveAccelerateBuff = true;
		model.accelerateFloor = 0;
		// A breakCount of 0 is stored as 1.
		model.accelerateNotCollider = model.breakCount == 0 ? 1 : model.breakCount;
		currentSpeed.y = maxSpeedValue;
		Destroy (go);
		
		animator.Play ("balling", 0, 0f);
        PlaySound(Define.EAT_RADISH_SOUND);
		shakeLength = 1;
		Invoke ("Shake", SHAKE_DELAY);
	}
	
	private void CoverHandler(){
		
	}

	/// <summary>
	/// 播放声音
	/// </summary>
	/// <param name="sound">Sound.</param>
	private void PlaySound(string sound){
		// Plays only when the stored sound setting is 1. The clip comes through ResourceManager's
		// cache.
		if (SingleInstance<LocalStoreManager>.Instance.sound == 1) {
			AudioClip clip = SingleInstance<ResourceManager>.Instance.LoadSound (sound);
			audioSource.clip = clip;
			audioSource.Play ();
		}
	}

	private void PlayAccelerateSound(string sound){
		// Plays the clip already set on accelerateAudioSource; with sound off, that source is
		// disabled instead.
		if (SingleInstance<LocalStoreManager>.Instance.sound == 1) {
			accelerateAudioSource.enabled = true;
			accelerateAudioSource.Play ();
		} else {
			accelerateAudioSource.enabled = false;	
		}
	}

	private void StopAccelerateSound(){
		// Also called every physics step after game over, so this loop ends with the round.
		accelerateAudioSource.Stop ();
	}
}
