/*
 * Tags a collider as clear line, animal or ground, and for animal colliders holds the owning
 * ExAnimalBase so contact handlers can reach that piece.
 */
using UnityEngine;

public class ColliderBase : MonoBehaviour {

	public enum KIND {
		NONE = 0,
		CLEAR_LINE,	//クリアライン
		ANIMAL,		//アニマル
		GROUND,		//地面
		NUM,
	}

	public KIND Kind;

	private ExAnimalBase m_AnimalBase;

	public void SetColliderKind(KIND kind) {
		Kind = kind;
	}
	public KIND GetColliderKind() {
		return Kind;
	}
	
	public void SetAnimalBase(ExAnimalBase animal) {
		m_AnimalBase = animal;
	}
	public ExAnimalBase GetAnimalBase() {
		return m_AnimalBase;
	}
}
