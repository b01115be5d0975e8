using UnityEngine;

//!
//! タッチボタン
//!
//! OnButtonPressed is raised when a touch that went down over the button is released over it. The
//! button answers only while its screen (the nearest EX2D_GUIController above it) is the front
//! screen and no fade runs. The hit test is a ray from m_Camera (the UI camera when not set) through
//! the touch point against the button's own collider.
//!
[RequireComponent(typeof(BoxCollider))]
public class EX2D_Button : MonoBehaviour
{
	public OnButtonPressedDelegate	OnButtonPressed;	//!< 押された (タッチした上で離された)

	[SerializeField]
	private Camera		m_Camera;		//!< 判定に使うカメラ

	[SerializeField]
	private TextMesh	m_Label;		//!< キャプション

	private EX2D_GUIController	m_Screen;
	private bool				m_Touching	= false;

	//! キャプション
	public string Caption
	{
		get { return m_Label != null ? m_Label.text : string.Empty; }
		set { if( m_Label != null ) m_Label.text = value; }
	}

	void Awake()
	{
		// 所属する画面を探す
		for( Transform t = transform; t != null && m_Screen == null; t = t.parent )
		{
			m_Screen	= t.GetComponent<EX2D_GUIController>();
		}
	}

	void Update()
	{
		if( Input.GetMouseButtonDown( 0 ) )
		{
			m_Touching	= IsHit();
		}
		else if( Input.GetMouseButtonUp( 0 ) && m_Touching )
		{
			m_Touching	= false;

			if( IsHit() && OnButtonPressed != null )
			{
				OnButtonPressed( this );
			}
		}
	}

	//! タッチ位置がボタンの上か
	private bool IsHit()
	{
		UIManager ui	= App.UI;

		if( ui.IsFading || !ui.IsFront( m_Screen ) )
		{
			return false;
		}

		Camera cam		= m_Camera != null ? m_Camera : ui.UICamera;
		RaycastHit hit;

		return collider.Raycast( cam.ScreenPointToRay( Input.mousePosition ), out hit, 10000.0f );
	}
}
