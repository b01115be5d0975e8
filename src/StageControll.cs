/*
 * Runs one stage's scene objects: it sizes the tree, places the clear line and banana from a
 * height table, drifts six clouds, and plays the monkey animation at the end of a stage. Init
 * caches the child objects by path and must run before ApplyTree, Clear or the monkey coroutine
 * use them. AnimateMonkey starts IE_AnimateMonkey, which holds m_State at MONKEY_ANIMATE until its
 * last tween callback sets WAIT. IsMonkeyAnimFlag reports that state. The coroutine chains iTween
 * steps by counting: each step raises m_DefferedMax, its oncomplete raises m_DefferedCurrent, and
 * the coroutine yields frames until the two match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class StageControll : MonoBehaviour
{
	public enum STATE
	{
		WAIT,
		MONKEY_INCOMING,
		MONKEY_ANIMATE,

		NUM,
	};

	// 定数
	public const float HeightOffset = 300;
	/// <summary>
	/// The lowest tree height ApplyTree allows; the initial camera state also subtracts it from the
	/// stage height.
	/// </summary>
	public const float HeightMin = 313;

	public string BGMName = string.Empty;

	// インスペクタ設定項目
	[SerializeField] private STATE m_State;			// ステータス
	// 変数
	private exSpriteBorder m_Border = null;			// 木
	private exSprite m_TopSprite = null;
	private GameObject m_ClearLine = null;			// クリアライン
	private GameObject m_Banana = null;				// バナナ
	private GameObject m_Monkey = null;				// サル
	private Vector3 m_AnimalPoint = Vector3.zero;		// 動物の座標

	private GameObject m_Cloud1 = null;
	private GameObject m_Cloud2 = null;
	private GameObject m_Cloud3 = null;
	private GameObject m_Cloud4 = null;
	private GameObject m_Cloud5 = null;
	private GameObject m_Cloud6 = null;

	private int			m_StageClearCount = 0;		// ツリー成長用クリアカウント
	private float			m_Height = 0.0f;			// 木の高さ
	private bool			m_Active = false;			// アクティブか

	private bool m_MonkeyAnimFlag = false;			// サルのアニメフラグ
	private float m_MonkeyTime = 0.0f;				// サルの待ち時間
	private float m_MonkeyJumpTime = 0.0f;

	/// <summary>
	/// The monkey's start position at the beginning of IE_AnimateMonkey.
	/// </summary>
	private Vector3 m_DefaultMonkeyPos = new Vector3(350, 313, -150);
	/// <summary>
	/// StartBananaGet sets its y to 100 below the given point.
	/// </summary>
	private Vector3 m_EscapeMonkeyPos = new Vector3(-350, 0.0f, -11);

	private float m_Cloud1Speed = 0.0f;			// 雲の速さ
	private float m_Cloud2Speed = 0.0f;
	private float m_Cloud3Speed = 0.0f;
	private float m_Cloud4Speed = 0.0f;
	private float m_Cloud5Speed = 0.0f;
	private float m_Cloud6Speed = 0.0f;

	// 猿移動用
	private int m_DefferedMax = 0;
	/// <summary>
	/// Counts completed tween steps; compared against m_DefferedMax to gate each step of the
	/// coroutine.
	/// </summary>
	private int m_DefferedCurrent = 0;

	private GameController m_GameController = null;

	void Start()
	{
		// Init also sets m_StageClearCount to 0, so whichever of the two runs later decides its
		// value.
		m_StageClearCount = GameController.StageClearCount;
		m_GameController = GameController.Instance;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		this.m_State = STATE.WAIT;
		this.m_Height = 0;
		this.m_StageClearCount = 0;
		this.m_AnimalPoint = Vector3.zero;
		this.m_MonkeyAnimFlag = false;
		this.m_MonkeyTime = 0;
		this.m_MonkeyJumpTime = 0;

		// Random.Range with floats includes both ends, so each cloud speed falls between 10 and 50
		// units per second.
		m_Cloud1Speed = Random.Range(1.0f, 5.0f) * 10;
		m_Cloud2Speed = Random.Range(1.0f, 5.0f) * 10;
		m_Cloud3Speed = Random.Range(1.0f, 5.0f) * 10;
		m_Cloud4Speed = Random.Range(1.0f, 5.0f) * 10;
		m_Cloud5Speed = Random.Range(1.0f, 5.0f) * 10;
		m_Cloud6Speed = Random.Range(1.0f, 5.0f) * 10;

		Transform findTransform = null;
		// 木
		findTransform = transform.FindChild("Wood/Base");
		if( findTransform != null )
			m_Border = findTransform.GetComponent<exSpriteBorder>();
		findTransform = transform.FindChild("Wood/Base/Top");
		if( findTransform != null )
			m_TopSprite = findTransform.GetComponent<exSprite>();

		// クリアライン
		findTransform = transform.FindChild("ClearLine");
		if( findTransform != null )
			this.m_ClearLine = findTransform.gameObject;
		// バナナ
		findTransform = transform.FindChild("Banana");
		if( findTransform != null )
			this.m_Banana = findTransform.gameObject;
		// サル
		findTransform = transform.FindChild("Monkey");
		if( findTransform != null )
			this.m_Monkey = findTransform.gameObject;
		// The monkey stays hidden until IE_AnimateMonkey activates it.
		if( m_Monkey != null )
			m_Monkey.SetActive(false);

		findTransform = transform.FindChild("Cloud1");
		if( findTransform != null )
			this.m_Cloud1 = findTransform.gameObject;
		findTransform = transform.FindChild("Cloud2");
		if( findTransform != null )
			this.m_Cloud2 = findTransform.gameObject;
		findTransform = transform.FindChild("Cloud3");
		if( findTransform != null )
			this.m_Cloud3 = findTransform.gameObject;
		findTransform = transform.FindChild("Cloud4");
		if( findTransform != null )
			this.m_Cloud4 = findTransform.gameObject;
		findTransform = transform.FindChild("Cloud5");
		if( findTransform != null )
			this.m_Cloud5 = findTransform.gameObject;
		findTransform = transform.FindChild("Cloud6");
		if( findTransform != null )
			this.m_Cloud6 = findTransform.gameObject;

		return;
	}


	void Update()
	{
		UpdateCloud();
	}


	/// <summary>
	/// クリア処理
	/// </summary>
	public void Clear()
	{
		// Stopping by name affects only coroutines started with the string form, which
		// AnimateMonkey uses.
		StopCoroutine("IE_AnimateMonkey");
		m_Monkey.SetActive(false);
		m_Banana.SetActive(false);
	}

	/// <summary>
	/// BGM再生
	/// </summary>
	public void PlayBGM() 
	{
		App.Sound.FadeBGM(this.BGMName, 1.0f);
	}
	
	/// <summary>
	/// 木
	/// </summary>
	public void ApplyTree(int clearCount)
	{
		this.m_StageClearCount = clearCount;
		// The height table is indexed by clear count, and low values are raised to HeightMin. For
		// example, 200 becomes 313, which puts the clear line at 613 and the banana at 863.
		this.m_Height = App.GameControl.CharaList.Param[this.m_StageClearCount].WoodHeight;
		if (this.m_Height <= HeightMin)
		{
			this.m_Height = HeightMin;
		}

		m_ClearLine.transform.localPosition = new Vector3(0, m_Height + HeightOffset, -15.0f);
		// The border and the top sprite share the +60 offset, so the top sits at the trunk's end.
		m_Border.height = m_Height + 60.0f;
		m_Border.Commit();
		m_TopSprite.transform.localPosition = new Vector3(0, m_Height + 60.0f, 0);
		// バナナ
		m_Banana.SetActive(true);
		m_Banana.transform.localPosition = new Vector3(0, m_Height + HeightOffset + 250, -10);
	}

	/// <summary>
	/// 高さ取得
	/// </summary>
	public float GetHeight()
	{
		return this.m_Height;
	}

	/// <summary>
	/// バナナ取得
	/// </summary>
	public void StartBananaGet(Vector3 pos)
	{
		this.m_AnimalPoint = pos;
		this.m_MonkeyAnimFlag = true;
		this.m_MonkeyTime = 0;

		m_EscapeMonkeyPos.y = pos.y - 100;
	}

	/// <summary>
	/// 猿アニメ中かどうか
	/// </summary>
	public bool IsMonkeyAnimFlag()
	{
		// This reads m_State, not m_MonkeyAnimFlag, so it stays true until a final tween callback
		// of the coroutine sets WAIT.
		if (m_State != STATE.WAIT)
			return true;
		else
			return false;
	}

	/// <summary>
	/// アニメ始まる
	/// </summary>
	public void AnimateMonkey()
	{
		StartCoroutine("IE_AnimateMonkey");
	}

	/// <summary>
	/// 猿アニメ
	/// </summary>
	public IEnumerator IE_AnimateMonkey()
	{
		m_State = STATE.MONKEY_ANIMATE;
		m_DefferedMax = 0;
		m_DefferedCurrent = 0;

		m_Monkey.SetActive(true);
		m_Monkey.transform.localPosition = m_DefaultMonkeyPos;
		exSpriteAnimClip animClip = m_Monkey.GetComponent<exSpriteAnimation>().defaultAnimation;
		exSprite sprite = m_Monkey.GetComponent<exSprite>();
		iTween it = m_Monkey.GetComponent<iTween>();
		if (it != null)
		{
			// Any iTween component left on the monkey is destroyed before new tweens are added.
			Destroy(it);
		}
		
		// その場から上に跳ねる
		m_DefferedMax++;
		// A negative x scale mirrors the sprite; the size stays 0.4.
		sprite.scale = new Vector2(-0.4f, 0.4f);
		sprite.SetSprite( animClip.frameInfos[m_DefferedCurrent].atlas, animClip.frameInfos[m_DefferedCurrent].index);
		sprite.Commit();
		iTween.MoveBy(m_Monkey, iTween.Hash(
			"amount", new Vector3(-200, 50, 0.0f), 
			"time", 1.0f,
			"easetype", iTween.EaseType.easeOutQuad,
			"oncomplete", (System.Action)(() =>
			              {
								m_DefferedCurrent++;
			              })
		));

		while (m_DefferedCurrent < m_DefferedMax)
		{
			yield return new WaitForEndOfFrame();
		}

		List<ExAnimalBase> animals = m_GameController.GetAnimalList();
		// The sort is by ascending world y, so the lowest animal is visited first.
		animals = animals.OrderBy(c => c.transform.position.y).ToList();

		// 上から順に動物を捕まえにいく
		int i = 0;
		while (i < animals.Count)
		{
			int handle = App.Sound.PlaySE("CANCEL", 1.0f);
			// Pitch rises by 0.2 per animal and is clamped at 2: the sixth animal (i = 5) and
			// later ones all get 2.0.
			App.Sound.SetPitch(handle, Mathf.Clamp(1.0f + 0.2f * i, 0.0f, 2.0f));

			m_DefferedMax++;
			sprite.SetSprite( animClip.frameInfos[1].atlas, animClip.frameInfos[1].index);
			sprite.Commit();

			// Each hop aims Height + 50 above the animal and one unit toward -z. Each hop takes
			// 1/Count s, so the whole climb lasts about one second.
			iTween.MoveTo(m_Monkey, iTween.Hash(
					"position", animals[i].transform.position + Vector3.back + Vector3.up * (animals[i].Height + 50), 
					"time", 1.0f /animals.Count,
					"easetype", iTween.EaseType.easeInBack,
					"oncomplete", (System.Action)(() =>
				                {
									m_DefferedCurrent++;
									// The facing flips after every hop.
									sprite.HFlip();
				                })
			));

			while (m_DefferedCurrent < m_DefferedMax)
			{
				yield return new WaitForEndOfFrame();
			}

			i++;
		}
	
		// バナナに近づくor逆に遠ざかる
		m_DefferedMax++;
		// Faces the banana: a positive x scale when the banana lies to the right of the monkey.
		if (m_Banana.transform.position.x - m_Monkey.transform.position.x > 0)
		{
			sprite.scale = new Vector2(0.4f, 0.4f);
		}
		else
		{
			sprite.scale = new Vector2(-0.4f, 0.4f);
		}
		sprite.SetSprite( animClip.frameInfos[2].atlas, animClip.frameInfos[2].index);
		sprite.Commit();

		iTween.ShakeRotation(m_Monkey, iTween.Hash(
			"z", 5.0f,
			"time", 1.0f, 
			"delay", 0.5f,
			"oncomplete", (System.Action)(() =>
			              {
								m_DefferedCurrent++;
			              })
		));
		
		while (m_DefferedCurrent < m_DefferedMax)
		{
			yield return new WaitForEndOfFrame();
		}

		// クリアしなかったなら
		if (!m_GameController.CheckAnimalClear())
		{
			m_DefferedMax++;
			if (m_Banana.transform.position.x - m_Monkey.transform.position.x > 0)
			{
				sprite.scale = new Vector2(0.4f, 0.4f);
			}
			else
			{
				sprite.scale = new Vector2(-0.4f, 0.4f);
			}
			sprite.SetSprite( animClip.frameInfos[2].atlas, animClip.frameInfos[2].index);
			sprite.Commit();

			iTween.MoveBy(m_Monkey, iTween.Hash(
				"amount", new Vector3(0, -900, 0),
				"time", 1.0f, 
				"easetype", iTween.EaseType.easeInOutBack,
				"oncomplete", (System.Action)(() =>
			              {
								m_DefferedCurrent++;
								m_State = STATE.WAIT;
								m_Monkey.SetActive(false);
			              })
			));
			// The coroutine ends here while the drop tween is still running; its callback sets
			// WAIT and hides the monkey.
			yield break;
		}

		// バナナを取りにいく
		m_DefferedMax++;
		sprite.SetSprite( animClip.frameInfos[1].atlas, animClip.frameInfos[1].index);
		sprite.Commit();

		iTween.MoveTo(m_Monkey, iTween.Hash(
				"position", m_Banana.transform.position + Vector3.back * 10.0f,
				"time", 0.3f, 
				"easetype", iTween.EaseType.easeInBack,
				"oncomplete", (System.Action)(() =>
			              {
								m_DefferedCurrent++;
								sprite.HFlip();
			              })
		));	
		
		while (m_DefferedCurrent < m_DefferedMax)
		{
			yield return new WaitForEndOfFrame();
		}

		App.Sound.PlaySE("BANANA_GET");

		// 自分の子供にして再度持ってる風
		Transform bananaParent = m_Banana.transform.parent;
		// Parenting the banana to the monkey makes it follow the downward move, 50 units below the
		// monkey's origin.
		m_Banana.transform.parent = m_Monkey.transform;
		m_Banana.transform.localPosition = new Vector3(0, -50, 1);

		m_DefferedMax++;
		if (m_Banana.transform.position.x - m_Monkey.transform.position.x > 0)
		{
			sprite.scale = new Vector2(0.4f, 0.4f);
		}
		else
		{
			sprite.scale = new Vector2(-0.4f, 0.4f);
		}
		sprite.SetSprite( animClip.frameInfos[3].atlas, animClip.frameInfos[3].index);
		sprite.Commit();

		iTween.MoveBy(m_Monkey, iTween.Hash(
			"amount", new Vector3(0, -900, 0),
			"time", 1.0f, 
			"easetype", iTween.EaseType.easeInOutBack,
			"oncomplete", (System.Action)(() =>
		              {
							m_DefferedCurrent++;
							m_State = STATE.WAIT;
							// The banana's original parent is restored once the monkey has left.
							m_Banana.transform.parent = bananaParent;
							m_Monkey.SetActive(false);
		              })
		));	
	}

	private void UpdateCloud()
	{
		MoveCloud(m_Cloud1, ref m_Cloud1Speed);
		MoveCloud(m_Cloud2, ref m_Cloud2Speed);
		MoveCloud(m_Cloud3, ref m_Cloud3Speed);
		MoveCloud(m_Cloud4, ref m_Cloud4Speed);
		MoveCloud(m_Cloud5, ref m_Cloud5Speed);
		MoveCloud(m_Cloud6, ref m_Cloud6Speed);
	}

	/// <summary>
	/// The speed is passed by ref so that the new random speed chosen at the wrap is stored in the
	/// cloud's field. Clouds wrap from x 470 to -470.
	/// </summary>
	private void MoveCloud(GameObject obj, ref float speed)
	{
		if (obj != null)
		{
			Vector3 pos = obj.transform.localPosition;
			pos.x += speed * Time.deltaTime;
			if (pos.x >= 470.0f)
			{
				pos.x = -470.0f;
				speed = Random.Range(1.0f, 5.0f) * 10;
			}
			obj.transform.localPosition = pos;
		}
	}
};
