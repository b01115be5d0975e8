/*
 * Moves one animal piece through a state machine: ReqIconStack shows it as an icon, ReqDrag starts
 * a drag, ReqFall hands it to physics, and ExecFall then marks it DEAD when it leaves the play
 * area or STILLNESS once it rests, with CLEAR while it touches a clear line. An instance set up by
 * InitTest stays hidden in HIT_TEST, follows the touch and collects overlaps; the dragged piece
 * reads it through SetTestHitObject to grey itself and to refuse a drop. FixedUpdate empties
 * m_ListHit, physics callbacks refill it, and Update reads it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExAnimalBase : MonoBehaviour {

	public enum KIND {
		NONE = -1,
		ANIMAL_0,
		ANIMAL_1,
		ANIMAL_2,
		ANIMAL_3,
		ANIMAL_4,
		ANIMAL_5,
		NUM,
	}
	public enum STATE {
		READY = 0,
		ICON_STACK,
		DRAG,
		FALL,
		DEAD,
		STILLNESS,
		CLEAR,
		HIT_TEST,
		FORCE_FALL,
		NUM,
	}

	public STATE	m_State;


	private KIND m_Kind;
	
	private exSprite		m_Sprite;
	
	private Transform	m_Trans;
	private Transform	m_TransColliderRoot;
	
	private GameObject	m_BaseObject;
	
	private Rigidbody	m_RigidBody;
	private Collider	m_Collider;
	private Renderer	m_Render;
	private ColliderBase m_ColliderBase;
	/// <summary>
	/// Slot in the icon row read by ApplyIconStackPosition; Clear resets it to -1.
	/// </summary>
	private int m_StackIndex;
	
	private Collider[] m_ColliderList;
	
	private float m_TouchTime;
	
	private float m_HitTestTime;
	
	private ExAnimalBase m_TestHitObject;
	
	private float m_Stillness2Time;
	
	
	private float m_Height;
	
	/// <summary>
	/// These hold layer indices from NameToLayer rather than bit masks; they go straight into
	/// gameObject.layer, and 1 &lt;&lt; index builds a mask where one is needed.
	/// </summary>
	private LayerMask m_LayerAnimal = 0;
	private LayerMask m_LayerTestAnimal = 0;
	private LayerMask m_LayerGameUIFront = 0;
	
	public static float IconSelectDepth = -13f;
	public static float IconDepth = -12f;
	public static float GameDepth = -11f;
	
	public static float TouchTimeMax = 0.1f;
	public static float SetTimeMax = 0.1f;
	
	public static int LayerCount = 0;
	
	public static Color SetEnableColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	public static Color SetDisableColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
	
	private List<ColliderBase> m_ListHit = new List<ColliderBase>();
	
	/// <summary>
	/// ReqFall also sets this to the drop point, so the first stillness check after release
	/// measures travel from there.
	/// </summary>
	private Vector3 m_PrevPosition = Vector3.zero;

	private bool m_FirstHit;

	public string SECryName = string.Empty;

	public float Width = 100f;
	public float Height = 50f;

	public Vector3 IconScale = Vector3.one;
	public Vector3 PieceScale = Vector3.one;

	void Awake () {
		m_Sprite = GetComponent<exSprite>();
		
		m_Trans = transform;
		
		m_BaseObject = gameObject;
		
		m_RigidBody = m_BaseObject.rigidbody;
		m_Collider = collider;
		m_Render = renderer;
		m_ColliderBase = GetComponent<ColliderBase>();
		
		m_LayerAnimal = LayerMask.NameToLayer("Animal");
		m_LayerTestAnimal = LayerMask.NameToLayer("TestAnimal");
		m_LayerGameUIFront = LayerMask.NameToLayer("GameUIFront");
		
		m_TouchTime = 0f;
		m_HitTestTime = 0f;
		m_Stillness2Time = 0f;
		m_Height = 300f * PieceScale.y;
		m_FirstHit = false;

		GameObject work = null;
		BoxCollider work2 = null;
		CapsuleCollider work3 = null;
		ColliderBase work4 = null;
		
		m_TransColliderRoot = m_Trans.FindChild("root_Colliders");
		if(m_TransColliderRoot != null) {
			work = m_TransColliderRoot.gameObject;
		}
		
		m_ColliderList = work.GetComponentsInChildren<Collider>();
		
		for(int i = 0; i < m_ColliderList.Length; i++) {
			// Each child shares the game's physic material, sits on the Animal layer and gets a
			// ColliderBase tagged ANIMAL pointing back here, so contacts can be traced to this
			// piece.
			m_ColliderList[i].material = GameController.Instance.AnimalMaterial;
			m_ColliderList[i].gameObject.layer = m_LayerAnimal;
			work4 = m_ColliderList[i].gameObject.AddComponent<ColliderBase>();
			if(work4 != null) {
				work4.SetAnimalBase(this);
				work4.SetColliderKind(ColliderBase.KIND.ANIMAL);
			}
			work2 = m_ColliderList[i].GetComponent<BoxCollider>();
			if(work2 != null) {
				Vector3 tmp_size = work2.size;
				tmp_size.z = 10f;
				work2.size = tmp_size;
			}
			if(work2 == null) {
				work3 = m_ColliderList[i].GetComponent<CapsuleCollider>();
			}
			if(work3 != null) {
				work3.height  = 300;
			}
		}
		
		Clear();
	}
	
	public void Init(KIND kind) {
		m_Kind = kind;
		
		ReqIconStack(false);
	}
	
	/// <summary>
	/// Turns this instance into the hidden hit-test probe: no render or root collider, frozen
	/// physics, children on TestAnimal, then snapped to the touch and left in HIT_TEST.
	/// </summary>
	public void InitTest(KIND kind) {
		m_Kind = kind;
		if(m_Render != null) {
			m_Render.enabled = false;
		}
		if(collider != null) {
			Destroy(collider);
		}
		SetRigidBody(false);
		SetActive(false);
		SetPosition(new Vector3(1000, 0, ExAnimalBase.GameDepth));
		SetColliderLayer(m_LayerTestAnimal, false);
		ApplyHitTest();
		m_State = STATE.HIT_TEST;
	}
	
	public void InitTest2() {
		if(m_Render != null) {
			m_Render.enabled = false;
		}
	}
	
	public KIND GetKind() {
		return m_Kind;
	}
	
	public void SetActive(bool act) {
		if(gameObject.activeSelf != act) {
			gameObject.SetActive(act);
		}
	}
	
	
	private void Clear() {
		m_State = STATE.READY;
		m_StackIndex = -1;
		m_TouchTime = 0f;
		m_HitTestTime = 0f;
		m_TestHitObject = null;
		m_PrevPosition = Vector3.zero;;
		m_Stillness2Time = 0f;
		m_FirstHit = false;
		
		SetPosition(new Vector3(0f, 250, ExAnimalBase.GameDepth));
		
		SetRigidBody(false);
		m_ListHit.Clear();
	}

	public void PlaySECry() {
		App.Sound.PlaySE( "LAND", -1f );
	}

	/// <summary>
	/// false freezes the body and makes the colliders triggers; true lets gravity act with movement
	/// kept in the XY plane and rotation only about z. Both clear any leftover velocity.
	/// </summary>
	public void SetRigidBody(bool act) {
		if(!act) {
			SetColliderTrigger(true);
			if(m_RigidBody != null) {
				m_RigidBody.useGravity = false;
				m_RigidBody.constraints = RigidbodyConstraints.FreezeAll;
				m_RigidBody.velocity = Vector3.zero;
				m_RigidBody.angularVelocity = Vector3.zero;
			}	
		} else {
			SetColliderTrigger(false);
			if(m_RigidBody != null) {
				m_RigidBody.useGravity = true;
				m_RigidBody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
				m_RigidBody.velocity = Vector3.zero;
				m_RigidBody.angularVelocity = Vector3.zero;
			}			
		}
	}
	/// <summary>
	/// Same body settings as SetRigidBody but leaves the colliders' trigger flags as they are.
	/// </summary>
	public void SetRigidConstrains(bool act) {
		if(m_RigidBody == null) {
			return;
		}
		if(!act) {
			m_RigidBody.useGravity = false;
			m_RigidBody.constraints = RigidbodyConstraints.FreezeAll;
			m_RigidBody.velocity = Vector3.zero;
			m_RigidBody.angularVelocity = Vector3.zero;		
		} else {
			m_RigidBody.useGravity = true;
			m_RigidBody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
			m_RigidBody.velocity = Vector3.zero;
			m_RigidBody.angularVelocity = Vector3.zero;
		}
	}

	public void SetStackIndex(int index) {
		m_StackIndex = index;
	}
	
	public int GetStackIndex() {
		return m_StackIndex;
	}
	
	public bool IsFingerHit() {
		bool hit = false;
		
		if(m_State != STATE.ICON_STACK) {
			return false;
		}
		
		if(Common.IsButtonDown()) {
			hit = true;
		}
		
		if(!hit) {
			return false;
		}

		return true;
	}
	
	public bool ReqIconStack(bool reset) {
		if(reset) {
			ApplyIconStackPosition();
		}
		m_Trans.localScale = IconScale;
		m_Sprite.color = SetEnableColor;
		gameObject.layer = m_LayerGameUIFront;
		SetColliderLayer(m_LayerGameUIFront, false);
		m_State = STATE.ICON_STACK;
		
		return true;
	}
	
	public bool ReqDrag() {
		if(m_State != STATE.ICON_STACK) {
			return false;
		}
		
		App.Sound.PlaySE( "OK" );
		m_State = STATE.DRAG;
		
		return true;
	}
	
	/// <summary>
	/// Refused unless in DRAG and the test probe reports no hit; a refusal changes nothing. On
	/// success the piece is placed at pos at full size, gets its own PieceNN layer and falls under
	/// physics.
	/// </summary>
	public bool ReqFall(int pieceCount, Vector3 pos) {
		
		if(m_State != STATE.DRAG) {
			return false;
		}
		
		if(m_TestHitObject !=null && m_TestHitObject.CheckAnimalHit(true)) {
			return false;
		}
		
		gameObject.layer = m_LayerAnimal;
		m_Trans.localScale = PieceScale;
		m_Trans.position = pos;
		m_Sprite.color = SetEnableColor;
		m_PrevPosition = pos;
		// Unity destroys the object at the end of the frame and reports it as null afterwards, so
		// later SetColliderTrigger calls switch the child colliders instead.
		if(collider != null) {
			Destroy(collider);
		}
		SetColliderLayer(m_LayerAnimal, true);
		SetRigidBody(true);
		App.Sound.PlaySE( "FALL" );
		m_State = STATE.FALL;
		
		return true;
	}

	/// <summary>
	/// Accepted from any state; FixedUpdate then pushes the piece toward -x every step, and since
	/// ExecFall no longer runs, position never makes it DEAD.
	/// </summary>
	public bool ReqForceFall() {
		SetRigidBody(true);

		m_State = STATE.FORCE_FALL;
		
		return true;
	}
	
	
	public bool IsStillness() {
		if(m_State != STATE.STILLNESS) {
			return false;
		}
		return true;
	}
	
	public bool IsDead() {
		if(m_State != STATE.DEAD) {
			return false;
		}
		return true;
	}
	
	public bool IsClear() {
		if(m_State != STATE.CLEAR) {
			return false;
		}
		return true;
	}
	
	public bool IsHitTest() {
		if(m_State != STATE.HIT_TEST) {
			return false;
		}
		return true;
	}
	
	public bool IsDrag() {
		if(m_State != STATE.DRAG) {
			return false;
		}
		return true;
	}
	
	public bool IsStillNess() {
		if(m_State != STATE.STILLNESS) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Icons sit 74 units apart from x -153: index 2 gives (-5, -363, -12), and index -1 after
	/// Clear gives x -227.
	/// </summary>
	public void ApplyIconStackPosition() {
		Vector3 pos = new Vector3(-153f, -363f, ExAnimalBase.IconDepth);
		pos.x += m_StackIndex * 74f;
		SetPosition(pos);
	}
	
	void UpdateTouchPosition() {
		
	}
	
	void ApplyHitTest() {
		Vector3 pos = Vector3.zero;
		Vector3 touchPos = Vector3.zero;
		TouchPhase result= TouchPhase.Began;
		
		if(Common.GetTouchPosition(ref pos)) {
			// The touch is lifted by TouchCompeHeight scaled to an 800-pixel-high screen: on a
			// 1600-pixel screen Ratio is 2; with no touch or no raycast hit the piece stays put.
			float Ratio = (float)Screen.height / 800;
			pos.y += GameController.TouchCompeHeight * Ratio;
			
			touchPos = pos;
			
			if(Common.GetRaycastPoint2(GameController.Instance.GameCamera, 1 << LayerMask.NameToLayer("Game"), ref touchPos, ref result, Vector3.zero)) {
				touchPos.z = ExAnimalBase.IconSelectDepth;
				SetPosition(touchPos);
			}
		}
	}
	
	
	void ExecIconStack() {
		
	}
	
	void ExecDead() {
		
	}
	
	/// <summary>
	/// Falls back to FALL when the body moves again, but a clear-line contact from the latest step
	/// is checked afterwards and wins, giving CLEAR.
	/// </summary>
	void ExecStillness() {
		if(!CheckStillness2()) {
			m_State = STATE.FALL;
		}
		for(int i = 0; i < m_ListHit.Count; i++) {
			if(m_ListHit[i].GetColliderKind() == ColliderBase.KIND.CLEAR_LINE) {
				m_State = STATE.CLEAR;
				break;
			}
		}
	}
	
	void ExecClear() {
		bool hit = false;
		for(int i = 0; i < m_ListHit.Count; i++) {
			if(m_ListHit[i].GetColliderKind() == ColliderBase.KIND.CLEAR_LINE) {
				hit = true;
				break;
			}
		}
		if(!hit) {
			m_State = STATE.STILLNESS;
		}
	}
	
	public bool CheckStillnessRigid() {
		if(!m_RigidBody.IsSleeping()) {
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Still means linear and angular speed below Unity's sleep thresholds and less than 10 units
	/// moved since m_PrevPosition.
	/// </summary>
	public bool CheckStillness2() {
		if(m_RigidBody.velocity.magnitude >= Physics.sleepVelocity) {
			return false;
		}
		if(m_RigidBody.angularVelocity.magnitude >= Physics.sleepAngularVelocity) {
			return false;
		}
		if(Vector3.Distance(m_PrevPosition, GetPosition()) >= 10f) {
			return false;
		}
		
		return true;
	}
	
	public void SetPosition(Vector3 pos) {
		if(!m_BaseObject.transform.position.Equals(pos)) {
			m_BaseObject.transform.position = pos;
		}
	}
	public Vector3 GetPosition() {
		return m_BaseObject.transform.position;
	}
	
	/// <summary>
	/// Ground contacts always count; animal contacts count too, but with test set only when the
	/// owning piece is not itself a probe. Failing those, sitting low on screen also counts.
	/// </summary>
	public bool CheckAnimalHit(bool test = false) {
		ExAnimalBase work = null;
		ColliderBase.KIND work2 = ColliderBase.KIND.NONE;
		
		for(int i = 0; i < m_ListHit.Count; i++) {
			work2 = m_ListHit[i].GetColliderKind();
			if(work2 == ColliderBase.KIND.ANIMAL) {
				if(test) {
					work = m_ListHit[i].GetAnimalBase();
					if(work != null && !work.IsHitTest()) {
						return true;
					}
				} else {
					return true;
				}
			}
			if(work2 == ColliderBase.KIND.GROUND) {
				return true;
			}
		}

		// The threshold is 180 pixels from the screen bottom at 800 high; at 1600 high it is 360.
		Vector3 screen = GameController.Instance.GameUICamera.WorldToScreenPoint(transform.position);
		float Ratio = (float)Screen.height / 800;
		if(screen.y <= 180f * Ratio) {
			return true;
		}
		return false;
	}

	public ColliderBase.KIND GetColliderKind() {
		return m_ColliderBase.Kind;
	}
	
	public ColliderBase GetColliderBase() {
		return m_ColliderBase;
	}
	
	void Update () {
		switch(m_State) {
		case STATE.READY:
			ExecReady();
			break;
		case STATE.ICON_STACK:
			ExecIconStack();
			break;
		case STATE.DRAG:
			ExecDrag();
			break;
		case STATE.FALL:
			break;
		case STATE.DEAD:
			ExecDead();
			break;
		case STATE.STILLNESS:
			ExecStillness();
			break;
		case STATE.CLEAR:
			ExecClear();
			break;
		case STATE.HIT_TEST:
			ExecHitTest();
			break;
		}

	}
	
	/// <summary>
	/// Emptying the list here, before the physics step whose callbacks refill it, leaves Update
	/// with only the newest contacts.
	/// </summary>
	void FixedUpdate() {
		m_ListHit.Clear();

		//個別重力の挙動を補正
		if(m_RigidBody != null && m_RigidBody.useGravity) {
			// Upward speed is cut to 0 while awake, e.g. y 3 becomes 0; once asleep after a first
			// landing, sideways drift of at most 1 is zeroed.
			Vector3 velocity = m_RigidBody.velocity;
			if(!m_RigidBody.IsSleeping()) {
				if(velocity.y > 0f) {
					velocity.y = 0f;
				}
			} else {
				if(m_FirstHit) {
					if(Mathf.Abs(velocity.x)<=1f) {
						velocity.x = 0f;
					}
				}
			}
			m_RigidBody.velocity = velocity;
		}
		// PrevPosition is set after ExecFall, so CheckStillness2 measures movement since the last
		// step.
		if(m_State == STATE.FALL) {
			ExecFall();
			m_PrevPosition = GetPosition();
			
		} else if (m_State == STATE.STILLNESS) {
			m_PrevPosition = GetPosition();
		} else if (m_State == STATE.FORCE_FALL) {
			ApplyForceFall();
		}
	}
	
	void ApplyForceFall() {
		if(m_RigidBody != null) {
			m_RigidBody.AddForce(new Vector3(-5000, 0, 0));
		}
	}
	
	void ApplyCullingForce() {
		float moveMag = 0f;
		float turnMag = 0f;
		if(m_RigidBody == null) {
			return;
		}
		moveMag = m_RigidBody.velocity.magnitude;
		turnMag = m_RigidBody.angularVelocity.magnitude;
		if(moveMag >= 1f) {
			m_RigidBody.velocity = Vector3.zero;
		}
		if(turnMag >= 1f) {
			m_RigidBody.angularVelocity = Vector3.zero;
		}
	}
	

	void OnTriggerEnter(Collider hit) {
		AddHitCollider(hit.gameObject);
	}
	
	void OnTriggerStay(Collider hit) {
		AddHitCollider(hit.gameObject);
	}
	
	/// <summary>
	/// Plays the landing sound only on the first collision after Clear.
	/// </summary>
	void OnCollisionEnter( Collision hit )
	{
		if(!m_FirstHit) {
			PlaySECry();
			m_FirstHit = true;
		}
		AddHitCollider(hit.gameObject);
	}
	
	void OnCollisionStay( Collision hit )
	{
		AddHitCollider(hit.gameObject);
	}

	/// <summary>
	/// Records only in HIT_TEST, STILLNESS or CLEAR, and ignores objects without ColliderBase and
	/// parts of a piece being dragged. Enter and Stay both add, so duplicates occur; readers only
	/// test for presence.
	/// </summary>
	void AddHitCollider(GameObject hit) {
		ExAnimalBase work = null;
		ColliderBase work2 = null;
		
		if(m_State != STATE.HIT_TEST && m_State != STATE.STILLNESS && m_State != STATE.CLEAR) {
			return;
		}
		
		work2 = hit.GetComponent<ColliderBase>();
		if(work2 != null) {
			if(work2.GetColliderKind() == ColliderBase.KIND.ANIMAL) {
				work = work2.GetAnimalBase();
			}
			
			if(work != null && work.IsDrag()) {
				return;
			}
			m_ListHit.Add(work2);
		}
	}
	
	void SetColliderTrigger(bool trigger) {
		
		if(m_Collider != null) {
			m_Collider.isTrigger = trigger;
		} else {
			for(int i = 0; i < m_ColliderList.Length; i++) {
				m_ColliderList[i].isTrigger = trigger;
			}
		}
	}

	/// <summary>
	/// With inc true, mask is replaced by the next shared PieceNN layer: LayerCount 14 gives
	/// Piece14 and then wraps to 0, so 15 layers cycle across all pieces.
	/// </summary>
	void SetColliderLayer(LayerMask mask, bool inc) {
		if(inc) {
			mask = LayerMask.NameToLayer("Piece" + LayerCount.ToString("D2"));
			LayerCount++;
			if(LayerCount >= 15) {
				LayerCount = 0;
			}
		}
		for(int i = 0; i < m_ColliderList.Length; i++) {
			m_ColliderList[i].gameObject.layer = mask;
		}
	}
	
	/// <summary>
	/// Any object the raycast returns makes this true; it is not compared with this piece.
	/// </summary>
	public bool CheckTouchIcon() {
		Vector3 touchPos = Vector3.zero;
		
		if(!Common.GetTouchPosition(ref touchPos)) {
			return false;
		}
		
		GameObject hit = Common.RaycastNearObject(GameController.Instance.GameUIFrontCamera,
			touchPos, 1000f, "Animal", 1 << m_LayerGameUIFront);

		if(hit == null) {
			return false;
		}
		
		return true;
	}
	
	public void SetTestHitObject(ExAnimalBase obj) {
		m_TestHitObject = obj;
	}
	public bool IsFirstHit() {
		return m_FirstHit;
	}

	
	void ExecReady () {

	}
	
	/// <summary>
	/// Scale blends from IconScale to PieceScale over TouchTimeMax: at m_TouchTime 0.05 with the
	/// 0.1 default it is halfway.
	/// </summary>
	void ExecDrag () {
		m_TouchTime += Time.deltaTime;
		if(m_TouchTime >= TouchTimeMax) {
			m_TouchTime = TouchTimeMax;
		}
		m_Trans.localScale = Vector3.Lerp(IconScale, PieceScale, m_TouchTime / TouchTimeMax);
		
		// The probe's overlap ramps m_HitTestTime between 0 and SetTimeMax, and the sprite greys
		// toward SetDisableColor in step.
		if(m_TestHitObject != null) {
			if(m_TestHitObject.CheckAnimalHit(true)) {
				m_HitTestTime += Time.deltaTime;
			} else {
				m_HitTestTime -= Time.deltaTime;
			}
			
			if(m_HitTestTime < 0f) {
				m_HitTestTime = 0f;
			}
			if(m_HitTestTime > SetTimeMax) {
				m_HitTestTime = SetTimeMax;
			}
			m_Sprite.color = Color.Lerp(SetEnableColor, SetDisableColor, m_HitTestTime / SetTimeMax);
		}
	}
	
	/// <summary>
	/// Leaving the play area, at y 250 or below or 300 or more from x 0, ends in DEAD; otherwise
	/// rest is detected by Unity's sleep or by CheckStillness2 holding for over 2 seconds.
	/// </summary>
	void ExecFall () {
		Vector3 pos = GetPosition();
		
		if(pos.y <= 250f || Mathf.Abs(pos.x) >= 300) {
			m_State = STATE.DEAD;
			return;
		}
		
		if(CheckStillnessRigid()) {
			m_State = STATE.STILLNESS;
		} else {
			if(CheckStillness2()) {
				m_Stillness2Time += Time.deltaTime;
			} else {
				m_Stillness2Time = 0f;
			}
			// With a 0.02 s fixed step that means about 100 still steps in a row.
			if(m_Stillness2Time > 2f) {
				m_Stillness2Time = 0f;
				m_State = STATE.STILLNESS;
			}
		}
	}
	
	void ExecHitTest() {
		ApplyHitTest();
	}
}
