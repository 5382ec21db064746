using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class T_RexControl : MonoBehaviour {

	//控制模式
	public enum ControlMode
	{
		PlayerControl = 0,
		SystemControl = 1,
		LoseControl = 2
	}
	private ControlMode m_ControlMode;
	public ControlMode _ControlMode
	{
		get
		{
			return m_ControlMode;
		}
		set
		{
			if (value == m_ControlMode)
				return;
			m_ControlMode = value;
		}
	}


	//玩家状态
	public enum PlayerState
	{
		Idle = 0,
		Moving = 1,
		Eat = 2,
		OpenSwitch = 3,
		BiteRope = 4,
		Jump = 5,
		Howl = 6,
		Hithead = 7,
		Ski = 8,
		Kick = 9
	}
	private PlayerState m_PlayerState;
	public PlayerState _PlayerState
	{
		get
		{
			return m_PlayerState;
		}
		set
		{
			if (value == m_PlayerState)
				return;
			m_PlayerState = value;
		}
	}


	//移动模式
	public enum MoveMode
	{
		Run = 0,
		Push = 1,
		Back = 2,
		Knock = 3,
		Dash = 4
	}
	private MoveMode m_MoveMode;
	public MoveMode _MoveMode
	{
		get
		{
			return m_MoveMode;
		}
		set
		{
			if (value == m_MoveMode)
				return;
			if(value ==MoveMode.Back && backHowl)
                App.MgrAudio.Play("dinosaur_oh_" + Random.Range(1, 3), false, 1, 1);
			m_MoveMode = value;
		}
	}


	//移动方向
	public enum MoveDirection
	{
		Left = -1,
		Right = 1
     }
	private MoveDirection m_MoveDirection = MoveDirection.Right;
	public MoveDirection _MoveDirection
	{
		get
		{
			return m_MoveDirection;
		}
		set
		{
			if (value == m_MoveDirection)
				return;
			if (value == MoveDirection.Left)
			{
				transform.localScale = new Vector3(-1, 1, 1);
			}
			else
			{
				transform.localScale = new Vector3(1, 1, 1);
			}
			m_MoveDirection = value;
		}
	}


	//咬绳子控制
	private enum BiteRopeControl
	{
		Front = 0,
		Back = 1,
		Idle = 2
	}
	private BiteRopeControl m_BiteRopeControl = BiteRopeControl.Idle;
	private BiteRopeControl _BiteRopeControl
	{
		get
		{
			return m_BiteRopeControl;
		}
		set
		{
			if (_PlayerState != PlayerState.BiteRope)
				return;
			if (value == m_BiteRopeControl)
				return;
			if (value == BiteRopeControl.Idle)
			{
				_sA.state.SetAnimation(0, "yaoshengzi1-6", true);
				biteRopeSpeed = 0;
				footPS.Stop();
			}
			else if (value == BiteRopeControl.Front)
			{
				_sA.state.SetAnimation(0, "yaoshengzi4", true);
				biteRopeSpeed = 3;
				footPS.Play();
			}
			else if (value == BiteRopeControl.Back)
			{
				_sA.state.SetAnimation(0, "yaoshengzi2", true);
				biteRopeSpeed = -3;
				footPS.Stop();
			}
			m_BiteRopeControl = value;
		}
	}





	//咬绳子
	private int biteRopeSpeed = 0;
	private bool biteRopeMove = false;
	private bool biteRopeControl = false;
	//渲染组件
	public SkeletonAnimation _sA;


	public GameObject playerHead;
	public GameObject playerHand;
	Transform eatTransform;
	ParticleSystem eatPS;
	Rigidbody2D thisBody;


    //系统推石头
    GameObject stone;


	//玩家操控
	bool fingerDown = false;
	MoveDirection flowDirection;
	Vector2 playerScreenPos;
	Vector2 fingerDownPos;


	float pointA;
	float pointB;
	GameObject food;


	Vector2 playerPoint;
	GameObject cageObject;
	int cageID;
	GameObject swtichBar;


	GameObject ropePoint;
	Transform ropePar;
	Vector2 ropeParV;
	Transform mouthBone;
	ParticleSystem footPS;


	float playerPosX;
	float biteRopeMovePointA;
	float biteRopeMovePointB;
	[HideInInspector]
	public float biteRopeMoveRatio;


	bool backHowl = true;
	void Start()
	{
		thisBody = GetComponent<Rigidbody2D>();
		eatTransform = transform.Find("EatPosition");
		eatPS = eatTransform.GetComponentInChildren<ParticleSystem>();
		//角色与场景碰撞监听
		ColliderEvent();
		PlayerIdle();

	}


#region 角色动作
    void PlayerAnimationPlay(string animName)
	{
		if (_sA.AnimationName == animName)
			return;
		_sA.state.SetAnimation(0, animName, true);
	}
#endregion

	void ColliderEvent()
	{
		Collider2DEvent.Get(playerHead).Event_TriggerEnter2D += (GameObject go, Collider2D other) =>
		{
			if (other.tag == "Chain")
			{
				playerHand.GetComponent<Collider2D>().enabled = true;
				int r = UnityEngine.Random.Range(1, 5);
				App.MgrAudio.Play("chain_" + r, false, 1, 1);
			}
			if (other.tag == "Wall" || other.tag == "Stone")
			{
				if (_ControlMode != ControlMode.PlayerControl)
					return;
				playerHand.GetComponent<Collider2D>().enabled = true;
				int r = UnityEngine.Random.Range(1, 4);
				App.MgrAudio.Play("dinosaur_push_" + r, false, 1, 1);
				_MoveMode = MoveMode.Push;
				flowDirection = _MoveDirection;
			}
		};
		Collider2DEvent.Get(playerHead).Event_TriggerStay2D += (GameObject go, Collider2D other) =>
		{
			if (other.tag == "Stone")
			{
				if (_ControlMode != ControlMode.PlayerControl)
					return;
				stone = other.gameObject;
				_MoveMode = MoveMode.Push;
				if (fingerDown)
				{
					stone.GetComponent<Rigidbody2D>().angularDrag = 1;
					if (other.name == "Snowball")
					{
						if (App.MgrAudio.IsPlaying("snow_rolls_loop"))
							return;
						App.MgrTool.YieldMethod(0.2f, () =>
						{
							App.MgrAudio.Play("snow_rolls_loop", true, 1, 1);
						});
					}
					else
					{
						if (App.MgrAudio.IsPlaying("rolling_stone_loop"))
							return;
						App.MgrTool.YieldMethod(0.2f, () =>
						{
							App.MgrAudio.Play("rolling_stone_loop", true, 1, 1);
						});
					}
				}
			}
		};
		Collider2DEvent.Get(playerHead).Event_TriggerExit2D += (GameObject go, Collider2D other) =>
		{
			if (other.tag == "Wall" || other.tag == "Stone")
			{
				if (_ControlMode != ControlMode.PlayerControl)
					return;
				playerHand.GetComponent<Collider2D>().enabled = false;
				_MoveMode = MoveMode.Run;
				App.MgrAudio.Stop("rolling_stone_loop");
				App.MgrAudio.Stop("snow_rolls_loop");
			}
		};
		Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += (GameObject go, Collider2D other) =>
		{
			if (other.tag == "IntoWater" && _PlayerState == PlayerState.Jump)
			{
				App.MgrAudio.Play("dinosaue_jump_water", false, 1, 1);
			}
		};
	}

	void FixedUpdate()
	{
		switch (_ControlMode)
		{
			case ControlMode.PlayerControl:
				if (_PlayerState == PlayerState.Moving)
				{
					PlayerMoveMode();
				}
				else if (_PlayerState == PlayerState.BiteRope)
				{
					thisBody.velocity = new Vector2(biteRopeSpeed, thisBody.velocity.y);
				}
				break;
			case ControlMode.SystemControl:
				if (_PlayerState == PlayerState.Moving)
				{
					PlayerMoveMode();
				}
				else if (_PlayerState == PlayerState.Eat)
				{
					SystemMoveToMeat();
				}
				else if (_PlayerState == PlayerState.OpenSwitch)
				{
					SystemMoveToOpenSwitch();
				}
                else if (_PlayerState == PlayerState.BiteRope)
                {
                    SystemMoveToBiteRope();
                }
                else if (_PlayerState == PlayerState.Ski)
				{
					PlayerAnimationPlay("tiaohenghua2");
					thisBody.velocity = new Vector2(15, thisBody.velocity.y);
				}
				break;
		}
		CalculateBiteRopeMoveRatio();
	}

	//休闲动作
	public void PlayerIdle()
	{
		_PlayerState = PlayerState.Idle;
		thisBody.velocity = new Vector2(0, thisBody.velocity.y);
		PlayerAnimationPlay("huxi");
		InvokeRepeating("PlayerOtherIdle", 4, 4);
	}
	void PlayerOtherIdle()
	{
		int r = UnityEngine.Random.Range(1, 6);
		switch (r)
		{
			case 1:
				_sA.state.SetAnimation(0, "dahaqian", false);
				_sA.state.AddAnimation(0, "huxi", true, 0f);
				App.MgrTool.YieldMethod(0.5f, () =>
				{
					App.MgrAudio.Play("dinosaur_yawn", false, 1, 0.9f);
				});
				break;
			case 2:
				_sA.state.SetAnimation(0, "ditouwen", false);
				_sA.state.AddAnimation(0, "huxi", true, 0f);
				App.MgrTool.YieldMethod(0.8f, () =>
				{
					App.MgrAudio.Play("dinosaur_smell_2", false, 1, 0.9f);
				});
				break;
			case 3:
				_sA.state.SetAnimation(0, "huxizayan", false);
				_sA.state.AddAnimation(0, "huxi", true, 0f);
				break;
			case 4:
				_sA.state.SetAnimation(0, "huxizayansichukan", false);
				_sA.state.AddAnimation(0, "huxi", true, 0f);
				break;
			case 5:
				_sA.state.SetAnimation(0, "huxizayanyuyanzuzhuan", false);
				_sA.state.AddAnimation(0, "huxi", true, 0f);
				break;
		}
	}

	void PlayerMoveMode()
	{
		switch (_MoveMode)
		{
			case MoveMode.Run:
				PlayerAnimationPlay("paoXIU2");
				PlayerMove(7);
				break;
			case MoveMode.Push:
				PlayerAnimationPlay("tuishitou");
				PlayerMove(4);
				break;
			case MoveMode.Back:
				PlayerAnimationPlay("houtui2");
				PlayerMove(3, -1);
				break;
			case MoveMode.Knock:
				PlayerAnimationPlay("paoZhuang");
				PlayerMove(7);
				break;
			case MoveMode.Dash:
				PlayerAnimationPlay("paoZhuang3");
				PlayerMove(8);
				break;
		}

	}

	void PlayerMove(int moveSpeed, int d = 1)
	{
		thisBody.velocity = new Vector2(moveSpeed * (int)_MoveDirection * d, thisBody.velocity.y);
	}

	void OnFingerDown(FingerEvent fingerEvent)
	{
		fingerDown = true;
		fingerDownPos = fingerEvent.Position;
		if (UICamera.currentObject.CompareTag("UI") || UICamera.currentObject.CompareTag("PressGameObject")
			|| _ControlMode != ControlMode.PlayerControl)
			return;
		CancelInvoke("PlayerIdle");
		CancelInvoke("PlayerOtherIdle");
		if (_PlayerState == PlayerState.BiteRope)
		{
			if (!biteRopeMove)
				return;
			playerScreenPos = Camera.main.WorldToScreenPoint(gameObject.transform.position);
			if (fingerDownPos.x <= playerScreenPos.x)
			{
				_BiteRopeControl = BiteRopeControl.Back;
			}
		}
		else
		{
			if (_PlayerState != PlayerState.Idle && _PlayerState != PlayerState.Moving)
				return;
			FingerDirection();
			_PlayerState = PlayerState.Moving;
			if (App.MgrAudio.IsPlaying("dinosaur_yawn"))
			{
				App.MgrAudio.Stop("dinosaur_yawn");
			}
			if (_MoveMode == MoveMode.Push && _MoveDirection == flowDirection)
				App.MgrAudio.Play("dinosaur_push_" + UnityEngine.Random.Range(1, 4), false, 1, 1);
		}
	}
	void FingerDirection()
	{
		playerScreenPos = Camera.main.WorldToScreenPoint(gameObject.transform.position);
		if (fingerDownPos.x >= playerScreenPos.x)
		{
			_MoveDirection = MoveDirection.Right;
		}
		else
		{
			_MoveDirection = MoveDirection.Left;
		}
	}

	void OnFingerUp(FingerEvent fingerEvent)
	{
		fingerDown = false;
		if (_ControlMode != ControlMode.PlayerControl)
			return;
		if (_PlayerState == PlayerState.BiteRope)
		{
			if (!biteRopeMove)
				return;
			if (biteRopeControl)
				_BiteRopeControl = BiteRopeControl.Front;
			else
				_BiteRopeControl = BiteRopeControl.Idle;
		}
		else
		{
			if (_PlayerState != PlayerState.Moving)
				return;
			switch (_MoveMode)
			{
				case MoveMode.Run:
					Invoke("PlayerIdle", 0.36f);
					break;
				case MoveMode.Push:
					Invoke("PlayerIdle", 0.66f);
					App.MgrTool.YieldMethod(0.66f, () =>
					{
						App.MgrAudio.Stop("rolling_stone_loop");
						App.MgrAudio.Stop("snow_rolls_loop");
						if (stone == null)
							return;
						if (stone.name == "SpecialRollStone")
							return;
						stone.GetComponent<Rigidbody2D>().angularDrag = 10000;
					});
					break;
			}
		}
	}
	public void PlayerSystemRun()
	{
		CancelInvoke("PlayerIdle");
		CancelInvoke("PlayerOtherIdle");
		_ControlMode = ControlMode.SystemControl;
		_PlayerState = PlayerState.Moving;
		_MoveMode = MoveMode.Run;
	}
	public void PlayerLoseIdle()
	{
		CancelInvoke("PlayerIdle");
		CancelInvoke("PlayerOtherIdle");
		_ControlMode = ControlMode.LoseControl;
		_PlayerState = PlayerState.Idle;
		_sA.state.SetAnimation(0, "huxi", true);
	}
	public void RecoverPlayerControl()
	{

		_ControlMode = ControlMode.PlayerControl;
		if (fingerDown)
		{
			FingerDirection();
			_PlayerState = PlayerState.Moving;
		}
		else
		{
			PlayerIdle();
		}
	}

	public IEnumerator PlayerKnock()
	{
		CancelInvoke("PlayerIdle");
		CancelInvoke("PlayerOtherIdle");
		_ControlMode = ControlMode.SystemControl;
		_PlayerState = PlayerState.Moving;
		_MoveMode = MoveMode.Knock;
		yield return new WaitForSeconds(0.2f);
		App.MgrAudio.Play("bridge_hit", false, 0.5f, 0.8f);
		yield return new WaitForSeconds(0.8f);
		_MoveMode = MoveMode.Run;
		RecoverPlayerControl();
	}
	public IEnumerator PlayerJump(Vector2 v, float t)
	{
		CancelInvoke("PlayerIdle");
		CancelInvoke("PlayerOtherIdle");
		_ControlMode = ControlMode.LoseControl;
		_PlayerState = PlayerState.Jump;
		_sA.state.SetAnimation(0, "paotiao2", false);
		App.MgrAudio.Play("dinosaur_jump", false, 1f, 1f);
		yield return new WaitForSeconds(0.2f);
		thisBody.velocity = v;
		yield return new WaitForSeconds(0.1f);
		thisBody.gravityScale = 3;
		_sA.state.SetAnimation(0, "paotiao3", false);
		yield return new WaitForSeconds(t);
		_sA.state.SetAnimation(0, "paotiao4", false);
		int r = UnityEngine.Random.Range(1, 3);
		App.MgrAudio.Play("dinosaur_land_" + r, false, 1f, 1f);
		yield return new WaitForSeconds(0.5f);
		thisBody.gravityScale = 1.5f;
		RecoverPlayerControl();
	}
	public IEnumerator PlayerKick()
	{
		CancelInvoke("PlayerIdle");
		CancelInvoke("PlayerOtherIdle");
		_ControlMode = ControlMode.LoseControl;
		_PlayerState = PlayerState.Kick;
		_sA.state.SetAnimation(0, "Ashiyan", false);
		yield return new WaitForSeconds(1.26f);
		_ControlMode = ControlMode.PlayerControl;
		PlayerIdle();
	}
	public IEnumerator PlayerHitHead()
	{
		if (_ControlMode != ControlMode.PlayerControl)
			yield break;
		CancelInvoke("PlayerIdle");
		CancelInvoke("PlayerOtherIdle");
		_ControlMode = ControlMode.LoseControl;
		_PlayerState = PlayerState.Hithead;
		_sA.state.SetAnimation(0, "beiza", false);
		yield return new WaitForSeconds(0.8f);
		RecoverPlayerControl();
	}
	public IEnumerator PlayerHappyHowl()
	{
		CancelInvoke("PlayerIdle");
		CancelInvoke("PlayerOtherIdle");
		_ControlMode = ControlMode.LoseControl;
		_PlayerState = PlayerState.Howl;
		_sA.state.SetAnimation(0, "shenglihoujiao", false);
		yield return new WaitForSeconds(0.8f);
		App.MgrAudio.Play("tyrannosaurus_roar_2", false, 1, 1);
		yield return new WaitForSeconds(1.1f);
	}
	public IEnumerator PlayerMeetEnemy()
	{
		_sA.timeScale = 0.68f;
		_sA.state.SetAnimation(0, "zhandouhoujiao", false);
		yield return new WaitForSeconds(1.2f);
		App.MgrAudio.Play("tyrannosaurus_roar_1", false, 1, 1);
		yield return new WaitForSeconds(1.6f);
		_sA.timeScale = 1;
		_sA.state.SetAnimation(0, "huxi", true);
	}
	public IEnumerator PlayerDeshKnock()
	{
		_ControlMode = ControlMode.SystemControl;
		_PlayerState = PlayerState.Moving;
		backHowl = false;
		_MoveMode = MoveMode.Back;
		yield return new WaitForSeconds(1.5f);
		backHowl = true;
		_MoveMode = MoveMode.Dash;
		yield return new WaitForSeconds(1.4f);
		_ControlMode = ControlMode.LoseControl;
		_PlayerState = PlayerState.Idle;
		_MoveMode = MoveMode.Run;
		_sA.state.SetAnimation(0, "paoZhuang4", false);
		yield return new WaitForSeconds(0.5f);
		PlayerLoseIdle();
	}
	public IEnumerator PlayerSkiing()
	{
		CancelInvoke("PlayerIdle");
		CancelInvoke("PlayerOtherIdle");
		_ControlMode = ControlMode.LoseControl;
		_PlayerState = PlayerState.Ski;
		ParticleSystem ps = transform.Find("SnowParticle").GetComponent<ParticleSystem>();
		_sA.state.SetAnimation(0, "paotiao2", false);
        App.MgrAudio.Play("dinosaur_jump", false, 1f, 1f);
        yield return new WaitForSeconds(0.2f);
		thisBody.velocity = new Vector2(11,10);
		yield return new WaitForSeconds(0.1f);
		thisBody.gravityScale = 3;
		_sA.state.SetAnimation(0, "paotiao3", false);
		yield return new WaitForSeconds(0.8f);
		_sA.state.SetAnimation(0, "tiaohenghua", false);
		thisBody.gravityScale = 11;
		_ControlMode = ControlMode.SystemControl;
		ps.Play();
		App.MgrAudio.Play("ski_loop", true, 0.8f, 1f);
		yield return new WaitForSeconds(0.7f);
		int r = UnityEngine.Random.Range(1, 3);
		App.MgrAudio.Play("dinosaur_land_" + r, false, 1f, 1f);
		yield return new WaitForSeconds(1.2f);
		App.MgrAudio.Stop("ski_loop");
		App.MgrAudio.Play("ski_end", false, 1f, 1f);
		yield return new WaitForSeconds(0.5f);
		thisBody.gravityScale = 1.5f;
		RecoverPlayerControl();
	}

	//吃肉
	public void PlayerGoToEatMeat(GameObject meat, float pa, float pb)
	{
		CancelInvoke("PlayerIdle");
		CancelInvoke("PlayerOtherIdle");
		_ControlMode = ControlMode.SystemControl;
		_PlayerState = PlayerState.Eat;
		food = meat;
		pointA = pa;
		pointB = pb;
	}
	void SystemMoveToMeat()
	{
		PlayerMoveMode();
		if (transform.position.x < pointA - 0.1f)
		{
			_MoveDirection = MoveDirection.Right;
			_MoveMode = MoveMode.Run;
		}
		else if (transform.position.x > pointB + 0.1f)
		{
			_MoveDirection = MoveDirection.Left;
			_MoveMode = MoveMode.Run;
		}
		else if (transform.position.x >= pointA + 0.05f && transform.position.x <= pointB - 0.05f)
		{
			_MoveMode = MoveMode.Back;
		}
		else
		{
			_ControlMode = ControlMode.LoseControl;
			_MoveMode = MoveMode.Run;
			thisBody.velocity = Vector2.zero;
			thisBody.isKinematic = true;
			if (transform.position.x > food.transform.position.x)
			{
				_MoveDirection = MoveDirection.Left;
				transform.position = new Vector3(pointB, transform.position.y, transform.position.z);
			}
			else
			{
				_MoveDirection = MoveDirection.Right;
				transform.position = new Vector3(pointA, transform.position.y, transform.position.z);
			}
			thisBody.isKinematic = false;
			StartCoroutine(PlayerEatMeat());
		}
	}
	IEnumerator PlayerEatMeat()
	{
		_sA.state.SetAnimation(0, "chi", false);
		yield return new WaitForSeconds(0.4f);
		string[] eatV = new string[] { "dinosaur_eat_1", "dinosaur_eat_2", "dinosaur_eat_3" };
		App.MgrAudio.RandomPlay(eatV, false);
		yield return new WaitForSeconds(0.1f);
		food.transform.SetParent(null);
		TweenScale.Begin(food, 0.4f, Vector3.zero);
		TweenPosition.Begin(food, 0.4f, eatTransform.position);
		Destroy(food, 0.4f);
		eatPS.Play();
		yield return new WaitForSeconds(1.2f);
		_ControlMode = ControlMode.PlayerControl;
		PlayerIdle();
	}


	//拉电灯开关
	public void PlayerGoToOpenSwitch(GameObject cage, int id, GameObject bar, Vector2 pp)
	{
		CancelInvoke("PlayerIdle");
		CancelInvoke("PlayerOtherIdle");
		_ControlMode = ControlMode.SystemControl;
		_PlayerState = PlayerState.OpenSwitch;
		cageObject = cage;
		cageID = id;
		swtichBar = bar;
		playerPoint = pp;
		pointA = playerPoint.x;
		pointB = pointA + 10;
	}
	void SystemMoveToOpenSwitch()
	{
		PlayerMoveMode();
		if (transform.position.x < pointA - 0.1f)
		{
			_MoveDirection = MoveDirection.Right;
			_MoveMode = MoveMode.Run;
		}
		else if (transform.position.x > pointB)
		{
			_MoveDirection = MoveDirection.Left;
			_MoveMode = MoveMode.Run;
		}
		else if (transform.position.x >= pointA + 0.1f && transform.position.x <= pointB)
		{
			if (_MoveDirection == MoveDirection.Right)
			{
				_MoveMode = MoveMode.Back;
			}
			else if (_MoveDirection == MoveDirection.Left)
			{
				_MoveMode = MoveMode.Run;
			}
		}
		else
		{
			_ControlMode = ControlMode.LoseControl;
			_MoveMode = MoveMode.Run;
			_MoveDirection = MoveDirection.Right;
			thisBody.velocity = Vector2.zero;
			thisBody.isKinematic = true;
			transform.position = new Vector3(pointA, transform.position.y, transform.position.z);
			StartCoroutine(PlayerOpenSwitch());
		}
	}
	IEnumerator PlayerOpenSwitch()
	{
		transform.localScale = new Vector3(1, 1, 1);
		Vector2 playerPos = (Vector2)transform.position;
		Vector3 cameraPos = Camera.main.transform.position;
		TweenPosition.Begin(gameObject, 0.2f, playerPoint);
		_sA.state.SetAnimation(0, "ladongyaogan1", false);
		yield return new WaitForSeconds(0.69f);
		TweenRotation.Begin(swtichBar, 0.2f, Quaternion.Euler(0, 0, 30));
		App.MgrAudio.Play("rotate_down", false, 1, 1);
		yield return new WaitForSeconds(0.51f);
		switch (cageID)
		{
			case -1:
				StartCoroutine(cageObject.GetComponent<Sluice>().OpenBarDoor());
				break;
			case 0:
				StartCoroutine(cageObject.GetComponent<Cage_Orange>().OpenDoor(cameraPos));
				break;
			case 1:
				StartCoroutine(cageObject.GetComponent<Cage_PurpleOrCyan>().CageDown(cameraPos));
				break;
			case 2:
				StartCoroutine(cageObject.GetComponent<Cage_LightBlue>().CageOpen(cameraPos));
				break;
			case 501:
				StartCoroutine(cageObject.GetComponent<Cage_Yellow>().CageOpen(cameraPos));
				break;
			case 601:
				StartCoroutine(cageObject.GetComponent<Bridge_IceCake>().BridgeUp());
				break;
			case 602:
				StartCoroutine(cageObject.GetComponent<Cage_Hoist>().CageOpen(cameraPos));
				break;
			case 604:
				StartCoroutine(cageObject.GetComponent<Cage_HoistIce>().CageUp(cameraPos));
				break;
		}
		_sA.state.SetAnimation(0, "huxi", true);
		TweenPosition.Begin(gameObject, 0.2f, playerPos);
		yield return new WaitForSeconds(0.2f);
		thisBody.isKinematic = false;
	}

	//咬绳子
	public void PlayerGoToBiteRope(float pX, GameObject rp)
	{
		CancelInvoke("PlayerIdle");
		CancelInvoke("PlayerOtherIdle");
		_ControlMode = ControlMode.SystemControl;
		_PlayerState = PlayerState.BiteRope;

		pointA = pX;
		pointB = pointA + 10;
		ropePoint = rp;
		if (footPS == null)
		{
			footPS = transform.Find("FootParticle").GetComponent<ParticleSystem>();
		}
	}
	void SystemMoveToBiteRope()
	{
		PlayerMoveMode();
		if (transform.position.x < pointA - 0.1f)
		{
			_MoveDirection = MoveDirection.Right;
			_MoveMode = MoveMode.Run;
		}
		else if (transform.position.x > pointB)
		{
			_MoveDirection = MoveDirection.Left;
			_MoveMode = MoveMode.Run;
		}
		else if (transform.position.x >= pointA + 0.1f && transform.position.x <= pointB)
		{
			if (_MoveDirection == MoveDirection.Right)
			{
				_MoveMode = MoveMode.Back;
			}
			else if (_MoveDirection == MoveDirection.Left)
			{
				_MoveMode = MoveMode.Run;
			}
		}
		else
		{
			_ControlMode = ControlMode.LoseControl;
			_MoveMode = MoveMode.Run;
			_MoveDirection = MoveDirection.Right;
			thisBody.velocity = Vector2.zero;
			thisBody.isKinematic = true;
			transform.position = new Vector3(pointA, transform.position.y, transform.position.z);
			thisBody.isKinematic = false;
			StartCoroutine(PlayerBiteRope());
		}
	}

	IEnumerator PlayerBiteRope()
	{
		transform.localScale = new Vector3(1, 1, 1);
		_sA.state.SetAnimation(0, "yaoshengzi1-5", false);
		yield return new WaitForSeconds(0.1f);
		ropePoint.GetComponent<TweenPosition>().enabled = false;
		ropePoint.GetComponent<TweenRotation>().enabled = false;
		ropePoint.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
		ropePoint.GetComponent<Rigidbody2D>().isKinematic = true;
		if (ropePar == null)
		{
			ropePar = transform.Find("RopePosition");
			ropeParV = ropePar.localPosition;
		}
		ropePoint.transform.SetParent(ropePar);
		TweenPosition.Begin(ropePoint, 0.4f, Vector2.zero);
		ropePoint.transform.localRotation = Quaternion.Euler(0, 0, -0.1f);
		TweenRotation.Begin(ropePoint, 0.2f, Quaternion.Euler(0, 0, -55));
		yield return new WaitForSeconds(0.5f);
		if (mouthBone == null)
		{
			mouthBone = GameObject.Find("bone33").transform;
		}
		ropePar.SetParent(mouthBone);
		_sA.state.SetAnimation(0, "yaoshengzi1-6", true);
		_ControlMode = ControlMode.PlayerControl;
		biteRopeMove = true;
		biteRopeMovePointA = transform.position.x - 0.5f;
		biteRopeMovePointB = biteRopeMovePointA - 4;
		Camera.main.GetComponent<FollowTarget>().isFollow = false;
		LeftGuideButton lgbS = GameObject.Find("LeftGuideButton").GetComponent<LeftGuideButton>();
		lgbS.LeftGuideButtonShow();
	}
	void CalculateBiteRopeMoveRatio()
	{
		if (!biteRopeMove)
			return;
		playerPosX = transform.position.x;
		if (playerPosX >= biteRopeMovePointA)
		{
			biteRopeControl = false;
			biteRopeMoveRatio = 0f;
			if (fingerDown)
				return;
			_BiteRopeControl = BiteRopeControl.Idle;
		}
		else if (playerPosX <= biteRopeMovePointB)
		{
			biteRopeMove = false;
			biteRopeControl = false;
			biteRopeMoveRatio = 1;
			_BiteRopeControl = BiteRopeControl.Idle;
		}
		else
		{
			biteRopeControl = true;
			biteRopeMoveRatio = (biteRopeMovePointA - playerPosX) / 4;
		}
	}
	public void RopeParentRecove()
	{
		ropePar.SetParent(transform);
		App.MgrTool.YieldMethod(0.1f, () =>
		{
			ropePar.localPosition = ropeParV;
			ropePar.localRotation = Quaternion.Euler(0, 0, 0);
		});
	}
}
